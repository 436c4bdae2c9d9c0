/*
 * Launches a pooled projectile straight at the player each time it is enabled, with a fixed speed
 * and no homing afterward. The target transform is looked up once and then cached. A GameRestart
 * message destroys the object.
 */
using CustomMessage;
using UnityEngine;


namespace GameScripts
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class ProjectileSpeedAutoTargetPlayer : MonoBehaviour
    {
        public float speed;

        Vector2 velocity;

        Rigidbody2D m_Rigidbody2D;
        Transform m_Transform;
        Transform target;


        void Awake()
        {
            m_Rigidbody2D = GetComponent<Rigidbody2D>();
            m_Transform = transform;

            MessageManager.AddListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        void OnEnable()
        {
            // Only looked up when empty, or when the cached player object has been destroyed,
            // since Unity's bool check treats a destroyed object as false.
            if (!target)
            {
                target = GameController.instance.player.transform;
            }

            // Aims one unit above the target's pivot. Example: from (10, 0) at (4, -1) the target
            // point is (4, 0); with speed 6 the velocity is (-6, 0).
            Vector3 targetPos = target.position + Vector3.up;
            velocity = ((targetPos - m_Transform.position).normalized) * speed;

            m_Rigidbody2D.velocity = velocity;
        }

        void OnDestroy()
        {
            MessageManager.RemoveListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        private void OnGameStateChange(GameState gameState)
        {
            if (gameState != GameState.GameRestart) { return; }

            Destroy(gameObject);
        }
    }
}
