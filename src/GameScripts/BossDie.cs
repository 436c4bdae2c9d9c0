/*
 * Immediate boss death: on entry, and all in the same frame, it plays the die animation once,
 * detaches from its parent, runs OnDieState and broadcasts GameState.BossExplose.
 */
using UnityEngine;
using CustomMessage;

namespace GameScripts
{
    public class BossDie : SpineBaseState
    {
        private BaseBoss controller;

        public BossDie(BaseBoss _controller)
        {
            controller = _controller;
        }

        public override void OnEnter()
        {
            controller.isIdle = false;
            controller.PlayAnimation(controller.dieAnimationName, false, 0);
            // With no parent, the dying boss no longer follows its parent's movement.
            controller.m_Transform.parent = null;
            controller.OnDieState();
            MessageManager.Broadcast<GameState>(MessageName.GameStateChange, GameState.BossExplose);
        }
    }
}
