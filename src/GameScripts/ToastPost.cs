namespace GameScripts
{
    /// <summary>
    /// Where a toast appears on the screen.
    /// </summary>
    public enum ToastPost
    {
        Top,
        Center
    }
}
