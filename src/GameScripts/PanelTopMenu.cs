/*
 * Holds the top menu's Setting and Credit pages as CanvasGroups and shows at most one of them at a
 * time. Each open method hides both pages and then reveals its own, and OpenTopMenu also asks
 * MainMenuUIController to move to the top menu. Escape returns to the main menu while the top menu
 * is showing, the main menu is not, and no popup is open.
 */
using UnityEngine;
using UnityEngine.UI;
namespace GameScripts
{
	public class PanelTopMenu : BasePanelUI {

		public enum TopMenu{
			Credit,
			Setting,
		}

		public CanvasGroup cvgSetting;
		public CanvasGroup cvgCredit; 

		private void Update()
		{
			if (!MainMenuUIController.instance.isMainMenuShowing && MainMenuUIController.instance.isTopMenuShowing && !PopupController.isShowing && Input.GetKeyDown (KeyCode.Escape)) {
				MoveToMainMenu ();

			}
		}

		public void OpenSettingImediate()
		{
			HideAllPanel ();
			cvgSetting.alpha = 1;
			cvgSetting.interactable = true;
			cvgSetting.blocksRaycasts = true;
		}

		public void OpenTopMenu(TopMenu topMenu)
		{
			switch (topMenu) {
			case TopMenu.Credit:
			{
					OpenCreditImediate ();
					break;
			}
			case TopMenu.Setting:
				{
					OpenSettingImediate ();
					break;
				}
			}
			// The page is chosen before the menu starts moving.
			MainMenuUIController.instance.MoveTopMenu ();
		}
		public void OpenCreditImediate()
		{
			HideAllPanel ();
			cvgCredit.alpha = 1;
			cvgCredit.interactable = true;
			cvgCredit.blocksRaycasts = true;
		}
		/// <summary>
		/// Turns both pages fully off: invisible, not interactive and transparent to raycasts.
		/// </summary>
		public void HideAllPanel()
		{
			cvgSetting.alpha = 0;
			cvgSetting.interactable = false;
			cvgSetting.blocksRaycasts = false;

			cvgCredit.alpha = 0;
			cvgCredit.interactable = false;
			cvgCredit.blocksRaycasts = false;
		}
		public void MoveToMainMenu()
		{
			AudioController.SoundClickButton ();
			MainMenuUIController.instance.MoveFromTopToMainMenu ();
		}
	}
}
