using UnityEngine;

namespace GameScripts
{
    /// <summary>
    /// Kenshin's shuriken. It flies straight along originAttackDirection, hurting the enemies it
    /// touches through damageMessage, and disables itself when its duration runs out or is set to 0.
    /// </summary>
    [RequireComponent(typeof(Rigidbody2D))]
    public class DominoSkill2 : MonoBehaviour
    {
        public DamageMessage damageMessage;
        public float moveSpeed = 20f;
        public float durationTime;
        public float currentDuration;
        public Vector2 originAttackDirection;

        private Rigidbody2D m_Rigidbody2D;
        private Transform m_Transform;

        private void Awake()
        {
            m_Rigidbody2D = GetComponent<Rigidbody2D>();
            m_Transform = transform;
        }

        private void Update()
        {
            currentDuration -= Time.deltaTime;
            if (currentDuration <= 0)
            {
                gameObject.SetActive(false);
            }
        }

        public void Spawn(Vector3 pos)
        {
            gameObject.SetActive(true);
            m_Transform.position = pos;
            currentDuration = durationTime;
            m_Rigidbody2D.velocity = originAttackDirection * moveSpeed;
        }
    }
}
