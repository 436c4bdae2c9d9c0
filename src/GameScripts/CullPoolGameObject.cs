/*
 * Returns the culled object to the pool named poolName under poolKey instead of deactivating it.
 */
using CustomPool;
using UnityEngine;

namespace GameScripts
{
	public class CullPoolGameObject : CullGameObject
	{
		public PoolName poolName;
		public PoolKey poolKey;

		public override void Despawn()
		{
			PoolManager.GetPool(poolName).Despawn(poolKey, transform);
		}
	}
}
