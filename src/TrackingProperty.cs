using UnityEngine;

/// <summary>
/// One measured value and the rule that decides whether it meets completeValue.
/// </summary>
[System.Serializable]
public class TrackingProperty
{

	///<summary>
	///Name of property.
	///</summary>
	public TrackingPropertyName name;

	///<summary>
	///Complete type.
	///</summary>
	public CompleteType completeType;

	///<summary>
	///Require value to complete.
	///</summary>
	public int completeValue;

	///<summary>
	///Current value.
	///</summary>
	public int currentValue { get; set; }

	//if it is total value traking, it will set the current value to total value
	public bool currentValueIsTotalValue;

	///<summary>
	///Check if property was complete or not.
	///</summary>
	public bool IsComplete()
	{
		switch (completeType)
		{
			case CompleteType.COMPLETE_IF_GREATER_OR_EQUALS:
				if (currentValue >= completeValue)
				{
					return true;
				}
				break;
			case CompleteType.COMPLETE_IF_LESS_OR_EQUALS:
				if (currentValue <= completeValue)
				{
					return true;
				}
				break;
			case CompleteType.COMPLETE_IF_EQUALS_TO:
				if (currentValue == completeValue)
				{
					return true;
				}
				break;
			case CompleteType.COMPLETE_IF_GREATER_THAN:
				if (currentValue > completeValue)
				{
					return true;
				}
				break;
			case CompleteType.COMPLETE_IF_LESS_THAN:
				if (currentValue < completeValue)
				{
					return true;
				}
				break;
		}

		// A completeType not listed above never counts as complete.
		return false;
	}

	///<summary>
	///Call when a action occur in the game like player jump, player shoot, player touch boss ...
	///This method also check if the action related by calling modifier or not.
	///</summary>
	public void ModifyValue(TrackingPropertyName propertyName, ModifyType type, int value)
	{
		if (name != propertyName)
		{
			return;
		}

		// Same rules as PropertyTotalValueTracking.ModifyValue: ADD accumulates, SET overwrites,
		// and HIGHEST and LOWEST keep the extreme value.
		switch (type)
		{
			case ModifyType.ADD:
				currentValue += value;
				break;
			case ModifyType.SET:
				currentValue = value;
				break;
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

	///<summary>
	///Force to make this track property complete. (Cheating).
	///</summary>
	public void ForceCompleted()
	{
		// Sets the nearest value that passes: with completeValue 10, GREATER_THAN gives 11 and
		// LESS_THAN gives 9.
		switch (completeType)
		{
			case CompleteType.COMPLETE_IF_GREATER_OR_EQUALS:
				currentValue = completeValue;
				break;
			case CompleteType.COMPLETE_IF_LESS_OR_EQUALS:
				currentValue = completeValue;
				break;
			case CompleteType.COMPLETE_IF_EQUALS_TO:
				currentValue = completeValue;
				break;
			case CompleteType.COMPLETE_IF_GREATER_THAN:
				currentValue = completeValue + 1;
				break;
			case CompleteType.COMPLETE_IF_LESS_THAN:
				currentValue = completeValue - 1;
				break;
		}
	}

	///<summary>
	///Clear current value.
	///</summary>
	public void Clear()
	{
		currentValue = 0;
	}
}
