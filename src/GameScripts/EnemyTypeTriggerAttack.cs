/*
 * Base for enemies that stand still and attack when a target shows up, run as a three-state
 * machine. Subclasses call OnUpdateState from their own Update and supply FindTarget and
 * HandleEvent. Idle waits out the cooldown, asks FindTarget, and switches to Attacking. Attacking
 * lasts the attack animation's length and then returns to Idle. Death has no update case, so the
 * enemy stays inert until ResetValue. A GameStateChange listener pauses all of this between
 * PlayerDie and PlayerReborn.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using CustomMessage;

namespace GameScripts
{
    public abstract class EnemyTypeTriggerAttack : NormalEnemy
    {
        public enum TriggerAttackEnemyState
        {
            Idle, Attacking, Death
        }

        public float delayAttack = 1f;

        [Header("Animation")]
        public SkeletonAnimation skeletonAnimation;
        [SpineAnimation(dataField: "skeletonAnimation")] public string attackAnimationName = "attack";
        [SpineAnimation(dataField: "skeletonAnimation")] public string idleAnimationName = "idle";
        [SpineAnimation(dataField: "skeletonAnimation")] public string deathAnimationName = "death";

        [Header("Animation Event")]
        [SpineEvent(dataField: "skeletonAnimation")] public string eventAttack = "eventAttack";

        protected bool _isTargetingPlayer;
        protected float _attackAnimDuration;
        protected float _currentAttackAnimDuration;
        protected float _currentDelayAttack;

        protected Transform m_Transform;

        protected bool isInit;
        protected bool _isWaiting;

        protected TriggerAttackEnemyState _currentState;
        /// <summary>
        /// Assigning runs OnExitState for the old state and then OnEnterState, which stores the new
        /// one. Assigning the current value does nothing, so an attack cannot restart itself.
        /// </summary>
        protected TriggerAttackEnemyState currentState
        {
            get
            {
                return _currentState;
            }

            set
            {
                if (_currentState == value) return;
                OnExitState(_currentState);
                OnEnterState(value);
            }
        }

        private void OnEnterState(TriggerAttackEnemyState enterState)
        {
            _currentState = enterState;
            switch (enterState)
            {
                case TriggerAttackEnemyState.Attacking:
                    // Plays on track 0 without looping. The end of the attack is detected by the
                    // timer in OnUpdateState, not by a completion callback.
                    skeletonAnimation.state.SetAnimation(0, attackAnimationName, false);
                    _currentAttackAnimDuration = _attackAnimDuration;
                    break;
                case TriggerAttackEnemyState.Idle:
                    // Cleared because the throttled FindTarget in subclasses may not refresh it on
                    // the first idle frames, and a stale true would trigger another attack at
                    // once.
                    _isTargetingPlayer = false;
                    skeletonAnimation.state.SetAnimation(0, idleAnimationName, true);
                    break;
                case TriggerAttackEnemyState.Death:
                    skeletonAnimation.state.SetAnimation(0, deathAnimationName, false);
                    break;
            }
        }

        protected virtual void OnExitState(TriggerAttackEnemyState exitState)
        {
            switch (exitState)
            {
                case TriggerAttackEnemyState.Attacking:
                    // Leaving Attacking starts the cooldown. With delayAttack 1, Idle waits one
                    // second before searching again.
                    _currentDelayAttack = delayAttack;
                    break;
            }
        }

        protected void OnUpdateState()
        {
            // Set while the player is dead, which freezes the whole machine, timers included.
            if (_isWaiting) return;

            switch (_currentState)
            {
                case TriggerAttackEnemyState.Idle:
                    // The cooldown returns early, so FindTarget is not called while it lasts.
                    if (_currentDelayAttack > 0f)
                    {
                        _currentDelayAttack -= Time.deltaTime;
                        return;
                    }

                    FindTarget();

                    if (_isTargetingPlayer)
                    {
                        currentState = TriggerAttackEnemyState.Attacking;
                    }

                    break;

                case TriggerAttackEnemyState.Attacking:
                    _currentAttackAnimDuration -= Time.deltaTime;
                    if (_currentAttackAnimDuration <= 0f)
                    {
                        currentState = TriggerAttackEnemyState.Idle;
                    }

                    break;
            }
        }

        protected virtual void Awake()
        {
            m_Transform = transform;
            MessageManager.AddListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        protected virtual void OnDestroy()
        {
            MessageManager.RemoveListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        protected virtual void Start()
        {
            // Read once from the skeleton data and reused as each attack's timer.
            _attackAnimDuration = skeletonAnimation.skeleton.data.FindAnimation(attackAnimationName).duration;
            // Subscribes the virtual HandleEvent, so subclass overrides receive the Spine events.
            skeletonAnimation.state.Event += HandleEvent;

        }

        void OnGameStateChange(GameState gameState) {
            switch (gameState)
            {
                case GameState.PlayerDie:
                    _isWaiting = true;
                    break;
                case GameState.PlayerReborn:
                    _isWaiting = false;
                    break;
            }
        }

        protected virtual void HandleEvent(TrackEntry trackEntry, Spine.Event e)
        {
            
        }

        protected virtual void FindTarget()
        {
            
        }

        public override void OnDeath()
        {
            base.OnDeath();
            currentState = TriggerAttackEnemyState.Death;
        }

        public override void ResetValue()
        {
            // The first call only marks the enemy as initialized and skips the reset.
            if (!isInit)
            {
                isInit = true;
                return;
            }
            base.ResetValue();
            _isWaiting = false;
            _currentDelayAttack = 0f;
            // Called directly rather than through currentState. This re-enters Idle even from Idle
            // or Death, runs no exit step, and so starts no cooldown.
            OnEnterState(TriggerAttackEnemyState.Idle);
        }
    }
}
