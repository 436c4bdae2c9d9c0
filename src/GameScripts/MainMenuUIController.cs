using System;
using UnityEngine;

namespace GameScripts
{
    /// <summary>
    /// The menu scene's screens: the top (the touch-to-play intro, settings and credit) and the
    /// main menu below it. The flags say which screen or popup has the player's attention.
    /// </summary>
    public class MainMenuUIController : MonoBehaviour
    {
        public static MainMenuUIController instance { get; private set; }

        public PanelMainMenu pnlMainMenu;
        public PanelTopMenu pnlTopMenu;
        public PanelUpgrade pnlUpgrade;
        public PanelOverlayTutorial pnlTutorial;

        public bool isMainMenuShowing;
        public bool isTopMenuShowing;
        public bool isUpgradeMenuShowing;
        public bool isPopupStartShopShowing;
        public bool isDailyGiftPopupShowing;
        public bool isShopShowing;

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            // Back from a run the intro is skipped (PanelIntroduce hides itself), so the main menu
            // shows at once.
            if (GameManager.instance.isPlayOnce)
            {
                MoveFromTopToMainMenu();
            }
        }

        public void MoveFromTopToMainMenu(Action callback = null)
        {
            isTopMenuShowing = false;
            pnlTopMenu.HideAllPanel();
            isMainMenuShowing = true;

            if (callback != null)
                callback();
            pnlMainMenu.OnShowComplete();
        }

        public void MoveTopMenu()
        {
            isMainMenuShowing = false;
            isTopMenuShowing = true;
        }
    }
}
