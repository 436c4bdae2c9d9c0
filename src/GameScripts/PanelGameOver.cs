using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace GameScripts
{
    /// <summary>
    /// The end of a run: its score and coins. Restart first offers a locked hero for a free try
    /// (PanelTryCharacter, whose Not now restarts); Home ends the game and goes to the menu.
    /// </summary>
    public class PanelGameOver : BasePanelUI
    {
        public PanelTryCharacter pnlTryCharacter;
        public Button btRestart;
        public Button btHome;
        public Text txtScore;
        public Text txtCoin;

        void Awake()
        {
            btRestart.onClick.AddListener(OnClickRestart);
            btHome.onClick.AddListener(OnClickHome);
        }

        public override void OnShow()
        {
            base.OnShow();

            int score = GameController.instance.GetTotalScore();
            int coin = GameController.instance.totalCollectedCoin;
            txtScore.text = score.ToString();
            txtCoin.text = coin.ToString();
            gameObject.SetActive(true);
            Debug.Log("Game over: score " + score + ", coins " + coin);
        }

        public void ImmediatelyHide()
        {
            gameObject.SetActive(false);
        }

        void OnClickRestart()
        {
            AudioController.SoundClickButton();
            if (pnlTryCharacter.Show())
            {
                return;
            }

            ImmediatelyHide();
            GameController.instance.RestartGame();
        }

        void OnClickHome()
        {
            AudioController.SoundClickButton();
            StartCoroutine(EndGame());
        }

        // The run ends after this frame's updates, which still read GameController.instance.
        IEnumerator EndGame()
        {
            yield return null;
            GameController.instance.EndGame();
            LoadingScene.LoadScene(0);
        }
    }
}
