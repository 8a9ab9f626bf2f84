namespace Main
{
    /// <summary>The outcome of one step of a job in <see cref="StatusData"/>.</summary>
    public enum ActionStatus
    {
        InProgress,
        Success,
        Failed,
        FailedInvalidSerialNumber,
        FailedNoDatabase,
    }
}
