using System.Collections.Generic;
using telvedor.Ixnera;

namespace telvedor.Common.CANModule
{
    /// <summary>
    /// One CAN I/O module with its LSS identity and sensors, as collected from a family or read
    /// back from the service XML.
    /// </summary>
    public class CANModule
    {
        public int ModuleID { get; set; }
        public eExpansions Type { get; set; }
        public LSSData LSS { get; set; }
        public List<CANSensor> Sensors { get; set; } = new List<CANSensor>();
    }
}
