using UnityEngine;

namespace GameScripts
{
    /// <summary>
    /// The sale popup of the main menu; it has no offer yet, so it never shows.
    /// </summary>
    public class PopupSellController : MonoBehaviour
    {
        public bool isShowing;
    }
}
