/*
 * OnShow saves the current time scale, sets it to 0, pauses the camera's shake vibration and
 * signals audio pause through AudioController.audioPause when it has a listener. Each button then
 * calls Close, which hides the panel, sets the time scale it is given and unpauses audio. Resume
 * restores the saved scale and shows the gameplay panel again, while Restart and Home run at scale
 * 1 before handing over to GameController.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameScripts
{
    /// <summary>
    /// Stops the run (time, sound, the shake's vibration) until the player resumes, restarts or
    /// goes home.
    /// </summary>
    public class PanelPause : BasePanelUI
    {
        public Button btResume;
        public Button btRestart;
        public Button btHome;

        /// <summary>
        /// Time scale in force before the pause; it starts at 1 so a Resume without an earlier save
        /// runs at normal speed.
        /// </summary>
        private float _timeScale = 1f;

        void Awake()
        {
            btResume.onClick.AddListener(OnClickResume);
            btRestart.onClick.AddListener(OnClickRestart);
            btHome.onClick.AddListener(OnClickHome);
        }

        public override void OnShow()
        {
            base.OnShow();

            // A second pause while the panel is open keeps the time scale saved by the first.
            if (!gameObject.activeSelf)
                _timeScale = Time.timeScale;
            Time.timeScale = 0;
            CameraController.instance.PauseVibrationShakeEvent();
            if (AudioController.audioPause != null)
                AudioController.audioPause(true);
            gameObject.SetActive(true);
        }

        void Close(float timeScale)
        {
            gameObject.SetActive(false);
            Time.timeScale = timeScale;
            if (AudioController.audioPause != null)
                AudioController.audioPause(false);
        }

        void OnClickResume()
        {
            AudioController.SoundClickButton();
            Close(_timeScale);
            // Only Resume continues the paused vibration; Restart and Home never call this.
            CameraController.instance.ContinueVibrationShakeEvent();
            GamePlayUIController.instance.pnlGamePlay.OnShow();
        }

        void OnClickRestart()
        {
            AudioController.SoundClickButton();
            Close(1f);
            GameController.instance.RestartGame();
        }

        void OnClickHome()
        {
            AudioController.SoundClickButton();
            Close(1f);
            GameController.instance.ExitGame();
        }
    }
}
