using Daughters;

namespace BattleController
{
	public static class BattleRestartCtrl
	{
		/// <summary>Asks whether to resume the interrupted battle (first button) or go home.</summary>
		public static void ShowConfirmDialog()
		{
			UICommonDialog.Show(DMUtility.GetDicMappedString("BATTLE_RESTART_CONFIRM"),
				UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("BATTLE_RESTART_RESUME"),
				UICommonDialog.ButtonStyle.Negative, DMUtility.GetDicMappedString("BATTLE_RESTART_HOME"),
				i => Game.Instance.ChangeScene(i == 0 ? SceneName.Battle : SceneName.Home, true), true);
		}
	}
}
