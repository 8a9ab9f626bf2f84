/*
 * Sensor-type codes for analog and CAN inputs. Most of them equal the codes in
 * Listings.AnalogInputType, and CANModuleHelper casts a dataset's "Input Type" value straight to
 * this enum.
 */
namespace telvedor
{
    public enum AnalogInputTypes
    {
        Pressure_mBar = 0,
        Temperature = 1,
        Vibration = 2,
        Level = 3,
        Conductivity = 4,
        /// <summary>
        /// Code 6 equals Listings.AnalogInputType.Flow_ls, while code 5 has no member here, so a
        /// cast of 5 gives an unnamed value.
        /// </summary>
        Flow_l_sec = 6,
        Current = 7,
        Speed = 8,
        Pressure_cBar = 9,
        Percentage = 10,
        HighSpeed = 11,
        Concentration = 12,
        Concentration_0_001 = 13,
        Percentage_OSCI = 15,
        Temperature_Difference = 16,
        Ratio = 17,
        Power = 20,
        Percentage_0_01 = 27,
        HighVibration = 29,
        Flow_l_min = 30,
        Flow_0_1_l_min = 52,
        Pressure_Pa = 32,
        NoUnit = 33,
        Flow_0_1_m3h = 34,
        Pressure_dBar = 35,
        Percentage_0_1 = 41,
        Current_A = 43,
        StepperOut = 46,
        Velocity = 49,
        Flow_0_0001_m3h = 50,
        // Same codes as Listings.AnalogInputType under the names the calculated inputs and the
        // stepper motor use.
        Current_0_1_A = 7,
        RatioC = 17,
        CPower = 20,
        CNoUnit = 33,
        PercentOut = 46,
        /// <summary>
        /// Codes 100 and 101 lie outside Listings.AnalogInputType; CANModuleHelper assigns them
        /// itself to CANDrain digital inputs and STC valves.
        /// </summary>
        DigitalInput = 100,
        STCValve = 101,
    }
}
