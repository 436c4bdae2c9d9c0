/*
 * Holds keyed GameObject pools under one scene object and registers itself with PoolManager by
 * poolName. Awake builds the key lookup and subscribes to the despawn message, and OnDestroy
 * undoes both. Spawn sets position and scale before the active state, and despawn messages reach
 * only the pool that parents the object.
 */
using System.Collections.Generic;
using CustomMessage;
using UnityEngine;

namespace CustomPool
{
    public class PoolGameObjectManager : MonoBehaviour
    {
        public PoolName poolName;
        public List<GameObjectPooling> listGameObjectPooling = new List<GameObjectPooling>();
        private Dictionary<int, GameObjectPooling> dicGameObjectPool = new Dictionary<int, GameObjectPooling>();

        void Awake()
        {
            PoolManager.AddPool(poolName, this);
            MessageManager.AddListener<PoolKey, Transform>(MessageName.PoolGameObjectDespawn, OnPoolGameObjectDespawn);
            for (int i = 0; i < listGameObjectPooling.Count; i++)
            {
                listGameObjectPooling[i].Init(transform);
                // Each poolKey may appear only once in the list, because Dictionary.Add throws on
                // a repeated key.
                dicGameObjectPool.Add((int)listGameObjectPooling[i].poolKey, listGameObjectPooling[i]);
            }
        }

        void OnDestroy()
        {
            PoolManager.RemovePool(poolName);
            MessageManager.RemoveListener<PoolKey, Transform>(MessageName.PoolGameObjectDespawn, OnPoolGameObjectDespawn);
        }

        // Objects culled by message come back to the pool that holds them.
        void OnPoolGameObjectDespawn(PoolKey poolKey, Transform t)
        {
            // Every manager hears the same broadcast, so the parent check stops a pool from taking
            // an object that another manager spawned.
            if (dicGameObjectPool.ContainsKey((int)poolKey) && t.parent == transform) Despawn(poolKey, t);
        }

        public Transform Spawn(PoolKey poolKey, Vector3 pos, Vector3 scaleSize, bool isActive = true)
        {
            // An unknown key throws KeyNotFoundException. Position and scale are set before
            // SetActive, so the object shows up already placed.
            Transform t = dicGameObjectPool[(int)poolKey].Spawn(false);
            t.localScale = scaleSize;
            t.position = pos;
            t.gameObject.SetActive(isActive);
            return t;
        }

        public Transform Spawn(PoolKey poolKey, Vector3 pos, bool isActive = true)
        {
            Transform t = dicGameObjectPool[(int)poolKey].Spawn(false);
            t.position = pos;
            t.gameObject.SetActive(isActive);
            return t;
        }

        public void Despawn(PoolKey poolKey, Transform t)
        {
            dicGameObjectPool[(int)poolKey].Despawn(t);
        }
    }
}
