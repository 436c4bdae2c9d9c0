/*
 * Idle state for any BaseBoss. On entry it marks the boss idle, calls GetIdlePos and loops the
 * idle animation, then each frame eases the boss back to localIdlePos.
 */
using UnityEngine;

namespace GameScripts
{
    public class BossWaitState : SpineBaseState
    {
        BaseBoss controller;

        public BossWaitState(BaseBoss _controller)
        {
            controller = _controller;
        }

        public override void OnEnter()
        {
            controller.isIdle = true;
            controller.GetIdlePos();
            controller.PlayAnimation(controller.idleAnimationName, true);
        }

        public override void OnUpdate()
        {
            // Movement stops once within 0.1 units and runs at moveSpeed.backward units per
            // second.
            if (Vector2.Distance(controller.m_Transform.localPosition, controller.localIdlePos) > 0.1f)
            {
                controller.m_Transform.localPosition = Vector3.MoveTowards(controller.m_Transform.localPosition,
                    controller.localIdlePos, controller.moveSpeed.backward * Time.deltaTime);
            }
        }
    }
}
