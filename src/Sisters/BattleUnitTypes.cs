/*
 * Battle unit and building kinds. MasterRow.LoadAll maps stored integers onto enum values by
 * number, so these numbers must match.
 */
namespace Sisters
{
	public enum SoldierCategory
	{
		all = 0,
		infantry = 1,
		archer = 2,
		cavalry = 3,
		siege = 4,
	}

	public enum SoldierType
	{
		swordsman = 1,
		spearman = 2,
		bowman = 3,
		crossbowman = 4,
		light_cavalry = 5,
		heavy_cavalry = 6,
		catapult = 7,
	}

	public enum BattleBuildingType
	{
		castle = 1,
		fort = 2,
		tower = 3,
		barracks = 4,
	}
}
