/*
 * Runs a ship that passes across the screen through three states: Spawn for spawnTime seconds,
 * Move for the rest of totalDuration, then Despawn until it is cullOffsetX past the camera.
 * Enabling the object re-enters Spawn, so totalDuration must be set before it is enabled. Move
 * broadcasts a game speed change of 2, and the cull step broadcasts 1 before deactivating the
 * object. Layer-9 colliders it touches take damage.
 */
using CustomMessage;
using Spine.Unity;
using UnityEngine;

namespace GameScripts
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class RavenSkill2 : DamageMessage
    {
        public enum ShipState
        {
            Spawn,
            Move,
            Despawn
        }

        public float addtionalSpawnVelocity = 3f;
        public float despawnVelocity = 30f;
        public float cullOffsetX = 10f;
        public float spawnTime;
        [SpineAnimation("", "skeletonAnimation", true, false)] public string appearAnim = "appear";
        [SpineAnimation("", "skeletonAnimation", true, false)] public string moveAnim = "move";

        [Header("Animation")]
        public SkeletonAnimation skeletonAnimation;

        [Header("Particles")]
        public ParticleSystem ptcsEfxSpawn;
        public ParticleSystem ptcsEfxMoveDust;

        private ShipState _currentState;
        private float _spawnTime;
        private float _moveTime;
        private Rigidbody2D m_Rigidbody2D;
        private Transform m_Cam;
        private Transform m_Transform;
        private GameObject currentEnemyDamaged;

        public float totalDuration
        {
            get; set;
        }

        /// <summary>
        /// Assigning the current state does nothing; otherwise OnExitState runs and OnEnterState
        /// records and applies the new one.
        /// </summary>
        public ShipState currentState
        {
            get { return _currentState; }
            set
            {
                if (_currentState == value)
                    return;

                OnExitState(_currentState);
                OnEnterState(value);
            }
        }

        private void OnEnterState(ShipState enterState)
        {
            _currentState = enterState;

            switch (enterState)
            {
                case ShipState.Spawn:
                    _spawnTime = spawnTime;
                    // For totalDuration 5 and spawnTime 1, the ship spends 1 second in Spawn and 4
                    // in Move.
                    _moveTime = totalDuration - spawnTime;

                    m_Rigidbody2D.velocity = Vector2.right * (GameController.instance.gameSpeed + addtionalSpawnVelocity);

                    ptcsEfxSpawn.Play();

                    break;

                case ShipState.Move:
                    // The 2f broadcast here is paired with the 1f broadcast made when the ship is
                    // culled.
                    MessageManager.Broadcast(MessageName.GameSpeedChange, 2f, true);

                    m_Rigidbody2D.velocity = new Vector2(GameController.instance.gameSpeed * 2f, 0);

                    ptcsEfxMoveDust.Play();
                    break;

                case ShipState.Despawn:
                    m_Rigidbody2D.velocity = Vector2.right * despawnVelocity;
                    break;
            }
        }

        private void OnExitState(ShipState exitState)
        {

        }

        private void Awake()
        {
            m_Rigidbody2D = GetComponent<Rigidbody2D>();
            m_Transform = transform;
        }

        private void OnEnable()
        {
            // Called directly rather than through currentState, so Spawn is entered again even if
            // the state is already Spawn; Awake has run by now, so the rigidbody is set.
            OnEnterState(ShipState.Spawn);
            // Clears the last-hit enemy so each reuse of the object starts with no hit recorded.
            currentEnemyDamaged = null;
        }

        private void Start()
        {
            m_Cam = Camera.main.transform;

            // Widens the cull distance by the camera half-width only once, since Start runs once
            // per object: 10 plus 8.89 gives 18.89.
            cullOffsetX += (Camera.main.orthographicSize * Camera.main.aspect);

            skeletonAnimation.state.ClearTrack(0);
            skeletonAnimation.state.SetAnimation(0, appearAnim, false);
            skeletonAnimation.state.AddAnimation(0, moveAnim, true, 0);
        }

        private void OnDisable()
        {
            // Resets the skeleton to its setup pose with appear queued before the looping move,
            // and steps it once so the pose is ready when the object is shown again.
            skeletonAnimation.state.ClearTracks();
            skeletonAnimation.state.SetAnimation(0, appearAnim, false);
            skeletonAnimation.skeleton.SetBonesToSetupPose();
            skeletonAnimation.state.AddAnimation(0, moveAnim, true, 0);
            skeletonAnimation.Update(0.016666668f);
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.layer != 9)
                return;

            // Only the most recently damaged object is remembered, so the same enemy entering
            // twice in a row is hit once.
            if (currentEnemyDamaged != other.gameObject)
            {
                currentEnemyDamaged = other.gameObject;
                other.GetComponent<EnemyHealth>().TakenDamage(damage);
            }
        }

        private void Update()
        {
            switch (_currentState)
            {
                case ShipState.Spawn:
                    if (_spawnTime > 0)
                    {
                        _spawnTime -= Time.deltaTime;
                        return;
                    }

                    // Switches on the first frame after the countdown reaches zero or below.
                    currentState = ShipState.Move;
                    break;

                case ShipState.Move:
                    if (_moveTime > 0)
                    {
                        _moveTime -= Time.deltaTime;
                        if (_moveTime <= 0)
                        {
                            currentState = ShipState.Despawn;
                        }
                    }
                    break;

                case ShipState.Despawn:
                    Vector3 pos = m_Transform.position;
                    // Culls once the ship is more than cullOffsetX to the right of the camera
                    // centre.
                    if (pos.x - cullOffsetX > m_Cam.position.x)
                    {
                        ptcsEfxMoveDust.Stop();
                        MessageManager.Broadcast(MessageName.GameSpeedChange, 1f, true);
                        gameObject.SetActive(false);
                    }
                    break;
            }
        }
    }
}
