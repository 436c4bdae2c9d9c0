/*
 * Runs Worgen's skills. Skill 1 swaps the player for a transformed form: it disables the
 * PlayerController and hides its skeleton, spawns the form, and opens a short damage window on
 * each skill-1 attack. OnSkillEnd(1) and ResetValue swap the player back. Skill 2 spawns a pool of
 * instances, built in Awake from skill data, all at one point left of the player. Each instance
 * calls OnFeastDespawn when it disappears, and the last one ends skill 2 at once. Spine events
 * from the transformed form's skeleton are also routed into HandleEvent.
 */
using UnityEngine;

namespace GameScripts
{
    public class WorgenSkillSystem : SkillSystem
    {
        public ParticleSystem ptcsEfxSkillSpawnAndDespawn;
        public GameObject gojSkill1AttackCollider;
        public WorgenSkill1 skill1;
        public WorgenSkill2 worgenSkill2Prefab;

        WorgenSkill2[] _arrWorgenSkill2;

        private Transform m_Transform;
        private int _totalFeastSpawn;
        private float _delayDisableSkill1AttackCollider;

        protected override void Awake()
        {
            base.Awake();

            m_Transform = transform;

            // The skill-1 hit zone carries the skill's damage through its DamageMessage; it stays
            // inactive except during the short window opened by AttackSkill1.
            gojSkill1AttackCollider.GetComponent<DamageMessage>().damage = skillData.skill1.damage;

            // The number of skill-2 instances comes from the skill data's integer field; a value
            // of zero leaves an empty pool.
            _arrWorgenSkill2 = new WorgenSkill2[skillData.skill2.addtionalDataInt1];

            for (int i = 0; i < _arrWorgenSkill2.Length; i++)
            {
                _arrWorgenSkill2[i] = Instantiate(worgenSkill2Prefab, GameController.instance.transform);
                _arrWorgenSkill2[i].damageMessage.damage = skillData.skill2.damage;
                // Each instance lives 0.1 s longer than the one before: with a duration of 3 and
                // three instances, the lifetimes are 3.0, 3.1 and 3.2 s.
                _arrWorgenSkill2[i].liveTime = skillData.skill2.duration + (i * 0.1f);
                // The back-reference lets each instance report its despawn through OnFeastDespawn.
                _arrWorgenSkill2[i].worgenSkillSystem = this;
            }
        }

        protected override void Start()
        {
            // The form's animation events reach the same HandleEvent as the player's, so attack
            // events fired while transformed still trigger the skill logic.
            skill1.skeletonAnimation.state.Event += HandleEvent;
            base.Start();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            skill1.skeletonAnimation.state.Event -= HandleEvent;
        }


        protected override void ResetValue()
        {
            base.ResetValue();
            // Restores the normal player first, in case a reset happens while the skill-1 form is
            // active.
            playerController.enabled = true;
            playerController.skeletonAnimation.gameObject.SetActive(true);
            skill1.Despawn();
            gojSkill1AttackCollider.SetActive(false);
            _delayDisableSkill1AttackCollider = 0;

            for (int i = 0; i < _arrWorgenSkill2.Length; i++)
            {
                _arrWorgenSkill2[i].gameObject.SetActive(false);
            }

            _totalFeastSpawn = 0;
            ptcsEfxSkillSpawnAndDespawn.Stop();
        }

        private void Update()
        {
            BaseUpdate();

            // The timer closes the skill-1 hit zone after its 0.1 s window; at zero or below it
            // does nothing.
            if (_delayDisableSkill1AttackCollider > 0)
            {
                _delayDisableSkill1AttackCollider -= Time.deltaTime;
                if (_delayDisableSkill1AttackCollider <= 0)
                {
                    gojSkill1AttackCollider.SetActive(false);
                }
            }
        }

        protected override void OnSkillEnd(int skillIndex)
        {
            base.OnSkillEnd(skillIndex);
            switch (skillIndex)
            {
                case 1:
                    ptcsEfxSkillSpawnAndDespawn.Play();
                    // Turning PlayerController back on resumes its Update, which runs the state
                    // machine and auto movement; the player skeleton is shown again.
                    playerController.enabled = true;
                    playerController.skeletonAnimation.gameObject.SetActive(true);
                    skill1.Despawn();
                    break;
                case 2:                    
                    break;
            }
        }

        protected override void PlayAnimationBaseAttack()
        {
            // While transformed, base attacks play the form's melee animation instead of the
            // player's.
            if (_skill1Duration > 0)
            {
                skill1.PlayAnimMeleeAttack();
            }
            else
            {
                base.PlayAnimationBaseAttack();
            }
        }

        //============================================================================================================================

        protected override void UseSkill1()
        {
            if (!IsCanUseSkill1())
                return;

            base.UseSkill1();
            ptcsEfxSkillSpawnAndDespawn.Play();
            skill1.Spawn();
            // A disabled PlayerController gets no Update calls, so jumping, ground checks and its
            // auto movement stop while the form is active.
            playerController.enabled = false;
            playerController.skeletonAnimation.gameObject.SetActive(false);
        }

        protected override void AttackSkill1()
        {
            base.AttackSkill1();
            gojSkill1AttackCollider.SetActive(true);
            // Hits register only during the 0.1 s after each skill-1 attack; Update closes the
            // zone again.
            _delayDisableSkill1AttackCollider = 0.1f;
        }

        protected override void UseSkill2()
        {
            if (!IsCanUseSkill2())
                return;

            base.UseSkill2();
            ptcsEfxSkillSpawnAndDespawn.Play();
        }

        protected override void AttackSkill2()
        {
            base.AttackSkill2();

            // The live count starts at the pool size and is counted down by OnFeastDespawn.
            _totalFeastSpawn = _arrWorgenSkill2.Length;

            for (int i = 0; i < _arrWorgenSkill2.Length; i++)
            {                
                // All instances appear at the same point, 4 units left of the player.
                _arrWorgenSkill2[i].Spawn(m_Transform.position + (Vector3.left * 4));
            }
        }

        public void OnFeastDespawn()
        {
            _totalFeastSpawn--;

            // The despawn that brings the count to zero ends skill 2 early: the remaining duration
            // is cleared and the end handling runs, as if the timer had expired.
            if (_totalFeastSpawn == 0)
            {
                _skill2Duration = 0;
                OnSkillEnd(2);
            }
        }
    }
}
