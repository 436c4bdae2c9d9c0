namespace GameScripts
{
    public enum SkillName
    {
        TIDE,
        GHOSTSHIP,
        FURY,
        FLASH,
        CHAIN,
        WRATH,
        NINJUTSU,
        SHURIKEN,
        RAGE,
        FEAST,
        // The heroes' base attacks, so that each keeps its own upgrade level.
        RAVENATTACK,
        EDGERATTACK,
        THORATTACK,
        KENSHINATTACK,
        WORGENATTACK
    }
}
