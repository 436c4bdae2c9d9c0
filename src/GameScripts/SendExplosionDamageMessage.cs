/*
 * Deals damage once to everything inside a circle each time the object is enabled. It suits pooled
 * explosions, since each spawn is one blast.
 */
using UnityEngine;




namespace GameScripts
{
    public class SendExplosionDamageMessage : SendDamageMessage
    {
        public float radius;

        public LayerMask damageEffectLayerMask;

        /// <summary>
        /// Holds at most ten hits; colliders past the tenth in one blast are not collected.
        /// </summary>
        private Collider2D[] effectedColliders = new Collider2D[10];

        void OnEnable()
        {
            int numColliders = Physics2D.OverlapCircleNonAlloc(transform.position, radius, effectedColliders, damageEffectLayerMask);
            if (numColliders == 0) { return; }


            // Keeps the loop inside the buffer.
            if (numColliders > effectedColliders.Length)
                numColliders = effectedColliders.Length;

            switch (messageName)
            {
                case DamageMessageType.PlayerTakenDamage:
                    // Each hit collider must carry BaseCharacterTakeDamage; GetComponent results
                    // are not checked.
                    for (int index = 0; index < numColliders; index++)
                    {
                        BaseCharacterTakeDamage characterTakeDamage = effectedColliders[index].GetComponent<BaseCharacterTakeDamage>();
                        characterTakeDamage.TakeDamage(damage);
                    }
                    break;
                case DamageMessageType.EnemyTakenDamage:
                    for (int index = 0; index < numColliders; index++)
                    {
                        // Each hit collider must carry EnemyHealth here.
                        EnemyHealth enemyHealth = effectedColliders[index].GetComponent<EnemyHealth>();
                        enemyHealth.TakenDamage(damage);
                    }
                    break;
            }

        }
    }
}
