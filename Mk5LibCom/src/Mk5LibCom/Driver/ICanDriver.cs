/*
 * Extends ICanOpenDriver with port discovery, opening by port id and bit-rate index, closing, and
 * raw message sending.
 */
using System.Collections.Generic;
using obritia.be.Mk5LibCom.CanOpen;

namespace Mk5LibCom.Driver
{
    public interface ICanDriver : ICanOpenDriver
    {
        bool IsInstalled { get; }
        bool IsOpen { get; }
        void Open(long portId, int bitRateIndex);
        void Close();
        bool SendMessage(object message, bool noAnswer);
        IEnumerable<long> GetPortIDs();
    }
}
