/*
 * Models the battle's units and buildings: each new BattleBasicModel registers itself in a shared
 * list and starts at full HP. It logs each hit with the battle time it landed at, and the damage
 * queries reduce the hits within a trailing window. AI code switches signals on and off in a set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BattleModel
{
	public class BattleParameterModel
	{
		public BattleParameterModel(int maxHP)
		{
			HP = maxHP;
			MaxHP = maxHP;
		}

		public int HP { get; internal set; }

		public int MaxHP { get; private set; }
	}

	/// <summary>A unit or building of the battle; a new one joins the battle.</summary>
	public class BattleBasicModel
	{
		/// <summary>
		/// Shared by all subclasses; the constructor adds entries and BattleCondition.Start clears
		/// them.
		/// </summary>
		internal static readonly List<BattleBasicModel> models = new List<BattleBasicModel>();

		private readonly List<KeyValuePair<float, int>> damageLog = new List<KeyValuePair<float, int>>();
		private readonly HashSet<BattleAIDefine.AISignal> signals = new HashSet<BattleAIDefine.AISignal>();

		public BattleBasicModel(int groupId, int maxHP)
		{
			GroupId = groupId;
			ParameterModel = new BattleParameterModel(maxHP);
			models.Add(this);
		}

		public int GroupId { get; private set; }

		public Vector3 CenterPosition { get; set; }

		public BattleParameterModel ParameterModel { get; private set; }

		public float LastAttackElapsedTime { get; private set; }

		/// <summary>Remaining HP on 0–100.</summary>
		public int HPPercent
		{
			// Integer division truncates: 37 of 120 HP gives 3700 / 120 = 30.
			get { return ParameterModel.HP * 100 / ParameterModel.MaxHP; }
		}

		public bool IsOnSignal(BattleAIDefine.AISignal signal)
		{
			return signals.Contains(signal);
		}

		public void SetSignal(BattleAIDefine.AISignal signal, bool on)
		{
			if (on)
			{
				signals.Add(signal);
			}
			else
			{
				signals.Remove(signal);
			}
		}

		public void Attack()
		{
			LastAttackElapsedTime = BattleTimer.elapsedTime;
		}

		public void TakeDamage(int damage)
		{
			// HP clamps at 0, but the log keeps the full damage, so overkill still counts in the
			// sums.
			ParameterModel.HP = Mathf.Max(0, ParameterModel.HP - damage);
			damageLog.Add(new KeyValuePair<float, int>(BattleTimer.elapsedTime, damage));
		}

		public int GetMinDamageLog(float sec)
		{
			return DamageLog(sec, d => d.Min());
		}

		public int GetMaxDamageLog(float sec)
		{
			return DamageLog(sec, d => d.Max());
		}

		public int GetSumDamageLog(float sec)
		{
			return DamageLog(sec, d => d.Sum());
		}

		public int GetAverageDamageLog(float sec)
		{
			// Integer average: hits of 5 and 6 give 11 / 2 = 5.
			return DamageLog(sec, d => d.Sum() / d.Count);
		}

		/// <summary>Reduces the damage taken in the last sec seconds; -1 when there is none.</summary>
		private int DamageLog(float sec, Func<List<int>, int> reduce)
		{
			// Hits at exactly elapsedTime - sec count: at elapsedTime 10 with sec 3, hits from 7
			// on are reduced.
			float from = BattleTimer.elapsedTime - sec;
			var damages = damageLog.FindAll(d => d.Key >= from).ConvertAll(d => d.Value);
			return damages.Count == 0 ? -1 : reduce(damages);
		}
	}
}
