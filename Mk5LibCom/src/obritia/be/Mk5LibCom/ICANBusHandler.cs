using Mk5LibCom.Driver;
using Mk5LibCom.Protocols.CAN.CANDevices;
using System.Collections.Generic;

namespace obritia.be.Mk5LibCom
{
    /// <summary>
    /// The interface of a CAN Bus Handler.
    /// The CAN Bus Handler manages communication with CANDevices via a CANPortHandler.
    /// </summary>
    public interface ICANBusHandler
    {
        ICANPortHandler CanPortHandler { get; }
        /// <summary>
        /// These are the devices that StartCommunication sends data to and receives data from.
        /// </summary>
        List<ICANBusDevice> SubscribedCANDevices { get; }
        void Subscribe(ICANBusDevice device);
        /// <summary>
        /// A device can be removed either by its slave address or by instance.
        /// </summary>
        void Unsubscribe(byte slaveAddress);
        void Unsubscribe(ICANBusDevice device);
        
        /// <summary>
        /// This method starts the communication between the controller and device(s) over CAN Bus.
        /// This action receives and sends data to the subscribed devices.
        /// The communication must be closed at some point to exit the actions and dispose the resources.
        /// </summary>
        void StartCommunication();

        /// <summary>
        /// This method stops the communication between the controller and device(s) over CAN Bus.
        /// This action stops receiving and sending data to the subscribed devices.,
        /// Stopping the communication must only be done if the user no longer wishes to receive or send data.
        /// </summary>
        void StopCommunication();
        /// <summary>
        /// Writes a PDO over the bus. noAnswer has the same meaning as in SendMessage on the port
        /// handler and driver.
        /// </summary>
        bool WritePDO(byte[] data, bool noAnswer);
    }
}
