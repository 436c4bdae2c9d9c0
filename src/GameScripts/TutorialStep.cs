namespace GameScripts
{
    /// <summary>
    /// A fresh save reads 0, not played yet. The main menu names that step NotPlayedYet and the
    /// start shop FirstLaunch; the step after the in-run tutorial is set as OpenShop and read by
    /// the upgrade screen as UpgradeCharacter.
    /// </summary>
    public enum TutorialStep
    {
        NotPlayedYet = 0,
        FirstLaunch = NotPlayedYet,
        GamePlay,
        OpenShop,
        UpgradeCharacter = OpenShop,
        Completed
    }
}
