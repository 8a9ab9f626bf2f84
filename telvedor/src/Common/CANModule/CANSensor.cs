
/*
 * One input of a CAN module, as CANModuleHelper builds it from an expansion's IOs.
 */
namespace telvedor.Common.CANModule
{
    public class CANSensor
    {
        public int SensorID { get; set; }
        public string Name { get; set; }
        public int MPL { get; set; }
        public AnalogInputTypes Type { get; set; }
    }
}
