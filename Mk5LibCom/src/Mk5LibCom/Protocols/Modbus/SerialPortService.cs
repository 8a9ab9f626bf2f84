using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Threading.Tasks;

namespace Mk5LibCom.Protocols.Modbus
{
    /// <summary>
    /// Finds COM ports through WMI and leaves out devices enumerated over Bluetooth.
    /// </summary>
    public class SerialPortService : ISerialPortService
    {
        #region Public Methods

        /// <summary>
        /// Checks if a serial port is connected.
        /// </summary>
        /// <param name="portName">Name of a serial port.</param>
        /// <returns>True if the serial port is connected, false otherwise.</returns>
        public bool IsPortAvailable(string portName)
        {
            return GetConnectedSerialPorts().Any(p => p == portName);
        }

        /// <summary>
        /// Gets all connected serial ports.
        /// </summary>
        /// <returns>Connected serial ports.</returns>
        public IEnumerable<string> GetConnectedSerialPorts()
        {
            // The query runs on a thread-pool thread, and the calling thread blocks on Result
            // until it completes.
            var nonBluetoothCOMs = Task.Run(() =>
            {
                using (ManagementObjectSearcher comPorts = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity WHERE Caption like '%(COM%'"))
                {
                    return comPorts
                            .Get()
                            .Cast<ManagementBaseObject>()
                            .Select(p => new
                            {
                                Caption = p["Caption"].ToString(),
                                PNPDeviceID = p["PNPDeviceID"].ToString()
                            })
                            .Where(p => !p.PNPDeviceID.Contains(@"BTHENUM"))
                            .ToList();
                }
            }).Result;

            // A port name counts as connected when some non-Bluetooth device caption contains it.
            // Because this is a substring match, "COM1" also matches "(COM10)".
            return SerialPort.GetPortNames()
                .Where(p => nonBluetoothCOMs.Any(com => com.Caption.Contains(p)))
                .Select(p => p);
        }

        #endregion
    }
}
