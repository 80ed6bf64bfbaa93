/*
 * Exercises the battle AI's behavior-tree tasks and the battle models they read. Each test gives
 * tasks their serialized fields by reflection (Make), puts the tree on a unit object whose parent
 * carries a DisplayObject with the model, runs engine frames and then checks either the tree's
 * ExecutionStatus or Probe.Runs. Probe children weigh 1 (left) and 10 (right), so the total shows
 * which ran: 1 is left only, 10 right only, 11 both and 0 none. 111 means that a child weighing
 * 100, placed after a failing one, also ran. Probe.Runs and the engine are static state shared by
 * all tests, so the constructor resets them before each one.
 */
using System.Collections.Generic;
using System.Reflection;
using Battle;
using Battle.AI;
using BattleModel;
using BehaviorDesigner.AoE;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using DataModel;
using Sisters;
using UnityEngine;
using Xunit;
using C = BattleModel.BattleAIDefine.CompareType;
using D = BattleModel.BattleAIDefine;
using A = Sisters.CampaignActionType;
using B = Sisters.BattleBuildingType;

public class BattleAITests
{
	// Adds its weight to Runs each time it runs: the left child weighs 1, the right one 10.
	class Probe : Task
	{
		/// <summary>
		/// Static, so every Probe of a tree adds to one total; zeroing it per test works only
		/// because the tests run one at a time.
		/// </summary>
		public static int Runs;
		public int Weight;
		/// <summary>
		/// A failing Probe stops a sequence there; Runs relies on this to keep the weight-100 child
		/// from running.
		/// </summary>
		public bool Fails;

		public override TaskStatus OnUpdate()
		{
			Runs += Weight;
			return Fails ? TaskStatus.Failure : TaskStatus.Success;
		}
	}

	// Each test: a battle of group 1 (ours) against group 2 on a field 20 wide (x) and 10 deep (z).
	public BattleAITests()
	{
		// xUnit constructs the class anew for each test, so this reset happens before every test.
		Engine.Reset();
		BattleCondition.Start(1, 2, 20, 10);
		Probe.Runs = 0;
	}

	// A task with its serialized fields set, in their order (as the inspector lists them).
	static T Make<T>(params object[] values) where T : Task, new()
	{
		var task = new T();
		int i = 0;
		// Only non-public fields declared by T itself are seen, and values are matched to them in
		// the order reflection lists them. Fewer values than fields throws
		// IndexOutOfRangeException; extra values are ignored.
		foreach (var field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		{
			if (field.IsDefined(typeof(SerializeField), false))
			{
				field.SetValue(task, values[i++]);
			}
		}
		return task;
	}

	static T Kids<T>(T parent) where T : ParentTask
	{
		// Left child first, right child second, so a Runs of 1 means left and 10 means right.
		parent.children.Add(new Probe { Weight = 1 });
		parent.children.Add(new Probe { Weight = 10 });
		return parent;
	}

	// A unit: its parent shows the model, it runs the tree.
	static Behavior Unit(BattleBasicModel model, Task root)
	{
		var shown = new GameObject("unit");
		shown.AddComponent<DisplayObject>().ModelAdaptor = new ModelAdaptor(model);
		var ai = new GameObject("ai");
		ai.transform.SetParent(shown.transform);
		var behavior = ai.AddComponent<Behavior>();
		behavior.RootTask = root;
		return behavior;
	}

	static TaskStatus Tick(Behavior behavior)
	{
		// One frame is one pass of the tree, so a caller can tick again and read the status after
		// each pass.
		Engine.Frame();
		return behavior.ExecutionStatus;
	}

	static void Check(bool success, Task task, BattleBasicModel model = null)
	{
		// Without a model, a fresh undamaged one of 200 HP is used.
		Assert.Equal(success ? TaskStatus.Success : TaskStatus.Failure, Tick(Unit(model ?? Model(), task)));
	}

	// After the two children, a failing one ends the sequence before a child weighing 100.
	static void Runs(int runs, AoESwitch task, BattleBasicModel model = null)
	{
		// Children weigh 1, 10, then a failing child, then 100: a switch that lets its children
		// run as a sequence gives 11, and one that does not gives 0.
		Kids(task).children.Add(new Probe { Fails = true });
		task.children.Add(new Probe { Weight = 100 });
		Tick(Unit(model ?? Model(), task));
		Assert.Equal(runs, Probe.Runs);
	}

	static BattleBasicModel Model(int damage = 0)
	{
		// The tests treat 200 as full HP: 150 damage leaves 0.25 of it and 98 leaves 0.51.
		var model = new BattleBasicModel(1, 200);
		model.TakeDamage(damage);
		return model;
	}

	static BattleGarrisonModel Garrison(int group, int damage = 0)
	{
		// A castle garrison of 1000 HP: 600 damage leaves 0.4 of it, and 250 is a 0.25 share.
		var garrison = new BattleGarrisonModel(group, B.castle, 1000);
		garrison.TakeDamage(damage);
		return garrison;
	}

	static BattleHeroModel Hero(int group = 1, int heroId = 1)
	{
		// The 3, cavalry and bowman are what the SwitchSkillID, SwitchSoldierCategory and
		// SwitchSoldierType tests match; with 100 as HP, 25 damage is a 0.25 share.
		return new BattleHeroModel(group, heroId, 100, new BattleHeroParameterModel(3, SoldierCategory.cavalry, SoldierType.bowman));
	}

	static BattleWinLoseConditionModel Condition(bool isWin, int priority, int aiActionId, A action = A.destroy, int targetId = 0)
	{
		return new BattleWinLoseConditionModel(isWin, priority, aiActionId, action, CampaignTargetType.enemy_squad, targetId);
	}

	[Fact]
	public void AoEBranchRunsTheLeftChildFromTheFirstVisitAndSwitches()
	{
		var model = Model();
		var ai = Unit(model, Kids(Make<AoEBranch>(3)));
		// Group 7 and the branch's 3 identify the branch that GetBranch finds below. The first
		// frame runs only the left child (1); after SwitchBranch, the next frame runs the right
		// one, making 11.
		ai.Group = 7;
		// A disabled tree on the same object is not the branch's group.
		var disabled = ai.gameObject.AddComponent<Behavior>();
		disabled.Group = 8;
		disabled.enabled = false;
		Engine.Frame();
		Assert.Equal(1, Probe.Runs);
		AoEBranchManager.GetBranch(model, 7, 3).SwitchBranch();
		Engine.Frame();
		Assert.Equal(11, Probe.Runs);
	}

	[Theory]
	[InlineData(0f, 1)]
	[InlineData(0.001f, 10)]
	public void AoERandomGoesLeftWithTheSeededProbability(float belowRoll, int runs)
	{
		// After seeding 42, Random.value is the roll that the task, seeded with 42 itself, draws:
		// a threshold equal to it goes left (1), and one 0.001 lower goes right (10).
		Random.seed = 42;
		var random = Make<AoERandom>(42, Random.value - belowRoll, true);
		Tick(Unit(Model(), Kids(random)));
		Assert.Equal(runs, Probe.Runs);
	}

	[Fact]
	public void CheckAttackingSeesAnAttackWithinSec()
	{
		var model = Model();
		var ai = Unit(model, Make<CheckAttacking>(3f));
		// Fails before any attack and succeeds on the frame after Attack. It fails again once
		// Run(3f) plus one more frame put the attack over 3 seconds back.
		Assert.Equal(TaskStatus.Failure, Tick(ai));
		model.Attack();
		Assert.Equal(TaskStatus.Success, Tick(ai));
		Engine.Run(3f);
		Assert.Equal(TaskStatus.Failure, Tick(ai));
	}

	[Theory]
	[InlineData(50, true)]
	[InlineData(49, false)]
	public void CheckBRComparesResources(int resources, bool success)
	{
		BattleBattalionModel.Get(1).BattleResources = resources;
		Check(success, Make<CheckBR>(C.greater_or_equal, 50));
	}

	[Theory]
	[InlineData(D.GroupType.enemy, 250, true)]
	[InlineData(D.GroupType.enemy, 200, false)]
	[InlineData(D.GroupType.own, 250, false)]
	public void CheckBuildingDamageComparesDamageShare(D.GroupType group, int damage, bool success)
	{
		// Only the enemy garrison counts: 250 of 1000 is a 0.25 share and passes, 200 is 0.2 and
		// fails, and our undamaged garrison gives 0; the destroyed tower is not a garrison.
		Garrison(1);
		Garrison(2, damage);
		new BattleBuildingModel(2, B.tower, 100).TakeDamage(100);
		Check(success, Make<CheckBuildingDamage>(group, D.TargetBuilding.garrison, D.NumberType.sum, 5f, C.greater_or_equal, 0.25f));
	}

	[Theory]
	[InlineData(2, true)]
	[InlineData(3, false)]
	public void CheckBuildingNumberCountsOwnOfType(int number, bool success)
	{
		// Two own towers and a fort, plus one enemy tower: "equal to 2" passes and 3 fails, so the
		// enemy tower is not counted.
		foreach (var type in new[] { B.tower, B.tower, B.fort })
		{
			new BattleBuildingModel(1, type, 100);
		}
		new BattleBuildingModel(2, B.tower, 100);
		Check(success, Make<CheckBuildingNumber>(B.tower, C.equal, number));
	}

	[Theory]
	[InlineData(A.destroy, 25, true)]
	[InlineData(A.destroy, 20, false)]
	[InlineData(A.defend, 25, false)]
	public void CheckDamageConditionHeroComparesTargetDamage(A action, int damage, bool success)
	{
		// A win condition in progress targets 9. The enemy hero 9, down 25 of 100 HP, reaches
		// 0.25, while 20 does not; a defend condition fails, and our own hero 9 is not counted.
		Condition(true, 1, 0, action, 9);
		Hero(1, 9);
		Hero(2, 9).TakeDamage(damage);
		Check(success, Make<CheckDamageConditionHero>(D.NumberType.max, 5f, C.greater_or_equal, 0.25f));
	}

	[Theory]
	[InlineData(true, 11f, true)]
	[InlineData(true, 9f, false)]
	[InlineData(false, 11f, false)]
	public void CheckDistanceFromGarrisonToSeenEnemy(bool seen, float distance, bool success)
	{
		// (6, 0, 8) lies 10 from the origin, between the bounds 11 and 9; unless the eyesight is
		// opened there, the enemy is unseen and the check fails.
		Garrison(2).CenterPosition = new Vector3(6f, 0f, 8f);
		if (seen)
		{
			BattleEyeSightModel.Instance.Open(1, new Vector3(6f, 0f, 8f));
		}
		Check(success, Make<CheckDistanceFromGarrison>(D.GroupType.enemy, C.less, distance));
	}

	[Theory]
	[InlineData(30, true)]
	[InlineData(29, false)]
	public void CheckEyesightOpenPercentageComparesCellShare(int cells, bool success)
	{
		var eyesight = BattleEyeSightModel.Instance;
		for (int i = 0; i < cells; i++)
		{
			// Fills row z 0 with its 20 cells, then part of row 1: 30 of the 200 cells is 0.15 and
			// passes, while 29 is 0.145 and fails.
			eyesight.Open(1, new Vector3(i % 20 + 0.5f, 0f, i / 20));
		}
		// Neither a cell opened again, nor one outside the field, nor the other group's counts.
		eyesight.Open(1, new Vector3(0.9f, 5f, 0.1f));
		eyesight.Open(1, new Vector3(20f, 0f, 3f));
		eyesight.Open(1, new Vector3(-0.5f, 0f, 3f));
		eyesight.Open(2, new Vector3(9f, 0f, 9f));
		Check(success, Make<CheckEyesightOpenPercentage>(C.greater_or_equal, 0.15f));
	}

	[Theory]
	[InlineData(D.GroupType.own, true)]
	[InlineData(D.GroupType.enemy, false)]
	public void CheckGarrisonHPComparesTheHPShare(D.GroupType group, bool success)
	{
		// Our garrison keeps 400 of 1000, and 0.4 <= 0.4 passes; the enemy's 500 is 0.5 and fails.
		Garrison(1, 600);
		Garrison(2, 500);
		Check(success, Make<CheckGarrisonHP>(group, C.less_or_equal, 0.4f));
	}

	[Theory]
	[InlineData(150, true)]
	[InlineData(149, false)]
	public void CheckHPComparesTheHPShare(int damage, bool success)
	{
		// 150 damage leaves 50 of 200, exactly 0.25; 149 leaves 0.255.
		Check(success, Make<CheckHP>(C.less_or_equal, 0.25f), Model(damage));
	}

	// It overrides CanExecute, so a failed child does not end it.
	[Theory]
	[InlineData(5, 111)]
	[InlineData(6, 0)]
	public void SwitchConditionActionRunsForTheCurrentAction(int actionId, int runs)
	{
		// With AI action 5 in progress, a matching switch gives 1 + 10 + 100 = 111 because the
		// failed child does not stop it; action 6 gives 0.
		Condition(true, 1, 5);
		Runs(runs, Make<SwitchConditionAction>(actionId));
	}

	[Theory]
	[InlineData(98, 11)]
	[InlineData(100, 0)]
	public void SwitchHPRunsWhileHPMeetsComparison(int damage, int runs)
	{
		// 98 damage leaves 102 of 200, i.e. 51 > 50; 100 damage leaves exactly 50 and fails.
		Runs(runs, Make<SwitchHP>(C.greater, 50f), Model(damage));
	}

	[Theory]
	[InlineData(true, 11)]
	[InlineData(false, 0)]
	public void SwitchSignalRunsWhileTheSignalIsOn(bool on, int runs)
	{
		var model = Model();
		// Set on and then set again, so the false case shows that turning the signal off clears
		// it.
		model.SetSignal(D.AISignal.retreat, true);
		model.SetSignal(D.AISignal.retreat, on);
		Runs(runs, Make<SwitchSignal>(D.AISignal.retreat), model);
	}

	[Theory]
	[InlineData(3, 11)]
	[InlineData(4, 0)]
	public void SwitchSkillIDRunsForAListedSkill(int skill, int runs)
	{
		Runs(runs, Make<SwitchSkillID>(new List<int> { skill }), Hero());
	}

	[Theory]
	[InlineData(SoldierCategory.cavalry, 11)]
	[InlineData(SoldierCategory.archer, 0)]
	public void SwitchSoldierCategoryRunsForHerosCategory(SoldierCategory category, int runs)
	{
		Runs(runs, Make<SwitchSoldierCategory>(category), Hero());
	}

	[Theory]
	[InlineData(SoldierType.bowman, 11)]
	[InlineData(SoldierType.spearman, 0)]
	public void SwitchSoldierTypeRunsForHerosType(SoldierType type, int runs)
	{
		Runs(runs, Make<SwitchSoldierType>(type), Hero());
	}

	// Whether 1, 2 and 3 each compare true with 2.
	[Theory]
	[InlineData(C.equal, "FTF")]
	[InlineData(C.not_equal, "TFT")]
	[InlineData(C.greater, "FFT")]
	[InlineData(C.greater_or_equal, "FTT")]
	[InlineData(C.less, "TFF")]
	[InlineData(C.less_or_equal, "TTF")]
	public void CompareAppliesItsComparisonToAThenB(C type, string expected)
	{
		// a / 4f gives 0.25, 0.5 and 0.75 against 0.5, the same pattern as 1, 2, 3 against 2,
		// which checks the float overload.
		for (int a = 1; a <= 3; a++)
		{
			Assert.Equal(expected[a - 1] == 'T', BattleAIUtility.Compare(a, 2, type));
			Assert.Equal(expected[a - 1] == 'T', BattleAIUtility.Compare(a / 4f, 0.5f, type));
		}
	}

	[Theory]
	[InlineData("Min", 3.5f, 20)]
	[InlineData("Max", 3.5f, 30)]
	[InlineData("Sum", 3.5f, 50)]
	[InlineData("Average", 3.5f, 25)]
	[InlineData("Max", 0.5f, -1)]
	public void DamageLogCountsOnlyTheLastSecSeconds(string number, float sec, int expected)
	{
		// Damage of 10, 30 and 20 lands after 1, 2 and 4 seconds and is read after 5. The last 3.5
		// seconds hold 30 and 20: min 20, max 30, sum 50, and average 25 over the hits. The last
		// 0.5 seconds hold none, for which Max gives -1.
		var model = Model();
		foreach (var damage in new[] { 10, 30, 0, 20 })
		{
			Engine.Run(1f);
			if (damage > 0)
			{
				model.TakeDamage(damage);
			}
		}
		Engine.Run(1f);
		// The getter is picked by name, such as GetMaxDamageLog, with sec as its only argument.
		Assert.Equal(expected, typeof(BattleBasicModel).GetMethod("Get" + number + "DamageLog").Invoke(model, new object[] { sec }));
	}

	[Fact]
	public void AiActionIdIsHighestPriorityInProgress()
	{
		// -1 when there is no condition at all.
		Assert.Equal(-1, BattleWinLoseConditionModel.GetCurrentAiActionId());
		Condition(true, 1, 10);
		var lose = Condition(false, 3, 30, A.defend);
		Condition(true, 2, 20);
		// The highest priority number among conditions in progress wins: the lose condition's 3
		// beats 2 and 1, giving 30, while the current win condition is the priority-2 one. Once
		// the lose condition ends, 20 leads.
		Assert.Equal(30, BattleWinLoseConditionModel.GetCurrentAiActionId());
		Assert.Equal(20, BattleWinLoseConditionModel.GetCurrentWinCondition().AiActionId);
		lose.InProgress = false;
		Assert.Equal(20, BattleWinLoseConditionModel.GetCurrentAiActionId());
	}
}
