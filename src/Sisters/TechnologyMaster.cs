/*
 * Wraps one row of technology_m in readonly column fields and adds the game logic built on it:
 * translated text, grid-cell graphics, effect values and unlock state. LoadAll streams rows from a
 * SQLite reader into instances. Most derived members look up a detail row for this
 * technology_m_id, chosen by target_category, so their answers depend on repository contents and
 * player state at the moment of the call. UnlockStatus merges civilization, age, campaign,
 * prerequisite and point checks into one status. Unlock and AutoUnlock act only when that status
 * is AVAILABLE. PrevLevelTechnology links levels into a chain, cached per instance, that the
 * LVDown helpers walk.
 */
using System.Collections.Generic;
using System.Linq;
using DataModel;
using Sisters.DataModelImplements;

namespace Sisters
{

	public class TechnologyMaster : ITechnology
	{
		/// <summary>
		/// Column order here must match the reader indexes 0–9 in LoadAll, so adding or reordering
		/// a column means changing both places together.
		/// </summary>
		private const string SELECT_STMT = "SELECT technology_m_id, common_bundle, graphic, level, name, target_category, age, age_unlock, civilization_point_to_unlock, description FROM technology_m";

		public readonly int technology_m_id;
		public readonly bool common_bundle;
		public readonly string graphic;
		public readonly int level;
		public readonly string name;
		public readonly TechnologyCategory target_category;
		public readonly int age;
		public readonly bool age_unlock;
		public readonly int civilization_point_to_unlock;
		public readonly string description;
		/// <summary>
		/// Lazy cache for PrevLevelTechnology. Null means either not yet computed or no lower level
		/// exists, so a technology with no predecessor repeats the tile search on every access.
		/// </summary>
		private ITechnology prevLevelTechnology = null;

		public TechnologyMaster(int technology_m_id, bool common_bundle, string graphic, int level, string name, TechnologyCategory target_category, int age, bool age_unlock, int civilization_point_to_unlock, string description)
		{
			this.technology_m_id = technology_m_id;
			this.common_bundle = common_bundle;
			this.graphic = graphic;
			this.level = level;
			this.name = name;
			this.target_category = target_category;
			this.age = age;
			this.age_unlock = age_unlock;
			this.civilization_point_to_unlock = civilization_point_to_unlock;
			this.description = description;
		}

		/// <summary>
		/// An iterator: the query runs only when the result is enumerated, and the using block
		/// disposes the reader when enumeration ends or the enumerator is disposed. A non-empty
		/// whereClause is appended after " WHERE ", and the empty default selects every row.
		/// </summary>
		public static IEnumerable<TechnologyMaster> LoadAll(SqliteConnection conn, string whereClause = "")
		{
			string query;
			if (whereClause != string.Empty) {
					query = SELECT_STMT + " WHERE " + whereClause;
			} else {
					query = SELECT_STMT;
			}

			using (SqliteReader reader = conn.ExecuteQuery(query)) {
					while (reader.Read()) {
							// Column 5 is read as an integer and cast to TechnologyCategory. A
							// value with no matching enum member still casts, and then falls to
							// the default branches of the category switches below.
							yield return new TechnologyMaster(reader.GetInt32(0), reader.GetBoolean(1), reader.GetString(2), reader.GetInt32(3), reader.GetString(4), (TechnologyCategory)reader.GetInt32(5), reader.GetInt32(6), reader.GetBoolean(7), reader.GetInt32(8), reader.GetString(9));
					}
			}
		}

		public override string ToString()
		{
				return string.Format("TechnologyMaster(technology_m_id={0}, common_bundle={1}, graphic={2}, level={3}, name={4}, target_category={5}, age={6}, age_unlock={7}, civilization_point_to_unlock={8}, description={9})",
						this.technology_m_id, this.common_bundle, this.graphic, this.level, this.name, this.target_category, this.age, this.age_unlock, this.civilization_point_to_unlock, this.description);
		}

		/// <summary>
		/// 名称
		/// </summary>
		public string Name { get { return Localizer.Translate(name); } }
		/// <summary>
		/// 説明
		/// </summary>
		public string Description { get { return Localizer.Translate(description); } }
		/// <summary>
		/// 技術ID. technology_m_idカラムのラッパー
		/// </summary>
		public int TechnologyId { get { return technology_m_id; } }
		/// <summary>
		/// 解禁に必要な文明ポイント
		/// </summary>
		public int CivilizationPointToUnlock { get { return civilization_point_to_unlock; } }
		/// <summary>
		/// 時代
		/// </summary>
		public int Age { get { return age; } }
		/// <summary>
		/// レベル
		/// </summary>
		public int Level { get { return level; } }
		/// <summary>
		/// 画像
		/// </summary>
		public string Graphic
		{
			get
			{
				// A "{0}" in the stored name is filled with the current civilization's Graphic in
				// lower case, so one row can name a per-civilization asset. For example, "x_{0}"
				// with a civilization graphic of "Abc" yields "x_abc"; names without the
				// placeholder are returned unchanged.
				if (graphic.Contains("{0}"))
				{
					return string.Format(graphic, G.playerCivilization.CurrentCivilization.Graphic.ToLower());
				}
				return graphic;
			}
		}
		/// <summary>
		/// 画像が共通バンドルに含まれるか否か
		/// </summary>
		public bool CommonBundle { get { return common_bundle; } }
		public TechnologyCategory Category { get { return target_category; } }


		/// <summary>
		/// Chooses two background names and an icon name for this technology's grid cell from its
		/// category. Each branch fetches that category's detail row and returns null if the row, or
		/// a second row it depends on, is missing; unhandled categories also return null. Unlock
		/// categories pass the same background name twice, while the interior and strengthen
		/// categories pass two different names.
		/// </summary>
		public ITechnologyGridGraphics GetTechnologyGridGraphics()
		{
			switch (this.Category)
			{
				case TechnologyCategory.soldier_unlock:
					BattleSoldierMaster s = G.unitMRepos.GetBattleSoldierMasterByTechnology(this.technology_m_id);
					if (s == null)
					{
						return null;
					}
					// Campaign-gated or age-unlocked technologies get the "triggered" background
					// instead of the regular one. The same choice repeats for weapons, battle
					// buildings and building levels.
					var soldier = (IsCampaignTechnology || IsAgeUnlockTechnology) ? "bg-tech-cell-triggered-unit" : "bg-tech-cell-soldier";
					// The icon comes from the soldier's category row, reached through
					// soldier_type, not from the soldier row itself.
					BattleSoldierCategoryMaster category = G.unitMRepos.GetBattleSoldierCategoryMaster(s.soldier_type);
					return new TechnologyGridGraphics(soldier, soldier, category.soldier_category.ToSpriteIconName(true));

				case TechnologyCategory.weapon_unlock:

					BattleWeaponSiegeMaster w = G.unitMRepos.GetWeaponSiegeMasterByTechnology(this.technology_m_id);

					if (w == null)
					{
						return null;
					}
					var weapon = (IsCampaignTechnology || IsAgeUnlockTechnology) ? "bg-tech-cell-triggered-weapon" : "bg-tech-cell-weapon";
					return new TechnologyGridGraphics(weapon, weapon, w.weapon_siege_category.ToSpriteIconName(true));


				case TechnologyCategory.battle_building_unlock:
					// Two lookups are needed here. The level row is keyed by this technology id,
					// and the building row it points to supplies building_type for the icon;
					// either one missing gives null.
					BattleBuildingLevelMaster bl = G.unitMRepos.GetBattleBuildingLevelMaster(this.technology_m_id);
					if (bl == null)
					{
						return null;
					}
					BattleBuildingMaster b = G.unitMRepos.GetBattleBuildingMaster(bl.battle_building_m_id);
					if (b == null)
					{
						return null;
					}
					var building = (IsCampaignTechnology || IsAgeUnlockTechnology) ? "bg-tech-cell-triggered-btbuilding" : "bg-tech-cell-military-center";
					return new TechnologyGridGraphics(building, building, b.building_type.ToSpriteIconName(true));



				case TechnologyCategory.building_level_unlock:
					BuildingTechnologyMaster bt = G.buildingMRepos.GetBuildingTechnology(this.technology_m_id);
					if (bt == null)
					{
						return null;
					}
					// The building-technology row only gives building_m_id; the icon uses the
					// building_category of the building master found from it.
					BuildingMaster building_category = G.buildingMRepos.GetBuildingClassMaster(bt.building_m_id);
					if (building_category == null)
					{
						return null;
					}

					var city = (IsCampaignTechnology || IsAgeUnlockTechnology) ? "bg-tech-cell-triggered-building" : "bg-tech-cell-city";
					return new TechnologyGridGraphics(city, city, building_category.building_category.ToSpriteIconName());


				case TechnologyCategory.interior_production:

					TechnologyInteriorProductionMaster ip = G.technologyMRepos.GetInteriorProduction(this.technology_m_id);

					if (ip == null)
					{
						return null;
					}

					// Interior categories use fixed background names, and only the icon varies,
					// taken from the detail row's resource or soldier category.
					return new TechnologyGridGraphics("bg-tech-status-resource", "img-tech-confirm-thumb-resource", ip.resource_type.ToSpriteIconName());


				case TechnologyCategory.interior_soldier_cost:



					TechnologyInteriorSoldierCostMaster sc = G.technologyMRepos.GetInteriorSoldierCost(this.technology_m_id);
					if (sc == null)
					{
						return null;
					}

					return new TechnologyGridGraphics("bg-tech-status-train-cost", "img-tech-confirm-thumb-train-cost", sc.soldier_category.ToSpriteIconName(true));

				case TechnologyCategory.interior_soldier_time:

					TechnologyInteriorSoldierTimeMaster st = G.technologyMRepos.GetInteriorSoldierTime(this.technology_m_id);
					if (st == null)
					{
						return null;
					}

					return new TechnologyGridGraphics("bg-tech-status-train-time", "img-tech-confirm-thumb-train-time", st.soldier_category.ToSpriteIconName(true));

				case TechnologyCategory.soldier_strengthen:
					TechnologyBattleSoldierStrengthenMaster sg = G.technologyMRepos.GetSoldierStrengthen(this.technology_m_id);

					if (sg == null)
					{
						return null;
					}

					// Strengthen categories derive both background names from the ability type, so
					// the effect kind decides the cell look and the target decides the icon.
					return new TechnologyGridGraphics(sg.ability_type.ToTechnologyBackName(), sg.ability_type.ToTechnologyConfirmBackName(), sg.soldier_category.ToSpriteIconName(true));


				case TechnologyCategory.soldier_type_strengthen:
					TechnologyBattleSoldierTypeStrengthenMaster ss = G.technologyMRepos.GetSoldierTypeStrengthen(this.technology_m_id);

					if (ss == null)
					{
						return null;
					}

					// Unlike soldier_strengthen, this row carries soldier_type, which is resolved
					// to its category row before the icon can be named.
					BattleSoldierCategoryMaster s_cat = G.unitMRepos.GetBattleSoldierCategoryMaster(ss.soldier_type);

					return new TechnologyGridGraphics(ss.ability_type.ToTechnologyBackName(), ss.ability_type.ToTechnologyConfirmBackName(), s_cat.soldier_category.ToSpriteIconName(true));

				case TechnologyCategory.battle_building_strengthen:
					TechnologyBattleBuildingStrengthenMaster bb = G.technologyMRepos.GetBattleBuildingStrengthen(this.technology_m_id);

					if (bb == null)
					{
						return null;
					}

					return new TechnologyGridGraphics(bb.ability_type.ToTechnologyBackName(), bb.ability_type.ToTechnologyConfirmBackName(), bb.battle_building_type.ToSpriteIconName(true));


				case TechnologyCategory.weapon_strengthen:
					IEnumerable<TechnologyBattleWeaponStrengthenMaster> sws = G.technologyMRepos.GetWeaponStrengthen(this.technology_m_id);
					// Weapon strengthening can have several rows. Only the first enumerated row
					// sets the backgrounds, the icon is left empty, and no rows gives null.
					foreach (TechnologyBattleWeaponStrengthenMaster ws in sws)
					{
						return new TechnologyGridGraphics(ws.ability_type.ToTechnologyBackName(), ws.ability_type.ToTechnologyConfirmBackName(), string.Empty);
					}
					return null;

				default:
					return null;
			}
		}


		/// <summary>
		/// 効果の説明
		/// </summary>
		/// <value>The effect description.</value>

		public string EffectDescription { get { return Description; } }

		/// <summary>
		/// 効果の値　
		/// 実数値はEffectValue、判別用はIsDisplayNoRate
		/// 1.0=100%、0.5=50%、0.1=10%
		/// </summary>
		public double EffectFactor
		{
			get
			{
				// Converts the detail row's stored value with Permillion.ToRate, and negates it
				// for the listed cost, time and speed ability types. For example, if ToRate yields
				// 0.1 for an interior_soldier_cost row, the factor is -0.1. These branches
				// dereference the lookup directly, so the detail row for the category must exist.
				switch (Category)
				{
					case TechnologyCategory.interior_production:
						return Permillion.ToRate(G.technologyMRepos.GetInteriorProduction(this.technology_m_id).effect_rate);

					case TechnologyCategory.interior_soldier_cost:
						return -Permillion.ToRate(G.technologyMRepos.GetInteriorSoldierCost(this.technology_m_id).effect_rate);

					case TechnologyCategory.interior_soldier_time:
						return -Permillion.ToRate(G.technologyMRepos.GetInteriorSoldierTime(this.technology_m_id).effect_rate);

					case TechnologyCategory.soldier_strengthen:
						TechnologyBattleSoldierStrengthenMaster sg = G.technologyMRepos.GetSoldierStrengthen(this.technology_m_id);
						switch (sg.ability_type)
						{
							case SoldierAbilityType.attack_speed:
							case SoldierAbilityType.sortie_time:
								return -Permillion.ToRate(sg.effect_value);
							default:
								return Permillion.ToRate(sg.effect_value);
						}

					case TechnologyCategory.soldier_type_strengthen:
						TechnologyBattleSoldierTypeStrengthenMaster ss = G.technologyMRepos.GetSoldierTypeStrengthen(this.technology_m_id);
						switch (ss.ability_type)
						{
							case SoldierAbilityType.attack_speed:
							case SoldierAbilityType.sortie_time:
								return -Permillion.ToRate(ss.effect_value);
							default:
								return Permillion.ToRate(ss.effect_value);
						}

					case TechnologyCategory.battle_building_strengthen:
						TechnologyBattleBuildingStrengthenMaster bb = G.technologyMRepos.GetBattleBuildingStrengthen(this.technology_m_id);

						switch (bb.ability_type)
						{
							case BattleBuildingAbilityType.build_time:
							case BattleBuildingAbilityType.battle_build_cost:
							case BattleBuildingAbilityType.attack_speed:
							case BattleBuildingAbilityType.reduce_soldier_cost_only_once:
								return -Permillion.ToRate(bb.effect_value);
							default:
								return Permillion.ToRate(bb.effect_value);
						}

					case TechnologyCategory.weapon_strengthen:

						// Rows are keyed by weapon_siege_category, so Dictionary.Add throws
						// ArgumentException if two rows share a category. Every branch of the
						// inner switch returns, so only one entry ever decides the result, and 0
						// is returned when there are no rows.
						var ws = new Dictionary<WeaponSiegeCategory, TechnologyBattleWeaponStrengthenMaster>();

						foreach (TechnologyBattleWeaponStrengthenMaster e in G.technologyMRepos.GetWeaponStrengthen(this.technology_m_id))
						{
							ws.Add(e.weapon_siege_category, e);
						}

						foreach (var wss in ws)
						{
							switch (wss.Value.ability_type)
							{
								case WeaponSiegeAbilityType.cost:
								case WeaponSiegeAbilityType.period_produce_sec:
								case WeaponSiegeAbilityType.attack_speed:
									return -Permillion.ToRate(wss.Value.effect_value);
								default:
									return Permillion.ToRate(wss.Value.effect_value);
							}

						}

						return 0d;

					// This case returns the building level limit itself rather than a rate, and 1
					// when no building-technology row exists.
					case TechnologyCategory.building_level_unlock:
						BuildingTechnologyMaster bl = G.buildingMRepos.GetBuildingTechnology(this.technology_m_id);

						if (bl != null)
						{
							return bl.building_level_limit;
						}

						return 1d;
					default:
						return 0d;
				}
			}
		}

		/// <summary>
		/// Returns the raw stored integer for the same categories that EffectFactor converts, with
		/// no ToRate and no sign flip. building_level_unlock is not handled here and gives 0, and
		/// weapon_strengthen takes the first enumerated row.
		/// </summary>
		public int EffectValue { get {
				switch (Category)
				{
					case TechnologyCategory.interior_production:
						return G.technologyMRepos.GetInteriorProduction(this.technology_m_id).effect_rate;

					case TechnologyCategory.interior_soldier_cost:
						return G.technologyMRepos.GetInteriorSoldierCost(this.technology_m_id).effect_rate;

					case TechnologyCategory.interior_soldier_time:
						return G.technologyMRepos.GetInteriorSoldierTime(this.technology_m_id).effect_rate;

					case TechnologyCategory.soldier_strengthen:
						TechnologyBattleSoldierStrengthenMaster sg = G.technologyMRepos.GetSoldierStrengthen(this.technology_m_id);
						return sg.effect_value;

					case TechnologyCategory.soldier_type_strengthen:
						TechnologyBattleSoldierTypeStrengthenMaster ss = G.technologyMRepos.GetSoldierTypeStrengthen(this.technology_m_id);
						return ss.effect_value;


					case TechnologyCategory.battle_building_strengthen:
						TechnologyBattleBuildingStrengthenMaster bb = G.technologyMRepos.GetBattleBuildingStrengthen(this.technology_m_id);
						return bb.effect_value;

					case TechnologyCategory.weapon_strengthen:
						IEnumerable<TechnologyBattleWeaponStrengthenMaster> ws = G.technologyMRepos.GetWeaponStrengthen(this.technology_m_id);

						foreach (TechnologyBattleWeaponStrengthenMaster e in ws)
						{
							return e.effect_value;
						}

						return 0;

					default:
						return 0;
				}
		} }

		public bool IsDisplayNoRate {
			get {
				// Only the four strengthen categories consult a row, returning true when it
				// reports IsRateValue false. Interior, unlock and unknown categories, and
				// weapon_strengthen with no rows, report false.
				switch (Category)
				{
					case TechnologyCategory.battle_building_strengthen:
						TechnologyBattleBuildingStrengthenMaster bb = G.technologyMRepos.GetBattleBuildingStrengthen(this.technology_m_id);
						return !bb.IsRateValue;

					case TechnologyCategory.soldier_strengthen:
						TechnologyBattleSoldierStrengthenMaster sg = G.technologyMRepos.GetSoldierStrengthen(this.technology_m_id);
						return !sg.IsRateValue;

					case TechnologyCategory.soldier_type_strengthen:
						TechnologyBattleSoldierTypeStrengthenMaster ss = G.technologyMRepos.GetSoldierTypeStrengthen(this.technology_m_id);
						return !ss.IsRateValue;

					case TechnologyCategory.weapon_strengthen:
						IEnumerable<TechnologyBattleWeaponStrengthenMaster> ws = G.technologyMRepos.GetWeaponStrengthen(this.technology_m_id);

						foreach (TechnologyBattleWeaponStrengthenMaster e in ws)
						{
							return !e.IsRateValue;
						}

						return false;

					default:
						return false;
				}
			}
		}

		public string ValueUnit
		{
			get
			{
				// Only a battle-building strengthen of ability type start_br gets a localized
				// format from uiDicMapping. Other ability types break out of the switch, and every
				// other category falls through to the bare "{0}" placeholder.
				switch (Category)
				{
					case TechnologyCategory.battle_building_strengthen:

						TechnologyBattleBuildingStrengthenMaster bb = G.technologyMRepos.GetBattleBuildingStrengthen(this.technology_m_id);
						switch (bb.ability_type)
						{
							case BattleBuildingAbilityType.start_br:
								return G.uiDicMapping.Get("TECHNOLOGY_TREE_ADD_BR");
						}
						break;

				}

				return "{0}";
			}
		}

		// 補助技術なら true
		public bool IsStrengthenTech
		{
			get
			{
				// The four unlock categories give false and the seven interior and strengthen
				// categories give true; any other category value also gives false.
				switch (Category)
				{
					case TechnologyCategory.soldier_unlock:
					case TechnologyCategory.battle_building_unlock:
					case TechnologyCategory.weapon_unlock:
					case TechnologyCategory.building_level_unlock:
						return false;

					case TechnologyCategory.interior_production:
					case TechnologyCategory.interior_soldier_cost:
					case TechnologyCategory.interior_soldier_time:
					case TechnologyCategory.soldier_strengthen:
					case TechnologyCategory.battle_building_strengthen:
					case TechnologyCategory.weapon_strengthen:
					case TechnologyCategory.soldier_type_strengthen:
						return true;

					default:
						return false;
				}
			}
		}

		/// <summary>
		/// 開発済みであればtrue
		/// </summary>
		public bool IsUnlocked
		{
			get
			{
				return G.technologyTree.IsUnlockedTechnology(technology_m_id);
			}
		}

		/// <summary>
		/// 一度でも開発済みになったことがあれば true
		/// </summary>
		public bool IsEverUnlocked
		{
			get
			{
				return G.technologyTree.IsEverUnlockedTechnology(technology_m_id);
			}
		}

		/// <summary>
		/// 特殊開発条件か否か
		/// </summary>
		public bool IsCampaignTechnology { get { return G.campaignService.CampaignTechCondition.ContainsKey(this.technology_m_id); } }

		/// <summary>
		/// 時代で開放される技術か否か
		/// </summary>
		public bool IsAgeUnlockTechnology { get { return age_unlock; } }

		/// <summary>
		/// 特殊開発条件の場合、開発条件となるキャンペーン
		/// </summary>
		public ICampaignScenario CampaignScenario
		{
			get
			{
				// This guard keeps the dictionary indexer below from throwing KeyNotFoundException
				// for technologies without a campaign condition.
				if (!this.IsCampaignTechnology)
				{
					return null;
				}
				CampaignRewardMaster m = G.campaignService.CampaignTechCondition[technology_m_id];
				WorldMapCampaignScenarioMaster scenario = G.campaignMRepos.GetWorldMapCampaignScenarioMaster(m.campaign_scenario_id);
				// A new scenario object is built on each access. Only the scenario and the
				// difficulty come from the reward row; the other constructor arguments are fixed.
				return new CampaignScenario(scenario, null, null, false, 1, m.difficulty);
			}
		}


		/// <summary>
		/// 帰属文明の ID
		/// </summary>
		public IEnumerable<int> BelongsToCivilizations
		{
			get
			{
				// Lazy iterator, so the repository is queried again each time the sequence is
				// enumerated.
				foreach (TechnologyCivilizationMaster m in G.technologyMRepos.GetTechnologyCivilizationMasterList(this.technology_m_id))
				{
					yield return m.civilization_m_id;
				}
			}
		}

		/// <summary>
		/// 帰属文明のマスタ
		/// </summary>
		public IList<CivilizationMaster> BelongsToCivilizationMasters
		{
			get
			{
				// The ids are materialized first so the list can be sized, then each civilization
				// master is fetched one by one.
				int[] cids = this.BelongsToCivilizations.ToArray();
				var temp = new List<CivilizationMaster>(cids.Length);
				foreach (int i in cids)
				{
					temp.Add(G.technologyMRepos.GetCivilizationMaster(i));
				}

				// Orders by each master's sort field, lowest first. List.Sort is not stable, so
				// masters with equal sort values may come back in any order.
				temp.Sort((CivilizationMaster x, CivilizationMaster y) => x.sort.CompareTo(y.sort));
				return temp;
			}
		}

		/// <summary>
		/// 存在する全ての文明に帰属する技術か否か
		/// </summary>
		public bool IsBelongsToAllCivilizations {
			get {
				// Compares counts only, not which ids match. It enumerates both the full
				// civilization list and this technology's links on every access.
				return
					G.technologyMRepos.GetCivilizationMaster().Count() ==
					this.BelongsToCivilizations.Count();
			}
		}

		public TechnologyUnlockStatus UnlockStatus
		{
			// A technology that is already unlocked always reports ALREADY_UNLOCKED. Otherwise the
			// result is either a single early verdict for age-unlock technologies, or a
			// combination of failure flags.
			get
			{
				// 解除済みならその時点で ALREADY_UNLOCKED 確定
				if (this.IsUnlocked)
				{
					return TechnologyUnlockStatus.ALREADY_UNLOCKED;
				}

				// Age-unlock technologies skip the civilization, campaign, prerequisite and point
				// checks entirely, and compare against MaxAge rather than the current
				// civilization's age.
				if (this.IsAgeUnlockTechnology)
				{
					// 最大時代が足りなければ INSUFFICIENT_AGE_AUTO 確定
					if (G.playerCivilization.MaxAge < age)
					{
						return TechnologyUnlockStatus.INSUFFICIENT_AGE_AUTO;
					}

					// それ以外は AVAILABLE 確定
					return TechnologyUnlockStatus.AVAILABLE;
				}


				// Starts with no flags, and each failing check ORs its own flag in, so callers see
				// every reason at once. For example, a never-unlocked age 3 technology costing 500
				// points, checked in age 2 with 400 points and otherwise eligible, yields
				// INSUFFICIENT_AGE | CIVILIZATION_POINT_SHORTAGE.
				TechnologyUnlockStatus status = 0;

				// 開放されたことのある技術なら文明や時代は問わない
				if (!this.IsEverUnlocked)
				{
					// 文明不一致
					if (G.technologyMRepos.GetTechnologyCivilizationMaster(this.technology_m_id, G.city.CurrentCivilizationId) == null)
					{
						status |= TechnologyUnlockStatus.CIVILIZATION_DISCREPANCY;
					}

					// 時代不足
					if (G.playerCivilization.CurrentCivilization.Age < age)
					{
						// This check uses the current civilization's Age, whereas the age-unlock
						// branch above uses MaxAge.
						status |= TechnologyUnlockStatus.INSUFFICIENT_AGE;
					}
				}

				// 特殊開発条件チェック
				if (!G.campaignService.IsCampaignClearedForTechnology(technology_m_id))
				{
					status |= TechnologyUnlockStatus.UNLOCK_CAMPAIGN;
				}

				// 前提技術未開放
				foreach (TechnologyPreconditionMaster m in G.technologyMRepos.GetTechnologyPreconditionMasterList(this.technology_m_id))
				{
					// Every prerequisite must be unlocked now, not merely at some earlier time.
					if (!G.technologyTree.IsUnlockedTechnology(m.pre_technology_m_id))
					{
						status |= TechnologyUnlockStatus.PREREQUISITE_NOT_MET;
						// One unmet prerequisite is enough to set the flag, so the loop stops at
						// the first one.
						break;
					}
				}

				// 文明ポイント不足
				if (G.technologyTree.CivilizationPoint < civilization_point_to_unlock)
				{
					status |= TechnologyUnlockStatus.CIVILIZATION_POINT_SHORTAGE;
				}

				// No failure flag set means the technology can be developed, and the AVAILABLE
				// value is returned instead of 0.
				if (status == 0)
				{
					return TechnologyUnlockStatus.AVAILABLE;
				}
				return status;
			}
		}

		/// <summary>
		/// 研究可能性があり、おすすめであれば true
		/// </summary>
		public bool IsRecommend
		{
			get
			{
				// Each comparison evaluates UnlockStatus in full. Only an exact AVAILABLE or a
				// lone CIVILIZATION_POINT_SHORTAGE qualifies; a shortage combined with any other
				// flag does not.
				if (this.UnlockStatus == TechnologyUnlockStatus.AVAILABLE ||
					this.UnlockStatus == TechnologyUnlockStatus.CIVILIZATION_POINT_SHORTAGE)
				{
					// A technology is recommended only if a recommend row exists for it together
					// with the city's current civilization id.
					TechnologyRecommendMaster m = G.technologyMRepos.GetTechnologyRecommendMaster(this.technology_m_id, G.city.CurrentCivilizationId);
					return m != null;
				}
				return false;
			}
		}

		/// <summary>
		/// 開発可能かどうかのチェックは呼び出し元で行うこと
		/// </summary>
		public void Unlock()
		{
			// The status is re-read from the technology tree's own instance for this id, and
			// anything but AVAILABLE throws with the status name as the message.
			TechnologyUnlockStatus status = G.technologyTree.GetTechnology(this.technology_m_id).UnlockStatus;
			if (status != TechnologyUnlockStatus.AVAILABLE)
			{
				throw new System.Exception(status.ToString());
			}
			// Objective progress is only counted once the tutorial is cleared.
			if (G.playerService.IsTutorialClear)
			{
				// ミッション対応
				G.objectiveService.UpdateObjectiveCriteriaIncr(ObjectiveGroup.unlock_technology, 1);
				// ミッション対応 契約
				G.objectiveService.SetSpecificTechnologyUnlockObjective(technology_m_id);
			}

			// The points are charged and the tree is unlocked even while the technology tutorial
			// is Started. Only the city effect and the queued command are withheld in that case.
			G.playerService.ConsumedCivilizationPoint += this.civilization_point_to_unlock;
			G.technologyTree.Unlock(technology_m_id);
			//チュートリアル中は技術研究を行わないようにする
			if (G.personDataService.TechnologyTutorialProgress!=TechnologyTutorialProgress.Started)
			{
				CityProductivityChange c = G.city.CityUnlockTechnology(this);
				G.commandQueue.UnlockTechnology(technology_m_id, civilization_point_to_unlock, c);
			}


		}

		/// <summary>
		/// 自動研究を開発する
		/// 自動研究のチェックは呼び出し元で行うこと
		/// </summary>
		public void AutoUnlock()
		{
			// Same AVAILABLE check as Unlock, but no objectives are updated and no points are
			// charged; the queued command records a cost of 0.
			TechnologyUnlockStatus status = G.technologyTree.GetTechnology(this.technology_m_id).UnlockStatus;
			if (status != TechnologyUnlockStatus.AVAILABLE)
			{
				throw new System.Exception(status.ToString());
			}

			G.technologyTree.Unlock(technology_m_id);

			// Unlike Unlock, the city effect and command are applied regardless of tutorial
			// progress.
			CityProductivityChange c = G.city.CityUnlockTechnology(this);
			G.commandQueue.UnlockTechnology(technology_m_id, 0, c);
		}

		/// <summary>
		/// Returns 0 both for other categories and when no soldier row is found, so 0 means no
		/// soldier.
		/// </summary>
		public int GetTechnologyUnlockSoldierId()
		{
			if (this.Category == TechnologyCategory.soldier_unlock)
			{
				BattleSoldierMaster s = G.unitMRepos.GetBattleSoldierMasterByTechnology(this.technology_m_id);
				if (s != null)
				{
					return s.id;
				}
			}
			return 0;
		}

		/// <summary>
		/// Returns null for categories other than battle_building_unlock.
		/// </summary>
		public BattleBuildingBasic GetTechnologyUnlockBattleBuilding()
		{
			if (this.Category != TechnologyCategory.battle_building_unlock)
			{
				return null;
			}
			// l, m and g are not null-checked here, unlike in GetTechnologyGridGraphics.
			BattleBuildingLevelMaster l = G.unitMRepos.GetBattleBuildingLevelMaster(this.technology_m_id);

			BattleBuildingMaster m = G.unitMRepos.GetBattleBuildingMaster(l.battle_building_m_id);

			// The graphic row is picked by building id, level and the current civilization, so the
			// result depends on which civilization is active when this is called.
			BattleBuildingGraphicMaster g = G.unitMRepos.GetBattleBuildingGraphicMaster(l.battle_building_m_id, l.level, G.playerCivilization.CurrentCivilization.CivilizationID);

			return new BattleBuildingBasic(m, l, g, null, this);
		}
		
		/// <summary>
		/// Returns null for categories other than weapon_unlock. As with battle buildings, the
		/// graphic is chosen for the current civilization.
		/// </summary>
		public WeaponSiegeBasic GetTechnologyUnlockWeaponSiege()
		{
			if (this.Category != TechnologyCategory.weapon_unlock)
			{
				return null;
			}
			BattleWeaponSiegeMaster m = G.unitMRepos.GetWeaponSiegeMasterByTechnology(this.technology_m_id);

			BattleWeaponSiegeGraphicMaster g = G.unitMRepos.GetWeaponSiegeGraphicMaster(m.battle_weapon_siege_m_id, G.playerCivilization.CurrentCivilization.CivilizationID);

			return new WeaponSiegeBasic(m, g, this);
		}

		public ITechnology PrevLevelTechnology
		{
			get{
				// Only a non-null result is kept, so a missing lower level is searched for again
				// on later accesses.
				if(prevLevelTechnology == null){
					prevLevelTechnology = FindPrevLevelTechnology();
				}
				return prevLevelTechnology;
			}
		}

		private ITechnology FindPrevLevelTechnology()
		{
			// This technology's tile position must exist; its x, y and category_id define where
			// the search runs.
			TechnologyTileMeshMaster t = G.technologyMRepos.GetTechnologyTileMeshMasterByTechnologyId(this.TechnologyId);
			int x = t.x;
			int y = t.y;
			// Walks straight up the same column within the same category, with x fixed and y
			// decreasing, and returns the first tile that holds a technology. The pre-decrement
			// stops before row 0: a tile at y=3 checks y=2 and y=1, then returns null. Each
			// visited (category, x, y) must have a mesh row, because m is dereferenced directly.
			while((y -= 1) > 0) {
				TechnologyTileMeshMaster m = G.technologyMRepos.GetTechnologyTileMeshMasterByXY(t.category_id, x, y);
				if(m.technology_m_id.HasValue){
					// The instance comes from the city's TechnologyTree, so later levels share
					// that tree's objects and their cached links.
					return G.city.TechnologyTree.GetTechnology(m.technology_m_id.Value);
				}
			}
			return null;
		}

		public ITechnology FindUnlockedTechnologyLVDown()
		{
			// Starts one level below, so this technology itself is never returned, and gives the
			// nearest lower level that is unlocked now.
			ITechnology t = PrevLevelTechnology;
			while(t != null){
				if(t.IsUnlocked){
					return t;
				}
				t = t.PrevLevelTechnology;
			}
			return null;
		}

		public List<ITechnology> TechnologyListLVDown()
		{
			// Collects this technology and every lower level, highest first, then reverses the
			// list. A chain Lv3→Lv2→Lv1 is gathered as [3,2,1] and returned as [1,2,3], with this
			// technology last.
			List<ITechnology> list = new List<ITechnology>();
			list.Add(this);
			ITechnology t = PrevLevelTechnology;
			while(t != null){
				list.Add(t);
				t = t.PrevLevelTechnology;
			}
			list.Reverse();
			return list;
		}
	}
}
