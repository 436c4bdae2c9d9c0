/*
 * Names that MessageManager keys its listener lists by.
 */
namespace CustomMessage
{
    public enum MessageName
    {
        GameStateChange,
        GameSpeedChange,
        CollectItem,
        HealingPlayer,
        RebornPlayer,
        SpawnEnemy,
        PoolGameObjectDespawn
    }
}
