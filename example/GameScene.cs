// Host part (plays Unity's role, not the game's code): the game scenes, built the way their authors set them up
// in the editor. Scene 2 (new game) and scene 3 (what restart reloads) are the first zone; each zone's portal loads
// the next one of Zones. One boss a zone: Slender, Medusa, HorseMan, then Lilith, whose zone ends the game.
// The run's lasting objects (camera rig, GameController, HUD) are built only when none lives on from an earlier scene,
// as a scene's copy of them would destroy itself in Awake.
using System;
using UnityEngine;
using UnityEngine.UI;
using CustomPool;
using GameScripts;
using GameUtils;
using Spine.Unity;

public static class GameScene
{
	// The zones after the first, in the order the portals load them.
	public static int[] Zones = { 4, 5, 6 };

	// World height of the ground's top; every zone starts at x = 0.
	const float GroundY = -3f;

	public static void Build(int sceneIndex)
	{
		int zone = Array.IndexOf(Zones, sceneIndex) + 1;
		bool tutorial = zone == 0 && PlayerPrefManager.GetTutorialStep() == TutorialStep.GamePlay;

		// Only when a game scene is loaded without the menu first (tests): the menu's GameManager lives on otherwise.
		if (GameManager.instance == null) Host.Make("GameManager", null, typeof(GameManager));
		if (QuestManager.instance == null) Host.AddQuestManager(Host.Make("QuestManager"));
		if (CameraController.instance == null) CameraRig();
		if (GameController.instance == null) Host.Make("GameController", null, typeof(GameController));
		if (GamePlayUIController.instance == null) Hud(tutorial);
		Host.Make("InputController", null, typeof(InputController));
		Prefabs.Sound<MusicPlay>(Host.Make("Music"), "music_zone" + (zone + 1));
		Pools();
		Ground();
		Parallax();
		Level(zone, tutorial);
	}

	#region Run objects
	static void CameraRig()
	{
		GameObject rig = Host.Make("CameraRig");
		GameObject cam = Prefabs.Child(rig.transform, "Main Camera", 0f, 0f, typeof(Camera));
		cam.transform.localPosition = new Vector3(0f, 0f, -10f);
		cam.GetComponent<Camera>().orthographicSize = 4.5f;
		CameraController controller = rig.AddComponent<CameraController>();
		controller.soundPlay = Prefabs.Sound<SoundPlay>(rig, "camera_shake");
		controller.bonusBG = Prefabs.Sprite(Prefabs.Child(rig.transform, "BonusBG", 0f, 0f));
		controller.sprRdOverlay = Prefabs.Sprite(Prefabs.Child(cam.transform, "Overlay", 0f, 0f));

		RandomEvironmentEfx environment = Prefabs.Child(rig.transform, "EnvironmentEfx", 0f, 0f).AddComponent<RandomEvironmentEfx>();
		string[] names = { "EfxRain", "EfxFog", "EfxLeaves" };
		environment.arrEfxEnvironment = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			environment.arrEfxEnvironment[i] = Prefabs.Particle(environment.transform, names[i], 1f, true).gameObject;
			environment.arrEfxEnvironment[i].SetActive(false);
		}
	}

	static void Hud(bool tutorial)
	{
		GameObject root = Host.Make("GamePlayUI", null, typeof(RectTransform));
		GamePlayUIController ui = root.AddComponent<GamePlayUIController>();

		GameObject gamePlay = Host.Make("PanelGamePlay", root.transform, typeof(RectTransform), typeof(CanvasGroup));
		PanelGamePlay panel = gamePlay.AddComponent<PanelGamePlay>();
		panel.m_CanvasGroup = gamePlay.GetComponent<CanvasGroup>();
		panel.ptcsSkillCanUse1 = Prefabs.Particle(gamePlay.transform, "ptcsSkillCanUse1", 1f, true);
		panel.ptcsSkillCanUse2 = Prefabs.Particle(gamePlay.transform, "ptcsSkillCanUse2", 1f, true);
		GameObject combo = Host.Make("cvgCombo", gamePlay.transform, typeof(RectTransform), typeof(CanvasGroup));
		panel.cvgCombo = combo.GetComponent<CanvasGroup>();
		panel.cvgCombo.alpha = 0f;
		panel.txtCombo = Host.Make("txtCombo", combo.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
		panel.playerHealthBar = Host.Make("playerHealthBar", gamePlay.transform, typeof(RectTransform)).AddComponent<FadeHealthBar>();
		Host.Fill(panel.playerHealthBar);
		panel.boss1Pos = new Vector2(150f, 0f);
		panel.boss2Pos = new Vector2(300f, 0f);
		panel.boss3Pos = new Vector2(450f, 0f);
		panel.boss4Pos = new Vector2(600f, 0f);
		Host.Fill(panel);
		ui.pnlGamePlay = panel;

		ui.pnlPause = Panel<PanelPause>(root, "PanelPause");
		ui.questInfo = Panel<UIQuestInfo>(ui.pnlPause.gameObject, "UIQuestInfo");
		ui.questInfo.gameObject.SetActive(true);

		ui.pnlReborn = Panel<PanelReborn>(root, "PanelReborn");

		ui.pnlGameOver = Panel<PanelGameOver>(root, "PanelGameOver");
		Panel<UIQuestInfo>(ui.pnlGameOver.gameObject, "UIQuestInfo").gameObject.SetActive(true);
		PanelTryCharacter tryCharacter = Panel<PanelTryCharacter>(ui.pnlGameOver.gameObject, "PanelTryCharacter");
		tryCharacter.listPlayerInfo = Host.PlayerInfos();
		string[] heroes = { "imgEdger", "imgThor", "imgKenshin", "imgWorgen" };
		tryCharacter.listImgPlayer = new GameObject[heroes.Length];
		for (int i = 0; i < heroes.Length; i++)
		{
			tryCharacter.listImgPlayer[i] = Host.Make(heroes[i], tryCharacter.transform, typeof(RectTransform), typeof(Image));
		}
		ui.pnlGameOver.pnlTryCharacter = tryCharacter;

		if (tutorial) TutorialPanel(root);
	}

	// An inactive panel (it shows itself) with its buttons and texts filled in.
	static T Panel<T>(GameObject parent, string name) where T : MonoBehaviour
	{
		GameObject go = Host.Make(name, parent.transform, typeof(RectTransform));
		T panel = go.AddComponent<T>();
		Host.Fill(panel);
		go.SetActive(false);
		return panel;
	}

	// The first run's lessons; its buttons lie over the HUD's ones of the same names.
	static void TutorialPanel(GameObject root)
	{
		GameObject go = Host.Make("PanelGamePlayTutorial", root.transform, typeof(RectTransform));
		PanelGamePlayTutorial panel = go.AddComponent<PanelGamePlayTutorial>();
		panel.tutorial = Host.Make("PanelOverlayTutorial", go.transform, typeof(RectTransform)).AddComponent<PanelOverlayTutorial>();
		Host.Fill(panel.tutorial);
		panel.tutorial.tfPointer.gameObject.SetActive(false);
		panel.tutJump = Lesson(go, "tutJump");
		panel.tutDoubleJump = Lesson(go, "tutDoubleJump");
		Host.Fill(panel);
	}

	static GameObject Lesson(GameObject parent, string name)
	{
		GameObject lesson = Host.Make(name, parent.transform, typeof(RectTransform));
		Host.Make("txtLesson", lesson.transform, typeof(RectTransform), typeof(Text));
		lesson.SetActive(false);
		return lesson;
	}
	#endregion

	#region World
	static void Pools()
	{
		PoolName[] names = { PoolName.PoolAllScene, PoolName.PoolEfx, PoolName.PoolEnemy, PoolName.PoolItem };
		foreach (PoolName name in names)
		{
			PoolGameObjectManager pool = Host.Make(name.ToString()).AddComponent<PoolGameObjectManager>();
			pool.poolName = name;
			foreach (var pair in Prefabs.pooled)
			{
				if (Prefabs.poolOf[pair.Key] == name) pool.listGameObjectPooling.Add(Prefabs.Pooling(pair.Key, pair.Value, 1));
			}
		}
	}

	// Four 24-unit pieces on the ground layer; GroundController keeps three of them under the camera.
	static void Ground()
	{
		GroundController ground = Host.Make("Ground").AddComponent<GroundController>();
		ground.spawnPos = new Vector3(0f, GroundY - 1f, 0f);
		ground.cullOffsetX = 5f;
		ground.listGrounds = new ObjectBounds[4];
		for (int i = 0; i < ground.listGrounds.Length; i++)
		{
			GameObject piece = Prefabs.Child(ground.transform, "Ground" + i, 24f * i, GroundY - 1f);
			piece.layer = Prefabs.GroundLayer;
			Prefabs.Sprite(piece);
			Prefabs.Box(piece, 24f, 2f, 0f, 0f, false);
			ground.listGrounds[i] = Bounds(piece, 24f, 2f);
		}
	}

	static void Parallax()
	{
		ParallaxController parallax = Host.Make("Parallax").AddComponent<ParallaxController>();
		parallax.followers = new[]
		{
			Follower(parallax.transform, "Sky", 1f, 1, 2f), Follower(parallax.transform, "Mountains", 0.5f, 3, 1f),
			Follower(parallax.transform, "Trees", 0.2f, 3, -1f)
		};
	}

	static ParallaxFollower Follower(Transform parent, string name, float scale, int count, float y)
	{
		ParallaxFollower follower = new ParallaxFollower { parallaxScales = scale, offsetMoveX = 0f };
		follower.backgrounds = new ObjectBounds[count];
		for (int i = 0; i < count; i++)
		{
			GameObject background = Prefabs.Child(parent, name + i, -10f + 20f * i, y);
			Prefabs.Sprite(background);
			follower.backgrounds[i] = Bounds(background, 20f, 10f);
		}
		return follower;
	}

	static ObjectBounds Bounds(GameObject go, float width, float height)
	{
		ObjectBounds bounds = go.AddComponent<ObjectBounds>();
		bounds.size = new Vector2(width, height);
		return bounds;
	}
	#endregion

	#region Level
	static void Level(int zone, bool tutorial)
	{
		LevelManager level = Host.Make("LevelManager").AddComponent<LevelManager>();
		level.startGameSpawnPoint = Prefabs.Child(level.transform, "StartPoint", 0f, GroundY + 0.5f).transform;
		level.prefabBoss = Bosses.Get(zone);
		level.postYSpawnPlatform = GroundY;
		level.rangePosYSpawnItem = new Vector2(GroundY, GroundY + 2.5f);
		// Delays are the range divided by 7: coins every 3-5 s, an item every 12-18 s, the soul box every 20-30 s.
		level.listGroupItemSetting = new[]
		{
			new GroupItemSetting { rangeItem = new Vector2(21f, 35f), listPoolKey = new[] { PoolKey.CoinGroup } },
			new GroupItemSetting { rangeItem = new Vector2(84f, 126f), listPoolKey = new[] { PoolKey.HealthItem, PoolKey.MagnetItem, PoolKey.ShieldItem } }
		};
		level.specialItemSetting = new SpecialItemSetting { rangeSpecialTile = new Vector2(140f, 210f), poolKey = PoolKey.SoulBox };
		level.listWaveSetting = Waves(zone);
		level.tfLevelPortal = Portal(zone, tutorial);
		if (GameController.instance != null && GameController.instance.level > 0) BonusZone();
	}

	// Three waves of 20 s each (length / 7), faster in each wave and zone, then the boss.
	static WaveSetting[] Waves(int zone)
	{
		Transform parent = Host.Make("Platforms").transform;
		PlatformController coins = CoinsPlatform(parent, "PlatformCoins");
		PlatformController coins2 = CoinsPlatform(parent, "PlatformCoins2");
		PlatformController melee = MeleePlatform(parent, "PlatformMelee", zone);
		PlatformController melee2 = MeleePlatform(parent, "PlatformMelee2", zone);
		PlatformController range = RangePlatform(parent, zone);
		PlatformController spike = SpikePlatform(parent, "PlatformSpike", zone);
		PlatformController spike2 = SpikePlatform(parent, "PlatformSpike2", zone);
		PlatformController mixed = MixedPlatform(parent, zone);
		PlatformController tower = TowerPlatform(parent, zone);
		float speed = 5f + zone * 0.5f;
		return new[]
		{
			Wave(speed, new Vector2(7f, 14f), coins, spike, melee, coins2),
			Wave(speed + 1f, new Vector2(5f, 10f), melee, range, spike, mixed, coins),
			Wave(speed + 2f, new Vector2(3f, 7f), range, mixed, tower, melee2, spike2, coins2)
		};
	}

	static WaveSetting Wave(float speed, Vector2 distance, params PlatformController[] platforms)
	{
		return new WaveSetting { waveLength = 140f, gameSpeed = speed, distanceBetweenPlatform = distance, listPlatform = platforms };
	}

	// The level's exit, shown after the boss: the next zone, or the way home after the tutorial or the last zone.
	static Transform Portal(int zone, bool tutorial)
	{
		GameObject portal = Host.Make(tutorial || zone >= Zones.Length ? "EndPortal" : "LevelPortal");
		portal.layer = Prefabs.PortalLayer;
		portal.transform.position = new Vector3(0f, GroundY, 0f);
		Prefabs.Sprite(portal);
		Prefabs.Box(portal, 1.5f, 6f, 0f, 3f, true);
		if (tutorial || zone >= Zones.Length)
		{
			portal.AddComponent<EndTutorialZonePortal>().offsetX = 2f;
		}
		else
		{
			LevelPortal levelPortal = portal.AddComponent<LevelPortal>();
			levelPortal.nextZone = Zones[zone];
			levelPortal.offsetX = 2f;
		}
		portal.SetActive(false);
		return portal.transform;
	}

	// After a portal the hero lands in a bonus stretch of coins and runs out of it through EndBonusZonePortal.
	static void BonusZone()
	{
		Transform bonus = Host.Make("BonusZone").transform;
		for (int i = 0; i < 5; i++)
		{
			Prefabs.CoinRow(bonus, 6f + 9f * i, GroundY + 0.5f, 6, 0.8f, i % 2 == 0 ? 0f : 2.5f);
		}
		GameObject end = Prefabs.Child(bonus, "EndBonusZonePortal", 55f, GroundY, typeof(EndBonusZonePortal));
		end.layer = Prefabs.PortalLayer;
		Prefabs.Box(end, 1f, 8f, 0f, 4f, true);
	}
	#endregion

	#region Platforms
	// A platform stretch: pivot at its left end on the ground's top, parked far away until LevelManager places it.
	static PlatformController Platform(Transform parent, string name, float width)
	{
		GameObject go = Prefabs.Child(parent, name, -1000f, GroundY);
		PlatformController platform = go.AddComponent<PlatformController>();
		platform.bound = Bounds(go, width, 6f);
		return platform;
	}

	// A one-way ledge on the ground layer: the hero lands on it from above.
	static void Ledge(Transform parent, float x, float y, float width)
	{
		GameObject ledge = Prefabs.Child(parent, "Ledge", x + width / 2f, y);
		ledge.layer = Prefabs.GroundLayer;
		Prefabs.Sprite(ledge);
		Prefabs.Box(ledge, width, 0.4f, 0f, 0f, false);
	}

	static void CoinGroupOn(Transform parent, float x, float y)
	{
		Prefabs.CoinGroup(Prefabs.Child(parent, "GroupCoin", x, y));
	}

	static PlatformController CoinsPlatform(Transform parent, string name)
	{
		PlatformController platform = Platform(parent, name, 16f);
		Ledge(platform.transform, 3f, 2.3f, 8f);
		CoinGroupOn(platform.transform, 3.5f, 2.5f);
		Prefabs.CoinRow(platform.transform, 1f, 0.5f, 4, 0.8f);
		return platform;
	}

	static PlatformController MeleePlatform(Transform parent, string name, int zone)
	{
		PlatformController platform = Platform(parent, name, 14f);
		Prefabs.CoinRow(platform.transform, 2f, 0.5f, 5, 0.8f);
		MeleeEnemy(platform.transform, 10f, 0f, 2 + zone);
		return platform;
	}

	static PlatformController RangePlatform(Transform parent, int zone)
	{
		PlatformController platform = Platform(parent, "PlatformRange", 14f);
		Ledge(platform.transform, 2f, 2.3f, 6f);
		Prefabs.CoinRow(platform.transform, 2.5f, 3f, 6, 0.8f);
		RangeEnemy(platform.transform, 11f, 0f, 1 + zone, false);
		return platform;
	}

	static PlatformController SpikePlatform(Transform parent, string name, int zone)
	{
		PlatformController platform = Platform(parent, name, 10f);
		Trap(platform.transform, "TrapSpike", 5f, 1 + zone, false);
		Prefabs.CoinRow(platform.transform, 3f, 1f, 5, 1f, 2f);
		return platform;
	}

	static PlatformController MixedPlatform(Transform parent, int zone)
	{
		PlatformController platform = Platform(parent, "PlatformMixed", 18f);
		Trap(platform.transform, "TrapSpike", 4f, 1 + zone, false);
		Ledge(platform.transform, 7f, 2.3f, 5f);
		SpawnItemPooling itemPoint = Prefabs.Child(platform.transform, "ItemPoint", 9.5f, 3f).AddComponent<SpawnItemPooling>();
		itemPoint.listItemSpawn = new[] { PoolKey.HealthItem, PoolKey.MagnetItem, PoolKey.ShieldItem };
		MeleeEnemy(platform.transform, 15f, 0f, 2 + zone);
		return platform;
	}

	static PlatformController TowerPlatform(Transform parent, int zone)
	{
		PlatformController platform = Platform(parent, "PlatformTower", 14f);
		Ledge(platform.transform, 3f, 2.3f, 8f);
		RangeEnemy(platform.transform, 9f, 2.5f, 1 + zone, true);
		Trap(platform.transform, "TrapBomb", 5f, 1, true);
		CoinGroupOn(platform.transform, 11f, 0f);
		return platform;
	}
	#endregion

	#region Enemies and traps
	// Layer 9 with its EnemyHealth on the collider's object, a still body, the skeleton the attack cycle reads.
	static T Enemy<T>(Transform parent, string name, float x, float y, int hp) where T : EnemyTypeTriggerAttack
	{
		GameObject go = Prefabs.Child(parent, name, x, y);
		go.layer = Prefabs.EnemyLayer;
		Prefabs.Sprite(go);
		Rigidbody2D body = Prefabs.Body(go, 0f);
		Prefabs.Box(go, 0.8f, 1.6f, 0f, 0.8f, true);
		EnemyHealth health = go.AddComponent<EnemyHealth>();
		SkeletonAnimation skeleton = Prefabs.Skeleton(go);
		T enemy = go.AddComponent<T>();
		enemy.skeletonAnimation = skeleton;
		enemy.soundPlay = Prefabs.Sound<SoundPlay>(go, "enemy_die", "enemy_attack");
		enemy.listPtsDeadEfx = new[] { Prefabs.Particle(go.transform, "EfxDead") };
		enemy.delayAttack = 1.5f;
		Heroes.SetField(enemy, "m_Rigidbody2D", body);
		Heroes.SetField(enemy, "health", health);
		Heroes.SetField(health, "baseEnemy", enemy);
		Heroes.SetField(health, "health", hp);
		skeleton.skeletonData
			.AddAnimation(enemy.idleAnimationName, 1f)
			.AddAnimation(enemy.attackAnimationName, 0.6f, (enemy.eventAttack, 0.25f), (EndAttackEvent(enemy), 0.45f))
			.AddAnimation(enemy.deathAnimationName, 0.6f);
		return enemy;
	}

	static string EndAttackEvent(EnemyTypeTriggerAttack enemy)
	{
		EnemyMeleTypeTriggerAttack melee = enemy as EnemyMeleTypeTriggerAttack;
		return melee != null ? melee.eventEndAttack : "eventEndAttack";
	}

	// Swings at a hero that comes within about three units in front of it.
	static void MeleeEnemy(Transform parent, float x, float y, int hp)
	{
		EnemyMeleTypeTriggerAttack enemy = Enemy<EnemyMeleTypeTriggerAttack>(parent, "EnemyMelee", x, y, hp);
		enemy.detectSize = new Vector2(2.5f, 1.5f);
		enemy.detectOffset = new Vector2(-1.5f, 0.75f);
		GameObject hit = Prefabs.Child(enemy.transform, "MeleeAttackCollider", -0.8f, 0f);
		Prefabs.Box(hit, 1.6f, 1.5f, 0f, 0.75f, true);
		SendTriggerDamageMessage damage = hit.AddComponent<SendTriggerDamageMessage>();
		damage.messageName = DamageMessageType.PlayerTakenDamage;
		damage.damage = 1;
		hit.SetActive(false);
		enemy.gojMeleAttackCollider = hit;
	}

	// Shoots along the ground at a hero within ten units in front of it.
	static void RangeEnemy(Transform parent, float x, float y, int hp, bool aimed)
	{
		EnemyRangeTypeTriggerAttack enemy = Enemy<EnemyRangeTypeTriggerAttack>(parent, aimed ? "EnemyRangeAimed" : "EnemyRange", x, y, hp);
		enemy.spawnDameObjectPoint = Prefabs.Child(enemy.transform, "SpawnPoint", -0.7f, 1f).transform;
		enemy.poolName = PoolName.PoolEnemy;
		enemy.poolKeySpawnDamageObject = aimed ? PoolKey.EnemyProjectileAimed : PoolKey.EnemyProjectile;
		enemy.detectRange = 10f;
	}

	// The trap's body is its root; its collider and EnemyHealth sit on the sprite, so a destroyed trap hurts no more.
	static void Trap(Transform parent, string name, float x, int hp, bool despawnOnTrigger)
	{
		GameObject go = Prefabs.Child(parent, name, x, 0f);
		Rigidbody2D body = Prefabs.Body(go, 0f);
		GameObject sprite = Prefabs.Child(go.transform, "m_Sprite", 0f, 0f);
		sprite.layer = Prefabs.EnemyLayer;
		Prefabs.Sprite(sprite);
		Prefabs.Box(sprite, 1f, 0.6f, 0f, 0.3f, true);
		EnemyHealth health = sprite.AddComponent<EnemyHealth>();
		Trap trap = go.AddComponent<Trap>();
		trap.m_Sprite = sprite;
		trap.despawnOnTrigger = despawnOnTrigger;
		trap.soundPlay = Prefabs.Sound<SoundPlay>(go, "trap_destroyed");
		trap.listPtsDeadEfx = new[] { Prefabs.Particle(go.transform, "EfxDead") };
		Heroes.SetField(trap, "damage", 1);
		Heroes.SetField(trap, "m_Rigidbody2D", body);
		Heroes.SetField(trap, "health", health);
		Heroes.SetField(health, "baseEnemy", trap);
		Heroes.SetField(health, "health", hp);
	}
	#endregion
}
