/*
 * Listens for the SpawnEnemy message and, when it names this object, spawns a random number of
 * enemies of the given type from a pool at fixed offsets from this position.
 */
using UnityEngine;
using CustomPool;
using CustomMessage;

namespace GameScripts
{
    public class SpawnEnemyOnPlatform : MonoBehaviour
    {
        public PoolName poolEnemy;
        public Vector3[] listEnemySpawnPos;
        Transform m_Transform;
        private void Awake()
        {
            m_Transform = transform;
            MessageManager.AddListener<GameObject, PoolKey, int>(MessageName.SpawnEnemy, SpawnEnemy);
        }

        private void OnDestroy()
        {
            MessageManager.RemoveListener<GameObject, PoolKey, int>(MessageName.SpawnEnemy, SpawnEnemy);
        }

        void SpawnEnemy(GameObject receiver, PoolKey enemyType, int maxEnemyCanSpawn)
        {
            if(gameObject != receiver) {
                return;
            }
            // The count is capped by the available positions, then drawn from 1 up to it
            // inclusive; e.g. max 5 with 3 positions spawns 1 to 3, filling offsets in order.
            int numberEnemy = maxEnemyCanSpawn <= listEnemySpawnPos.Length ? maxEnemyCanSpawn : listEnemySpawnPos.Length ;
            numberEnemy = Random.Range(1, numberEnemy + 1);
            for (int i = 0;i < numberEnemy;i++) {
                PoolManager.GetPool(poolEnemy).Spawn(enemyType, m_Transform.position + listEnemySpawnPos[i], true);
            }
        }
    }
}
