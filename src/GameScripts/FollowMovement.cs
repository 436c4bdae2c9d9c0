/*
 * Keeps this object no farther than distanceOffset from the target, pulling it along behind the
 * target.
 */
using UnityEngine;


namespace GameScripts
{
    public class FollowMovement : MonoBehaviour
    {
        private Vector2 _newMoveDirect;
        private Vector3 _targetPos;
        private float _currentDistance;

        private Transform m_Transform;
        public Transform target;

        public float distanceOffset;


        void Awake()
        {
            m_Transform = transform;
        }

        void OnEnable()
        {
            _targetPos = target.position;
        }

        private void LateUpdate()
        {
            // When farther, it snaps to the point on the line from the target toward itself at
            // exactly distanceOffset: with the target at (0,0), self at (5,0) and an offset of 2
            // it moves to (2,0), while at (1,0) it stays. A snap also takes the target's z.
            _newMoveDirect.Set(m_Transform.position.x - target.position.x, m_Transform.position.y - target.position.y);
            _currentDistance = _newMoveDirect.magnitude;
            _newMoveDirect.Normalize();
            _targetPos = target.position + (Vector3) _newMoveDirect * distanceOffset;
            if (_currentDistance > distanceOffset)
            {
                m_Transform.position = _targetPos;
            }
        }
    }
}
