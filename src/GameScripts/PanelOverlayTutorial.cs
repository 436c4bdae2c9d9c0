using UnityEngine;

namespace GameScripts
{
    /// <summary>
    /// The tutorial pointer. The tutorial step itself is moved on by the callers.
    /// </summary>
    public class PanelOverlayTutorial : BasePanelUI
    {
        public Transform tfPointer;

        /// <summary>
        /// directEnum turns the pointer by 90 degrees a step.
        /// </summary>
        public void ShowTut(Transform target, Vector2 offset, int directEnum = 0)
        {
            tfPointer.position = target.position + (Vector3)offset;
            tfPointer.localEulerAngles = new Vector3(0f, 0f, directEnum * 90f);
            tfPointer.gameObject.SetActive(true);
            Debug.Log("Tutorial: tap " + target.name);
        }

        public void Completed()
        {
            tfPointer.gameObject.SetActive(false);
        }
    }
}
