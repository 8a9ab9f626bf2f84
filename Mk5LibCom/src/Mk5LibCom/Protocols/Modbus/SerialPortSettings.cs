using System.IO.Ports;
using System.Runtime.Serialization;

namespace Mk5LibCom.Protocols.Modbus
{
    /// <summary>
    /// Every member is optional, so any field missing from the serialized data falls back to its
    /// default.
    /// </summary>
    [DataContract(Namespace = "Mk5LibCom.Protocols.Modbus")]
    public class SerialPortSettings : ISerialPortSettings
    {
        [DataMember(Name = "EnableCommunication", IsRequired = false)]
        public bool EnableCommunication { get; set; } = true;

        [DataMember(Name = "PortName", IsRequired = false)]
        public string PortName { get; set; } = "COM1";

        [DataMember(Name = "BaudRate", IsRequired = false)]
        public int BaudRate { get; set; } = 9600;

        [DataMember(Name = "Parity", IsRequired = false)]
        public Parity Parity { get; set; } = Parity.Even;

        [DataMember(Name = "StopBits", IsRequired = false)]
        public StopBits StopBits { get; set; } = StopBits.One;

        [DataMember(Name = "WriteTimeout", IsRequired = false)]
        public int WriteTimeout { get; set; } = 500;

        [DataMember(Name = "ReadTimeout", IsRequired = false)]
        public int ReadTimeout { get; set; } = 1000;

        /// <summary>
        /// Initializes a new instance of the <see cref="SerialPortSettings"/> class.
        /// </summary>
        public SerialPortSettings()
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            EnableCommunication = true;
            PortName = "COM1";
            BaudRate = 9600;
            Parity = Parity.Even;
            StopBits = StopBits.One;
            WriteTimeout = 500;
            ReadTimeout = 1000;
        }
    }
}
