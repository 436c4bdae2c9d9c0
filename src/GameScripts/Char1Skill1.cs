/*
 * Deals damage to colliders on layer 9: once immediately on entry, then repeatedly while they stay
 * inside, throttled by a cooldown of delayDmg seconds that Update counts down.
 */
using UnityEngine;

namespace GameScripts
{
    public class Char1Skill1 : DamageMessage
    {
        private float _currentDelayDmg;
        private float delayDmg = 1f;

        private void Update()
        {
            if (_currentDelayDmg > 0)
            {
                _currentDelayDmg -= Time.deltaTime;
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.layer != 9)
                return;

            other.GetComponent<EnemyHealth>().TakenDamage(damage);
        }

        private void OnTriggerStay2D(Collider2D other)
        {
            if (_currentDelayDmg > 0)
                return;

            if (other.gameObject.layer != 9)
                return;

            // One timer serves every overlapping collider, so after it expires only the next stay
            // callback deals damage.
            _currentDelayDmg = delayDmg;

            other.GetComponent<EnemyHealth>().TakenDamage(damage);
        }
    }
}
