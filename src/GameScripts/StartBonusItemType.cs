/*
 * Bonus item kinds; each name is part of a PlayerPrefManager saved key.
 */
namespace GameScripts
{
    public enum StartBonusItemType
    {
        Shield,
        Magnet,
        Health,
        SkipZone1
    }
}
