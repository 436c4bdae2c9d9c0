/*
 * Adds an attack cooldown and a per-upgrade table of price and mana restored per hit, with the row
 * chosen by the stored upgrade level.
 */
using UnityEngine;

namespace GameScripts
{
    [System.Serializable]
    public class BaseAttackInfo : BaseSkillInfo
    {
        [System.Serializable]
	    public struct UpgradeInfo {
		    public int price;
		    public float manaRestorePerHit;
	    }
        public float coolDown = 0.5f;

        public UpgradeInfo[] upgradeInfo;

        public float manaRestorePerHit {
            get {
                // Clamping keeps the level inside the table, e.g. level 7 with three rows reads
                // row 2.
                int index = Mathf.Clamp(upgradeNumber,0,upgradeInfo.Length-1);
                return upgradeInfo[index].manaRestorePerHit;
            }
        }
    }
}
