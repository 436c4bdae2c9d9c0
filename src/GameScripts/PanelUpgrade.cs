/*
 * Runs the hero upgrade screen of the main menu. The screen fades in over the main menu, shows one
 * hero at a time and lets the player unlock that hero with gems, coins or a store purchase, or
 * spend coins on four upgrade tracks. Hero toggles, hero images and upgrade info live in three
 * arrays indexed by the same hero index. The shown hero's info is held in _tempPlayerInfo, and
 * UpdateInfo and UpdateInfoSkill redraw the panels from it after every change. Purchase results
 * arrive through InappController.onBuySuccess, which the panel subscribes to only between OnShow
 * and OnHide.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
namespace GameScripts
{
    public class PanelUpgrade : MonoBehaviour
    {
        /// <summary>
        /// Supplies currentChoosedPlayer, which OnShow casts to an int index into the three hero
        /// arrays below.
        /// </summary>
        public PanelChooseCharacter pnlChooseHero;
        /// <summary>
        /// Plays the two success clips in OnUpgradeOrUnlockSuccess, so listAudio needs at least two
        /// entries.
        /// </summary>
        public SoundPlay soundUpgrade;
        public Button btOpen;
        public Button btBack;
        /// <summary>
        /// Main menu canvas, faded out in OnShow and back in during OnHide while this panel's m_cvg
        /// does the opposite.
        /// </summary>
        public CanvasGroup cvgMainMenu;
        public CanvasGroup m_cvg;
        /// <summary>
        /// gojPnlUpgrade, gojPnlUnlock and gojPnlCommingSoon are mutually exclusive, and UpdateInfo
        /// turns exactly one of them on.
        /// </summary>
        public GameObject gojPnlUpgrade;
        public GameObject gojPnlUnlock;
        public GameObject gojPnlCommingSoon;
        public Text txtCoin;
        public Text txtGem;

        [Header("Thong tin unlock hero")]
        public Text txtHeroName;
        public Text txtHeroDescription;
        public Text txtUnlockPriceGem;
        public Text txtUnlockPriceCoin;
        public Text txtUnlockPriceMoney;
        public Button btUnlockByMoney;
        public Button btUnlockByGem;
        public Button btUnlockByCoin;

        [Header("Thong tin upgrade hero")]
        public GameObject gojMaxUpgrade0;
        public GameObject gojMaxUpgrade1;
        public GameObject gojMaxUpgrade2;
        public GameObject gojMaxUpgradeHealth;
        public Button btUpgradeBaseAttack;
        public Button btUpgradeSkill1;
        public Button btUpgradeSkill2;
        public Button btUpgradeHealth;
        public Image imgIconBaseAttack;

        public Text txtBaseAttackDes1Number;

        public Text txtPriceUpgrade0;
        public Image imgIconSkill1;
        public Text txtSkill1Name;
        public Text txtSkill1Des1Number;
        public Text txtPriceUpgrade1;
        public Image imgIconSkill2;
        public Text txtSkill2Name;
        public Text txtSkill2Des1Number;
        public Text txtPriceUpgrade2;
        public Text txtCurrentHealthNumber;
        public Text txtPriceUpgradeHealth;

        /// <summary>
        /// Fill images whose fillAmount UpdateInfoSkill sets to a 0..1 share of upgrades done.
        /// </summary>
        public Image imgProgressUpgradeBaseAttack;
        public Image imgProgressUpgradeSkill1;
        public Image imgProgressUpgradeSkill2;
        public Image imgProgressUpgradeHealth;

        [Header("Phan chon hero ben duoi")]
        public Toggle[] listTgChooseHero;

        [Header("Phan hien thi hero ben trai")]
        public HeroImage[] listHeroImg;

        [Header("Upgrade Info")]
        public PlayerUpgradeInfo[] listPlayerInfo;

        [Header("list Animation")]
        public RectTransform tfTitle;
        public RectTransform tfBottom;
        public RectTransform tfPnlSkill1;
        public RectTransform tfPnlSkill2;
        public RectTransform tfPnlSkill3;
        public RectTransform tfPnlUpHealth;

        /// <summary>
        /// The hero whose data the panel is showing; every price check and upgrade reads or changes
        /// this object.
        /// </summary>
        private PlayerUpgradeInfo _tempPlayerInfo;
        /// <summary>
        /// Stays false while the opening fade runs, so a toggle change during that time only
        /// refreshes the info and leaves the hero images where they are.
        /// </summary>
        private bool isNeedChangeHeroImage;
        /// <summary>
        /// Index of the hero whose image sits in the upgrade panel; OnHide sends that image back
        /// and OnHeroChoosed swaps it out.
        /// </summary>
        private int currentHeroIndex;

        /// <summary>
        /// Wires every button and toggle once and starts the panel invisible and click-through, so
        /// OnShow only has to fade it in.
        /// </summary>
        private void Awake()
        {
            txtCoin.text = PlayerPrefManager.GetCoin().ToString();
            txtGem.text = PlayerPrefManager.GetGem().ToString();
            GameManager.onCoinChange += OnCoinChange;

            // Each upgrade button passes a fixed track number, 0 base attack, 1 skill 1, 2 skill
            // 2, 3 health, which OnUpgradeClick and UpdateInfoSkill switch on.
            btUpgradeBaseAttack.onClick.AddListener(() => { OnUpgradeClick(0); });
            btUpgradeSkill1.onClick.AddListener(() => { OnUpgradeClick(1); });
            btUpgradeSkill2.onClick.AddListener(() => { OnUpgradeClick(2); });
            btUpgradeHealth.onClick.AddListener(() => { OnUpgradeClick(3); });

            for (int i = 0; i < listTgChooseHero.Length; i++)
            {
                // Copies the loop variable so each listener captures its own hero index rather
                // than the final value of i.
                int index = i;
                listTgChooseHero[i].onValueChanged.AddListener((value) => { OnHeroChoosed(value, index); });
            }

            m_cvg.alpha = 0;
            m_cvg.interactable = false;
            m_cvg.blocksRaycasts = false;
            btOpen.onClick.AddListener(OnShow);
            btBack.onClick.AddListener(OnHide);
            btUnlockByMoney.onClick.AddListener(OnClickUnlockHeroByMoney);
            // The real-money unlock button is wired but hidden here, and nothing below shows it
            // again.
            btUnlockByMoney.gameObject.SetActive(false);

            btUnlockByGem.onClick.AddListener(OnClickUnlockHeroByGem);
            btUnlockByCoin.onClick.AddListener(OnClickUnlockHeroByCoin);

            // The true flag makes the search include inactive children, so the first Text under
            // each max marker gets the label even while the marker is hidden.
            gojMaxUpgrade0.GetComponentsInChildren<Text>(true)[0].text = "最大";
            gojMaxUpgrade1.GetComponentsInChildren<Text>(true)[0].text = "最大";
            gojMaxUpgrade2.GetComponentsInChildren<Text>(true)[0].text = "最大";
            gojMaxUpgradeHealth.GetComponentsInChildren<Text>(true)[0].text = "最大";
        }

        private void OnDestroy()
        {
            // onCoinChange is a static event, so without this the destroyed panel would still be
            // called on later coin changes.
            GameManager.onCoinChange -= OnCoinChange;
        }

        // Coins bought with gems or got elsewhere (the start shop's ad coins).
        private void OnCoinChange(int coin)
        {
            // Gems are re-read as well, because the coin change can come from spending gems.
            txtCoin.text = coin.ToString();
            txtGem.text = PlayerPrefManager.GetGem().ToString();
        }

        private void Update()
        {
            // During the upgrade tutorial step Escape is ignored, so the player cannot leave
            // before the tutorial moves on.
            if (GameManager.instance.tutorialStep == TutorialStep.UpgradeCharacter) return;
            // Escape closes the panel only while it is shown and no popup is on top, so a popup
            // can take the key first.
            if (MainMenuUIController.instance.isUpgradeMenuShowing && !PopupController.isShowing)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    OnHide();
                }
            }
        }

        public void OnShow()
        {
            AudioController.SoundClickButton();
            // The purchase handler is subscribed only while the panel is open and removed in
            // OnHide.
            InappController.onBuySuccess += OnBuySuccess;
            MainMenuUIController.instance.isUpgradeMenuShowing = true;
            // Starts on the hero picked in the choose-character panel.
            currentHeroIndex = (int)pnlChooseHero.currentChoosedPlayer;
            _tempPlayerInfo = listPlayerInfo[currentHeroIndex];
            isNeedChangeHeroImage = false;
            // Turning this toggle on fires onValueChanged only if its value changes, which then
            // runs OnHeroChoosed and UpdateInfo; with isNeedChangeHeroImage false it does not swap
            // images.
            listTgChooseHero[currentHeroIndex].isOn = true;
            // Killing running tweens first stops a half-finished show or hide from fighting the
            // new fade.
            cvgMainMenu.DOKill();
            cvgMainMenu.DOFade(0, 0.5f);
            m_cvg.DOKill();
            // Input is enabled only after the fade ends, so the panel takes no clicks while it is
            // still partly see-through.
            m_cvg.DOFade(1, 0.5f).OnComplete(() =>
            {
                m_cvg.interactable = true;
                m_cvg.blocksRaycasts = true;
                isNeedChangeHeroImage = true;
                // In the tutorial the next pointer goes to the base-attack upgrade button, which
                // OnUpgradeClick later moves on to the back button.
                if (GameManager.instance.tutorialStep == TutorialStep.UpgradeCharacter)
                {
                    PopupController.ShowToast("你可以在这里升级英雄!", ToastPost.Top);
                    MainMenuUIController.instance.pnlTutorial.Completed();
                    MainMenuUIController.instance.pnlTutorial.ShowTut(btUpgradeBaseAttack.transform, new Vector2(0f, 0f), 3);
                }
            });
            listHeroImg[currentHeroIndex].MoveToPanelUpgrade(0.25f);

            // Panels slide in one after another: title at once, the three skill rows at 0.2, 0.3
            // and 0.4 s, health at 0.5 s and the bottom bar last at 0.8 s.
            tfTitle.DOKill();
            tfTitle.DOAnchorPosX(-11f, 0.2f).SetEase(Ease.OutSine);
            tfBottom.DOKill();
            tfBottom.DOAnchorPosY(0f, 0.25f).SetDelay(0.8f).SetEase(Ease.OutSine);
            tfPnlSkill1.DOKill();
            tfPnlSkill1.DOAnchorPosX(0f, 0.2f).SetDelay(0.2f).SetEase(Ease.OutSine);
            tfPnlSkill2.DOKill();
            tfPnlSkill2.DOAnchorPosX(0f, 0.2f).SetDelay(0.3f).SetEase(Ease.OutSine);
            tfPnlSkill3.DOKill();
            tfPnlSkill3.DOAnchorPosX(0f, 0.2f).SetDelay(0.4f).SetEase(Ease.OutSine);
            tfPnlUpHealth.DOKill();
            tfPnlUpHealth.DOAnchorPosX(0f, 0.2f).SetDelay(0.5f).SetEase(Ease.OutSine);
        }

        /// <summary>
        /// Reverses OnShow: unsubscribes from purchases, fades the menus back and slides every
        /// panel off screen.
        /// </summary>
        private void OnHide()
        {
            AudioController.SoundClickButton();
            InappController.onBuySuccess -= OnBuySuccess;

            cvgMainMenu.DOKill();
            // isUpgradeMenuShowing stays true until the main menu has fully faded back in, about
            // 0.5 s.
            cvgMainMenu.DOFade(1, 0.5f).OnComplete(() =>
            {
                MainMenuUIController.instance.isUpgradeMenuShowing = false;
            });
            m_cvg.DOKill();
            m_cvg.DOFade(0, 0.25f).OnComplete(() =>
            {
                m_cvg.interactable = false;
                m_cvg.blocksRaycasts = false;
                // Leaving the panel ends the tutorial, so the step is marked Completed here and
                // not when the upgrade is bought.
                if (GameManager.instance.tutorialStep == TutorialStep.UpgradeCharacter)
                {
                    MainMenuUIController.instance.pnlTutorial.Completed();
                    GameManager.instance.tutorialStep = TutorialStep.Completed;
                    PopupController.ShowToast("开始战斗!", ToastPost.Top);
                }
            });
            // Sends back the hero image last swapped in, which is why currentHeroIndex must follow
            // the shown image.
            listHeroImg[currentHeroIndex].MoveToPanelMainMenu(0.25f, 0f);
            tfTitle.DOKill();
            // These off-screen positions are the start points the OnShow tweens move the panels in
            // from.
            tfTitle.DOAnchorPosX(918f, 0.2f).SetEase(Ease.OutSine);
            tfBottom.DOKill();
            tfBottom.DOAnchorPosY(-168f, 0.25f).SetEase(Ease.OutSine);
            tfPnlSkill1.DOKill();
            tfPnlSkill1.DOAnchorPosX(1078f, 0.2f).SetEase(Ease.OutSine);
            tfPnlSkill2.DOKill();
            tfPnlSkill2.DOAnchorPosX(1078f, 0.2f).SetEase(Ease.OutSine);
            tfPnlSkill3.DOKill();
            tfPnlSkill3.DOAnchorPosX(1078f, 0.2f).SetEase(Ease.OutSine);
            tfPnlUpHealth.DOKill();
            tfPnlUpHealth.DOAnchorPosX(1078f, 0.2f).SetEase(Ease.OutSine);
        }

        /// <summary>
        /// Points the tutorial at the open button and turns on the first hero toggle of the choose
        /// panel, so the tutorial starts from that hero.
        /// </summary>
        public void ShowTut()
        {
            MainMenuUIController.instance.pnlTutorial.ShowTut(btOpen.transform, Vector2.zero, 2);
            pnlChooseHero.listTgChooseHero[0].isOn = true;
        }

        /// <summary>
        /// Rebuilds the panel for _tempPlayerInfo: isDeveloping wins over everything, then unlocked
        /// heroes get the upgrade panel and locked ones get the unlock panel.
        /// </summary>
        public void UpdateInfo()
        {
            if (_tempPlayerInfo.isDeveloping)
            {
                gojPnlCommingSoon.SetActive(true);
                gojPnlUnlock.SetActive(false);
                gojPnlUpgrade.SetActive(false);
                return;
            }
            if (_tempPlayerInfo.isUnlocked)
            {
                gojPnlCommingSoon.SetActive(false);
                gojPnlUnlock.SetActive(false);
                gojPnlUpgrade.SetActive(true);
                imgIconBaseAttack.sprite = _tempPlayerInfo.skillIcon.baseAttack;
                imgIconSkill1.sprite = _tempPlayerInfo.skillIcon.skill1;
                // Skill names are mapped to display text through translatetext; a name with no
                // entry is shown as it is.
                txtSkill1Name.text = translatetext(_tempPlayerInfo.skillData.skill1.skillName.ToString());
                imgIconSkill2.sprite = _tempPlayerInfo.skillIcon.skill2;
                txtSkill2Name.text = translatetext(_tempPlayerInfo.skillData.skill2.skillName.ToString());
                // All four tracks are redrawn, since a different hero may have been picked.
                UpdateInfoSkill(0);
                UpdateInfoSkill(1);
                UpdateInfoSkill(2);
                UpdateInfoSkill(3);
            }
            else
            {
                gojPnlCommingSoon.SetActive(false);
                gojPnlUnlock.SetActive(true);
                gojPnlUpgrade.SetActive(false);
                // The hero name is upper-cased before lookup because the keys in translate are
                // upper-case.
                txtHeroName.text = translate(_tempPlayerInfo.heroName.ToString().ToUpper());
                txtHeroDescription.text = translate(_tempPlayerInfo.heroDescription);
                // The store price text is filled even though the money button stays hidden from
                // Awake on.
                txtUnlockPriceMoney.text = InappController.Instance.GetPrice(InappController.Instance.shopConfig.GetNonComsumableInAppId(_tempPlayerInfo.purchaseName));
                // Only one in-game unlock button is shown, chosen by moneyType; both read the same
                // unlockPrice, and the other price text keeps whatever it had.
                if (_tempPlayerInfo.moneyType == MoneyType.Gem)
                {
                    txtUnlockPriceGem.text = _tempPlayerInfo.unlockPrice.ToString();
                    btUnlockByGem.gameObject.SetActive(true);
                    btUnlockByCoin.gameObject.SetActive(false);
                }
                else
                {
                    txtUnlockPriceCoin.text = _tempPlayerInfo.unlockPrice.ToString();
                    btUnlockByGem.gameObject.SetActive(false);
                    btUnlockByCoin.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Redraws one upgrade row by track number (0 to 3): its value text, price or max marker,
        /// and progress fill. OnUpgradeClick calls it with the track just bought.
        /// </summary>
        private void UpdateInfoSkill(int skillIndex)
        {
            int upgradeNumber = 0;
            float maxUpgradeNumber = 0;
            switch (skillIndex)
            {
                case 0:
                    txtBaseAttackDes1Number.text = _tempPlayerInfo.skillData.baseAttack.manaRestorePerHit.ToString();
                    // The stored count is clamped to 0..upgradeInfo.Length, so a bad saved value
                    // cannot push the fill or the max check out of range.
                    upgradeNumber = Mathf.Clamp(_tempPlayerInfo.skillData.baseAttack.upgradeNumber, 0, _tempPlayerInfo.skillData.baseAttack.upgradeInfo.Length);
                    // The top level is Length - 1; with five entries the max is 4, and a count of
                    // 2 shows the price and a fill of 2 / 4 = 0.5.
                    maxUpgradeNumber = _tempPlayerInfo.skillData.baseAttack.upgradeInfo.Length - 1;
                    if (upgradeNumber < maxUpgradeNumber)
                    {
                        txtPriceUpgrade0.text = _tempPlayerInfo.currentUpgradePriceSkill0.ToString();
                        btUpgradeBaseAttack.gameObject.SetActive(true);
                        gojMaxUpgrade0.SetActive(false);
                    }
                    else
                    {
                        btUpgradeBaseAttack.gameObject.SetActive(false);
                        gojMaxUpgrade0.SetActive(true);
                    }
                    // With one or zero upgrade entries the divisor would be 0 or -1, so it is
                    // raised to 1 before the fill is worked out.
                    if (maxUpgradeNumber < 1) maxUpgradeNumber = 1;
                    imgProgressUpgradeBaseAttack.fillAmount = Mathf.Clamp01((float)upgradeNumber / maxUpgradeNumber);
                    break;
                case 1:
                    txtSkill1Des1Number.text = _tempPlayerInfo.skillData.skill1.duration.ToString();
                    upgradeNumber = Mathf.Clamp(_tempPlayerInfo.skillData.skill1.upgradeNumber, 0, _tempPlayerInfo.skillData.skill1.upgradeInfo.Length);
                    maxUpgradeNumber = _tempPlayerInfo.skillData.skill1.upgradeInfo.Length - 1;
                    if (upgradeNumber < maxUpgradeNumber)
                    {
                        txtPriceUpgrade1.text = _tempPlayerInfo.currentUpgradePriceSkill1.ToString();
                        btUpgradeSkill1.gameObject.SetActive(true);
                        gojMaxUpgrade1.SetActive(false);
                    }
                    else
                    {
                        btUpgradeSkill1.gameObject.SetActive(false);
                        gojMaxUpgrade1.SetActive(true);
                    }
                    if (maxUpgradeNumber < 1) maxUpgradeNumber = 1;
                    imgProgressUpgradeSkill1.fillAmount = Mathf.Clamp01((float)upgradeNumber / maxUpgradeNumber);
                    break;
                case 2:
                    txtSkill2Des1Number.text = _tempPlayerInfo.skillData.skill2.duration.ToString();
                    upgradeNumber = Mathf.Clamp(_tempPlayerInfo.skillData.skill2.upgradeNumber, 0, _tempPlayerInfo.skillData.skill2.upgradeInfo.Length);
                    maxUpgradeNumber = _tempPlayerInfo.skillData.skill2.upgradeInfo.Length - 1;
                    if (upgradeNumber < maxUpgradeNumber)
                    {
                        txtPriceUpgrade2.text = _tempPlayerInfo.currentUpgradePriceSkill2.ToString();
                        btUpgradeSkill2.gameObject.SetActive(true);
                        gojMaxUpgrade2.SetActive(false);
                    }
                    else
                    {
                        btUpgradeSkill2.gameObject.SetActive(false);
                        gojMaxUpgrade2.SetActive(true);
                    }
                    if (maxUpgradeNumber < 1) maxUpgradeNumber = 1;
                    imgProgressUpgradeSkill2.fillAmount = Mathf.Clamp01((float)upgradeNumber / maxUpgradeNumber);
                    break;
                case 3:
                    // Health is saved per hero apart from the skill data, and its price comes from
                    // GameConstant by the current health, not from the player info.
                    int healthValue = PlayerPrefManager.GetCurrentHealth(_tempPlayerInfo.heroName);
                    txtCurrentHealthNumber.text = healthValue.ToString();
                    if (healthValue < GameConstant.maxHealth)
                    {
                        txtPriceUpgradeHealth.text = GameConstant.GetCurrentPriceUpgradeHealth(healthValue).ToString();
                        btUpgradeHealth.gameObject.SetActive(true);
                        gojMaxUpgradeHealth.SetActive(false);
                    }
                    else
                    {
                        btUpgradeHealth.gameObject.SetActive(false);
                        gojMaxUpgradeHealth.SetActive(true);
                    }
                    // Fill is health over the cap; for example 3 with a cap of 5 gives 0.6, and a
                    // full cap hides the button and shows the max marker.
                    imgProgressUpgradeHealth.fillAmount = Mathf.Clamp01((float)healthValue / GameConstant.maxHealth);
                    break;
            }
        }

        /// <summary>
        /// Starts a store purchase for the shown hero's non-consumable product; the unlock itself
        /// happens later in OnBuySuccess. A hero with no case here buys nothing.
        /// </summary>
        private void OnClickUnlockHeroByMoney()
        {
            AudioController.SoundClickButton();
            switch (_tempPlayerInfo.heroName)
            {
                case PlayerName.Kenshin:
                    InappController.Instance.BuyProduct(InappController.Instance.shopConfig.GetNonComsumableInAppId(NonComsumableItemName.char3));
                    break;
                case PlayerName.Edger:
                    InappController.Instance.BuyProduct(InappController.Instance.shopConfig.GetNonComsumableInAppId(NonComsumableItemName.char1));
                    break;
                case PlayerName.Thor:
                    InappController.Instance.BuyProduct(InappController.Instance.shopConfig.GetNonComsumableInAppId(NonComsumableItemName.char2));
                    break;
                case PlayerName.Worgen:
                    InappController.Instance.BuyProduct(InappController.Instance.shopConfig.GetNonComsumableInAppId(NonComsumableItemName.char4));
                    break;
            }
        }

        /// <summary>
        /// Unlocks the shown hero for coins when the player has enough; otherwise offers the
        /// shortfall and unlocks nothing.
        /// </summary>
        private void OnClickUnlockHeroByCoin()
        {
            AudioController.SoundClickButton();
            int ownedCoin = PlayerPrefManager.GetCoin();
            if (ownedCoin < _tempPlayerInfo.unlockPrice)
            {
                // For example a price of 5000 with 3200 owned offers 1800 coins, and the toast
                // shows "+1800" after that purchase; the player must press unlock again.
                int coinNeedBuy = _tempPlayerInfo.unlockPrice - ownedCoin;
                PopupController.ShowBuyCoinPopup(coinNeedBuy, () =>
                {
                    PopupController.ShowToast("+" + coinNeedBuy + " 金币", ToastPost.Top);
                });
                return;
            }
            // The success sound plays before the coins are saved; coins are saved before the
            // unlock flag.
            OnUpgradeOrUnlockSuccess();
            ownedCoin -= _tempPlayerInfo.unlockPrice;
            PlayerPrefManager.SetCoin(ownedCoin);
            txtCoin.text = ownedCoin.ToString();
            PlayerPrefManager.SetUnlockedPlayer(_tempPlayerInfo.heroName, true);
            // UpdateInfo redraws the panel from the hero's info, and RefreshInfo updates the hero
            // image at currentHeroIndex.
            UpdateInfo();
            listHeroImg[currentHeroIndex].RefreshInfo();
        }

        /// <summary>
        /// Same flow as the coin unlock but paid in gems; when gems are short it only shows a
        /// message and offers no gem purchase.
        /// </summary>
        private void OnClickUnlockHeroByGem()
        {
            AudioController.SoundClickButton();
            int ownedGem = PlayerPrefManager.GetGem();
            if (ownedGem < _tempPlayerInfo.unlockPrice)
            {
                PopupController.ShowPopup("没有足够的钻石!");
                return;
            }
            OnUpgradeOrUnlockSuccess();
            ownedGem -= _tempPlayerInfo.unlockPrice;
            PlayerPrefManager.SetGem(ownedGem);
            txtGem.text = ownedGem.ToString();
            PlayerPrefManager.SetUnlockedPlayer(_tempPlayerInfo.heroName, true);
            UpdateInfo();
            listHeroImg[currentHeroIndex].RefreshInfo();
        }

        /// <summary>
        /// Buys one level on track skillIndex with coins. Every shortfall branch returns early, so
        /// only successful purchases reach the shared tail that saves coins and redraws that row.
        /// </summary>
        private void OnUpgradeClick(int skillIndex)
        {
            int ownedCoin = PlayerPrefManager.GetCoin();
            switch (skillIndex)
            {
                case 0:
                    // In the tutorial the pointer moves to the back button as soon as base attack
                    // is pressed, even if the player cannot pay.
                    if (GameManager.instance.tutorialStep == TutorialStep.UpgradeCharacter)
                    {
                        MainMenuUIController.instance.pnlTutorial.Completed();
                        MainMenuUIController.instance.pnlTutorial.ShowTut(btBack.transform, new Vector2(0f, 0f), 3);
                    }
                    if (ownedCoin < _tempPlayerInfo.currentUpgradePriceSkill0)
                    {
                        AudioController.SoundClickButton();
                        // The popup offers only the missing amount; for example a price of 300
                        // with 120 owned offers 180.
                        int coinNeedBuy = _tempPlayerInfo.currentUpgradePriceSkill0 - ownedCoin;
                        PopupController.ShowBuyCoinPopup(coinNeedBuy, () =>
                        {
                            PopupController.ShowToast("+" + coinNeedBuy + " 金币", ToastPost.Top);
                        });
                        return;
                    }
                    OnUpgradeOrUnlockSuccess();
                    ownedCoin -= _tempPlayerInfo.currentUpgradePriceSkill0;
                    // The level change itself is done by the player info object, which keeps its
                    // own price fields such as currentUpgradePriceSkill0.
                    _tempPlayerInfo.UpgradeBaseAttack();
                    Analytics.LogSpentCredit("upgradeBaseAttack", _tempPlayerInfo.currentUpgradePriceSkill0);
                    break;
                case 1:
                    if (ownedCoin < _tempPlayerInfo.currentUpgradePriceSkill1)
                    {
                        AudioController.SoundClickButton();
                        int coinNeedBuy = _tempPlayerInfo.currentUpgradePriceSkill1 - ownedCoin;
                        PopupController.ShowBuyCoinPopup(coinNeedBuy, () =>
                        {
                            PopupController.ShowToast("+" + coinNeedBuy + " 金币", ToastPost.Top);
                        });
                        return;
                    }
                    OnUpgradeOrUnlockSuccess();
                    ownedCoin -= _tempPlayerInfo.currentUpgradePriceSkill1;
                    _tempPlayerInfo.UpgradeSkill1();
                    Analytics.LogSpentCredit("upgradeSkill1", _tempPlayerInfo.currentUpgradePriceSkill1);
                    break;
                case 2:
                    if (ownedCoin < _tempPlayerInfo.currentUpgradePriceSkill2)
                    {
                        AudioController.SoundClickButton();
                        int coinNeedBuy = _tempPlayerInfo.currentUpgradePriceSkill2 - ownedCoin;
                        PopupController.ShowBuyCoinPopup(coinNeedBuy, () =>
                        {
                            PopupController.ShowToast("+" + coinNeedBuy + " 金币", ToastPost.Top);
                        });
                        return;
                    }
                    OnUpgradeOrUnlockSuccess();
                    ownedCoin -= _tempPlayerInfo.currentUpgradePriceSkill2;
                    _tempPlayerInfo.UpgradeSkill2();
                    Analytics.LogSpentCredit("upgradeSkill2", _tempPlayerInfo.currentUpgradePriceSkill2);
                    break;
                case 3:
                    // Health goes up one point per purchase, priced by its value before the
                    // increase; for example health 3 is priced at GetCurrentPriceUpgradeHealth(3)
                    // and saved as 4.
                    int healthValue = PlayerPrefManager.GetCurrentHealth(_tempPlayerInfo.heroName);
                    int priceValue = GameConstant.GetCurrentPriceUpgradeHealth(healthValue);
                    if (ownedCoin < priceValue)
                    {
                        AudioController.SoundClickButton();
                        int coinNeedBuy = priceValue - ownedCoin;
                        PopupController.ShowBuyCoinPopup(coinNeedBuy, () =>
                        {
                            PopupController.ShowToast("+" + coinNeedBuy + " 金币", ToastPost.Top);
                        });
                        return;
                    }
                    OnUpgradeOrUnlockSuccess();
                    ownedCoin -= priceValue;
                    healthValue += 1;
                    PlayerPrefManager.SetCurrentHealth(_tempPlayerInfo.heroName, healthValue);
                    Analytics.LogSpentCredit("upgradeHealth", priceValue);
                    break;
            }
            // Shared tail: writes the reduced balance, then redraws only the track that changed
            // and plays the hero image's animation.
            PlayerPrefManager.SetCoin(ownedCoin);
            txtCoin.text = ownedCoin.ToString();
            UpdateInfoSkill(skillIndex);
            listHeroImg[currentHeroIndex].PlayAnim();
            PopupController.ShowToast("成功!", ToastPost.Top);
        }

        /// <summary>
        /// Plays the first two clips of soundUpgrade together as the feedback for every unlock and
        /// upgrade.
        /// </summary>
        private void OnUpgradeOrUnlockSuccess()
        {
            soundUpgrade.PlayOneShot(soundUpgrade.listAudio[0]);
            soundUpgrade.PlayOneShot(soundUpgrade.listAudio[1]);
        }

        /// <summary>
        /// Toggle listener; only the toggle being turned on acts, so the off event from the
        /// previously chosen toggle is ignored.
        /// </summary>
        private void OnHeroChoosed(bool value, int index)
        {
            if (value)
            {
                _tempPlayerInfo = listPlayerInfo[index];
                UpdateInfo();
                // Images swap at once, with no tween, and only after the opening fade and when a
                // different hero is picked; currentHeroIndex changes only here and in OnShow.
                if (isNeedChangeHeroImage && index != currentHeroIndex)
                {
                    listHeroImg[index].MoveToPanelUpgradeImmediate();
                    listHeroImg[currentHeroIndex].MoveToMainMenuImmediate();
                    currentHeroIndex = index;
                }
            }
        }

        /// <summary>
        /// Maps a finished store purchase to a hero unlock by checking whether the product id
        /// contains each hero's product id. The checks are separate ifs, not else-ifs, so an id
        /// matching more than one would unlock each of them.
        /// </summary>
        private void OnBuySuccess(Product e)
        {
            if (e.definition.id.Contains(InappController.Instance.shopConfig.GetNonComsumableInAppId(NonComsumableItemName.char4)))
            {
                PlayerPrefManager.SetUnlockedPlayer(PlayerName.Worgen, true);
                OnUpgradeOrUnlockSuccess();
                UpdateInfo();
                // The refresh targets the hero image at currentHeroIndex, the one shown when the
                // purchase finished.
                listHeroImg[currentHeroIndex].RefreshInfo();
            }
            if (e.definition.id.Contains(InappController.Instance.shopConfig.GetNonComsumableInAppId(NonComsumableItemName.char3)))
            {
                PlayerPrefManager.SetUnlockedPlayer(PlayerName.Kenshin, true);
                OnUpgradeOrUnlockSuccess();
                UpdateInfo();
                listHeroImg[currentHeroIndex].RefreshInfo();
            }
            if (e.definition.id.Contains(InappController.Instance.shopConfig.GetNonComsumableInAppId(NonComsumableItemName.char1)))
            {
                PlayerPrefManager.SetUnlockedPlayer(PlayerName.Edger, true);
                OnUpgradeOrUnlockSuccess();
                UpdateInfo();
                listHeroImg[currentHeroIndex].RefreshInfo();
            }
            if (e.definition.id.Contains(InappController.Instance.shopConfig.GetNonComsumableInAppId(NonComsumableItemName.char2)))
            {
                PlayerPrefManager.SetUnlockedPlayer(PlayerName.Thor, true);
                OnUpgradeOrUnlockSuccess();
                UpdateInfo();
                listHeroImg[currentHeroIndex].RefreshInfo();
            }
        }

        /// <summary>
        /// Maps the upper-case skill names UpdateInfo passes in to display text by exact match; any
        /// other string is returned unchanged.
        /// </summary>
        public string translatetext(string text)
        {
            if (text == "TIDE")
            {
                return "大刀斩";
            }
            if (text == "GHOSTSHIP")
            {
                return "幽灵船";
            }
            if (text == "FURY")
            {
                return "旋风斩";
            }
            if (text == "FLASH")
            {
                return "千本樱";
            }
            if (text == "CHAIN")
            {
                return "闪电链";
            }
            if (text == "WRATH")
            {
                return "雷神之怒";
            }
            if (text == "NINJUTSU")
            {
                return "分身";
            }
            if (text == "SHURIKEN")
            {
                return "忍镖";
            }
            if (text == "RAGE")
            {
                return "变身";
            }
            if (text == "FEAST")
            {
                return "盛宴";
            }

            return text;
        }
        /// <summary>
        /// Maps hero names, upper-cased by UpdateInfo, and whole hero descriptions to display text.
        /// Descriptions must match exactly, including their quotation marks; anything else is
        /// returned unchanged.
        /// </summary>
        public string translate(string text)
        {
            if (text == "RAVEN")
            {
                return "瑞文";
            }
            if (text == "THOR")
            {
                return "托尔";
            }
            if (text == "WORGEN")
            {
                // This entry ends with a trailing space, which stays in the shown name.
                return "狼人 ";
            }
            if (text == "EDGER")
            {
                return "埃杰尔";
            }
            if (text == "KENSHIN")
            {
                return "显慎";
            }

            if (text == "\"I free you from life!\"")
            {
                return "\"我把你从生活中解放出来\"";
            }
            if (text == "\"Did you hear the voice from high?\"")
            {
                return "\"你听到从高处传来的声音了吗?\"";
            }

            if (text == "\"Shhhhhhh.....!\"")
            {
                return "\"嘶嘶嘶嘶嘶嘶嘶.....!\"";
            }
            if (text == "\"I am blade's master!\"")
            {
                return "\"我是刀锋的主人!\"";
            }

            return text;
        }

    }
}
