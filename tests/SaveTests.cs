using System;
using GameScripts;
using UnityEngine.Purchasing;
using Valteren.Util;
using Xunit;

/// <summary>
/// The save's rules: it survives a relaunch; the played hero; the store and the ads refuse.
/// </summary>
public class SaveTests : GameTest
{
	static readonly Type[] heroSkills =
	{
		typeof(RavenSkillSystem), typeof(Char1SkillSystem), typeof(Char2SkillSystem), typeof(DominoSkillSystem), typeof(WorgenSkillSystem)
	};

	// Coins, unlocks, the chosen hero, each upgrade level and the tutorial step are read back after a relaunch.
	[Fact]
	public void SavedStateSurvivesARelaunch()
	{
		PlayerPrefManager.SetCoin(20000);
		Relaunch();
		Play("click btTouchToPlay", "wait 2", "click btUpgrade", "wait 1.5", "toggle tgEdger", "click btUnlockByCoin", "toggle tgRaven", "toggle tgEdger",
			"click btUpgradeBaseAttack", "click btUpgradeBaseAttack", "click btUpgradeSkill2", "click btUpgradeHealth",
			"click btBack", "wait 1", "click btFight", "click PanelStartGameShop/btFight", "wait 0.5");

		Relaunch();
		Assert.Equal(3000, PlayerPrefManager.GetCoin());
		Assert.True(PlayerPrefManager.CheckUnlockedPlayer(PlayerName.Edger));
		Assert.Equal(PlayerName.Edger, GameManager.instance.playingCharacter);
		Assert.Equal(TutorialStep.GamePlay, GameManager.instance.tutorialStep);
		Play("click btTouchToPlay", "wait 2", "click btUpgrade", "wait 1.5");
		PanelUpgrade panel = MainMenuUIController.instance.pnlUpgrade;
		Assert.True(panel.listTgChooseHero[(int)PlayerName.Edger].isOn);
		// Next prices: base attack at level 2 (4000), skill 1 at 0 (1000), skill 2 at 1 (2000); health 10.
		Assert.Equal(new[] { "4000", "1000", "2000", "10" },
			new[] { panel.txtPriceUpgrade0.text, panel.txtPriceUpgrade1.text, panel.txtPriceUpgrade2.text, panel.txtCurrentHealthNumber.text });
	}

	// The ads refuse (revive, trial) and say so; a watched trial ad plays the trial hero, and back at the
	// menu the chosen hero is played again.
	[Fact]
	public void PlayedHeroIsTheTrialHeroWhileSetElseTheChosenOne()
	{
		PlayerPrefManager.SetTutorialStep(TutorialStep.Completed);
		PlayerPrefManager.SetUnlockedPlayer(PlayerName.Kenshin, true);
		PlayerPrefManager.SetChoosedPlayer(PlayerName.Kenshin);
		Relaunch();
		Play("click btTouchToPlay", "wait 2", "click btFight", "click PanelStartGameShop/btFight", "wait 1");
		Assert.IsType(heroSkills[(int)PlayerName.Kenshin], GameController.instance.player.GetComponent<SkillSystem>());

		PlayerHealth health = GameController.instance.player.GetComponent<PlayerHealth>();
		health.TakeDamage(100);
		Play("wait 6");
		Assert.Contains("Please wait video end", Log("click btRebornByAds"));
		Assert.True(health.isDeath);
		Play("click PanelReborn/btNotNow", "click PanelGameOver/btRestart");
		Assert.Contains("Please wait video end", Log("click btTry"));
		Assert.Equal(PlayerName.Kenshin, GameManager.instance.playingCharacter);

		RocketRewardAds.testResult = ShowResult.Finished;
		Play("click btTry", "wait 1");
		PlayerName trial = GameManager.instance.playingCharacter;
		Assert.NotEqual(PlayerName.Kenshin, trial);
		Assert.False(PlayerPrefManager.CheckUnlockedPlayer(trial));
		Assert.IsType(heroSkills[(int)trial], GameController.instance.player.GetComponent<SkillSystem>());

		Play("click btPause", "click PanelPause/btHome", "wait 1");
		Assert.Equal(PlayerName.Kenshin, GameManager.instance.playingCharacter);
	}

	// Paid (tests only), the store's answer reaches the callers: souls and an unlocked hero, both saved.
	[Fact]
	public void PaidPurchasesAreGivenAndSaved()
	{
		StoreStandIn.paid = true;
		Play("click btTouchToPlay", "wait 2");
		Assert.Contains("Purchase completed", Log("click btBuySoul"));
		Assert.Equal("10", MainMenuUIController.instance.pnlMainMenu.txtSoulNumber.text);

		Play("click btUpgrade", "wait 1.5", "toggle tgWorgen");
		PanelUpgrade panel = MainMenuUIController.instance.pnlUpgrade;
		MenuTests.Invoke(panel.btUnlockByMoney);
		Assert.True(panel.gojPnlUpgrade.activeSelf);
		Assert.False(panel.listHeroImg[(int)PlayerName.Worgen].gojLock.activeSelf);

		Relaunch();
		Assert.Equal(10, PlayerPrefManager.numberSoul);
		Assert.True(PlayerPrefManager.CheckUnlockedPlayer(PlayerName.Worgen));
	}
}
