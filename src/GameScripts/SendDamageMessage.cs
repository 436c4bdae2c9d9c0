/*
 * Adds messageName, which selects whether the damage goes to the player side or the enemy side.
 */
using UnityEngine;

namespace GameScripts
{
    public abstract class SendDamageMessage : DamageMessage
    {
        public DamageMessageType messageName;

    }
}
