/*
 * Delayed death exit for Lilith: after 5 s the boss moves back toward its spawn position at
 * backward speed. On arrival it plays the die animation once and broadcasts GameState.GameEnd.
 */
using UnityEngine;
using CustomMessage;

namespace GameScripts
{
    public class BossLilithDie : SpineBaseState
    {
        private BossLilith controller;
        private float delayTime;
        private bool isEndState;

        public BossLilithDie(BossLilith _controller)
        {
            controller = _controller;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            controller.isIdle = false;
            delayTime = 5f;
            isEndState = false;
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            delayTime -= Time.deltaTime;

            if (delayTime > 0f)
            {
                return;
            }

            // isEndState makes the arrival branch run once. Without it, the die animation would
            // restart and GameEnd would be broadcast on every frame.
            if (isEndState)
            {
                return;
            }

            // The move happens before the distance check, so the frame that closes the gap also
            // triggers the end.
            controller.m_Transform.localPosition = Vector3.MoveTowards(controller.m_Transform.localPosition, controller.localSpawnPos, controller.moveSpeed.backward * Time.deltaTime);

            if (Vector2.Distance(controller.m_Transform.localPosition, controller.localSpawnPos) <= 0.1f)
            {
                isEndState = true;
                controller.PlayAnimation(controller.dieAnimationName, false, 0); 
                MessageManager.Broadcast<GameState>(MessageName.GameStateChange, GameState.GameEnd);
            }
        }
    }
}
