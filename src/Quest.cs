using UnityEngine;

[System.Serializable]
public class Quest
{

	public QuestName questName;

	public int bonus;

	///<summary>
	///Check if all sub quest completed.
	///</summary>
	public bool isComplete { get; private set; }

	///<summary>
	///Define all sub quest, need to accomplish all sub quest to complete quest.
	///</summary>
	public SubQuest[] listSubQuest;

	///<summary>
	///Number of completed sub quests.
	///</summary>
	private int _subQuestCompletedCount;

	///<summary>
	///Start track this quest.
	///</summary>
	public void StartTracking()
	{
		// Adding twice subscribes twice, so each change would be applied twice.
		QuestManager.modifyPropertyValue += ModifyValue;
	}

	///<summary>
	///Stop track this quest.
	///</summary>
	public void StopTracking()
	{
		QuestManager.modifyPropertyValue -= ModifyValue;
	}

	///<summary>
	///Call to modify value. Ex: when enemy killed with player, call modify with type = KILLED_ENEMY, value = 1
	///</summary>
	public void ModifyValue(TrackingPropertyName propertyName, ModifyType type, int value)
	{
		// Once complete, further changes are ignored until GetData or ClearData resets the flag.
		if (isComplete)
		{
			return;
		}

		for (int i = 0; i < listSubQuest.Length; i++)
		{
			listSubQuest[i].ModifyValue(propertyName, type, value);
		}
	}

	///<summary>
	///Call when a sub quest achieved really.
	///</summary>
	public void OnSubQuestComplete()
	{
		_subQuestCompletedCount++;

		// Equality rather than >= means completion fires once, on the call that reaches the count.
		if (_subQuestCompletedCount == listSubQuest.Length)
		{
			isComplete = true;
			QuestManager.OnQuestComplete(this);
		}
	}

	public void GetData()
	{
		// Rebuilds the completed count from saved state; a quest with no sub quests counts as
		// complete.
		isComplete = false;
		_subQuestCompletedCount = 0;
		for (int i = 0; i < listSubQuest.Length; i++)
		{
			listSubQuest[i].GetData(questName, i);
			if (listSubQuest[i].isComplete)
			{
				_subQuestCompletedCount++;
			}
		}

		if (_subQuestCompletedCount == listSubQuest.Length)
		{
			isComplete = true;
		}
	}

	public void SaveData(bool saveImmediately = false)
	{
		for (int i = 0; i < listSubQuest.Length; i++)
		{
			listSubQuest[i].SaveData(questName, i);
		}

		if (saveImmediately)
		{
			PlayerPrefs.Save();
		}
	}

	public void ClearData(bool saveImmediately = false)
	{
		isComplete = false;
		_subQuestCompletedCount = 0;
		for (int i = 0; i < listSubQuest.Length; i++)
		{
			listSubQuest[i].ClearData(questName, i);
		}

		if (saveImmediately)
		{
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Re-evaluates property values directly, unlike isComplete, which reflects the count and the
	/// saved flags.
	/// </summary>
	public bool IsCompleted()
	{
		for (int i = 0; i < listSubQuest.Length; i++)
		{
			if (!listSubQuest[i].IsComplete())
			{
				return false;
			}
		}

		return true;
	}
}
