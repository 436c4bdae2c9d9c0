/*
 * A swipe value with a single member, None.
 */
namespace GameScripts
{
    public enum Swipe
    {
        None
    }
}
