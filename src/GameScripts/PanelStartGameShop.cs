/*
 * Drives the pre-game bonus-item shop, where the player toggles start items priced at costPerItem
 * each. Fight takes the total from the stored coins, flags the chosen items on
 * GameManager.instance.bonusItem and loads scene 2. Awake wires the buttons and toggles, restores
 * the last choices once the tutorial is completed, and starts with the CanvasGroup hidden; Show
 * and Hide switch its visibility and the isPopupStartShopShowing flag. During the FirstLaunch or
 * GamePlay tutorial steps, choices are not saved, the tutorial pointer moves from the first item
 * to Fight, and Fight charges nothing. A rewarded-ad button adds coinWatchAds coins and appears
 * only when five or more minutes have passed since the last such reward.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

namespace GameScripts
{
	public class PanelStartGameShop : BasePanelUI {

		public CanvasGroup m_cvg;
		public Text txtCostPerItem;
		public Text txtTotalCost;

		[Space(20f)]
		public Button btBack;
		public Button btFight;
		public Button btWatchAdsGetCoin;

		[Space(20f)]
		public ItemToggle[] arrItemToggle;

		/// <summary>
		/// Sum of costPerItem over the toggled-on items, recomputed by CalTotalCost and charged by
		/// OnClickFight.
		/// </summary>
		int totalCost;
		int coinWatchAds = 500;
		int costPerItem = 500;

		private void Awake()
		{
			btBack.onClick.AddListener (OnClickBack);
			btFight.onClick.AddListener (OnClickFight);
			btWatchAdsGetCoin.onClick.AddListener(OnClickWatchAdsGetCoin);

			for (int i = 0; i < arrItemToggle.Length; i++) {
				// Saved choices are restored only after the tutorial is completed. isOn is set
				// before this toggle's listener is added below, so restoring does not run
				// OnStartItemChange or save the value again.
				if (GameManager.instance.tutorialStep == TutorialStep.Completed) {
					arrItemToggle [i].tgButton.isOn = PlayerPrefManager.GetLastBonusItemChoosed (arrItemToggle [i].itemType);
				}
				// Copied into a loop-local so each lambda captures its own item type instead of
				// the shared loop index.
				StartBonusItemType type = arrItemToggle [i].itemType;
				arrItemToggle [i].tgButton.onValueChanged.AddListener ((v) => { OnStartItemChange(type,v); });
			}
				

			// Makes the total match the restored toggles; for example, two restored items give 2 ×
			// 500 = 1000.
			CalTotalCost ();

			m_cvg.alpha = 0;
			m_cvg.interactable = false;
			m_cvg.blocksRaycasts = false;

			txtCostPerItem.text = costPerItem.ToString();
		}

		void Update()
		{
			// Escape closes this panel only when neither the coin shop nor a popup is open above
			// it.
			if (!MainMenuUIController.instance.isShopShowing && !PopupController.isShowing && Input.GetKeyDown (KeyCode.Escape)) {
				Hide ();
			}
		}

		public override void Show(){
			base.Show ();
			OnShow ();
		}

		public override void Hide ()
		{
			base.Hide ();
			OnHide ();
		}

		public override void OnShow ()
		{
			base.OnShow ();

			MainMenuUIController.instance.isPopupStartShopShowing = true;
			m_cvg.alpha = 1;
			m_cvg.interactable = true;
			m_cvg.blocksRaycasts = true;

			//Rewarded Ads
			DateTime lastWatchAdsGetCoin = PlayerPrefManager.GetLastWatchAdsGetCoin();
			TimeSpan timeDistant = UnbiasedTime.Instance.Now().Subtract(lastWatchAdsGetCoin);

			// Example: a last reward at 10:00 with the current time at 10:04 gives 4 minutes, so
			// the button stays hidden until 10:05.
			btWatchAdsGetCoin.gameObject.SetActive(timeDistant.TotalMinutes >= 5);

			if (GameManager.instance.tutorialStep == TutorialStep.FirstLaunch || GameManager.instance.tutorialStep == TutorialStep.GamePlay) {
				MainMenuUIController.instance.pnlTutorial.ShowTut (arrItemToggle [0].tgButton.transform, Vector2.up * 27);
			}
		}

		public override void OnHide ()
		{
			base.OnHide ();

			m_cvg.alpha = 0;
			m_cvg.interactable = false;
			m_cvg.blocksRaycasts = false;
			// Alpha is already zero, so this fade only delays the clearing of
			// isPopupStartShopShowing by 0.1 s.
			m_cvg.DOFade (0, 0.1f).OnComplete (() => {MainMenuUIController.instance.isPopupStartShopShowing = false;});
		}

		void OnStartItemChange(StartBonusItemType itemType,bool v)
		{
			CalTotalCost ();

			// In the tutorial, turning an item on moves the pointer to Fight. Choices are saved
			// only once the tutorial is completed.
			if (GameManager.instance.tutorialStep == TutorialStep.FirstLaunch || GameManager.instance.tutorialStep == TutorialStep.GamePlay) {
				if (v) {
					MainMenuUIController.instance.pnlTutorial.Completed ();
					MainMenuUIController.instance.pnlTutorial.ShowTut (btFight.transform,new Vector2 (0, 18));
				}
			} else {
				PlayerPrefManager.SetLastBonusItemChoosed (itemType, v);
			}
		}

		/// <summary>
		/// Each toggled-on item adds costPerItem whatever its type; with no toggles on, the total
		/// is 0.
		/// </summary>
		void CalTotalCost(){
			totalCost = 0;

			for (int i = 0; i < arrItemToggle.Length; i++) {
				if (arrItemToggle [i].tgButton.isOn) {
					totalCost += costPerItem;
				}
			}

			txtTotalCost.text = totalCost.ToString ();
		}

		void OnClickFight()
		{
			AudioController.SoundClickButton ();
			// Tutorial runs are free: the step is set to GamePlay and no coins are deducted.
			if (GameManager.instance.tutorialStep == TutorialStep.FirstLaunch || GameManager.instance.tutorialStep == TutorialStep.GamePlay) {
				GameManager.instance.tutorialStep = TutorialStep.GamePlay;
			}
            else {


				int coin = PlayerPrefManager.GetCoin();
				// Example: a total of 1000 against 700 coins opens the buy-coin popup for the 300
				// shortfall and returns without loading the scene.
				if(totalCost > coin )
				{
					PopupController.ShowBuyCoinPopup(totalCost - coin);
					return;
				}
				PlayerPrefManager.SetCoin(coin - totalCost);

			}

			// These flags are only ever set to true here, never cleared.
			for (int i = 0; i < arrItemToggle.Length; i++) 
			{
				if (arrItemToggle [i].tgButton.isOn) {
					switch(arrItemToggle [i].itemType)
					{
					case StartBonusItemType.Shield:
						{
							GameManager.instance.bonusItem.isShield = true;
							break;
						}
					case StartBonusItemType.Magnet:
						{
							GameManager.instance.bonusItem.isMagnet = true;
							break;
						}
					case StartBonusItemType.Health:
						{
							GameManager.instance.bonusItem.isHealth = true;
							break;
						}
					case StartBonusItemType.SkipZone1:
						{
							GameManager.instance.bonusItem.isSkipZone1 = true;
							break;
						}
					}
				}
			}

			SceneManager.LoadScene (2);
		}

		void OnClickBack()
		{
			AudioController.SoundClickButton ();
			Hide ();
		}

		void OnClickWatchAdsGetCoin()
		{
			AudioController.SoundClickButton ();
			// The reward is granted right after the ad request, passing an empty result string
			// that the handler does not read.
			GGManager.showAD(20);
			HandleShowRewardAdsResult("");
		}
		private void HandleShowRewardAdsResult(string result)
		{
			int coin = PlayerPrefManager.GetCoin();
			// The coin count is read once so the same new sum is stored and also passed to
			// onCoinChange listeners.
			PlayerPrefManager.SetCoin(coin + coinWatchAds);
			PlayerPrefManager.SetLastWatchAdsGetCoin();

			// The button stays hidden until OnShow finds five minutes have passed since the reward
			// time saved just above.
			btWatchAdsGetCoin.gameObject.SetActive(false);
			PopupController.ShowToast(String.Concat("+",coinWatchAds," 金币"), ToastPost.Top);

			if (GameManager.onCoinChange != null)
				GameManager.onCoinChange.Invoke(coin + coinWatchAds);
		}

		/// <summary>
		/// Inspector-serializable pairing of a start item type with the toggle that selects it.
		/// </summary>
		[Serializable]
		public class ItemToggle{
			public StartBonusItemType itemType;
			public Toggle tgButton;
		}
	}
}
