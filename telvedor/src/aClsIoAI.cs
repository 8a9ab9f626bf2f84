/*
 * Serves as the base for analog input channels: it reports IsAnalog as true and maps an input type
 * byte to a new base function object. Both CreateBF overloads cast the byte to AnalogInputTypes
 * and switch over the same twenty-six types. They differ only in whether each function is built
 * from a ClsTexts collection or from an aClsResMem and a ClsFreeCSI list. The transmitter,
 * Pressure+ and PT inputs use this table as is, while ClsIoCANIn overrides both overloads and
 * replaces it.
 */
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using System.Collections.Generic;
using Base_Functions = telvedor;

namespace telvedor
{
    /// <summary>
    /// The two CreateBF methods are virtual, so a channel kind can narrow or replace the mapping,
    /// as ClsIoCANIn does.
    /// </summary>
    public abstract class aClsIoAI : aClsIo
    {
        /// <summary>
        /// Sealed here for every subclass, so any channel built on this base, including the PT
        /// inputs, counts as analog.
        /// </summary>
        public override bool IsAnalog { get { return true; } }

        public aClsIoAI(aClsMk5Source _Mk5Src)
            : base(_Mk5Src)
        { }
        /// <summary>
        /// Returns a fresh function on each call without caching or changing this channel, so
        /// repeated calls with the same byte give distinct objects.
        /// </summary>
        internal virtual aClsBFAI CreateBF(aClsMk5Source mk5Src, byte InputType, ClsTexts<ClsText> texts)
        {
            // A byte cast to the enum never fails, so an undefined value still enters the switch
            // and ends at default.
            switch((AnalogInputTypes)InputType)
            {
                case AnalogInputTypes.Concentration:
                    // Base_Functions is an alias declared at the top for the telvedor namespace
                    // itself, so each qualified name here is a telvedor class.
                    return new Base_Functions.ClsBFConcentration_ppm(mk5Src, texts);
                case AnalogInputTypes.Concentration_0_001:
                    return new Base_Functions.ClsBFConcentration_001ppm(mk5Src, texts);
                case AnalogInputTypes.Conductivity:
                    return new Base_Functions.ClsBFConductivity(mk5Src, texts);
                case AnalogInputTypes.Current:
                    return new Base_Functions.ClsBFCurrent(mk5Src, texts);
                case AnalogInputTypes.Current_A:
                    return new Base_Functions.ClsBFCurrent_A(mk5Src, texts);
                case AnalogInputTypes.Flow_0_1_m3h:
                    return new Base_Functions.ClsBFFlow_m3h(mk5Src, texts);
                case AnalogInputTypes.Flow_0_0001_m3h:
                    return new Base_Functions.ClsBFFlow_0_0001m3h(mk5Src, texts);
                // Enum names carry units while class names do not match them one to one:
                // Flow_l_min builds ClsBFHighFlow, Flow_0_1_l_min builds ClsBFFlow_0_1lmin, and
                // Flow_l_sec builds ClsBFFlow.
                case AnalogInputTypes.Flow_l_min:
                    return new Base_Functions.ClsBFHighFlow(mk5Src, texts);
                case AnalogInputTypes.Flow_0_1_l_min:
                    return new Base_Functions.ClsBFFlow_0_1lmin(mk5Src, texts);
                case AnalogInputTypes.Flow_l_sec:
                    return new Base_Functions.ClsBFFlow(mk5Src, texts);
                case AnalogInputTypes.HighSpeed:
                    return new Base_Functions.ClsBFHighSpeed(mk5Src, texts);
                case AnalogInputTypes.HighVibration:
                    return new Base_Functions.ClsBFHighVibration(mk5Src, texts);
                case AnalogInputTypes.Level:
                    return new Base_Functions.ClsBFLevel(mk5Src, texts);
                case AnalogInputTypes.NoUnit:
                    return new Base_Functions.ClsBFNoUnit(mk5Src, texts);
                case AnalogInputTypes.Percentage:
                    return new Base_Functions.ClsBFPercentage(mk5Src, texts);
                case AnalogInputTypes.Percentage_0_01:
                    return new Base_Functions.ClsBFPercentage_0_01(mk5Src, texts);
                case AnalogInputTypes.Percentage_OSCI:
                    return new Base_Functions.ClsBFPercentageOSCI(mk5Src, texts);
                case AnalogInputTypes.Power:
                    return new Base_Functions.ClsBFPower(mk5Src, texts);
                case AnalogInputTypes.Pressure_cBar:
                    return new Base_Functions.ClsBFPress_cBar(mk5Src, texts);
                case AnalogInputTypes.Pressure_dBar:
                    return new Base_Functions.ClsBFPress_dBar(mk5Src, texts);
                case AnalogInputTypes.Pressure_mBar:
                    return new Base_Functions.ClsBFPress_mBar(mk5Src, texts);
                case AnalogInputTypes.Pressure_Pa:
                    return new Base_Functions.ClsBFPress_Pascal(mk5Src, texts);
                case AnalogInputTypes.Speed:
                    return new Base_Functions.ClsBFSpeed(mk5Src, texts);
                case AnalogInputTypes.Temperature:
                    return new Base_Functions.ClsBFTemperature(mk5Src, texts);
                case AnalogInputTypes.Velocity:
                    return new Base_Functions.ClsBFVelocity(mk5Src, texts);
                case AnalogInputTypes.Vibration:
                    return new Base_Functions.ClsBFVibration(mk5Src, texts);
                // Catches every value not listed, including Percentage_0_1, which only the CAN
                // overrides handle. Example: a byte no member uses, say 255, yields "BaseFunction
                // has wrong InputType!", a line break, then "Input Type = 255".
                default:
                    throw new Core5Exception("BaseFunction has wrong InputType!\nInput Type = " + InputType);
            }
        }
        /// <summary>
        /// Mirrors the texts overload case for case. Adding a type means adding it to both switches
        /// so the two construction paths agree.
        /// </summary>
        internal virtual aClsBFAI CreateBF(aClsMk5Source mk5Src, byte InputType, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
        {
            // The same cast rule applies: a value outside the enum reaches default rather than
            // failing here.
            switch((AnalogInputTypes)InputType)
            {
                case AnalogInputTypes.Concentration:
                    return new Base_Functions.ClsBFConcentration_ppm(mk5Src, resMem, freeCSIs);
                case AnalogInputTypes.Concentration_0_001:
                    return new Base_Functions.ClsBFConcentration_001ppm(mk5Src, resMem, freeCSIs);
                case AnalogInputTypes.Conductivity:
                    return new Base_Functions.ClsBFConductivity(mk5Src, resMem, freeCSIs);
                case AnalogInputTypes.Current:
                    return new Base_Functions.ClsBFCurrent(mk5Src, resMem, freeCSIs);
                case AnalogInputTypes.Current_A:
                    return new Base_Functions.ClsBFCurrent_A(mk5Src, resMem, freeCSIs);
                case AnalogInputTypes.Flow_0_1_m3h:
                    return new Base_Functions.ClsBFFlow_m3h(mk5Src, resMem, freeCSIs);
                case AnalogInputTypes.Flow_0_0001_m3h:
                    return new Base_Functions.ClsBFFlow_0_0001m3h(mk5Src, resMem, freeCSIs);
                case AnalogInputTypes.Flow_l_min:
                    return new Base_Functions.ClsBFHighFlow(mk5Src, resMem, freeCSIs);
                case AnalogInputTypes.Flow_0_1_l_min:
                    return new Base_Functions.ClsBFFlow_0_1lmin(mk5Src, resMem, freeCSIs);
                case AnalogInputTypes.Flow_l_sec:
                    return new Base_Functions.ClsBFFlow(mk5Src, resMem, freeCSIs);
                case AnalogInputTypes.HighSpeed:
                    return new Base_Functions.ClsBFHighSpeed(mk5Src, resMem, freeCSIs);
                case AnalogInputTypes.HighVibration:
                    return new Base_Functions.ClsBFHighVibration(mk5Src, resMem, freeCSIs);
                case AnalogInputTypes.Level:
                    return new Base_Functions.ClsBFLevel(mk5Src, resMem, freeCSIs);
                case AnalogInputTypes.NoUnit:
                    return new Base_Functions.ClsBFNoUnit(mk5Src, resMem, freeCSIs);
                case AnalogInputTypes.Percentage:
                    return new Base_Functions.ClsBFPercentage(mk5Src, resMem, freeCSIs);
                case AnalogInputTypes.Percentage_0_01:
                    return new Base_Functions.ClsBFPercentage_0_01(mk5Src, resMem, freeCSIs);
                case AnalogInputTypes.Percentage_OSCI:
                    return new Base_Functions.ClsBFPercentageOSCI(mk5Src, resMem, freeCSIs);
                case AnalogInputTypes.Power:
                    return new Base_Functions.ClsBFPower(mk5Src, resMem, freeCSIs);
                case AnalogInputTypes.Pressure_cBar:
                    return new Base_Functions.ClsBFPress_cBar(mk5Src, resMem, freeCSIs);
                case AnalogInputTypes.Pressure_dBar:
                    return new Base_Functions.ClsBFPress_dBar(mk5Src, resMem, freeCSIs);
                case AnalogInputTypes.Pressure_mBar:
                    return new Base_Functions.ClsBFPress_mBar(mk5Src, resMem, freeCSIs);
                case AnalogInputTypes.Pressure_Pa:
                    return new Base_Functions.ClsBFPress_Pascal(mk5Src, resMem, freeCSIs);
                case AnalogInputTypes.Speed:
                    return new Base_Functions.ClsBFSpeed(mk5Src, resMem, freeCSIs);
                case AnalogInputTypes.Temperature:
                    return new Base_Functions.ClsBFTemperature(mk5Src, resMem, freeCSIs);
                case AnalogInputTypes.Velocity:
                    return new Base_Functions.ClsBFVelocity(mk5Src, resMem, freeCSIs);
                case AnalogInputTypes.Vibration:
                    return new Base_Functions.ClsBFVibration(mk5Src, resMem, freeCSIs);
                default:
                    throw new Core5Exception("BaseFunction has wrong InputType!\nInput Type = " + InputType);
            }
        }
    }
}
