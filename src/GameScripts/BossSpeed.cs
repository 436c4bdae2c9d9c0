namespace GameScripts
{
    /// <summary>
    /// Move speeds of a boss per state, in units per second.
    /// </summary>
    [System.Serializable]
    public class BossSpeed
    {
        public float appear;
        public float forward;
        public float backward;
        public float gonnaDie;
    }
}
