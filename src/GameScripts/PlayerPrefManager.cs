/*
 * Keeps the player's progress as PlayerPrefs entries under the key constants below, each getter
 * falling back to a default when its key is absent. Per-hero and per-item values append the enum
 * name to a base key, e.g. "health" + Thor gives "healthThor", so renaming an enum member loses
 * that saved value. Booleans are stored as 1 or 0, and the last ad time as a tick count in a
 * string.
 */
using System;
using UnityEngine;

namespace GameScripts
{
    /// <summary>
    /// The saved player data. Every value is written to PlayerPrefs and saved at once.
    /// </summary>
    public static class PlayerPrefManager
    {
        const string keyCoin = "coin";
        const string keyGem = "gem";
        const string keySoul = "numberSoul";
        const string keyDoubleCoin = "doubleCoin";
        const string keyShowMainMenuCount = "showMainMenuCount";
        const string keyLastBonusItem = "lastBonusItem";
        const string keyLastWatchAdsGetCoin = "lastWatchAdsGetCoin";
        const string keyHealth = "health";
        const string keyUnlocked = "unlocked";
        const string keyChoosedPlayer = "choosedPlayer";
        const string keyTutorialStep = "tutorialStep";

        /// <summary>
        /// Shared by the int and bool setters; SetLastWatchAdsGetCoin writes a string and calls
        /// Save itself.
        /// </summary>
        static void SaveInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
        }

        public static int numberSoul
        {
            get { return PlayerPrefs.GetInt(keySoul, 0); }
            // The setter stores the value as given; callers such as PanelReborn check the balance
            // before subtracting.
            set { SaveInt(keySoul, value); }
        }

        public static int GetCoin()
        {
            return PlayerPrefs.GetInt(keyCoin, 0);
        }

        public static void SetCoin(int coin)
        {
            SaveInt(keyCoin, coin);
        }

        public static int GetGem()
        {
            return PlayerPrefs.GetInt(keyGem, 0);
        }

        public static void SetGem(int gem)
        {
            SaveInt(keyGem, gem);
        }

        public static bool GetDoubleCoin()
        {
            // Any stored value other than 1 reads as false.
            return PlayerPrefs.GetInt(keyDoubleCoin, 0) == 1;
        }

        public static void SetDoubleCoin(bool isDoubleCoin)
        {
            SaveInt(keyDoubleCoin, isDoubleCoin ? 1 : 0);
        }

        public static int GetShowMainMenuCount()
        {
            return PlayerPrefs.GetInt(keyShowMainMenuCount, 0);
        }

        public static void SetShowMainMenuCount(int count)
        {
            SaveInt(keyShowMainMenuCount, count);
        }

        public static bool GetLastBonusItemChoosed(StartBonusItemType itemType)
        {
            // The key is keyLastBonusItem plus the enum name, e.g. Shield gives
            // "lastBonusItemShield".
            return PlayerPrefs.GetInt(keyLastBonusItem + itemType, 0) == 1;
        }

        public static void SetLastBonusItemChoosed(StartBonusItemType itemType, bool isChoosed)
        {
            SaveInt(keyLastBonusItem + itemType, isChoosed ? 1 : 0);
        }

        /// <summary>
        /// DateTime.MinValue until an ad was watched for coins.
        /// </summary>
        public static DateTime GetLastWatchAdsGetCoin()
        {
            // Ticks are a long, which PlayerPrefs.SetInt cannot hold, so they are kept as a
            // string; a missing key reads "0", which as ticks is DateTime.MinValue.
            return new DateTime(long.Parse(PlayerPrefs.GetString(keyLastWatchAdsGetCoin, "0")));
        }

        public static void SetLastWatchAdsGetCoin()
        {
            PlayerPrefs.SetString(keyLastWatchAdsGetCoin, UnbiasedTime.Instance.Now().Ticks.ToString());
            PlayerPrefs.Save();
        }

        /// <summary>
        /// The hero's max health; until upgraded, its origin health from GameConstant.
        /// </summary>
        public static int GetCurrentHealth(PlayerName playerName)
        {
            // Raven's origin health is the starting value and the switch overrides it only for the
            // other four heroes, so any value outside them also gets Raven's.
            int originHealth = GameConstant.originChar0Health;
            switch (playerName)
            {
                case PlayerName.Edger:
                    originHealth = GameConstant.originChar1Health;
                    break;
                case PlayerName.Thor:
                    originHealth = GameConstant.originChar2Health;
                    break;
                case PlayerName.Kenshin:
                    originHealth = GameConstant.originChar3Health;
                    break;
                case PlayerName.Worgen:
                    originHealth = GameConstant.originChar4Health;
                    break;
            }
            // A saved upgrade wins; the origin health is used only when no "health" + name key
            // exists.
            return PlayerPrefs.GetInt(keyHealth + playerName, originHealth);
        }

        public static void SetCurrentHealth(PlayerName playerName, int health)
        {
            SaveInt(keyHealth + playerName, health);
        }

        /// <summary>
        /// Raven, the hero every player starts with, is unlocked from the start.
        /// </summary>
        public static bool CheckUnlockedPlayer(PlayerName playerName)
        {
            // The default for a missing key is 1 only for Raven, so a fresh save has just Raven
            // unlocked.
            return PlayerPrefs.GetInt(keyUnlocked + playerName, playerName == PlayerName.Raven ? 1 : 0) == 1;
        }

        public static void SetUnlockedPlayer(PlayerName playerName, bool isUnlocked)
        {
            // Passing false only clears the flag; the chosen hero stays as it was.
            SaveInt(keyUnlocked + playerName, isUnlocked ? 1 : 0);
            // Heroes are unlocked on the hero screen while chosen there, so the unlocked hero is the one played.
            if (isUnlocked) SetChoosedPlayer(playerName);
        }

        /// <summary>
        /// The hero chosen on the hero screen; Raven until another is chosen.
        /// </summary>
        public static PlayerName GetChoosedPlayer()
        {
            // The stored int maps straight to the enum value: a stored 2 reads as Thor.
            return (PlayerName)PlayerPrefs.GetInt(keyChoosedPlayer, (int)PlayerName.Raven);
        }

        public static void SetChoosedPlayer(PlayerName playerName)
        {
            SaveInt(keyChoosedPlayer, (int)playerName);
        }

        public static TutorialStep GetTutorialStep()
        {
            // A fresh save reads as step 0, the first step.
            return (TutorialStep)PlayerPrefs.GetInt(keyTutorialStep, (int)TutorialStep.NotPlayedYet);
        }

        public static void SetTutorialStep(TutorialStep step)
        {
            SaveInt(keyTutorialStep, (int)step);
        }
    }
}
