/*
 * OnShow fills in the coin and soul prices and hides the coin and ad buttons once GameController's
 * per-run counters reach their GameConstant limits; the soul button stays visible. Each paying
 * path checks funds, charges, bumps its own counter on GameController and calls Reborn, which
 * hides the panel and broadcasts the heal and rebirth messages. The ad path charges nothing and
 * counts only when the ad finishes. Not now hands over to the game-over panel.
 */
using CustomMessage;
using UnityEngine;
using UnityEngine.UI;
using Valteren.Util;

namespace GameScripts
{
    /// <summary>
    /// Offered when the player dies: revive for coins (GameConstant.maxRebornByCoin times a run),
    /// for souls, or by a rewarded ad (GameConstant.maxRebornByAds times a run). Prices grow with
    /// the number of revivals in this run. Not now ends the run.
    /// </summary>
    public class PanelReborn : BasePanelUI
    {
        public Button btRebornByCoin;
        public Button btRebornBySoul;
        public Button btRebornByAds;
        public Button btNotNow;
        public Text txtCoinPrice;
        public Text txtSoulPrice;

        void Awake()
        {
            btRebornByCoin.onClick.AddListener(OnClickRebornByCoin);
            btRebornBySoul.onClick.AddListener(OnClickRebornBySoul);
            btRebornByAds.onClick.AddListener(OnClickRebornByAds);
            btNotNow.onClick.AddListener(OnClickNotNow);
        }

        public override void OnShow()
        {
            base.OnShow();

            GameController gameController = GameController.instance;
            txtCoinPrice.text = CoinPrice().ToString();
            txtSoulPrice.text = SoulPrice().ToString();
            btRebornByCoin.gameObject.SetActive(gameController.rebornByCoin < GameConstant.maxRebornByCoin);
            btRebornByAds.gameObject.SetActive(gameController.rebornByAds < GameConstant.maxRebornByAds);
            gameObject.SetActive(true);
            Debug.Log("Revive? " + CoinPrice() + " coins or " + SoulPrice() + " souls");
        }

        /// <summary>
        /// The price is indexed by GameController.rebornCount and clamped to the last entry, so
        /// past the table's end the last price repeats: with three prices, rebornCount 5 reads
        /// index 2.
        /// </summary>
        int CoinPrice()
        {
            return GameConstant.rebornCoin[Mathf.Min(GameController.instance.rebornCount, GameConstant.rebornCoin.Length - 1)];
        }

        int SoulPrice()
        {
            return GameConstant.rebornSoul[Mathf.Min(GameController.instance.rebornCount, GameConstant.rebornSoul.Length - 1)];
        }

        void OnClickRebornByCoin()
        {
            AudioController.SoundClickButton();
            int coin = PlayerPrefManager.GetCoin();
            int price = CoinPrice();
            // When coins are short, the popup tries to buy exactly the shortfall with gems; the
            // revive is not done here even if that exchange succeeds, so the player taps again.
            if (coin < price)
            {
                PopupController.ShowBuyCoinPopup(price - coin);
                return;
            }

            PlayerPrefManager.SetCoin(coin - price);
            // Only the per-method counter changes here; rebornCount, which sets the price, is not
            // touched in this class.
            GameController.instance.rebornByCoin++;
            Reborn();
        }

        void OnClickRebornBySoul()
        {
            AudioController.SoundClickButton();
            int price = SoulPrice();
            if (PlayerPrefManager.numberSoul < price)
            {
                PopupController.ShowPopup("Not enough souls !");
                return;
            }

            PlayerPrefManager.numberSoul -= price;
            GameController.instance.rebornBySoul++;
            Reborn();
        }

        void OnClickRebornByAds()
        {
            AudioController.SoundClickButton();
            Singleton<RocketRewardAds>.Instance.Show(HandleShowRewardAdsResult, VideoReason.reborn);
        }

        private void HandleShowRewardAdsResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    GameController.instance.rebornByAds++;
                    Reborn();
                    break;
                // Skipped and Failed leave the counters and the panel as they are, so the player
                // can choose again.
                case ShowResult.Skipped:
                    PopupController.ShowPopup("Please wait video end to get your reward !");
                    break;
                case ShowResult.Failed:
                    PopupController.ShowPopup("No ads available !");
                    break;
            }
        }

        void OnClickNotNow()
        {
            AudioController.SoundClickButton();
            gameObject.SetActive(false);
            GamePlayUIController.instance.pnlGameOver.OnShow();
        }

        void Reborn()
        {
            gameObject.SetActive(false);
            // The heal message goes out before the rebirth message, so its listeners run first.
            MessageManager.Broadcast(MessageName.HealingPlayer, 0, true);
            MessageManager.Broadcast(MessageName.RebornPlayer);
        }
    }
}
