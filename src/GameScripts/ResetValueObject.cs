/*
 * Base for objects offering an overridable ResetValue hook, empty by default.
 */
using UnityEngine;

namespace GameScripts {
    public abstract class ResetValueObject : MonoBehaviour
    {
        public virtual void ResetValue() { }
    }
}
