// Host part (plays Unity's role, not the game's code): the four boss prefabs (order 0 Slender, 1 Medusa, 2 HorseMan,
// 3 Lilith) that each zone's LevelManager instantiates, and the pooled parts they spawn (their death effects and shots)
// for the game scene's pools. A boss lives under the camera rig (Camera.main's parent), so its places below are
// rig-local; it stands with its transform at its feet, on layer 9 with its EnemyHealth.
using System.Collections.Generic;
using CustomPool;
using GameScripts;
using UnityEngine;
using UnityEngine.UI;

public static class Bosses
{
	// The bosses' hit boxes and shots sit on a layer no script tests (a layer-9 collider must carry EnemyHealth).
	const int EnemyAttackLayer = 12;

	// The ground top (world y = -3) seen from the camera rig (world y = 0).
	const float GroundLocalY = -3f;

	static GameObject[] _bosses;
	static Dictionary<PoolKey, Transform> _poolPrefabs;

	public static void Register()
	{
		_poolPrefabs = new Dictionary<PoolKey, Transform>();
		_poolPrefabs[PoolKey.Efx_Slender_Die] = DieEfx("EfxSlenderDie", PoolKey.Efx_Slender_Die);
		_poolPrefabs[PoolKey.Efx_Medusa_Die] = DieEfx("EfxMedusaDie", PoolKey.Efx_Medusa_Die);
		_poolPrefabs[PoolKey.Efx_HorseMan_Die] = DieEfx("EfxHorseManDie", PoolKey.Efx_HorseMan_Die);
		_poolPrefabs[PoolKey.SlenderBossSkill1] = Shot("SlenderBossSkill1", PoolKey.SlenderBossSkill1, BossSkillProjectile.MoveType.StraightTarget, 9f, 1).transform;
		BossSkillProjectile horseManShot = Shot("HorseManBossSkill1", PoolKey.HorseManBossSkill1, BossSkillProjectile.MoveType.Straight, 10f, 1);
		horseManShot.pingPongMove = true;
		horseManShot.pingPongSpeed = 3f;
		horseManShot.pingPongDuration = 0.5f;
		_poolPrefabs[PoolKey.HorseManBossSkill1] = horseManShot.transform;
		_poolPrefabs[PoolKey.LilithSkill1] = LilithOrb();
		BossSkillProjectile lilithHoming = Shot("LilithSkill2", PoolKey.LilithSkill2, BossSkillProjectile.MoveType.AutoTarget, 6f, 2);
		lilithHoming.anglePerSecond = 2f;
		_poolPrefabs[PoolKey.LilithSkill2] = lilithHoming.transform;

		_bosses = new[] { Slender(), Medusa(), HorseMan(), Lilith() };
	}

	/// <summary>The boss prefab of a zone: 0 Slender, 1 Medusa, 2 HorseMan, 3 Lilith.</summary>
	public static GameObject Get(int order)
	{
		return _bosses[order];
	}

	/// <summary>
	/// The inert prefab for a pool entry the bosses spawn from: Efx_Slender_Die, Efx_Medusa_Die, Efx_HorseMan_Die
	/// (PoolEfx), SlenderBossSkill1, HorseManBossSkill1, LilithSkill1, LilithSkill2 (PoolEnemy).
	/// </summary>
	public static Transform PoolPrefab(PoolKey key)
	{
		return _poolPrefabs[key];
	}

	#region Bosses

	static GameObject Slender()
	{
		BossSlender boss;
		GameObject root = Boss("BossSlender", 40, out boss);
		TypeA(boss);
		boss.damageObjectSpawnPoint = Prefabs.Child(root.transform, "DamageObjectSpawnPoint", -1f, 2f).transform;
		boss.skeletonAnimation.skeletonData.AddAnimation(boss.rangeAttackAnimationName, 1f, (boss.eventAttack, 0.5f));
		return root;
	}

	static GameObject Medusa()
	{
		BossMedusa boss;
		GameObject root = Boss("BossMedusa", 45, out boss);
		TypeA(boss);
		boss.offsetRangeAttackPosY = GroundLocalY;
		// The beams start at the eyes, one unit over the ground: they hit a hero that stays on the ground.
		boss.rangeAttackLazer1 = Prefabs.Child(root.transform, "Lazer1", -1f, 1f).AddComponent<LineRenderer>();
		boss.rangeAttackLazer2 = Prefabs.Child(root.transform, "Lazer2", -1f, 1.1f).AddComponent<LineRenderer>();
		boss.efxHitPlayer = Prefabs.Particle(root.transform, "EfxHitPlayer", 0.5f, true);
		// Half a point each half second: a hero that stays in the beam loses about one and a half.
		boss.rangeAttackDmg = 0.5f;
		boss.rangeAttackDelayDmg = 0.5f;
		boss.skeletonAnimation.skeletonData
			.AddAnimation(boss.readyRangeAttackAnimationName, 0.5f)
			.AddAnimation(boss.rangeAttackAnimationName, 0.5f);
		return root;
	}

	static GameObject HorseMan()
	{
		BossHorseMan boss;
		GameObject root = Boss("BossHorseMan", 50, out boss);
		TypeA(boss);
		boss.offsetRangeAttackPosY = GroundLocalY;
		boss.damageObjectSpawnPoint = Prefabs.Child(root.transform, "DamageObjectSpawnPoint", -1f, 1.5f).transform;
		boss.skeletonAnimation.skeletonData.AddAnimation(boss.rangeAttackAnimationName, 1f, (boss.eventAttack, 0.5f));
		return root;
	}

	static GameObject Lilith()
	{
		BossLilith boss;
		GameObject root = Boss("BossLilith", 60, out boss);
		// She floats a little over the ground.
		boss.rangeOffsetIdlePosY = new Vector2(GroundLocalY + 0.5f, GroundLocalY + 1f);
		boss.damageObjectSpawnPoint = Prefabs.Child(root.transform, "DamageObjectSpawnPoint", -1f, 2f).transform;
		// Camera-relative heights of her orbs: a low lane to jump over and a high lane to stay under.
		boss.listRangeOffsetXAttackSkill1 = new[] { new Vector2(-2.6f, -2.1f), new Vector2(-0.9f, -0.6f) };
		boss.skeletonAnimation.skeletonData
			.AddAnimation(boss.rangeAttackType1_1Name, 0.5f)
			.AddAnimation(boss.rangeAttackType1_2Name, 0.6f)
			.AddAnimation(boss.rangeAttackType1_3Name, 0.5f)
			.AddAnimation(boss.rangeAttackType2Name, 1f, (boss.eventAttack, 0.5f));
		return root;
	}

	#endregion

	#region Shared boss parts

	/// <summary>
	/// What every boss has: the layer-9 trigger body with EnemyHealth, sound, skeleton, health bar, blood, speeds
	/// and the rig-local spawn and idle places (about five units ahead of the hero, in reach of its base attack).
	/// </summary>
	static GameObject Boss<T>(string name, int health, out T boss) where T : BaseBoss
	{
		GameObject root = Engine.NewPrefab(name);
		root.layer = Prefabs.EnemyLayer;
		Prefabs.Box(root, 2f, 3f, 0f, 1.5f, true);
		BossSound sound = Prefabs.Sound<BossSound>(root, name + "_hurt", name + "_mele_attack", name + "_ready");
		sound.listClipSkillAttack = Prefabs.Clips(name + "_skill_1", name + "_skill_2");
		EnemyHealth enemyHealth = root.AddComponent<EnemyHealth>();

		boss = root.AddComponent<T>();
		Heroes.SetField(enemyHealth, "baseEnemy", boss);
		Heroes.SetField(enemyHealth, "health", health);
		Heroes.SetField(boss, "health", enemyHealth);
		boss.soundPlay = sound;
		boss.skeletonAnimation = Prefabs.Skeleton(Prefabs.Child(root.transform, "Skeleton", 0f, 0f));
		boss.efxBloodHurt = Prefabs.Particle(root.transform, "EfxBloodHurt");

		GameObject bar = Prefabs.Child(root.transform, "HealthBar", 0f, 3.5f);
		HealthBar healthBar = bar.AddComponent<HealthBar>();
		healthBar.imgHealthBar = Prefabs.Child(bar.transform, "imgHealthBar", 0f, 0f).AddComponent<Image>();
		boss.healthBar = healthBar;

		boss.moveSpeed = new BossSpeed { appear = 4f, forward = 10f, backward = 6f, gonnaDie = 3f };
		boss.rangeIdleTime = new Vector2(1f, 1.5f);
		boss.rangeWaitNextAttackTime = new Vector2(1.5f, 2.5f);
		boss.meleAttackOffsetX = 1.5f;
		boss.meleAttackOffsetY = 0f;
		boss.rangeOffsetIdlePosX = new Vector2(-9.5f, -8.5f);
		boss.rangeOffsetIdlePosY = new Vector2(GroundLocalY, GroundLocalY);
		boss.offsetSpawnPos = new Vector2(3f, GroundLocalY);

		boss.skeletonAnimation.skeletonData
			.AddAnimation(boss.appearAnimationName, 1.5f)
			.AddAnimation(boss.idleAnimationName, 1f)
			.AddAnimation(boss.hurtAnimationName, 0.3f)
			.AddAnimation(boss.gonnaDieAnimation, 1f)
			.AddAnimation(boss.dieAnimationName, 1.5f);
		return root;
	}

	/// <summary>The melee part of BossTypeA: the hit box in front of it, the soul efx and the melee animation.</summary>
	static void TypeA(BossTypeA boss)
	{
		GameObject root = boss.gameObject;
		boss.ptsSoulEscape = Prefabs.Particle(root.transform, "EfxSoulEscape", 1f, true);
		GameObject mele = Prefabs.Child(root.transform, "MeleAttackCollider", 0f, 0f);
		mele.layer = EnemyAttackLayer;
		Prefabs.Box(mele, 2.5f, 2f, -1.5f, 1f, true);
		SendTriggerDamageMessage hit = mele.AddComponent<SendTriggerDamageMessage>();
		hit.messageName = DamageMessageType.PlayerTakenDamage;
		hit.damage = 1;
		boss.gojMeleAttackCollider = mele;
		boss.skeletonAnimation.skeletonData.AddAnimation(boss.meleAttackAnimationName, 0.8f, (boss.eventAttack, 0.4f));
	}

	/// <summary>A pooled boss shot: flies by BossSkillProjectile, hurts the hero it passes, back to PoolEnemy off the left edge.</summary>
	static BossSkillProjectile Shot(string name, PoolKey key, BossSkillProjectile.MoveType moveType, float speed, int damage)
	{
		GameObject shot = Engine.NewPrefab(name);
		shot.layer = EnemyAttackLayer;
		Prefabs.Body(shot, 0f);
		Prefabs.Box(shot, 0.6f, 0.6f, 0f, 0f, true);
		shot.AddComponent<DestroyOnRestartGame>();
		SendTriggerDamageMessage hit = shot.AddComponent<SendTriggerDamageMessage>();
		hit.messageName = DamageMessageType.PlayerTakenDamage;
		hit.damage = damage;
		CullPoolGameObject cull = shot.AddComponent<CullPoolGameObject>();
		cull.cullType = CullGameObject.CullType.DespawnOnOutOfLeftScreen;
		cull.poolName = PoolName.PoolEnemy;
		cull.poolKey = key;
		BossSkillProjectile projectile = shot.AddComponent<BossSkillProjectile>();
		projectile.moveType = moveType;
		projectile.startSpeed = speed;
		return projectile;
	}

	/// <summary>Lilith's orb: hurts the hero, or, sent back by a reflector (layer 13), the boss.</summary>
	static Transform LilithOrb()
	{
		GameObject orb = Engine.NewPrefab("LilithSkill1");
		orb.layer = EnemyAttackLayer;
		Prefabs.Body(orb, 0f);
		Prefabs.Box(orb, 0.6f, 0.6f, 0f, 0f, true);
		orb.AddComponent<DestroyOnRestartGame>();
		BossLilithSkill1 skill = orb.AddComponent<BossLilithSkill1>();
		skill.moveType = BossSkillProjectile.MoveType.Straight;
		skill.startSpeed = 7f;
		skill.damage = 1;
		skill.poolName = PoolName.PoolEnemy;
		skill.poolKey = PoolKey.LilithSkill1;
		// It is spawned 1 to 2.5 units past the right edge, so it culls only further out than that.
		skill.cullOffsetX = 3f;
		return orb.transform;
	}

	static Transform DieEfx(string name, PoolKey key)
	{
		GameObject efx = Engine.NewPrefab(name);
		ParticleSystem particle = efx.AddComponent<ParticleSystem>();
		ParticleSystem.MainModule main = particle.main;
		main.duration = 2f;
		CullPoolGameObject cull = efx.AddComponent<CullPoolGameObject>();
		cull.cullType = CullGameObject.CullType.DespawnByTime;
		cull.delayDespawnTime = 2f;
		cull.poolName = PoolName.PoolEfx;
		cull.poolKey = key;
		return efx.transform;
	}

	#endregion
}
