/*
 * Serializable settings for one skill, with per-level values in upgradeInfo chosen by
 * upgradeNumber from BaseSkillInfo.
 */
using System;
using UnityEngine;

namespace GameScripts
{
    [Serializable]
    public class SkillInfo : BaseSkillInfo
    {
        /// <summary>
        /// SkillSystem fires the skill on use for TriggerOnUse and on the attack animation event
        /// for TriggerByBaseAttack; for TriggerCustom it fires neither.
        /// </summary>
        public enum TriggerType
        {
            TriggerOnUse = 0,
            TriggerByBaseAttack = 1,
            TriggerCustom = 2,
        }

        [Serializable]
        public struct UpgradeInfo
        {
            public int price;
            public float duration;
            public int addtionalDataInt1;
        }

        public float manaCost = 100f;
        public bool canUseWithBaseAttack = true;
        public bool invincibleDuringUse;
        public bool isControlMove;
        public TriggerType triggerType;
        public UpgradeInfo[] upgradeInfo;

        public float duration
        {
            get
            {
                // Clamps to the array: with 3 entries, level 5 reads entry 2 and a negative level
                // reads entry 0; upgradeInfo needs at least one entry.
                int index = Mathf.Clamp(upgradeNumber, 0, upgradeInfo.Length - 1);
                return upgradeInfo[index].duration;
            }
        }

        public int addtionalDataInt1
        {
            get
            {
                int index = Mathf.Clamp(upgradeNumber, 0, upgradeInfo.Length - 1);
                return upgradeInfo[index].addtionalDataInt1;
            }
        }
    }
}
