namespace Library
{
    /// <summary>
    /// Consumable in-app items: a pack of souls.
    /// </summary>
    public enum ComsumableItemName
    {
        soul
    }
}
