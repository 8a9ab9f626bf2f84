/*
 * Output-type codes with the same numbers as Listings.AnalogOutputType, except 46, which has no
 * member here.
 */
namespace telvedor
{
    public enum AnalogOutputTypes
    {
        Pressure_mBar = 0,
        Speed = 8,
        Percentage_0_01 = 27,
        Current_0_0001 = 28,
        Current_0_001 = 42,
        Current = 43,
        Voltage = 44,
        Percentage_0_01_Voltage = 45,
    }
}
