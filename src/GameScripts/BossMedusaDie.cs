/*
 * Medusa's death waits for its animation: the die animation plays once on entry. Only when it
 * completes is the boss detached from its parent, OnDieState run and GameState.BossExplose
 * broadcast.
 */
using UnityEngine;
using CustomMessage;

namespace GameScripts
{
    public class BossMedusaDie : SpineBaseState
    {
        private BossMedusa controller;

        public BossMedusaDie(BossMedusa _controller)
        {
            controller = _controller;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            controller.isIdle = false;
            controller.PlayAnimation(controller.dieAnimationName, false, 0);
        }

        public override void OnAnimationComplete(Spine.TrackEntry entry) 
        {
            base.OnAnimationComplete(entry);
            // Completions of other animations still reach the base handler but trigger nothing
            // here.
            if (string.CompareOrdinal(entry.animation.name, controller.dieAnimationName) == 0)
            {
                controller.m_Transform.parent = null;
                controller.OnDieState();
                MessageManager.Broadcast<GameState>(MessageName.GameStateChange, GameState.BossExplose);
            }
        }
    }
}
