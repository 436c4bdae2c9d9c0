using UnityEngine;

namespace GameUtils
{
    /// <summary>
    /// Size of a ground, platform or background piece, used to line pieces up end to end.
    /// </summary>
    public class ObjectBounds : MonoBehaviour
    {
        public Vector2 size;

        public Transform m_Transform { get { return transform; } }
    }
}
