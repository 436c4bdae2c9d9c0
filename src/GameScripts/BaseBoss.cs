/*
 * Runs a Spine-animated boss as a state machine driven by game-state messages. Awake builds the
 * shared states and wires health changes to the hurt reaction and the health bar. Start enters
 * waitState, measures the camera, moves the boss under the camera's parent, subscribes to Spine
 * callbacks and hides the object. An AwakeBoss message then places it at localSpawnPos and enters
 * appearState. StartBattle and OnDeath move it into and out of combat. Subclasses fill in
 * MakeAttack and the animation and death hooks, and use the idle-position and timer helpers.
 */
using System;
using TMPro;
using CustomMessage;
using UnityEngine;
using Spine.Unity;
using Spine;
using Event = Spine.Event;

namespace GameScripts
{
    public class BaseBoss : BaseEnemy
    {
        [Header("Animation")]
        public SkeletonAnimation skeletonAnimation;
        [SpineAnimation(dataField: "skeletonAnimation")] public string appearAnimationName = "appear";

        [SpineAnimation(dataField: "skeletonAnimation")] public string idleAnimationName = "idle";

        [SpineAnimation(dataField: "skeletonAnimation")] public string hurtAnimationName = "hurt";
        [SpineAnimation(dataField: "skeletonAnimation")] public string gonnaDieAnimation = "gonna_die";

        [SpineAnimation(dataField: "skeletonAnimation")] public string dieAnimationName = "death";

        [Header("Animation Event")]
        [SpineEvent(dataField: "skeletonAnimation")] public string eventAttack = "eventAttack";

        [Header("Inspector")]
        public ParticleSystem efxBloodHurt;
        public HealthBar healthBar;
        public BossSpeed moveSpeed;
        /// <summary>
        /// Each Vector2 range here is read as (min, max) by Random.Range; rangeIdleTime feeds
        /// GetIdleTime and rangeWaitNextAttackTime feeds GetWaitNextAttackTime.
        /// </summary>
        public Vector2 rangeIdleTime = new Vector2(1f, 1.5f);
        public Vector2 rangeWaitNextAttackTime = new Vector2(2.5f, 4f);

        public float meleAttackOffsetX = 1f;
        public float meleAttackOffsetY = 1f;

        /// <summary>
        /// Added to the camera half-width by GetIdlePos, so negative x values put the idle spot
        /// inside the right edge of the view.
        /// </summary>
        public Vector2 rangeOffsetIdlePosX;
        public Vector2 rangeOffsetIdlePosY;

        /// <summary>
        /// Offset from the right edge (x) and from the local origin (y) used to build localSpawnPos
        /// in Start.
        /// </summary>
        public Vector2 offsetSpawnPos;



        public Vector3 localIdlePos { get; set; }
        public Vector3 localSpawnPos { get; set; }

        public Transform m_Transform { get; set; }
        public bool isIdle { get; set; }
        /// <summary>
        /// GetIdleTime and GetWaitNextAttackTime both write this single value, so whichever runs
        /// last decides the wait.
        /// </summary>
        public float currentIdleTime { get; private set; }

        public FSMManager fsm { get; set; }
        public SpineBaseState waitState { get; set; }
        public SpineBaseState appearState { get; set; }
        public SpineBaseState idleState { get; set; }
        public SpineBaseState gonnaDieState { get; set; }
        public SpineBaseState dieState { get; set; }



        /// <summary>
        /// Cleared in OnDeath; it keeps a later PlayerDie message from pulling a dying boss back
        /// into waitState.
        /// </summary>
        public bool isBossAlive { get; private set; }


        /// <summary>
        /// Reads the inherited soundPlay as a BossSound, so the assigned sound component has to be
        /// one.
        /// </summary>
        public BossSound bossSound { get { return (BossSound)soundPlay; } }

        protected Transform _camTransform;
        protected Transform _playerTransform;
        /// <summary>
        /// Half-width and half-height of the orthographic view, filled in Start.
        /// </summary>
        protected Vector2 _camSize;




        protected virtual void Awake()
        {
            isBossAlive = true;

            m_Transform = transform;

            // Ctreate state
            fsm = new FSMManager();
            waitState = new BossWaitState(this);
            appearState = new BossAppearState(this);
            idleState = new BossIdleState(this);
            gonnaDieState = new BossGonnaDie(this);
            dieState = new BossDie(this);

            // Stays hidden until StartBattle shows it.
            healthBar.gameObject.SetActive(false);
            // OnHealthChange is added before the bar's update, so the hurt reaction runs first on
            // each change.
            health.changeHealth += OnHealthChange;
            health.changeHealth += healthBar.UpdateHealth;

            // The subscription lasts from Awake to OnDestroy and is not tied to OnEnable, so it is
            // still registered after Start deactivates the object.
            MessageManager.AddListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        protected virtual void Start()
        {
            fsm.EnterState(waitState);

            // Example: orthographicSize 5 and aspect 16/9 give a half-size of about (8.89, 5).
            _camSize.Set(Camera.main.orthographicSize * Camera.main.aspect, Camera.main.orthographicSize);
            _camTransform = Camera.main.transform;
            // From here on, localPosition values such as localSpawnPos and localIdlePos are read
            // in the camera parent's space.
            m_Transform.parent = Camera.main.transform.parent;

            // Example: a half-width of 8.89 and offsetSpawnPos (2, -1) give a spawn point of
            // (10.89, -1, 10), just past the right edge.
            localSpawnPos = new Vector3(_camSize.x + offsetSpawnPos.x, offsetSpawnPos.y, 10);

            _playerTransform = GameController.instance.player.transform;

            skeletonAnimation.state.Event += HandleEvent;
            skeletonAnimation.state.Complete += OnAnimationComplete;

            // Start runs only once, so the boss stays inactive until an AwakeBoss message turns it
            // back on.
            gameObject.SetActive(false);
        }


        protected virtual void OnDestroy()
        {
            MessageManager.RemoveListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        protected virtual void HandleEvent(TrackEntry trackEntry, Event e)
        {

        }

        protected virtual void OnAnimationComplete(TrackEntry entry)
        {

        }

        protected virtual void OnGameStateChange(GameState gameState)
        {
            switch (gameState)
            {
                case GameState.AwakeBoss:
                    // The boss is moved to the spawn point before it is shown and enters
                    // appearState.
                    m_Transform.localPosition = localSpawnPos;
                    gameObject.SetActive(true);
                    fsm.EnterState(appearState);
                    QuestManager.modifyPropertyValue(TrackingPropertyName.WakeUpBossCount, ModifyType.ADD, 1);
                    break;
                case GameState.PlayerDie:
                    // A dead boss is left in its dying states.
                    if (isBossAlive)
                    {
                        fsm.ChangeState(waitState);
                    }
                    break;
                // A zone's boss is kept across scene loads under the camera rig; it leaves with its zone.
                case GameState.SwitchStage:
                case GameState.GameRestart:
                    Destroy(gameObject);
                    break;
            }
        }



        public virtual void MakeAttack()
        {

        }

        public virtual void OnMoveForwardComplete()
        {

        }


        public virtual void OnGonnaDieState()
        {

        }

        public virtual void OnDieState()
        {

        }

        /// <summary>
        /// Example: rangeOffsetIdlePosX (-3, -1) with a half-width of 8.89 gives an x between 5.89
        /// and 7.89; z is fixed at 10.
        /// </summary>
        public void GetIdlePos()
        {
            float x = UnityEngine.Random.Range(rangeOffsetIdlePosX.x, rangeOffsetIdlePosX.y) + _camSize.x;
            float y = UnityEngine.Random.Range(rangeOffsetIdlePosY.x, rangeOffsetIdlePosY.y);

            localIdlePos = new Vector3(x, y, 10f);
        }

        public void GetIdleTime()
        {
            currentIdleTime = UnityEngine.Random.Range(rangeIdleTime.x, rangeIdleTime.y);
        }

        public void GetWaitNextAttackTime()
        {
            currentIdleTime = UnityEngine.Random.Range(rangeWaitNextAttackTime.x, rangeWaitNextAttackTime.y);
        }

        public void StartBattle()
        {
            // Shows the health bar and tells listeners the fight began, then picks an idle time
            // and hands the first attack choice to the subclass.
            healthBar.gameObject.SetActive(true);
            MessageManager.Broadcast(MessageName.GameStateChange, GameState.StartBossBattle);
            GetIdleTime();
            MakeAttack();
        }





        private void OnHealthChange(int currentHealth, int maxHealth)
        {
            // A value of zero or less, or a full-health report, plays no hurt reaction.
            if (currentHealth <= 0 || currentHealth == maxHealth) { return; }

            OnHurt(currentHealth, maxHealth);
        }

        protected virtual void OnHurt(int currentHealth, int maxHealth)
        {
            // The hurt clip plays on track 1 only while idle, so it doesn't cut into an attack on
            // track 0.
            if (isIdle)
            {
                PlayAnimation(hurtAnimationName, false, 1);
                // Queues an empty entry after the hurt clip, fading track 1 out over 0.3 s so
                // track 0 shows again.
                skeletonAnimation.state.AddEmptyAnimation(1, 0.3f, 0f);
            }
            efxBloodHurt.Play();
            bossSound.HurtSound();
        }

        public override void OnDeath()
        {
            // Cleared first, so state messages that arrive during the death sequence already see
            // the boss as dead.
            isBossAlive = false;

            efxBloodHurt.Play();
            bossSound.HurtSound();


            QuestManager.modifyPropertyValue(TrackingPropertyName.KillBossCount, ModifyType.ADD, 1);
            GameController.instance.bossKillCount += 1;

            // Enters gonnaDieState before KilledBoss is broadcast.
            fsm.ChangeState(gonnaDieState);

            MessageManager.Broadcast(MessageName.GameStateChange, GameState.KilledBoss);
        }

        /// <summary>
        /// Replaces whatever plays on the track at once, while AddAnimation below queues after it.
        /// </summary>
        public void PlayAnimation(string animationName, bool loop = false, int trackIndex = 0)
        {
            skeletonAnimation.state.SetAnimation(trackIndex, animationName, loop);
        }

        public void AddAnimation(string animationName, bool loop = false, int trackIndex = 0, float delay = 0f)
        {
            skeletonAnimation.state.AddAnimation(trackIndex, animationName, loop, delay);
        }
    }
}
