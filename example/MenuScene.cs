/*
 * Builds scene 0 entirely in code. It first creates the game-wide GameManager, InappController and
 * QuestManager, then a canvas holding MainMenuUIController and its panels. Add creates each child
 * with a RectTransform and its components. Fields that need a particular parent or component are
 * assigned by hand before Host.Fill runs, because Fill only fills fields that are still empty.
 * Helper methods build the upgrade panel, the start shop and the top panels. The controller's
 * panel fields are assigned last, once every panel exists.
 */
using System;
using GameScripts;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 0, the menu: the game-wide objects and the menu canvas with its panels, each with the
/// inspector values its scripts expect. Buttons and toggles are named after their fields, except
/// PanelUpgrade.btOpen, the main menu's btUpgrade; hero toggles are tg + PlayerName, shop toggles tg + StartBonusItemType.
/// </summary>
public static class MenuScene
{
	public static void Build()
	{
		GameObject gameManager = Host.Make("GameManager", null, typeof(GameManager));
		// The click sound is a child of GameManager with a single clip named "click".
		gameManager.GetComponent<GameManager>().soundClickButton = Sound("soundClickButton", gameManager.transform, "click");
		// Uses the same ShopConfig asset that Host.Setup read prices from.
		Host.Make("InappController", null, typeof(InappController)).GetComponent<InappController>().shopConfig = Resources.Load<ShopConfig>("ShopConfig");
		// Created during the scene build, as AddQuestManager requires, so the quests are in place
		// before its Awake.
		Host.AddQuestManager(Host.Make("QuestManager"));

		Transform canvas = Host.Make("Canvas", null, typeof(RectTransform)).transform;
		var ui = canvas.gameObject.AddComponent<MainMenuUIController>();

		// The main menu.
		var mainMenu = Add<PanelMainMenu>("PanelMainMenu", canvas, typeof(CanvasGroup));
		// The toggle gets an Animator, and that same object's Animator becomes animatorTgMenu.
		var tgMenu = Add<Toggle>("tgMenu", mainMenu.transform, typeof(Animator));
		mainMenu.tgMenu = tgMenu;
		mainMenu.animatorTgMenu = tgMenu.GetComponent<Animator>();
		mainMenu.btBuyDoubleReward = Add<Button>("btBuyDoubleReward", mainMenu.transform);
		// The countdown text is nested under its button rather than directly under the panel.
		mainMenu.txtCountDowBuyDoubleReward = Add<Text>("txtCountDowBuyDoubleReward", mainMenu.btBuyDoubleReward.transform);
		mainMenu.btBuySoul = Add<Button>("btBuySoul", mainMenu.transform);
		mainMenu.txtSoulNumber = Add<Text>("txtSoulNumber", mainMenu.btBuySoul.transform);
		// Fill runs after the explicit assignments, so it only adds generic children for the
		// fields still unset.
		Host.Fill(mainMenu);
		// gojTut is not assigned above, so it gets its object from Fill; here it is turned off so
		// the menu starts with it hidden.
		mainMenu.gojTut.SetActive(false);
		mainMenu.pnlSellController = Host.Make("PopupSellController", canvas, typeof(PopupSellController)).GetComponent<PopupSellController>();

		var heroImages = new HeroImage[5];
		for (int i = 0; i < heroImages.Length; i++)
		{
			// Casting the index to PlayerName names each object after the hero, for example
			// HeroImage_ plus the enum name for index 0.
			heroImages[i] = Add<HeroImage>("HeroImage_" + (PlayerName)i, canvas);
			heroImages[i].heroName = (PlayerName)i;
			heroImages[i].mainMenuX = 0f;
			heroImages[i].upgradeX = -400f;
			Host.Fill(heroImages[i]);
		}

		// The same heroImages array is shared with the upgrade panel as listHeroImg.
		ui.pnlUpgrade = BuildUpgrade(canvas, mainMenu, heroImages);
		mainMenu.pnlStartGameShop = BuildStartShop(canvas);

		// Settings and credit above the main menu.
		var topMenu = Add<PanelTopMenu>("PanelTopMenu", canvas);
		// Each top panel starts faded and non-interactive, so Show skips its texts and its back
		// button cannot be clicked until the panel is shown.
		topMenu.cvgSetting = TopPanel("cvgSetting", topMenu, "Settings");
		topMenu.cvgCredit = TopPanel("cvgCredit", topMenu, "Credits");

		var intro = Add<PanelIntroduce>("PanelIntroduce", canvas);
		intro.rtfTouchPlay = Add<RectTransform>("rtfTouchPlay", intro.transform);
		Label("txtTouchToPlay", intro.rtfTouchPlay, "TOUCH TO PLAY");
		Host.Fill(intro);

		var tutorial = Add<PanelOverlayTutorial>("PanelOverlayTutorial", canvas);
		Host.Fill(tutorial);
		// Off at start; Show prints "tutorial pointer shown" only once the game turns the pointer
		// on.
		tutorial.tfPointer.gameObject.SetActive(false);

		// Assigned last, after every panel is built.
		ui.pnlMainMenu = mainMenu;
		ui.pnlTopMenu = topMenu;
		ui.pnlTutorial = tutorial;
	}

	static PanelUpgrade BuildUpgrade(Transform canvas, PanelMainMenu mainMenu, HeroImage[] heroImages)
	{
		var panel = Add<PanelUpgrade>("PanelUpgrade", canvas, typeof(CanvasGroup));
		// m_cvg is the panel's own CanvasGroup; cvgMainMenu is the one Add put on PanelMainMenu.
		panel.m_cvg = panel.GetComponent<CanvasGroup>();
		panel.cvgMainMenu = mainMenu.GetComponent<CanvasGroup>();
		// The open button lives in the main menu under the name btUpgrade, so "click btUpgrade"
		// opens this panel even though the button belongs to it.
		panel.btOpen = Add<Button>("btUpgrade", mainMenu.transform);
		// Two clips in index order: 0 "upgrade", 1 "unlock".
		panel.soundUpgrade = Sound("soundUpgrade", panel.transform, "upgrade", "unlock");
		panel.listPlayerInfo = Host.PlayerInfos();
		panel.listHeroImg = heroImages;

		panel.tfTitle = Add<RectTransform>("tfTitle", panel.transform);
		panel.txtCoin = Add<Text>("txtCoin", panel.tfTitle);
		panel.txtGem = Add<Text>("txtGem", panel.tfTitle);
		panel.btBack = Add<Button>("btBack", panel.tfTitle);

		// gojPnlUpgrade is assigned and its transform reused as the parent of the four upgrade
		// blocks. Each block holds its icon, numbers and progress image, an upgrade button with
		// its price text inside, and a max mark.
		Transform upgrade = (panel.gojPnlUpgrade = Add<RectTransform>("gojPnlUpgrade", panel.transform).gameObject).transform;
		panel.tfPnlSkill1 = Add<RectTransform>("tfPnlSkill1", upgrade);
		panel.imgIconBaseAttack = Add<Image>("imgIconBaseAttack", panel.tfPnlSkill1);
		panel.txtBaseAttackDes1Number = Add<Text>("txtBaseAttackDes1Number", panel.tfPnlSkill1);
		panel.imgProgressUpgradeBaseAttack = Add<Image>("imgProgressUpgradeBaseAttack", panel.tfPnlSkill1);
		panel.btUpgradeBaseAttack = Add<Button>("btUpgradeBaseAttack", panel.tfPnlSkill1);
		panel.txtPriceUpgrade0 = Add<Text>("txtPriceUpgrade0", panel.btUpgradeBaseAttack.transform);
		panel.gojMaxUpgrade0 = MaxMark("gojMaxUpgrade0", panel.tfPnlSkill1);

		panel.tfPnlSkill2 = Add<RectTransform>("tfPnlSkill2", upgrade);
		panel.imgIconSkill1 = Add<Image>("imgIconSkill1", panel.tfPnlSkill2);
		panel.txtSkill1Name = Add<Text>("txtSkill1Name", panel.tfPnlSkill2);
		panel.txtSkill1Des1Number = Add<Text>("txtSkill1Des1Number", panel.tfPnlSkill2);
		panel.imgProgressUpgradeSkill1 = Add<Image>("imgProgressUpgradeSkill1", panel.tfPnlSkill2);
		panel.btUpgradeSkill1 = Add<Button>("btUpgradeSkill1", panel.tfPnlSkill2);
		panel.txtPriceUpgrade1 = Add<Text>("txtPriceUpgrade1", panel.btUpgradeSkill1.transform);
		panel.gojMaxUpgrade1 = MaxMark("gojMaxUpgrade1", panel.tfPnlSkill2);

		panel.tfPnlSkill3 = Add<RectTransform>("tfPnlSkill3", upgrade);
		panel.imgIconSkill2 = Add<Image>("imgIconSkill2", panel.tfPnlSkill3);
		panel.txtSkill2Name = Add<Text>("txtSkill2Name", panel.tfPnlSkill3);
		panel.txtSkill2Des1Number = Add<Text>("txtSkill2Des1Number", panel.tfPnlSkill3);
		panel.imgProgressUpgradeSkill2 = Add<Image>("imgProgressUpgradeSkill2", panel.tfPnlSkill3);
		panel.btUpgradeSkill2 = Add<Button>("btUpgradeSkill2", panel.tfPnlSkill3);
		panel.txtPriceUpgrade2 = Add<Text>("txtPriceUpgrade2", panel.btUpgradeSkill2.transform);
		panel.gojMaxUpgrade2 = MaxMark("gojMaxUpgrade2", panel.tfPnlSkill3);

		panel.tfPnlUpHealth = Add<RectTransform>("tfPnlUpHealth", upgrade);
		panel.txtCurrentHealthNumber = Add<Text>("txtCurrentHealthNumber", panel.tfPnlUpHealth);
		panel.imgProgressUpgradeHealth = Add<Image>("imgProgressUpgradeHealth", panel.tfPnlUpHealth);
		panel.btUpgradeHealth = Add<Button>("btUpgradeHealth", panel.tfPnlUpHealth);
		panel.txtPriceUpgradeHealth = Add<Text>("txtPriceUpgradeHealth", panel.btUpgradeHealth.transform);
		panel.gojMaxUpgradeHealth = MaxMark("gojMaxUpgradeHealth", panel.tfPnlUpHealth);

		// Unlock view: hero name and description, and one button for each currency, each with its
		// price text inside.
		Transform unlock = (panel.gojPnlUnlock = Add<RectTransform>("gojPnlUnlock", panel.transform).gameObject).transform;
		panel.txtHeroName = Add<Text>("txtHeroName", unlock);
		panel.txtHeroDescription = Add<Text>("txtHeroDescription", unlock);
		panel.btUnlockByCoin = Add<Button>("btUnlockByCoin", unlock);
		panel.txtUnlockPriceCoin = Add<Text>("txtUnlockPriceCoin", panel.btUnlockByCoin.transform);
		panel.btUnlockByGem = Add<Button>("btUnlockByGem", unlock);
		panel.txtUnlockPriceGem = Add<Text>("txtUnlockPriceGem", panel.btUnlockByGem.transform);
		panel.btUnlockByMoney = Add<Button>("btUnlockByMoney", unlock);
		panel.txtUnlockPriceMoney = Add<Text>("txtUnlockPriceMoney", panel.btUnlockByMoney.transform);

		panel.gojPnlCommingSoon = Add<RectTransform>("gojPnlCommingSoon", panel.transform).gameObject;
		// The only child of the coming-soon panel is this fixed label.
		Label("txtCommingSoon", panel.gojPnlCommingSoon.transform, "Coming soon");

		// The hero toggles below, one for each PlayerName.
		panel.tfBottom = Add<RectTransform>("tfBottom", panel.transform);
		panel.pnlChooseHero = Add<PanelChooseCharacter>("PanelChooseCharacter", panel.tfBottom);
		// One toggle per hero, named tg plus the PlayerName of its index; the same array goes to
		// PanelChooseCharacter.
		panel.listTgChooseHero = new Toggle[5];
		for (int i = 0; i < panel.listTgChooseHero.Length; i++)
		{
			panel.listTgChooseHero[i] = Add<Toggle>("tg" + (PlayerName)i, panel.pnlChooseHero.transform);
		}
		panel.pnlChooseHero.listTgChooseHero = panel.listTgChooseHero;
		return panel;
	}

	static PanelStartGameShop BuildStartShop(Transform canvas)
	{
		var shop = Add<PanelStartGameShop>("PanelStartGameShop", canvas, typeof(CanvasGroup));
		shop.m_cvg = shop.GetComponent<CanvasGroup>();
		// One toggle per StartBonusItemType value, in the enum's order, each named tg plus the
		// value's name.
		var types = (StartBonusItemType[])Enum.GetValues(typeof(StartBonusItemType));
		shop.arrItemToggle = new PanelStartGameShop.ItemToggle[types.Length];
		for (int i = 0; i < types.Length; i++)
		{
			shop.arrItemToggle[i] = new PanelStartGameShop.ItemToggle { itemType = types[i], tgButton = Add<Toggle>("tg" + types[i], shop.transform) };
		}
		// Fill runs after arrItemToggle is set, so it only fills the shop's remaining fields.
		Host.Fill(shop);
		return shop;
	}

	static CanvasGroup TopPanel(string name, PanelTopMenu topMenu, string text)
	{
		var group = Add<CanvasGroup>(name, topMenu.transform);
		group.alpha = 0f;
		group.interactable = false;
		group.blocksRaycasts = false;
		// Substring(3) drops the first three characters: "cvgSetting" gives the label
		// "txtSetting".
		Label("txt" + name.Substring(3), group.transform, text);
		// The back button's inspector onClick.
		Add<Button>("btBackTopMenu", group.transform).onClick.AddListener(topMenu.MoveToMainMenu);
		return group;
	}

	static GameObject MaxMark(string name, Transform parent)
	{
		// A max mark is an empty RectTransform object whose only child is a "txtMax" text.
		GameObject mark = Add<RectTransform>(name, parent).gameObject;
		Add<Text>("txtMax", mark.transform);
		return mark;
	}

	static SoundPlay Sound(string name, Transform parent, params string[] clips)
	{
		// The AudioSource is added before SoundPlay, so it is already on the object when SoundPlay
		// is added.
		var sound = Host.Make(name, parent, typeof(AudioSource), typeof(SoundPlay)).GetComponent<SoundPlay>();
		sound.listAudio = new AudioClip[clips.Length];
		for (int i = 0; i < clips.Length; i++)
		{
			// Each clip carries only its name, one per string given.
			sound.listAudio[i] = new AudioClip { name = clips[i] };
		}
		return sound;
	}

	static Text Label(string name, Transform parent, string text)
	{
		var label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	static T Add<T>(string name, Transform parent, params Type[] more) where T : Component
	{
		GameObject go = Host.Make(name, parent, typeof(RectTransform));
		foreach (Type type in more)
		{
			go.AddComponent(type);
		}
		// The object already has a RectTransform from Make, so asking for one returns that
		// component instead of adding a second.
		return typeof(T) == typeof(RectTransform) ? go.GetComponent<T>() : go.AddComponent<T>();
	}
}
