/*
 * Intro screen with a pulsing "touch to play" prompt; tapping slides the main menu in and
 * deactivates the panel two seconds later. It hides itself in Awake when GameManager reports a
 * previous play.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace GameScripts {
public class PanelIntroduce : MonoBehaviour {

    public RectTransform rtfTouchPlay;
    public Button btTouchToPlay;

    #region Implementation of MonoBehaviour

    void Awake() {
        btTouchToPlay.onClick.AddListener(OnClickPlay);

        // Loops forever, scaling up to 1.2 and back over one second each way.
        rtfTouchPlay.DOScale(1.2f, 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
        
        if (GameManager.instance.isPlayOnce) {
            gameObject.SetActive(false);
        }
    }
    
    #endregion

    void OnClickPlay() {
        AudioController.SoundClickButton();
        MainMenuUIController.instance.MoveFromTopToMainMenu();
        StartCoroutine(OnIntroduceComplete());
    }

    IEnumerator OnIntroduceComplete() {
        yield return new WaitForSeconds(2);
        gameObject.SetActive(false);
    }
}
}
