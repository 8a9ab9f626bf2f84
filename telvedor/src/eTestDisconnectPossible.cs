namespace telvedor
{
    /// <summary>
    /// Identifiers for if a PCL Step is possible to Disconnect
    /// </summary>
    public enum eTestDisconnectPossible
    {
        /// <summary> Not possible to Disconnect </summary>
        No,
        /// <summary> PCL Step can be set to Disconnected by the User in the HMI/MachineManager </summary>
        Yes
    }
}
