/*
 * Wraps a CAN driver for one configured port. Before opening at the configured bitrate index, it
 * checks that the driver reports the port ID and that communication is enabled. Sends and close go
 * straight to the driver, and settings can only be replaced while the port is closed.
 */
using Ixxat.Vci4;
using System;
using System.Diagnostics;
using System.Linq;
using Mk5LibCom.Driver;
using Mk5LibCom.Protocols.CANBus;

namespace obritia.be.Mk5LibCom
{
    public class CANPortHandler : ICANPortHandler
    {
        private ICANPortSettings canPortSettings;

        public bool IsConnected 
        { 
            // Queries the driver on every read, so it reflects the port list at that moment.
            get => Driver.GetPortIDs().Any(id => id == canPortSettings.PortID); 
        }

        public ICANPortSettings CanPortSettings
        {
            get => canPortSettings;
            set
            {
                if (IsOpen)
                    throw new InvalidOperationException("The CAN port is opened. Setting properties are not allowed.");

                canPortSettings = value;
            }
        }

        public bool IsEnabled => canPortSettings.EnableCommunication;

        /// <summary>
        /// Reads as false when no driver is set.
        /// </summary>
        public bool IsOpen => Driver?.IsOpen ?? false;

        public long PortID => canPortSettings.PortID;

        public ICanDriver Driver { get; private set; }

        public CANPortHandler(ICANPortSettings canPortSettings, ICanDriver driver)
        {
            Driver = driver;
            this.canPortSettings = canPortSettings;
        }

        public bool SendMessage(object message, bool noAnswer)
        {
            return Driver.SendMessage(message, noAnswer);
        }

        public void OpenPort()
        {
            // On either failed check the port stays closed and only a trace line is written; no
            // exception reaches the caller.
            if (!IsConnected)
            {
                Trace.WriteLine("The CAN port is not connected.");
                return;
            }
            if (!IsEnabled)
            {
                Trace.WriteLine("The CAN port is disabled.");
                return;
            }

            Driver.Open(PortID, canPortSettings.BitrateIndex);
        }

        public void ClosePort()
        {
            Driver.Close();
        }
    }
}
