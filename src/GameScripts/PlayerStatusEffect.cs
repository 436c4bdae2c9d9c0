/*
 * Tracks the player's temporary effects: a magnet that lasts 15 seconds, item protection that
 * lasts 8 seconds, and skill protection held by a counter rather than a timer. ApplyEffect starts
 * the timers and shows their visual objects, Update counts them down and hides each object as its
 * timer runs out, and RemoveEffect only undoes skill protection. ResetValue clears everything on
 * Awake, game restart and player death.
 */
using CustomMessage;
using UnityEngine;

namespace GameScripts
{
    public class PlayerStatusEffect : MonoBehaviour
    {
        public GameObject gojMagetTrigger;
        public GameObject gojItemProtectEfx;

        private int _protectBySkillCount;
        private float _currentMagnetEffectDuration;
        private float _currentProtectByItemDuration;

        /// <summary>
        /// True while either the item timer is running or at least one skill protection is still
        /// held.
        /// </summary>
        public bool isProtected { get { return _currentProtectByItemDuration > 0 || _protectBySkillCount > 0; } }

        private void Awake()
        {
            ResetValue();

            MessageManager.AddListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        private void OnDestroy()
        {
            MessageManager.RemoveListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        private void Update()
        {
            if (_currentMagnetEffectDuration > 0)
            {
                _currentMagnetEffectDuration -= Time.deltaTime;
                // Hides the object only on the frame the timer crosses zero; later frames skip the
                // branch entirely.
                if (_currentMagnetEffectDuration <= 0)
                {
                    gojMagetTrigger.SetActive(false);
                }
            }

            if (_currentProtectByItemDuration > 0)
            {
                _currentProtectByItemDuration -= Time.deltaTime;
                if (_currentProtectByItemDuration <= 0)
                {
                    gojItemProtectEfx.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Reapplying a timed effect restarts it at its full length rather than adding time; each
        /// ProtectBySkill must be matched by one RemoveEffect.
        /// </summary>
        public void ApplyEffect(PlayerEffectType effectType)
        {
            switch (effectType)
            {
                case PlayerEffectType.Magnet:
                    _currentMagnetEffectDuration = 15f;
                    gojMagetTrigger.SetActive(true);
                    break;

                case PlayerEffectType.ProtectBySkill:
                    _protectBySkillCount++;
                    break;

                case PlayerEffectType.ProtectByItem:
                    _currentProtectByItemDuration = 8f;
                    gojItemProtectEfx.SetActive(true);
                    break;
            }
        }

        public void RemoveEffect(PlayerEffectType effectType)
        {
            switch (effectType)
            {
                case PlayerEffectType.ProtectBySkill:
                    // Keeps the count at zero or above, for example when a skill ends after
                    // ResetValue has already cleared it.
                    if (_protectBySkillCount > 0)
                    {
                        _protectBySkillCount--;
                    }
                    break;
            }
        }

        public void ResetValue()
        {
            _currentProtectByItemDuration = 0;
            _protectBySkillCount = 0;

            _currentMagnetEffectDuration = 0;
            gojMagetTrigger.SetActive(false);

            gojItemProtectEfx.SetActive(false);
        }

        private void OnGameStateChange(GameState gameState)
        {
            switch (gameState)
            {
                case GameState.GameRestart:
                    ResetValue();
                    break;

                case GameState.PlayerDie:
                    ResetValue();
                    break;
            }
        }
    }
}
