namespace GameScripts
{
    /// <summary>
    /// The value picks Players/Player_N and SkillIcon/SkillIcon_N. Raven is 0, the hero every
    /// player starts with; the others follow the in-app items char1 to char4.
    /// </summary>
    public enum PlayerName
    {
        Raven = 0,
        Edger = 1,
        Thor = 2,
        Kenshin = 3,
        Worgen = 4
    }
}
