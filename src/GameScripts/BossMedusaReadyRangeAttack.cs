/*
 * Wind-up before the laser: the boss loops idle, plays a sound and calls GetRangeAttackLocalPos,
 * then moves at backward speed toward controller.localIdlePos. Once there, it switches to the
 * ready animation and enters rangeAttackState after 0.5 s in place. The sound stops on exit.
 */
using UnityEngine;

namespace GameScripts
{
    public class BossMedusaReadyRangeAttack : SpineBaseState
    {
        private BossMedusa controller;
        private float readyTime;
        private bool isReady;

        public BossMedusaReadyRangeAttack(BossMedusa _controller)
        {
            controller = _controller;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            controller.isIdle = true;
            controller.PlayAnimation(controller.idleAnimationName, true, 0);
            controller.GetRangeAttackLocalPos();
            readyTime = 0.5f;
            isReady = false;
            controller.bossSound.Play(2, false);
        }

        public override void OnUpdate() 
        {
            base.OnUpdate();
            if (Vector2.Distance(controller.m_Transform.localPosition, controller.localIdlePos) <= 0.1f)
            {
                // isReady makes the animation switch and the isIdle change happen only once, on
                // the first frame in place.
                if (!isReady)
                {
                    isReady = true;
                    controller.isIdle = false;
                    controller.PlayAnimation(controller.readyRangeAttackAnimationName, true, 0);
                }

                // The 0.5 s runs down only while the boss stays within 0.1 units of the target.
                readyTime -= Time.deltaTime;
                
                if (readyTime <= 0f)
                {
                    controller.fsm.ChangeState(controller.rangeAttackState);
                }
            }
            else
            {
                controller.m_Transform.localPosition = Vector3.MoveTowards(controller.m_Transform.localPosition, controller.localIdlePos, controller.moveSpeed.backward * Time.deltaTime);
            }
        }

        public override void OnExit()
        {
            base.OnExit();
            controller.bossSound.StopSound();
        }
    }
}
