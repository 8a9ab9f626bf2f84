/*
 * Holds the CAN port settings that are saved as a data contract: whether communication is on, the
 * port ID and a bitrate index. The constructor fills in defaults. BitRates lists the CiA standard
 * bitrates from the Ixxat VCI library as text for display.
 */
using System.Collections.Generic;
using Ixxat.Vci4.Bal.Can;
using System.Linq;
using System.Runtime.Serialization;

namespace Mk5LibCom.Protocols.CANBus
{
  [DataContract(Name = "CANPortSettings", Namespace = "Mk5LibCom.Protocols.CANBus")]
    public class CANPortSettings : ICANPortSettings
    {

        /// <summary>
        /// All members are optional. If DataContractSerializer reads this object, it skips the
        /// constructor, so a missing member keeps its type default, not the value from
        /// SetDefaultValues.
        /// </summary>
        [DataMember(IsRequired = false, Name = "EnableCommunication")]
        public bool EnableCommunication { get; set; }

        [DataMember(IsRequired = false, Name = "PortID")]
        public long PortID { get; set; }

        [DataMember(IsRequired = false, Name = "BitrateIndex")]
        public int BitrateIndex { get; set; }


        /// <summary>
        /// The list is rebuilt from CanBitrate.CiaBitRates on each read and is not serialised.
        /// </summary>
        public IEnumerable<string> BitRates { get { return CanBitrate.CiaBitRates.Select(b => b.ToString()); } }

        public CANPortSettings()
        {
            SetDefaultValues();
        }

        public void SetDefaultValues()
        {
            this.EnableCommunication = true;
            this.PortID = 1;
            this.BitrateIndex = 3;
        }
    }
}
