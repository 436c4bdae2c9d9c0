// Host part (plays Unity's role, not the game's code): the prefabs that the game's scripts load or spawn. The
// heroes (Resources "Players/Player_N") and the bosses come from Heroes.Register and Bosses.Register; this file
// builds the pooled prefabs (effects, items, soul box, coin groups, projectiles) and the shared builder helpers.
using System;
using System.Collections.Generic;
using UnityEngine;
using CustomPool;
using GameScripts;
using Spine.Unity;

public static class Prefabs
{
	// Layers: solid ground and ledges 8 (the heroes' groundLayerMask), enemies 9.
	public const int GroundLayer = 8, EnemyLayer = 9, PlayerLayer = 10, PortalLayer = 14, SoulBoxLayer = 16;

	// The pooled prefabs by key and the pool that holds them; rebuilt by RegisterAll after each Engine.Reset.
	public static readonly Dictionary<PoolKey, GameObject> pooled = new Dictionary<PoolKey, GameObject>();
	public static readonly Dictionary<PoolKey, PoolName> poolOf = new Dictionary<PoolKey, PoolName>();

	public static void RegisterAll()
	{
		pooled.Clear();
		poolOf.Clear();
		// Project settings: portals meet only the hero's layer.
		for (int layer = 0; layer < 32; layer++)
		{
			Physics2D.IgnoreLayerCollision(PortalLayer, layer, layer != PlayerLayer);
			Physics2D.IgnoreLayerCollision(SoulBoxLayer, layer, layer != PlayerLayer);
		}
		Heroes.Register();
		Bosses.Register();

		Effect(PoolName.PoolAllScene, PoolKey.Efx_Player_DoubleJump);
		Effect(PoolName.PoolAllScene, PoolKey.Efx_Player_ColGround);
		Effect(PoolName.PoolEfx, PoolKey.Efx_CollectItem);
		SoulFly();
		SoulBox();
		PooledCoinGroup();
		Item(PoolKey.HealthItem, CollectiblesItemType.HealthItem);
		Item(PoolKey.MagnetItem, CollectiblesItemType.MagnetItem);
		Item(PoolKey.ShieldItem, CollectiblesItemType.ShieldItem);
		EnemyProjectile(PoolKey.EnemyProjectile, false);
		EnemyProjectile(PoolKey.EnemyProjectileAimed, true);
		// The bosses' death effects and shots (Bosses.PoolPrefab).
		Boss(PoolName.PoolEfx, PoolKey.Efx_Slender_Die);
		Boss(PoolName.PoolEfx, PoolKey.Efx_Medusa_Die);
		Boss(PoolName.PoolEfx, PoolKey.Efx_HorseMan_Die);
		Boss(PoolName.PoolEnemy, PoolKey.SlenderBossSkill1);
		Boss(PoolName.PoolEnemy, PoolKey.HorseManBossSkill1);
		Boss(PoolName.PoolEnemy, PoolKey.LilithSkill1);
		Boss(PoolName.PoolEnemy, PoolKey.LilithSkill2);
	}

	#region Shared builders (public for the other host files)
	// A child (inert when parent is a prefab object) at a local position.
	public static GameObject Child(Transform parent, string name, float x, float y, params Type[] components)
	{
		GameObject go = Host.Make(name, parent, components);
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	public static BoxCollider2D Box(GameObject go, float width, float height, float offsetX, float offsetY, bool trigger)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.offset = new Vector2(offsetX, offsetY);
		box.isTrigger = trigger;
		return box;
	}

	public static CircleCollider2D Circle(GameObject go, float radius, bool trigger)
	{
		CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
		circle.radius = radius;
		circle.isTrigger = trigger;
		return circle;
	}

	public static Rigidbody2D Body(GameObject go, float gravityScale)
	{
		Rigidbody2D body = go.GetComponent<Rigidbody2D>();
		if (body == null) body = go.AddComponent<Rigidbody2D>();
		body.gravityScale = gravityScale;
		return body;
	}

	// Blank art: one clip per name (the name is what the sound log prints).
	public static AudioClip[] Clips(params string[] names)
	{
		AudioClip[] clips = new AudioClip[names.Length];
		for (int i = 0; i < names.Length; i++) clips[i] = new AudioClip { name = names[i] };
		return clips;
	}

	// A SoundPlay (or subclass) with its AudioSource and clips.
	public static T Sound<T>(GameObject go, params string[] clips) where T : SoundPlay
	{
		if (go.GetComponent<AudioSource>() == null) go.AddComponent<AudioSource>();
		T sound = go.AddComponent<T>();
		sound.listAudio = Clips(clips);
		return sound;
	}

	public static ParticleSystem Particle(Transform parent, string name, float duration = 1f, bool loop = false)
	{
		ParticleSystem particle = Child(parent, name, 0f, 0f, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		ParticleSystem.MainModule main = particle.main;
		main.duration = duration;
		main.loop = loop;
		return particle;
	}

	public static SpriteRenderer Sprite(GameObject go)
	{
		SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
		renderer.sprite = new Sprite { name = go.name };
		return renderer;
	}

	// The skeleton's animation data is then given with skeletonData.AddAnimation(name, seconds, events...).
	public static SkeletonAnimation Skeleton(GameObject go)
	{
		return go.AddComponent<SkeletonAnimation>();
	}

	public static GameObjectPooling Pooling(PoolKey key, GameObject prefab, int preload)
	{
		return new GameObjectPooling { poolKey = key, m_prefab = prefab.transform, preloadAmount = preload, autoInstance = true };
	}

	// Sends a pooled object back to its pool when its time is up or when it leaves the screen on the left.
	public static CullPoolGameObject Cull(GameObject go, PoolName poolName, PoolKey key, float despawnTime)
	{
		CullPoolGameObject cull = go.AddComponent<CullPoolGameObject>();
		cull.poolName = poolName;
		cull.poolKey = key;
		cull.cullOffsetX = 2f;
		cull.delayDespawnTime = despawnTime;
		cull.cullType = despawnTime > 0f ? CullGameObject.CullType.DespawnByTime : CullGameObject.CullType.DespawnOnOutOfLeftScreen;
		return cull;
	}

	// A coin inside a group or a layout: hidden on pick-up (poolKey None), pulled by the magnet.
	public static GameObject Coin(Transform parent, float x, float y)
	{
		GameObject coin = Child(parent, "Coin", x, y);
		Sprite(coin);
		Circle(coin, 0.3f, true);
		Body(coin, 0f);
		coin.AddComponent<MagnetFollow>();
		CollectiblesItem item = coin.AddComponent<CollectiblesItem>();
		item.itemType = CollectiblesItemType.CoinItem;
		item.poolName = PoolName.None;
		item.poolKey = PoolKey.None;
		item.collectEfxKey = PoolKey.None;
		item.resetLocalPositionOnAwake = true;
		return coin;
	}

	// A row of coins from (x, y), one every `step` units, under parent; the list of them.
	public static GameObject[] CoinRow(Transform parent, float x, float y, int count, float step, float arc = 0f)
	{
		GameObject[] coins = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			float t = count > 1 ? (float)i / (count - 1) : 0f;
			coins[i] = Coin(parent, x + i * step, y + arc * 4f * t * (1f - t));
		}
		return coins;
	}

	// A GroupCoinItem on go with three layouts of coins (a row, an arc, a high row); each activation shows one.
	public static GroupCoinItem CoinGroup(GameObject go)
	{
		GroupCoinItem group = go.AddComponent<GroupCoinItem>();
		group.listParent = new GameObject[3];
		group.listGroupCoin = new GroupCoinItem.GroupCoin[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject layout = Child(go.transform, "Layout" + i, 0f, 0f);
			group.listParent[i] = layout;
			group.listGroupCoin[i].listCoin = i == 0 ? CoinRow(layout.transform, 0f, 0.5f, 6, 0.8f)
				: i == 1 ? CoinRow(layout.transform, 0f, 0.5f, 7, 0.8f, 2f)
				: CoinRow(layout.transform, 0f, 1.5f, 5, 0.8f);
		}
		return group;
	}
	#endregion

	#region Pooled prefabs
	static GameObject NewPooled(PoolName poolName, PoolKey key)
	{
		GameObject prefab = Engine.NewPrefab(key.ToString());
		pooled[key] = prefab;
		poolOf[key] = poolName;
		return prefab;
	}

	static void Effect(PoolName poolName, PoolKey key)
	{
		GameObject prefab = NewPooled(poolName, key);
		ParticleSystem particle = prefab.AddComponent<ParticleSystem>();
		ParticleSystem.MainModule main = particle.main;
		main.duration = 1f;
		Cull(prefab, poolName, key, 1f);
	}

	static void SoulFly()
	{
		GameObject prefab = NewPooled(PoolName.PoolEfx, PoolKey.Efx_SoulHealthFly);
		Sprite(prefab);
		prefab.AddComponent<SoulMove>();
	}

	static void SoulBox()
	{
		GameObject prefab = NewPooled(PoolName.PoolItem, PoolKey.SoulBox);
		prefab.layer = SoulBoxLayer;
		GameObject box = Child(prefab.transform, "gojSoulBox", 0f, 0.5f);
		Sprite(box);
		SoulBox soulBox = prefab.AddComponent<SoulBox>();
		soulBox.gojSoulBox = box;
		soulBox.particle = Particle(prefab.transform, "particle");
		soulBox.spawnSoulPos = Child(prefab.transform, "spawnSoulPos", 0f, 1f).transform;
		Box(prefab, 1f, 1f, 0f, 0.5f, true);
		Cull(prefab, PoolName.PoolItem, PoolKey.SoulBox, 0f);
	}

	// LevelManager spawns a coin group at a random height.
	static void PooledCoinGroup()
	{
		GameObject prefab = NewPooled(PoolName.PoolItem, PoolKey.CoinGroup);
		CoinGroup(prefab);
		Cull(prefab, PoolName.PoolItem, PoolKey.CoinGroup, 0f);
	}

	static void Item(PoolKey key, CollectiblesItemType type)
	{
		GameObject prefab = NewPooled(PoolName.PoolItem, key);
		Sprite(prefab);
		Circle(prefab, 0.5f, true);
		CollectiblesItem item = prefab.AddComponent<CollectiblesItem>();
		item.itemType = type;
		item.poolName = PoolName.PoolItem;
		item.poolKey = key;
		item.collectEfxKey = PoolKey.Efx_CollectItem;
		Cull(prefab, PoolName.PoolItem, key, 0f);
	}

	// A ranged enemy's shot: straight to the left, or aimed at the hero.
	static void EnemyProjectile(PoolKey key, bool aimed)
	{
		GameObject prefab = NewPooled(PoolName.PoolEnemy, key);
		Sprite(prefab);
		Body(prefab, 0f);
		Circle(prefab, 0.25f, true);
		if (aimed) prefab.AddComponent<ProjectileSpeedAutoTargetPlayer>().speed = 7f;
		else prefab.AddComponent<ProjectileSpeed>().velocity = new Vector2(-7f, 0f);
		SendTriggerDamageMessage damage = prefab.AddComponent<SendTriggerDamageMessage>();
		damage.messageName = DamageMessageType.PlayerTakenDamage;
		damage.damage = 1;
		Cull(prefab, PoolName.PoolEnemy, key, 3f);
	}

	static void Boss(PoolName poolName, PoolKey key)
	{
		pooled[key] = Bosses.PoolPrefab(key).gameObject;
		poolOf[key] = poolName;
	}
	#endregion
}
