/*
 * Charge toward the player for a melee attack: each frame the boss moves in world space at forward
 * speed toward a point offset from the player by meleAttackOffsetX/Y. It calls
 * OnMoveForwardComplete once its x is at or left of that point.
 */
using UnityEngine;

namespace GameScripts
{
    public class BossMoveForward : SpineBaseState
    {
        private BaseBoss controller;
        private Transform target;
        private Vector3 attackPos = Vector3.zero;

        public BossMoveForward(BaseBoss _controller)
        {
            controller = _controller;
        }

        public override void OnEnter()
        {
            // The player transform is looked up only when none is cached, so the same one is
            // reused on later entries while it still exists.
            if(!target && GameController.instance.player)
            {
                target = GameController.instance.player.transform;
            }

            if (controller)
            {
                controller.isIdle = true;
                controller.PlayAnimation(controller.idleAnimationName, true, 0);
            }
        }

        public override void OnUpdate()
        {
            if(target && controller)
            {
                attackPos.Set(target.position.x + controller.meleAttackOffsetX, target.position.y + controller.meleAttackOffsetY, 0f);

                controller.m_Transform.position = Vector3.MoveTowards(controller.m_Transform.position, attackPos, controller.moveSpeed.forward * Time.deltaTime);
                // Only x is compared, so the boss counts as arrived even if its y still differs.
                if (controller.m_Transform.position.x <= attackPos.x)
                {
                    controller.OnMoveForwardComplete();
                }
            }
        }

        public override void OnExit()
        {
            controller.isIdle = false;
        }
    }
}
