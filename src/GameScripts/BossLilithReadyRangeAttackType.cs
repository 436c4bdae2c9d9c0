/*
 * Repositioning step before one of Lilith's ranged attacks: the boss loops idle with isIdle set
 * and moves at backward speed toward the idle position chosen on entry. Once within 0.1 units, it
 * enters the range attack selected by controller.currentAttackType.
 */
using UnityEngine;

namespace GameScripts
{
    public class BossLilithReadyRangeAttackType : SpineBaseState
    {
        private BossLilith controller;

        public BossLilithReadyRangeAttackType(BossLilith _controller)
        {
            controller = _controller;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            controller.isIdle = true;
            controller.PlayAnimation(controller.idleAnimationName, true, 0);
            controller.GetIdlePos();
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            // The check runs before the move, so the state changes on the frame after the position
            // is reached, or on the first frame if the boss is already there.
            if (Vector2.Distance(controller.m_Transform.localPosition, controller.localIdlePos) <= 0.1f)
            {
                // Any value other than RangeAttackType1 leads to the second range attack.
                if (controller.currentAttackType == BossLilith.AttackType.RangeAttackType1)
                {
                    controller.fsm.ChangeState(controller.stateRangeAttack1);
                }
                else
                {
                    controller.fsm.ChangeState(controller.stateRangeAttack2);
                }
            }
            else
            {
                controller.m_Transform.localPosition = Vector3.MoveTowards(controller.m_Transform.localPosition, controller.localIdlePos, controller.moveSpeed.backward * Time.deltaTime);
            }
        }
    }
}
