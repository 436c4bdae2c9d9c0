using UnityEngine;

namespace GameScripts
{
    /// <summary>
    /// One wolf of Feast. It runs in from behind the player at double game speed, hurting the
    /// enemies it touches through damageMessage, and hands itself back when its live time is up.
    /// </summary>
    [RequireComponent(typeof(Rigidbody2D))]
    public class WorgenSkill2 : MonoBehaviour
    {
        public DamageMessage damageMessage;
        public float liveTime;
        public WorgenSkillSystem worgenSkillSystem { get; set; }

        private Rigidbody2D m_Rigidbody2D;
        private Transform m_Transform;
        private float _currentLiveTime;

        private void Awake()
        {
            m_Rigidbody2D = GetComponent<Rigidbody2D>();
            m_Transform = transform;
        }

        private void Update()
        {
            if (_currentLiveTime > 0)
            {
                _currentLiveTime -= Time.deltaTime;
                if (_currentLiveTime <= 0)
                {
                    gameObject.SetActive(false);
                    worgenSkillSystem.OnFeastDespawn();
                }
            }
        }

        public void Spawn(Vector3 pos)
        {
            gameObject.SetActive(true);
            m_Transform.position = pos;
            _currentLiveTime = liveTime;
            m_Rigidbody2D.velocity = Vector2.right * (GameController.instance.gameSpeed * 2f);
        }
    }
}
