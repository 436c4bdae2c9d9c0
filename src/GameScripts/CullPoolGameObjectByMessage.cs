/*
 * Culls by broadcasting PoolGameObjectDespawn with the pool key and transform, and leaves the
 * actual return to whichever listener handles it.
 */
using CustomMessage;
using CustomPool;
using UnityEngine;

namespace GameScripts
{
	public class CullPoolGameObjectByMessage : CullGameObject
	{
		public PoolKey poolKey;

		public override void Despawn()
		{
			MessageManager.Broadcast<PoolKey, Transform>(MessageName.PoolGameObjectDespawn, poolKey, m_Transform);
		}
	}
}
