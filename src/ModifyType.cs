/// <summary>
/// Ways a ModifyPropertyValue call applies its value to a tracked property.
/// </summary>
public enum ModifyType
{
	ADD,
	SET,
	HIGHEST,
	LOWEST
}
