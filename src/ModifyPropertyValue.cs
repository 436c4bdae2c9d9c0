/// <summary>
/// Callback that applies a value to a tracked property, with the ModifyType choosing how.
/// </summary>
public delegate void ModifyPropertyValue(TrackingPropertyName name, ModifyType type, int value);
