/*
 * Single ranged attack: the range-attack animation plays once, and each Spine event named by
 * eventAttack fires AttackSkill1. When the animation completes, the state sets the wait before the
 * next attack and calls MakeAttack.
 */
using UnityEngine;
using Spine;

namespace GameScripts
{
    public class BossHorseManRangeAttack : SpineBaseState
    {
        private BossHorseMan controller;

        public BossHorseManRangeAttack(BossHorseMan _controller)
        {
            controller = _controller;
        }

        public override void OnEnter()
        {
            controller.isIdle = false;
            controller.PlayAnimation(controller.rangeAttackAnimationName, false, 0);
        }

        public override void HandleEvent(TrackEntry trackEntry, Spine.Event e)
        {
            base.HandleEvent(trackEntry, e);
            if (string.CompareOrdinal(e.data.name, controller.eventAttack) == 0)
            {
                controller.AttackSkill1();
            }
        }

        public override void OnAnimationComplete(TrackEntry entry) 
        {
            var animationName = entry.animation.name;

            // Completions of any other animation return before the base handler and the hand-off,
            // so only the end of the range attack moves on.
            if (string.CompareOrdinal(animationName, controller.rangeAttackAnimationName) != 0)
            {
                return;
            }

            base.OnAnimationComplete(entry);

            controller.GetWaitNextAttackTime();
            controller.MakeAttack();
        }
    }
}
