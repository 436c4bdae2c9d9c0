/*
 * Applies the effect of a collected item to the player. Items arrive by the CollectItem message or
 * by a direct call, and the helper clone of DominoSkillSystem routes its pickups here as well.
 * Each pickup plays the collect particle. Then, by item type, it plays a sound, changes the coin
 * count, health or status effect, and adds one to a quest counter.
 */
using UnityEngine;

namespace GameScripts
{
    public class PlayerItemCollect : BaseItemCollect
    {
        public PlayerStatusEffect playerStatusEffect;
        public PlayerHealth playerHealth;
        public ParticleSystem ptsEfxCollectItem;
        public PlayerSound playerSound;

        private void Awake()
        {
            // The listener added here is removed in OnDestroy; the two must stay paired.
            CustomMessage.MessageManager.AddListener<CollectiblesItemType>(CustomMessage.MessageName.CollectItem, CollectItem);
        }

        private void OnDestroy()
        {
            CustomMessage.MessageManager.RemoveListener<CollectiblesItemType>(CustomMessage.MessageName.CollectItem, CollectItem);
        }

        public override void CollectItem(CollectiblesItemType itemType)
        {            
            // The particle plays before the type check, so an item type without a case still shows
            // the effect.
            ptsEfxCollectItem.Play();

            switch (itemType)
            {
                case CollectiblesItemType.CoinItem:
                    playerSound.CoinCollect();
                    // Coins go straight to the shared counter on GameController, not to any field
                    // here.
                    GameController.instance.coinCount++;
                    QuestManager.modifyPropertyValue(TrackingPropertyName.CollectCoinCount, ModifyType.ADD, 1);
                    break;
                case CollectiblesItemType.HealthItem:
                    playerSound.ItemCollect();
                    // Heals 2, capped at the maximum by PlayerHealth.Healing; the quest property
                    // updated for this item is BreakSoulBoxCount.
                    playerHealth.Healing(2);
                    QuestManager.modifyPropertyValue(TrackingPropertyName.BreakSoulBoxCount, ModifyType.ADD, 1);
                    break;
                case CollectiblesItemType.MagnetItem:
                    playerSound.ItemCollect();
                    playerStatusEffect.ApplyEffect(PlayerEffectType.Magnet);
                    QuestManager.modifyPropertyValue(TrackingPropertyName.CollectItemMagnetCount, ModifyType.ADD, 1);
                    break;
                case CollectiblesItemType.ShieldItem:
                    playerSound.ItemCollect();
                    // The shield is applied as the ProtectByItem status effect; the effect's own
                    // handling decides how long it lasts.
                    playerStatusEffect.ApplyEffect(PlayerEffectType.ProtectByItem);
                    QuestManager.modifyPropertyValue(TrackingPropertyName.CollectItemShieldCount, ModifyType.ADD, 1);
                    break;
            }
        }
    }
}
