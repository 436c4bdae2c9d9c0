/*
 * Each time the object is re-enabled, this spawns one random item from listItemSpawn at the
 * object's position through the item pool. It despawns that item again when the object is
 * disabled.
 */
using UnityEngine;

namespace GameScripts
{
    public class SpawnItemPooling : MonoBehaviour
    {
        public bool isCanSpawn;
        public CustomPool.PoolKey[] listItemSpawn;

        private CustomPool.PoolKey _currentItemKey;
        private Transform _currentItemTransform;
        private Transform m_Transform;
        private bool isInit;
        private void Awake()
        {
            m_Transform = transform;
        }

        private void OnEnable()
        {
            // The first OnEnable only marks initialization. Start then spawns for that first
            // enable only when isCanSpawn is set.
            if (!isInit)
            {
                isInit = true;
                return;
            }
            _currentItemKey = listItemSpawn[Random.Range(0, listItemSpawn.Length)];
            _currentItemTransform = CustomPool.PoolManager.GetPool(CustomPool.PoolName.PoolItem).Spawn(_currentItemKey, m_Transform.position, true);
        }

        private void Start()
        {
            if (isCanSpawn)
                OnEnable();
        }

        private void OnDisable()
        {
            // Nothing is despawned if no item was ever spawned.
            if (_currentItemTransform == null)
                return;
            CustomPool.PoolManager.GetPool(CustomPool.PoolName.PoolItem).Despawn(_currentItemKey, _currentItemTransform);
        }
    }
}
