using System;
using System.Collections.Generic;
using CustomMessage;
using GameScripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The four bosses and the rules of the boss state machine they rest on.
/// </summary>
public class BossTests : GameTest
{
	#region Play

	[Fact]
	public void SlenderWakesFightsWithItsVolleyAndDies()
	{
		BossSlender slender = FirstZone();
		var states = new HashSet<Type>();
		var shots = new List<BossSkillProjectile>();
		Action shotsFly = Shots(shots);
		Action watch = () => { states.Add(slender.fsm.currentState.GetType()); shotsFly(); };
		Wake();

		Assert.True(Until(() => shots.Count >= 2 && states.Contains(typeof(BossTypeAMeleAttack)), 60, false, watch));
		Assert.True(Until(() => slender.fsm.currentState == slender.dieState, 60, true, watch));

		Assert.Subset(states, new HashSet<Type> { typeof(BossAppearState), typeof(BossIdleState), typeof(BossMoveForward),
			typeof(BossMoveBackward), typeof(BossTypeAMeleAttack), typeof(BossSlenderRangeAttack), typeof(BossGonnaDie), typeof(BossDie) });
		Assert.Equal(1, GameController.instance.bossKillCount);
	}

	[Fact]
	public void MedusaBurnsTheHeroWithHerLaserAndDies()
	{
		BossMedusa medusa = Zone<BossMedusa>(4);
		Wake();
		Assert.True(Until(() => medusa.fsm.currentState == medusa.rangeAttackState, 60));
		// Each frame: did the hero lose health while the beam showed and its hit effect played?
		float hp = Hp();
		bool burnt = false;
		Assert.True(Until(() => medusa.fsm.currentState != medusa.rangeAttackState, 5, false, () =>
		{
			float now = Hp();
			burnt |= now < hp && medusa.efxHitPlayer.isPlaying && medusa.rangeAttackLazer1.startColor.Equals(Color.white);
			hp = now;
		}));
		Assert.True(burnt);
		Assert.Equal(Color.clear, medusa.rangeAttackLazer1.startColor);

		// Her own die state detaches her and sets off the explosion only once the death animation has played.
		Assert.True(Until(() => medusa.transform.parent == null, 90, true));
		Assert.Equal(medusa.dieState, medusa.fsm.currentState);
		Assert.Equal(1, GameController.instance.bossKillCount);
	}

	[Fact]
	public void HorseManThrowsHisProjectileAndDies()
	{
		BossHorseMan horseMan = Zone<BossHorseMan>(5);
		var shots = new List<BossSkillProjectile>();
		Wake();
		Assert.True(Until(() => shots.Count > 0, 60, false, Shots(shots)));
		Assert.Equal(horseMan.rangeAttackState, horseMan.fsm.currentState);
		Transform shot = shots[0].transform;
		float x = shot.position.x;
		Play("wait 0.3");
		Assert.True(shot.position.x < x - 1f);

		Assert.True(Until(() => horseMan.fsm.currentState == horseMan.dieState, 90, true));
		Assert.Equal(1, GameController.instance.bossKillCount);
	}

	[Fact]
	public void LilithsDeathEndsTheGameBackToTheMenu()
	{
		BossLilith lilith = Zone<BossLilith>(6);
		var shots = new List<BossSkillProjectile>();
		Wake();
		Assert.True(Until(() => !lilith.isBossAlive, 120, true, Shots(shots)));
		Assert.NotEmpty(shots);
		Assert.True(Until(() => SceneManager.GetActiveScene().buildIndex == 0, 60));
		Assert.Null(GameController.instance);
		Assert.NotNull(MainMenuUIController.instance);
	}

	#endregion

	#region Rules

	/// <summary>
	/// The volley re-enters its own state with EnterState (no exit, the count goes on) and leaves by ChangeState
	/// (exit, the count starts again): each visit fires numberRangeAttack shots and ends.
	/// </summary>
	[Fact]
	public void EachSlenderVolleyFiresItsShotsAndEnds()
	{
		BossSlender slender = FirstZone();
		Wake();
		Assert.True(Until(() => slender.fsm.currentState == slender.idleState, 20));
		for (int visit = 0; visit < 2; visit++)
		{
			var shots = new List<BossSkillProjectile>();
			slender.fsm.ChangeState(slender.rangeAttackState);
			Assert.True(Until(() => slender.fsm.currentState != slender.rangeAttackState, 5, false, Shots(shots)));
			Assert.Equal(slender.numberRangeAttack, shots.Count);
		}
	}

	[Fact]
	public void BossIsImmuneOnlyWhileAppearing()
	{
		BossSlender slender = FirstZone();
		EnemyHealth health = slender.GetComponent<EnemyHealth>();
		Wake();
		Play("wait 1");
		Assert.Equal(slender.appearState, slender.fsm.currentState);
		Assert.False(health.TakenDamage(100));
		Assert.True(Until(() => slender.fsm.currentState != slender.appearState, 20));
		Assert.True(health.TakenDamage(1));
		Assert.True(slender.isBossAlive);
	}

	[Fact]
	public void KilledBossCountsOnceInTheRunAndTheQuests()
	{
		BossSlender slender = FirstZone();
		EnemyHealth health = slender.GetComponent<EnemyHealth>();
		Wake();
		Assert.True(Until(() => slender.fsm.currentState != slender.appearState, 20));
		List<TrackingPropertyName> reported = Reported();

		Assert.True(health.TakenDamage(1000));
		Assert.False(health.TakenDamage(1000));
		Assert.True(Until(() => slender.fsm.currentState == slender.dieState, 20));

		Assert.False(slender.isBossAlive);
		Assert.Equal(1, GameController.instance.bossKillCount);
		Assert.Single(reported.FindAll(name => name == TrackingPropertyName.KillBossCount));
	}

	/// <summary>
	/// The bosses of earlier zones live on under the camera rig (or, killed, as loose kept objects) into the later
	/// zones: the later zone's AwakeBoss must wake and count only that zone's boss, whether Slender was killed or
	/// zone 1 was skipped with the start shop's item.
	/// </summary>
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void OnlyTheZonesOwnBossWakes(bool skipZone1)
	{
		BossSlender slender = FirstZone(skipZone1);
		if (!skipZone1)
		{
			Wake();
			Assert.True(Until(() => slender.fsm.currentState != slender.appearState, 20));
			slender.GetComponent<EnemyHealth>().TakenDamage(1000);
		}
		Assert.True(Until(() => SceneManager.GetActiveScene().buildIndex == 4, 60));
		Play("wait 8");
		List<TrackingPropertyName> reported = Reported();

		Wake();
		Play("wait 1");
		Assert.Equal(Boss<BossMedusa>().appearState, Boss<BossMedusa>().fsm.currentState);
		Assert.True(slender == null || !slender.gameObject.activeSelf || slender.fsm.currentState == slender.dieState);
		Assert.Equal(new[] { TrackingPropertyName.WakeUpBossCount, TrackingPropertyName.WakeUpBossMedusaCount },
			reported.FindAll(name => name.ToString().StartsWith("WakeUp")));
	}

	#endregion

	#region Helpers

	/// <summary>A completed tutorial and a sturdy Raven; the run started from the menu; zone 1's Slender.</summary>
	static BossSlender FirstZone(bool skipZone1 = false)
	{
		PlayerPrefManager.SetTutorialStep(TutorialStep.Completed);
		PlayerPrefManager.SetCurrentHealth(PlayerName.Raven, 100);
		PlayerPrefManager.SetCoin(500);
		Relaunch();
		Play("click btFight");
		if (skipZone1) Play("toggle tgSkipZone1");
		Play("click btFight", "wait 2");
		return Boss<BossSlender>();
	}

	/// <summary>A later zone's scene loaded from the menu, with a sturdy Raven; its boss.</summary>
	static T Zone<T>(int scene) where T : BaseBoss
	{
		PlayerPrefManager.SetTutorialStep(TutorialStep.Completed);
		PlayerPrefManager.SetCurrentHealth(PlayerName.Raven, 100);
		Engine.LoadScene(scene);
		Play("wait 2");
		return Boss<T>();
	}

	static T Boss<T>() where T : BaseBoss
	{
		return Camera.main.transform.parent.GetComponentInChildren<T>(true);
	}

	/// <summary>What LevelManager broadcasts after the last wave.</summary>
	static void Wake()
	{
		MessageManager.Broadcast(MessageName.GameStateChange, GameState.AwakeBoss);
	}

	/// <summary>Frame by frame (a base attack each half second if told) until done or the time is up.</summary>
	static bool Until(Func<bool> done, float seconds, bool attack = false, Action eachFrame = null)
	{
		for (int i = 0; i < seconds * 50 && !done(); i++)
		{
			Play(attack && i % 25 == 0 ? "click btBaseAttack" : "wait 0.02");
			if (eachFrame != null) eachFrame();
		}
		return done();
	}

	/// <summary>Adds to shots each boss shot that takes off from now on.</summary>
	static Action Shots(List<BossSkillProjectile> shots)
	{
		var flying = new HashSet<BossSkillProjectile>(Object.FindObjectsOfType<BossSkillProjectile>());
		return () =>
		{
			var now = new HashSet<BossSkillProjectile>(Object.FindObjectsOfType<BossSkillProjectile>());
			foreach (BossSkillProjectile shot in now)
			{
				if (!flying.Contains(shot)) shots.Add(shot);
			}
			flying = now;
		};
	}

	/// <summary>The quest properties the game moves from now on (until the scene's QuestManager goes).</summary>
	static List<TrackingPropertyName> Reported()
	{
		var reported = new List<TrackingPropertyName>();
		QuestManager.modifyPropertyValue += (name, type, value) => reported.Add(name);
		return reported;
	}

	/// <summary>The hero's health as the host shows it.</summary>
	static float Hp()
	{
		string line = Array.Find(Host.Show().Split('\n'), l => l.StartsWith("HP "));
		return float.Parse(line.Substring(3).Split('/')[0], System.Globalization.CultureInfo.InvariantCulture);
	}

	#endregion
}
