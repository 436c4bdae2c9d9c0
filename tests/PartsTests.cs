/*
 * Runs scene-placed parts one at a time. Each test builds a throwaway scene and keeps references
 * to what it made, then drives those parts through their public entries and checks positions, pool
 * contents, sprite frames or logged sound lines. Build registers the scene body under one spare
 * index and loads it, so references assigned inside the lambda are set only once the load has run.
 * Make, Pool, Timed, ByMessage and Animator are the builders the tests combine.
 */
using System;
using CustomMessage;
using CustomPool;
using DigitalRuby.LightningBolt;
using GameScripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Parts that scene authors place, each built here in a small scene of its own and run once
/// from its public entry.
/// </summary>
public class PartsTests : GameTest
{
	/// <summary>
	/// Each Build call registers this index again with a new body and then loads it at once.
	/// </summary>
	const int SceneIndex = 99;

	// Builds a scene with a camera at the origin (Awake waits for the whole build, as in a scene file).
	static void Build(Action build)
	{
		Engine.RegisterScene(SceneIndex, () =>
		{
			// VisualHelpersMoveAndAnimate expects this rig, Camera.main's parent, to become the
			// particles' custom simulation space.
			Host.Make("Main Camera", Host.Make("CameraRig").transform, typeof(Camera)).transform.position = new Vector3(0f, 0f, -10f);
			build();
		});
		Engine.LoadScene(SceneIndex);
	}

	static GameObject Make(string name, float x, float y, params Type[] components)
	{
		GameObject go = Host.Make(name, null, components);
		go.transform.position = new Vector3(x, y, 0f);
		return go;
	}

	static PoolGameObjectManager Pool(PoolName name, params GameObjectPooling[] list)
	{
		// PoolsHandOutAndTakeBackTheirObjects expects PoolManager.GetPool(name) to return this
		// manager once the scene has loaded.
		PoolGameObjectManager pool = Host.Make(name.ToString()).AddComponent<PoolGameObjectManager>();
		pool.poolName = name;
		pool.listGameObjectPooling.AddRange(list);
		return pool;
	}

	// A pooled prefab that goes back to its pool: by name after 0.5 s, or by message once off the screen's left.
	static GameObject Timed(PoolKey key)
	{
		return Prefabs.Cull(Engine.NewPrefab(key.ToString()), PoolName.PoolEfx, key, 0.5f).gameObject;
	}

	static GameObject ByMessage(PoolKey key)
	{
		GameObject prefab = Engine.NewPrefab(key.ToString());
		// CulledByMessageGoesBackToItsOwnPool expects a copy culled this way to return to the pool
		// that spawned it, even when another pool holds the same key.
		prefab.AddComponent<CullPoolGameObjectByMessage>().poolKey = key;
		prefab.GetComponent<CullPoolGameObjectByMessage>().cullType = CullGameObject.CullType.DespawnOnOutOfLeftScreen;
		return prefab;
	}

	// Loops "run" (frames 0-2), plays "hit" (frames 3-4) once.
	static SpriteAnimator Animator(Sprite[] frames)
	{
		// frames needs at least five sprites. At fps 10 each frame shows for 0.1 s, so the
		// three-frame run loop repeats every 0.3 s.
		SpriteAnimator animator = Make("Animator", 0f, 0f, typeof(SpriteRenderer), typeof(SpriteAnimator)).GetComponent<SpriteAnimator>();
		animator.allAnimation = new[]
		{
			new SpriteAnimator.SprAnimation { name = "run", frames = new[] { frames[0], frames[1], frames[2] }, fps = 10 },
			new SpriteAnimator.SprAnimation { name = "hit", frames = new[] { frames[3], frames[4] }, fps = 10, isLoop = false }
		};
		return animator;
	}

	[Fact]
	public void PoolsHandOutAndTakeBackTheirObjects()
	{
		PoolGameObjectManager pool = null;
		GameObject culled = null, group = null, restart = null;
		Build(() =>
		{
			// Each key preloads one copy. The second Efx_CollectItem spawn comes before the first
			// has returned, so it needs a new copy; with the one health item, that makes the three
			// children counted below.
			pool = Pool(PoolName.PoolEfx,
				Prefabs.Pooling(PoolKey.Efx_CollectItem, Timed(PoolKey.Efx_CollectItem), 1), Prefabs.Pooling(PoolKey.HealthItem, ByMessage(PoolKey.HealthItem), 1));
			// At x 20, far right of the camera at x 0, it is expected to be deactivated by the
			// time it is checked.
			culled = Make("Culled", 20f, 0f, typeof(CullGameObject));
			culled.GetComponent<CullGameObject>().cullType = CullGameObject.CullType.DespawnOnOutOfRightScreen;
			group = Make("Group", 0f, 0f, typeof(EnableAllChildObject));
			Host.Make("A", group.transform).SetActive(false);
			Host.Make("B", group.transform).SetActive(false);
			restart = Make("Restart", 0f, 0f, typeof(DestroyOnRestartGame));
		});
		Assert.Same(pool, PoolManager.GetPool(PoolName.PoolEfx));
		Transform efx = pool.Spawn(PoolKey.Efx_CollectItem, new Vector3(1f, 2f, 0f));
		Transform efx2 = pool.Spawn(PoolKey.Efx_CollectItem, Vector3.zero);
		Assert.NotSame(efx, efx2);
		Assert.True(efx.gameObject.activeSelf);
		Assert.Equal(new Vector3(1f, 2f, 0f), efx.position);
		// At x -20 the item is off the screen's left, so its message cull is expected to return it
		// within the 0.6 s wait.
		Transform item = pool.Spawn(PoolKey.HealthItem, new Vector3(-20f, 0f, 0f));
		Play("wait 0.6");
		Assert.False(efx.gameObject.activeSelf);
		Assert.False(efx2.gameObject.activeSelf);
		Assert.False(item.gameObject.activeSelf);
		Assert.Same(item, pool.Spawn(PoolKey.HealthItem, Vector3.zero));
		Transform again = pool.Spawn(PoolKey.Efx_CollectItem, Vector3.zero);
		Assert.True(again == efx || again == efx2);
		Assert.Equal(3, pool.transform.childCount);

		Assert.False(culled.activeSelf);
		Assert.True(group.transform.GetChild(0).gameObject.activeSelf && group.transform.GetChild(1).gameObject.activeSelf);

		MessageManager.Broadcast(MessageName.GameStateChange, GameState.GameRestart);
		Play("wait 0.1");
		// == uses Unity's overloaded equality, which reports a destroyed object as null;
		// Assert.Null would still see the live C# reference.
		Assert.True(restart == null);
	}

	[Fact]
	public void TextPoolReusesReturnedTexts()
	{
		// With preloadAmount 1, Init leaves one hidden, clear text. Spawn() shows its text white
		// while Spawn(false) leaves it clear. Count reads 0 after two spawns, so the second text
		// came from beyond the preload.
		var texts = new UITextPooling { m_prefab = Engine.NewPrefab("Label").AddComponent<Text>(), preloadAmount = 1 };
		texts.Init(Make("Canvas", 0f, 0f).transform);
		Assert.Equal(Color.clear, texts.listObjects()[0].color);
		Text first = texts.Spawn();
		Text second = texts.Spawn(false);
		Assert.Equal(Color.white, first.color);
		Assert.Equal(Color.clear, second.color);
		Assert.Equal(0, texts.Count);
		texts.Despawn(first);
		Assert.Equal(Color.clear, first.color);
		// Despawn clears the colour, and the returned text is the next one handed out. A reused
		// text comes back white even through Spawn(false), unlike the fresh one above that stayed
		// clear.
		Assert.Same(first, texts.Spawn(false));
		Assert.Equal(Color.white, first.color);
	}

	[Fact]
	public void CulledByMessageGoesBackToItsOwnPool()
	{
		PoolGameObjectManager efx = null, items = null;
		Build(() =>
		{
			efx = Pool(PoolName.PoolEfx, Prefabs.Pooling(PoolKey.HealthItem, ByMessage(PoolKey.HealthItem), 1));
			items = Pool(PoolName.PoolItem, Prefabs.Pooling(PoolKey.HealthItem, ByMessage(PoolKey.HealthItem), 1));
		});
		// Both pools hold a HealthItem key. The copy spawned from the effects pool at x -20 is
		// culled within 0.1 s. After that the items pool yields a different object and the effects
		// pool yields this one again, so the copy went back to its own pool.
		Transform item = efx.Spawn(PoolKey.HealthItem, new Vector3(-20f, 0f, 0f));
		Play("wait 0.1");
		Assert.False(item.gameObject.activeSelf);
		Assert.NotSame(item, items.Spawn(PoolKey.HealthItem, Vector3.zero));
		Assert.Same(item, efx.Spawn(PoolKey.HealthItem, Vector3.zero));
	}

	[Fact]
	public void VisualHelpersMoveAndAnimate()
	{
		PingPongMovement pingPong = null;
		TransformAutoRotate rotate = null;
		SpriteAnimator animator = null;
		FollowMovement follow = null;
		ParticleSystem particle = null;
		RandomEvironmentEfx environment = null;
		Sprite[] frames = { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() };
		Build(() =>
		{
			pingPong = Make("PingPong", 0f, 0f, typeof(PingPongMovement)).GetComponent<PingPongMovement>();
			// At 2 units a second along x it passes 0.3 within 0.5 s. After 2 s in all it is
			// expected back within 0.1 of its start.
			pingPong.m_Velocity = new Vector2(2f, 0f);
			rotate = Make("Rotate", 0f, 0f, typeof(TransformAutoRotate)).GetComponent<TransformAutoRotate>();
			animator = Animator(frames);
			follow = Make("Follow", 5f, 0f, typeof(FollowMovement)).GetComponent<FollowMovement>();
			follow.target = Make("Target", 0f, 0f).transform;
			follow.distanceOffset = 1f;
			SetParticleSimulationCamSpace space = Make("Particles", 0f, 0f, typeof(SetParticleSimulationCamSpace)).GetComponent<SetParticleSimulationCamSpace>();
			particle = Prefabs.Particle(space.transform, "Dust");
			space.listParticle = new[] { particle };
			environment = Make("Environment", 0f, 0f, typeof(RandomEvironmentEfx)).GetComponent<RandomEvironmentEfx>();
			environment.arrEfxEnvironment = new[] { Make("Rain", 0f, 0f), Make("Fog", 0f, 0f), Make("Leaves", 0f, 0f) };
		});
		Assert.Same(frames[0], animator.GetComponent<SpriteRenderer>().sprite);
		Play("wait 0.5");
		Assert.True(pingPong.transform.position.x > 0.3f);
		// 335 is -25 degrees wrapped into 0-360, which is 0.5 s of turning at -50 degrees a
		// second.
		Assert.Equal(new Vector3(0f, 0f, 335f), rotate.transform.localEulerAngles);
		// Starting at x 5 with an offset of 1 from a target at the origin, it ends at x 1, one
		// unit short of the target.
		Assert.Equal(new Vector3(1f, 0f, 0f), follow.transform.position);
		Assert.Equal(ParticleSystemSimulationSpace.Custom, particle.main.simulationSpace);
		Assert.Same(Camera.main.transform.parent, particle.main.customSimulationSpace);
		Assert.True(animator.isPlaying);
		Assert.NotSame(frames[0], animator.GetComponent<SpriteRenderer>().sprite);

		follow.target.position = new Vector3(0f, -4f, 0f);
		Play("wait 1.5");
		Assert.InRange(pingPong.transform.position.x, -0.1f, 0.1f);
		Assert.Equal(1f, Vector3.Distance(follow.transform.position, follow.target.position), 3);

		// Over 60 broadcasts that alternate GameRestart and ComeOutPortal, at most one effect may
		// be active after any broadcast. Each of the three must also appear at least once.
		var shown = new int[3];
		for (int i = 0; i < 60; i++)
		{
			MessageManager.Broadcast(MessageName.GameStateChange, i % 2 == 0 ? GameState.GameRestart : GameState.ComeOutPortal);
			int active = 0;
			for (int e = 0; e < 3; e++)
			{
				if (!environment.arrEfxEnvironment[e].activeSelf) continue;
				active++;
				shown[e]++;
			}
			Assert.InRange(active, 0, 1);
		}
		Assert.DoesNotContain(0, shown);
	}

	[Fact]
	public void AnimatorSwitchShowsTheNewAnimationsFirstFrame()
	{
		SpriteAnimator animator = null;
		Sprite[] frames = { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() };
		Build(() => animator = Animator(frames));
		// Advances at most 100 frames until the run loop is on frame 1, so the switch below
		// happens mid-loop.
		for (int i = 0; i < 100 && animator.currentFrame != 1; i++) Engine.Frame();
		animator.Play("hit", 0, true);
		SpriteRenderer renderer = animator.GetComponent<SpriteRenderer>();
		// The hit's first sprite, frames[3], shows at once without waiting a frame, and the true
		// third argument leaves the renderer flipped.
		Assert.Same(frames[3], renderer.sprite);
		Assert.True(renderer.flipX);
		Play("wait 1");
		Assert.False(animator.isPlaying);
		Assert.True(animator.IsPlaying("hit"));

		// Started at frame 1: "run" goes 1, 2, 0 and loops; "hit" goes 4, 3 and stops.
		Assert.Equal(new[] { 1, 2, 0, 1, 2, 0, 1 }, Frames(animator, frames, "run", 7));
		// Five changes are asked for but only three come, so Frames runs its full 200 frames and
		// shows that the stopped hit stays put.
		Assert.Equal(new[] { 4, 3, 4 }, Frames(animator, frames, "hit", 5));
		Assert.False(animator.isPlaying);
	}

	// The frames (indexes into 'frames') shown after ForcePlay(name, 1), one entry a change, until 'count' changes or 200 frames.
	static int[] Frames(SpriteAnimator animator, Sprite[] frames, string name, int count)
	{
		animator.ForcePlay(animator.GetAnimation(name), 1);
		SpriteRenderer renderer = animator.GetComponent<SpriteRenderer>();
		var shown = new System.Collections.Generic.List<int> { Array.IndexOf(frames, renderer.sprite) };
		for (int i = 0; i < 200 && shown.Count < count; i++)
		{
			Engine.Frame();
			int index = Array.IndexOf(frames, renderer.sprite);
			if (index != shown[shown.Count - 1]) shown.Add(index);
		}
		return shown.ToArray();
	}

	[Fact]
	public void SoundsPlayAsTheSettingsAllow()
	{
		SoundPlay sound = null;
		PlayerSound player = null;
		BossSound boss = null;
		string log = Capture(() => Build(() =>
		{
			sound = Prefabs.Sound<SoundPlay>(Make("Sound", 0f, 0f), "click");
			Prefabs.Sound<MusicPlay>(Make("Music", 0f, 0f), "music");
			GameObject trigger = Make("Trigger", 0f, 0f);
			Prefabs.Box(trigger, 1f, 1f, 0f, 0f, true);
			Prefabs.Sound<SoundPlayOnTrigger>(trigger, "ding");
			GameObject mover = Make("Mover", 0f, 0f);
			Prefabs.Body(mover, 0f);
			Prefabs.Box(mover, 1f, 1f, 0f, 0f, false);
			player = Prefabs.Sound<PlayerSound>(Make("Player", 0f, 0f), "player_die", "player_run_stop", "player_hurt", "player_jump", "player_grounding", "item_collect", "coin_collect", "player_run");
			player.clipBaseAttack = Prefabs.Clips("slash");
			boss = Prefabs.Sound<BossSound>(Make("Boss", 0f, 0f), "boss_hurt", "boss_mele", "boss_ready");
			boss.listClipSkillAttack = Prefabs.Clips("laser");
		}));
		Assert.Contains("[sound] music (loop)", log);
		log = Capture(() =>
		{
			Play("wait 0.1");
			player.PlayerRun();
			player.PlayerHurt();
			player.PlayBaseAttackSound();
			boss.HurtSound();
			boss.SkillSound(0, true);
		});
		foreach (string played in new[] { "ding", "player_run (loop)", "player_hurt", "slash", "boss_hurt", "laser (loop)" })
		{
			// Appending NewLine makes each name match a whole log line rather than the start of a
			// longer one.
			Assert.Contains("[sound] " + played + Environment.NewLine, log);
		}
		// AudioController's settings are static and outlive this test, so finally restores them
		// even when an assertion fails.
		try
		{
			// At volume 0 the one-shot boss_hurt is silent but the looping laser still plays. With
			// audio disabled every call logs nothing, the run loop included.
			AudioController.soundEfxVolume = 0f;
			log = Capture(() => { boss.HurtSound(); boss.SkillSound(0, true); });
			Assert.DoesNotContain("boss_hurt", log);
			Assert.Contains("[sound] laser (loop)", log);
			AudioController.isAudioEnable = false;
			AudioController.soundEfxVolume = 1f;
			Assert.DoesNotContain("[sound]", Capture(() => { sound.PlayOneShot(0); sound.Play(0); player.PlayerRun(); }));
			AudioController.isAudioEnable = true;
			sound.gameObject.SetActive(false);
			Assert.DoesNotContain("[sound]", Capture(() => sound.Play(0)));
		}
		finally
		{
			AudioController.soundEfxVolume = 1f;
			AudioController.isAudioEnable = true;
		}
	}

	[Fact]
	public void SparePartsWorkFromTheirEntry()
	{
		ZeusSkill1 zeus = null;
		EdgerSkill3 flash = null;
		PoolGameObjectManager pool = null;
		GameObject platform = null;
		Build(() =>
		{
			foreach (Vector2 at in new[] { new Vector2(2f, 0f), new Vector2(3f, 1f) })
			{
				GameObject enemy = Make("Enemy", at.x, at.y);
				enemy.layer = Prefabs.EnemyLayer;
				Prefabs.Box(enemy, 1f, 1f, 0f, 0f, true);
			}
			zeus = Make("Zeus", 0f, 0f, typeof(LightningBoltScript), typeof(ZeusSkill1)).GetComponent<ZeusSkill1>();
			zeus.lightninngBolt = zeus.GetComponent<LightningBoltScript>();
			zeus.targetLayer = 1 << Prefabs.EnemyLayer;
			flash = Make("Flash", -3f, -2f, typeof(EdgerSkill3)).GetComponent<EdgerSkill3>();
			flash.m_rigidBody2D = Prefabs.Body(flash.gameObject, 0f);
			flash.targetLayer = 1 << Prefabs.EnemyLayer;
			pool = Pool(PoolName.PoolEnemy, Prefabs.Pooling(PoolKey.EnemyProjectile, Engine.NewPrefab("Enemy"), 1));
			platform = Make("Platform", 10f, 0f, typeof(SpawnEnemyOnPlatform));
			SpawnEnemyOnPlatform spawner = platform.GetComponent<SpawnEnemyOnPlatform>();
			spawner.poolEnemy = PoolName.PoolEnemy;
			spawner.listEnemySpawnPos = new[] { new Vector3(1f, 0f, 0f), new Vector3(2f, 0f, 0f) };
		});
		LightningBoltScript bolt = zeus.lightninngBolt;
		// The chain may reach 3 but only two enemies exist, so 0.3 s after Attack the bolt holds
		// two targets. By 0.9 s the chain has ended, the targets are cleared and autoGen is off.
		zeus.maxLightningChain = 3;
		zeus.Attack();
		Assert.Equal(ZeusSkill1.LightningState.Chaining, zeus.currentState);
		Assert.True(bolt.autoGen);
		Play("wait 0.3");
		Assert.Equal(2, bolt.targets.Count);
		Play("wait 0.6");
		Assert.Equal(ZeusSkill1.LightningState.None, zeus.currentState);
		Assert.Empty(bolt.targets);
		Assert.False(bolt.autoGen);

		// Setting isActiveSkill starts a flash from (-3, -2). Within 0.05 s it attacks moving
		// right, and after 1.5 s it has finished at x 0 on its starting height.
		flash.flashCount = 1;
		flash.skillWaitTime = 3f;
		flash.isActiveSkill = true;
		Play("wait 0.05");
		Assert.Equal(EdgerSkill3.FlashState.Attack, flash.currentState);
		Assert.True(flash.m_rigidBody2D.velocity.x > 0f);
		Play("wait 1.5");
		Assert.False(flash.isActiveSkill);
		Assert.Equal(new Vector3(0f, -2f, 0f), flash.transform.position);
		// Out of time on the frame that finds a target: it goes back without another flash.
		flash.skillWaitTime = 0f;
		flash.isActiveSkill = true;
		Play("wait 0.05");
		Assert.Equal(EdgerSkill3.FlashState.Despawn, flash.currentState);

		MessageManager.Broadcast<GameObject, PoolKey, int>(MessageName.SpawnEnemy, zeus.gameObject, PoolKey.EnemyProjectile, 2);
		// A sender other than the platform spawns nothing. Sent with the platform at x 10, the
		// first enemy appears at its first offset: (10, 0) + (1, 0) = (11, 0). Two are asked for
		// from a pool that preloads one, leaving one or two children.
		Assert.False(pool.transform.GetChild(0).gameObject.activeSelf);
		MessageManager.Broadcast<GameObject, PoolKey, int>(MessageName.SpawnEnemy, platform, PoolKey.EnemyProjectile, 2);
		Transform first = pool.transform.GetChild(0);
		Assert.True(first.gameObject.activeSelf);
		Assert.Equal(new Vector3(11f, 0f, 0f), first.position);
		Assert.InRange(pool.transform.childCount, 1, 2);
	}
}
