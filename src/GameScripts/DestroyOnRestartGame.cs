/*
 * Destroys its game object when a GameRestart state message arrives. It subscribes in Awake and
 * unsubscribes in OnDestroy, so destroyed objects leave no listener behind.
 */
using CustomMessage;
using UnityEngine;

namespace GameScripts
{
    public class DestroyOnRestartGame : MonoBehaviour
    {
        private void Awake()
        {
            MessageManager.AddListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        private void OnDestroy()
        {
            MessageManager.RemoveListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        void OnGameStateChange(GameState gameState)
        {
            if (gameState != GameState.GameRestart) return;
            Destroy(gameObject);
        }
    }
}
