/*
 * Lilith's second ranged attack: the type-2 animation plays once, and each Spine event named by
 * eventAttack calls AttackSkill2. When the animation completes, the state sets the wait before the
 * next attack and calls MakeAttack.
 */
using UnityEngine;
using Spine;

namespace GameScripts
{
    public class BossLilithRangeAttackType2 : SpineBaseState
    {
        private BossLilith controller;

        public BossLilithRangeAttackType2(BossLilith _controller)
        {
            controller = _controller;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            controller.isIdle = false;
            controller.PlayAnimation(controller.rangeAttackType2Name, false, 0);
        }

        public override void HandleEvent(TrackEntry trackEntry, Spine.Event e)
        {
            base.HandleEvent(trackEntry, e);
            if (string.CompareOrdinal(e.data.name, controller.eventAttack) == 0)
            {
                controller.AttackSkill2();
            }
        }

        public override void OnAnimationComplete(TrackEntry entry) 
        {
            var animationName = entry.animation.name;

            // Completions of other animations return before the base handler, so only this
            // animation ends the state.
            if (string.CompareOrdinal(animationName, controller.rangeAttackType2Name) != 0)
            {
                return;
            }

            base.OnAnimationComplete(entry);

            controller.GetWaitNextAttackTime();
            controller.MakeAttack();
        }
    }
}
