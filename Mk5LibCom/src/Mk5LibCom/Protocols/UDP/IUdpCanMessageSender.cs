/*
 * Sends CAN data to a controller over UDP between two endpoints, as raw bytes or as a
 * PackedCOBRecord, and returns the reply in the same form.
 */
using System.Net;
using System.Threading.Tasks;
using Mk5LibCom.CAN1;
using obritia.be.Mk5msg;

namespace Mk5LibCom.Protocols.UDP
{
    public interface IUdpCanMessageSender
    {
        Task<byte[]> SendCANDataAsync(IPEndPoint controllerEndPoint, IPEndPoint networkcardEndPoint, byte[] payload, eACFunc acfunction, ushort parameter1);
        Task<PackedCOBRecord> SendCANDataAsync(IPEndPoint controllerEndPoint, IPEndPoint networkcardEndPoint, PackedCOBRecord packedCOB, eACFunc acfunction, ushort parameter1);
    }
}
