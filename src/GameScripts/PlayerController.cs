/*
 * Drives the runner. Every frame, Update ground-checks with a short downward box cast, turns the
 * one-frame tap flag from InputController into moves between Run, Jump, DoubleJump, Fall and
 * Death, and, while isAutoMove is set, translates the transform by the chosen velocity. Entering a
 * state sets the Spine animation, physics impulse, effects and sounds, and leaving a state undoes
 * its extras. Horizontal speed comes from GameController.gameSpeed and GameSpeedChange messages,
 * and the run animation speed scales with it. Messages handle restart, stage clear, portal entry
 * and reborn, and the reborn animation ends by resetting and broadcasting PlayerReborn.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using CustomPool;

namespace GameScripts
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class PlayerController : MonoBehaviour
    {
        public enum PlayerState
        {
            Run,
            Jump,
            DoubleJump,
            Fall,
            Death
        }

        public PlayerSound playerSound;

        [SpineAnimation(dataField: "skeletonAnimation")]
        public string runAnimationName = "Run";

        [SpineAnimation(dataField: "skeletonAnimation")]
        public string jumpAnimationName = "Jump";

        [SpineAnimation(dataField: "skeletonAnimation")]
        public string doubleJumpAnimationName = "DoubleJump";

        [SpineAnimation(dataField: "skeletonAnimation")]
        public string fallAnimationName = "Fall";

        [SpineAnimation(dataField: "skeletonAnimation")]
        public string rebornAnimationName = "reborn";

        [SpineAnimation(dataField: "skeletonAnimation")]
        public string[] baseAttackAnimationName;

        [SpineAnimation(dataField: "skeletonAnimation")]
        public string[] deathAnimationName;

        [Header("Particle")]
        public ParticleSystem ptcDustRun;

        [Header("Physic")]
        public LayerMask groundLayerMask;
        public float jumpVelocity;
        public float doubleJumpVelocity;

        [Header("Animation")]
        public SkeletonAnimation skeletonAnimation;

        /// <summary>
        /// Random.Range with int bounds excludes the upper bound, so every entry can be picked. An
        /// empty array makes Range(0, 0) return 0, and the index then throws.
        /// </summary>
        public string getBaseAttackAnimationName
        {
            get
            {
                int rand = Random.Range(0, baseAttackAnimationName.Length);
                return baseAttackAnimationName[rand];
            }            
        }

        public string getDeathAnimationName
        {
            get
            {
                int rand = Random.Range(0, deathAnimationName.Length);
                return deathAnimationName[rand];
            }            
        }

        /// <summary>
        /// True when the last box cast found ground; written only in OnUpdateState.
        /// </summary>
        public bool isOnGround { get; private set; }
        public bool isAutoMove { get; set; }
        /// <summary>
        /// Cleared on ClearStage and set again on portal entry and reset; while false, taps are
        /// consumed without starting a jump.
        /// </summary>
        public bool isCanControlMove { get; set; }
        public Rigidbody2D m_Rigidbody2D { get; private set; }

        public float currentSpeed { get; set; }
        /// <summary>
        /// Holds the game speed currently in force, 5 after ResetValue. UpdateGameSpeed follows
        /// gameSpeed only while currentSpeed equals this value, that is, while no temporary
        /// multiplier is in effect.
        /// </summary>
        public float originSpeed { get; set; }


        private bool isJump = false;
        private RaycastHit2D hit;
        private Transform m_Transform;
        private Vector2 _currentVelocity;
        /// <summary>
        /// Set on entering Run and cleared on entering DoubleJump, which allows one double jump per
        /// time in the air. It starts false, so the first fall after start cannot double jump.
        /// </summary>
        private bool _isCanDoubleJump;
        private float runSpeed;

        /// <summary>
        /// Length of the death slow motion; the countdown in the Death case turns it into game
        /// time.
        /// </summary>
        private float _bulletTimeOnDeath = 2;
        private float _currentBulletTime;

        private float _runSpeedScale = 1;

        private PlayerState _currentState;
        public PlayerState currentState
        {
            get { return _currentState; }
            // The setter never writes _currentState itself; OnEnterState stores the new value.
            // Assigning the current state does nothing, so exit and enter effects never re-run.
            set
            {
                if (_currentState == value)
                    return;

                OnExitState(_currentState);
                OnEnterState(value);
            }
        }

        private void OnEnterState(PlayerState enterState)
        {
            _currentState = enterState;
            switch (enterState)
            {
                // Death
                case PlayerState.Death:

                    // All tracks are faded out so that double-jump or attack layers do not play
                    // over the death animation.
                    skeletonAnimation.state.SetEmptyAnimations(0f);
                    skeletonAnimation.state.SetAnimation(0, getDeathAnimationName, false);

                    Time.timeScale = 0.35f;
                    // Time.deltaTime is scaled by timeScale, so 2 * 0.35 = 0.7 seconds of game
                    // time at 0.35 scale lasts about 2 real seconds.
                    _currentBulletTime = _bulletTimeOnDeath * 0.35f;
                    break;

                // JUMP
                case PlayerState.Jump:

                    skeletonAnimation.state.SetAnimation(0, jumpAnimationName, false);
                    // The vertical velocity is replaced rather than added to, so a jump always
                    // starts at jumpVelocity, whatever the current fall speed.
                    m_Rigidbody2D.velocity = Vector2.up * jumpVelocity;
                    playerSound.PlayerJump();
                    break;

                case PlayerState.DoubleJump:

                    _isCanDoubleJump = false;

                    // Track 5 layers a looping double-jump animation over track 0; OnExitState
                    // clears it when the state is left.
                    skeletonAnimation.state.SetAnimation(5, doubleJumpAnimationName, true);        
                    
                    // The effect is placed 0.8 right and 0.75 up from the player's origin.
                    PoolManager.GetPool(PoolName.PoolAllScene).Spawn(PoolKey.Efx_Player_DoubleJump, m_Transform.position + Vector3.right*0.8f + Vector3.up*0.75f);
                    m_Rigidbody2D.velocity = Vector2.up * doubleJumpVelocity;
                    
                    QuestManager.modifyPropertyValue(TrackingPropertyName.DoubleJumpCount, ModifyType.ADD, 1);

                    playerSound.PlayerJump();

                    break;

                // FALL
                case PlayerState.Fall:

                    skeletonAnimation.state.SetAnimation(0, fallAnimationName, false);
                    break;

                // RUN
                case PlayerState.Run:
                    PoolManager.GetPool(PoolName.PoolAllScene).Spawn(PoolKey.Efx_Player_ColGround, m_Transform.position + Vector3.right);
                    ptcDustRun.Play();

                    _isCanDoubleJump = true;

                    // The run loop's TimeScale is set from _runSpeedScale so that the stride
                    // matches the current speed.
                    skeletonAnimation.state.SetAnimation(0, runAnimationName, true).TimeScale = _runSpeedScale;

                    playerSound.PlayerGrounding();
                    playerSound.PlayerRun();
                    break;
            }
        }

        private void OnExitState(PlayerState exitState)
        {
            switch (exitState)
            {
                case PlayerState.Run:
                    // The run dust plays only while in Run.
                    ptcDustRun.Stop();
                    break;

                case PlayerState.DoubleJump:
                    skeletonAnimation.state.SetEmptyAnimation(5, 0f);
                    break;
            }
        }

        protected void OnUpdateState()
        {
            UpdateGameSpeed();

            // The tap flag lasts one frame. Each branch below clears its local copy once the tap
            // is used, so a tap is not reused when control is off.
            isJump = InputController.isTouchBegan;

            // A 0.1 by 0.1 box is cast 0.15 units down; a hit on any collider in groundLayerMask
            // counts as grounded.
            hit = Physics2D.BoxCast(m_Transform.position, Vector2.one * 0.1f, 0, Vector2.down, 0.15f, groundLayerMask);
            isOnGround = (hit.transform != null);

            // On ground the vertical part is zeroed; in the air it copies the rigidbody's current
            // vertical velocity, which Run then applies through the transform.
            if (isOnGround)
                _currentVelocity.Set(currentSpeed, 0);
            else
                _currentVelocity.Set(currentSpeed, m_Rigidbody2D.velocity.y);

            switch (_currentState)
            {
                // RUN
                case PlayerState.Run:
                    if (isJump)
                    {
                        isJump = false;

                        if (isCanControlMove)
                        {
                            currentState = PlayerState.Jump;
                        }
                    }
                    else if (!isOnGround)
                    {
                        currentState = PlayerState.Fall;
                    }
                    break;

                // JUMP
                case PlayerState.Jump:
                    // A tap checked before the velocity test lets a double jump start even on the
                    // way up.
                    if (_isCanDoubleJump && isJump)
                    {
                        isJump = false;

                        if (isCanControlMove)
                        {
                            currentState = PlayerState.DoubleJump;
                        }
                    }
                    else if (m_Rigidbody2D.velocity.y <= 0)
                    {
                        if (isOnGround)
                        {
                            currentState = PlayerState.Run;
                        }
                        else
                        {
                            currentState = PlayerState.Fall;
                        }
                    }
                    break;

                case PlayerState.DoubleJump:
                    if (m_Rigidbody2D.velocity.y <= 0)
                    {
                        if (isOnGround)
                        {
                            currentState = PlayerState.Run;
                        }
                        else
                        {
                            currentState = PlayerState.Fall;
                        }
                    }
                    break;

                // FALL
                case PlayerState.Fall:
                    if (_isCanDoubleJump && isJump)
                    {
                        isJump = false;

                        if (isCanControlMove)
                        {
                            currentState = PlayerState.DoubleJump;
                        }
                    }
                    else if (isOnGround)
                    {
                        currentState = PlayerState.Run;
                    }
                    break;


                // DIE
                case PlayerState.Death:
                    // The countdown runs once: at zero, normal time returns, auto move stops and
                    // the body halts, and it stays at or below zero until the state is entered
                    // again.
                    if (_currentBulletTime > 0)
                    {
                        _currentBulletTime -= Time.deltaTime;
                        if (_currentBulletTime <= 0)
                        {
                            Time.timeScale = 1;
                            isAutoMove = false;
                            m_Rigidbody2D.velocity = Vector2.zero;
                        }
                    }
                    break;
            }
        }

        private void Awake()
        {
            m_Transform = transform;
            m_Rigidbody2D = GetComponent<Rigidbody2D>();
            CustomMessage.MessageManager.AddListener<GameState>(CustomMessage.MessageName.GameStateChange, OnGameStateChange);
            CustomMessage.MessageManager.AddListener(CustomMessage.MessageName.RebornPlayer, RebornPlayer);
            CustomMessage.MessageManager.AddListener<float, bool>(CustomMessage.MessageName.GameSpeedChange, OnGameSpeedChange);
        }

        void Start()
        {
            // Runs in Start rather than Awake so that the serialized references and the
            // Rigidbody2D fetched in Awake are ready.
            ResetValue();
        }

        private void OnDestroy()
        {
            // These removals mirror the three listeners added in Awake and must stay paired with
            // them.
            CustomMessage.MessageManager.RemoveListener<GameState>(CustomMessage.MessageName.GameStateChange, OnGameStateChange);
            CustomMessage.MessageManager.RemoveListener(CustomMessage.MessageName.RebornPlayer, RebornPlayer);
            CustomMessage.MessageManager.RemoveListener<float, bool>(CustomMessage.MessageName.GameSpeedChange, OnGameSpeedChange);
        }

        private void Update()
        {
            OnUpdateState();

            // With auto move off, as after the death countdown, the state machine still runs but
            // the player stops moving.
            if (isAutoMove)
            {
                Run();
            }
        }


        public void Death()
        {
            currentState = PlayerState.Death;
        }

        public void ResetValue()
        {
            isAutoMove = true;
            isCanControlMove = true;
            m_Rigidbody2D.velocity = Vector2.zero;

            _runSpeedScale = 1;

            // Sets the speeds to 5, which matches the divisor of _runSpeedScale, so scale 1 means
            // the animation's authored speed.
            originSpeed = 5f;
            runSpeed = originSpeed;
            currentSpeed = runSpeed;

            // OnEnterState is called directly so that Fall is entered even when the state is
            // already Fall, which the setter would ignore.
            OnEnterState(PlayerState.Fall);

            // Clearing tracks replaces the Fall animation just set, so after a reset the airborne
            // pose is the looping double-jump animation on track 0.
            skeletonAnimation.state.ClearTracks();
            skeletonAnimation.state.SetAnimation(0, doubleJumpAnimationName, true);
        }

        private void OnGameSpeedChange(float factor, bool baseSpeed)
        {
            // A base change sets a new runSpeed of gameSpeed * factor. Otherwise factor is a
            // temporary multiplier on the existing runSpeed: runSpeed 6 with factor 1.5 gives
            // currentSpeed 9 and an animation scale of 9 / 5 = 1.8.
            if (baseSpeed)
            {
                runSpeed = GameController.instance.gameSpeed * factor;
                currentSpeed = runSpeed;
            }
            else
            {
                currentSpeed = runSpeed * factor;
            }

            _runSpeedScale = currentSpeed / 5f;

            // Only the running loop follows speed; the other track-0 animations keep their own
            // timing.
            if(_currentState == PlayerState.Run)
            {   
                skeletonAnimation.state.GetCurrent(0).TimeScale = _runSpeedScale;
            }
        }

        private void UpdateGameSpeed()
        {
            // While a temporary multiplier is active, currentSpeed differs from originSpeed, so
            // gameSpeed changes wait until it ends.
            if (currentSpeed != originSpeed)
                return;

            if (originSpeed == GameController.instance.gameSpeed)
                return;

            // For example, originSpeed 5 and gameSpeed 6 set all three speeds to 6 and the scale
            // to 1.2. On the next frame originSpeed already equals gameSpeed, so the method
            // returns early.
            originSpeed = GameController.instance.gameSpeed;
            runSpeed = originSpeed;
            currentSpeed = runSpeed;

            _runSpeedScale = currentSpeed / 5f;

            if (_currentState == PlayerState.Run)
            {
                skeletonAnimation.state.GetCurrent(0).TimeScale = _runSpeedScale;
            }            
        }

        private void Run()
        {
            // Motion is applied through the transform, not through the rigidbody's velocity. Both
            // axes are scaled by the frame time.
            m_Transform.Translate(new Vector3(_currentVelocity.x * Time.deltaTime, _currentVelocity.y * Time.deltaTime, 0));
        }


        private void OnGameStateChange(GameState gameState)
        {
            switch (gameState)
            {
                case GameState.GameRestart:
                    ResetValue();
                    break;

                case GameState.ClearStage:
                    isCanControlMove = false;
                    break;

                case GameState.ComeInPortal:
                    isCanControlMove = true;
                    // Control is given back and the player is set falling, with the looping
                    // double-jump animation shown on track 0.
                    currentState = PlayerState.Fall;
                    skeletonAnimation.state.SetAnimation(0, doubleJumpAnimationName, true);
                    break;
            }
        }

        private void RebornPlayer()
        {
            // The Complete handler is added each time a reborn starts and removed only when the
            // reborn animation finishes.
            skeletonAnimation.state.Complete += skeletonAnimation_Complete;
            skeletonAnimation.state.SetAnimation(0, rebornAnimationName, false);
        }

        private void skeletonAnimation_Complete(TrackEntry entry)
        {
            // Other animations that finish on any track are ignored; only the reborn animation,
            // matched by ordinal name, completes the revival.
            if(string.CompareOrdinal(entry.animation.name, rebornAnimationName) == 0)
            {
                skeletonAnimation.state.Complete -= skeletonAnimation_Complete;
                ResetValue();
                // PlayerHealth listens for this PlayerReborn state and refills health.
                CustomMessage.MessageManager.Broadcast(CustomMessage.MessageName.GameStateChange, GameState.PlayerReborn);
            }
        }
    }
}
