using System.Collections.Generic;

namespace CustomPool
{
    /// <summary>
    /// Finds a pool by the name it registered under.
    /// </summary>
    public static class PoolManager
    {
        private static Dictionary<PoolName, PoolGameObjectManager> dicPools = new Dictionary<PoolName, PoolGameObjectManager>();

        public static void AddPool(PoolName poolName, PoolGameObjectManager pool)
        {
            // A later pool under the same name replaces the earlier one.
            dicPools[poolName] = pool;
        }

        public static void RemovePool(PoolName poolName)
        {
            dicPools.Remove(poolName);
        }

        public static PoolGameObjectManager GetPool(PoolName poolName)
        {
            // An unregistered name throws KeyNotFoundException.
            return dicPools[poolName];
        }
    }
}
