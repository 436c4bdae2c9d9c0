/*
 * Runs a scripted tutorial over one gameplay run as a linear state machine: Jump → DoubleJump →
 * NormalAttack → Skill1 → Skill2 → BonusShield → Completed. The first two steps advance in Update
 * by polling the player's state. The later steps advance when the highlighted button is clicked.
 * Each step entry swaps hint objects or moves the overlay pointer and shows a completion toast,
 * and entering Completed sets the GameManager tutorial step to OpenShop.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameScripts {
public class PanelGamePlayTutorial : MonoBehaviour {

    TutorialStep _currentState;

    /// <summary>
    /// Local enum, separate from GameScripts.TutorialStep, which GameManager uses and which is
    /// fully qualified below.
    /// </summary>
    public enum TutorialStep {
        Jump, DoubleJump, NormalAttack, Skill1, Skill2, BonusShield, Completed
    }

    TutorialStep currentTutStep {
        get { return _currentState; }
        set {
            // Assigning the current step again does nothing, so the per-frame polling in Update
            // enters each step only once.
            if (_currentState == value) {
                return;
            }
            OnEnterState(value);
        }
    }

    void OnEnterState(TutorialStep enterState) {
        _currentState = enterState;

        switch (enterState) {
            case TutorialStep.Jump:
                tutJump.SetActive(true);
                break;
            case TutorialStep.DoubleJump:
                tutJump.SetActive(false);
                tutDoubleJump.SetActive(true);
                
                // Every entry after Jump announces completion of the previous step.
                PopupController.ShowToast("完成!", ToastPost.Center);
                break;
           case TutorialStep.NormalAttack:
                PopupController.ShowToast("完成!", ToastPost.Center);
                
                tutDoubleJump.SetActive(false);
                tutorial.ShowTut(btBaseAttack.transform, Vector2.zero ,directEnum: 0);
                break;
            case TutorialStep.Skill1:
                PopupController.ShowToast("完成!", ToastPost.Center);
                
                // The previous pointer is closed before the overlay points at the next button.
                tutorial.Completed();
                tutorial.ShowTut(btSkill1.transform, Vector2.zero, directEnum: 0);
                break;
            case TutorialStep.Skill2: 
                PopupController.ShowToast("完成!", ToastPost.Center);
                
                tutorial.Completed();
                tutorial.ShowTut(btSkill2.transform, Vector2.zero, directEnum: 0);
                break;
            case TutorialStep.BonusShield:
                tutorial.Completed();
                
                // The shield pointer sits 15 units to the left and uses a different direction
                // value from the skill buttons.
                tutorial.ShowTut(btShield.transform, Vector2.left * 15, directEnum: 3);
                PopupController.ShowToast("完成!", ToastPost.Center);
                break;

            case TutorialStep.Completed:
                tutorial.Completed();
                
                PopupController.ShowToast("教程完成!", ToastPost.Center);
                // Hands control back to the global tutorial flow at its shop step.
                GameManager.instance.tutorialStep = GameScripts.TutorialStep.OpenShop;
                break;
        }
    }

    public PanelOverlayTutorial tutorial;

    public Button btBaseAttack;
    public Button btSkill1;
    public Button btSkill2;

    [Header("BonusItem")]
    public Button btShield;

    public GameObject tutJump;
    public GameObject tutDoubleJump;
    
    #region Implementation of MonoBehaviour
    void Awake() {
        btBaseAttack.onClick.AddListener(OnClickNormalAttack);
        btSkill1.onClick.AddListener(OnClickSkill1);
        btSkill2.onClick.AddListener(OnClickSkill2);
        btShield.onClick.AddListener(OnClickShield);
    }

    void Start() {
        // Finds Text components on inactive children too and writes the first one; this throws if
        // the hint has no Text.
        var jumpTxts = tutJump.GetComponentsInChildren<Text>(true);
        jumpTxts[0].text = "点击跳跃";

        var doubleTxts = tutDoubleJump.GetComponentsInChildren<Text>(true);
        doubleTxts[0].text = "点击两次双跳";

        // Called directly instead of through the property: _currentState already defaults to Jump,
        // so the setter would return early and never show the jump hint.
        OnEnterState(TutorialStep.Jump);
    }

    void Update() {
        switch (currentTutStep) {
            case TutorialStep.Jump:
                if (GameController.instance.player.currentState == PlayerController.PlayerState.Jump) {
                    currentTutStep = TutorialStep.DoubleJump;
                }
                break;
            case TutorialStep.DoubleJump:
                if (GameController.instance.player.currentState == PlayerController.PlayerState.DoubleJump) {
                    currentTutStep = TutorialStep.NormalAttack;
                }
                break;
        }
    }
    #endregion

    #region Event
    void OnClickNormalAttack() {
        // Input is forwarded before the step check, so the action fires in every step, not only in
        // the one being taught.
        InputController.OnClickBt0();

        if (currentTutStep != TutorialStep.NormalAttack) {
            return;
        }

        currentTutStep = TutorialStep.Skill1;
    }
    void OnClickSkill1() {
        InputController.OnClickBt1();

        if (currentTutStep != TutorialStep.Skill1) {
            return;
        }

        currentTutStep = TutorialStep.Skill2;
    }
    void OnClickSkill2() {
        InputController.OnClickBt2();

        if (currentTutStep != TutorialStep.Skill2) {
            return;
        }

        currentTutStep = TutorialStep.BonusShield;
    }
    /// <summary>
    /// Unlike the skill buttons, the shield does nothing outside its own step.
    /// </summary>
    void OnClickShield() {
        if (currentTutStep != TutorialStep.BonusShield) {
            return;
        }

        currentTutStep = TutorialStep.Completed;

        // Single use, like the in-run bonus buttons: it hides itself and broadcasts the shield
        // pickup.
        btShield.gameObject.SetActive(false);
        
        CustomMessage.MessageManager.Broadcast(CustomMessage.MessageName.CollectItem, CollectiblesItemType.ShieldItem);
    }
    #endregion
}
}
