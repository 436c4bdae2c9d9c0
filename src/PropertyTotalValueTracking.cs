/*
 * Keeps one running total for a single tracking property and persists it in PlayerPrefs under
 * "total" followed by the property name. QuestManager subscribes it to the modifyPropertyValue
 * delegate, and it ignores events for any other property name.
 */
using UnityEngine;

[System.Serializable]
public class PropertyTotalValueTracking
{
	public TrackingPropertyName name;

	private int currentValue;

	public void ModifyValue(TrackingPropertyName propertyName, ModifyType type, int value)
	{
		if (name != propertyName)
		{
			return;
		}

		switch (type)
		{
			case ModifyType.ADD:
				currentValue += value;
				break;
			case ModifyType.SET:
				currentValue = value;
				break;
			// HIGHEST only raises the total and LOWEST only lowers it. Starting from 0, LOWEST
			// changes the value only for negative input.
			case ModifyType.HIGHEST:
				if (currentValue < value)
				{
					currentValue = value;
				}
				break;
			case ModifyType.LOWEST:
				if (currentValue > value)
				{
					currentValue = value;
				}
				break;
		}
	}

	public void SaveData()
	{
		PlayerPrefs.SetInt("total" + name, currentValue);
	}

	public void GetData()
	{
		// GetInt returns 0 when the key is missing. SubQuest reads this same key for properties
		// marked currentValueIsTotalValue.
		currentValue = PlayerPrefs.GetInt("total" + name);
	}

	public void ClearData()
	{
		PlayerPrefs.SetInt("total" + name, 0);
	}
}
