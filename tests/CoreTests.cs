/*
 * Tests for four parts of the game. Broadcasts reach listeners by message name and delegate
 * signature. The Slender boss's state machine is stepped by hand. Pools are driven by despawn
 * messages, and the generic MonoBehaviour pool is tested on its own. Quest progress is fed through
 * QuestManager.modifyPropertyValue and checked across saves and relaunches. Each test starts from
 * the GameTest base state, and the quest helpers always read the first property of a sub quest of
 * whichever quest is tracked at the moment of the call.
 */
using System;
using System.Collections.Generic;
using CustomMessage;
using CustomPool;
using GameScripts;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The rules the game rests on: messages, the bosses' state machine, the pools and the quests.
/// </summary>
public class CoreTests : GameTest
{
	#region Messages

	[Fact]
	public void BroadcastReachesOnlyListenersOfItsSignatureThatStillListen()
	{
		// Each listener appends a tag in call order, so every assertion checks both which
		// listeners ran and in what order.
		var calls = new List<string>();
		Action<float, bool> speed = (f, b) => calls.Add("speed " + f + " " + b);
		// Registered under GameSpeedChange with a one-argument signature, so the two-argument
		// broadcast below must skip it; the first assertion shows that.
		Action<float> speedOneArg = f => calls.Add("one arg");
		Action<GameState> state = s => calls.Add("state " + s);
		Action reborn = () => calls.Add("reborn");
		Action<GameState> removed = s => calls.Add("removed");
		// The remover is added before "removed", so the second assertion shows that removing a
		// listener during a broadcast stops it from being called in that same broadcast.
		Action<GameState> remover = s => { calls.Add("remover"); MessageManager.RemoveListener(MessageName.GameStateChange, removed); };
		MessageManager.AddListener(MessageName.GameSpeedChange, speed);
		MessageManager.AddListener(MessageName.GameSpeedChange, speedOneArg);
		MessageManager.AddListener(MessageName.GameStateChange, remover);
		MessageManager.AddListener(MessageName.GameStateChange, removed);
		MessageManager.AddListener(MessageName.GameStateChange, state);
		MessageManager.AddListener(MessageName.RebornPlayer, reborn);

		// The game's own senders: inferred <float,bool>, payload-less.
		MessageManager.Broadcast(MessageName.GameSpeedChange, 2f, true);
		MessageManager.Broadcast(MessageName.RebornPlayer);
		// 2f and true are formatted as "2" and "True"; "one arg" is missing because the signatures
		// do not match.
		Assert.Equal(new[] { "speed 2 True", "reborn" }, calls);

		// "removed" is taken off by the earlier "remover" during this broadcast.
		calls.Clear();
		MessageManager.Broadcast(MessageName.GameStateChange, GameState.PlayerDie);
		Assert.Equal(new[] { "remover", "state PlayerDie" }, calls);

		calls.Clear();
		// Only the remover is left, so the three broadcasts below produce a single entry even for
		// names that now have no listeners.
		MessageManager.RemoveListener(MessageName.GameStateChange, state);
		MessageManager.RemoveListener(MessageName.GameSpeedChange, speed);
		MessageManager.RemoveListener(MessageName.GameSpeedChange, speedOneArg);
		MessageManager.RemoveListener(MessageName.RebornPlayer, reborn);
		MessageManager.Broadcast(MessageName.GameStateChange, GameState.PlayerReborn);
		MessageManager.Broadcast(MessageName.GameSpeedChange, 1f, true);
		MessageManager.Broadcast(MessageName.RebornPlayer);
		Assert.Equal(new[] { "remover" }, calls);
		// Taken off last so that no listener from this test survives it.
		MessageManager.RemoveListener(MessageName.GameStateChange, remover);
	}

	#endregion

	#region State machine

	// The Slender prefab, awake (its states made) but inactive, so only the test drives it.
	static BossSlender Slender()
	{
		// The boss is taken from the first entry of Bosses and found by its BossSlender component.
		BossSlender boss = Object.Instantiate(Bosses.Get(0)).GetComponent<BossSlender>();
		boss.gameObject.SetActive(false);
		Play("wait 0.1");
		return boss;
	}

	[Fact]
	public void ChangeStateExitsTheOldStateAndIdleGoesOnToTheNextOne()
	{
		BossSlender boss = Slender();
		// The appear state makes the boss immune, and leaving it must clear that immunity.
		boss.fsm.EnterState(boss.appearState);
		Assert.True(boss.isImmuneDamage);

		// The second argument is the state that idle moves on to once its countdown ends.
		boss.fsm.ChangeState(boss.idleState, boss.rangeAttackState);
		Assert.False(boss.isImmuneDamage); // BossAppearState.OnExit
		Assert.True(boss.isIdle);
		Assert.Same(boss.idleState, boss.fsm.currentState);

		// OnUpdate counts the idle time down (1 to 1.5 s), then the idle state goes on to the next one.
		int updates = 0;
		// The cap of 200 updates keeps the loop finite if idle never hands over.
		while (boss.fsm.currentState == boss.idleState && updates < 200)
		{
			boss.fsm.OnUpdate();
			updates++;
		}
		// Elapsed time is the number of updates times the frame step; with a 0.02 s step, 50 to 76
		// updates fall in range, which leaves room for the 1.5 s upper roll plus one frame.
		Assert.InRange(updates * Time.deltaTime, 0.99f, 1.52f);
		Assert.Same(boss.rangeAttackState, boss.fsm.currentState);
		Assert.False(boss.isIdle);
	}

	[Fact]
	public void RangeAttackEntersItselfAgainUntilTheVolleyIsShot()
	{
		BossSlender boss = Slender();
		boss.fsm.ChangeState(boss.idleState, boss.rangeAttackState);
		// GoToNextState skips the idle countdown and enters rangeAttackState straight away.
		boss.fsm.GoToNextState();
		// The cast exposes OnAnimationComplete, so the test can end each shot's animation without
		// playing it.
		var volley = (SpineBaseState)boss.rangeAttackState;

		// EnterState keeps numberAttack (no OnExit), so after numberRangeAttack (2) shots the boss picks its next attack.
		volley.OnAnimationComplete(boss.skeletonAnimation.state.GetCurrent(0));
		Assert.Same(volley, boss.fsm.currentState);
		volley.OnAnimationComplete(boss.skeletonAnimation.state.GetCurrent(0));
		// After the second shot the boss returns to idle rather than staying in the range attack.
		Assert.Same(boss.idleState, boss.fsm.currentState);
	}

	#endregion

	#region Pools

	// A pool as a scene holds it: the manager with its entries set before it wakes.
	static PoolGameObjectManager Pool(PoolName name, PoolKey key)
	{
		// The fields are written on the prefab before it is instantiated, so the copy sees
		// poolName and its entry when it starts.
		PoolGameObjectManager prefab = Engine.NewPrefab(name.ToString()).AddComponent<PoolGameObjectManager>();
		prefab.poolName = name;
		prefab.listGameObjectPooling.Add(Prefabs.Pooling(key, Prefabs.pooled[key], 1));
		return Object.Instantiate(prefab);
	}

	[Fact]
	public void DespawnMessageReturnsAnObjectToThePoolHoldingItsKey()
	{
		// A second pool that does not own the key also receives the broadcast, so the test checks
		// that only the owning pool takes the object.
		Pool(PoolName.PoolEfx, PoolKey.Efx_Slender_Die);
		PoolGameObjectManager enemies = Pool(PoolName.PoolEnemy, PoolKey.SlenderBossSkill1);
		Transform shot = enemies.Spawn(PoolKey.SlenderBossSkill1, Vector3.zero);

		// As CullPoolGameObjectByMessage.Despawn sends it; PoolEfx has no such key and lets it pass.
		MessageManager.Broadcast<PoolKey, Transform>(MessageName.PoolGameObjectDespawn, PoolKey.SlenderBossSkill1, shot);
		Assert.False(shot.gameObject.activeSelf);
		// The next Spawn hands back the same instance, so the despawned object went back into the
		// pool and was not destroyed.
		Assert.Same(shot, enemies.Spawn(PoolKey.SlenderBossSkill1, Vector3.zero));
	}

	[Fact]
	public void MonoBehaviourPoolingPreloadsHandsOutTakesBackAndGrowsOnlyWhenAllowed()
	{
		// The skill prefab is read from the Player_1 resource's Char1SkillSystem.
		Char1Skill2 prefab = Resources.Load<Transform>("Players/Player_1").GetComponent<Char1SkillSystem>().prefabSkill2;
		new GameObject("Camera").AddComponent<Camera>(); // Char1Skill2.Awake reads Camera.main
		Transform parent = new GameObject("Skills").transform;
		var pool = new MonoBehaviourPooling<Char1Skill2>();
		// Two instances are preloaded, inactive, under the parent; passing true lets the pool grow
		// when it is empty, as the third spawn below shows.
		pool.Init(prefab, 2, true, parent);
		Assert.Equal(2, pool.Count);
		Assert.All(pool.listObjects, s => Assert.False(s.gameObject.activeSelf));
		Assert.Equal(2, parent.childCount);

		// Spawn(false) hands out an object without activating it. The third spawn finds the pool
		// empty and makes a new instance, which is why three distinct objects come back.
		Char1Skill2 a = pool.Spawn(false), b = pool.Spawn(), c = pool.Spawn();
		// Count is the number of idle objects, not the number of objects created.
		Assert.Equal(0, pool.Count);
		Assert.False(a.gameObject.activeSelf);
		Assert.True(b.gameObject.activeSelf && c.gameObject.activeSelf);
		Assert.Equal(3, new HashSet<Char1Skill2> { a, b, c }.Count);
		Assert.Same(parent, c.transform.parent);

		pool.Despawn(b);
		Assert.Equal(1, pool.Count);
		Assert.False(b.gameObject.activeSelf);
		// A despawned object is the next one handed out.
		Assert.Same(b, pool.Spawn());

		var fixedPool = new MonoBehaviourPooling<Char1Skill2>();
		fixedPool.Init(prefab, 1, false, parent);
		Assert.NotNull(fixedPool.Spawn());
		// With growth off, an empty pool returns null instead of creating a new object.
		Assert.Null(fixedPool.Spawn());
	}

	#endregion

	#region Quests

	/// <summary>
	/// The tracked quest is read on each call, so after a handover these helpers refer to the new
	/// quest.
	/// </summary>
	static SubQuest Sub(int index)
	{
		return QuestManager.instance.currentTrackingQuest.listSubQuest[index];
	}

	static int Value(int sub)
	{
		return Sub(sub).listProperty[0].currentValue;
	}

	[Fact]
	public void ModifyTypesMoveTheTrackedQuestOnly()
	{
		QuestManager manager = QuestManager.instance;
		// With an empty save, tracking starts on the first quest.
		Assert.Same(manager.listQuest[0], manager.currentTrackingQuest);

		// Quest1 sub 1: DoubleJumpCount >= 5.
		QuestManager.modifyPropertyValue(TrackingPropertyName.DoubleJumpCount, ModifyType.ADD, 2);
		Assert.Equal(2, Value(1));
		QuestManager.modifyPropertyValue(TrackingPropertyName.DoubleJumpCount, ModifyType.HIGHEST, 1);
		Assert.Equal(2, Value(1));
		QuestManager.modifyPropertyValue(TrackingPropertyName.DoubleJumpCount, ModifyType.HIGHEST, 4);
		Assert.Equal(4, Value(1));
		QuestManager.modifyPropertyValue(TrackingPropertyName.DoubleJumpCount, ModifyType.SET, 3);
		Assert.Equal(3, Value(1));
		// Sub quest 0 tracks another property, so it stays at 0.
		Assert.Equal(0, Value(0));
		Assert.False(Sub(1).isComplete);

		// Quest2 (CollectCoinCount >= 10) is not tracked yet.
		QuestManager.modifyPropertyValue(TrackingPropertyName.CollectCoinCount, ModifyType.ADD, 10);
		Assert.Equal(0, manager.listQuest[1].listSubQuest[2].listProperty[0].currentValue);
		Assert.False(manager.listQuest[1].listSubQuest[2].isComplete);
	}

	[Fact]
	public void CompleteTypesCompleteSubQuestsAndTheLastOneCompletesTheQuest()
	{
		var subsDone = new List<SubQuest>();
		var questsDone = new List<Quest>();
		QuestManager.onSubQuestComplete += subsDone.Add;
		QuestManager.onQuestComplete += questsDone.Add;
		Quest quest = QuestManager.instance.currentTrackingQuest;
		// Quest1's properties: KillMonsterCount, DoubleJumpCount, UsingSkillCount, given other rules.
		Set(0, CompleteType.COMPLETE_IF_GREATER_THAN, 1);
		Set(1, CompleteType.COMPLETE_IF_EQUALS_TO, 5);
		Set(2, CompleteType.COMPLETE_IF_LESS_THAN, 0);

		// First pass: 1 is not greater than 1, 6 is not equal to 5, and 0 is not less than 0, so
		// nothing completes.
		QuestManager.modifyPropertyValue(TrackingPropertyName.KillMonsterCount, ModifyType.ADD, 1);
		QuestManager.modifyPropertyValue(TrackingPropertyName.DoubleJumpCount, ModifyType.ADD, 6);
		QuestManager.modifyPropertyValue(TrackingPropertyName.UsingSkillCount, ModifyType.SET, 0);
		Assert.Empty(subsDone);

		// Second pass: 2 > 1 and 5 == 5 complete sub quests 0 and 1 in that order.
		QuestManager.modifyPropertyValue(TrackingPropertyName.KillMonsterCount, ModifyType.ADD, 1);
		QuestManager.modifyPropertyValue(TrackingPropertyName.DoubleJumpCount, ModifyType.SET, 5);
		Assert.Equal(new[] { Sub(0), Sub(1) }, subsDone);
		Assert.True(Sub(0).isComplete && Sub(1).isComplete && !quest.isComplete);
		Assert.Empty(questsDone);

		// 0 is not less than 0, so the rule is changed to at most -1 and then met exactly with -1,
		// which completes the last sub quest and with it the quest.
		Set(2, CompleteType.COMPLETE_IF_LESS_OR_EQUALS, -1);
		QuestManager.modifyPropertyValue(TrackingPropertyName.UsingSkillCount, ModifyType.SET, -1);
		Assert.Equal(3, subsDone.Count);
		Assert.True(quest.isComplete);
		Assert.Equal(new[] { quest }, questsDone);
	}

	/// <summary>
	/// Overwrites the first property's rule of one sub quest of the tracked quest.
	/// </summary>
	static void Set(int sub, CompleteType type, int value)
	{
		Sub(sub).listProperty[0].completeType = type;
		Sub(sub).listProperty[0].completeValue = value;
	}

	[Fact]
	public void QuestProgressIsSavedRestoredAndAFinishedQuestHandsOver()
	{
		// One kill completes sub quest 0, and the double jump count reaches 3.
		QuestManager.modifyPropertyValue(TrackingPropertyName.KillMonsterCount, ModifyType.ADD, 1);
		QuestManager.modifyPropertyValue(TrackingPropertyName.DoubleJumpCount, ModifyType.ADD, 3);
		QuestManager.instance.SaveData();
		// The save keys follow the forms Quest<n>Sub<i>isComplete, Quest<n>Sub<i>Prop<j> and
		// total<property>.
		Assert.Equal(1, PlayerPrefs.GetInt("Quest1Sub0isComplete"));
		Assert.Equal(3, PlayerPrefs.GetInt("Quest1Sub1Prop0"));
		Assert.Equal(1, PlayerPrefs.GetInt("totalKillMonsterCount"));

		Relaunch();
		Assert.Equal(QuestName.Quest1, QuestManager.instance.currentTrackingQuest.questName);
		Assert.True(Sub(0).isComplete);
		Assert.Equal(1, Value(0));
		Assert.False(Sub(1).isComplete);
		Assert.Equal(3, Value(1));

		// Adding 2 brings the double jumps from 3 to 5, and one skill use completes the third sub
		// quest, so Quest1 is done and the next launch tracks Quest2.
		QuestManager.modifyPropertyValue(TrackingPropertyName.DoubleJumpCount, ModifyType.ADD, 2);
		QuestManager.modifyPropertyValue(TrackingPropertyName.UsingSkillCount, ModifyType.ADD, 1);
		Assert.True(QuestManager.instance.currentTrackingQuest.isComplete);
		QuestManager.instance.SaveData();

		Relaunch();
		Assert.Equal(QuestName.Quest2, QuestManager.instance.currentTrackingQuest.questName);
		// Quest2: the travel sub quest keeps no progress between runs (saveValue false); the coin one does.
		QuestManager.modifyPropertyValue(TrackingPropertyName.TravelMeterCount, ModifyType.SET, 150);
		QuestManager.modifyPropertyValue(TrackingPropertyName.CollectCoinCount, ModifyType.ADD, 4);
		// Kill totals keep counting while Quest2 is tracked: 1 + 2 = 3 after the next relaunch.
		QuestManager.modifyPropertyValue(TrackingPropertyName.KillMonsterCount, ModifyType.ADD, 2);
		QuestManager.instance.SaveData();

		Relaunch();
		Assert.Equal(QuestName.Quest2, QuestManager.instance.currentTrackingQuest.questName);
		Assert.Equal(0, Value(0));
		Assert.Equal(4, Value(2));
		Assert.Equal(3, PlayerPrefs.GetInt("totalKillMonsterCount"));
	}

	[Fact]
	public void WhenEveryQuestIsDoneTrackingStartsOverAndTotalsStay()
	{
		QuestManager manager = QuestManager.instance;
		// Every sub quest of every quest is forced complete, and each quest is saved.
		foreach (Quest quest in manager.listQuest)
		{
			foreach (SubQuest sub in quest.listSubQuest)
			{
				foreach (TrackingProperty property in sub.listProperty) property.ForceCompleted();
				sub.isComplete = true;
			}
			quest.SaveData();
		}
		QuestManager.modifyPropertyValue(TrackingPropertyName.KillMonsterCount, ModifyType.SET, 50);
		QuestManager.modifyPropertyValue(TrackingPropertyName.CollectCoinCount, ModifyType.SET, 200);
		manager.SaveData();

		// With all quests done, the relaunch clears every quest and its saved flags and tracks the
		// first one again, while the totals set above remain.
		Relaunch();
		Assert.Same(QuestManager.instance.listQuest[0], QuestManager.instance.currentTrackingQuest);
		Assert.DoesNotContain(QuestManager.instance.listQuest, q => q.isComplete);
		Assert.Equal(0, PlayerPrefs.GetInt("Quest6Sub2isComplete"));
		Assert.Equal(50, PlayerPrefs.GetInt("totalKillMonsterCount"));
	}

	#endregion
}
