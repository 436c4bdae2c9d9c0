using System.Collections.Generic;
using UnityEngine;

namespace CustomPool
{
    /// <summary>
    /// Pools components of type T by deactivating their objects under the spawn parent.
    /// </summary>
    public class MonoBehaviourPooling<T> where T : Component
    {
        private T m_prefab;
        private List<T> _listObjects;
        private bool autoInstance;
        private Transform m_spawnParent;

        /// <summary>
        /// Counts only idle objects waiting in the pool, not those handed out.
        /// </summary>
        public int Count
        {
            get
            {
                return _listObjects.Count;
            }
        }

        public List<T> listObjects { get { return _listObjects; } }

        public void Init(T prefab, int preloadAmount, bool autoInstance, Transform spawnParent)
        {
            m_prefab = prefab;
            this.autoInstance = autoInstance;
            m_spawnParent = spawnParent;
            _listObjects = new List<T>();
            for (int i = 0; i < preloadAmount; i++)
            {
                T obj = Object.Instantiate(m_prefab, m_spawnParent);
                obj.gameObject.SetActive(false);
                _listObjects.Add(obj);
            }
        }

        public T Spawn(bool isActive = true)
        {
            T obj = null;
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
            return obj;
        }

        public void Despawn(T obj)
        {
            obj.gameObject.SetActive(false);
            // An object already back in the pool is not listed twice.
            if (!_listObjects.Contains(obj)) _listObjects.Add(obj);
        }
    }
}
