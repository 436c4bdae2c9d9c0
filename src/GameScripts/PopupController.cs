using System;
using Library;
using UnityEngine;
using UnityEngine.Purchasing;

namespace GameScripts
{
    /// <summary>
    /// Popups without art: each one says what it says through Debug.Log and acts at once, so no
    /// popup stays open and isShowing stays false.
    /// </summary>
    public static class PopupController
    {
        // Souls received for one bought soul pack.
        private const int soulPerPack = 10;

        public static bool isShowing;

        public static void ShowToast(string text, ToastPost post)
        {
            Debug.Log("Toast (" + post + "): " + text);
        }

        public static void ShowPopup(string text)
        {
            Debug.Log("Popup: " + text);
        }

        /// <summary>
        /// The player asked to leave (back button or Escape on the main menu): the game quits.
        /// </summary>
        public static void ShowPopupQuitGame()
        {
            ShowPopup("Quit game");
            Application.Quit();
        }

        /// <summary>
        /// Buys the missing coins with gems, GameConstant.coinPerGem coins a gem (rounded up);
        /// onDone runs only when the exchange is made.
        /// </summary>
        public static void ShowBuyCoinPopup(int coinNeeded, Action onDone = null)
        {
            int gemNeeded = (coinNeeded + GameConstant.coinPerGem - 1) / GameConstant.coinPerGem;
            int gem = PlayerPrefManager.GetGem();
            if (gem < gemNeeded)
            {
                ShowPopup("Not enough coins: " + coinNeeded + " more coins cost " + gemNeeded + " gems, you have " + gem + " gems");
                return;
            }

            PlayerPrefManager.SetGem(gem - gemNeeded);
            int coin = PlayerPrefManager.GetCoin() + coinNeeded;
            PlayerPrefManager.SetCoin(coin);
            ShowPopup("Bought " + coinNeeded + " coins for " + gemNeeded + " gems");

            if (GameManager.onCoinChange != null)
                GameManager.onCoinChange.Invoke(coin);
            if (onDone != null)
                onDone();
        }

        public static void ShowPopupBuyDoubleReward(Action onBought)
        {
            ShowPopup("Permanent x2 coin reward");
            BuyProduct(InappController.Instance.shopConfig.GetNonComsumableInAppId(NonComsumableItemName.doubleCoin), () =>
            {
                PlayerPrefManager.SetDoubleCoin(true);
                onBought();
            });
        }

        public static void ShowPopupBuySoul(Action<int> onBought)
        {
            ShowPopup("Buy " + soulPerPack + " souls");
            BuyProduct(InappController.Instance.shopConfig.GetComsumableInAppId(ComsumableItemName.soul), () =>
            {
                PlayerPrefManager.numberSoul += soulPerPack;
                onBought(PlayerPrefManager.numberSoul);
            });
        }

        /// <summary>
        /// Asks the store at once and tells the player its answer; onPaid runs only when the store
        /// reports this product paid.
        /// </summary>
        private static void BuyProduct(string productId, Action onPaid)
        {
            bool paid = false;
            Action<Product> onBuySuccess = product =>
            {
                if (product.definition.id == productId)
                    paid = true;
            };

            InappController.onBuySuccess += onBuySuccess;
            InappController.Instance.BuyProduct(productId);
            InappController.onBuySuccess -= onBuySuccess;

            if (!paid)
            {
                ShowPopup("Purchase not completed");
                return;
            }

            ShowPopup("Purchase completed");
            onPaid();
        }
    }
}
