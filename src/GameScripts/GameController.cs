/*
 * A per-run singleton that owns the player, run statistics, score and coin saving. Awake keeps the
 * first instance alive across scene loads, instantiates the chosen character inactive, and zeroes
 * the stats. Update then adds distance each frame while the player lives and pushes distance and
 * score to QuestManager. GameStateChange messages handle death, reborn, stage clear and start.
 * RestartGame keeps this object, while InitNewGame, ExitGame and EndGame save, call DestroyObject
 * on the UI and camera controllers, and destroy it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CustomMessage;
using System;
using System.Collections;

namespace GameScripts
{
    public class GameController : MonoBehaviour
    {
        public static GameController instance { get; private set; }
        public PlayerController player { get; private set; }
        public float gameSpeed { get; set; }
        public int level { get; set; }
        public int rebornCount { get; set; }
        public int rebornByCoin { get; set; }
        public int rebornByAds { get; set; }
        public int rebornBySoul { get; set; }
        public float metterRun { get; private set; }
        public int unitKillCount { get; set; }
        public int trapKillCount { get; set; }
        public int bossKillCount { get; set; }

        public int comboCount { get; set;}

        private void Awake()
        {
            // Any later copy removes itself at once, before loading a player, so only the first
            // survives.
            if (instance)
            {
                DestroyImmediate(gameObject);
                return;
            }
            instance = this;
            DontDestroyOnLoad(gameObject);

            PlayerName currentPlayer = GameManager.instance.playingCharacter;
            Debug.Log($"get currentPlayer{currentPlayer}");
            // The prefab path uses the enum's integer value, so value 2 loads Players/Player_2.
            Transform playerPrefab = Resources.Load<Transform>($"Players/Player_{(int)currentPlayer}");
            Transform spawnTrans = Instantiate(playerPrefab);
            spawnTrans.parent = transform;
            // The player stays inactive and parented here until the GameStart message switches it
            // on.
            spawnTrans.gameObject.SetActive(false);

            player = spawnTrans.GetComponent<PlayerController>();

            ResetValue();

            GameManager.instance.isPlayOnce = true;
            MessageManager.AddListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        void Update()
        {
            // Distance and score stop accumulating from PlayerDie until PlayerReborn.
            if (_isPlayerDie) return;
            // Meters grow by the player's current speed times frame time, so speed 8 for 0.5 s
            // adds 4.
            metterRun += player.currentSpeed * Time.deltaTime;
            
            QuestManager.modifyPropertyValue(TrackingPropertyName.TravelMeterCount, ModifyType.SET, (int)metterRun);
            QuestManager.modifyPropertyValue(TrackingPropertyName.Score, ModifyType.SET, GetTotalScore());
        }

        private int _combo;
        public int combo { 
            get
            {
                return _combo;
            }
            set
            {
                // Every assignment, including combo++, raises comboCount and adds the new value
                // times scorePerCombo to the combo score. A streak of 1, 2, 3 adds 6 times
                // scorePerCombo in total.
                _combo = value;
                QuestManager.modifyPropertyValue(TrackingPropertyName.HighestCombo, ModifyType.HIGHEST, value);
                comboCount ++;
                _comboScore += _combo * GameConstant.scorePerCombo;
            }
        }

        public int coinCount {get; set;}
        public int totalCollectedCoin
        {
            get
            {
                // With double coin on, 15 picked-up coins count as 30.
                if (PlayerPrefManager.GetDoubleCoin())
                {
                    return coinCount * 2;
                }

                return coinCount;
            }
        }
        public bool isStartLevel { get; set; }
        private bool _isPlayerDie = true;

        private int _comboScore;

        private void OnApplicationQuit()
        {
            SaveGameData();
        }

        public int GetTotalScore()
        {
            int total = 0;
            // The score is truncated meters, plus each kill count times its per-kind constant,
            // plus the accumulated combo score.
            total += (int)metterRun;
            total += unitKillCount * GameConstant.scorePerUnitKill;
            total += trapKillCount * GameConstant.scorePerTrapDestroy;
            total += bossKillCount * GameConstant.scorePerBossKill;
            total += _comboScore;
            return total;
        }

        public void SaveGameData()
        {
            // Nothing is saved before the tutorial is completed, and savedCoin is left unchanged,
            // so those coins are still added by a later save.
            if (GameManager.instance.tutorialStep != TutorialStep.Completed) {
                return;
            }
            int coin = PlayerPrefManager.GetCoin();
            // Only the unsaved part is added. With 30 collected and 10 saved, 20 go to storage and
            // savedCoin becomes 30, so repeated saves never count a coin twice.
            coin += totalCollectedCoin - savedCoin;
            savedCoin = totalCollectedCoin;
            PlayerPrefManager.SetCoin(coin);
            QuestManager.instance.SaveData();
        }

        private int savedCoin;

        void ResetValue()
        {
            level = 0;
            gameSpeed = GameConstant.startGameSpeed;
            // Cleared here, so Awake leaves the run live even though the field starts true.
            _isPlayerDie = false;
            rebornCount = 0;
            rebornByCoin = 0;
            rebornByAds = 0;
            rebornBySoul = 0;
            metterRun = 0f;
            unitKillCount = 0;
            trapKillCount = 0;
            bossKillCount = 0;
            _combo = 0;
            _comboScore =0;
            comboCount = 0;
            coinCount = 0;
            savedCoin = 0;
            isStartLevel = true;
        }

        public void RestartGame()
        {
            GameManager.instance.ClearBonusItem();
            SaveGameData();
            ResetValue();
            // Broadcast after the reset, so listeners see zeroed stats, and before build index 3
            // loads.
            MessageManager.Broadcast(MessageName.GameStateChange, GameState.GameRestart);
            LoadingScene.LoadScene(3);
            GamePlayUIController.instance.ResetValue();
        }

        public void InitNewGame()
        {
            GameManager.instance.ClearBonusItem();
            SaveGameData();

            // The teardown runs only after the active scene has finished unloading.
            StartCoroutine(UnloadScene(() => {
                GamePlayUIController.instance.DestroyObject();
                CameraController.instance.DestroyObject();
                MessageManager.RemoveListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
                // Cleared before Destroy, so a new controller's Awake does not treat itself as a
                // duplicate.
                instance = null;
                Destroy(gameObject);
                SceneManager.LoadScene(2);
            }));
        }

        public void ExitGame()
        {
            GameManager.instance.ClearBonusItem();
            SaveGameData();

            StartCoroutine(UnloadScene(() => {
                GamePlayUIController.instance.DestroyObject();
                CameraController.instance.DestroyObject();
                MessageManager.RemoveListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
                instance = null;
                Destroy(gameObject);
                LoadingScene.LoadScene(0);
            }));
        }

        IEnumerator UnloadScene(Action onComplete) {
            yield return SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene());
            onComplete?.Invoke();
        }

        /// <summary>
        /// The same teardown as InitNewGame, but immediate, with no scene unload or load, and it
        /// also increments playGameCount.
        /// </summary>
        public void EndGame()
        {
            GameManager.instance.ClearBonusItem();
            GameManager.instance.playGameCount ++;
            SaveGameData();
            GamePlayUIController.instance.DestroyObject();
            CameraController.instance.DestroyObject();
            MessageManager.RemoveListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
            instance = null;
            Destroy(gameObject);
        }

        IEnumerator ShowUIOnPlayerDie()
        {
            GamePlayUIController.instance.pnlGamePlay.OnHide();
            // After two seconds it rechecks _isPlayerDie, so a reborn within that window shows no
            // panel.
            yield return new WaitForSeconds(2f);
            SaveGameData();
            if (_isPlayerDie)
            {
                // Once reborns are used up, for example rebornCount 3 if the maximum were 3, game
                // over is shown instead of the reborn offer.
                if (rebornCount >= GameConstant.maxRebornNumber) {
                    GamePlayUIController.instance.pnlGameOver.OnShow();
                }
                else {
                    GamePlayUIController.instance.pnlReborn.OnShow();
                }
            }
        }

        void OnGameStateChange(GameState gameState)
        {
            switch (gameState)
            {
                case GameState.PlayerDie:
                    _isPlayerDie = true;
                    StartCoroutine(ShowUIOnPlayerDie());
                    break;
                case GameState.PlayerReborn:
                    // Counted here, so the check in ShowUIOnPlayerDie compares reborns already
                    // used.
                    ++rebornCount;
                    _isPlayerDie = false;
                    GamePlayUIController.instance.pnlGamePlay.OnShow();
                    break;
                case GameState.ClearStage:
                    level++;
                    break;
                case GameState.GameStart:
                    player.gameObject.SetActive(true);
                    break;
            }
        }
    }
}
