/*
 * Acts as a Modbus slave over a serial port and answers read requests (function 3) for devices
 * subscribed by slave address. StartCommunication opens the port and repeats ReceiveAndSend until
 * StopCommunication cancels the shared token source, then closes the port. Each pass splits the
 * read bytes into 8-byte requests and drops any with a wrong CRC. For a subscribed address it
 * collects the device's registers and replies with a byte count, big-endian values and a CRC, or
 * with exception code 2 if the request cannot be served. Devices must be subscribed before
 * starting: with none, the start returns without opening the port.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Mk5LibCom.Protocols.Modbus
{
    public class ModbusHandler : IModbusHandler
    {
        #region Constants

        /// <summary>
        /// These are function codes. Only Read (3) is answered; any other function, such as 16,
        /// gets no reply.
        /// </summary>
        private enum ModbusFunction : byte
        {
            Read = 3,
            MultiWrite = 16
        }
        /// <summary>
        /// This is the length of a read request: slave address, function, two bytes of register
        /// address, two of word count and two of CRC.
        /// </summary>
        private const byte chunkSize = 8;

        #endregion

        #region Properties

        public ISerialPortHandler SerialPortHandler { get; private set; }
        public List<IModbusDevice> SubscribedModbusDevices { get; private set; }

        #endregion

        #region Fields

        /// <summary>
        /// StartCommunication replaces this source on each start, so a start after a stop does not
        /// begin already cancelled.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor for the class.
        /// </summary>
        /// <param name="serialPortHandler">Serial port to use.</param>
        public ModbusHandler(ISerialPortHandler serialPortHandler)
        {
            this.SerialPortHandler = serialPortHandler;
            this.SubscribedModbusDevices = new List<IModbusDevice>();
            this.cancellationTokenSource = new CancellationTokenSource();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Subscribes a modbus device for incoming messages.
        /// </summary>
        /// <param name="device">Modbus device to subscribe.</param>
        /// <exception cref="Exception">Thrown if another device is already subscribed for the same slave address.</exception>
        public void SubscribeDevice(IModbusDevice device)
        {
            if (this.SubscribedModbusDevices.Any(x => x.SlaveAddress == device.SlaveAddress))
                throw new Exception(string.Format("A modbus device with slave address {0} has already been added.", device.SlaveAddress));

            this.SubscribedModbusDevices.Add(device);
        }

        /// <summary>
        /// Unsubscribes a modbus device for incoming messages.
        /// </summary>
        /// <param name="device">Modbus device to unsubscribe.</param>
        public void UnsubscribeDevice(IModbusDevice device)
        {
            this.SubscribedModbusDevices.Remove(device);
        }

        /// <summary>
        /// Async start for handling serial port communications.
        /// </summary>
        public async void StartCommunication()
        {
            if (this.SubscribedModbusDevices.Count == 0)
                return;

            try
            {
                this.SerialPortHandler.OpenPort();
                this.cancellationTokenSource = new CancellationTokenSource();

                // The cancel flag is checked only after each pass, so a stop takes effect once the
                // current read and its replies finish.
                do
                {
                    await this.ReceiveAndSend(this.cancellationTokenSource.Token);
                }
                while (!this.cancellationTokenSource.IsCancellationRequested);
            }
            catch (Exception ex)
            {
                // Any exception from opening the port or from the loop ends communication and is
                // reported with this message.
                MessageBox.Show("Unable to open the serial port: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                this.SerialPortHandler.ClosePort();
            }
        }

        /// <summary>
        /// Stops the communication.
        /// </summary>
        public void StopCommunication()
        {
            this.cancellationTokenSource.Cancel();
        }

        #endregion

        #region Private methods

        private async Task ReceiveAndSend(CancellationToken cancellationToken)
        {
            // The stream fills until its length is a multiple of 8, a read times out empty, or
            // cancellation is requested. It may therefore hold several requests or a partial tail.
            using (var streamRead = await this.SerialPortHandler.ReadAsync(chunkSize, cancellationToken))
            {
                // Only whole frames are handled. For example, 19 bytes give two frames, and the 3
                // bytes left over are discarded with the stream.
                while (streamRead.Length - streamRead.Position >= chunkSize)
                {
                    var chunk = new byte[chunkSize];
                    streamRead.Read(chunk, 0, chunk.Length);
                    var receivedMessage = this.CreateReceivedMessage(chunk);

                    // A frame with a wrong CRC gets no reply, and the loop moves on to the next 8
                    // bytes.
                    if (this.IsCorrupt(receivedMessage))
                    {
                        Trace.TraceError("Corrupt modbus message received.");
                        continue;
                    }

                    if (this.IsSubscribed(receivedMessage.SlaveAddress) && this.IsReadFunction(receivedMessage.Function))
                    {
                        var device = this.GetModbusDevice(receivedMessage.SlaveAddress);
                        List<byte> response;
                        // A range that is too large, a null or unknown register, or a failed
                        // unboxing becomes an exception reply and does not end the loop.
                        try
                        {
                            var registers = this.GetModbusRegisters(device, receivedMessage.RegisterAddress, receivedMessage.NumberOfWords);
                            response = this.CreateResponseMessage(receivedMessage.SlaveAddress, receivedMessage.Function, registers);
                        }
                        catch (Exception ex)
                        {
                            Trace.TraceError("Modbus read request rejected: " + ex.Message);
                            // Exception code 2: illegal data address.
                            response = this.CreateExceptionMessage(receivedMessage.SlaveAddress, receivedMessage.Function, 0x02);
                        }
                        await this.SerialPortHandler.WriteAsync(response.ToArray(), cancellationToken);
                    }
                }
            }
        }

        private ReceivedMessage CreateReceivedMessage(byte[] chunk)
        {
            if (chunk.Length != chunkSize)
                throw new FormatException(string.Format("Unable to create received message: {0} bytes received, {1} bytes expected.", chunk.Length, chunkSize));

            // Fields arrive high byte first, so bytes 0x00 0x10 at chunk[2] and chunk[3] give
            // register address 16.
            return new ReceivedMessage
            {
                SlaveAddress = chunk[0],
                Function = chunk[1],
                RegisterAddress = ToLittleEndian(chunk[2], chunk[3]),
                NumberOfWords = ToLittleEndian(chunk[4], chunk[5]),
                CRC16 = ToLittleEndian(chunk[6], chunk[7])
            };
        }

        private bool IsCorrupt(ReceivedMessage message)
        {
            // The first six bytes are rebuilt in arrival order, so the CRC covers exactly the
            // received bytes. It is compared with chunk[6] read as the high byte.
            var computedCrc16 = Checksum.CalculateCrc16(message.ToBigEndianArray(false));
            return message.CRC16 != computedCrc16;
        }

        private bool IsSubscribed(byte slaveAddress)
        {
            return this.SubscribedModbusDevices.Any(x => x.SlaveAddress == slaveAddress);
        }

        private bool IsReadFunction(byte function)
        {
            return ((byte)ModbusFunction.Read) == function;
        }

        private IModbusDevice GetModbusDevice(byte slaveAddress)
        {
            return this.SubscribedModbusDevices.FirstOrDefault(x => x.SlaveAddress == slaveAddress);
        }

        private List<IModbusRegister> GetModbusRegisters(IModbusDevice device, ushort registerAddress, ushort numberOfWords)
        {
            var registers = new List<IModbusRegister>();

            // The reply's byte count is one byte, so at most 127 words fit. A request for 128
            // words would need 256 bytes and is rejected.
            if (numberOfWords * 2 > 255)
                throw new OverflowException("Too many modbus registers are asked.");

            int endAddress = registerAddress + numberOfWords;
            // The sum is taken in int, so it cannot wrap. For example, address 65530 with 10 words
            // gives 65540, which is above 65536 and rejected.
            if (endAddress > ushort.MaxValue + 1)
                throw new OverflowException("Modbus register range exceeds the address space.");

            int currentAddress = registerAddress;

            // The address advances by the register's width: one word for Int16 and two for Int32.
            // A null register fails both type tests and throws.
            while (currentAddress < endAddress)
            {
                var register = device.GetRegister((ushort)currentAddress);
                if (register is Int16ModbusRegister)
                {
                    currentAddress += 1;
                    registers.Add(register);
                }
                else if (register is Int32ModbusRegister)
                {
                    currentAddress += 2;
                    registers.Add(register);
                }
                else
                {
                    throw new NotImplementedException(string.Format("Unknown register type: {0}", register));
                }
            }
            return registers;
        }

        private List<byte> CreateResponseMessage(byte slaveAddress, byte function, List<IModbusRegister> registers)
        {
            var registerBytes = new List<byte>();

            foreach (var register in registers)
            {
                if (register is Int32ModbusRegister)
                {
                    registerBytes.AddRange(ToBigEndianArray((int)register.CurrentValue));
                }
                else if (register is Int16ModbusRegister)
                {
                    registerBytes.AddRange(ToBigEndianArray((short)register.CurrentValue));
                }
                else
                {
                    throw new NotImplementedException(string.Format("Unknown register type: {0}", register));
                }
            }

            // The encoded size is checked again, because each Int32 register adds four bytes and
            // the total must still fit in one byte.
            if (registerBytes.Count > 255)
                throw new OverflowException("Too many modbus registers are asked.");

            // For example, one Int16 register holding 300 gives data bytes 0x01 0x2C and a count
            // of 2, so the reply is seven bytes with the CRC.
            var response = new List<byte>() { slaveAddress, function, (byte)registerBytes.Count };
            response.AddRange(registerBytes);

            var crc16 = Checksum.CalculateCrc16(response.ToArray());
            // The CRC is computed over all preceding bytes and appended high byte first.
            response.AddRange(ToBigEndianArray(crc16));

            return response;
        }

        private List<byte> CreateExceptionMessage(byte slaveAddress, byte function, byte exceptionCode)
        {
            // Setting the high bit marks the reply as an exception: function 3 becomes 0x83.
            var response = new List<byte>() { slaveAddress, (byte)(function | 0x80), exceptionCode };
            var crc16 = Checksum.CalculateCrc16(response.ToArray());
            response.AddRange(ToBigEndianArray(crc16));
            return response;
        }

        private byte[] ToBigEndianArray(int value)
        {
            return new byte[4]
            {
                (byte)(value >> 24),
                (byte)(value >> 16),
                (byte)(value >> 8),
                (byte)value
            };
        }

        private byte[] ToBigEndianArray(short value)
        {
            // A negative value keeps its two's complement bits: -2 becomes 0xFF 0xFE.
            return new byte[2]
            {
                (byte)(value >> 8),
                (byte)value
            };
        }

        private byte[] ToBigEndianArray(ushort value)
        {
            return new byte[2]
            {
                (byte)(value >> 8),
                (byte)value
            };
        }

        private ushort ToLittleEndian(byte msb, byte lsb)
        {
            // The first byte becomes the high byte: 0x12 and 0x34 give 0x1234.
            return (ushort)((msb << 8) | lsb);
        }

        #endregion
    }
}
