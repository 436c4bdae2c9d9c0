/// <summary>
/// Callback taking the quest that was completed.
/// </summary>
public delegate void OnQuestComplete(Quest quest);
