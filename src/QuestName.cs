/// <summary>
/// Names are part of PlayerPrefs keys (questName + "Sub" + index + ...), so each quest needs its own.
/// </summary>
public enum QuestName
{
	Quest1,
	Quest2,
	Quest3,
	Quest4,
	Quest5,
	Quest6,
	Quest7,
	Quest8,
	Quest9,
	Quest10,
	Quest11,
	Quest12,
	Quest13,
	Quest14,
	Quest15,
	Quest16,
	Quest17,
	Quest18,
	Quest19,
	Quest20
}
