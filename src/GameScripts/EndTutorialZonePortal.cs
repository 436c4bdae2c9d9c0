/*
 * Portal that ends the tutorial zone. It broadcasts ClearStage once it scrolls to within offsetX
 * of the camera's right edge. On the first trigger contact it broadcasts SwitchStage and counts a
 * portal run for quests, then after a quarter second it exits the game through GameController.
 */
using System.Collections;
using UnityEngine;

namespace GameScripts
{
    public class EndTutorialZonePortal : MonoBehaviour
    {
        public float offsetX;

        private Transform m_Transform;
        private Transform _camTransform;
        private float _camSizeX;
        private bool _inSpawnPos;
        private bool _isEntered;

        private void Awake()
        {
            m_Transform = transform;
            _camTransform = Camera.main.transform;
            // Half the visible width of an orthographic camera: orthographicSize is half the
            // height, and multiplying by aspect gives half the width. Example: size 5 with aspect
            // 2 gives 10.
            _camSizeX = Camera.main.orthographicSize * Camera.main.aspect;
        }

        private void Update()
        {
            if (_inSpawnPos) return;
            if (m_Transform.position.x < _camTransform.position.x + _camSizeX - offsetX)
            {
                _inSpawnPos = true;
                CustomMessage.MessageManager.Broadcast<GameState>(CustomMessage.MessageName.GameStateChange,
                    GameState.ClearStage);
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (_isEntered) return;
            _isEntered = true;
            CustomMessage.MessageManager.Broadcast<GameState>(CustomMessage.MessageName.GameStateChange,
                GameState.SwitchStage);
            QuestManager.modifyPropertyValue(TrackingPropertyName.RunThroughPortalCount, ModifyType.ADD, 1);
            StartCoroutine(LoadNextScene());
        }

        private IEnumerator LoadNextScene()
        {
            yield return new WaitForSeconds(0.25f);
            GameController.instance.ExitGame();
        }
    }
}
