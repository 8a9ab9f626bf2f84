/*
 * Names the SDO indexes of the 0x2000 range as Int32 constants, plus two upper limits used
 * alongside them. Everything is const, so callers read values through the type, as
 * SDO2000.AnalogInput, and a value is compiled into each caller. Every index here lies between
 * 0x2000 and 0x2994, and no two share a value.
 */
using System;

namespace telvedor.Common.Constants
{
    public struct SDO2000
    {
        /// <summary>
        /// These two are counts, not indexes, so they must not be compared with or added to the
        /// index constants below.
        /// </summary>
        public const Int32 MaximumNumberOfModuleDefinitions = 15;
        public const Int32 MaximumNumberOfCalculatedAnalogInputs = 20;
        /// <summary>
        /// The list mostly climbs in numeric order, but code that searches it must not assume a
        /// sort, as FITChannelProtection (0x2970) and the two entries at the end break the order.
        /// </summary>
        public const Int32 IPSettings = 0x2000;
        public const Int32 ModuleDefinition = 0x2001;
        public const Int32 AnalogInput = 0x2010;
        public const Int32 CalculatedAnalogInput = 0x2090;
        public const Int32 DigitalInput = 0x20B0;
        public const Int32 DigitalOutput = 0x2100;
        public const Int32 AnalogOutput = 0x2150;
        /// <summary>
        /// Same name pattern as AnalogProtections in SDO3000, but a different range: 0x2170 here,
        /// 0x300A there, so always qualify by struct.
        /// </summary>
        public const Int32 AnalogProtectionService = 0x2170;
        public const Int32 DigitalProtectionService = 0x2270;
        public const Int32 AnalogPermissiveStart = 0x22C0;
        public const Int32 DigitalPermissiveStart = 0x22E0;
        public const Int32 MotorRotationDirectionProtection = 0x2300;
        public const Int32 FuzzyController = 0x2400;
        public const Int32 ManualProductionOutputTest = 0x2435;
        public const Int32 FITChannel = 0x2544;
        public const Int32 FITChannelProtection = 0x2970;
        public const Int32 FITSettingsForDownloadOverCan32Bits = 0x2554;
        public const Int32 SPMSettings = 0x2559;
        public const Int32 SPMInput = 0x2560;
        public const Int32 IO2PlusSettings = 0x25F1;
        public const Int32 MachineDefinition = 0x2601;
        public const Int32 ServicePlan = 0x2602;
        public const Int32 TestSettings = 0x2605;
        public const Int32 Counters = 0x2607;
        public const Int32 AnalogInputUnits = 0x260B;
        public const Int32 GUID = 0x2614;
        public const Int32 MultiPurpose = 0x2616;
        public const Int32 PowerMeter = 0x265A;
        public const Int32 ConverterSetupForFixedSpeed = 0x265C;
        public const Int32 VacuumAdpSetpointCalculationConstants = 0x2664;
        public const Int32 SerialPortSetup = 0x2680;
        public const Int32 ConverterSetup = 0x2681;
        public const Int32 SetpointControl = 0x2689;
        public const Int32 AddressBook = 0x26A6;
        public const Int32 MaximumRpmDeratingWeakGrid = 0x26A7;
        public const Int32 ESGeneralSettings = 0x2720;
        public const Int32 ESGeneralDryerSettings = 0x2730;
        public const Int32 TurboValveParameters = 0x2778;
        public const Int32 ZHMotorInverterStartAssist = 0x277B;
        public const Int32 StepperMotorIO5Parameters = 0x27c0;
        /// <summary>
        /// STCValve (0x27EB) and STCValveSettings (0x2958) are separate indexes; picking the wrong
        /// one reads a different object.
        /// </summary>
        public const Int32 STCValve = 0x27EB;
        public const Int32 HiddenLicensesAndOthers = 0x27F4;
        public const Int32 LowEvaporatingPressureCircuit1 = 0x2800;
        public const Int32 FlxLicense = 0x289A;
        public const Int32 ConverterSettingsForDownloadOverCAN = 0x2900;
        public const Int32 CANModuleIOInfo = 0x2930;
        public const Int32 CANModule = 0x2931;
        public const Int32 CANDeviceSettings = 0x2968;
        public const Int32 DrainModule = 0x294A;
        public const Int32 ICSModule = 0x2950;
        /// <summary>
        /// Declared last, yet 0x2542 sits just below FITChannel (0x2544), so ascending order is
        /// broken here.
        /// </summary>
        public const Int32 FITModuleSettings = 0x2542;

        public const Int32 STCValveSettings = 0x2958;

        /// <summary>
        /// Like FITModuleSettings, these come after higher indexes such as FITChannelProtection
        /// (0x2970), out of numeric order.
        /// </summary>
        public const Int32 SdoVersions = 0x2990;
        public const Int32 HardwareModuleTypes = 0x2994;


    }
}
