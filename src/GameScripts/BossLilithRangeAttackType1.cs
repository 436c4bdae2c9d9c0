/*
 * Three-phase barrage: an intro animation, then a looping phase in which the boss fires volleys
 * while roaming toward idle positions, then a closing animation after which the next attack is
 * scheduled. OnAnimationComplete switches phases, and OnUpdate fires and moves only while
 * isCanAttack is set.
 */
using UnityEngine;

namespace GameScripts
{
    public class BossLilithRangeAttackType1 : SpineBaseState
    {
        private BossLilith controller;
        private int attackCount;
        /// <summary>
        /// This is not set on entry. It is 0 on the first run, so the first volley fires on the
        /// first update of the looping phase; later runs start from whatever the previous run left.
        /// </summary>
        private float delayAttack;
        private bool isCanAttack;

        public BossLilithRangeAttackType1(BossLilith _controller)
        {
            controller = _controller;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            controller.isIdle = false;
            isCanAttack = false;
            attackCount = controller.numberProjectileRangeAttackType1;
            controller.PlayAnimation(controller.rangeAttackType1_1Name, false, 0);
            controller.GetIdlePos();
            controller.bossSound.SkillSound(0, true);
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            if (isCanAttack)
            {
                delayAttack -= Time.deltaTime;

                if (delayAttack <= 0f)
                {
                    delayAttack = Random.Range(0.5f, 1.5f);
                    if (attackCount > 0)
                    {
                        // The int overload excludes 4, so each volley is 1 to 3 projectiles,
                        // clamped to what remains. For example, with 5 in total, two draws of 3
                        // give volleys of 3 and 2.
                        var projectileCount = Random.Range(1, 4);
                        if(projectileCount > attackCount)
                        {
                            projectileCount = attackCount;
                        }
                        attackCount -= projectileCount;

                        for (int i = 0; i < projectileCount; i++)
                        {
                            controller.AttackSkill1(i);
                        }
                    }
                    else
                    {
                        // The closing animation starts one delay after the last volley.
                        isCanAttack = false;
                        controller.PlayAnimation(controller.rangeAttackType1_3Name, false, 0);
                    }
                }

                if (Vector2.Distance(controller.m_Transform.localPosition, controller.localIdlePos) <= 0.1f)
                {
                    // Arrival calls GetIdlePos again, so the boss keeps moving for as long as it
                    // fires.
                    controller.GetIdlePos();
                }
                else
                {
                    controller.m_Transform.localPosition = Vector3.MoveTowards(controller.m_Transform.localPosition, controller.localIdlePos, controller.moveSpeed.forward * Time.deltaTime);
                }
            }
        }

        public override void OnExit()
        {
            base.OnExit();
            controller.bossSound.StopSound();
        }

        public override void OnAnimationComplete(Spine.TrackEntry entry)
        {
            base.OnAnimationComplete(entry);
            if (string.CompareOrdinal(entry.animation.name, controller.rangeAttackType1_1Name)== 0)
            {
                isCanAttack = true;
                controller.PlayAnimation(controller.rangeAttackType1_2Name, true, 0);
            }
            else if(string.CompareOrdinal(entry.animation.name, controller.rangeAttackType1_3Name) == 0)
            {
                // Only the end of the closing animation schedules the next attack.
                controller.GetWaitNextAttackTime();
                controller.MakeAttack();
            }
        }
    }
}
