/*
 * Tests the technology master data, and the rules built on it, against an in-memory SQLite
 * database. Load runs the schema file plus the Rows inserts and has G.LoadMasters read them into
 * the global repositories. It then sets the player to civilization 1 at MaxAge 2, with 100
 * civilization points and the tutorial cleared. Each test calls Load first, and T looks a
 * technology up in the loaded repository. The assertions read G's services to see what unlocking
 * changed.
 */
using System;
using System.IO;
using System.Linq;
using DataModel;
using Sisters;
using Sisters.DataModelImplements;
using Xunit;
using S = Sisters.TechnologyUnlockStatus;

public class TechnologyTests
{
	// Technology n (1..11) has category n; 12, 13: levels above 5; 15 fails every check.
	private const string Rows = @"
INSERT INTO civilization_m VALUES (1,2,'R','R','Rome'),(2,1,'E','E','Egypt');
INSERT INTO technology_m SELECT column1,column1=10,'tech-{0}',column2,'TECHNOLOGY_TREE_ADD_BR',column3,column4,column5,column6,'D' FROM (VALUES
 (1,1,1,1,0,10),(2,1,2,2,1,0),(3,1,3,1,0,0),(4,1,4,1,0,0),(5,1,5,1,0,20),(6,1,6,1,0,0),(7,1,7,1,0,0),(8,1,8,1,0,0),
 (9,1,9,1,0,0),(10,1,10,1,0,0),(11,1,11,1,0,0),(12,2,5,1,0,0),(13,3,5,1,0,0),(14,1,2,3,1,0),(15,1,8,3,0,500));
INSERT INTO technology_civilization_m SELECT technology_m_id, 1 FROM technology_m WHERE technology_m_id <> 15 UNION VALUES (1,2),(15,2);
INSERT INTO technology_pack_m VALUES (1,1),(1,2),(2,5);
INSERT INTO technology_precondition_m VALUES (15,1),(12,5);
INSERT INTO technology_recommend_m VALUES (1,1),(15,1);
INSERT INTO technology_tile_mesh_m VALUES (1,1,1,5),(1,1,2,NULL),(1,1,3,12),(1,1,4,13);
INSERT INTO battle_soldier_m VALUES (7,1,1);
INSERT INTO battle_soldier_category_m VALUES (1,1),(2,1);
INSERT INTO battle_weapon_siege_m VALUES (3,2,2);
INSERT INTO battle_weapon_siege_graphic_m VALUES (3,2),(3,1);
INSERT INTO battle_building_m VALUES (4,3);
INSERT INTO battle_building_level_m VALUES (4,2,3);
INSERT INTO battle_building_graphic_m VALUES (4,1,1),(4,2,1);
INSERT INTO building_m VALUES (6,2);
INSERT INTO building_technology_m VALUES (4,6,3);
INSERT INTO technology_interior_production_m VALUES (5,1,100000),(12,1,200000),(13,2,300000);
INSERT INTO technology_interior_soldier_cost_m VALUES (6,2,200000);
INSERT INTO technology_interior_soldier_time_m VALUES (7,3,300000);
INSERT INTO technology_battle_soldier_strengthen_m VALUES (8,1,2,50000,1);
INSERT INTO technology_battle_soldier_type_strengthen_m VALUES (9,2,1,70000,1);
INSERT INTO technology_battle_building_strengthen_m VALUES (10,1,6,5,0);
INSERT INTO technology_battle_weapon_strengthen_m VALUES (11,1,3,40000,1);
INSERT INTO campaign_reward_m VALUES (5,2,3),(5,3,15);
INSERT INTO world_map_campaign_scenario_m VALUES (5);";

	private static SqliteConnection Load()
	{
		var conn = new SqliteConnection(":memory:");
		var command = conn.CreateCommand();
		// The SELECT maps each VALUES tuple onto technology_m. The column1=10 term makes the
		// second column true only for technology 10, the one case where IsDisplayNoRate is
		// expected. The last tuple value is the cost, so technology 5 costs 20.
		command.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "master_schema.sql")) + Rows;
		command.ExecuteNonQuery();
		G.LoadMasters(conn);
		// The player's civilization is Rome, id 1, which drives the civilization checks and the
		// graphics picked below.
		G.playerCivilization.CurrentCivilization = new Civilization(G.technologyMRepos.GetCivilizationMaster(1), 1);
		G.playerCivilization.MaxAge = 2;
		G.playerService.TotalCivilizationPoint = 100;
		G.playerService.IsTutorialClear = true;
		return conn;
	}

	private static TechnologyMaster T(int id)
	{
		return G.technologyMRepos.GetTechnologyMaster(id);
	}

	[Fact]
	public void LoadAllFilters()
	{
		SqliteConnection conn = Load();
		Assert.Equal(15, TechnologyMaster.LoadAll(conn).Count());
		// The optional second argument is a SQL filter; age_unlock = 1 matches only technologies 2
		// and 14.
		Assert.Equal(new[] { 2, 14 }, TechnologyMaster.LoadAll(conn, "age_unlock = 1").Select(m => m.technology_m_id));
		Assert.Equal(new[] { 3, 2 }, new[] { TechnologyPackMaster.LoadAll(conn).Count(), TechnologyPackMaster.LoadAll(conn, "technology_pack_id = 1").Count() });
		Assert.Equal(1, TechnologyPreconditionMaster.LoadAll(conn, "technology_m_id = 15").Single().pre_technology_m_id);
		Assert.Equal(new[] { 1, 15 }, TechnologyRecommendMaster.LoadAll(conn).Select(m => m.technology_m_id));
	}

	[Theory]
	[InlineData(1, "bg-tech-cell-soldier", null, "icon-soldier-infantry-s")]
	[InlineData(2, "bg-tech-cell-triggered-weapon", null, "icon-weapon-catapult-s")]
	[InlineData(3, "bg-tech-cell-triggered-btbuilding", null, "icon-btbuilding-tower-s")]
	[InlineData(4, "bg-tech-cell-city", null, "icon-building-military")]
	[InlineData(5, "bg-tech-status-resource", "img-tech-confirm-thumb-resource", "icon-resource-food")]
	[InlineData(6, "bg-tech-status-train-cost", "img-tech-confirm-thumb-train-cost", "icon-soldier-archer-s")]
	[InlineData(7, "bg-tech-status-train-time", "img-tech-confirm-thumb-train-time", "icon-soldier-cavalry-s")]
	[InlineData(8, "bg-tech-status-soldier-attack-speed", "img-tech-confirm-thumb-soldier-attack-speed", "icon-soldier-infantry-s")]
	[InlineData(9, "bg-tech-status-soldier-attack", "img-tech-confirm-thumb-soldier-attack", "icon-soldier-infantry-s")]
	[InlineData(10, "bg-tech-status-btbuilding-start-br", "img-tech-confirm-thumb-btbuilding-start-br", "icon-btbuilding-castle-s")]
	[InlineData(11, "bg-tech-status-weapon-cost", "img-tech-confirm-thumb-weapon-cost", "")]
	[InlineData(15, null, null, null)]
	public void GridGraphics(int id, string background, string confirm, string icon)
	{
		Load();
		ITechnologyGridGraphics g = T(id).GetTechnologyGridGraphics();
		// A null confirm means the confirm background equals the normal one. Technology 15 has no
		// grid graphics at all, so it is compared as three nulls.
		Assert.Equal(new[] { background, confirm ?? background, icon }, g == null ? new string[3] : new[] { g.Background, g.ConfirmBackground, g.Icon });
	}

	[Theory]
	[InlineData(1, 0d, 0)]
	[InlineData(4, 3d, 0)]
	[InlineData(5, 0.1, 100000)]
	[InlineData(6, -0.2, 200000)]
	[InlineData(7, -0.3, 300000)]
	[InlineData(8, -0.05, 50000)]
	[InlineData(9, 0.07, 70000)]
	[InlineData(10, 0.000005, 5, true, "+{0} BR")]
	[InlineData(11, -0.04, 40000)]
	public void Effect(int id, double factor, int value, bool noRate = false, string unit = "{0}")
	{
		Load();
		// EffectFactor is EffectValue scaled by one millionth and is negative for technologies 6,
		// 7, 8 and 11. For example, 100000 gives 0.1, 200000 gives -0.2 and technology 10's value
		// of 5 gives 0.000005.
		Assert.Equal(factor, T(id).EffectFactor, 9);
		Assert.Equal(value, T(id).EffectValue);
		Assert.Equal(noRate, T(id).IsDisplayNoRate);
		Assert.Equal(unit, T(id).ValueUnit);
	}

	[Fact]
	public void UnlockStatusCombinesFailedChecks()
	{
		Load();
		Assert.Equal(S.AVAILABLE, T(1).UnlockStatus);
		// Technology 15 fails five checks at once, and the flags are combined. It belongs only to
		// civilization 2, its age value 3 exceeds MaxAge 2, it is the reward for difficulty 3 of
		// scenario 5, it needs technology 1, and it costs 500 against 100 points.
		Assert.Equal(S.CIVILIZATION_DISCREPANCY | S.INSUFFICIENT_AGE | S.UNLOCK_CAMPAIGN
			| S.PREREQUISITE_NOT_MET | S.CIVILIZATION_POINT_SHORTAGE, T(15).UnlockStatus);
		// Marking 15 as ever unlocked clears its civilization and age flags. Unlocking 1 and
		// raising points to 500 clear all the other flags except the campaign one, which stays
		// until difficulty 3 is cleared. Technology 3, rewarded at difficulty 2, becomes available
		// at 2.
		G.technologyTree.EverUnlockedTechnologies.Add(15);
		G.technologyTree.Unlock(1);
		G.playerService.TotalCivilizationPoint = 500;
		G.campaignService.ClearedDifficulties[5] = 2;
		Assert.Equal(new[] { S.UNLOCK_CAMPAIGN, S.AVAILABLE }, new[] { T(15).UnlockStatus, T(3).UnlockStatus });
		G.campaignService.ClearedDifficulties[5] = 3;
		Assert.Equal(S.AVAILABLE, T(15).UnlockStatus);
		Assert.Equal(S.ALREADY_UNLOCKED, T(1).UnlockStatus);
		Assert.Equal(S.AVAILABLE, T(2).UnlockStatus);
		// Technology 14 unlocks by age, so its shortfall is reported as INSUFFICIENT_AGE_AUTO.
		Assert.Equal(S.INSUFFICIENT_AGE_AUTO, T(14).UnlockStatus);
	}

	[Fact]
	public void Recommend()
	{
		Load();
		Assert.True(T(1).IsRecommend);
		Assert.False(T(5).IsRecommend);
		G.playerService.TotalCivilizationPoint = 5;
		Assert.True(T(1).IsRecommend);
		// Technology 1 stays recommended at 5 points although it costs 10, while 15, also listed
		// in technology_recommend_m, is not recommended.
		Assert.False(T(15).IsRecommend);
	}

	[Fact]
	public void Unlock()
	{
		Load();
		T(5).Unlock();
		// The cost of 20 comes off the 100 points, leaving 80. The queued command records food
		// going from 1 to 1.1, matching technology 5's factor of 0.1.
		Assert.Equal(80, G.technologyTree.CivilizationPoint);
		Assert.True(T(5).IsUnlocked && T(5).IsEverUnlocked);
		Assert.Equal(1, G.objectiveService.Criteria[ObjectiveGroup.unlock_technology]);
		Assert.Equal(new[] { 5 }, G.objectiveService.UnlockedTechnologyObjectives);
		var c = (UnlockTechnologyCommand)G.commandQueue.Commands.Single();
		Assert.Equal(new object[] { 5, 20, ResourceType.food, 1d, 1.1 }, new object[] { c.TechnologyId, c.Cost, c.Change.ResourceType, c.Change.Before, c.Change.After });
		Assert.Throws<Exception>(() => T(15).Unlock());

		G.playerService.IsTutorialClear = false;
		G.personDataService.TechnologyTutorialProgress = TechnologyTutorialProgress.Started;
		// With the tutorial not cleared and the technology tutorial started, unlocking 12 adds
		// neither an objective nor a command, so only the ones from technology 5 remain.
		T(12).Unlock();
		Assert.Single(G.objectiveService.UnlockedTechnologyObjectives);
		Assert.Single(G.commandQueue.Commands);
	}

	[Fact]
	public void AutoUnlockByAge()
	{
		Load();
		G.city.TechnologyTree.AutoUnlockTechnologiesByAge();
		// Of the two age_unlock rows, only technology 2 is unlocked, and it is free: the command
		// has cost 0 and no resource change, and the points stay at 100.
		Assert.Equal(new[] { 2 }, G.technologyTree.UnlockedTechnologies);
		var c = (UnlockTechnologyCommand)G.commandQueue.Commands.Single();
		Assert.Equal(new object[] { 2, 0, null }, new object[] { c.TechnologyId, c.Cost, c.Change });
		Assert.Equal(100, G.technologyTree.CivilizationPoint);
	}

	[Fact]
	public void LevelChain()
	{
		Load();
		// Technologies 5, 12 and 13 share category 5 at rising levels, so each one points to the
		// one below it.
		Assert.Same(T(12), T(13).PrevLevelTechnology);
		Assert.Same(T(5), T(12).PrevLevelTechnology);
		Assert.Null(T(5).PrevLevelTechnology);
		// The downward search finds nothing until 5 is unlocked and then returns 5. The list runs
		// from the lowest level up.
		Assert.Null(T(13).FindUnlockedTechnologyLVDown());
		G.technologyTree.Unlock(5);
		Assert.Same(T(5), T(13).FindUnlockedTechnologyLVDown());
		Assert.Equal(new ITechnology[] { T(5), T(12), T(13) }, T(13).TechnologyListLVDown());
	}

	[Fact]
	public void Civilizations()
	{
		Load();
		// Technology 1 is linked to both civilizations, listed with Egypt first; technology 5
		// belongs to Rome only.
		Assert.Equal(new[] { "Egypt", "Rome" }, T(1).BelongsToCivilizationMasters.Select(m => m.graphic));
		Assert.True(T(1).IsBelongsToAllCivilizations);
		Assert.False(T(5).IsBelongsToAllCivilizations);
		// The player's civilization fills the graphic pattern as tech-rome, and the name key
		// resolves to +{0} BR.
		Assert.Equal(new[] { "tech-rome", "+{0} BR", "D" }, new[] { T(1).Graphic, T(1).Name, T(1).Description });
	}

	[Fact]
	public void UnlockedUnitsAndCampaign()
	{
		Load();
		// Only technology 1 has a battle_soldier_m row, for soldier 7; technology 5 gives 0.
		Assert.Equal(new[] { 7, 0 }, new[] { T(1).GetTechnologyUnlockSoldierId(), T(5).GetTechnologyUnlockSoldierId() });
		BattleBuildingBasic b = T(3).GetTechnologyUnlockBattleBuilding();
		// Technology 3 unlocks battle building 4, a tower, at level 2, and the graphic row for
		// level 2 is the one used.
		Assert.Equal(new object[] { BattleBuildingType.tower, 2, 2, 1 }, new object[] { b.Master.building_type, b.Level.level, b.Graphic.level, b.Graphic.civilization_m_id });
		WeaponSiegeBasic w = T(2).GetTechnologyUnlockWeaponSiege();
		// Of weapon 3's two graphics rows, the one for the player's civilization 1 is used.
		Assert.Equal(new[] { 3, 1 }, new[] { w.Master.battle_weapon_siege_m_id, w.Graphic.civilization_m_id });
		Assert.Null(T(1).GetTechnologyUnlockBattleBuilding());
		Assert.Null(T(1).GetTechnologyUnlockWeaponSiege());
		Assert.Null(T(1).CampaignScenario);
		var s = (CampaignScenario)T(3).CampaignScenario;
		// Technology 3 is the reward for difficulty 2 of scenario 5, so that pair forms its
		// CampaignScenario.
		Assert.Equal(new[] { 5, 2 }, new[] { s.Master.campaign_scenario_id, s.Difficulty });
	}
}
