/*
 * Fixed tuning values for rebirth cost, health, score, item durations and currency, plus helpers
 * for the health-upgrade price and a minutes:seconds timer label.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;


namespace GameScripts
{
    public static class GameConstant
    {
        #region GAME DATA

        public static readonly int[] rebornCoin = {500, 2000, 5000, 5000, 5000, 5000, 5000, 5000, 5000, 5000};
        public static readonly int[] rebornSoul = {1, 2, 3, 4, 5, 6, 7, 8, 9, 10};

        public const int maxRebornNumber = 100;

        public const int maxRebornByCoin = 1;

        public const int maxRebornByAds = 1;

        public const int coinPerGem = 20;


        //tổng khoảng cách để endless effect bắt đầu kích hoạt tương ứng với speed5
        public const float gameSpeedForCalWaveTime = 7f;

        //khoảng cách tương ứng với 1s chạy
        public const float startGameSpeed = 5f;
        
        #endregion


        #region PLAYER HEALTH

        //máu gốc
        public const int originChar0Health = 5;

        public const int originChar1Health = 9;

        public const int originChar2Health = 11;
        public const int originChar3Health = 13;
        public const int originChar4Health = 15;


        public const int maxHealth = 30;

        /// <summary>
        /// The price steps by current health: below 10 costs 3000, 10 to 19 costs 5000, and 20 or
        /// more costs 10000, so 9 gives 3000 and 20 gives 10000.
        /// </summary>
        public static int GetCurrentPriceUpgradeHealth(int currentHealth)
        {
            if (currentHealth < 10)
            {
                return 3000;
            }

            if (currentHealth < 20)
            {
                return 5000;
            }

            return 10000;
        }

        #endregion

        #region SCORE

        public const int scorePerUnitKill = 10;
        public const int scorePerCombo = 10;
        public const int scorePerMetterRun = 1;
        public const int scorePerTrapDestroy = 10;
        public const int scorePerBossKill = 100;

        #endregion



        #region SOUL BOX

        public const int soulBoxHealthRestore = 2;

        #endregion


        #region POST PROCESS IEFECT

        public const float magnetEffectDuration = 15f;

        public const float protectByItemDuration = 8f;

        #endregion




        public static string ConvertTime(float timer)
        {
            // Negative times show as 00:00.
            if (timer < 0) timer = 0;

            var result = string.Empty;

            // Minutes are not wrapped into hours: 125.7 s gives 02:05 and 6000 s gives 100:00, and
            // the #00 format pads minutes to at least two digits.
            var minute = Mathf.Floor(timer / 60);
            var second = Mathf.Floor(timer % 60);

            result = string.Format("{0:#00}:{1:00}", minute, second);

            return result;
        }
    }
}
