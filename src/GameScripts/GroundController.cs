/*
 * Recycles a fixed array of ground pieces like a conveyor. InitGroud lays the first visibleGround
 * pieces end to end from spawnPos and hides the rest. Whenever the piece at _lastGroundIndex has
 * passed fully behind the camera's left edge by more than cullOffsetX, SpawnGround hides it and
 * places the next array entry right after the piece at _firstGroundIndex. Both indices wrap
 * around, so the array works as a ring.
 */
using UnityEngine;
using GameScripts;

namespace GameScripts
{
    public class GroundController : MonoBehaviour
    {
        public Vector3 spawnPos;
        public GameUtils.ObjectBounds[] listGrounds;
        public float cullOffsetX = 5f;

        private int _firstGroundIndex;
        private int _lastGroundIndex;
        private int visibleGround = 3; // số lượng ground visible

        private Transform m_Cam;
        private float camSizeX;

        private void Start()
        {
            m_Cam = Camera.main.transform;
            camSizeX = Camera.main.orthographicSize * Camera.main.aspect;
            InitGroud();
        }

        private void Update()
        {
            for (int i = 0; i < listGrounds.Length; i++)
            {
                // This is the right edge of the leftmost piece, since size.x/2 is measured from
                // its center. The loop can run once per array entry, so several pieces can be
                // recycled in a single frame.
                if (listGrounds[_lastGroundIndex].m_Transform.position.x + listGrounds[_lastGroundIndex].size.x / 2f 
                    + cullOffsetX < m_Cam.position.x - camSizeX)
                {
                    SpawnGround();
                }
            }
        }

        private void InitGroud()
        {
            _lastGroundIndex = 0;
            // _firstGroundIndex tracks the rightmost placed piece. With three visible, pieces 0 to
            // 2 are placed and it starts at 2.
            _firstGroundIndex = _lastGroundIndex + visibleGround - 1;
            
            listGrounds[0].transform.position = spawnPos;
            listGrounds[0].gameObject.SetActive(true);
            
            for (int i = 1; i < listGrounds.Length; i++)
            {
                if (i < visibleGround)
                {
                    spawnPos = listGrounds[i - 1].m_Transform.position;
                    spawnPos.Set(spawnPos.x + listGrounds[i - 1].size.x, spawnPos.y, spawnPos.z);
                    listGrounds[i].m_Transform.position = spawnPos;
                    listGrounds[i].gameObject.SetActive(true);
                }
                else
                {
                    listGrounds[i].gameObject.SetActive(false);
                }
            }
        }

        private void SpawnGround()
        {
            listGrounds[_lastGroundIndex].gameObject.SetActive(false);
            _lastGroundIndex++;
            if (_lastGroundIndex >= listGrounds.Length)
            {
                _lastGroundIndex = 0;
            }

            spawnPos = listGrounds[_firstGroundIndex].m_Transform.position;
            // Each new piece overlaps the previous one by 0.1 units.
            spawnPos.Set(spawnPos.x + listGrounds[_firstGroundIndex].size.x - 0.1f, spawnPos.y, spawnPos.z);
            _firstGroundIndex++;
            if (_firstGroundIndex >= listGrounds.Length)
            {
                _firstGroundIndex = 0;
            }

            listGrounds[_firstGroundIndex].m_Transform.position = spawnPos;
            listGrounds[_firstGroundIndex].gameObject.SetActive(true);
        }
    }
}
