/*
 * CAN port choices: an enable flag, a port id and a bit-rate index, next to the offered bit-rate
 * labels.
 */
using System.Collections.Generic;

namespace Mk5LibCom.Protocols.CANBus
{
    public interface ICANPortSettings
    {
        bool EnableCommunication { get; set; }
        long PortID { get; set; }
        int BitrateIndex { get; set; }
        IEnumerable<string> BitRates { get; }   
    }
}
