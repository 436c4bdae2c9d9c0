/*
 * Spawns pooled items after a trigger. Once isTriggered is set and the initial delay runs out,
 * each frame calls Spawn, which waits out a per-item delay and then places a random key's item at
 * this x and a random height. When a finite count reaches zero, the trigger is cleared and
 * OnSpawnEnd runs once.
 */
using UnityEngine;
using CustomPool;

namespace GameScripts
{
    public class SpawnItemController : BaseSpawnController
    {
        public PoolName poolName;

        public PoolKey[] poolKeys = new PoolKey[1];
        public Vector2 rangePosSpawnY;

        Vector3 spawnPos = Vector3.zero;

        void Update()
        {
            if (!isTriggered)
            {
                return;
            }
            if (tmp_delayTriggerTime > 0)
            {
                tmp_delayTriggerTime -= Time.deltaTime;
            }
            else
            {
                Spawn();
            }
        }

        void Spawn()
        {
            if (!infiniteSpawn && tmp_objectNumber <= 0)
            {
                if (isTriggered)
                {
                    isTriggered = false;
                    OnSpawnEnd();
                }
                return;
            }
            if (tmp_delaySpawnTime > 0)
            {
                tmp_delaySpawnTime -= Time.deltaTime;
                return;
            }
            tmp_objectNumber--;
            // If the max is not above the min, the min is used as a fixed delay instead of a
            // random range.
            if (delaySpawnTimeMax <= delaySpawnTimeMin)
            {
                tmp_delaySpawnTime = delaySpawnTimeMin;
            }
            else
            {
                tmp_delaySpawnTime = Random.Range(delaySpawnTimeMin, delaySpawnTimeMax);
            }
            PoolKey key = poolKeys[Random.Range(0, poolKeys.Length)];
            spawnPos.Set(m_Transform.position.x, Random.Range(rangePosSpawnY.x, rangePosSpawnY.y), m_Transform.position.z);
            PoolManager.GetPool(poolName).Spawn(key,spawnPos, true);
        }
    }
}
