/*
 * Specializes the skill system for one character. Skill 1 loops an attack animation on Spine track
 * 6 and enables an attack object when it strikes. It also broadcasts a base speed factor of 1.5,
 * and factor 1 is sent when index 1 ends. Skill 2 spawns a pooled object on use and another each
 * time the character moves more than 2 units past the last spawn while _skill2Duration is
 * positive. Damage is copied from skillData into the attack object and every pooled object at
 * startup.
 */
using UnityEngine;
using Spine.Unity;
using CustomPool;
namespace GameScripts
{
    public class Char1SkillSystem : SkillSystem
    {
        public GameObject gojAttackSkill1;
        public Char1Skill2 prefabSkill2;

        /// <summary>
        /// Horizontal distance the character must cover between skill 2 spawns.
        /// </summary>
        float _distanceSpawnSkill2 = 2;

        Transform m_Transform;
        float _currentPosXSpawnSkill2;

        [SpineAnimation("","playerController.skeletonAnimation")]
        public string animationAttackSkill1 = "animationAttackSkill1";

        MonoBehaviourPooling<Char1Skill2> poolSkill2 = new MonoBehaviourPooling<Char1Skill2>();
        protected override void Awake()
        {
            base.Awake();
            m_Transform = transform;
            gojAttackSkill1.GetComponent<DamageMessage>().damage = skillData.skill1.damage;
        }

        protected override void Start() {
            // The pool is filled with 10 objects, and each gets skill 2 damage and this system as
            // owner before base.Start runs.
            poolSkill2.Init( prefabSkill2, 10, true, GameController.instance.transform);
            for(int i=0;i<poolSkill2.Count;i++) {
                poolSkill2.listObjects[i].GetComponent<DamageMessage>().damage = skillData.skill2.damage;
                poolSkill2.listObjects[i].skillSystem = this;
            }
            base.Start();
        }
        void Update()
        {
            BaseUpdate();
            if(_skill2Duration > 0) {
                // Measured from the last spawn, e.g. a spawn at x 10 makes the next one once x
                // passes 12.
                if((m_Transform.position.x - _currentPosXSpawnSkill2) > _distanceSpawnSkill2) {
                    SpawnSkill2();
                }
            }
        }

        protected override void OnGameStateChange(GameState gameState)
        {
            base.OnGameStateChange(gameState);
            if(gameState == GameState.ComeInPortal) {
                // Moves the distance reference to the current x when ComeInPortal arrives, so
                // skill 2 spacing counts from there.
                _currentPosXSpawnSkill2 = m_Transform.position.x;
            }
        }

        protected override void ResetValue()
        {
            base.ResetValue();
            gojAttackSkill1.SetActive(false);
            // Empties track 6, which skill 1's looping animation uses, with no mix time.
            playerController.skeletonAnimation.state.SetEmptyAnimation(6,0);
        }

        protected override void OnSkillEnd(int skillIndex)
        {
            base.OnSkillEnd(skillIndex);
            if(skillIndex == 1) {
                gojAttackSkill1.SetActive(false);
                playerController.skeletonAnimation.state.SetEmptyAnimation(6,0);
                // Factor 1 as base returns speed to the controller's gameSpeed, undoing
                // UseSkill1's 1.5.
                CustomMessage.MessageManager.Broadcast<float, bool>(CustomMessage.MessageName.GameSpeedChange, 1f, true);
            }
        }

        protected override void UseSkill1()
		{
            if(!IsCanUseSkill1()) return;
            base.UseSkill1();
            playerController.skeletonAnimation.state.SetAnimation(6, animationAttackSkill1, true);
            CustomMessage.MessageManager.Broadcast<float, bool>(CustomMessage.MessageName.GameSpeedChange, 1.5f, true);
		}
		
		protected override void AttackSkill1()
		{
			base.AttackSkill1();
			gojAttackSkill1.SetActive(true);
		}

        protected override void UseSkill2()
		{
			if(!IsCanUseSkill2()) return;
			base.UseSkill2();
            SpawnSkill2();
		}

        void SpawnSkill2() {
            // Recorded first so Update measures the next gap from this spawn.
            _currentPosXSpawnSkill2 = m_Transform.position.x;
            poolSkill2.Spawn(false).Spawn();
        }

        public void OnSkill2Despawn(Char1Skill2 skill2)
        {
            poolSkill2.Despawn(skill2);
        }
	}
}
