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
        public bool EnableCommunication { get; set; }

        [DataMember(Name = "PortName", IsRequired = false)]
        public string PortName { get; set; }

        [DataMember(Name = "BaudRate", IsRequired = false)]
        public int BaudRate { get; set; }

        [DataMember(Name = "Parity", IsRequired = false)]
        public Parity Parity { get; set; }

        [DataMember(Name = "StopBits", IsRequired = false)]
        public StopBits StopBits { get; set; }

        [DataMember(Name = "WriteTimeout", IsRequired = false)]
        public int WriteTimeout { get; set; }

        [DataMember(Name = "ReadTimeout", IsRequired = false)]
        public int ReadTimeout { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SerialPortSettings"/> class.
        /// </summary>
        public SerialPortSettings()
        {
            SetDefaults();
        }

        /// <summary>
        /// The data contract serializer creates no instance through the constructor, so the defaults
        /// are also set before each read, for the members that the data leaves out.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            SetDefaults();
        }

        private void SetDefaults()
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
