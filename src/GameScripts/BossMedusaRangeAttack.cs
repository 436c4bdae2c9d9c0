/*
 * Medusa's laser attack: for rangeAttackTime seconds the looping attack animation plays while two
 * line renderers are drawn leftward from their own transforms. Each frame, a 2D raycast sets the
 * beam length, places the hit effect and decides whether damage is due. Entry shows the beams by
 * turning them white; exit turns them clear again and stops the hit effect and the skill sound.
 */
using UnityEngine;

namespace GameScripts
{
    public class BossMedusaRangeAttack : SpineBaseState
    {
        private BossMedusa controller;
        private float attackTime;
        private RaycastHit2D hit;
        /// <summary>
        /// Damage timer that counts down only while the ray hits something. It is not reset when
        /// the ray misses, so partial progress carries over to the next contact.
        /// </summary>
        private float currentDelayDmg;

        private float detectRange = 20f;

        public BossMedusaRangeAttack(BossMedusa _controller)
        {
            controller = _controller;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            controller.isIdle = false;
            attackTime = controller.rangeAttackTime;
            controller.PlayAnimation(controller.rangeAttackAnimationName, true, 0);
            // The first damage lands after 0.15 s of contact; later hits use
            // controller.rangeAttackDelayDmg.
            currentDelayDmg = 0.15f;
            controller.bossSound.SkillSound(0, true);
            controller.rangeAttackLazer1.startColor = Color.white;
            controller.rangeAttackLazer2.startColor = Color.white;
            controller.rangeAttackLazer1.endColor = Color.white;
            controller.rangeAttackLazer2.endColor = Color.white;
        }

        public override void OnUpdate() {
            base.OnUpdate();

            // Start points are refreshed every frame, so the beams follow the boss as it moves.
            controller.rangeAttackLazer1.SetPosition(0, controller.rangeAttackLazer1.transform.position);
            controller.rangeAttackLazer2.SetPosition(0, controller.rangeAttackLazer2.transform.position);

            // Mask 1024 is the single layer 1 << 10, and only colliders on that layer stop the
            // ray.
            hit = Physics2D.Raycast(controller.rangeAttackLazer1.transform.position, Vector3.left, detectRange, 1024);
            controller.ChangeLazerSize();
            var lazerLength = detectRange;
            if (hit.transform != null)
            {
                currentDelayDmg -= Time.deltaTime;
                if (currentDelayDmg <= 0)
                {
                    hit.transform.GetComponent<BaseCharacterTakeDamage>().TakeDamage(controller.rangeAttackDmg);
                    currentDelayDmg = controller.rangeAttackDelayDmg;
                }
                controller.efxHitPlayer.transform.position = hit.point;
                if (!controller.efxHitPlayer.isPlaying)
                {
                    controller.efxHitPlayer.Play();
                }
                // A hit shortens both beams to the hit distance, and the second beam is always
                // drawn 0.5 units longer than the first.
                lazerLength = hit.distance;
            }
            else
            {
                controller.efxHitPlayer.Stop();
            }

            controller.rangeAttackLazer1.SetPosition(1, controller.rangeAttackLazer1.transform.position + Vector3.left * lazerLength);
            controller.rangeAttackLazer2.SetPosition(1, controller.rangeAttackLazer2.transform.position + Vector3.left * (lazerLength + 0.5f));

            attackTime -= Time.deltaTime;
            if (attackTime <= 0f)
            {
                controller.GetWaitNextAttackTime();
                controller.MakeAttack();
            }
        }

        public override void OnExit()
        {
            base.OnExit();
            controller.efxHitPlayer.Stop();
            controller.rangeAttackLazer1.startColor = Color.clear;
            controller.rangeAttackLazer2.startColor = Color.clear;
            controller.rangeAttackLazer1.endColor = Color.clear;
            controller.rangeAttackLazer2.endColor = Color.clear;
            controller.bossSound.StopSound();
        }
    }
}
