/*
 * Entrance state for a boss. While it is immune to damage, it slides left in its idle loop until
 * it reaches its idle x position. It then plays the appear animation once, and when that animation
 * completes it calls StartBattle. Leaving the state lifts the immunity.
 */
using UnityEngine;

namespace GameScripts
{
    public class BossAppearState : SpineBaseState
    {
        private bool isAwake;
        private BaseBoss controller;

        public BossAppearState(BaseBoss _controller)
        {
            controller = _controller;
        }

        public override void OnEnter()
        {
            isAwake = false;
            controller.isImmuneDamage = true;
            controller.PlayAnimation(controller.idleAnimationName, true, 0);
            controller.GetIdlePos();
        }

        public override void OnUpdate()
        {
            if (isAwake)
            {
                return;
            }

            // Only x is compared, so arrival ignores y. Once isAwake is set, movement stops and
            // the appear animation cannot be restarted every frame.
            if(controller.m_Transform.localPosition.x <= controller.localIdlePos.x)
            {
                isAwake = true;
                controller.PlayAnimation(controller.appearAnimationName, false, 0);
            }
            else 
            {
                controller.m_Transform.Translate(Vector3.left * controller.moveSpeed.appear * Time.deltaTime);
            }
        }

        public override void OnExit()
        {
            controller.isImmuneDamage = false;
        }

        public override void OnAnimationComplete(Spine.TrackEntry entry) 
        {
            base.OnAnimationComplete(entry);

            if (!isAwake)
            {
                return;
            }

            // Completions of other animations, such as the looping idle, are ignored, and the
            // isAwake check above also drops any completion that comes before arrival.
            if (string.CompareOrdinal(entry.animation.name, controller.appearAnimationName) == 0)
            {
                controller.StartBattle();
            }
        }
    }
}
