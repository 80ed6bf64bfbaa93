/*
 * Campaign action and target kinds, numbered from one.
 */
namespace Sisters
{
	public enum CampaignActionType
	{
		destroy = 1,
		defend = 2,
	}

	public enum CampaignTargetType
	{
		enemy_squad = 1,
		enemy_garrison = 2,
	}
}
