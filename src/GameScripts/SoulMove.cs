/*
 * Flies a pooled soul effect along a curve, then returns it to the effect pool; a GameRestart
 * message destroys it instead. Awake places it under the camera's parent, so all movement is in
 * that parent's local space. Each enable moves it along local X for 0.1 s, then DoPath tweens it
 * through three points for 2 s.
 */
using UnityEngine;
using DG.Tweening;

namespace GameScripts
{
    public class SoulMove : MonoBehaviour
    {
        private Vector3 target;
        Vector3[] path = new Vector3[3];
        private Transform m_Transform;
        private Transform cam;
        private float centerOffset = 1f;

        private void Awake()
        {
            cam = Camera.main.transform;
            m_Transform = transform;
            m_Transform.parent = Camera.main.transform.parent;
            CustomMessage.MessageManager.AddListener<GameState>(CustomMessage.MessageName.GameStateChange, OnGameStateChange);
        }

        private void OnEnable()
        {
            m_Transform.localScale = Vector3.one;
            // Moves to the object's current x offset from the camera plus one unit, in local
            // space, before DoPath starts.
            m_Transform.DOLocalMoveX(m_Transform.position.x - cam.position.x + 1, 0.1f).OnComplete(DoPath);
        }

        private void Start()
        {
            // Half a unit inside the top-left corner of a camera-sized rectangle around the
            // parent's origin. Example: size 5 with aspect 1.6 gives (-7.5, 4.5).
            target = new Vector3(-Camera.main.orthographicSize * Camera.main.aspect + 0.5f,
                Camera.main.orthographicSize - 0.5f, m_Transform.localPosition.z);
        }

        private void OnDestroy()
        {
            CustomMessage.MessageManager.RemoveListener<GameState>(CustomMessage.MessageName.GameStateChange, OnGameStateChange);
        }

        private void OnGameStateChange(GameState gameState)
        {
            switch (gameState)
            {
                case GameState.GameRestart:
                    Destroy(gameObject);
                    break;
            }
        }

        private void CalculatorPath()
        {
            // The middle point is the midpoint of start and target, shifted by centerOffset on
            // both axes to bend the curve. Example: from (0,0) to (-7.5,4.5) it is (-2.75, 3.25).
            var centerX = (m_Transform.localPosition.x + target.x) / 2 + centerOffset;
            var centerY = (m_Transform.localPosition.y + target.y) / 2 + centerOffset;
            path[0] = m_Transform.localPosition;
            path[1] = new Vector3(centerX, centerY, m_Transform.localPosition.z);
            path[2] = new Vector3(target.x, target.y, m_Transform.localPosition.z);
        }

        private void DoPath()
        {
            CalculatorPath();
            m_Transform.DOLocalPath(path, 2f, PathType.CatmullRom).OnComplete(Despawn);
        }

        private void Despawn()
        {
            CustomPool.PoolManager.GetPool(CustomPool.PoolName.PoolEfx).Despawn(CustomPool.PoolKey.Efx_SoulHealthFly, m_Transform);
        }
    }
}
