using UnityEngine;

/// <summary>
/// PlayerPrefs keys are "&lt;questName&gt;Sub&lt;index&gt;isComplete" and
/// "&lt;questName&gt;Sub&lt;index&gt;Prop&lt;i&gt;", e.g. "&lt;questName&gt;Sub1Prop2" for the
/// third property of the second sub quest.
/// </summary>
[System.Serializable]
public class SubQuest
{

	///<summary>
	///Boolean to check quest is complete or not.
	///</summary>
	public bool isComplete { get; set; }

	///<summary>
	///flag for saving progress in playerprefab.
	///</summary>
	public bool saveValue;

	///<summary>
	///Description for all tracking property.
	///</summary>
	public string[] descriptions;

	///<summary>
	///Tracking property and progress of this sub quest.
	///</summary>
	public TrackingProperty[] listProperty;

	///<summary>
	///Should show current progress of complete value.
	///</summary>
	public bool showProgress = true;

	///<summary>
	///Build quest progress details.
	///</summary>
	public string GetInfo()
	{
		string info = string.Empty;
		if (showProgress)
		{
			// descriptions[i] pairs with listProperty[i], e.g. "Kill 15 monsters in one run (3/15)
			// ", so there must be at least as many descriptions as properties.
			for (int i = 0; i < listProperty.Length; i++)
			{
				info += descriptions[i] + string.Format(" ({0}/{1}) ", listProperty[i].currentValue, listProperty[i].completeValue);
				if (i < listProperty.Length - 1)
				{
					info += " ";
				}
			}

			// One extra trailing description is appended without a progress count.
			if (descriptions.Length > listProperty.Length)
			{
				info += descriptions[descriptions.Length - 1];
			}
		}
		else
		{
			info = descriptions[0];
		}

		return info;
	}

	///<summary>
	///Check validate status for every track property.
	///</summary>
	public bool IsComplete()
	{
		for (int i = 0; i < listProperty.Length; i++)
		{
			if (!listProperty[i].IsComplete())
			{
				return false;
			}
		}
		return true;
	}

	///<summary>
	///Call when a event occur. Ex: when a player kill a enemy, call event.
	///</summary>
	public void ModifyValue(TrackingPropertyName propertyName, ModifyType type, int value)
	{
		if (isComplete)
		{
			return;
		}

		// The sub quest completes only when every property passes after this change; with no
		// properties it never completes here, although IsComplete returns true.
		int completedCount = 0;
		for (int i = 0; i < listProperty.Length; i++)
		{
			listProperty[i].ModifyValue(propertyName, type, value);
			if (listProperty[i].IsComplete())
			{
				completedCount++;
				if (completedCount == listProperty.Length)
				{
					isComplete = true;
					QuestManager.OnSubQuestComplete(this);
					return;
				}
			}
		}
	}

	///<summary>
	///Get data from player prefab.
	///</summary>
	public void GetData(QuestName questName, int index)
	{
		isComplete = PlayerPrefs.GetInt(questName + "Sub" + index + "isComplete") > 0;
		for (int i = 0; i < listProperty.Length; i++)
		{
			// Total-value properties read the shared running total rather than a per-quest key.
			if (listProperty[i].currentValueIsTotalValue)
			{
				listProperty[i].currentValue = PlayerPrefs.GetInt("total" + listProperty[i].name);
			}
			else if (saveValue || isComplete)
			{
				listProperty[i].currentValue = PlayerPrefs.GetInt(questName + "Sub" + index + "Prop" + i);
			}
		}

		//Incase if current status is different in define (mean that youve change quest complete rule), auto get it again
		if (isComplete != IsComplete())
		{
			// On a mismatch, saved progress wins when saveValue is set; otherwise the sub quest is
			// reset to zero progress and the reset is written back.
			if (saveValue)
			{
				isComplete = IsComplete();
				PlayerPrefs.SetInt(questName + "Sub" + index + "isComplete", isComplete ? 1 : 0);
				PlayerPrefs.Save();
			}
			else
			{
				isComplete = false;
				PlayerPrefs.SetInt(questName + "Sub" + index + "isComplete", 0);
				for (int i = 0; i < listProperty.Length; i++)
				{
					// This zeroes total-value properties in memory too, but their "total" key is
					// left untouched.
					listProperty[i].Clear();
					PlayerPrefs.SetInt(questName + "Sub" + index + "Prop" + i, 0);
				}
				PlayerPrefs.Save();
			}
		}
	}

	///<summary>
	///Save data to player prefab.
	///</summary>
	public void SaveData(QuestName questName, int index, bool saveImmediately = false)
	{
		PlayerPrefs.SetInt(questName + "Sub" + index + "isComplete", isComplete ? 1 : 0);
		// Progress is written only when it is kept between runs or when the sub quest is done;
		// saveImmediately flushes only in that case.
		if (saveValue || isComplete)
		{
			for (int i = 0; i < listProperty.Length; i++)
			{
				// Total-value properties are skipped because their source is the "total" key.
				if (!listProperty[i].currentValueIsTotalValue)
				{
					PlayerPrefs.SetInt(questName + "Sub" + index + "Prop" + i, listProperty[i].currentValue);
				}
			}

			if (saveImmediately)
			{
				PlayerPrefs.Save();
			}
		}
	}

	public void ClearData(QuestName questName, int index)
	{
		// In-memory property values are not reset here.
		isComplete = false;
		PlayerPrefs.SetInt(questName + "Sub" + index + "isComplete", 0);
		if (saveValue)
		{
			for (int i = 0; i < listProperty.Length; i++)
			{
				if (!listProperty[i].currentValueIsTotalValue)
				{
					PlayerPrefs.SetInt(questName + "Sub" + index + "Prop" + i, 0);
				}
			}
		}
	}
}
