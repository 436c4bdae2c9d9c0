/*
 * Builds the game's objects in code and drives play from typed commands. Setup must run first: it
 * resets the engine, registers a builder for each scene index, loads the prefabs and sets the
 * store prices. Make and Fill create objects and wire a component's empty UI fields. Command turns
 * one line into input and usually one frame. Show reports the current state. Find and Names both
 * filter with Usable, so the names Show lists are the ones click and toggle accept.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using GameScripts;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The host's part of Unity: registers the scenes and prefabs, builds objects, and turns the
/// player's typed commands into input and frames.
/// </summary>
public static class Host
{
	public static void Setup()
	{
		// Reset comes first so the scene and prefab registrations below start from an empty
		// engine.
		Engine.Reset();
		Engine.RegisterScene(0, MenuScene.Build);
		Engine.RegisterScene(2, () => GameScene.Build(2));
		Engine.RegisterScene(3, () => GameScene.Build(3));
		foreach (int zone in GameScene.Zones)
		{
			// Each registered closure keeps its own zone number, so loading scene N builds zone N.
			int index = zone;
			Engine.RegisterScene(index, () => GameScene.Build(index));
		}
		Prefabs.RegisterAll();
		foreach (ShopConfig.NonComsumableItem item in Resources.Load<ShopConfig>("ShopConfig").listNonComsumable)
		{
			// Every non-consumable product id in the ShopConfig asset gets the same price string;
			// a repeated id just overwrites its entry.
			StoreStandIn.prices[item.inAppId] = "$1.99";
		}
	}

	/// <summary>
	/// A live object, or an inert one under an inert prefab object.
	/// </summary>
	public static GameObject Make(string name, Transform parent = null, params Type[] components)
	{
		GameObject go;
		// Under a parent that belongs to a prefab, the child is made through Engine.NewPrefab so
		// it stays part of that prefab instead of becoming a live scene object.
		if (parent != null && parent.gameObject.isAsset)
		{
			go = Engine.NewPrefab(name, parent);
		}
		else
		{
			go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
		}
		foreach (Type type in components)
		{
			go.AddComponent(type);
		}
		return go;
	}

	/// <summary>
	/// Field types Fill will create, matched exactly, so a field typed as a subclass or another
	/// component is left alone.
	/// </summary>
	static readonly Type[] fillTypes =
	{
		typeof(Button), typeof(Text), typeof(Image), typeof(Toggle), typeof(CanvasGroup), typeof(RectTransform),
		typeof(Transform), typeof(Animator), typeof(GameObject)
	};

	/// <summary>
	/// Gives each unset inspector field of a UI type a new child named after the field.
	/// </summary>
	public static void Fill(Component c)
	{
		// Walks from the concrete type up to MonoBehaviour with DeclaredOnly, so each level's own
		// fields are read once, including private serialized fields of base classes that a derived
		// type's GetFields would not return.
		for (Type type = c.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
		{
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
				if (f.IsDefined(typeof(HideInInspector)) || Array.IndexOf(fillTypes, f.FieldType) < 0) continue;
				// The cast makes Unity's null check apply, so a destroyed object also counts as
				// unset; fields already assigned by the caller keep their value.
				if ((Object)f.GetValue(c) != null) continue;
				if (f.FieldType == typeof(GameObject))
				{
					f.SetValue(c, Make(f.Name, c.transform, typeof(RectTransform)));
				}
				else if (f.FieldType == typeof(Transform) || f.FieldType == typeof(RectTransform))
				{
					// Transform fields also get the RectTransform, since a RectTransform is a
					// Transform.
					f.SetValue(c, Make(f.Name, c.transform, typeof(RectTransform)).GetComponent<RectTransform>());
				}
				else
				{
					// For example an unset [SerializeField] Text txtTitle gets a child "txtTitle"
					// carrying a RectTransform and a Text, and that Text is stored in the field.
					f.SetValue(c, Make(f.Name, c.transform, typeof(RectTransform), f.FieldType).GetComponent(f.FieldType));
				}
			}
		}
	}

	/// <summary>
	/// The heroes' upgrade info with their skill data and icons, as the assets link them.
	/// </summary>
	public static PlayerUpgradeInfo[] PlayerInfos()
	{
		// Five heroes, indices 0 to 4; the assets for each index must exist under all three
		// Resources paths.
		var list = new PlayerUpgradeInfo[5];
		for (int i = 0; i < list.Length; i++)
		{
			list[i] = Resources.Load<PlayerUpgradeInfo>("PlayerUpgradeInfo/PlayerUpgradeInfo_" + i);
			list[i].skillData = Resources.Load<SkillData>("SkillData/SkillData_" + i);
			list[i].skillIcon = Resources.Load<SkillIcon>("SkillIcon/SkillIcon_" + i);
		}
		return list;
	}

	/// <summary>
	/// A QuestManager on go with its own copy of the quests of Resources/QuestData, as each scene brings its own;
	/// call it inside a scene build, so that its Awake finds the quests.
	/// </summary>
	public static QuestManager AddQuestManager(GameObject go)
	{
		// The asset is cloned, so each call works on a fresh copy rather than the loaded asset.
		var data = Object.Instantiate(Resources.Load<QuestData>("QuestData"));
		var manager = go.AddComponent<QuestManager>();
		manager.listTotalValueTracking = data.listTotalValueTracking;
		manager.listQuest = data.listQuest;
		return manager;
	}

	public static void Command(string line)
	{
		// Splits on spaces and tabs and drops empty pieces; the first word picks the command, the
		// second is its argument, and only toggle reads a third.
		string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		string arg = words.Length > 1 ? words[1] : null;
		switch (words[0])
		{
			case "wait":
				float seconds;
				// Invariant culture, so "wait 1.5" means one and a half seconds whatever the
				// machine's locale.
				if (arg == null || !float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				{
					Console.WriteLine("usage: wait SECONDS");
					return;
				}
				Engine.Run(seconds);
				break;
			case "key":
				KeyCode key;
				// Case-insensitive, so "key space" gives KeyCode.Space.
				if (arg == null || !Enum.TryParse(arg, true, out key))
				{
					Console.WriteLine("usage: key NAME (Space, Escape, A, S, D)");
					return;
				}
				Engine.PressKey(key);
				// The frame after the press lets the game's scripts read the key.
				Engine.Frame();
				break;
			case "tap":
				Engine.Tap();
				Engine.Frame();
				break;
			case "click":
				Button button = Find<Button>(arg);
				if (button == null)
				{
					Console.WriteLine("no button " + arg + " to click; buttons: " + Names<Button>());
					return;
				}
				// Calls the listeners directly, with no pointer event, then runs one frame.
				button.onClick.Invoke();
				Engine.Frame();
				break;
			case "toggle":
				Toggle toggle = Find<Toggle>(arg);
				if (toggle == null)
				{
					Console.WriteLine("no toggle " + arg + "; toggles: " + Names<Toggle>());
					return;
				}
				// Any third word other than "off" turns the toggle on: "toggle tgA off" turns it
				// off, "toggle tgA" turns it on.
				toggle.isOn = words.Length < 3 || words[2] != "off";
				Engine.Frame();
				break;
			case "show":
				// show only prints; it runs no frame.
				Console.Write(Show());
				break;
			case "quit":
				Engine.Quit();
				break;
			default:
				Console.WriteLine("commands: wait S, key NAME, tap, click NAME, toggle NAME [off], show, quit");
				break;
		}
	}

	public static string Show()
	{
		var sb = new StringBuilder();
		sb.Append("scene " + SceneManager.GetActiveScene().buildIndex + " | coins " + PlayerPrefManager.GetCoin() +
			" | gems " + PlayerPrefManager.GetGem() + " | souls " + PlayerPrefManager.numberSoul);
		if (GameManager.instance != null)
		{
			sb.Append(" | hero " + GameManager.instance.playingCharacter + " | tutorial " + GameManager.instance.tutorialStep);
		}
		sb.AppendLine();
		foreach (PlayerHealth health in Object.FindObjectsOfType<PlayerHealth>())
		{
			// Health values come from private fields through Private.
			sb.AppendLine("HP " + Private(health, "_currentHealth") + "/" + Private(health, "_originHealth") + (health.isDeath ? " (dead)" : ""));
		}
		if (GameController.instance != null)
		{
			GameController game = GameController.instance;
			sb.AppendLine("run: " + (int)game.metterRun + " m | score " + game.GetTotalScore() + " | coins " + game.coinCount +
				" | kills " + game.unitKillCount + " | combo " + game.combo + " | time scale " + Time.timeScale);
		}
		foreach (Text text in Object.FindObjectsOfType<Text>())
		{
			// Only non-empty texts the player could see are listed; line breaks inside a text
			// become " | ".
			if (string.IsNullOrEmpty(text.text) || !Visible(text.transform)) continue;
			sb.AppendLine("  " + text.name + ": " + text.text.Trim().Replace("\n", " | "));
		}
		sb.AppendLine("buttons: " + Names<Button>());
		string toggles = Names<Toggle>();
		if (toggles.Length > 0) sb.AppendLine("toggles: " + toggles);
		var heroes = new List<string>();
		foreach (HeroImage hero in Object.FindObjectsOfType<HeroImage>())
		{
			// A hero counts as locked while its lock object is active.
			heroes.Add(hero.heroName + (hero.gojLock.activeSelf ? "(locked)" : ""));
		}
		if (heroes.Count > 0) sb.AppendLine("heroes: " + string.Join(" ", heroes));
		foreach (PanelOverlayTutorial tutorial in Object.FindObjectsOfType<PanelOverlayTutorial>())
		{
			if (tutorial.tfPointer.gameObject.activeInHierarchy) sb.AppendLine("tutorial pointer shown");
		}
		return sb.ToString();
	}

	static object Private(object o, string field)
	{
		// Finds only instance non-public fields declared on the object's own runtime type, not
		// private fields of its base classes.
		return o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
	}

	/// <summary>
	/// Seen by the player: active, and no canvas group above it fully faded.
	/// </summary>
	static bool Visible(Transform t)
	{
		if (!t.gameObject.activeInHierarchy) return false;
		// Starts at t itself, so a faded CanvasGroup on the object or on any ancestor hides it;
		// only an alpha of zero or less counts as hidden.
		for (; t != null; t = t.parent)
		{
			CanvasGroup group = t.GetComponent<CanvasGroup>();
			if (group != null && group.alpha <= 0f) return false;
		}
		return true;
	}

	static bool Usable(Selectable s)
	{
		if (!s.enabled || !s.interactable || !Visible(s.transform)) return false;
		for (Transform t = s.transform; t != null; t = t.parent)
		{
			CanvasGroup group = t.GetComponent<CanvasGroup>();
			// Every CanvasGroup up the chain must also allow interaction and block raycasts; the
			// hidden top panels built in MenuScene fail this, so their buttons cannot be clicked.
			if (group != null && (!group.interactable || !group.blocksRaycasts)) return false;
		}
		return true;
	}

	/// <summary>
	/// The usable one named name (or parent/name); of several, the last built, which lies on top.
	/// </summary>
	static T Find<T>(string name) where T : Selectable
	{
		T found = null;
		if (name == null) return null;
		foreach (T s in Object.FindObjectsOfType<T>())
		{
			bool named = s.name == name || (s.transform.parent != null && s.transform.parent.name + "/" + s.name == name);
			// A later match overwrites an earlier one, so among same-named usable objects the last
			// in FindObjectsOfType's order wins; "parent/name" picks between them by parent.
			if (named && Usable(s)) found = s;
		}
		return found;
	}

	static string Names<T>() where T : Selectable
	{
		var names = new List<string>();
		foreach (T s in Object.FindObjectsOfType<T>())
		{
			if (!Usable(s)) continue;
			var toggle = s as Toggle;
			// Toggles carry their state, for example "tgMenu(on)".
			names.Add(toggle != null ? s.name + (toggle.isOn ? "(on)" : "(off)") : s.name);
		}
		return string.Join(" ", names);
	}
}

/// <summary>
/// The quest lists that the QuestManager of a scene is given (Resources/QuestData.json).
/// </summary>
public class QuestData : ScriptableObject
{
	/// <summary>
	/// Handed to the QuestManager by AddQuestManager after the asset is cloned.
	/// </summary>
	public List<PropertyTotalValueTracking> listTotalValueTracking;
	public List<Quest> listQuest;
}
