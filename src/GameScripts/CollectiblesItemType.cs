/*
 * Kinds of pickup passed to CollectItem when one is collected.
 */
namespace GameScripts
{
    public enum CollectiblesItemType
    {
        CoinItem,
        HealthItem,
        MagnetItem,
        ShieldItem
    }
}
