/*
 * Turns on at most one environment effect chosen at random and turns off the rest. This runs at
 * game start for level 0 or below, on every restart, and when the player comes out of a portal.
 */
using CustomMessage;
using UnityEngine;

namespace GameScripts
{
    public class RandomEvironmentEfx : MonoBehaviour
    {
        public GameObject[] arrEfxEnvironment;

        void Awake()
        {
            MessageManager.AddListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        void OnDestroy()
        {
            MessageManager.RemoveListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        private void RandomEfxEnvironment()
        {
            // Integer Range excludes the top, so with 3 effects this returns -1, 0, 1 or 2; -1
            // matches no index and leaves every effect off.
            int activeIndex = Random.Range(-1, arrEfxEnvironment.Length);

            for (int i = 0; i < arrEfxEnvironment.Length; i++)
            {
                if (i == activeIndex)
                {
                    arrEfxEnvironment[i].gameObject.SetActive(true);
                }
                else
                {
                    arrEfxEnvironment[i].gameObject.SetActive(false);
                }
            }
        }

        private void OnGameStateChange(GameState gameState)
        {
            switch (gameState)
            {
                case GameState.GameStart:
                    // At higher levels the effect chosen earlier is kept.
                    if (GameController.instance.level > 0) { return; }

                    RandomEfxEnvironment();
                    break;
                case GameState.GameRestart:
                case GameState.ComeOutPortal:
                    RandomEfxEnvironment();
                    break;
            }
        }
    }
}
