/*
 * Drives a flying attacker that dashes through the nearest enemy near the camera a set number of
 * times, then returns to a rest point below the camera and switches itself off. Setting
 * isActiveSkill to true resets the counters and enters Idle, and LateUpdate runs the states only
 * while active. Idle scans for enemies every 0.2 seconds and otherwise drifts to the rest point.
 * Attack keeps a fixed velocity until the attacker has passed its target, and Despawn flies to the
 * rest point and clears the active flag.
 */
using UnityEngine;

namespace GameScripts
{
    public class EdgerSkill3 : MonoBehaviour
    {
        public enum FlashState
        {
            Idle,
            Attack,
            Despawn
        }
        public Rigidbody2D m_rigidBody2D;
        public LayerMask targetLayer;

        private bool _isActiveSkill;
        private Transform _targetTransform;
        private Transform m_Transform, m_Cam;
        private Collider2D[] listCol = new Collider2D[5];

        #region Inspector
        public float skillWaitTime { get; set; }
        public int flashCount { get; set; }
        /// <summary>
        /// Only a true value resets; false just stops LateUpdate from running the states.
        /// </summary>
        public bool isActiveSkill
        {
            get { return _isActiveSkill; }
            set
            {
                _isActiveSkill = value;
                if (_isActiveSkill)
                {
                    ResetValue();
                }
            }
        }
        public float idleTime = 0.1f;
        public float speedAttack = 25f;
        public float speedWait = 20f;
        public float offsetPosY = 2f;
        public Vector2 detectSize = Vector2.one * 10;
        #endregion Inspetor

        private Vector2 _camSize;
        private float offsetPosX;
        private int _currentFlashCount;
        private float delayTrackTarget = 0.2f;
        private float _currentDelayTrackTarget;
        private float _currentWaitTime;
        private float _currentIdleTime;
        private Vector3 _targetPos;
        private Vector3 _attackDirect;
        private int _faceDirect = 1;
        private FlashState _currentState;
        public FlashState currentState
        {
            get { return _currentState; }
            set
            {
                if (_currentState == value)
                {
                    return;
                }
                OnExitState(_currentState);
                OnEnterState(value);
            }
        }
        private void OnEnterState(FlashState enterState)
        {
            _currentState = enterState;
            switch (_currentState)
            {
                case FlashState.Idle:
                    // With no dashes left, entering Idle moves straight on to Despawn; the idle
                    // timers below are still written but that state does not use them.
                    if (_currentFlashCount <= 0)
                    {
                        currentState = FlashState.Despawn;
                    }
                    _currentIdleTime = idleTime;
                    _currentDelayTrackTarget = 0f;
                    break;
                case FlashState.Attack:
                    {
                        _currentFlashCount--;
                        // The dash direction is fixed once, toward the target's current position.
                        // _faceDirect records which side of the attacker the target was on in x,
                        // and Mathf.Sign gives 1 for 0.
                        _attackDirect.Set(_targetTransform.position.x - m_Transform.position.x, _targetTransform.position.y - m_Transform.position.y, 0f);
                        _attackDirect.Normalize();
                        _faceDirect = (int)Mathf.Sign(_attackDirect.x);
                        m_rigidBody2D.velocity = _attackDirect * speedAttack;
                        break;
                    }

            }
        }
        private void OnExitState(FlashState exitState)
        {
            // Leaving Attack stops the dash and forgets the target, so each Idle picks a target
            // afresh.
            if (exitState == FlashState.Attack)
            {
                m_rigidBody2D.velocity = Vector2.zero;
                _targetTransform = null;
            }
        }
        private void OnUpdateState()
        {
            switch (_currentState)
            {
                case FlashState.Idle:
                    // Only ResetValue resets _currentWaitTime, so idle time across all dashes adds
                    // up against skillWaitTime.
                    _currentWaitTime += Time.deltaTime;
                    if (_currentWaitTime >= skillWaitTime)
                    {
                        currentState = FlashState.Despawn;
                        break;
                    }
                    _currentDelayTrackTarget -= Time.deltaTime;
                    if (_currentDelayTrackTarget <= 0f)
                    {
                        _currentDelayTrackTarget = delayTrackTarget;
                        // Uses a detectSize box centred on the camera and up to five colliders on
                        // targetLayer; the one nearest the attacker becomes the target.
                        int colLenght = Physics2D.OverlapBoxNonAlloc(m_Cam.position, detectSize, 0, listCol, targetLayer);
                        if (colLenght > 0)//track target
                        {
                            _targetTransform = listCol[0].transform;
                            if (colLenght > 1)//get distance target
                            {
                                for (int i = 1; i < colLenght; i++)
                                {
                                    if (Vector2.Distance(m_Transform.position, listCol[i].transform.position) < Vector2.Distance(m_Transform.position, _targetTransform.position))
                                    {
                                        _targetTransform = listCol[i].transform;
                                    }
                                }
                            }
                            currentState = FlashState.Attack;
                            break;
                        }
                    }
                    // After each dash the attacker holds still for idleTime, then drifts at
                    // speedWait toward the rest point.
                    if (_currentIdleTime > 0f)
                    {
                        _currentIdleTime -= Time.deltaTime;
                        return;
                    }
                    _targetPos.Set(m_Cam.position.x - offsetPosX, m_Cam.position.y - offsetPosY, m_Transform.position.z);
                    m_Transform.position = Vector3.MoveTowards(m_Transform.position, _targetPos, speedWait * Time.deltaTime);
                    break;
                case FlashState.Attack:
                    Vector3 currentPos = m_Transform.position;
                    // Example on one y: with the attacker at x 0 and the target at x 4,
                    // _faceDirect is 1. This sign stays -1 until the attacker passes x 4, and Idle
                    // is entered once it is past and more than 1.5 units away, for example at x
                    // 5.6.
                    int currentFaceDirect = (int)Mathf.Sign(currentPos.x - _targetTransform.position.x);
                    if (currentFaceDirect == _faceDirect && Vector2.Distance(m_Transform.position, _targetTransform.position) > 1.5f)
                    {
                        currentState = FlashState.Idle;
                        break;
                    }
                    break;
                case FlashState.Despawn:
                    _targetPos.Set(m_Cam.position.x - offsetPosX, m_Cam.position.y - offsetPosY, m_Transform.position.z);
                    m_Transform.position = Vector3.MoveTowards(m_Transform.position, _targetPos, speedAttack * Time.deltaTime);
                    // Within 0.2 units of the rest point the skill turns itself off.
                    if (Vector2.Distance(m_Transform.position, _targetPos) < 0.2f)
                    {
                        Despawn();
                    }
                    break;
            }
        }
        #region Monobehavior Callback

        private void Awake()
        {
            m_Cam = Camera.main.transform;
            m_Transform = transform;
            _camSize.Set(Camera.main.orthographicSize * Camera.main.aspect, Camera.main.orthographicSize);
        }

        private void ResetValue()
        {
            _currentFlashCount = flashCount;
            _currentDelayTrackTarget = 0f;
            _currentWaitTime = 0f;
            _currentIdleTime = 0f;
            // The setter returns early when the state is already Idle, as on the first activation
            // since Idle is the default, and then the idle hold stays at 0.
            currentState = FlashState.Idle;
        }
        private void LateUpdate()
        {
            if (!_isActiveSkill)
            {
                return;
            }

            // The state logic runs in LateUpdate, after every Update of the frame.
            OnUpdateState();
        }

        private void Despawn()
        {
            // Only the flag is cleared. The state stays Despawn, so the next activation enters
            // Idle through OnEnterState.
            _isActiveSkill = false;
        }
        #endregion Monobehavior Callback
    }
}
