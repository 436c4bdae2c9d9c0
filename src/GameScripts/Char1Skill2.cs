/*
 * Drives a falling projectile that Spawn places just above the camera view and sends straight down
 * at moveSpeed. Update watches its local height. On reaching localPosXStopMove it halts, snaps to
 * that height, enables the explosion collider and plays the explosion particles, and the following
 * Update turns both damage colliders off. From then on it waits until it sits horizontally outside
 * the camera's width plus a margin, or a game restart arrives, and then passes itself to
 * skillSystem.OnSkill2Despawn.
 */
using CustomMessage;
using UnityEngine;

namespace GameScripts
{
    public class Char1Skill2 : MonoBehaviour
    {
        public Char1SkillSystem skillSystem { get; set; }

        public TrailRenderer trail;
        public ParticleSystem ptcsExplosion;
        public Collider2D colDmg;
        public Collider2D colExplosion;

        public float moveSpeed;
        public float localPosXStopMove;

        private float _spawnOffsetX = 3f;
        private float _spawnOffsetY = 2f;
        private float _desSpawnOffsetX = 2f;

        private Transform m_Transform;
        private Rigidbody2D m_rigidBody2d;
        private Transform m_Cam;
        private Vector2 _camSize;

        private bool isMoving;
        private bool isDisableDmg;

        private void Awake()
        {
            trail.sortingLayerID = -1903397629;

            m_Transform = transform;
            m_rigidBody2d = GetComponent<Rigidbody2D>();
            colExplosion.enabled = false;

            m_Cam = Camera.main.transform;
            // Half-extents of the orthographic view: for size 5 and aspect 16/9 this is about
            // (8.89, 5).
            _camSize.Set(Camera.main.orthographicSize * Camera.main.aspect, Camera.main.orthographicSize);

            MessageManager.AddListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        private void OnDestroy()
        {
            MessageManager.RemoveListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        private void Update()
        {
            if (isMoving)
            {
                if (m_Transform.localPosition.y <= localPosXStopMove)
                {
                    isMoving = false;
                    m_rigidBody2d.velocity = Vector2.zero;
                    m_Transform.localPosition = new Vector3(m_Transform.localPosition.x, localPosXStopMove, 0f);
                    // Enabled here and disabled again by the next Update's non-moving branch, so
                    // the explosion collider is live only briefly.
                    colExplosion.enabled = true;

                    ptcsExplosion.Play();
                }
            }
            else if (!isMoving)
            {
                // isDisableDmg makes this collider shutdown run once per spawn; Spawn clears it.
                if(!isMoving && !isDisableDmg)
                {
                    isDisableDmg = true;
                    colDmg.enabled = false;
                    colExplosion.enabled = false;
                }

                // With the camera at x 0 and half-width 8.89, the projectile despawns once its x
                // leaves the range -10.89 to 10.89.
                if (m_Transform.position.x < m_Cam.position.x - _camSize.x - _desSpawnOffsetX
                    || m_Transform.position.x > m_Cam.position.x + _camSize.x + _desSpawnOffsetX)
                {
                    Despawn();
                }
            }
        }

        public void Spawn()
        {
            isMoving = true;
            isDisableDmg = false;
            colDmg.enabled = true;
            colExplosion.enabled = false;
            // Starts 3 units right of the camera centre and 2 units above the top edge of the
            // view.
            m_Transform.position = new Vector3(m_Cam.position.x + _spawnOffsetX, m_Cam.position.y + _camSize.y + _spawnOffsetY, 0f);
            gameObject.SetActive(true);

            m_rigidBody2d.velocity = Vector2.down * moveSpeed;
        }

        /// <summary>
        /// Needs skillSystem assigned, since despawning is left to OnSkill2Despawn.
        /// </summary>
        private void Despawn()
        {
            skillSystem.OnSkill2Despawn(this);
        }

        private void OnGameStateChange(GameState gameState)
        {
            switch (gameState)
            {
                case GameState.GameRestart:
                    Despawn();
                    break;
            }
        }
    }
}
