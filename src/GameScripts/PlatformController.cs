/*
 * Manages one pooled platform. It starts inactive, and Spawn resets every ResetValueObject in its
 * children before placing and activating it. Update deactivates it once it lies past the camera's
 * left edge by more than 20 units.
 */
using UnityEngine;
using GameUtils;

namespace GameScripts
{
    [RequireComponent(typeof(ObjectBounds))]
    public class PlatformController : MonoBehaviour
    {
        public ObjectBounds bound;

        ResetValueObject[] allResetObjects;

        public float platformSizeX {
            get { return bound.size.x; }
        }
        public bool isActivePlatform {
            get;
            private set;
        }
        Transform m_Transform;
        Transform m_Cam;
        float camSizeX;
        float _cullOffsetX = 20;

        private void Awake()
        {
            m_Transform = transform;
            allResetObjects = GetComponentsInChildren<ResetValueObject>();
        }

        void Start()
        {
            m_Cam = Camera.main.transform;
            camSizeX = Camera.main.orthographicSize * Camera.main.aspect;
            isActivePlatform = false;
            gameObject.SetActive(false);
        }

        void Update()
        {
            Vector3 currPos = m_Transform.position;
            // E.g. camera at x 50 with half-width 10: a platform at 5 with width 10 is dropped,
            // since 5+10+20=35 is below 40.
            if (currPos.x + platformSizeX + _cullOffsetX < (m_Cam.position.x - camSizeX))
            {
                Despawn();
            }
        }

        public void Spawn(Vector3 pos)
        {
            isActivePlatform = true;
            if (allResetObjects != null)
            {
                for (int i = 0; i < allResetObjects.Length; i++)
                {
                    allResetObjects[i].ResetValue();
                }
            }
            m_Transform.position = pos;
            gameObject.SetActive(true);
        }

        void Despawn()
        {
            isActivePlatform = false;
            gameObject.SetActive(false);
        }
    }
}
