/*
 * Plays whole runs with the player's typed commands, then reads and sets the live controllers to
 * check scores, saves, health, revives and level flow. The properties at the top look up the
 * current instances on every read. StartRun finishes the tutorial first, so each run is a normal
 * one. Kill, Blast, Spawn and PlaceAhead put damage, items and platforms at known offsets from the
 * hero.
 */
using System;
using System.Linq;
using System.Reflection;
using CustomPool;
using GameScripts;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// A run: score and saving, level pacing, movement, health and revive, items, enemies and traps;
/// then the rules they rest on.
/// </summary>
public class RunTests : GameTest
{
	/// <summary>
	/// Read afresh each time, because after InitNewGame a cached value would still point at the
	/// replaced controller.
	/// </summary>
	static GameController Game { get { return GameController.instance; } }
	static PlayerController Player { get { return GameController.instance.player; } }
	static PlayerHealth Health { get { return Player.GetComponent<PlayerHealth>(); } }
	static PlayerStatusEffect Status { get { return Player.GetComponent<PlayerStatusEffect>(); } }
	static LevelManager Level { get { return Object.FindObjectsOfType<LevelManager>()[0]; } }
	static int Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex; } }

	// Into a normal run through the menu's and the start shop's Fight buttons; shop lines run in between.
	static void StartRun(params string[] shop)
	{
		PlayerPrefManager.SetTutorialStep(TutorialStep.Completed);
		Play("click btFight");
		Play(shop);
		Play("click btFight", "wait 1");
	}

	static float Hp()
	{
		// Reads the private health field by reflection and casts it to float. If the field is
		// renamed, GetField returns null and GetValue throws. Full health reads 5 in these tests.
		return (float)typeof(PlayerHealth).GetField("_currentHealth", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Health);
	}

	static T Panel<T>() where T : Component
	{
		return Object.FindObjectsOfType<T>().FirstOrDefault();
	}

	// A pooled object at this offset from the hero's feet.
	static Transform Spawn(PoolName pool, PoolKey key, Vector3 offset)
	{
		return PoolManager.GetPool(pool).Spawn(key, Player.transform.position + offset);
	}

	// A platform of the level's waves by name, placed so that its child `child` stands `ahead` units in front of the hero.
	static GameObject PlaceAhead(string platform, string child, float ahead)
	{
		// First throws when no wave holds a platform by that name. Subtracting the child's local x
		// puts the child, not the platform's origin, in front of the hero. Example: hero at x 30,
		// ahead 6 and child at local x 2 give the platform x 34 and the child x 36.
		PlatformController p = Level.listWaveSetting.SelectMany(w => w.listPlatform).First(x => x.name == platform);
		Transform c = p.GetComponentsInChildren<Transform>(true).First(t => t.name == child);
		p.Spawn(new Vector3(Player.transform.position.x + ahead - c.localPosition.x, p.transform.position.y, 0f));
		return c.gameObject;
	}

	// Dies and waits out the slow motion and the delay before the death panels.
	static void Kill()
	{
		Health.TakeDamage(100);
		Play("wait 4");
	}

	// A blast of 2 damage, radius 2.5, at the hero's feet.
	static void Blast(DamageMessageType type, int mask)
	{
		var go = new GameObject("Blast");
		// Built inactive and activated only after every field is set, so whatever the component
		// does on enable uses the final damage, radius and mask.
		go.SetActive(false);
		go.transform.position = Player.transform.position;
		SendExplosionDamageMessage blast = go.AddComponent<SendExplosionDamageMessage>();
		blast.messageName = type;
		blast.damage = 2;
		blast.radius = 2.5f;
		blast.damageEffectLayerMask = mask;
		go.SetActive(true);
	}

	#region Play

	[Fact]
	public void RunScoresItsDistanceAndHomeSavesDoubledCoins()
	{
		// With double coins on, the 7 coins collected are saved as 14 when Home returns to the
		// menu.
		PlayerPrefManager.SetDoubleCoin(true);
		StartRun();
		Play("wait 4");
		Assert.InRange(Game.metterRun, 20f, 30f);
		Assert.Equal((int)Game.metterRun, Game.GetTotalScore());
		Game.coinCount = 7;
		Play("click btPause", "click btHome", "wait 1");
		Assert.Equal(0, Scene);
		Assert.Null(GameController.instance);
		Assert.Equal(14, PlayerPrefManager.GetCoin());
	}

	[Fact]
	public void WavesSpeedUpItemsKeepComingThenBossThenPortal()
	{
		PlayerPrefManager.SetTutorialStep(TutorialStep.Completed);
		Play("click btFight", "click btFight");
		// The sky, the layer that moves with the camera, keeps its place in front of it from the first frame.
		Transform sky = Panel<ParallaxController>().followers[0].backgrounds[0].transform;
		float skyOffset = sky.position.x - Camera.main.transform.position.x;
		Play("wait 1");
		Assert.Equal(skyOffset, sky.position.x - Camera.main.transform.position.x, 3);
		Status.ApplyEffect(PlayerEffectType.ProtectBySkill);
		bool platform = false, coins = false, item = false;
		for (int i = 0; i < 22; i++)
		{
			Play("wait 1");
			platform |= Object.FindObjectsOfType<PlatformController>().Length > 0;
			coins |= Object.FindObjectsOfType<GroupCoinItem>().Any(g => g.GetComponentInParent<PlatformController>() == null);
			item |= Object.FindObjectsOfType<CollectiblesItem>().Any(c => c.poolKey != PoolKey.None);
		}
		Assert.True(platform && coins && item);
		Assert.Equal(6f, Game.gameSpeed);
		Assert.Equal(6f, Player.currentSpeed);
		// Cutting every wave to at most 0.5 s ends them within the next 2 s. Speed then rises from
		// 6 to 7 and the level waits for its boss.
		foreach (WaveSetting wave in Level.listWaveSetting) wave.currentWaveDuration = Mathf.Min(wave.currentWaveDuration, 0.5f);
		Play("wait 2");
		Assert.Equal(7f, Player.currentSpeed);
		Assert.Equal(LevelManager.LevelState.WaitSpawnBoss, Level.currentState);
		for (int i = 0; i < 20 && Level.currentState != LevelManager.LevelState.BossBattle; i++) Play("wait 1");
		BaseBoss boss = Object.FindObjectsOfType<BaseBoss>().Single();
		Assert.True(boss.isBossAlive);
		// 1000 damage kills the boss at once. The portal is absent right after the kill and
		// expected within 12 s.
		boss.GetComponentInChildren<EnemyHealth>().TakenDamage(1000);
		Assert.Equal(1, Game.bossKillCount);
		Assert.Empty(Object.FindObjectsOfType<LevelPortal>());
		Play("wait 12");
		Assert.Single(Object.FindObjectsOfType<LevelPortal>());
	}

	[Fact]
	public void TapJumpsTwiceThenTheHeroFallsAndLands()
	{
		StartRun();
		Assert.Equal(PlayerController.PlayerState.Run, Player.currentState);
		float ground = Player.transform.position.y, x = Player.transform.position.x;
		Play("tap", "wait 0.1");
		Assert.Equal(PlayerController.PlayerState.Jump, Player.currentState);
		Play("wait 0.2", "tap", "wait 0.1");
		Assert.Equal(PlayerController.PlayerState.DoubleJump, Player.currentState);
		float rising = Player.m_Rigidbody2D.velocity.y;
		Play("tap");
		Assert.True(Player.m_Rigidbody2D.velocity.y < rising);
		bool fell = false;
		for (int i = 0; i < 30; i++)
		{
			Play("wait 0.05");
			fell |= Player.currentState == PlayerController.PlayerState.Fall;
		}
		Assert.True(fell);
		Assert.Equal(PlayerController.PlayerState.Run, Player.currentState);
		Assert.Equal(ground, Player.transform.position.y, 1);
		Assert.True(Player.transform.position.x - x > 8f);
	}

	[Fact]
	public void DeathOffersReviveByCoinThenSoulRefusesTheAdThenGameOver()
	{
		PlayerPrefManager.SetCoin(600);
		PlayerPrefManager.numberSoul = 3;
		StartRun();
		Health.TakeDamage(2);
		Assert.Equal(3f, Hp());
		Kill();
		Play("click btRebornByCoin");
		// The first coin revive costs 500: 600 - 500 leaves 100, and the coins collected in the
		// run are saved on top. The revive restores full health, 5.
		Assert.Equal(100 + Game.coinCount, PlayerPrefManager.GetCoin());
		Play("wait 2");
		Assert.False(Health.isDeath);
		Assert.Equal(5f, Hp());
		Kill();
		// After one revive the coin price is 2000, more than the 100 left, so the coin button is
		// hidden. The soul price of 2 takes the 3 souls down to 1.
		Assert.False(Panel<PanelReborn>().btRebornByCoin.gameObject.activeSelf);
		Assert.Equal("2", Panel<PanelReborn>().txtSoulPrice.text);
		Play("click btRebornBySoul", "wait 2");
		Assert.False(Health.isDeath);
		Assert.Equal(1, PlayerPrefManager.numberSoul);
		Kill();
		Assert.Contains("Please wait video end", Log("click btRebornByAds", "wait 2"));
		Assert.True(Health.isDeath);
		Play("click btNotNow");
		Assert.Null(Panel<PanelReborn>());
		Assert.Equal(Game.GetTotalScore().ToString(), Panel<PanelGameOver>().txtScore.text);
		Play("click btHome", "wait 1");
		Assert.Equal(0, Scene);
	}

	[Fact]
	public void ItemsCoinHealthMagnetShieldAndSoulBox()
	{
		PlayerPrefManager.SetCoin(1500);
		StartRun("toggle tgHealth", "toggle tgMagnet", "toggle tgShield");
		Assert.Equal(0, PlayerPrefManager.GetCoin());
		Health.TakeDamage(3);
		Play("click btHP");
		// 5 - 3 leaves 2, and the health item heals to 4. The soul box then heals 2 as well,
		// capped at full health 5.
		Assert.Equal(4f, Hp());
		Spawn(PoolName.PoolItem, PoolKey.SoulBox, Vector3.right);
		Play("wait 0.5");
		Assert.Equal(5f, Hp());
		Play("click btShield", "click btMagnet");
		Health.TakeDamage(1);
		Assert.Equal(5f, Hp());
		// Coins three units over the hero's head come down to the magnet.
		int coins = Game.coinCount;
		Transform group = Spawn(PoolName.PoolItem, PoolKey.CoinGroup, new Vector3(2f, 3f, 0f));
		int count = group.GetComponentsInChildren<CollectiblesItem>().Length;
		Play("wait 1.5");
		Assert.True(Game.coinCount - coins >= count);
		// Kept safe from the level's traps while the timers run out.
		Status.ApplyEffect(PlayerEffectType.ProtectBySkill);
		// Counted from the shield and magnet clicks, the shield effect still shows at 7.5 s and is
		// gone by 8.5 s. The magnet trigger still shows at 14.5 s and is gone by 15.5 s.
		Play("wait 6");
		Assert.True(Status.gojItemProtectEfx.activeSelf);
		Play("wait 1");
		Assert.False(Status.gojItemProtectEfx.activeSelf);
		Play("wait 6");
		Assert.True(Status.gojMagetTrigger.activeSelf);
		Play("wait 1");
		Assert.False(Status.gojMagetTrigger.activeSelf);
	}

	[Fact]
	public void BaseAttacksKillAMeleeEnemyAndBreakATrapForScoreAndCombo()
	{
		StartRun();
		PlaceAhead("PlatformMelee", "EnemyMelee", 6f);
		Play("click btBaseAttack", "wait 0.5", "click btBaseAttack", "wait 0.5");
		Assert.Equal(1, Game.unitKillCount);
		Assert.Equal(2, Game.combo);
		GameObject trap = PlaceAhead("PlatformSpike", "TrapSpike", 3f);
		Play("click btBaseAttack", "wait 1");
		Assert.Equal(1, Game.trapKillCount);
		Assert.False(trap.GetComponent<Trap>().m_Sprite.activeSelf);
		Assert.Equal(3, Game.combo);
		Assert.Equal(5f, Hp());
		// The score adds 10 for the kill, 10 for the broken trap and 60 for the combo reaching 3.
		// The score rule test finds the same 60 for combo steps 1 to 3.
		Assert.Equal((int)Game.metterRun + 10 + 10 + 60, Game.GetTotalScore());
	}

	#endregion

	#region Rules

	[Fact]
	public void Score_AddsMetersKillsTrapsBossesAndEachComboStep()
	{
		StartRun();
		Game.unitKillCount = 4;
		Game.trapKillCount = 1;
		Game.bossKillCount = 1;
		// Each combo value is scored as it is set, so dropping back to 0 keeps the 60 earned. The
		// 4 kills give 40, the trap 10 and the boss 100.
		for (int i = 1; i <= 3; i++) Game.combo = i;
		Game.combo = 0;
		Assert.Equal((int)Game.metterRun + 40 + 10 + 100 + 60, Game.GetTotalScore());
	}

	[Fact]
	public void SaveGameData_AddsOnlyUnsavedCoinsAndNothingBeforeTheTutorialEnds()
	{
		StartRun();
		PlayerPrefManager.SetCoin(100);
		Game.coinCount = 10;
		// Only coins not yet saved are added: 100 + 10 = 110, then 15 - 10 = 5 more makes 115, and
		// a repeat call adds nothing. While the tutorial step is GamePlay nothing is added.
		Game.SaveGameData();
		Assert.Equal(110, PlayerPrefManager.GetCoin());
		Game.coinCount = 15;
		Game.SaveGameData();
		Game.SaveGameData();
		Assert.Equal(115, PlayerPrefManager.GetCoin());
		GameManager.instance.tutorialStep = TutorialStep.GamePlay;
		Game.coinCount = 20;
		Game.SaveGameData();
		Assert.Equal(115, PlayerPrefManager.GetCoin());
	}

	[Fact]
	public void RestartAndNewGame_SaveCoinsAndStartAFreshRun()
	{
		StartRun();
		Play("wait 2");
		Game.coinCount = 5;
		Health.TakeDamage(2);
		GameController first = Game;
		// Restart keeps the same controller, moves to scene 3 and saves the 5 coins, resetting
		// coins, meters and health. InitNewGame then loads scene 2 with a new controller, and its
		// 3 unsaved coins make 8.
		Play("click btPause", "click btRestart", "wait 0.5");
		Assert.Equal(3, Scene);
		Assert.Same(first, Game);
		Assert.Equal(5, PlayerPrefManager.GetCoin());
		Assert.Equal(0, Game.coinCount);
		Assert.InRange(Game.metterRun, 0.1f, 4f);
		Assert.Equal(5f, Hp());
		Game.coinCount = 3;
		Game.InitNewGame();
		Play("wait 0.5");
		Assert.Equal(2, Scene);
		Assert.NotSame(first, Game);
		Assert.Equal(8, PlayerPrefManager.GetCoin());
		Assert.InRange(Game.metterRun, 0.1f, 4f);
	}

	[Fact]
	public void Revive_PricesGrowWithEachReviveAndTooFewCoinsOrSoulsRevivesNot()
	{
		PlayerPrefManager.SetCoin(1000);
		PlayerPrefManager.numberSoul = 1;
		StartRun();
		Kill();
		// The first coin price is 500, and the one soul pays for the first revive. The next prices
		// are 2000 coins and 2 souls, more than the 1000 coins and 0 souls held, so both clicks
		// fail and the hero stays dead.
		Assert.Equal("500", Panel<PanelReborn>().txtCoinPrice.text);
		Play("click btRebornBySoul", "wait 2");
		Assert.False(Health.isDeath);
		Kill();
		Assert.Equal("2000", Panel<PanelReborn>().txtCoinPrice.text);
		Assert.Equal("2", Panel<PanelReborn>().txtSoulPrice.text);
		Play("click btRebornByCoin", "click btRebornBySoul", "wait 2");
		Assert.True(Health.isDeath);
		Assert.Equal(1000 + Game.totalCollectedCoin, PlayerPrefManager.GetCoin());
		Assert.Equal(0, PlayerPrefManager.numberSoul);
	}

	[Fact]
	public void Death_AfterAHundredRevivesGoesStraightToGameOver()
	{
		StartRun();
		Game.rebornCount = 100;
		Kill();
		Assert.Null(Panel<PanelReborn>());
		Assert.NotNull(Panel<PanelGameOver>());
	}

	[Fact]
	public void StatusEffects_SkillShieldsStackAndDeathClearsTheMagnet()
	{
		StartRun();
		// Protection is counted: two applies and one remove still block the 1 damage. Extra
		// removes do not push the count below zero, because after three removes in all a single
		// apply protects again.
		Status.ApplyEffect(PlayerEffectType.ProtectBySkill);
		Status.ApplyEffect(PlayerEffectType.ProtectBySkill);
		Status.RemoveEffect(PlayerEffectType.ProtectBySkill);
		Health.TakeDamage(1);
		Assert.Equal(5f, Hp());
		Status.RemoveEffect(PlayerEffectType.ProtectBySkill);
		Status.RemoveEffect(PlayerEffectType.ProtectBySkill);
		Assert.False(Status.isProtected);
		Status.ApplyEffect(PlayerEffectType.ProtectBySkill);
		Assert.True(Status.isProtected);
		Status.RemoveEffect(PlayerEffectType.ProtectBySkill);
		Status.ApplyEffect(PlayerEffectType.Magnet);
		Kill();
		Assert.False(Status.gojMagetTrigger.activeSelf);
	}

	[Fact]
	public void EnemyHealth_RejectsImmuneAndDeadHitsAndShowsTheComboFromFive()
	{
		StartRun();
		EnemyHealth enemy = PlaceAhead("PlatformMelee", "EnemyMelee", 20f).GetComponent<EnemyHealth>();
		PanelGamePlay hud = GamePlayUIController.instance.pnlGamePlay;
		// An immune enemy refuses the hit. From combo 3 the first hit makes 4 with the counter
		// hidden. The second hit kills at combo 5, which is shown. A hit on the dead enemy is
		// refused and changes nothing.
		enemy.isImmuneDamage = true;
		Assert.False(enemy.TakenDamage(1));
		enemy.isImmuneDamage = false;
		Game.combo = 3;
		Assert.True(enemy.TakenDamage(1));
		Assert.Equal(0f, hud.cvgCombo.alpha);
		Assert.True(enemy.TakenDamage(1));
		Assert.Equal("5", hud.txtCombo.text);
		Assert.Equal(1f, hud.cvgCombo.alpha);
		Assert.False(enemy.TakenDamage(1));
		Assert.Equal(5, Game.combo);
		Assert.Equal(1, Game.unitKillCount);
	}

	[Fact]
	public void TrapsShotsAndEnemies_HurtTheHeroAndBreakTheCombo()
	{
		StartRun();
		Game.combo = 3;
		// Each hit costs 1 of 5 health, and the first resets the combo: the spike leaves 4, the
		// straight shot 3, melee contact 2, the bomb 1 and the aimed shot 0. The bomb also counts
		// as a broken trap.
		PlaceAhead("PlatformSpike", "TrapSpike", 2f);
		Play("wait 0.6");
		Assert.Equal(4f, Hp());
		Assert.Equal(0, Game.combo);
		Spawn(PoolName.PoolEnemy, PoolKey.EnemyProjectile, new Vector3(4f, 0.8f, 0f));
		Play("wait 0.5");
		Assert.Equal(3f, Hp());
		PlaceAhead("PlatformMelee", "EnemyMelee", 4f);
		Play("wait 1.2");
		Assert.Equal(2f, Hp());
		GameObject bomb = PlaceAhead("PlatformTower", "TrapBomb", 2f);
		Play("wait 0.6");
		Assert.Equal(1f, Hp());
		Assert.Equal(1, Game.trapKillCount);
		Assert.False(bomb.GetComponent<Trap>().m_Sprite.activeSelf);
		Spawn(PoolName.PoolEnemy, PoolKey.EnemyProjectileAimed, new Vector3(6f, 1.5f, 0f));
		Play("wait 1");
		Assert.Equal(0f, Hp());
	}

	[Fact]
	public void Explosion_HurtsEveryoneOfItsLayerWithinItsRadius()
	{
		StartRun();
		EnemyHealth enemy = PlaceAhead("PlatformMelee", "EnemyMelee", 1.5f).GetComponent<EnemyHealth>();
		// The enemy 1.5 ahead is inside the 2.5 radius. The player blast takes health from 5 to 3,
		// the enemy blast kills the enemy, and later hits are refused.
		Blast(DamageMessageType.PlayerTakenDamage, 1 << 10);
		Assert.Equal(3f, Hp());
		Blast(DamageMessageType.EnemyTakenDamage, 1 << 9);
		Assert.Equal(1, Game.unitKillCount);
		Assert.False(enemy.TakenDamage(1));
	}

	[Fact]
	public void SoulBox_HealsOnceEvenWithTheMagnetOn()
	{
		StartRun();
		Health.TakeDamage(4);
		Status.ApplyEffect(PlayerEffectType.Magnet);
		// From 1 health the box heals 2, to 3, just once, even though the magnet pulls it in from
		// 8 units ahead.
		Spawn(PoolName.PoolItem, PoolKey.SoulBox, Vector3.right * 8f);
		Play("wait 2");
		Assert.Equal(3f, Hp());
	}

	[Fact]
	public void SkipZone1_OpensThePortalWithoutWavesOrBoss()
	{
		PlayerPrefManager.SetCoin(500);
		StartRun("toggle tgSkipZone1");
		Assert.Equal(LevelManager.LevelState.WaitSpawnLevelPortal, Level.currentState);
		Play("wait 6");
		Assert.Single(Object.FindObjectsOfType<LevelPortal>());
		Assert.Empty(Object.FindObjectsOfType<BaseBoss>());
	}

	#endregion
}
