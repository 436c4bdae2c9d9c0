/*
 * Main-menu panel: wires the menu buttons, shows the soul count and a tutorial pointer on Fight,
 * and offers a double-reward purchase with a countdown. Awake resets the time scale and registers
 * listeners. Start sets the try character and decides whether the double-reward button appears.
 * OnShowComplete starts the upgrade tutorial or counts menu showings. Escape opens the quit popup
 * only when no other menu or popup is open, and Setting and Credit act only while the main menu is
 * showing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameScripts {
public class PanelMainMenu : BasePanelUI {
    public GameObject gojTut;
    public PopupSellController pnlSellController;
    public PanelStartGameShop pnlStartGameShop;

    public Toggle tgMenu;
    public Animator animatorTgMenu;

    public Button btBack;
    public Button btFight;
    public Button btSetting;
    public Button btAchievement;
    public Button btCredit;
    
    public Button btBuyDoubleReward;
    public Text txtCountDowBuyDoubleReward;

    public Button btBuySoul;
    public Text txtSoulNumber;
    
    CanvasGroup m_CanvasGroup;

    float _delayUpdateTextTime;
    
    #region Implementation of MonoBehaviour

    void Awake() {
        // Forces normal time so tweens, animators and scaled waits in the menu run at full speed,
        // whatever value the time scale held before.
        Time.timeScale = 1;

        if (GameManager.instance.tutorialStep != TutorialStep.Completed) {
            gojTut.SetActive(true);
        }
        
        btBuySoul.onClick.AddListener(OnClickBuySoul);
        // Shown once here; only the buy-soul callback refreshes it.
        txtSoulNumber.text = PlayerPrefManager.numberSoul.ToString();

        tgMenu.onValueChanged.AddListener(TgMainMenu);
        btBack.onClick.AddListener(OnClickBack);
        btFight.onClick.AddListener(OnClickFight);
        btAchievement.onClick.AddListener(OnAchievementClick);
        btSetting.onClick.AddListener(OnClickSetting);
        btCredit.onClick.AddListener(OnCreditClick);

        m_CanvasGroup = GetComponent<CanvasGroup>();
        
        Analytics.LogSceneName(null);
    }

    void Start() {
        GameManager.instance.tryCharacter = PlayerName.Raven;

        if (GameManager.instance.tutorialStep == TutorialStep.NotPlayedYet ||
            GameManager.instance.tutorialStep == TutorialStep.GamePlay) {
            MainMenuUIController.instance.pnlTutorial.ShowTut(btFight.transform, new Vector2(0, 18), 0);
        }

        // Hidden if no game has been played, the countdown has run out, or double coin is already
        // owned; the click listener is added only when the button is shown.
        if (GameManager.instance.playGameCount == 0 || GameManager.instance.countDowBuyDoubleReward <= 0 ||
            PlayerPrefManager.GetDoubleCoin()) {
            btBuyDoubleReward.gameObject.SetActive(false);
        } else {
            btBuyDoubleReward.gameObject.SetActive(true);
            btBuyDoubleReward.onClick.AddListener(OnClickBuyDoubleReward);
        }
    }

    void Update() {
        _delayUpdateTextTime -= Time.deltaTime;
        if (_delayUpdateTextTime <= 0) {
            // Refreshes twice a second, even while the button is hidden.
            _delayUpdateTextTime = 0.5f;
            txtCountDowBuyDoubleReward.text = GameConstant.ConvertTime(GameManager.instance.countDowBuyDoubleReward);
        }

        // Every listed menu and popup must be closed, so Escape only acts from the bare main menu.
        if (MainMenuUIController.instance.isMainMenuShowing &&
            !MainMenuUIController.instance.isUpgradeMenuShowing &&
            !PopupController.isShowing &&
            !pnlSellController.isShowing &&
            !MainMenuUIController.instance.isPopupStartShopShowing &&
            !MainMenuUIController.instance.isDailyGiftPopupShowing) {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                PopupController.ShowPopupQuitGame();
            }
        }
    }

    #endregion

    public override void OnShowComplete() {
        base.OnShowComplete();

        if (GameManager.instance.tutorialStep ==  TutorialStep.UpgradeCharacter) {
            MainMenuUIController.instance.pnlUpgrade.ShowTut();
        }

        if (GameManager.instance.tutorialStep == TutorialStep.Completed) {
            // Showings are counted only after the tutorial is completed.
            PlayerPrefManager.SetShowMainMenuCount(PlayerPrefManager.GetShowMainMenuCount() + 1);
        }
    }

    void TgMainMenu(bool v) {
        if (v) {
            AudioController.SoundClickButton();
        }

        // Both bools are set as complements so the animator always sees exactly one of pressed and
        // unpressed.
        animatorTgMenu.SetBool("isPressed", v);
        animatorTgMenu.SetBool("isUnPressed", !v);
        GGManager.showAD (1);
    }

       
    void OnClickBack() {
        AudioController.SoundClickButton();
        PopupController.ShowPopupQuitGame();
    }

    void OnClickFight() {
        AudioController.SoundClickButton();
        // Closes the pointer that Start showed for the same tutorial steps before opening the
        // start shop.
        if (GameManager.instance.tutorialStep == TutorialStep.NotPlayedYet || GameManager.instance.tutorialStep == TutorialStep.GamePlay) {
            MainMenuUIController.instance.pnlTutorial.Completed();
        }
        pnlStartGameShop.Show();
    }

    void OnClickSetting() {
        if (!MainMenuUIController.instance.isMainMenuShowing) {
            return;
        }

        AudioController.SoundClickButton();
        // Turning the toggle off fires TgMainMenu(false), which plays the unpressed animation
        // without a click sound.
        tgMenu.isOn = false;
        
        MainMenuUIController.instance.pnlTopMenu.OpenTopMenu(PanelTopMenu.TopMenu.Setting);
    }

    void OnCreditClick() {
        if (!MainMenuUIController.instance.isMainMenuShowing) {
            return;
        }

        AudioController.SoundClickButton();
        tgMenu.isOn = false;

        MainMenuUIController.instance.pnlTopMenu.OpenTopMenu(PanelTopMenu.TopMenu.Credit);
    }

    void OnAchievementClick() {
        if (!MainMenuUIController.instance.isMainMenuShowing) {
            return;
        }

        AudioController.SoundClickButton();
        PopupController.ShowToast("敬请期待 !", ToastPost.Top);
    }

    void OnClickBuyDoubleReward() {
        AudioController.SoundClickButton();
        // Passes a callback that hides the offer button; the popup decides when to call it.
        PopupController.ShowPopupBuyDoubleReward(() => btBuyDoubleReward.gameObject.SetActive(false));
    }

    void OnClickBuySoul() {
        AudioController.SoundClickButton();
        // The callback ignores its argument and rereads the soul count from PlayerPrefManager.
        PopupController.ShowPopupBuySoul(v => { txtSoulNumber.text = PlayerPrefManager.numberSoul.ToString(); });
    }

    void toastText(object str) {
// Create AndroidJavaObject
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
        AndroidJavaClass Toast = new AndroidJavaClass("android.widget.Toast");
        AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");


// Pass UI Thread
        currentActivity.Call ("runOnUiThread", new AndroidJavaRunnable (delegate () {
            // Runs on the Android UI thread, where the widget toast must be created; it shows the
            // string form of str for the short duration.
            AndroidJavaObject javaString = new AndroidJavaObject("java.lang.String", str.ToString());
            Toast.CallStatic<AndroidJavaObject>("makeText", context, javaString, Toast.GetStatic<int> ("LENGTH_SHORT")).Call ("show");
        }));
    }




}
}
