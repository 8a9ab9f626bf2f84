namespace telvedor.Ixnera
{
    /// <summary>
    /// Indetifiers for type of Sdo. 
    /// </summary>
    public enum eSdoType {
        /// <summary> Normal type. Cannot be a special alarm or realtime data. </summary>
        Normal=0, 
        /// <summary> Value can be or is special alarms. </summary>
        Special_Alarm=1, 
        /// <summary> Value is Realtime data. </summary>
        Realtime_Data = 2
    }
}
