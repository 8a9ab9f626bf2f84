/*
 * One send-and-receive exchange of raw bytes between two endpoints, plus an IsBusy flag.
 */
using System.Net;
using System.Threading.Tasks;

namespace Mk5LibCom.Protocols.UDP
{
    public interface IUdpClientWrapper
    {
        bool IsBusy { get; }
        Task<byte[]> SendReceiveDataAsync(IPEndPoint controllerEndPoint, IPEndPoint networkcardEndPoint, byte[] data);
    }
}
