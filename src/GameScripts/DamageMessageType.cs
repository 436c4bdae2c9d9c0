/*
 * Tells whether a damage message hit the player or an enemy.
 */
namespace GameScripts
{
    public enum DamageMessageType
    {
        PlayerTakenDamage,
        EnemyTakenDamage
    }
}
