/*
 * Base for bosses with one melee and one ranged attack. It creates the move-forward and
 * move-backward states, while subclasses create meleAttackState and rangeAttackState. Spine events
 * and animation completions are passed to the current state. A PlayerReborn while the boss is
 * alive sends it back to its idle position, and the soul-escape particles run from the gonnaDie
 * phase until death.
 */
using UnityEngine;
using Spine.Unity;

namespace GameScripts
{
    public class BossTypeA : BaseBoss
    {
        public enum AttackType
        {
            MeleAttack,
            RangeAttack
        }

        public ParticleSystem ptsSoulEscape;
        public GameObject gojMeleAttackCollider;
        /// <summary>
        /// Attack counters used by subclasses' MakeAttack.
        /// </summary>
        protected int _currentMeleAttackCount;
        protected int _currentRangeAttackCount;
        protected AttackType _currentAttackType;

        [Header("Inspector")]
        [SpineAnimation]
        public string meleAttackAnimationName = "meleAttack";
        [SpineAnimation]
        public string rangeAttackAnimationName = "rangeAttack";

        [HideInInspector]
        public float meleAttackDuration = 0.1f;

        public SpineBaseState moveForwardState { get; set; }
        public SpineBaseState moveBackwardState { get; set; }
        public SpineBaseState meleAttackState { get; set; }
        public SpineBaseState rangeAttackState { get; set; }

        protected override void Awake()
        {
            base.Awake();

            // The melee collider starts switched off.
            gojMeleAttackCollider.SetActive(false);

            moveForwardState = new BossMoveForward(this);
            moveBackwardState = new BossMoveBackward(this);
        }

        protected override void OnGameStateChange(GameState gameState)
        {
            base.OnGameStateChange(gameState);

            switch (gameState)
            {
                case GameState.PlayerReborn:
                    if (isBossAlive)
                    {
                        fsm.ChangeState(moveBackwardState);
                    }
                    break;
            }
        }

        public override void OnMoveForwardComplete()
        {
            // Reaching the player switches straight to the melee attack and plays its sound.
            fsm.ChangeState(meleAttackState);
            bossSound.MeleAttackSound();
        }

        public override void OnGonnaDieState()
        {
            base.OnGonnaDieState();
            ptsSoulEscape.Play();
        }

        public override void OnDieState()
        {
            base.OnDieState();
            ptsSoulEscape.Stop();
        }

        /// <summary>
        /// The current state is cast to SpineBaseState, so every state in fsm must derive from it
        /// or the cast throws.
        /// </summary>
        protected override void HandleEvent(Spine.TrackEntry trackEntry, Spine.Event e) 
        {
            ((SpineBaseState)fsm.currentState).HandleEvent(trackEntry, e);
        }

        protected override void OnAnimationComplete(Spine.TrackEntry entry) 
        {
            ((SpineBaseState)fsm.currentState).OnAnimationComplete(entry);
        }
    }
}
