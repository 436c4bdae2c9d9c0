/*
 * Component that carries a damage amount, which hitbox subclasses pass on.
 */
using UnityEngine;

namespace GameScripts
{
    public class DamageMessage : MonoBehaviour
    {
        public int damage;
    }
}
