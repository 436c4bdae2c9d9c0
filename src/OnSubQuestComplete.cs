/// <summary>
/// Callback taking the sub quest that was completed.
/// </summary>
public delegate void OnSubQuestComplete(SubQuest subQuest);
