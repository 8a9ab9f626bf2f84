namespace Main.Interfaces
{
    /// <summary>Where a service report takes its CAN modules from.</summary>
    public enum AppendCanModulesFrom
    {
        None,
        ServiceConnect,
        Mk5Source,
    }
}
