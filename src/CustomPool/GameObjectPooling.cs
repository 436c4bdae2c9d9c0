using UnityEngine;

namespace CustomPool
{
    /// <summary>
    /// The pool of one key: objects are pooled by deactivating them under the spawn parent.
    /// </summary>
    [System.Serializable]
    public class GameObjectPooling
    {
        public PoolKey poolKey;
        public Transform m_prefab;
        public bool autoInstance = true;
        public int preloadAmount = 1;
        private MonoBehaviourPooling<Transform> _pool = new MonoBehaviourPooling<Transform>();

        public void Init(Transform spawnParent = null)
        {
            _pool.Init(m_prefab, preloadAmount, autoInstance, spawnParent);
        }

        // Null when the pool is empty and autoInstance is false.
        public Transform Spawn(bool isActive = true)
        {
            return _pool.Spawn(isActive);
        }

        public void Despawn(Transform t)
        {
            _pool.Despawn(t);
        }
    }
}
