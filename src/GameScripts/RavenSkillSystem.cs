/*
 * Specializes the skill system for a character with a buff skill and a projectile skill. Skill 1
 * loops a buff animation on Spine track 1, and during it each base attack plays a one-shot attack
 * before the buff loop resumes. Each skill 1 strike turns on a tide collider for 0.1 seconds,
 * counted down in Update. Skill 2 plays a one-shot on track 2 and, on its strike, moves the single
 * projectile made in Awake ahead of the character and activates it.
 */
using UnityEngine;
using Spine.Unity;

namespace GameScripts
{
	public class RavenSkillSystem : SkillSystem
    {
        public GameObject gojTideAttackCollider;
        public RavenSkill2 projectileSkill2;
        public Vector3 offsetSpawnSkill2;

        Transform m_Transform;

        [SpineAnimation("", "playerController.skeletonAnimation")]
        public string animationBaseAttackSkill1 = "attackSkill1"; 

        [SpineAnimation("", "playerController.skeletonAnimation")]
        public string animationBuffSkill1 = "buffSkill1";

        [SpineAnimation("", "playerController.skeletonAnimation")]
        public string animationAttackSkill2 = "attackSkill2";

        Vector3 _spawnSkillPos;
        float _delayDisableTideAttackCollider;

        protected override void Awake()
        {
            base.Awake();
            m_Transform = transform;
            gojTideAttackCollider.GetComponent<DamageMessage>().damage = skillData.skill1.damage;

            // Replaces the prefab reference with an instance that can be moved and toggled; its
            // duration and damage come from skillData.
            projectileSkill2 = Instantiate(projectileSkill2, GameController.instance.transform);
            projectileSkill2.totalDuration = skillData.skill2.duration;
            projectileSkill2.GetComponent<DamageMessage>().damage = skillData.skill2.damage;
            projectileSkill2.gameObject.SetActive(false);
        }

        protected override void ResetValue()
        {
            base.ResetValue();
            _delayDisableTideAttackCollider = 0;
            gojTideAttackCollider.SetActive(false);
            projectileSkill2.gameObject.SetActive(false);
        }

        void Update()
        {
            BaseUpdate();
            // Counts down the collider window, e.g. 0.1 seconds is about six frames at 60 fps.
            if(_delayDisableTideAttackCollider > 0) {
                _delayDisableTideAttackCollider -= Time.deltaTime;
                if(_delayDisableTideAttackCollider <= 0) {
                    gojTideAttackCollider.SetActive(false);
                }
            }
        }

        protected override void OnSkillEnd(int skillIndex)
        {
            base.OnSkillEnd(skillIndex);
            if(skillIndex == 1) {
                // Track 1 holds the buff loop, so emptying it ends skill 1's animation.
                playerController.skeletonAnimation.state.SetEmptyAnimation(1, 0);
            }
        }

        protected override void PlayAnimationBaseAttack()
        {
            if(_skill1Duration > 0) {
                playerController.skeletonAnimation.state.SetAnimation(1, animationBaseAttackSkill1, false);
                // Queued with delay 0 behind the one-shot, so the buff loop resumes as the attack
                // finishes.
                playerController.skeletonAnimation.state.AddAnimation(1,animationBuffSkill1,true, 0);
            } else {
                base.PlayAnimationBaseAttack();
            }
        }

        protected override void UseSkill1()
        {
            if(!IsCanUseSkill1()) return;
            base.UseSkill1();
            playerController.skeletonAnimation.state.SetAnimation(1,animationBuffSkill1, true);
        }


        protected override void UseSkill2()
		{
			if(!IsCanUseSkill2()) return;
			base.UseSkill2();
            playerController.skeletonAnimation.state.SetAnimation(2, animationAttackSkill2, false);
            // The queued empty animation clears track 2 after the cast.
            playerController.skeletonAnimation.state.AddEmptyAnimation(2, 0,0);
		}
		
		protected override void AttackSkill1()
		{
			base.AttackSkill1();
            gojTideAttackCollider.SetActive(true);
            _delayDisableTideAttackCollider = 0.1f;
		}

		protected override void AttackSkill2()
		{
			base.AttackSkill2();
            // x and z follow the character plus the offset, but y is the offset alone, so the
            // projectile spawns at a fixed height.
            _spawnSkillPos = new Vector3(m_Transform.position.x + offsetSpawnSkill2.x, offsetSpawnSkill2.y, m_Transform.position.z + offsetSpawnSkill2.z);
            projectileSkill2.transform.position = _spawnSkillPos;
            projectileSkill2.gameObject.SetActive(true);
        }
    }
}
