/*
 * Runs Domino's skills. Awake clones one skill-1 helper and three skill-2 darts, parents them to
 * the GameController's transform, wires them to this player and hides them. The skill calls from
 * SkillSystem are then passed on to these clones. Skill 2 works in two stages: UseSkill2 only
 * plays the attack animation, and the darts appear later, when that animation fires the matching
 * Spine event into HandleEvent. While skill 1 is running (_skill1Duration above zero), the helper
 * also repeats base attacks and skill 2. ResetValue hides every clone.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using DG.Tweening;

namespace GameScripts
{
    public class DominoSkillSystem : SkillSystem
    {
        public PlayerItemCollect playerItemCollect;

        [SpineAnimation(dataField: "playerController.skeletonAnimation")]
        public string animationAttackSkill2 = "animationAttackSkill2";

        [SpineEvent(dataField: "playerController.skeletonAnimation")]
        public string eventAttackSkill2 = "eventAttackSkill2";

        public Transform spawnSkill2Point;

        public DominoSkill1 prefabskill1;

        public DominoSkill2 prefabSkill2;

        DominoSkill2[] _arrSkill2;

        float dartsAttackDegree = 90;

        private Transform m_Transform;

        protected override void Awake()
        {         
            base.Awake();

            m_Transform = transform;

            // The prefab field is overwritten with its clone, so from here on prefabskill1 is the
            // live instance. It is parented to the GameController rather than to the player and
            // stays hidden until AttackSkill1 spawns it.
            prefabskill1 = Instantiate(prefabskill1, GameController.instance.transform);
            // Items picked up by the helper are routed into this player's PlayerItemCollect, so
            // coins and power-ups count for the player.
            prefabskill1.itemCollect.playerItemCollect = playerItemCollect;
            prefabskill1.player = transform;
            prefabskill1.duration = skillData.skill1.duration;            
            prefabskill1.gameObject.SetActive(false);
            
            InitSkill2();                     
        }

        private void Update()
        {
            BaseUpdate();
        }

        private void InitSkill2()
        {
            // The dart count is set only by this array length; the spacing below is derived from
            // it.
            _arrSkill2 = new DominoSkill2[3];

            // With three darts spread over 90 degrees, deltaAngle is 30 degrees and startAngle is
            // 90 - 30 = 60 degrees, both in radians.
            float deltaAngle = (dartsAttackDegree / _arrSkill2.Length) * Mathf.Deg2Rad;
            float startAngle = Mathf.PI / 2 - (dartsAttackDegree / 3) * Mathf.Deg2Rad;

            if (_arrSkill2.Length % 2 == 0)
            {
                startAngle = Mathf.PI / 2 - (deltaAngle / 2) * Mathf.Deg2Rad;
            }

            float angle = startAngle;

            for (int i = 0; i < _arrSkill2.Length; i++)
            {
                _arrSkill2[i] = Instantiate(prefabSkill2, GameController.instance.transform);
                _arrSkill2[i].gameObject.SetActive(false);

                _arrSkill2[i].durationTime = skillData.skill2.duration;
                _arrSkill2[i].damageMessage.damage = skillData.skill2.damage;

                // Even indexes step up from startAngle and odd indexes step down, using integer
                // division. With three darts, i=0 gives 60 degrees, i=1 gives 30 degrees and i=2
                // gives 90 degrees.
                if (i % 2 == 0)
                {
                    angle = startAngle + (deltaAngle * (i / 2));
                }
                else
                {
                    angle = startAngle - (deltaAngle * ((i + 1) / 2));
                }

                // Sine feeds x and cosine feeds y, so the angle is measured from straight up. The
                // angles 60, 30 and 90 degrees give roughly (0.87, 0.5), (0.5, 0.87) and (1, 0).
                _arrSkill2[i].originAttackDirection = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle));
            }            
        }

        protected override void HandleEvent(TrackEntry trackEntry, Spine.Event e)
        {
            base.HandleEvent(trackEntry, e);

            // Only the Spine event whose name equals eventAttackSkill2 (ordinal comparison) spawns
            // the darts; every other event is left to the base handler.
            if (string.CompareOrdinal(e.data.name, eventAttackSkill2) == 0)
            {
                AttackSkill2();
            }
        }


        //============================================================================================================================
        protected override void ResetValue()
        {
            base.ResetValue();

            prefabskill1.gameObject.SetActive(false);

            for (int i = 0; i < _arrSkill2.Length; i++)
            {                
                _arrSkill2[i].gameObject.SetActive(false);
            }
        }


        //============================================================================================================================

        protected override void UseBaseAttack()
        {
            if (!IsCanUseBaseAttack())
                return;

            base.UseBaseAttack();

            // While skill 1 is active, the helper clone mirrors the base attack.
            if (_skill1Duration > 0)
            {
                prefabskill1.UseBaseAttack();
            }
        }

        protected override void UseSkill2()
        {            
            if (!IsCanUseSkill2())
                return;

            base.UseSkill2();          

            // Track 2 plays the attack on top of the lower tracks. The queued empty animation
            // clears track 2 once the attack ends, so the underlying animation shows again.
            playerController.skeletonAnimation.state.SetAnimation(2, animationAttackSkill2, false);
            playerController.skeletonAnimation.state.AddEmptyAnimation(2, 0, 0);

            if (_skill1Duration > 0)
            {
                prefabskill1.UseSkill2();
            }
        }

        protected override void AttackSkill1()
        {
            base.AttackSkill1();

            // The helper appears at the player's current position.
            prefabskill1.Spawn(m_Transform.position);            
        }

        protected override void AttackSkill2()
        {
            base.AttackSkill2();

            for (int i = 0; i < _arrSkill2.Length; i++)
            {
                // All darts start from the same point; their spread comes only from the
                // originAttackDirection each one got in InitSkill2.
                _arrSkill2[i].Spawn(spawnSkill2Point.position);
            }
        }
    }
}
