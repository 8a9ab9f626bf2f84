/*
 * Expansion module codes with explicit, non-consecutive values, so casting any other number gives
 * an unnamed value. Declaration order is not numeric: SPM (20) follows IO34 (22).
 */
namespace telvedor.Ixnera
{
    public enum eExpansions
    {
        IO2 = 11,
        IO2SSR = 12,
        IO2Plus = 13,
        IO34 = 22,
        SPM = 20,
        IO5 = 30,
        IODrive = 200,
        IOYaskawa  = 50,
        IONeos  = 51,
        IOMDND  = 52,
        IOMAM  = 53,
        IODIN  = 54,
        CANIO  = 100,
        CANDrain = 101,
        CANICS  = 102,
        IONeos2 = 55,
        FITBearing = 103,
        STCValve = 104,
        CANDevice = 105
    }
}
