using Spine.Unity;
using UnityEngine;

namespace GameScripts
{
    /// <summary>
    /// Worgen's wolf form. It sits on a child of the player and, while spawned, runs and jumps the
    /// player's own body, showing the wolf skeleton in place of the hero's.
    /// </summary>
    public class WorgenSkill1 : BaseCharacterController
    {
        [SpineAnimation("", "skeletonAnimation")]
        public string meleeAttackAnimationName = "attack";

        protected override void Awake()
        {
            base.Awake();
            // The wolf moves the player it belongs to, so the camera keeps following the player.
            m_Transform = transform.parent;
            m_Rigidbody2D = m_Transform.GetComponent<Rigidbody2D>();
        }

        protected override void Update()
        {
            isJump = InputController.isTouchBegan;
            base.Update();
        }

        public void Spawn()
        {
            gameObject.SetActive(true);
            ResetValue();
        }

        public void Despawn()
        {
            gameObject.SetActive(false);
        }

        public void PlayAnimMeleeAttack()
        {
            skeletonAnimation.state.SetAnimation(1, meleeAttackAnimationName, false);
            skeletonAnimation.state.AddEmptyAnimation(1, 0f, 0f);
        }
    }
}
