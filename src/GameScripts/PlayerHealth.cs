/*
 * Tracks the player's health and turns damage into feedback, death or, in tutorial mode, a free
 * refill. Health is a float capped at the int maximum taken from GameManager.playerStartHealth.
 * Healing comes from the HealingPlayer message and from direct calls, and both paths clamp to that
 * maximum. Reaching zero outside the tutorial marks death, calls PlayerController.Death and
 * broadcasts PlayerDie. GameRestart and PlayerReborn state messages refill health, clear the death
 * flag and stop the blood effects. Every change is pushed to the gameplay health panel.
 */
using UnityEngine;
using DG.Tweening;

namespace GameScripts
{ 
    public class PlayerHealth : BaseCharacterTakeDamage
    {
        public bool isDeath { get; private set; }

        public PlayerController playerController;
        public PlayerStatusEffect playerStatus;

        public ParticleSystem ptcsHurtBlood;
        public ParticleSystem ptcsDeadBlood;

        private int _originHealth;
        private float _currentHealth;
        /// <summary>
        /// Decided once in Awake from the tutorial step; a step that changes later does not update
        /// it.
        /// </summary>
        private bool _tutorialMode;

        private void Awake()
        {
            if (GameManager.instance.tutorialStep != TutorialStep.Completed)
            {
                _tutorialMode = true;
            }

            CustomMessage.MessageManager.AddListener<int, bool>(CustomMessage.MessageName.HealingPlayer, Healing);
            CustomMessage.MessageManager.AddListener<GameState>(CustomMessage.MessageName.GameStateChange, OnGameStateChange);
        }

        void Start()
        {
            ResetValue();
        }

        private void OnDestroy()
        {
            CustomMessage.MessageManager.RemoveListener<int, bool>(CustomMessage.MessageName.HealingPlayer, Healing);
            CustomMessage.MessageManager.RemoveListener<GameState>(CustomMessage.MessageName.GameStateChange, OnGameStateChange);
        }

        public void Healing(int amount, bool restoreAll = false)
        {
            if (restoreAll)
            {
                // restoreAll ignores amount. Otherwise the sum is capped: health 5 of 6 plus 2
                // gives 6.
                _currentHealth = _originHealth;
            }
            else
            {
                _currentHealth += amount;

                if(_currentHealth > _originHealth)
                {
                    _currentHealth = _originHealth;
                }
            }

            GamePlayUIController.instance.pnlGamePlay.SetPlayerHealth(_currentHealth);
        }

        public override void TakeDamage(float dmg)
        {
            // Damage is dropped entirely while a protective status is active or after death,
            // including the combo reset and camera shake.
            if (playerStatus.isProtected || isDeath)
                return;

            CameraController.instance.ShakeOnHit();
            GameController.instance.combo = 0;            

            _currentHealth -= dmg;
            
            // A running hurt effect is topped up with 20 extra particles instead of being
            // restarted.
            if (ptcsHurtBlood.isPlaying)
            {
                ptcsHurtBlood.Emit(20);
            }
            else
            {
                ptcsHurtBlood.Play();
            }

            if (_currentHealth <= 0)
            {
                // In the tutorial, lethal damage refills health and plays the hurt sound instead
                // of killing the player.
                if (_tutorialMode)
                {
                    _currentHealth = _originHealth;
                    playerController.playerSound.PlayerHurt();
                    GamePlayUIController.instance.pnlGamePlay.SetPlayerHealth(_currentHealth);
                    return;
                }

                // For example, health 3 after damage 2 is 1 and the hurt sound plays; a second hit
                // of 2 leaves -1 and this path runs. isDeath then blocks later damage until a
                // reset or reborn.
                isDeath = true;
                ptcsDeadBlood.Play();
                playerController.Death();
                CustomMessage.MessageManager.Broadcast(CustomMessage.MessageName.GameStateChange, GameState.PlayerDie);
                playerController.playerSound.PlayerDie();
            }
            else
            {                
                playerController.playerSound.PlayerHurt();
            }

            GamePlayUIController.instance.pnlGamePlay.SetPlayerHealth(_currentHealth);
        }

        private void ResetValue()
        {
            _originHealth = GameManager.instance.playerStartHealth;
            _currentHealth = _originHealth;
            isDeath = false;

            ptcsDeadBlood.Stop();
            ptcsHurtBlood.Stop();

            // The panel update is skipped when no gameplay UI controller instance exists.
            if (GamePlayUIController.instance)
            {
                GamePlayUIController.instance.pnlGamePlay.SetPlayerHealth( _currentHealth);
            }
        }


        /// <summary>
        /// Same refill as ResetValue, run when PlayerController broadcasts PlayerReborn at the end
        /// of the reborn animation.
        /// </summary>
        private void Reborn()
        {
            _originHealth = GameManager.instance.playerStartHealth;
            _currentHealth = _originHealth;
            isDeath = false;

            ptcsDeadBlood.Stop();
            ptcsHurtBlood.Stop();

            if (GamePlayUIController.instance)
            {
                GamePlayUIController.instance.pnlGamePlay.SetPlayerHealth(_currentHealth);
            }
        }

        private void OnGameStateChange(GameState gameState)
        {
            switch (gameState)
            {
                case GameState.GameRestart:
                    ResetValue();
                    break;

                case GameState.PlayerReborn:
                    Reborn();
                    break;
            }
        }
    }
}
