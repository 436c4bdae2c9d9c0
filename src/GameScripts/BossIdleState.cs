/*
 * Timed pause between actions: the boss loops its idle animation with isIdle set, counts down the
 * controller's current idle time, and then calls fsm.GoToNextState.
 */
using UnityEngine;

namespace GameScripts
{
    public class BossIdleState : SpineBaseState
    {
        private BaseBoss controller;
        private float idleTime;

        public BossIdleState(BaseBoss _controller)
        {
            controller = _controller;
        }

        public override void OnEnter()
        {
            controller.isIdle = true;
            // A new idle time is drawn only when the stored one is zero or less; otherwise the
            // previous value is reused.
            if (controller.currentIdleTime <= 0)
            {
                controller.GetIdleTime();
            }
            // A local copy is counted down, so the controller's currentIdleTime is left unchanged.
            idleTime = controller.currentIdleTime;
            controller.PlayAnimation(controller.idleAnimationName, true, 0);
        }

        public override void OnUpdate()
        {
            idleTime -= Time.deltaTime;
            if (idleTime <= 0f)
            {
                controller.fsm.GoToNextState();
            }
        }

        public override void OnExit()
        {
            base.OnExit();
            controller.isIdle = false;
        }

    }
}
