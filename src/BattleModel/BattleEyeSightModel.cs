using System.Collections.Generic;
using UnityEngine;

namespace BattleModel
{
	/// <summary>The field's eyesight: one-unit cells on x and z that each group has opened.</summary>
	public class BattleEyeSightModel
	{
		private readonly int width;
		private readonly int height;
		private readonly Dictionary<int, HashSet<int>> openCells = new Dictionary<int, HashSet<int>>();

		internal BattleEyeSightModel(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public static BattleEyeSightModel Instance { get; internal set; }

		/// <summary>The group opens the cell at that position; outside the field nothing opens.</summary>
		public void Open(int groupId, Vector3 position)
		{
			int cell = Cell(position);
			if (cell >= 0)
			{
				Cells(groupId).Add(cell);
			}
		}

		public bool IsOpen(int groupId, Vector3 position)
		{
			return Cells(groupId).Contains(Cell(position));
		}

		/// <summary>The share (0–1) of the field's cells the group has opened.</summary>
		public float GetEyesightOpenRatio(int groupId)
		{
			return (float)Cells(groupId).Count / (width * height);
		}

		private HashSet<int> Cells(int groupId)
		{
			HashSet<int> cells;
			if (!openCells.TryGetValue(groupId, out cells))
			{
				cells = new HashSet<int>();
				openCells.Add(groupId, cells);
			}
			return cells;
		}

		private int Cell(Vector3 position)
		{
			int x = Mathf.FloorToInt(position.x);
			int z = Mathf.FloorToInt(position.z);
			return x < 0 || z < 0 || x >= width || z >= height ? -1 : z * width + x;
		}
	}
}
