using System;
using GameScripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The menu, played through the host's typed commands.
/// </summary>
public class MenuTests : GameTest
{
	// Touch to play leads to the main menu; menu toggle, settings and credits and back,
	// achievements toast, Escape and back quit; back from a run the intro is skipped.
	[Fact]
	public void MainMenuSettingsCreditsAndQuit()
	{
		PlayerPrefManager.SetTutorialStep(TutorialStep.Completed);
		Relaunch();
		var ui = MainMenuUIController.instance;
		var intro = UnityEngine.Object.FindObjectsOfType<PanelIntroduce>()[0];
		Assert.False(ui.isMainMenuShowing);
		Play("click btTouchToPlay", "wait 2.1");
		Assert.True(ui.isMainMenuShowing);
		Assert.False(intro.gameObject.activeSelf);

		Play("toggle tgMenu");
		Assert.True(ui.pnlMainMenu.tgMenu.isOn);
		Play("click btSetting");
		Assert.True(ui.isTopMenuShowing && !ui.isMainMenuShowing);
		Assert.Equal(1f, ui.pnlTopMenu.cvgSetting.alpha);
		Assert.False(ui.pnlMainMenu.tgMenu.isOn);
		Play("click btBackTopMenu");
		Assert.True(ui.isMainMenuShowing && !ui.isTopMenuShowing);
		Assert.Equal(0f, ui.pnlTopMenu.cvgSetting.alpha);

		Play("click btCredit");
		Assert.Equal(1f, ui.pnlTopMenu.cvgCredit.alpha);
		Play("key Escape");
		Assert.True(ui.isMainMenuShowing);
		Assert.Equal(0f, ui.pnlTopMenu.cvgCredit.alpha);

		Assert.Contains("Toast (Top)", Log("click btAchievement"));
		Assert.Contains("Application.Quit", Log("key Escape"));
		Assert.Contains("Application.Quit", Log("click btBack"));

		// Back from a run: no intro, the main menu at once.
		Play("click btFight", "click PanelStartGameShop/btFight", "wait 1", "click btPause", "click btHome", "wait 1");
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<PanelIntroduce>());
		Assert.True(MainMenuUIController.instance.isMainMenuShowing);
	}

	// A locked hero is not played; unlock with coins and gems; the chosen hero is played;
	// upgrades cost coins; too few coins opens the buy-coin popup; the in-app unlock is refused.
	[Fact]
	public void HeroScreenChoosesUnlocksAndUpgrades()
	{
		PlayerPrefManager.SetCoin(17000);
		PlayerPrefManager.SetGem(250);
		Relaunch();
		PanelUpgrade panel = MainMenuUIController.instance.pnlUpgrade;
		Play("click btTouchToPlay", "wait 2", "click btUpgrade", "wait 1.5", "toggle tgEdger");
		Assert.Equal(PlayerName.Raven, GameManager.instance.playingCharacter);

		Play("click btUnlockByCoin", "toggle tgKenshin", "click btUnlockByGem", "toggle tgEdger");
		Assert.True(PlayerPrefManager.CheckUnlockedPlayer(PlayerName.Edger) && PlayerPrefManager.CheckUnlockedPlayer(PlayerName.Kenshin));
		Assert.False(panel.listHeroImg[1].gojLock.activeSelf);
		Assert.Equal(50, PlayerPrefManager.GetGem());
		Assert.Equal(PlayerName.Edger, GameManager.instance.playingCharacter);

		Play("click btUpgradeBaseAttack", "click btUpgradeSkill1", "click btUpgradeSkill2", "click btUpgradeHealth");
		SkillData skills = panel.listPlayerInfo[1].skillData;
		Assert.Equal(new[] { 1, 1, 1 }, new[] { skills.baseAttack.upgradeNumber, skills.skill1.upgradeNumber, skills.skill2.upgradeNumber });
		Assert.Equal(10, PlayerPrefManager.GetCurrentHealth(PlayerName.Edger));
		Assert.Equal(1000, PlayerPrefManager.GetCoin());
		Assert.Equal("1000", panel.txtCoin.text);

		// 4000 more coins cost 200 gems; 50 are too few: nothing changes.
		Assert.Contains("Not enough coins", Log("click btUpgradeHealth"));
		Assert.Equal(10, PlayerPrefManager.GetCurrentHealth(PlayerName.Edger));
		Assert.Equal(1000, PlayerPrefManager.GetCoin());

		// With 200 gems the popup trades them for the 4000 coins missing, and the screen shows the new counts.
		PlayerPrefManager.SetGem(200);
		Play("click btUpgradeHealth");
		Assert.Equal(new[] { "5000", "0" }, new[] { panel.txtCoin.text, panel.txtGem.text });
		Assert.Equal(5000, PlayerPrefManager.GetCoin());

		Play("toggle tgThor");
		Assert.Contains("failed", Invoke(panel.btUnlockByMoney));
		Assert.False(PlayerPrefManager.CheckUnlockedPlayer(PlayerName.Thor));
	}

	// Items for 500 coins each, remembered; watch-ad coins and their cooldown; Fight takes the items.
	[Fact]
	public void StartShopSellsItemsAndFightTakesThem()
	{
		PlayerPrefManager.SetTutorialStep(TutorialStep.Completed);
		PlayerPrefManager.SetCoin(1500);
		Relaunch();
		PanelStartGameShop shop = MainMenuUIController.instance.pnlMainMenu.pnlStartGameShop;
		Play("click btTouchToPlay", "wait 2", "click btFight", "click btWatchAdsGetCoin", "toggle tgShield", "toggle tgMagnet");
		Assert.Equal(2000, PlayerPrefManager.GetCoin());
		Assert.Equal("2000", MainMenuUIController.instance.pnlUpgrade.txtCoin.text);
		Assert.Equal("1000", shop.txtTotalCost.text);
		Assert.False(shop.btWatchAdsGetCoin.gameObject.activeSelf);

		Relaunch();
		shop = MainMenuUIController.instance.pnlMainMenu.pnlStartGameShop;
		Play("click btTouchToPlay", "wait 2", "click btFight");
		Assert.False(shop.btWatchAdsGetCoin.gameObject.activeSelf);
		Assert.True(shop.arrItemToggle[0].tgButton.isOn && shop.arrItemToggle[1].tgButton.isOn);
		Assert.False(shop.arrItemToggle[2].tgButton.isOn || shop.arrItemToggle[3].tgButton.isOn);
		Assert.Equal("1000", shop.txtTotalCost.text);

		// Five minutes later the ad is offered again.
		PlayerPrefs.SetString("lastWatchAdsGetCoin", DateTime.Now.AddMinutes(-5.1).Ticks.ToString());
		Play("click PanelStartGameShop/btBack", "wait 0.2", "click btFight");
		Assert.True(shop.btWatchAdsGetCoin.gameObject.activeSelf);

		Play("click PanelStartGameShop/btFight", "wait 0.5");
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal(1000, PlayerPrefManager.GetCoin());
		PanelGamePlay hud = GamePlayUIController.instance.pnlGamePlay;
		Assert.True(hud.btShield.gameObject.activeSelf && hud.btMagnet.gameObject.activeSelf);
		Assert.False(hud.btHP.gameObject.activeSelf);
	}

	// The store answers unpaid: no souls, no double reward, and the player is told.
	[Fact]
	public void MenuPurchasesAreRefusedByTheStore()
	{
		PlayerPrefManager.SetTutorialStep(TutorialStep.Completed);
		Relaunch();
		Play("click btTouchToPlay", "wait 2");
		Assert.Contains("Purchase not completed", Log("click btBuySoul"));
		Assert.Equal(0, PlayerPrefManager.numberSoul);
		Assert.Equal("0", MainMenuUIController.instance.pnlMainMenu.txtSoulNumber.text);

		// After a finished run the double reward is offered with its countdown.
		Play("click btFight", "click PanelStartGameShop/btFight", "wait 1");
		GameController.instance.player.GetComponent<PlayerHealth>().TakeDamage(100);
		Play("wait 6", "click PanelReborn/btNotNow", "click PanelGameOver/btHome", "wait 1");
		PanelMainMenu menu = MainMenuUIController.instance.pnlMainMenu;
		Assert.True(menu.btBuyDoubleReward.gameObject.activeSelf);
		Assert.StartsWith("29:", menu.txtCountDowBuyDoubleReward.text);
		Assert.Contains("Purchase not completed", Log("click btBuyDoubleReward"));
		Assert.False(PlayerPrefManager.GetDoubleCoin());
		Assert.True(menu.btBuyDoubleReward.gameObject.activeSelf);
	}

	// The first-run tutorial points the way on the menu, the shop, the run and the hero screen; its step is saved.
	[Fact]
	public void FirstRunTutorialPointsTheWayAndIsSaved()
	{
		Assert.Contains("Tutorial: tap btFight", Log("click btTouchToPlay", "wait 2"));
		Assert.Contains("Tutorial: tap tgShield", Log("click btFight"));
		Assert.Contains("Tutorial: tap btFight", Log("toggle tgShield"));
		Play("click PanelStartGameShop/btFight", "wait 1");
		Assert.Equal(TutorialStep.GamePlay, GameManager.instance.tutorialStep);

		string run = Log("tap", "wait 0.2", "tap", "wait 1.5", "click btBaseAttack", "click btSkill1", "click btSkill2", "click btShield");
		Assert.Contains("Tutorial: tap btShield", run);
		Assert.Equal(TutorialStep.OpenShop, GameManager.instance.tutorialStep);
		Play("wait 30");
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

		Relaunch();
		Assert.Contains("Tutorial: tap btUpgrade", Log("click btTouchToPlay", "wait 2"));
		Assert.Contains("Tutorial: tap btUpgradeBaseAttack", Log("click btUpgrade", "wait 1"));
		Assert.Contains("Tutorial: tap btBack", Log("click btUpgradeBaseAttack"));
		Play("click btBack", "wait 1");
		Assert.Equal(TutorialStep.Completed, PlayerPrefManager.GetTutorialStep());
		Assert.False(MainMenuUIController.instance.pnlTutorial.tfPointer.gameObject.activeSelf);
	}

	// A locked hero that is chosen and then unlocked on the spot is the hero played.
	[Fact]
	public void HeroUnlockedWhileChosenIsPlayed()
	{
		PlayerPrefManager.SetCoin(10000);
		Relaunch();
		Play("click btTouchToPlay", "wait 2", "click btUpgrade", "wait 1.5", "toggle tgEdger", "click btUnlockByCoin", "click btBack", "wait 1");
		Assert.True(MainMenuUIController.instance.pnlUpgrade.listTgChooseHero[(int)PlayerName.Edger].isOn);
		Assert.Equal(PlayerName.Edger, GameManager.instance.playingCharacter);
	}

	/// <summary>Clicks a button that the game keeps hidden from the host and returns what it logged.</summary>
	internal static string Invoke(UnityEngine.UI.Button button)
	{
		return Capture(button.onClick.Invoke);
	}
}
