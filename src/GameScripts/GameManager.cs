using System;
using UnityEngine;

namespace GameScripts
{
    /// <summary>
    /// Game-wide state kept across scene loads. It lives in the menu scene; a copy built by a
    /// later load of that scene destroys itself.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public static GameManager instance;

        public static Action<int> onCoinChange;

        public SoundPlay soundClickButton;

        public float countDowBuyDoubleReward = 1800f;

        public BonusItem bonusItem = new BonusItem();

        public PlayerName tryCharacter = PlayerName.Raven;

        public int playGameCount;
        public bool isPlayOnce;
        public bool isAdShowing;

        /// <summary>
        /// Raven is never a trial hero, so Raven here means no trial: the hero chosen on the hero
        /// screen is played.
        /// </summary>
        public PlayerName playingCharacter
        {
            get { return tryCharacter != PlayerName.Raven ? tryCharacter : PlayerPrefManager.GetChoosedPlayer(); }
        }

        public int playerStartHealth
        {
            get { return PlayerPrefManager.GetCurrentHealth(playingCharacter); }
        }

        public TutorialStep tutorialStep
        {
            get { return PlayerPrefManager.GetTutorialStep(); }
            set { PlayerPrefManager.SetTutorialStep(value); }
        }

        private void Awake()
        {
            if (instance)
            {
                DestroyImmediate(gameObject);
                return;
            }
            instance = this;
            DontDestroyOnLoad(gameObject);

            AudioController.clickSound = soundClickButton;
        }

        private void Update()
        {
            if (countDowBuyDoubleReward > 0)
            {
                countDowBuyDoubleReward -= Time.unscaledDeltaTime;
            }
        }

        private void OnApplicationPause(bool pause)
        {
            if (AudioController.audioPause != null)
            {
                AudioController.audioPause(pause);
            }
        }

        public void ClearBonusItem()
        {
            bonusItem.isHealth = false;
            bonusItem.isMagnet = false;
            bonusItem.isShield = false;
            bonusItem.isSkipZone1 = false;
        }

        [Serializable]
        public class BonusItem
        {
            public bool isHealth;
            public bool isMagnet;
            public bool isShield;
            public bool isSkipZone1;
        }
    }
}
