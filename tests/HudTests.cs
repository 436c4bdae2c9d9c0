/*
 * HUD tests that drive a run with typed commands from the menu. They cover the distance text and
 * the health and combo displays, the skill overlay, and pause, resume, restart and home with the
 * scenes they load. They also check quest display and progress across runs and relaunches, the
 * try-a-hero offer gated by a reward ad's result, and the portal into the next zone. StartRun sets
 * the save state before the menu is used, so any shop commands run on the panel between the two
 * btFight clicks.
 */
using System;
using GameScripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Valteren.Util;
using Xunit;

/// <summary>
/// The run's HUD and pause, quests, trying a hero after a run, portals.
/// </summary>
public class HudTests : GameTest
{
	/// <summary>
	/// A getter that re-reads the panel from the current controller, so it follows the controller
	/// in place at each use.
	/// </summary>
	static PanelGamePlay Hud { get { return GamePlayUIController.instance.pnlGamePlay; } }

	// A player past the tutorial starts a run from the menu (coins for the start shop if asked).
	static void StartRun(int coins = 0, params string[] shop)
	{
		// Marking the tutorial done before any click makes btFight lead to the shop panel rather
		// than the tutorial.
		PlayerPrefManager.SetTutorialStep(TutorialStep.Completed);
		PlayerPrefManager.SetCoin(coins);
		Play("tap", "click btFight");
		Play(shop);
		Play("click btFight", "wait 1");
	}

	[Fact]
	public void HudShowsTheRunAndPauseStopsIt()
	{
		StartRun();
		Play("wait 2");
		GameController game = GameController.instance;
		// The distance label carries a " 米" suffix, which is stripped before parsing.
		int shown = int.Parse(Hud.txtMetterRun.text.Replace(" 米", ""));
		// The label may trail the controller's distance by up to 2 metres.
		Assert.InRange(shown, (int)game.metterRun - 2, (int)game.metterRun);
		Assert.True(Hud.rtfPlayerMark.anchoredPosition.x > 0f);

		FadeHealthBar bar = Hud.playerHealthBar;
		float before = bar.imgFadeHealthBar.fillAmount;
		// A hit lowers the main bar at once, while the fade bar keeps its old fill until later.
		game.player.GetComponent<PlayerHealth>().TakeDamage(1);
		Assert.True(bar.imgHealthBar.fillAmount < before);
		Assert.Equal(before, bar.imgFadeHealthBar.fillAmount);

		Hud.SetCombo(5);
		// The boss bar is built by hand with its Image set, and the wait lets it start before it
		// is used.
		HealthBar bossBar = Host.Make("BossBar", null, typeof(HealthBar)).GetComponent<HealthBar>();
		bossBar.imgHealthBar = Host.Make("imgHealthBar", bossBar.transform, typeof(Image)).GetComponent<Image>();
		Play("wait 0.1");
		// 3 of 4 health gives a fill of 0.75.
		bossBar.UpdateHealth(3, 4);
		Assert.Equal(0.75f, bossBar.imgHealthBar.fillAmount);
		Assert.Equal("5", Hud.txtCombo.text);
		Assert.Equal(1f, Hud.cvgCombo.alpha);

		Play("click btSkill1");
		// Right after use, the skill overlay is close to empty and its button is disabled.
		Assert.InRange(Hud.imgOverlaySkill1.fillAmount, 0f, 0.05f);
		Assert.False(Hud.btSkill1.interactable);
		Play("wait 2.5");
		// After 2.5 s the fade bar has caught up downward, and the combo display has faded to
		// alpha 0.
		Assert.True(bar.imgFadeHealthBar.fillAmount < before);
		Assert.Equal(0f, Hud.cvgCombo.alpha);

		Play("key Escape");
		float run = game.metterRun;
		Play("wait 1");
		// While paused, time is stopped and the distance does not grow over a one-second wait.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(run, game.metterRun);
		Play("click btResume", "wait 1");
		Assert.True(game.metterRun > run);

		// However pause, Escape and resume are mixed, the run ends up running again.
		Play("click btPause", "click btPause", "key Escape", "click btResume");
		Assert.Equal(1f, Time.timeScale);

		Engine.Pause(true);
		Assert.Equal(0f, Time.timeScale);
		// Restart works while the engine is paused and resets the time scale to 1.
		Play("click btRestart", "wait 1");
		Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal(1f, Time.timeScale);
		Assert.InRange(game.metterRun, 0.1f, 10f);

		Play("click btPause", "click btHome", "wait 1");
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
		// Going home unloads the run, so no GameController is left.
		Assert.Null(GameController.instance);
	}

	[Fact]
	public void QuestMovesWithTheRunIsSavedAndHandsOver()
	{
		StartRun();
		// Two taps make a double jump, and the skill press completes the skill-use sub quest.
		Play("tap", "wait 0.2", "tap", "wait 0.3", "click btSkill1");
		Quest quest = QuestManager.instance.currentTrackingQuest;
		Assert.Equal(QuestName.Quest1, quest.questName);
		Assert.Equal(1, quest.listSubQuest[1].listProperty[0].currentValue);
		Assert.True(quest.listSubQuest[2].isComplete);
		Play("click btPause");
		string info = GamePlayUIController.instance.questInfo.txtQuestInfo.text;
		// The quest info shows progress as "(current/target)" and marks finished sub quests with
		// "[x]".
		Assert.Contains("(1/5)", info);
		Assert.Contains("[x]", info);

		Play("click btHome", "wait 1");
		Relaunch();
		quest = QuestManager.instance.currentTrackingQuest;
		Assert.Equal(QuestName.Quest1, quest.questName);
		Assert.Equal(1, quest.listSubQuest[1].listProperty[0].currentValue);
		Assert.True(quest.listSubQuest[2].isComplete);

		QuestManager.modifyPropertyValue(TrackingPropertyName.KillMonsterCount, ModifyType.ADD, 1);
		// 1 + 4 = 5 double jumps together with the kill finish Quest1.
		QuestManager.modifyPropertyValue(TrackingPropertyName.DoubleJumpCount, ModifyType.ADD, 4);
		Assert.True(quest.isComplete);
		QuestManager.instance.SaveData();
		Relaunch();
		Assert.Equal(QuestName.Quest2, QuestManager.instance.currentTrackingQuest.questName);
	}

	[Fact]
	public void OneRunQuestStartsFromZeroInEachRun()
	{
		// The first two quests are filled to their targets and saved as complete, so the run
		// tracks the third quest.
		for (int q = 0; q < 2; q++)
		{
			Quest done = QuestManager.instance.listQuest[q];
			foreach (SubQuest sub in done.listSubQuest)
			{
				foreach (TrackingProperty property in sub.listProperty) property.currentValue = property.completeValue;
				sub.isComplete = true;
			}
			done.SaveData(true);
		}
		StartRun();
		Assert.Equal(QuestName.Quest3, QuestManager.instance.currentTrackingQuest.questName);
		QuestManager.modifyPropertyValue(TrackingPropertyName.KillMonsterCount, ModifyType.ADD, 2);
		Assert.Equal(2, QuestManager.instance.currentTrackingQuest.listSubQuest[2].listProperty[0].currentValue);

		// Going home and starting a new run must reset this quest's progress, as the "(0/15)"
		// below shows.
		Play("click btPause", "click btHome", "wait 1", "click btFight", "click PanelStartGameShop/btFight", "wait 1", "click btPause");
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		Assert.Contains("(0/15)", GamePlayUIController.instance.questInfo.txtQuestInfo.text);
	}

	[Fact]
	public void TryAHeroNeedsAWatchedAd()
	{
		StartRun();
		// The hero dies; declining the offer and restarting then shows the try-a-hero panel.
		GameController.instance.player.GetComponent<PlayerHealth>().TakeDamage(100);
		Play("wait 8", "click btNotNow", "click btRestart");
		PanelTryCharacter tryPanel = GamePlayUIController.instance.pnlGameOver.pnlTryCharacter;
		Assert.True(tryPanel.isShowing);
		// Without a finished ad, Try only logs a popup and keeps the same hero.
		string log = Log("click btTry");
		Assert.Contains("Popup: ", log);
		Assert.Equal(PlayerName.Raven, GameManager.instance.playingCharacter);

		// With the ad result forced to Finished, Try starts a run with a different hero, that
		// hero's prefab and its skill icons.
		RocketRewardAds.testResult = ShowResult.Finished;
		Play("click btTry", "wait 1");
		PlayerName hero = GameManager.instance.playingCharacter;
		Assert.NotEqual(PlayerName.Raven, hero);
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		Assert.StartsWith("Player_" + (int)hero, GameController.instance.player.name);
		Assert.True(GameController.instance.player.gameObject.activeSelf);
		Assert.Same(Resources.Load<SkillIcon>("SkillIcon/SkillIcon_" + (int)hero).skill1, Hud.imgIconSkill1.sprite);
	}

	[Fact]
	public void PortalLoadsTheNextZone()
	{
		// The 500 coins pay for the skip-zone toggle in the start shop.
		StartRun(500, "toggle tgSkipZone1");
		string log = Log("wait 11");
		Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal(1, GameController.instance.level);
		Assert.Equal(9f, GameController.instance.gameSpeed);
		Assert.Contains("interstitial requested", log);
		Assert.False(GameManager.instance.isAdShowing);
		Play("wait 9");
		Assert.Equal(5.5f, GameController.instance.gameSpeed);
	}

	[Fact]
	public void QuestProgressLivesThroughThePortal()
	{
		StartRun(500, "toggle tgSkipZone1");
		// The double jump is made before the portal, and its count survives the scene change.
		Play("tap", "wait 0.2", "tap", "wait 11");
		Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal(1, QuestManager.instance.currentTrackingQuest.listSubQuest[1].listProperty[0].currentValue);
	}
}
