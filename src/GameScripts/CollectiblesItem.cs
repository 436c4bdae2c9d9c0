/*
 * A pickup reacts when a collider on the layer with mask bit 1024 enters it. It reports its
 * itemType to that object's BaseItemCollect, optionally spawns a collect effect, and then leaves
 * play. Pooled items go back to their pool, while group items are only deactivated so their group
 * can restore them.
 */
using UnityEngine;

using CustomMessage;
using CustomPool;

namespace GameScripts
{
    public class CollectiblesItem : MonoBehaviour
    {
        public CollectiblesItemType itemType;
        [Header("On Group set it None")]
        public PoolName poolName;
        [Header("On Group set it None")]
        public PoolKey poolKey;
        public PoolKey collectEfxKey;
        public bool resetLocalPositionOnAwake;
        /// <summary>
        /// The local position captured in Awake is reapplied on each enable when
        /// resetLocalPositionOnAwake is set.
        /// </summary>
        private Vector3 originLocalPos;

        private Transform m_Transform;

        private void Awake()
        {
            originLocalPos = transform.localPosition;
            m_Transform = transform;
        }

        private void OnEnable() {
            // Items without a parent are skipped, so only items with a parent snap back to their
            // recorded spot.
            if (resetLocalPositionOnAwake && m_Transform.parent != null) {
                m_Transform.localPosition = originLocalPos;
            }        
        }

        void OnTriggerEnter2D(Collider2D other) 
        {
            // 1024 is bit 10, so only layer 10 passes.
            if ((1 << other.gameObject.layer & 1024) != 1024)
            {
                return;
            }

            other.GetComponent<BaseItemCollect>().CollectItem(itemType);
            if (collectEfxKey != PoolKey.None)
            {
                PoolManager.GetPool(PoolName.PoolEfx).Spawn(collectEfxKey, m_Transform.position + Vector3.right, true);
            }
            
            // A poolKey of None marks an item inside a group. It is only hidden, so GroupCoinItem can
            // turn it on again.
            if (poolKey == PoolKey.None)
            {
                gameObject.SetActive(false);
            }
            else {
                PoolManager.GetPool(poolName).Despawn(poolKey, m_Transform);
            }

        }
    }

}
