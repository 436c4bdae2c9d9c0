/// <summary>
/// Names are part of PlayerPrefs keys ("total" + name), so renaming one loses its saved value.
/// </summary>
public enum TrackingPropertyName
{
	TravelMeterCount,
	Score,
	HighestCombo,
	RunThroughPortalCount,
	KillMonsterCount,
	DoubleJumpCount,
	CollectCoinCount,
	BreakSoulBoxCount,
	CollectItemMagnetCount,
	CollectItemShieldCount,
	WakeUpBossCount,
	KillBossCount,
	WakeUpBossSlenderCount,
	WakeUpBossMedusaCount,
	UsingSkillCount,
	DestroyTrapCount,
	WakeUpBossHorseManCount
}
