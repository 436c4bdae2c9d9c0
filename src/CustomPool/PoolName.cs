/*
 * Names PoolManager registers and looks up pools by.
 */
namespace CustomPool
{
    public enum PoolName
    {
        None,
        PoolAllScene,
        PoolEfx,
        PoolEnemy,
        PoolItem
    }
}
