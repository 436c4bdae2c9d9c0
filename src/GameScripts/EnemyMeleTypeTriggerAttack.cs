/*
 * A melee trigger enemy. While idle it probes a box around itself for targets. Its Spine events
 * switch a hit collider on at eventAttack and off at eventEndAttack. The collider is also forced
 * off on death and on reset, so a hitbox cannot outlive the attack.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

namespace GameScripts
{
    public class EnemyMeleTypeTriggerAttack : EnemyTypeTriggerAttack
    {
        public GameObject gojMeleAttackCollider;
        public Vector2 detectSize, detectOffset;

        [SpineEvent(dataField: "skeletonAnimation")] public string eventEndAttack = "eventEndAttack";

        private Collider2D _colHit;
        private float _delayCheckTargetTime = 0.05f;
        private float _currentDelayCheckTargetTime;

        /// <summary>
        /// The base class has no Update, so each subclass drives OnUpdateState itself.
        /// </summary>
        private void Update()
        {
            OnUpdateState();
        }

        protected override void FindTarget()
        {
            base.FindTarget();
            // Throttles the overlap query to once per 0.05 s. At deltaTime 0.02 the timer goes
            // 0.03, 0.01, -0.01, so every third call queries.
            _currentDelayCheckTargetTime -= Time.deltaTime;
            if (_currentDelayCheckTargetTime <= 0f)
            {
                _currentDelayCheckTargetTime = _delayCheckTargetTime;
                // The box is centered at the position plus detectOffset, unrotated, and tests
                // layer mask 1024.
                _colHit = Physics2D.OverlapBox(m_Transform.position + (Vector3)detectOffset, detectSize, 0f,
                    1024);
                if (_colHit != null)
                {
                    _isTargetingPlayer = true;
                }
                else
                {
                    _isTargetingPlayer = false;
                }
            }
        }

        protected override void HandleEvent(TrackEntry trackEntry, Spine.Event e)
        {
            base.HandleEvent(trackEntry, e);
            if (string.CompareOrdinal(e.data.name, eventAttack) == 0)
            {
                gojMeleAttackCollider.SetActive(true);
                soundPlay.PlayOneShot(1);
            }
            else if (string.CompareOrdinal(e.data.name, eventEndAttack) == 0)
            {
                gojMeleAttackCollider.SetActive(false);
            }
        }

        public override void OnDeath()
        {
            base.OnDeath();
            gojMeleAttackCollider.SetActive(false);
        }

        public override void ResetValue()
        {
            base.ResetValue();
            gojMeleAttackCollider.SetActive(false);
        }
    }
}
