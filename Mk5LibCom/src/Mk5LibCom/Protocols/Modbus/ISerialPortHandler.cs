/*
 * Opens and closes one serial port described by its settings, with cancellable async writes and
 * reads that return bytes in a MemoryStream, optionally by chunk size.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Mk5LibCom.Protocols.Modbus
{
    public interface ISerialPortHandler
    {
        bool IsConnected { get; }
        bool IsEnabled { get; }
        bool IsOpen { get; }
        string PortName { get; }
        ISerialPortSettings SerialPortSettings { get; set; }
        void OpenPort();
        void ClosePort();
        Task<MemoryStream> ReadAsync(CancellationToken cancellationToken);
        Task<MemoryStream> ReadAsync(int chunkSize, CancellationToken cancellationToken);
        Task WriteAsync(byte[] bytesToWrite, CancellationToken cancellationToken);
    }
}
