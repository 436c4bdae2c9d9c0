/*
 * Drives the in-run HUD: it fades the panel in and out, shows distance and combo, wires the skill
 * and bonus-item buttons, and moves a progress marker between boss positions. Awake wires the
 * buttons, calls ResetValue to use up the bonus-item flags stored on GameManager, and loads
 * per-character skill sprites. After that, other gameplay code pushes values through the public
 * setters. isShowing gates the Escape key and app-pause handling; OnShow, OnHide and
 * GameStateChange messages for GameStart and Play set it. Pausing hides this panel and shows the
 * pause panel.
 */
using System.Text;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace GameScripts {
public class PanelGamePlay : MonoBehaviour {

    /// <summary>
    /// Faded by OnShow and OnHide; its alpha is the only visibility change this class makes to the
    /// whole panel.
    /// </summary>
    public CanvasGroup m_CanvasGroup;

    /// <summary>
    /// Fade durations in seconds. The fades use SetUpdate(true), so they advance even when
    /// Time.timeScale is zero.
    /// </summary>
    public float showTime = 1f;
    public float hideTime = 1f;

    public Button btPause;

    [Header("Skill UI")]
    public Button btBaseAttack;
    public Button btSkill1;
    public Button btSkill2;

    public ParticleSystem ptcsSkillCanUse1;
    public ParticleSystem ptcsSkillCanUse2;

    public Image imgIconBaseAttack;
    public Image imgIconSkill1;
    public Image imgIconSkill2;

    public Image imgOverlayBaseAttack;
    public Image imgOverlaySkill1;
    public Image imgOverlaySkill2;

    [Header("Display Info")]
    //MetterRun
    public Text txtMetterRun;
    /// <summary>
    /// Countdown in seconds that throttles the distance text to one refresh per 0.2 s. It starts at
    /// 0, so the first Update refreshes at once.
    /// </summary>
    float _delaySetMetterRunText;
    /// <summary>
    /// Reused buffer that is emptied and refilled on each refresh; its initial "m" content is
    /// discarded by the first refresh.
    /// </summary>
    StringBuilder sbMetterRun = new StringBuilder("m");

    //Combo
    public Text txtCombo;
    public CanvasGroup cvgCombo;
    /// <summary>
    /// Current combo fade, kept so a new combo can kill it and restart the hold-then-fade.
    /// </summary>
    Tweener tweenCombo;

    //PlayerHealth
    [Header("Player Health Bar")]
    public FadeHealthBar playerHealthBar;

    //GameProgress
    [Header("Game Progress")]
    public RectTransform rtfPlayerMark;
    /// <summary>
    /// Anchored positions of the four boss markers; ReportProgress walks the player mark along
    /// Vector2.zero → boss1 → boss2 → boss3 → boss4.
    /// </summary>
    public Vector2 boss1Pos;
    public Vector2 boss2Pos;
    public Vector2 boss3Pos;
    public Vector2 boss4Pos;

    //BonusItem
    [Header("BonusItem")]
    public Button btHP;
    public Button btShield;
    public Button btMagnet;

    /// <summary>
    /// Tint for an unusable action icon: white at 20% alpha.
    /// </summary>
    Color colorDisableButton = new Color(1f, 1f, 1f, 0.2f);

    /// <summary>
    /// While false, Escape and application pause do not open the pause panel.
    /// </summary>
    bool isShowing;

    /// <summary>
    /// Running panel fade; OnShow and OnHide kill it first so two fades never fight over the same
    /// alpha.
    /// </summary>
    Tweener _tweener;

    #region Implementation of MonoBehaviour
    private void Awake() {
        btPause.onClick.AddListener(OnClickPause);

        // Runs before the icons are loaded; it reads the GameManager bonus flags and then clears
        // them.
        ResetValue();

        btBaseAttack.onClick.AddListener(InputController.OnClickBt0);
        btSkill1.onClick.AddListener(InputController.OnClickBt1);
        btSkill2.onClick.AddListener(InputController.OnClickBt2);

        var playerName = GameManager.instance.playingCharacter;
        // The character enum is cast to int to pick the asset, so a value of 2 loads
        // "SkillIcon/SkillIcon_2" from Resources. If no asset matches, skillIcon is null and the
        // following lines throw.
        var skillIcon = Resources.Load<SkillIcon>("SkillIcon/SkillIcon_" + (int)playerName);

        imgIconBaseAttack.sprite = skillIcon.baseAttack;
        imgIconSkill1.sprite = skillIcon.skill1;
        imgIconSkill2.sprite = skillIcon.skill2;

        imgOverlayBaseAttack.sprite = skillIcon.baseAttackOverlay;
        // Both skills share one overlay sprite; only the base attack has its own.
        imgOverlaySkill1.sprite = skillIcon.skillOverlay;
        imgOverlaySkill2.sprite = skillIcon.skillOverlay;

        btHP.onClick.AddListener(OnClickHP);
        btMagnet.onClick.AddListener(OnClickMagnet);
        btShield.onClick.AddListener(OnClickShield);

        // Until the tutorial is completed, all bonus buttons stay hidden, whatever ResetValue
        // showed from the flags.
        if (GameManager.instance.tutorialStep != TutorialStep.Completed) {
            btHP.gameObject.SetActive(false);
            btMagnet.gameObject.SetActive(false);
            btShield.gameObject.SetActive(false);
        }
        
        isShowing = false;
        
        // OnDestroy removes this handler again so the message manager keeps no reference to a
        // destroyed panel.
        CustomMessage.MessageManager.AddListener<GameState>(CustomMessage.MessageName.GameStateChange, OnGameStateChange);
    }
    private void OnDestroy() {
        CustomMessage.MessageManager.RemoveListener<GameState>(CustomMessage.MessageName.GameStateChange, OnGameStateChange);
    }

    private void Update() {
        _delaySetMetterRunText -= Time.deltaTime;
        if (_delaySetMetterRunText <= 0) {
            _delaySetMetterRunText = 0.2f;
            SetMetterRun((int)GameController.instance.metterRun);
        }

        // In the gameplay tutorial step, the distance text still updates but Escape is ignored, so
        // the tutorial run cannot be paused this way.
        if (GameManager.instance.tutorialStep == TutorialStep.GamePlay ) {
            return;
        }
        
        if (isShowing) {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                OnClickPause();
            }
        }
    }

    void OnApplicationPause(bool pauseStatus) {
        if (GameManager.instance.tutorialStep == TutorialStep.GamePlay ) {
            return;
        }
        
        // The pause event that comes while an ad is in front is swallowed once and the flag is
        // cleared, so the pause panel does not open.
        if (GameManager.instance.isAdShowing) {
            GameManager.instance.isAdShowing = false;
            return;
        }
        
        if (isShowing) {
            // Only the pausing direction opens the pause panel; resuming does nothing here.
            if (pauseStatus) {
                OnClickPause();
            }
        }
    }
    #endregion

    #region Public Method
    public void OnShow() {
        isShowing = true;

        // OnHide deactivated these objects, so they are reactivated here. They replay only for
        // skills whose buttons are currently interactable.
        ptcsSkillCanUse1.gameObject.SetActive(true);
        ptcsSkillCanUse2.gameObject.SetActive(true);

        if (btSkill1.interactable) { ptcsSkillCanUse1.Play(); }
        if (btSkill2.interactable) { ptcsSkillCanUse2.Play(); }

        if (_tweener != null) {
            _tweener.Kill();
        }

        _tweener = m_CanvasGroup.DOFade(1f, showTime).SetUpdate(true);
    }
    public void OnHide() {
        isShowing = false;

        ptcsSkillCanUse1.Stop();
        ptcsSkillCanUse2.Stop();

        ptcsSkillCanUse1.gameObject.SetActive(false);
        ptcsSkillCanUse2.gameObject.SetActive(false);

        if (_tweener != null) {
            _tweener.Kill();
        }

        _tweener = m_CanvasGroup.DOFade(0f, hideTime).SetUpdate(true);
    }

    void OnClickPause() {
        GGManager.showAD (5);
        AudioController.SoundClickButton();
        // Hiding first clears isShowing, so Escape and app pause stop triggering until the HUD is
        // shown again.
        OnHide();
        GamePlayUIController.instance.pnlPause.OnShow();
    }

    void SetMetterRun(int m) {
        // Remove(0, Length) empties the buffer while keeping its capacity; for example, 125
        // becomes "125 " followed by the unit suffix.
        sbMetterRun.Remove(0, sbMetterRun.Length);
        sbMetterRun.AppendFormat("{0} 米", m);
        txtMetterRun.text = sbMetterRun.ToString();
    }

    public void SetPlayerHealth(float health) {
        playerHealthBar.SetPlayerHealth(health);
    }
    
    public void SetCombo(int combo) {
        txtCombo.text = combo.ToString();

        // Alpha snaps to full on every call, then the fade waits 1 s and lasts 1 s, so the combo
        // vanishes 2 s after the last hit.
        cvgCombo.alpha = 1f;
        if (tweenCombo != null) {
            tweenCombo.Kill();
        }

        tweenCombo = cvgCombo.DOFade(0f, 1f)
            .SetDelay(1f);
    }

    
    
    #region OnClick BonusItemButton
    void OnClickHP() {
        // Each bonus button is single use: it hides itself and then broadcasts CollectItem with
        // its item type for listeners to apply.
        btHP.gameObject.SetActive(false);
        
        CustomMessage.MessageManager.Broadcast(CustomMessage.MessageName.CollectItem, CollectiblesItemType.HealthItem);
    }
    void OnClickMagnet() {
        btMagnet.gameObject.SetActive(false);
        
        CustomMessage.MessageManager.Broadcast(CustomMessage.MessageName.CollectItem, CollectiblesItemType.MagnetItem);
    }
    void OnClickShield() {
        btShield.gameObject.SetActive(false);
        
        CustomMessage.MessageManager.Broadcast(CustomMessage.MessageName.CollectItem, CollectiblesItemType.ShieldItem);
    }
    #endregion

    #region OnClick Skill Button
    public void SetBaseAttackOverlay(float val) {
        // Clamped, so a value of 1.3 fills fully and -0.2 empties; ResetValue passes 1 for all
        // three overlays.
        imgOverlayBaseAttack.fillAmount = Mathf.Clamp01(val);
    }
    public void SetSkill1Overlay(float val) {
        imgOverlaySkill1.fillAmount = Mathf.Clamp01(val);
    }
    public void SetSkill2Overlay(float val) {
        imgOverlaySkill2.fillAmount = Mathf.Clamp01(val);
    }

    public void SetBaseAttackInteractable(bool status) {
        btBaseAttack.interactable = status;
        imgIconBaseAttack.color = status ? Color.white : colorDisableButton;
    }
    public void SetSkill1Interactable(bool status) {
        btSkill1.interactable = status;
        imgIconSkill1.color = status ? Color.white : colorDisableButton;

        // Clear on disable removes particles already emitted, so the glow vanishes at once instead
        // of dying out.
        if (status) {
            ptcsSkillCanUse1.Play();
        } else {
            ptcsSkillCanUse1.Stop();
            ptcsSkillCanUse1.Clear();
        }
    }
    public void SetSkill2Interactable(bool status) {
        btSkill2.interactable = status;
        imgIconSkill2.color = status ? Color.white : colorDisableButton;

        if (status) {
            ptcsSkillCanUse2.Play();
        } else {
            ptcsSkillCanUse2.Stop();
            ptcsSkillCanUse2.Clear();
        }
    }
    #endregion

    public void ReportProgress(int boss, float progress) {
        // boss 0 to 3 picks a segment and progress is the Lerp factor, clamped to 0..1 by
        // Vector2.Lerp; boss 1 at 0.5 puts the mark midway between boss1Pos and boss2Pos. Any
        // other index leaves the mark where it is.
        switch (boss) {
            case 0:
                rtfPlayerMark.anchoredPosition = Vector2.Lerp(Vector2.zero, boss1Pos, progress);
                break;
            case 1:
                rtfPlayerMark.anchoredPosition = Vector2.Lerp(boss1Pos, boss2Pos, progress);
                break;
            case 2:
                rtfPlayerMark.anchoredPosition = Vector2.Lerp(boss2Pos, boss3Pos, progress);
                break;
            case 3:
                rtfPlayerMark.anchoredPosition = Vector2.Lerp(boss3Pos, boss4Pos, progress);
                break;
        }
    }
    #endregion

    #region Private Method
    public void ResetValue() {
        // The flags are used up: buttons appear for items that were set, then the flags are
        // cleared so a later run starts without them unless they are set again.
        btHP.gameObject.SetActive(GameManager.instance.bonusItem.isHealth);
        btMagnet.gameObject.SetActive(GameManager.instance.bonusItem.isMagnet);
        btShield.gameObject.SetActive(GameManager.instance.bonusItem.isShield);

        GameManager.instance.bonusItem.isHealth = false;
        GameManager.instance.bonusItem.isMagnet = false;
        GameManager.instance.bonusItem.isShield = false;

        ptcsSkillCanUse1.Play();
        ptcsSkillCanUse2.Play();

        SetBaseAttackInteractable(true);
        SetSkill1Interactable(true);
        SetSkill2Interactable(true);

        SetBaseAttackOverlay(1);
        SetSkill1Overlay(1);
        SetSkill2Overlay(1);

        // Mark returns to the start of the first segment.
        rtfPlayerMark.anchoredPosition = Vector2.zero;
    }

    void OnGameStateChange(GameState gameState) {
        // Only GameStart and Play set isShowing; other states leave it unchanged, and only OnHide
        // clears it.
        switch (gameState) {
            case GameState.GameStart:
            case GameState.Play:
                isShowing = true;
                break;
        }
    }
    #endregion
}
}
