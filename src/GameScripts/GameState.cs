/*
 * Stages a run passes through, including death and rebirth, portals, stage switches and the boss
 * battle.
 */
namespace GameScripts
{
    public enum GameState
    {
        GameStart,
        GameRestart,
        PlayerDie,
        PlayerReborn,
        ClearStage,
        ComeInPortal,
        ComeOutPortal,
        SwitchStage,
        AwakeBoss,
        StartBossBattle,
        KilledBoss,
        BossExplose,
        GameEnd,
        Play
    }
}
