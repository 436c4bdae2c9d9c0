using UnityEngine;

/// <summary>
/// Keeps a running total for one property under the PlayerPrefs key "total" plus the enum name, the
/// same key SubQuest reads for total-value properties.
/// </summary>
[System.Serializable]
public class PropertyTotalValueTracking
{
	public TrackingPropertyName name;

	private int currentValue;

	public void ModifyValue(TrackingPropertyName p, ModifyType t, int v)
	{
		if (name != p)
		{
			return;
		}

		switch (t)
		{
			case ModifyType.ADD:
				currentValue += v;
				break;
			case ModifyType.SET:
				currentValue = v;
				break;
			case ModifyType.HIGHEST:
				if (currentValue < v)
				{
					currentValue = v;
				}
				break;
			case ModifyType.LOWEST:
				if (currentValue > v)
				{
					currentValue = v;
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
		// A missing key reads as 0.
		currentValue = PlayerPrefs.GetInt("total" + name);
	}

	public void ClearData()
	{
		// Only the stored value is zeroed; currentValue in memory is left as it is.
		PlayerPrefs.SetInt("total" + name, 0);
	}
}
