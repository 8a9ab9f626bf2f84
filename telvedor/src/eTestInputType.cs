namespace telvedor
{
    /// <summary>
    /// Identifiers for type of values needed in the in the PCL step
    /// </summary>
    public enum eTestInputType
    {
        /// <summary>
        /// Implicit values 0 to 4; inserting a member renumbers every member after it.
        /// </summary>
        Analog,
        Digital,
        Fit,
        Spm,
        StepperMotor
    }
}
