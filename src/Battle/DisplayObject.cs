/*
 * Links a battle view component to its model: DisplayObject holds a ModelAdaptor, which reads the
 * group id and centre position from the wrapped BattleBasicModel on each access.
 */
using BattleModel;
using UnityEngine;

namespace Battle
{
	/// <summary>The battle model a DisplayObject shows.</summary>
	public class ModelAdaptor
	{
		public ModelAdaptor(BattleBasicModel model)
		{
			BattleDataModel = model;
		}

		public BattleBasicModel BattleDataModel { get; private set; }

		public int GroupId
		{
			get { return BattleDataModel.GroupId; }
		}

		public Vector3 CenterPosition
		{
			get { return BattleDataModel.CenterPosition; }
		}
	}

	public class DisplayObject : MonoBehaviour
	{
		public ModelAdaptor ModelAdaptor { get; set; }
	}
}
