/*
 * Pre-death state: the boss heads back to its idle position at gonnaDie speed while the game runs
 * in slow motion. It then loops the gonnaDie animation, and once it is in place and a further 4 s
 * have passed, it hands over to dieState. The health bar stays hidden throughout.
 */
using UnityEngine;

namespace GameScripts
{
    public class BossGonnaDie : SpineBaseState
    {
        private BaseBoss controller;
        private float _bulletTimeOnDeath;
        private float _gonnaDieTime;

        public BossGonnaDie(BaseBoss _controller)
        {
            controller = _controller;
        }

        public override void OnEnter()
        {
            _gonnaDieTime = 4f;
            _bulletTimeOnDeath = 0.7f;
            controller.isIdle = false;
            controller.GetIdlePos();
            Time.timeScale = 0.35f;
            controller.healthBar.gameObject.SetActive(false);
        }

        public override void OnUpdate() {

            // Time.deltaTime is scaled by Time.timeScale, so 0.7 s at a scale of 0.35 lasts about
            // 2 s of real time. When it runs out, normal speed, the gonnaDie loop and
            // OnGonnaDieState all start together.
            if (_bulletTimeOnDeath > 0)
            {
                _bulletTimeOnDeath -= Time.deltaTime;
                if (_bulletTimeOnDeath <= 0)
                {
                    Time.timeScale = 1f;
                    controller.PlayAnimation(controller.gonnaDieAnimation, true, 0);
                    controller.OnGonnaDieState();
                }
            }
            else
            {
                // The 4 s countdown starts only after slow motion ends, and not on the frame where
                // it ends.
                _gonnaDieTime -= Time.deltaTime;
            }

            if (Vector2.Distance(controller.m_Transform.localPosition, controller.localIdlePos) <= 0.1f)
            {
                // Both conditions must hold: arriving early waits out the timer, and an expired
                // timer waits for arrival.
                if (_gonnaDieTime <= 0f)
                {
                    controller.fsm.ChangeState(controller.dieState);
                }
            }
            else
            {
                controller.m_Transform.localPosition = Vector3.MoveTowards(controller.m_Transform.localPosition, controller.localIdlePos, controller.moveSpeed.gonnaDie * Time.deltaTime);
            }
        }
    }
}
