/*
 * Drives a hero portrait with DOTween tweens on its own transform and sets the lock once at Start.
 * Each move or pulse begins with Stop, which kills the transform's running tweens and resets its
 * scale to one. That way a new tween never competes with an old one, and a pulse cut short leaves
 * no enlarged portrait.
 */
using DG.Tweening;
using UnityEngine;

namespace GameScripts
{
    /// <summary>
    /// A hero portrait. It slides between its place on the main menu and its place on the upgrade
    /// panel (local x), and marks a locked hero.
    /// </summary>
    public class HeroImage : MonoBehaviour
    {
        public PlayerName heroName;
        public GameObject gojLock;
        public float mainMenuX;
        public float upgradeX;

        void Start()
        {
            RefreshInfo();
        }

        public void RefreshInfo()
        {
            gojLock.SetActive(!PlayerPrefManager.CheckUnlockedPlayer(heroName));
        }

        public void PlayAnim()
        {
            Stop();
            // Two Yoyo loops grow the scale to 1.2 over 0.15 s and shrink it back, 0.3 s in all,
            // ending at the scale Stop set.
            transform.DOScale(1.2f, 0.15f).SetLoops(2, LoopType.Yoyo);
        }

        public void MoveToPanelUpgrade(float duration)
        {
            Stop();
            transform.DOLocalMoveX(upgradeX, duration);
        }

        public void MoveToPanelMainMenu(float duration, float delay)
        {
            Stop();
            transform.DOLocalMoveX(mainMenuX, duration).SetDelay(delay);
        }

        public void MoveToPanelUpgradeImmediate()
        {
            SetX(upgradeX);
        }

        public void MoveToMainMenuImmediate()
        {
            SetX(mainMenuX);
        }

        void SetX(float x)
        {
            Stop();
            Vector3 pos = transform.localPosition;
            pos.x = x;
            transform.localPosition = pos;
        }

        void Stop()
        {
            transform.DOKill();
            transform.localScale = Vector3.one;
        }
    }
}
