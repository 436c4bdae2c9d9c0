// Stand-in for UnityEngine's LayerMask (not Unity's code): a bit mask of layers, one bit per GameObject.layer.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int bits) { LayerMask m; m.value = bits; return m; }
	}
}
