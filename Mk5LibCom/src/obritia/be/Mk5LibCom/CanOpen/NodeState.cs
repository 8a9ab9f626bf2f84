/*
 * CANopen node states; Connecting and Preparing share 0x02, so a value of 2 matches both names.
 */
namespace obritia.be.Mk5LibCom.CanOpen
{
    public enum NodeState
    {
        Initialisation = 0x00,
        Disconnected = 0x01,
        Connecting =0x02,
        Preparing =0x02,
        Stopped =0x04,
        Operational = 0x05,
        Pre_operational = 0x7F,
        Unknown_state = 0x0F

    }
}
