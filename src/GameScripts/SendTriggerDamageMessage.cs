/*
 * Deals damage on each trigger entry, but only to colliders on the layer that matches messageName.
 * Layer 9 is read through EnemyHealth and layer 10 through BaseCharacterTakeDamage.
 */
using UnityEngine;

namespace GameScripts
{
    public class SendTriggerDamageMessage : SendDamageMessage
    {
        void OnTriggerEnter2D(Collider2D other)
        {
            switch (messageName)
            {
                case DamageMessageType.EnemyTakenDamage:
                    if (other.gameObject.layer == 9)
                    {
                        EnemyHealth enemyHealth = other.GetComponent<EnemyHealth>();
                        enemyHealth.TakenDamage(damage);
                    }
                    break;
                case DamageMessageType.PlayerTakenDamage:
                    if (other.gameObject.layer == 10)
                    {
                        BaseCharacterTakeDamage characterTakeDamage = other.GetComponent<BaseCharacterTakeDamage>();
                        characterTakeDamage.TakeDamage(damage);
                    }
                    break;
            }
        }
    }
}
