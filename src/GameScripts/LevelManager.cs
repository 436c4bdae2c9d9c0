/*
 * Runs a side-scrolling level as a state machine driven from Update. In LevelRun it advances timed
 * waves, spawns platforms just past the camera's right edge, and spawns timed items plus a
 * periodic special item. After the last wave it waits for the screen to clear of platforms before
 * broadcasting AwakeBoss. In WaitSpawnLevelPortal it counts down and then places the level portal.
 * Game-state messages handled in OnGameStateChange also switch states. ResetValue, called from
 * Start, rebuilds all timers and the total duration that scales the progress bar.
 */
using UnityEngine;

namespace GameScripts
{
    public class LevelManager : MonoBehaviour
    {
        public enum LevelState
        {
            None,
            LevelRun,
            WaitSpawnBoss,
            BossBattle,
            WaitSpawnLevelPortal,
            TutorialMode
        }

        /// <summary>
        /// Setting a new value calls OnExitState with the old state and OnEnterState with the new
        /// one. OnEnterState is what stores the value and starts the boss or portal countdown.
        /// Assigning the current state again does nothing, so a countdown is never restarted that
        /// way.
        /// </summary>
        public LevelState currentState
        {
            get { return _currentState;}
            set
            {
                if (_currentState == value) return;
                OnExitState(_currentState);
                OnEnterState(value);
            }
        }

        public Transform startGameSpawnPoint;
        public Transform tfLevelPortal;
        public GameObject prefabBoss;
        
        [Header("Offset Y Spawn Platform (RED Dot)")]
        public float postYSpawnPlatform;
        [Header("Range Offset Y Spawn Item (Yellow Dot)")]
        public Vector2 rangePosYSpawnItem;
        [Header("ItemSetting")]
        [Header("GroupItemSetting")]
        public GroupItemSetting[] listGroupItemSetting;
        [Header("SpecialItemSetting")]
        public SpecialItemSetting specialItemSetting;
        [Header("WaveSetting")]
        public WaveSetting[] listWaveSetting;

        /// <summary>
        /// While this is false, Update does nothing. PlayerDie clears it and PlayerReborn sets it
        /// again.
        /// </summary>
        private bool _isLevelActive = true;
        [Header("Inspector")]
        private float delayActiveTime = 2.5f;
        private bool _isLevelStarted;
        private float _currentDelayActiveTime = 0;

        private int _waveSettingIndex;
        
        private float _delaySpawnBoss = 5;
        private float _currentDelaySpawnBoss;

        private float _delaySpawnLevelPortal = 5;
        private float _currentDelaySpawnLevelPortal;

        /// <summary>
        /// Distance past the camera's right edge at which platforms, items and the portal appear.
        /// </summary>
        private float offsetSpawnX = 5;
        /// <summary>
        /// Set when the special item timer runs out. The next free platform slot then gets the
        /// special item instead of a platform.
        /// </summary>
        private bool _isCanSpawnSpecialItem;
        private float _currentDelaySpawnPlatform;
        /// <summary>
        /// Width of the last spawned platform. spawnPosPlatform.x plus this value is the point
        /// compared against the camera edges.
        /// </summary>
        private float _lastPlatformActiveSize;

        private Transform m_Cam;
        private float camSizeX;

        private Vector3 spawnPosItem;

        private Vector3 spawnPosPlatform;
        
        private float _currentLevelDuration;
        private float _totalLevelDuration;
        
        private LevelState _currentState;

        private void OnEnterState(LevelState enterState)
        {
            _currentState = enterState;
            switch (enterState)
            {
                case LevelState.None:
                    break;
                case LevelState.TutorialMode:
                    break;
                case LevelState.LevelRun:
                    break;
                case LevelState.WaitSpawnBoss:
                    _currentDelaySpawnBoss = _delaySpawnBoss;
                    break;
                case LevelState.BossBattle:
                    break;
                case LevelState.WaitSpawnLevelPortal:
                    _currentDelaySpawnLevelPortal = _delaySpawnLevelPortal;
                    break;
            }
        }

        private void OnExitState(LevelState exitState)
        {

        }

        private void Awake()
        {
            CustomMessage.MessageManager.AddListener<GameState>(CustomMessage.MessageName.GameStateChange, OnGameStateChange);
            m_Cam = Camera.main.transform;
            camSizeX = Camera.main.orthographicSize * Camera.main.aspect;
            Instantiate(prefabBoss);
            Analytics.LogSceneName();
        }

        private void Start()
        {
            ResetValue();
            // The player and the platform cursor both start at startGameSpawnPoint, so the first
            // platform check passes as soon as the camera's right edge is beyond that point.
            GameController.instance.player.transform.position = startGameSpawnPoint.position;
            spawnPosPlatform = startGameSpawnPoint.position;

            // Because isStartLevel is cleared here, only the first Start that finds it set
            // broadcasts GameStart.
            if (GameController.instance.isStartLevel)
            {
                GameController.instance.isStartLevel = false;
                CustomMessage.MessageManager.Broadcast<GameState>(CustomMessage.MessageName.GameStateChange,
                    GameState.GameStart);
            }
            // Later levels begin by coming in through a portal at speed 9. When ComeOutPortal is
            // received, the speed goes to the first wave's value and the state to LevelRun.
            if (GameController.instance.level > 0)
            {
                GameController.instance.gameSpeed = 9f;
                CustomMessage.MessageManager.Broadcast<GameState>(CustomMessage.MessageName.GameStateChange, GameState.ComeInPortal);
            }
        }

        private void OnDestroy()
        {
            CustomMessage.MessageManager.RemoveListener<GameState>(CustomMessage.MessageName.GameStateChange, OnGameStateChange);
        }

        private void Update()
        {
            if (!_isLevelActive) return;
            switch (_currentState)
            {
                case LevelState.TutorialMode:
                    // The startup delay runs out before anything spawns or progress advances.
                    if (_currentDelayActiveTime > 0f)
                    {
                        _currentDelayActiveTime -= Time.deltaTime;
                        return;
                    }

                    SpawnPlatformChecking();
                    SpawnSpecialItemChecking();
                    SpawnItemChecking();
                    _currentLevelDuration += Time.deltaTime;
                    // Tutorial progress is reported as level 0. Once the tutorial step moves past
                    // GamePlay, the state switches to waiting for the portal.
                    GamePlayUIController.instance.pnlGamePlay.ReportProgress(0, _currentLevelDuration / _totalLevelDuration);
                    if (GameManager.instance.tutorialStep != TutorialStep.GamePlay)
                    {
                        currentState = LevelState.WaitSpawnLevelPortal;
                    }
                    break;
                case LevelState.LevelRun:
                    if (_currentDelayActiveTime > 0f)
                    {
                        _currentDelayActiveTime -= Time.deltaTime;
                        return;
                    }
                    WaveChecking();
                    SpawnPlatformChecking();
                    SpawnSpecialItemChecking();
                    SpawnItemChecking();
                    break;
                case LevelState.BossBattle:
                    SpawnPlatformChecking();
                    SpawnSpecialItemChecking();
                    SpawnItemChecking();
                    break;
                case LevelState.WaitSpawnBoss:
                    // This waits until the last platform's end is behind the camera's left edge,
                    // so no platform is on screen, and then counts down _delaySpawnBoss.
                    if (spawnPosPlatform.x + _lastPlatformActiveSize < m_Cam.position.x - camSizeX)
                    {
                        // The counter equals its start value only on the countdown's first frame,
                        // so the camera shakes once.
                        if(_currentDelaySpawnBoss == _delaySpawnBoss)
                            CameraController.instance.ShakeOnEvent(10f);
                        
                        _currentDelaySpawnBoss -= Time.deltaTime;
                        if (_currentDelaySpawnBoss <= 0)
                        {
                            CustomMessage.MessageManager.Broadcast<GameState>(CustomMessage.MessageName.GameStateChange,
                                GameState.AwakeBoss);
                            // After AwakeBoss the manager stays idle in None until another
                            // game-state message, such as StartBossBattle, changes it.
                            currentState = LevelState.None;
                            return;
                        }
                    }
                    break;
                case LevelState.WaitSpawnLevelPortal:
                    // Unlike the boss wait, this only needs the last platform's end to be left of
                    // the right edge. The portal then follows the last platform after
                    // _delaySpawnLevelPortal.
                    if (spawnPosPlatform.x + _lastPlatformActiveSize < m_Cam.position.x + camSizeX)
                    {
                        _currentDelaySpawnLevelPortal -= Time.deltaTime;
                        if (_currentDelaySpawnLevelPortal <= 0)
                        {
                            SpawnLevelPortal();
                            currentState = LevelState.None;
                            return;
                        }
                    }
                    break;
            }
        }
        
        void WaveChecking()
        {
            // Wave time and progress only run once SpawnPlatform has set _isLevelStarted, so they
            // start with the first platform.
            if (_isLevelStarted)
            {
                listWaveSetting[_waveSettingIndex].currentWaveDuration -= Time.deltaTime;
                _currentLevelDuration += Time.deltaTime;
                GamePlayUIController.instance.pnlGamePlay.ReportProgress(GameController.instance.level, _currentLevelDuration / _totalLevelDuration);
            }
            // Example with three waves: when wave 0 reaches zero the index becomes 1 and gameSpeed
            // takes wave 1's speed. When wave 2 reaches zero the state becomes WaitSpawnBoss.
            if (listWaveSetting[_waveSettingIndex].currentWaveDuration <= 0)
            {
                //last wave
                if (_waveSettingIndex < listWaveSetting.Length - 1)
                {
                    _waveSettingIndex++;
                    GameController.instance.gameSpeed = listWaveSetting[_waveSettingIndex].gameSpeed;
                }
                else
                {
                    currentState = LevelState.WaitSpawnBoss;
                    return;
                }
            }
        }

        void SpawnPlatformChecking()
        {
            // A slot opens once the last platform's end has come onto the screen from the right. A
            // pending special item takes the slot at once; otherwise the per-wave platform delay
            // must run out first.
            if (spawnPosPlatform.x + _lastPlatformActiveSize < m_Cam.position.x + camSizeX)
            {
                if (_isCanSpawnSpecialItem)
                {
                    SpawnSpecialItem();
                }
                else
                {
                    if (_currentDelaySpawnPlatform > 0)
                    {
                        _currentDelaySpawnPlatform -= Time.deltaTime;
                        return;
                    }
                    SpawnPlatform();
                }
            }
        }
        
        public void SpawnPlatform()
        {
            _isLevelStarted = true;
            // The delay restarts and _isLevelStarted is set even if no platform is spawned below.
            _currentDelaySpawnPlatform = listWaveSetting[_waveSettingIndex].delaySpawnPlatform;
            if (listWaveSetting[_waveSettingIndex].listPlatform == null) return;
            // Picks a random platform and steps forward, wrapping around, past ones still active.
            // After 10 steps it gives up and spawns nothing this time, with the delay already
            // restarted.
            int index = Random.Range(0, listWaveSetting[_waveSettingIndex].listPlatform.Length);
            int retryTime = 10;
            while (listWaveSetting[_waveSettingIndex].listPlatform[index].isActivePlatform && retryTime > 0)
            {
                index++;
                if (index >= listWaveSetting[_waveSettingIndex].listPlatform.Length) index = 0;
                retryTime--;
                if (retryTime <= 0) return;
            }
            spawnPosPlatform.Set(m_Cam.position.x + camSizeX + offsetSpawnX, postYSpawnPlatform, 0f);
            listWaveSetting[_waveSettingIndex].listPlatform[index].Spawn(spawnPosPlatform);
            // Stored so the next check knows where this platform ends.
            _lastPlatformActiveSize = listWaveSetting[_waveSettingIndex].listPlatform[index].platformSizeX;
        }

        void SpawnSpecialItemChecking()
        {
            if (_isCanSpawnSpecialItem)
            {
                return;
            }

            // This counts down only while no special item is pending, so the next countdown starts
            // running only after the item has been placed.
            specialItemSetting.currentDelaySpawnSpecialItem -= Time.deltaTime;
            if (specialItemSetting.currentDelaySpawnSpecialItem <= 0)
            {
                specialItemSetting.GetDelaySpawnSpecialItem();
                _isCanSpawnSpecialItem = true;
            }
        }
        
        void SpawnSpecialItem()
        {
            _isCanSpawnSpecialItem = false;
            // The special item is placed at the platform height postYSpawnPlatform, in the slot a
            // platform would take.
            spawnPosItem.Set(m_Cam.position.x + camSizeX + offsetSpawnX, postYSpawnPlatform, 0f);
            CustomPool.PoolManager.GetPool(CustomPool.PoolName.PoolItem).Spawn(specialItemSetting.poolKey, spawnPosItem, true);
        }

        void SpawnItemChecking()
        {
            // Each group has its own timer. A group whose timer runs out spawns one item this
            // frame at a random height within rangePosYSpawnItem.
            for (int i = 0; i < listGroupItemSetting.Length; i++)
            {
                listGroupItemSetting[i].currentDelaySpawnItem -= Time.deltaTime;

                if (listGroupItemSetting[i].currentDelaySpawnItem <= 0)
                {
                    listGroupItemSetting[i].GetDelaySpawnItem();
                    SpawnItem(listGroupItemSetting[i].poolKey);
                }
            }
        }

        void SpawnItem(CustomPool.PoolKey item)
        {
            spawnPosItem.Set(m_Cam.position.x + camSizeX + offsetSpawnX, Random.Range(rangePosYSpawnItem.x, rangePosYSpawnItem.y), 0f);
            CustomPool.PoolManager.GetPool(CustomPool.PoolName.PoolItem).Spawn(item, spawnPosItem, true);
        }

        void SpawnLevelPortal()
        {
            tfLevelPortal.position =
                new Vector3(m_Cam.position.x + camSizeX + offsetSpawnX, tfLevelPortal.position.y, tfLevelPortal.position.z);
            tfLevelPortal.gameObject.SetActive(true);
        }

        /// <summary>
        /// _totalLevelDuration is the sum of the wave durations and scales the progress bar.
        /// Example: waves of 20, 30 and 40 seconds give 90.
        /// </summary>
        void ResetValue()
        {
            _isLevelActive = true;
            _isLevelStarted = false;
            // This goes through the property, so it has no effect when the state is already None.
            currentState = LevelState.None;

            _waveSettingIndex = 0;
            _currentDelayActiveTime = delayActiveTime;
            _lastPlatformActiveSize = 0;
            _currentDelaySpawnPlatform = 0;
            _totalLevelDuration = 0;
            _currentLevelDuration = 0;

            for (int i = 0; i < listWaveSetting.Length; i++)
            {
                listWaveSetting[i].GetWaveDuration();
                _totalLevelDuration += listWaveSetting[i].currentWaveDuration;
            }

            for (int i = 0; i < listGroupItemSetting.Length; i++)
            {
                listGroupItemSetting[i].GetDelaySpawnItem();
            }
            
            specialItemSetting.GetDelaySpawnSpecialItem();
            
            GamePlayUIController.instance.pnlGamePlay.ReportProgress(GameController.instance.level, 0);
        }

        private void OnGameStateChange(GameState gameState)
        {
            switch (gameState)
            {
                case GameState.GameStart:
                    // The tutorial check comes first. Otherwise only level 0 picks a state here,
                    // and isSkipZone1 goes straight to waiting for the portal. Other levels wait
                    // for ComeOutPortal.
                    if (GameManager.instance.tutorialStep == TutorialStep.GamePlay)
                    {
                        currentState = LevelState.TutorialMode;
                    }
                    else if (GameController.instance.level == 0)
                    {
                        currentState = GameManager.instance.bonusItem.isSkipZone1 ? LevelState.WaitSpawnLevelPortal : LevelState.LevelRun;
                    }
                    break;
                case GameState.GameRestart:
                    currentState = LevelState.None;
                    break;
                case GameState.StartBossBattle:
                    currentState = LevelState.BossBattle;
                    break;
                case GameState.AwakeBoss:
                    currentState = LevelState.None;
                    break;
                case GameState.KilledBoss:
                    currentState = LevelState.None;
                    break;
                case GameState.BossExplose:
                    currentState = LevelState.WaitSpawnLevelPortal;
                    break;
                case GameState.GameEnd:
                    currentState = LevelState.WaitSpawnLevelPortal;
                    break;
                // Dying only pauses Update through _isLevelActive; the timers and the state keep
                // their values.
                case GameState.PlayerReborn:
                    _isLevelActive = true;
                    break;
                case GameState.PlayerDie:
                    _isLevelActive = false;
                    break;
                case GameState.ComeOutPortal:
                    GameController.instance.gameSpeed = listWaveSetting[0].gameSpeed;
                    currentState = LevelState.LevelRun;
                    break;
            }
        }
    }
}
