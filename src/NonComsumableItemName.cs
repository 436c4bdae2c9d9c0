/// <summary>
/// Hero unlocks sold in-app: char1 Edger, char2 Thor, char3 Kenshin, char4 Worgen;
/// doubleCoin doubles the coins of every run.
/// </summary>
public enum NonComsumableItemName
{
    char1,
    char2,
    char3,
    char4,
    doubleCoin
}
