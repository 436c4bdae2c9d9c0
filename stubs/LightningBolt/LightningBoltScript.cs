// Stand-in for the LightningBoltScript of DigitalRuby.LightningBolt (not the asset's code): data only, nothing is
// drawn. It keeps the chain of targets the bolt would run through and whether it keeps generating bolts.
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRuby.LightningBolt
{
	public class LightningBoltScript : MonoBehaviour
	{
		public bool autoGen;
		public List<Transform> targets = new List<Transform>();

		public void AddTarget(Transform target) { targets.Add(target); }

		public void Clear() { targets.Clear(); }
	}
}
