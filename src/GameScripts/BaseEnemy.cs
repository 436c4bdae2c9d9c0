/*
 * Abstract base for enemies that holds their rigidbody, health and sound. Health is reset each
 * time the object is enabled, so pooled reuse starts at full. isImmuneDamage reads and writes the
 * flag kept on the health component, and OnDeath is left empty for subclasses.
 */
using UnityEngine;

namespace GameScripts
{
    public abstract class BaseEnemy : ResetValueObject
    {
        public bool isImmuneDamage
        {
            get { return health.isImmuneDamage; }
            set { health.isImmuneDamage = value; }
        }

        public SoundPlay soundPlay;

        [SerializeField] protected Rigidbody2D m_Rigidbody2D;
        [SerializeField] protected EnemyHealth health;



        public override void ResetValue()
        {
            health.ResetValue();
        }


        public virtual void OnDeath()
        {
        }

        protected virtual void OnEnable()
        {
            ResetValue();
        }
    }
}
