using Mk5LibCom.Driver;
using Mk5LibCom.Protocols.CANBus;

namespace obritia.be.Mk5LibCom
{
    /// <summary>
    /// The interface of a CAN Port Handler.
    /// The port handler manages communication with a CAN Port.
    /// Other layers can subscribe to a CAN Port through this interface.
    /// </summary>
    public interface ICANPortHandler
    {
        bool IsConnected { get; }
        bool IsEnabled { get; }
        bool IsOpen { get; }
        long PortID { get; }
        /// <summary>
        /// The driver this port sends through.
        /// </summary>
        ICanDriver Driver { get; }
        void OpenPort();
        void ClosePort();
        /// <summary>
        /// Same signature as ICanDriver.SendMessage, so messages can be handed straight to Driver.
        /// </summary>
        bool SendMessage(object message, bool noAnswer);
        ICANPortSettings CanPortSettings { get; set; }
    }
}
