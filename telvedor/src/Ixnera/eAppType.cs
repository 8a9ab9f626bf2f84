namespace telvedor.Ixnera
{
    /// <summary>
    /// Identifiers for Application Type
    /// Each compiled SW in a download has a unique identifier. This is part of defining the information in the SW.
    /// This eAppType can be used to filter the list of available info in a download.
    /// </summary>
    public enum eAppType {
        /// <summary> File contains a Compressor main application. </summary>
        Compressor=0, 
        /// <summary> File contains a Dryer application. </summary>
        Dryer=1, 
        /// <summary> File contains a Communication App which probably means Dialin, AirConnect or Historic Data. </summary>
        Communication=2, 
        /// <summary> File contains an Energy Saver application. </summary>
        Es=3, 
        /// <summary> File contains a Chiller Controller application. </summary>
        Chiller=4
    }
}
