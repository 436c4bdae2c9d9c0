/*
 * Specializes the skill system for a character whose skill 1 is a separate Char2Skill1 component
 * and whose skill 2 is one instance made in Awake. Awake copies damage and duration from skillData
 * into both, and ResetValue resets them along with the base. While _skill1Duration is positive,
 * each base attack plays a one-shot animation on track 1 that then fades to empty.
 */
using UnityEngine;
using Spine.Unity;

namespace GameScripts
{
    public class Char2SkillSystem : SkillSystem
    {
        public Char2Skill1 skill1;
        public Char2Skill2 prefabSkill2;
        public ParticleSystem ptcsEfxSkill2;
        Transform m_Transform;

        [SpineAnimation("", "playerController.skeletonAnimation")]
        public string animationAttackSkill1 = "animationAttackSkill1";

        protected override void Awake()
        {
            base.Awake();
            m_Transform = transform;
            skill1.damage = skillData.skill1.damage;
            // The field now points at the new instance, so later calls act on that copy rather
            // than the prefab.
            prefabSkill2 = Instantiate(prefabSkill2, GameController.instance.transform);
            prefabSkill2.durationTime = skillData.skill2.duration;
            prefabSkill2.GetComponent<DamageMessage>().damage = skillData.skill2.damage;
        }

        void Update()
        {
            BaseUpdate();
        }

        protected override void ResetValue()
        {
            base.ResetValue();
            skill1.ResetValue();
            prefabSkill2.ResetValue();
        }

        protected override void OnSkillEnd(int skillIndex)
        {
            base.OnSkillEnd(skillIndex);
            if(skillIndex == 1) {
                // The effect started in UseSkill1 is stopped when index 1 ends.
                ptcsEfxSkill2.Stop();
            }
        }

        protected override void PlayAnimationBaseAttack()
        {
            if(_skill1Duration > 0) {
                playerController.skeletonAnimation.state.SetAnimation(1, animationAttackSkill1, false);
                playerController.skeletonAnimation.state.AddEmptyAnimation(1,0,0);
            } else {
                base.PlayAnimationBaseAttack();
            }
        }

        protected override void AttackSkill2()
        {
            base.AttackSkill2();
            prefabSkill2.Spawn();
        }

        protected override void UseSkill1()
		{
			if(!IsCanUseSkill1()) return;
			base.UseSkill1();
			ptcsEfxSkill2.Play();
		}

		protected override void AttackSkill1()
		{
			base.AttackSkill1();
			skill1.Attack();
		}
    }
}
