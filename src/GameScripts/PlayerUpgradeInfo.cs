/*
 * Describes one playable hero as an asset: unlock cost and currency, purchase item, description,
 * icons, and a SkillData holding upgrade levels. The price getters and Upgrade methods read and
 * raise upgradeNumber on that SkillData, so changes land on the shared asset and every holder sees
 * them.
 */
using GameScripts;
using UnityEngine;

namespace GameScripts
{
    [CreateAssetMenu(fileName = "UpgradeInfo", menuName = "ScriptableObject/UpgradeInfo")]
    public class PlayerUpgradeInfo : ScriptableObject
    {
        public PlayerName heroName;
        public MoneyType moneyType;
        public int unlockPrice;
        public NonComsumableItemName purchaseName;
        
        [TextArea]
        public string heroDescription;
        
        public SkillIcon skillIcon;
        public SkillData skillData;
        
        public bool isDeveloping = true;

        public int currentUpgradePriceSkill0
        {
            get
            {
                // Picks the next level's entry. Clamping to Length-2 before adding one keeps the
                // index in range: with five levels, upgradeNumber 0 gives index 1, and both 3 and
                // 4 give index 4.
                var index = Mathf.Clamp(skillData.baseAttack.upgradeNumber, 0, skillData.baseAttack.upgradeInfo.Length - 2) + 1;
                return skillData.baseAttack.upgradeInfo[index].price;
            }
        }

        public int currentUpgradePriceSkill1
        {
            get
            {
                var index = Mathf.Clamp(skillData.skill1.upgradeNumber, 0, skillData.skill1.upgradeInfo.Length - 2) + 1;
                return skillData.skill1.upgradeInfo[index].price;
            }
        }
        
        public int currentUpgradePriceSkill2
        {
            get
            {
                var index = Mathf.Clamp(skillData.skill2.upgradeNumber, 0, skillData.skill2.upgradeInfo.Length - 2) + 1;
                return skillData.skill2.upgradeInfo[index].price;
            }
        }


        public bool isUnlocked
        {
            get
            {
                // A price of zero or less counts as unlocked without checking saved data.
                return (unlockPrice <= 0) || (PlayerPrefManager.CheckUnlockedPlayer(heroName));
            }
        }
        
        public void UpgradeBaseAttack()
        {
            // Stops at the last level, Length-1, so the price getters never read past the array.
            if (skillData.baseAttack.upgradeNumber >= (skillData.baseAttack.upgradeInfo.Length-1)) return;
            skillData.baseAttack.upgradeNumber++;
        }

        public void UpgradeSkill1()
        {
            if (skillData.skill1.upgradeNumber >= (skillData.skill1.upgradeInfo.Length-1)) return;
            skillData.skill1.upgradeNumber++;
        }
        public void UpgradeSkill2()
        {
            if (skillData.skill2.upgradeNumber >= (skillData.skill2.upgradeInfo.Length-1)) return;
            skillData.skill2.upgradeNumber++;
        }
    }
}
