namespace Main.Classes
{
    /// <summary>
    /// The role of the graphic test controller in a run-in test: Unknown while it is not yet
    /// decided (no test controller used), None without one, Slave when it plays the expansion.
    /// </summary>
    public enum GraphicTestMode
    {
        Unknown,
        None,
        Slave,
    }
}
