/*
 * A ranged trigger enemy. While idle it casts a ray left from its spawn point to look for a
 * target. On the Spine attack event it spawns a pooled damage object at that point and plays sound
 * 1.
 */
using UnityEngine;
using Spine;
using CustomPool;

namespace GameScripts {
    public class EnemyRangeTypeTriggerAttack : EnemyTypeTriggerAttack
    {
        public Transform spawnDameObjectPoint;
        public PoolName poolName;
        public PoolKey poolKeySpawnDamageObject;
        public float detectRange = 10f;
        
        private float _delayCheckTargetTime = 0.05f;
        private float _currentDelayCheckTargetTime;

        private RaycastHit2D hit;

        private void Update()
        {
            OnUpdateState();
        }

        protected override void FindTarget()
        {
            base.FindTarget();
            // Uses the same 0.05 s throttle as the melee type. The timer only ticks while idle and
            // searching, because FindTarget is called only from there.
            _currentDelayCheckTargetTime -= Time.deltaTime;
            if (_currentDelayCheckTargetTime <= 0f)
            {
                _currentDelayCheckTargetTime = _delayCheckTargetTime;
                // Casts toward negative x up to detectRange on mask 1024, and any hit counts as a
                // target.
                hit = Physics2D.Raycast(spawnDameObjectPoint.position, Vector3.left, detectRange,
                    1024);
                _isTargetingPlayer = hit.transform != null;
            }
        }

        protected override void HandleEvent(TrackEntry trackEntry, Spine.Event e)
        {
            base.HandleEvent(trackEntry, e);
            if (string.CompareOrdinal(e.data.name, eventAttack) == 0)
            {
                PoolManager.GetPool(poolName).Spawn(poolKeySpawnDamageObject, spawnDameObjectPoint.position, true);
                soundPlay.PlayOneShot(1);
            }
        }
    }
}
