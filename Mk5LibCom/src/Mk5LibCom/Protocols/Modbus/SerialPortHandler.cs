using System;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;

namespace Mk5LibCom.Protocols.Modbus
{
    /// <summary>
    /// Wraps a SerialPort object; reads and writes give up after the configured timeouts without
    /// throwing.
    /// </summary>
    public class SerialPortHandler : ISerialPortHandler, IDisposable
    {
        #region Private members

        private readonly SerialPort serialPort;
        private readonly ISerialPortService serialPortService = new SerialPortService();
        private ISerialPortSettings settings;
        private readonly object lockPort;
        private Task<int> pendingRead;
        private byte[] pendingBuffer;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets serial port settings.
        /// </summary>
        public ISerialPortSettings SerialPortSettings
        {
            get
            {
                return this.settings;
            }
            set
            {
                lock (lockPort)
                {
                    // Settings can only be applied while the port is closed.
                    if (IsOpen)
                    {
                        throw new InvalidOperationException("The serial port is opened. Setting properties are not allowed.");
                    }

                    this.IsEnabled = value.EnableCommunication;

                    // An empty port name leaves the current port name as it is.
                    if (!string.IsNullOrEmpty(value.PortName))
                    {
                        this.serialPort.PortName = value.PortName;
                    }

                    this.serialPort.BaudRate = value.BaudRate;
                    this.serialPort.Parity = value.Parity;
                    this.serialPort.StopBits = value.StopBits;
                    this.serialPort.WriteTimeout = value.WriteTimeout;
                    this.serialPort.ReadTimeout = value.ReadTimeout;

                    this.settings = value;
                }
            }
        }
        /// <summary>
        /// Gets a value indicating whether the serial port is connected.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                // Runs a WMI query on every call, so checking this is slow.
                return this.serialPortService.IsPortAvailable(serialPort.PortName);
            }
        }
        /// <summary>
        /// Indicates whether the serial port is enabled for communication.
        /// </summary>
        public bool IsEnabled { get; private set; }
        /// <summary>
        /// Gets a value indicating whether the serial port is open.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return this.serialPort.IsOpen;
            }
        }
        /// <summary>
        /// Gets the name of the serial port.
        /// </summary>
        public string PortName
        {
            get
            {
                return serialPort.PortName;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SerialPortHandler"/> class.
        /// </summary>
        public SerialPortHandler()
        {
            this.serialPort = new SerialPort();
            this.lockPort = new object();
            this.IsEnabled = true;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Opens the serial port.
        /// </summary>
        public void OpenPort()
        {
            if (!this.IsEnabled)
            {
                throw new Exception("The serial port is disabled.");
            }

            // The connection is checked outside the lock, because the WMI query can take a long
            // time.
            if (!this.IsConnected)
            {
                throw new Exception("The serial port is not connected.");
            }

            lock (lockPort)
            {
                if (!this.IsOpen)
                {
                    this.serialPort.Open();
                }
            }
        }

        /// <summary>
        /// Closes the serial port.
        /// </summary>
        public void ClosePort()
        {
            if (!this.IsOpen)
            {
                return;
            }

            lock (lockPort)
            {
                this.serialPort.Close();
                this.pendingRead = null;
                this.pendingBuffer = null;
            }
        }

        /// <summary>
        /// Disposes the serial port.
        /// </summary>
        public void Dispose()
        {
            ClosePort();
        }

        /// <summary>
        /// Directly reads all incoming bytes.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token for the async read.</param>
        /// <returns>Memory stream containing the read bytes.</returns>
        public async Task<MemoryStream> ReadAsync(CancellationToken cancellationToken)
        {
            var buffer = new byte[serialPort.ReadBufferSize];
            int bytesRead = await this.DoReadAsync(buffer, cancellationToken);

            var stream = new MemoryStream();
            stream.Write(buffer, 0, bytesRead);
            stream.Position = 0;

            return stream;
        }

        private async Task<int> DoReadAsync(byte[] buffer, CancellationToken cancellationToken)
        {
            // A read left pending by an earlier timeout is awaited again instead of starting a
            // second read on the same stream.
            byte[] readBuffer = this.pendingRead != null ? this.pendingBuffer : buffer;
            Task<int> task = this.pendingRead ?? serialPort.BaseStream.ReadAsync(buffer, 0, buffer.Length, cancellationToken);
            this.pendingRead = null;
            this.pendingBuffer = null;

            // On a timeout, 0 is returned, while the pending read keeps running and is picked up
            // by the next read.
            if (await Task.WhenAny(task, Task.Delay(serialPort.ReadTimeout)) != task)
            {
                this.pendingRead = task;
                this.pendingBuffer = readBuffer;
                return 0;
            }
            else
            {
                int bytesRead = task.Result;
                if (readBuffer != buffer)
                {
                    bytesRead = Math.Min(bytesRead, buffer.Length);
                    Array.Copy(readBuffer, buffer, bytesRead);
                }
                return bytesRead;
            }
        }

        /// <summary>
        /// Reads incoming bytes in a specific chunk size.
        /// </summary>
        /// <param name="chunkSize">Size of a package to limit the stream content.</param>
        /// <param name="cancellationToken">Cancellation token for the async read.</param>
        /// <returns>Memory stream containing the read bytes.</returns>
        public async Task<MemoryStream> ReadAsync(int chunkSize, CancellationToken cancellationToken)
        {
            int totalRead;
            var stream = new MemoryStream();
            bool messageRead = false;
            var buffer = new byte[serialPort.ReadBufferSize];

            // A result of 0, from a timeout, ends the loop, so the stream may hold a partial frame
            // or nothing at all.
            while (!cancellationToken.IsCancellationRequested && !messageRead && (totalRead = await this.DoReadAsync(buffer, cancellationToken)) > 0)
            {
                // A read whose first byte is '?', arriving before any data has been stored, is
                // discarded.
                if (stream.Length != 0 || buffer[0] != '?')
                {
                    stream.Write(buffer, 0, totalRead);
                    // Reading stops once the stored length is a multiple of the chunk size. For
                    // example, 8 or 16 bytes stops for a chunk size of 8, while 9 keeps reading.
                    messageRead = ((stream.Length % chunkSize) == 0);

                    buffer = new byte[serialPort.ReadBufferSize];
                }
            }

            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Writes data to a serial port.
        /// </summary>
        /// <param name="bytesToWrite">Bytes to write to the port.</param>
        /// <param name="cancellationToken">Cancellation token for the async write.</param>
        /// <returns>Empty task.</returns>
        public async Task WriteAsync(byte[] bytesToWrite, CancellationToken cancellationToken)
        {
            Task task = serialPort.BaseStream.WriteAsync(bytesToWrite, 0, bytesToWrite.Length, cancellationToken);

            // When the write timeout runs out first, this returns without an error and the write
            // may still be in progress.
            var finishedTask = await Task.WhenAny(task, Task.Delay(serialPort.WriteTimeout));
        }

        #endregion
    }
}
