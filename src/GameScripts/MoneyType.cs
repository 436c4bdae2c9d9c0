/*
 * Which of the two currencies an amount refers to.
 */
namespace GameScripts
{
    public enum MoneyType
    {
        Coin,
        Gem
    }
}
