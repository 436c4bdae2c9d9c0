/*
 * Effects on the player: a magnet, or protection from an item or a skill.
 */
namespace GameScripts
{
    public enum PlayerEffectType
    {
        Magnet,
        ProtectByItem,
        ProtectBySkill
    }
}
