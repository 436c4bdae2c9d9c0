/*
 * Runs BossTypeA's melee attack as one state. Entering plays the melee animation once. A Spine
 * attack event switches the hit collider on for meleAttackDuration seconds. When that animation
 * finishes, the fsm moves on. OnUpdate only counts down the collider timer, and OnExit switches
 * the collider off in any case, so leaving the state early never leaves a hitbox active.
 */
using UnityEngine;

namespace GameScripts
{
    public class BossTypeAMeleAttack : SpineBaseState
    {
        BossTypeA controller;
        float _currentMeleAttackDuration;

        public BossTypeAMeleAttack(BossTypeA _controller)
        {
            controller = _controller;
        }

        public override void OnEnter()
        {
            controller.isIdle = false;
            controller.PlayAnimation(controller.meleAttackAnimationName, false);
        }

        public override void OnUpdate()
        {
            // This is positive only after the attack event has fired. For example, with
            // meleAttackDuration 0.2 at 60 fps, the collider goes off after about 12 frames.
            if (_currentMeleAttackDuration > 0f)
            {
                _currentMeleAttackDuration -= Time.deltaTime;
                if (_currentMeleAttackDuration <= 0f)
                {
                    controller.gojMeleAttackCollider.SetActive(false);
                }
            }
        }

        public override void OnExit()
        {
            controller.GetIdleTime();
            controller.gojMeleAttackCollider.SetActive(false);
        }

        public override void HandleEvent(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            base.HandleEvent(trackEntry, e);
            if (string.CompareOrdinal(e.data.name, controller.eventAttack) == 0)
            {
                controller.gojMeleAttackCollider.SetActive(true);
                _currentMeleAttackDuration = controller.meleAttackDuration;
            }
        }

        public override void OnAnimationComplete(Spine.TrackEntry entry)
        {
            base.OnAnimationComplete(entry);
            // Other animations finishing on the track are ignored.
            if (string.CompareOrdinal(entry.animation.name, controller.meleAttackAnimationName) == 0)
            {
                controller.fsm.ChangeState(controller.idleState, controller.moveBackwardState);
            }
        }
    }
}
