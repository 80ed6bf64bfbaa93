/*
 * Evaluates the AI's comparisons of a left value against a right one: the int and float overloads
 * widen both sides to double and share one switch over CompareType, so both numeric kinds compare
 * by the same rules.
 */
using BattleModel;

namespace Battle.AI
{
	public static class BattleAIUtility
	{
		public static bool Compare(int a, int b, BattleAIDefine.CompareType compareType)
		{
			return Compare((double)a, b, compareType);
		}

		public static bool Compare(float a, float b, BattleAIDefine.CompareType compareType)
		{
			return Compare((double)a, b, compareType);
		}

		/// <summary>a &lt;op&gt; b.</summary>
		private static bool Compare(double a, double b, BattleAIDefine.CompareType compareType)
		{
			switch (compareType)
			{
				case BattleAIDefine.CompareType.equal:
					return a == b;
				case BattleAIDefine.CompareType.not_equal:
					return a != b;
				case BattleAIDefine.CompareType.greater:
					return a > b;
				case BattleAIDefine.CompareType.greater_or_equal:
					return a >= b;
				case BattleAIDefine.CompareType.less:
					return a < b;
				default:
					// less_or_equal and any value outside the enum land here, so an unlisted
					// operator acts as <=.
					return a <= b;
			}
		}
	}
}
