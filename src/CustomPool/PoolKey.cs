/*
 * Labels for GameObjectPooling pools. None is 0, the value an unset field holds.
 */
namespace CustomPool
{
    public enum PoolKey
    {
        /// <summary>
        /// Later keys count up from here, and Unity saves enum fields as numbers, so new keys go at
        /// the end.
        /// </summary>
        None = 0,
        Efx_Player_DoubleJump,
        Efx_Player_ColGround,
        Efx_HorseMan_Die,
        HorseManBossSkill1,
        LilithSkill1,
        LilithSkill2,
        Efx_Medusa_Die,
        Efx_Slender_Die,
        SlenderBossSkill1,
        Efx_SoulHealthFly,
        SoulBox,
        // Keys that scene objects name in their inspector fields.
        CoinGroup,
        HealthItem,
        MagnetItem,
        ShieldItem,
        EnemyProjectile,
        EnemyProjectileAimed,
        Efx_CollectItem
    }
}
