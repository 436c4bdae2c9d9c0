using UnityEngine;
using CustomMessage;

namespace GameScripts
{
    public class BossEscape : SpineBaseState
    {
        private BaseBoss controller;
        private float _bulletTimeOnDeath;

        public BossEscape(BaseBoss _controller)
        {
            controller = _controller;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            // The timer uses scaled deltaTime. At timeScale 0.35, 0.7 lasts about 2 real seconds
            // before normal speed resumes.
            _bulletTimeOnDeath = 0.7f;
            controller.isIdle = true;
            Time.timeScale = 0.35f;
            controller.GetIdlePos();
            controller.healthBar.gameObject.SetActive(false);
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            if (_bulletTimeOnDeath > 0)
            {
                _bulletTimeOnDeath -= Time.deltaTime;
                if (_bulletTimeOnDeath <= 0)
                {
                    Time.timeScale = 1f;
                }
            }

            // Within 0.1 of the idle position it detaches, broadcasts BossExplose, then
            // deactivates itself. Deactivating last lets the broadcast run while still active.
            // Slow motion that has not run out yet ends here, since no update follows.
            if (Vector2.Distance(controller.m_Transform.localPosition, controller.localIdlePos) <= 0.1f)
            {
                if (_bulletTimeOnDeath > 0) Time.timeScale = 1f;
                controller.m_Transform.parent = null;
                MessageManager.Broadcast<GameState>(MessageName.GameStateChange, GameState.BossExplose);
                controller.gameObject.SetActive(false);
            }
            else
            {
                controller.m_Transform.localPosition = Vector3.MoveTowards(controller.m_Transform.localPosition, controller.localIdlePos, controller.moveSpeed.gonnaDie * Time.deltaTime);
            }
        }
    }
}
