using System.Collections.Generic;
using UnityEngine;

namespace CustomPool
{
    /// <summary>
    /// Objects are pooled by deactivating them under the spawn parent.
    /// </summary>
    [System.Serializable]
    public class GameObjectPooling
    {
        public PoolKey poolKey;
        public Transform m_prefab;
        private List<Transform> _listObjects;
        public bool autoInstance = true;
        public int preloadAmount = 1;
        private Transform m_spawnParent;

        public void Init(Transform spawnParent = null)
        {
            m_spawnParent = spawnParent;
            _listObjects = new List<Transform>();
            for (int i = 0; i < preloadAmount; i++)
            {
                Transform obj = Object.Instantiate(m_prefab, m_spawnParent);
                obj.gameObject.SetActive(false);
                _listObjects.Add(obj);
            }
        }

        public Transform Spawn(bool isActive = true)
        {
            Transform obj = null;
            if (_listObjects.Count > 0)
            {
                // Takes the last entry, so the most recently returned object is reused first.
                obj = _listObjects[_listObjects.Count - 1];
                _listObjects.RemoveAt(_listObjects.Count - 1);
                obj.gameObject.SetActive(isActive);
            }
            else if (autoInstance)
            {
                obj = Object.Instantiate(m_prefab, m_spawnParent);
                obj.gameObject.SetActive(isActive);
            }
            // Null when the pool is empty and autoInstance is false.
            return obj;
        }

        public void Despawn(Transform t)
        {
            t.gameObject.SetActive(false);
            // An object already back in the pool is not listed twice.
            if (!_listObjects.Contains(t)) _listObjects.Add(t);
        }
    }
}
