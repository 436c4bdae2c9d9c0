/*
 * Slender's ranged attack: the range animation plays once, and AttackSkill1 is called on each
 * Spine event named by eventAttack. It repeats up to controller.numberRangeAttack plays, then sets
 * the wait and calls MakeAttack.
 */
using UnityEngine;
using Spine;

namespace GameScripts
{
    public class BossSlenderRangeAttack : SpineBaseState
    {
        private BossSlender controller;
        private int numberAttack;

        public BossSlenderRangeAttack(BossSlender _controller)
        {
            controller = _controller;
        }

        public override void OnEnter()
        {
            controller.isIdle = false;
            // numberAttack counts entries since the last OnExit, which resets it to 0.
            numberAttack++;
            controller.PlayAnimation(controller.rangeAttackAnimationName, false, 0);
            controller.bossSound.SkillSound(0, false);
        }

        public override void OnExit()
        {
            numberAttack = 0;
        }

        public override void HandleEvent(TrackEntry trackEntry, Spine.Event e)
        {
            base.HandleEvent(trackEntry, e);
            if(string.CompareOrdinal(e.data.name, controller.eventAttack) == 0)
            {
                controller.AttackSkill1();
            }
        }

        public override void OnAnimationComplete(TrackEntry entry) 
        {
            var animationName = entry.animation.name;

            if (string.CompareOrdinal(animationName, controller.rangeAttackAnimationName) != 0)
            {
                return;
            }

            base.OnAnimationComplete(entry);

            // With numberRangeAttack at 2, the first completion sees 1 and re-enters through
            // fsm.EnterState, and the second sees 2 and moves on. This holds as long as that
            // re-entry runs OnEnter without OnExit.
            if (numberAttack < controller.numberRangeAttack)
            {
                controller.fsm.EnterState(controller.rangeAttackState);
            }
            else
            {
                controller.GetWaitNextAttackTime();
                controller.MakeAttack();
            } 
        }
    }
}
