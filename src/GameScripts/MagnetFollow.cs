/*
 * Pulls an item toward a collider on the layer with mask bit 32768 once that collider touches its
 * trigger. Each FixedUpdate moves the Rigidbody2D toward a point one unit above the target. Speed
 * is fixed at capture from the game speed. OnEnable clears the capture, so a re-enabled object
 * starts unattracted.
 */
using UnityEngine;

using CustomMessage;

namespace GameScripts
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class MagnetFollow : MonoBehaviour
    {
        private bool _isMagnet;

        private Transform target;
        private Rigidbody2D m_Rigidbody2D;

        private Vector3 targetPos = Vector3.zero;

        private float _currentSpeed;
        private float _moveSpeed;
        private float _speedFactor = 1f;

        private float scaleSpeedFollow = 2f;

        void Awake() {
            m_Rigidbody2D = GetComponent<Rigidbody2D>();
            MessageManager.AddListener<float, bool>(MessageName.GameSpeedChange, OnGameSpeedChange);
        }

        void OnEnable() {
            _isMagnet = false;
            target = null;
        }

        void OnDestroy() {
            MessageManager.RemoveListener<float, bool>(MessageName.GameSpeedChange, OnGameSpeedChange);
        }

        void FixedUpdate() 
        {
            if (!_isMagnet)
            {
                return;
            }

            // The target position is re-read each physics step, so the item keeps chasing a moving
            // target.
            targetPos = target.position + Vector3.up;
            m_Rigidbody2D.MovePosition(Vector3.MoveTowards(m_Rigidbody2D.position, targetPos, _moveSpeed * Time.fixedDeltaTime));
        }

        void OnTriggerEnter2D(Collider2D other) {
            if (_isMagnet)
            {
                return;
            }

            if ((1 << other.gameObject.layer & 32768) != 32768)
            {
                return;
            }
            _isMagnet = true;
            target = other.transform;

            // Only factors above 1 scale the speed. With gameSpeed 5, factor 1.5 gives 15 units
            // per second, and factor 0.5 gives 10.
            if (_speedFactor > 1f)
            {
                _currentSpeed = GameController.instance.gameSpeed * scaleSpeedFollow * _speedFactor;
            }
            else
            {
                _currentSpeed = GameController.instance.gameSpeed * scaleSpeedFollow;
            }

            _moveSpeed = _currentSpeed;
        }

        void OnGameSpeedChange(float factor, bool baseSpeed)
        {
            // The factor is kept for the next capture, and an item already following keeps its
            // speed.
            _speedFactor = factor;
        }
    }

}
