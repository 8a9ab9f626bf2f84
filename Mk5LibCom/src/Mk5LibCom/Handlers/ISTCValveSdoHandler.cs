/*
 * Async per-SDO-index queries for valve settings and status, plus a synchronous GetStatus that
 * reads status from an answer already received.
 */
using obritia.be.Mk5msg;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Mk5LibCom.Handlers
{
    public interface ISTCValveSdoHandler
    {
        List<ushort> Sdos { get; }

        Task<int> GetActiveSTCValvesAsync();

        Task<byte> GetHomingTimeAsync(ushort sdoIndex);

        Task<ushort> GetFullStepRangeAsync(ushort sdoIndex);

        Task<bool> GetStatusAsync(ushort sdoIndex);
        bool GetStatus(Mk5UdpMessage answer, ushort sdoIndex);

        Task<byte> GetCanAddressAsync(ushort sdoIndex);

        Task<List<uint>> GetLssAsync(ushort sdoIndex);
    }
}
