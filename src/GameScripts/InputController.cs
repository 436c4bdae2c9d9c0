using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace GameScripts
{
    public class InputController : MonoBehaviour
    {
        Touch _touch;

        public static bool isListenerInput { get; set; }

        public static Swipe swipeDirection { get; set; }

        public static bool isTouching { get; set; }

        public static bool isTouchBegan { get; set; }

        public static System.Action bt0{ get; set; }

        public static System.Action bt1 { get; set; }

        public static System.Action bt2 { get; set; }

        private void Awake()
        {
            isListenerInput = true;
            swipeDirection = Swipe.None;
            isTouching = false;
            isTouchBegan = false;
        }

        void Update()
        {
            InputUpdate();
        }

        public void InputUpdate()
        {
            if (!isListenerInput)
                return;

            #if UNITY_EDITOR
            StandaLoneInputUpdate();
            #else
            MobileInputUpdate();
            #endif
        }

        public static void OnClickBt0()
        {
            if (!isListenerInput || bt0 == null)
                return;

            bt0();
        }

        public static void OnClickBt1()
        {
            if (!isListenerInput || bt1 == null)
                return;

            bt1();
        }

        public static void OnClickBt2()
        {
            if (!isListenerInput || bt2 == null)
                return;

            bt2();
        }

        private void MobileInputUpdate()
        {
            isTouchBegan = false;

            if (EventSystem.current.currentSelectedGameObject != null)
            {
                return;
            }

            for (int i = 0; i < Input.touchCount; i++)
            {
                _touch = Input.GetTouch(i);
                if (_touch.phase == TouchPhase.Began)
                {
                    if (!EventSystem.current.IsPointerOverGameObject(_touch.fingerId))
                    {
                        isTouchBegan = true;
                    }
                }
            }
        }


        private void StandaLoneInputUpdate()
        {
            isTouchBegan = Input.GetKeyDown(KeyCode.Space);

            if (Input.GetKeyDown(KeyCode.A))
                OnClickBt0();

            if (Input.GetKeyDown(KeyCode.S))
                OnClickBt1();

            if (Input.GetKeyDown(KeyCode.D))
                OnClickBt2();

            isTouching = Input.GetMouseButton(0);
        }
    }
}
