using UnityEngine;

namespace BattleModel
{
	public static class BattleTimer
	{
		internal static float startTime;

		/// <summary>Seconds since the battle started, advanced by the engine's frames.</summary>
		public static float elapsedTime
		{
			get { return Time.time - startTime; }
		}
	}
}
