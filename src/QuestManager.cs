/*
 * Owns quest progress. It loads running totals and quest state from PlayerPrefs, picks one quest
 * to track, and relays events through the static modifyPropertyValue delegate. An event raised on
 * that delegate reaches every total tracker and the tracked quest's sub quests. A sub quest that
 * finishes calls OnSubQuestComplete, which notifies listeners and advances the tracked quest's
 * completion count. A finished quest raises OnQuestComplete. Progress is written back only by
 * SaveData, which stores the totals and the tracked quest.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestManager : MonoBehaviour
{

	public static QuestManager instance;

	/// <summary>
	/// Store total acumulated value.
	/// </summary>
	public List<PropertyTotalValueTracking> listTotalValueTracking = new List<PropertyTotalValueTracking>();

	///<summary>
	///All quests that using for game.
	///</summary>
	public List<Quest> listQuest = new List<Quest>();

	///<summary>
	///Index of current track quest.
	///</summary>
	private int _currentQuestIndex = 0;

	///<summary>
	///Observer of changing property value.
	///</summary>
	public static ModifyPropertyValue modifyPropertyValue { get; set; }

	///<summary>
	///Observer of a sub quest complete.
	///</summary>
	public static OnSubQuestComplete onSubQuestComplete { get; set; }

	///<summary>
	///Observer of a quest complete.
	///</summary>
	public static OnQuestComplete onQuestComplete { get; set; }

	///<summary>
	///Current quest in tracking.
	///</summary>
	public Quest currentTrackingQuest { get; private set; }

	///<summary>
	///Call when script init.
	///</summary>
	void Awake()
	{
		instance = this;
		onQuestComplete += OnQuestCompleteListener;
		onSubQuestComplete += OnSubQuestCompleteListener;
		for (int i = 0; i < listTotalValueTracking.Count; i++)
		{
			// Loads the saved total before subscribing, so increments arriving later add to the
			// stored value instead of starting from 0.
			listTotalValueTracking[i].GetData();
			modifyPropertyValue += listTotalValueTracking[i].ModifyValue;
		}
		for (int i = 0; i < listQuest.Count; i++)
		{
			listQuest[i].GetData();
			if (listQuest[i].isComplete)
			{
				// Ends at one past the last completed quest in list order. For example, with
				// quests 0 and 1 complete and quest 2 not, tracking starts at 2. A completed quest
				// after an incomplete one still moves the index past both.
				_currentQuestIndex = i + 1;
			}
		}

		for (int i = 0; i < listQuest.Count; i++)
		{
			for (int j = 0; j < listQuest[i].listSubQuest.Length; j++)
			{
				for (int k = 0; k < listQuest[i].listSubQuest[j].descriptions.Length; k++)
				{
					// Replaces each serialized description in place with its dictionary match;
					// text without an entry keeps its original wording.
					translateText(ref listQuest[i].listSubQuest[j].descriptions[k]);
					// Logs each description after translation, formatted as a dictionary Add
					// statement with an empty value.
					Debug.Log("textDic.Add(\"" + listQuest[i].listSubQuest[j].descriptions[k] + "\", \"\");");
				}
			}
		}

		// When every quest is complete, the index equals Count. Tracking then wraps to the first
		// quest and all saved quest progress is reset, while the running totals are kept.
		if (_currentQuestIndex >= listQuest.Count)
		{
			_currentQuestIndex = 0;
			ClearData();
		}

		if (listQuest.Count > 0)
		{
			currentTrackingQuest = listQuest[_currentQuestIndex];

			// Only the tracked quest subscribes to modifyPropertyValue, so events advance no other
			// quest.
			currentTrackingQuest.StartTracking();
		}
	}

	void OnDestroy()
	{
		// These delegates are static and outlive this component, so they are cleared here to drop
		// handlers bound to this manager and its quests. A new manager's Awake subscribes again.
		modifyPropertyValue = null;
		onSubQuestComplete = null;
		onQuestComplete = null;
		instance = null;
	}

	///<summary>
	///Save quest progress to playerprefs.
	///</summary>
	public void SaveData()
	{
		for (int i = 0; i < listTotalValueTracking.Count; i++)
		{
			listTotalValueTracking[i].SaveData();
		}
		if (currentTrackingQuest != null)
		{
			// Only the tracked quest is written; progress held in memory by other quests is not
			// saved here.
			currentTrackingQuest.SaveData(false);
		}

		// Flushes all pending PlayerPrefs writes, including those made by the trackers and the
		// quest above.
		PlayerPrefs.Save();
	}

	public void ClearData()
	{
		for (int i = 0; i < listQuest.Count; i++)
		{
			// Clears every quest's saved state, but not the totals in listTotalValueTracking.
			listQuest[i].ClearData();
		}

		PlayerPrefs.Save();
	}

	///<summary>
	///Static method to call when a sub quest was complete.
	///</summary>
	public static void OnSubQuestComplete(SubQuest sq)
	{
		// Requires a live manager. The delegate is non-null only because Awake subscribes a
		// listener, and the count goes to currentTrackingQuest, which assumes the finishing sub
		// quest belongs to the tracked quest.
		onSubQuestComplete(sq);

		instance.currentTrackingQuest.OnSubQuestComplete();
	}

	///<summary>
	///Static method to call when a quest was complete.
	///</summary>
	public static void OnQuestComplete(Quest q)
	{
		// Invokes every listener added to onQuestComplete; the empty listener from Awake keeps the
		// delegate non-null.
		onQuestComplete(q);
	}

	/// <summary>
	/// Empty handler; subscribing it in Awake guarantees the delegate has a target when
	/// OnSubQuestComplete invokes it.
	/// </summary>
	private void OnSubQuestCompleteListener(SubQuest sq)
	{
	}

	private void OnQuestCompleteListener(Quest q)
	{
	}

	/// <summary>
	/// Built once on first use and shared by all instances. Lookups are exact and case-sensitive,
	/// so a key ending in a space only matches text with that same trailing space.
	/// </summary>
	private static Dictionary<string, string> textDic;
	private void translateText(ref string englishText)
	{
		if (textDic == null)
		{
			// Dictionary.Add throws on a repeated key, so each English entry added below must stay
			// unique.
			textDic = new Dictionary<string, string>();
			textDic.Add("Kill firstly monster", "首次击败怪物");
			textDic.Add("Double jump fifth", "双跳五次");
			textDic.Add("Using skill first time", "首次使用技能");
			textDic.Add("Travel 200 m in one run", "跑200米");
			textDic.Add("Destroy a trap", "摧毁1个陷阱");
			textDic.Add("Get 10 twinkle shards", "获取10个闪烁碎片");
			textDic.Add("Pick up a magnet", "拾起1个磁铁");
			textDic.Add("Travel 1.000 m in total", "共旅行1000米");
			textDic.Add("Score 200 points in one run", "跑得200分");
			textDic.Add("Kill 15 monsters in one run", "杀死15个怪物");
			textDic.Add("Get 20 twinkle shards", "获取20个闪烁碎片");
			textDic.Add("Get 5X combo", "5连击一次");
			textDic.Add("Pick up a shield", "拾起盾牌");
			textDic.Add("Break an soul box", "打破一个灵魂盒");
			textDic.Add("Kill 50 monsters total", "总共杀死50个怪物");
			textDic.Add("Travel 800m in one run", "跑800米");
			textDic.Add("Destroy 3 traps in one run", "摧毁3个陷阱");
			textDic.Add("Get 10X combo", "10连击一次");
			textDic.Add("Kill 20 monsters in one run", "杀死20个怪物");
			textDic.Add("Collect 30 twinkle shards in one run", "收集30个闪烁碎片");
			textDic.Add("Wake Slender up", "唤醒第一关首领");
			textDic.Add("Pick up 2 Magnets in one run", "拾起2个磁铁");
			textDic.Add("Kill Boss firstly", "首次击败首领");
			textDic.Add("Travel 3.000 m in total", "总行程3000米");
			textDic.Add("Score 1.500 point in one run", "得1500分");
			textDic.Add("Collect 200 twinkle shards in total", "总共收集200个闪烁碎片");
			textDic.Add("Run through portal", "通过门");
			textDic.Add("Wake Medusa up", "唤醒美杜莎");
			textDic.Add("Get 15 x Combo", "15连击一次");
			textDic.Add("Pick up 50 Twinkle shards", "拾起50个闪烁碎片");
			textDic.Add("Collect 75 Twinkle shards in one run", "收集75个闪烁碎片");
			textDic.Add("Travel 1.200m in one run", "跑1200米");
			textDic.Add("Kill 30 enemies in one run", "杀死30个敌人");
			textDic.Add("Kill 80 enemies in one run", "杀死80个敌人");
			textDic.Add("Destroy 20 traps in one run", "摧毁20个陷阱");
			textDic.Add("Break 5 soul boxes in one run", "打破5个灵魂盒");
			textDic.Add("Double jump 100 times", "双跳100次");
			textDic.Add("Travel 1.500m in one run", "跑1500米");
			textDic.Add("Score 3.000 points in one run", "获得3000分");
			textDic.Add("Get 20 X combo", "20连击一次");
			textDic.Add("Score 500 points", "获得500分");
			textDic.Add("in the first 1.000m", "再前1000米");
			textDic.Add("Collect 10 shield", "收集10个盾牌");
			textDic.Add("Collect 125 Twinkle shards in one run", "收集125个闪烁碎片");
			textDic.Add("Double jump 100 times in one run", "双跳100次");
			textDic.Add("Collect 300 Twinkle shard in one run", "收集300个闪烁碎片");
			textDic.Add("Kill 160 enemies in one run", "杀死160个敌人");
			textDic.Add("Pick up 2 Magnets ", "拾起2块磁铁");
			textDic.Add("and 2 Shields in one run", "和2盾牌");
			textDic.Add("Kill 2 Bosses in one run", "杀死2个boss");
			textDic.Add("Get 55 X combo", "55连击一次");
			textDic.Add("Score 5.000 score in one run", "得5000分");
			textDic.Add("Collect 300 Twinkle shards", "收集300个闪烁碎片");
			textDic.Add("Travel 5000 in one run", "跑5000m");
			textDic.Add("Kill 1500 monsters total", "总共杀死1500个怪物");
			textDic.Add("Destroy 10 traps in one run", "摧毁10个陷阱");
			textDic.Add("5.000 score in one run", "得5000分");
			textDic.Add("Collect 1000 Twinkle shards in one run", "收集1000个闪烁碎片");
			textDic.Add("Kill 3 Bosses in one run", "杀死3个boss");
		}
		if (textDic.ContainsKey(englishText))
			englishText = textDic[englishText];
	}
}
