/*
 * Shared enums, interfaces and small holders for the technology screens. They cover the categories
 * and unlock states of a technology, the ability and object kinds that the effect rows name, and
 * value classes that bundle master rows with a technology. TechnologySpriteNames turns those enum
 * values into sprite names by one pattern, Permillion turns per-million master values into rates,
 * and Localizer looks text up through DMUtility. The holder classes take all their values in the
 * constructor and expose them through properties with private setters.
 */
using System;
using Daughters;

namespace Sisters
{
	/// <summary>
	/// The names of 5 to 11 match the effect row classes. interior_production matches the
	/// production row, 6 and 7 match the soldier cost and time rows, and 8 to 11 match the four
	/// strengthen rows.
	/// </summary>
	public enum TechnologyCategory
	{
		soldier_unlock = 1,
		weapon_unlock = 2,
		battle_building_unlock = 3,
		building_level_unlock = 4,
		interior_production = 5,
		interior_soldier_cost = 6,
		interior_soldier_time = 7,
		soldier_strengthen = 8,
		soldier_type_strengthen = 9,
		battle_building_strengthen = 10,
		weapon_strengthen = 11,
	}

	/// <summary>
	/// Each value is its own bit, so one status can combine several reasons: PREREQUISITE_NOT_MET |
	/// CIVILIZATION_POINT_SHORTAGE is 192. Test a reason with HasFlag or a mask, since == fails on
	/// a combination.
	/// </summary>
	[Flags]
	public enum TechnologyUnlockStatus
	{
		AVAILABLE = 1,
		ALREADY_UNLOCKED = 2,
		INSUFFICIENT_AGE_AUTO = 4,
		CIVILIZATION_DISCREPANCY = 8,
		INSUFFICIENT_AGE = 16,
		UNLOCK_CAMPAIGN = 32,
		PREREQUISITE_NOT_MET = 64,
		CIVILIZATION_POINT_SHORTAGE = 128,
	}

	public enum SoldierAbilityType { attack = 1, attack_speed = 2, sortie_time = 3 }

	public enum BattleBuildingAbilityType { attack = 1, attack_speed = 2, build_time = 3, battle_build_cost = 4, reduce_soldier_cost_only_once = 5, start_br = 6 }

	public enum WeaponSiegeAbilityType { attack = 1, attack_speed = 2, cost = 3, period_produce_sec = 4 }

	public enum WeaponSiegeCategory { ram = 1, catapult = 2 }

	public enum BuildingCategory { resource = 1, military = 2 }

	public enum ResourceType { food = 1, wood = 2, stone = 3, gold = 4 }

	public enum ObjectiveGroup { unlock_technology = 1 }

	public enum TechnologyTutorialProgress { NotStarted = 0, Started = 1, Finished = 2 }

	public interface ITechnology
	{
		int TechnologyId { get; }
		TechnologyCategory Category { get; }
		double EffectFactor { get; }
		TechnologyUnlockStatus UnlockStatus { get; }
		bool IsUnlocked { get; }
		ITechnology PrevLevelTechnology { get; }
	}

	public interface ITechnologyGridGraphics
	{
		string Background { get; }
		string ConfirmBackground { get; }
		string Icon { get; }
	}

	public class TechnologyGridGraphics : ITechnologyGridGraphics
	{
		public TechnologyGridGraphics(string background, string confirmBackground, string icon)
		{
			this.Background = background;
			this.ConfirmBackground = confirmBackground;
			this.Icon = icon;
		}

		public string Background { get; private set; }
		public string ConfirmBackground { get; private set; }
		public string Icon { get; private set; }
	}

	// Sprite names: the prefix, then the enum name with '-' for '_'; small icons end in "-s".
	public static class TechnologySpriteNames
	{
		private static string Sprite(string prefix, object value, bool small = false)
		{
			// ToString gives the member name, or the number for a value with no name. For example,
			// WeaponSiegeCategory.catapult with small true becomes "icon-weapon-" + "catapult" +
			// "-s" = icon-weapon-catapult-s.
			return prefix + value.ToString().Replace('_', '-') + (small ? "-s" : string.Empty);
		}

		public static string ToSpriteIconName(this SoldierCategory c, bool small) { return Sprite("icon-soldier-", c, small); }
		public static string ToSpriteIconName(this WeaponSiegeCategory c, bool small) { return Sprite("icon-weapon-", c, small); }
		public static string ToSpriteIconName(this BattleBuildingType t, bool small) { return Sprite("icon-btbuilding-", t, small); }
		/// <summary>
		/// Building and resource icons have no small variant, so small keeps its default of false.
		/// </summary>
		public static string ToSpriteIconName(this BuildingCategory c) { return Sprite("icon-building-", c); }
		public static string ToSpriteIconName(this ResourceType t) { return Sprite("icon-resource-", t); }
		public static string ToTechnologyBackName(this SoldierAbilityType t) { return Sprite("bg-tech-status-soldier-", t); }
		public static string ToTechnologyBackName(this BattleBuildingAbilityType t) { return Sprite("bg-tech-status-btbuilding-", t); }
		/// <summary>
		/// Multi-word members keep every underscore as '-': period_produce_sec gives
		/// bg-tech-status-weapon-period-produce-sec.
		/// </summary>
		public static string ToTechnologyBackName(this WeaponSiegeAbilityType t) { return Sprite("bg-tech-status-weapon-", t); }
		public static string ToTechnologyConfirmBackName(this SoldierAbilityType t) { return Sprite("img-tech-confirm-thumb-soldier-", t); }
		public static string ToTechnologyConfirmBackName(this BattleBuildingAbilityType t) { return Sprite("img-tech-confirm-thumb-btbuilding-", t); }
		public static string ToTechnologyConfirmBackName(this WeaponSiegeAbilityType t) { return Sprite("img-tech-confirm-thumb-weapon-", t); }
	}

	public static class Permillion
	{
		// A per-million value as a rate: 100000 gives 0.1.
		public static double ToRate(int value)
		{
			// Dividing by the double literal keeps the fraction, so 1500000 gives 1.5. Integer
			// division would give 0 for any value under a million.
			return value / 1000000d;
		}
	}

	public static class Localizer
	{
		public static string Translate(string key)
		{
			// Goes through DMUtility.GetDicMappedString, the same lookup UICommonDialog uses for
			// its OK label.
			return DMUtility.GetDicMappedString(key);
		}
	}

	public interface ICampaignScenario
	{
	}

	public class CampaignScenario : ICampaignScenario
	{
		public CampaignScenario(WorldMapCampaignScenarioMaster master, ICampaignScenario previous, ICampaignScenario next, bool isCleared, int stage, int difficulty)
		{
			this.Master = master;
			this.Previous = previous;
			this.Next = next;
			this.IsCleared = isCleared;
			this.Stage = stage;
			this.Difficulty = difficulty;
		}

		public WorldMapCampaignScenarioMaster Master { get; private set; }
		public ICampaignScenario Previous { get; private set; }
		public ICampaignScenario Next { get; private set; }
		public bool IsCleared { get; private set; }
		public int Stage { get; private set; }
		public int Difficulty { get; private set; }
	}

	public class BattleBuildingBasic
	{
		/// <summary>
		/// Level and NextLevel are both BattleBuildingLevelMaster rows, each with its own
		/// technology_m_id. The technology is passed separately, and nothing here checks it against
		/// either row.
		/// </summary>
		public BattleBuildingBasic(BattleBuildingMaster master, BattleBuildingLevelMaster level, BattleBuildingGraphicMaster graphic, BattleBuildingLevelMaster nextLevel, ITechnology technology)
		{
			this.Master = master;
			this.Level = level;
			this.Graphic = graphic;
			this.NextLevel = nextLevel;
			this.Technology = technology;
		}

		public BattleBuildingMaster Master { get; private set; }
		public BattleBuildingLevelMaster Level { get; private set; }
		public BattleBuildingGraphicMaster Graphic { get; private set; }
		public BattleBuildingLevelMaster NextLevel { get; private set; }
		public ITechnology Technology { get; private set; }
	}

	public class WeaponSiegeBasic
	{
		/// <summary>
		/// master.technology_m_id names a technology as well; the ITechnology passed in is stored
		/// as given, without being checked against it.
		/// </summary>
		public WeaponSiegeBasic(BattleWeaponSiegeMaster master, BattleWeaponSiegeGraphicMaster graphic, ITechnology technology)
		{
			this.Master = master;
			this.Graphic = graphic;
			this.Technology = technology;
		}

		public BattleWeaponSiegeMaster Master { get; private set; }
		public BattleWeaponSiegeGraphicMaster Graphic { get; private set; }
		public ITechnology Technology { get; private set; }
	}
}
