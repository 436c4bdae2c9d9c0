namespace GameScripts
{
    /// <summary>
    /// On the shadow clone: items it touches are collected for the player.
    /// </summary>
    public class HelpPlayerItemCollect : BaseItemCollect
    {
        public PlayerItemCollect playerItemCollect { get; set; }

        public override void CollectItem(CollectiblesItemType itemType)
        {
            playerItemCollect.CollectItem(itemType);
        }
    }
}
