namespace telvedor.Ixnera
{
    /// <summary>
    /// Comparable Limitations for Sdo values to be linked to Comparable Limitations.
    /// </summary>
    public enum eCSILinkType{
        /// <summary> Normal link to a CSI. </summary> 
        Full,
        /// <summary> Special Alarm value link to a CSI. </summary>
        Special_Alarm, 
        /// <summary> Analog PPS value link to a CSI. </summary>
        Analog_PPS,
        /// <summary> Digital PPS value link to a CSI. </summary>
        Digital_PPS
    }
}
