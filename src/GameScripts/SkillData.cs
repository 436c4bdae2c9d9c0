/*
 * Asset that groups a hero's base attack and two skill entries, whose upgrade levels
 * PlayerUpgradeInfo reads and raises.
 */
using UnityEngine;

namespace GameScripts
{
    [CreateAssetMenu(fileName = "SkillData", menuName = "ScriptableObject/SkillData")]

    public class SkillData : ScriptableObject
    {
        public BaseAttackInfo baseAttack;
        public SkillInfo skill1;
        public SkillInfo skill2;
    }
}
