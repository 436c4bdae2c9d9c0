/*
 * Pooled boss projectile that changes who it hurts by its direction of travel. Moving left, it
 * damages a layer-10 collider through BaseCharacterTakeDamage. Moving right, it damages a layer-9
 * collider through EnemyHealth. A layer-13 body moving the opposite way reverses it. Each frame it
 * returns itself to the configured pool once it is more than cullOffsetX past either edge of the
 * camera view.
 */
using UnityEngine;
using CustomPool;

namespace GameScripts
{
    public class BossLilithSkill1 : BossSkillProjectile
    {
        public int damage;

        /// <summary>
        /// These must name the pool and key this object was spawned from, since Despawn hands it
        /// back there.
        /// </summary>
        public PoolName poolName;
        public PoolKey poolKey;

        private Transform m_Cam;

        private Vector2 _camSize;

        public float cullOffsetX = 1f;

        protected override void Awake()
        {
            base.Awake();

            m_Cam = Camera.main.transform;
            _camSize.Set(Camera.main.orthographicSize * Camera.main.aspect, Camera.main.orthographicSize);
        }

        protected override void OnTriggerEnter2D(Collider2D other)
        {
            // A collider on layer 10 is expected to carry BaseCharacterTakeDamage; the result of
            // GetComponent is used without a check.
            if (_currentVelocity.x < 0 && other.gameObject.layer == 10)
            {
                base.OnTriggerEnter2D(other);
                BaseCharacterTakeDamage characterTakeDamage = other.GetComponent<BaseCharacterTakeDamage>();
                characterTakeDamage.TakeDamage(damage);

                Despawn();
            }
            else if (_currentVelocity.x > 0 && other.gameObject.layer == 9)
            {
                base.OnTriggerEnter2D(other);
                EnemyHealth enemyHealth = other.GetComponent<EnemyHealth>();
                enemyHealth.TakenDamage(damage);
                Despawn();
            }
            else if (other.gameObject.layer == 13)
            {
                Vector2 otherVelocity = other.attachedRigidbody.velocity;
                // Mathf.Sign returns 1 for zero, so a body at rest counts as moving right; a body
                // already moving the same way as the projectile leaves it alone.
                if (Mathf.Sign(otherVelocity.x) == Mathf.Sign(m_Rigidbody2D.velocity.x)) { return; }

                InverseSpeed();
            }
        }

        protected override void Update()
        {
            base.Update();

            // Example: camera x 0, half-width 8.89 and cullOffsetX 1 despawn at x below -9.89; the
            // check below despawns above 9.89.
            if (m_Transform.position.x < m_Cam.position.x && m_Transform.position.x + cullOffsetX < m_Cam.position.x - _camSize.x)
            {
                Despawn();
            }

            if (m_Transform.position.x > m_Cam.position.x && m_Transform.position.x - cullOffsetX > m_Cam.position.x + _camSize.x)
            {
                Despawn();
            }
        }

        private void Despawn()
        {
            PoolGameObjectManager basePool = PoolManager.GetPool(poolName);
            basePool.Despawn(poolKey, transform);
        }

        private void InverseSpeed()
        {
            // Only x flips, and the stored velocity is written back to the rigidbody as well.
            _currentVelocity = new Vector2(-_currentVelocity.x, _currentVelocity.y);

            m_Rigidbody2D.velocity = _currentVelocity;
        }
    }
}
