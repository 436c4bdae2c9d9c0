/*
 * Boss-skill projectile moved through its Rigidbody2D. Each enable sets the starting velocity for
 * its MoveType. Update adds an optional side-to-side ping-pong wobble, and for AutoTarget it
 * steers toward a point one unit above the player while the projectile is still to the player's
 * right. Touching a trigger spawns an optional pooled impact effect.
 */
using UnityEngine;
using Utilities.Event;
using CustomPool;

namespace GameScripts
{
    [RequireComponent(typeof(DestroyOnRestartGame))]
    public class BossSkillProjectile : MonoBehaviour 
    {
        public enum MoveType
        {
            None,
            Straight,
            StraightTarget,
            AutoTarget
        }

        public float startSpeed;
        public bool pingPongMove;
        public float pingPongSpeed;
        public float pingPongDuration;
        public MoveType moveType;
        public float angularVelocity = 200f;
        /// <summary>
        /// Pool key for the impact effect; PoolKey.None disables the effect.
        /// </summary>
        public PoolKey poolKeyColEfx;

        [Header("Auto target sensivity")]
        public float anglePerSecond = 5f;

        protected Rigidbody2D m_Rigidbody2D;
        protected Transform m_Transform;
        /// <summary>
        /// Base velocity without the wobble. It is set on enable and, for AutoTarget, recomputed
        /// every Update.
        /// </summary>
        protected Vector2 _currentVelocity;
        protected Vector2 _currentDirection;
        protected Vector2 _newDirection;
        protected Transform target;

        /// <summary>
        /// Wobble side, +1 or -1, flipped at the end of each pingPongDuration.
        /// </summary>
        private int _pingPongDirect = 1;
        private Vector2 _pingPongMoveDirection;
        private float _currentPingPongSpeed;
        private float _pingPongProgress;
        private Vector2 _currentPingPongVelocity;

        protected virtual void Awake()
        {
            m_Rigidbody2D = GetComponent<Rigidbody2D>();
            m_Transform = transform;
        }

        protected virtual void Start()
        {
            m_Transform.parent = Camera.main.transform.parent;
            target = GameController.instance.player.transform;
        }

        protected virtual void OnEnable()
        {
            // The player transform is cached on first use. Without a GameController, the
            // projectile gets no velocity on this enable.
            if (!target)
            {
                if (GameController.instance == null)
                {
                    return;
                }
                target = GameController.instance.player.transform;
            }

            // A random phase in [0, 1] keeps projectiles from wobbling in step.
            _pingPongProgress = Random.Range(0f, 1f);

            switch (moveType)
            {
                case MoveType.Straight:
                    _currentVelocity = Vector2.left * startSpeed;
                    m_Rigidbody2D.velocity = _currentVelocity;
                    _pingPongMoveDirection = Vector2.up;
                    m_Rigidbody2D.angularVelocity = angularVelocity;
                    break;
                case MoveType.StraightTarget:

                    // Aims one unit above the player's position, and the wobble axis is the normal
                    // of that direction returned by GetNormalVector(true).
                    var targetPos = target.position + Vector3.up;
                    _currentDirection = (targetPos - m_Transform.position).normalized;

                    _pingPongMoveDirection = _currentDirection.GetNormalVector(true);
                    _currentVelocity = _currentDirection * startSpeed;
                    m_Rigidbody2D.velocity = _currentVelocity;
                    m_Rigidbody2D.angularVelocity = angularVelocity;
                    break;
                case MoveType.AutoTarget:
                    targetPos = target.position + Vector3.up;
                    _currentDirection = (targetPos - m_Transform.position).normalized;
                    // AutoTarget sets only the initial velocity here; Update keeps re-aiming it.
                    _currentVelocity = _currentDirection * startSpeed;
                    m_Rigidbody2D.velocity = _currentVelocity;
                    m_Rigidbody2D.angularVelocity = angularVelocity;
                    break;
            }
        }

        protected virtual void Update()
        {
            if (pingPongMove)
            {
                _pingPongProgress += Time.deltaTime;

                if (_pingPongProgress >= pingPongDuration)
                {
                    _pingPongProgress = 0f;
                    _pingPongDirect *= -1;
                }

                // Half a sine wave per duration. With pingPongDuration 1 and progress 0.5, the
                // wobble speed is about the full pingPongSpeed, falling to near 0 at both ends;
                // the sign alternates each duration.
                _currentPingPongSpeed = pingPongSpeed * _pingPongDirect * Mathf.Sin(3.14f * _pingPongProgress / pingPongDuration);
            }

            if (moveType == MoveType.AutoTarget)
            {
                // Once the projectile has passed the player, it turns back toward flying left.
                if (m_Transform.position.x > target.position.x)
                {
                    _newDirection = (target.position + Vector3.up - m_Transform.position).normalized;
                }
                else
                {
                    _newDirection = Vector2.left;
                }

                _currentDirection = _currentDirection.RotateTo(_newDirection, anglePerSecond);

                _currentVelocity = _currentDirection * startSpeed;

                if (pingPongMove)
                {
                    // The wobble axis follows the current heading.
                    _pingPongMoveDirection = _currentDirection.GetNormalVector(true);
                    _currentPingPongVelocity = _currentVelocity + _pingPongMoveDirection * _currentPingPongSpeed;
                    m_Rigidbody2D.velocity = _currentPingPongVelocity;
                }
                else
                {
                    m_Rigidbody2D.velocity = _currentVelocity;
                }
            }
            else
            {
                // Straight and StraightTarget keep the velocity from OnEnable, with the wobble
                // added on top each frame when it is on.
                if (pingPongMove)
                {
                    _currentPingPongVelocity = _currentVelocity + _pingPongMoveDirection * _currentPingPongSpeed;
                    m_Rigidbody2D.velocity = _currentPingPongVelocity;
                }
            }
        }

        protected virtual void OnTriggerEnter2D(Collider2D other)
        {
            if (poolKeyColEfx != PoolKey.None)
            {
                PoolManager.GetPool(PoolName.PoolEfx).Spawn(poolKeyColEfx, m_Transform.position ,true);
            }
        }
    }
}
