/*
 * Gives a pooled object a fixed Rigidbody2D velocity each time it is enabled, so every reuse
 * starts with the same launch.
 */
using UnityEngine;


namespace GameScripts
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class ProjectileSpeed : MonoBehaviour
    {
        public Vector2 velocity;

        Rigidbody2D m_Rigidbody2D;



        void Awake()
        {
            m_Rigidbody2D = GetComponent<Rigidbody2D>();
        }

        void OnEnable()
        {
            m_Rigidbody2D.velocity = velocity;
        }
    }
}
