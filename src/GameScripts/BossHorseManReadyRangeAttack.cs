/*
 * Approach step before the ranged attack: the boss loops idle, calls GetRangeAttackLocalPos, then
 * moves at backward speed toward controller.localIdlePos. It switches to rangeAttackState as soon
 * as it is within 0.1 units.
 */
using UnityEngine;

namespace GameScripts
{
    public class BossHorseManReadyRangeAttack : SpineBaseState
    {
        private BossHorseMan controller;

        public BossHorseManReadyRangeAttack(BossHorseMan _controller)
        {
            controller = _controller;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            controller.isIdle = true;
            controller.PlayAnimation(controller.idleAnimationName, true, 0);
            controller.GetRangeAttackLocalPos();
        }

        public override void OnUpdate() {
            base.OnUpdate();
            // Vector2.Distance drops z, so only the x/y offset counts toward the 0.1 threshold.
            if (Vector2.Distance(controller.m_Transform.localPosition, controller.localIdlePos) <= 0.1f)
            {
                controller.fsm.ChangeState(controller.rangeAttackState);
            }
            else
            {
                controller.m_Transform.localPosition = Vector3.MoveTowards(controller.m_Transform.localPosition, controller.localIdlePos, controller.moveSpeed.backward * Time.deltaTime);
            }
        }
    }
}
