// Stand-in for UnityEngine's Animator (not Unity's code): keeps the parameters it is given; nothing animates.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) { bools[name] = value; }
	}
}
