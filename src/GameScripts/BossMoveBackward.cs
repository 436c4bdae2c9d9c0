/*
 * Retreat after an attack: with isIdle set and the idle loop playing, the boss moves at backward
 * speed to a fresh idle position. Once within 0.1 units, it sets the wait for the next attack and
 * calls MakeAttack.
 */
using UnityEngine;

namespace GameScripts
{
    public class BossMoveBackward : SpineBaseState
    {
        private BaseBoss controller;

        public BossMoveBackward(BaseBoss _controller)
        {
            controller = _controller;
        }

        public override void OnEnter()
        {
            controller.isIdle = true;
            controller.GetIdlePos();
            controller.PlayAnimation(controller.idleAnimationName, true, 0);
        }

        public override void OnUpdate()
        {
            controller.m_Transform.localPosition = Vector3.MoveTowards(controller.m_Transform.localPosition, controller.localIdlePos, controller.moveSpeed.backward * Time.deltaTime);
            // The move runs before this check, so arrival triggers on the same frame it happens.
            if (Vector2.Distance(controller.m_Transform.localPosition, controller.localIdlePos) <= 0.1f)
            {
                controller.GetWaitNextAttackTime();
                controller.MakeAttack();
            }
        }

        public override void OnExit()
        {
            controller.isIdle = false;
        }
    }
}
