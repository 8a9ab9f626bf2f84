/*
 * Same values as the CanOpen NodeState but with PascalCase names; Connecting and Preparing both
 * equal 0x02.
 */
namespace obritia.be.Mk5LibCom
{
    public enum NodeState
    {
        Initialisation = 0x00,
        Disconnected = 0x01,
        Connecting = 0x02,
        Preparing = 0x02,
        Stopped = 0x04,
        Operational = 0x05,
        PreOperational = 0x7F,
        UnknownState = 0x0F
    }
}
