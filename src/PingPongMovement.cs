/*
 * Moves an object back and forth on one axis with a sine speed curve, either by shifting the
 * transform each frame or by setting a Rigidbody2D velocity.
 */
using UnityEngine;

public class PingPongMovement : MonoBehaviour
{
    public enum MoveDirection
    {
        Horizontal,
        Vertical
    }

    public bool useRigidBbody2D;
    public MoveDirection moveDirection;

    public Vector2 m_Velocity;
    public float gliderDuration = 1;
    private int _direction = 1;

    private float _gliderProgress;
    private Rigidbody2D m_Rigidbody2D;
    private Transform m_Transform;

    private Vector3 _nextPos;
    private Vector2 _currentVelocity;

    void Awake()
    {

        if (useRigidBbody2D)
        {
            m_Rigidbody2D = GetComponent<Rigidbody2D>();
        }

        m_Transform = transform;
        _gliderProgress = 0;
        _direction = 1;
    }

    void Update()
    {
        if (moveDirection == MoveDirection.Vertical)
        {
            // Speed on the chosen axis is m_Velocity scaled by sin(3.14·t/gliderDuration), rising
            // from 0 to its peak at mid-period and back to 0, while the other axis stays constant.
            // With a velocity of 2 and a duration of 1, each pass covers about 1.27 units.
            _currentVelocity.Set(m_Velocity.x, m_Velocity.y * _direction * Mathf.Sin(3.14f * _gliderProgress / gliderDuration));
        }
        else
        {
            _currentVelocity.Set(m_Velocity.x * _direction * Mathf.Sin(3.14f * _gliderProgress / gliderDuration), m_Velocity.y);
        }

        _gliderProgress += Time.deltaTime;
        // Each period ends by flipping direction, so the object returns along the same path.
        if (_gliderProgress >= gliderDuration)
        {
            _gliderProgress = 0;
            _direction *= -1;
        }

        if (!useRigidBbody2D)
        {
            _nextPos.Set(m_Transform.position.x + _currentVelocity.x * Time.deltaTime, m_Transform.position.y + _currentVelocity.y * Time.deltaTime, m_Transform.position.z);
            m_Transform.position = _nextPos;
        }
        else
        {
            m_Rigidbody2D.velocity = _currentVelocity;
        }
    }
}
