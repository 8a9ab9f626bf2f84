namespace telvedor
{
    /// <summary>
    /// Identifiers for checking Digital Input expected state 
    /// </summary>
    public enum eTestState {
        /// <summary>
        /// Should_Be_Open is 0 and the default; Always_Valid is 2.
        /// </summary>
        Should_Be_Open,
        Should_Be_Closed,
        Always_Valid
    }
}
