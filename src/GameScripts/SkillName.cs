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
        FEAST
    }
}
