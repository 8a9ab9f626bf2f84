
/*
 * Groups the numeric codes of the controller listings: nested static classes of long constants for
 * machine and regulation types, a converter-type lookup keyed by listing version, and enums whose
 * values are the raw codes stored in datasets. Listings itself declares no fields and only serves
 * to hold these nested types. Several of its enums use the same numbers as the top-level
 * AnalogInputTypes and AnalogOutputTypes enums under other names, so an integer cast converts
 * between them.
 */
namespace telvedor.Common.Constants
{
    public struct Listings
    {
        public static class ConverterType 
        {
            /// <summary>
            /// Versions below 41 give 103 and the rest give 105, so 40 returns NeosDrivectorV0ToV40
            /// and 41 returns NeosDrivectorV41Plus. A negative version also takes the first branch.
            /// </summary>
            public static int GetNeosDrivectorValue(int listingVersion)
            {
                if (listingVersion < 41)
                    return NeosDrivectorV0ToV40;

                return NeosDrivectorV41Plus;
            }

            // Converter_type 103
            public const int NeosDrivectorV0ToV40 = 103;

            // Converter_type 105
            public const int NeosDrivectorV41Plus = 105;
        }

        #region Machine types
        /// <summary>
        /// Machine-type codes run from 0 to 58 without gaps and then jump to 60, so no constant has
        /// the value 59.
        /// </summary>
        public static class MachineType
        {
            /// <summary>
            /// Standard is 0, so a machine-type value that was never set reads as Standard.
            /// </summary>
            public const long Standard = 0;
            public const long PET = 1;
            public const long WIS = 2;
            public const long ZH = 3;
            public const long ZB = 4;
            public const long CD = 5;
            public const long FD_VSD_Single_LAT = 6;
            public const long FD_VSD_Multi_LAT = 7;
            public const long Mono_and_Multi_SF = 8;
            public const long FD_FS_Single_LAT = 9;
            public const long BD_Purge = 10;
            public const long CD_plus_Exhaust = 11;
            public const long ES002 = 12;
            public const long IMD = 13;
            public const long FD_FS_Multi_LAT = 14;
            public const long SF_MUC = 15;
            public const long FD_VSD_Tropical = 16;
            public const long XD_Zero_Purge = 17;
            public const long XD_Split_Flow_Cool_plus_Purge_Cool = 18;
            public const long X3D = 19;
            public const long XD_Zero_Purge_SG_Combi = 20;
            public const long XD_Purge_SG_Combi = 21;
            public const long CNG = 22;
            public const long MD_Standalone_FS = 23;
            public const long MD_Standalone_VSD = 24;
            public const long AD = 25;
            public const long BD_Zero_Purge = 26;
            public const long Vacuum_Pump = 27;
            public const long ER_Control_unit_VSD = 28;
            public const long ER_Control_unit_FS = 29;
            public const long ND_Standalone_FS = 30;
            public const long ND_Standalone_VSD = 31;
            public const long XD_Purge = 32;
            public const long XD_Zero_Purge_SIngle_Inlet = 33;
            public const long XD_Zero_Purge_Dual_Inlet = 34;
            public const long Gas_Screw = 35;
            public const long ZH360plus = 36;
            public const long IO_Box = 37;
            public const long ES_PAM = 38;
            public const long Single = 39;
            public const long Dual = 40;
            public const long LELF = 41;
            public const long LeadAir = 42;
            public const long VSD_Dual_Drive = 43;
            public const long Vacuum = 44;
            public const long Fast_Evacuation_Vessel = 45;
            public const long Vacuum_Multi = 46;
            public const long CI = 47;
            public const long Vacuum_Diffusion_Pump = 48;
            public const long ZM_FS = 49;
            public const long ZM_VSD = 50;
            public const long FS_Single_Circuit = 51;
            public const long FS_Multi_Circuits = 52;
            public const long F_Pan_Asia = 53;
            public const long VSD_Cryo = 54;
            public const long ZBIG = 55;
            public const long Dry = 56;
            public const long Adiabatic = 57;
            public const long XDG = 58;
            public const long NGM_Large = 60;
        }
        #endregion

        #region Regulation types
        /// <summary>
        /// Regulation-type codes fall into groups with gaps between them: 0 to 4, 11 to 13, 21 to
        /// 23, then 64 to 96 without gaps.
        /// </summary>
        public static class RegulationType
        {
            public const long None = 0;
            public const long Fixed_Speed_Multi_SF_no_MCC = 1;
            public const long Constant_Load = 2;
            public const long Digital_Link = 3;
            public const long Start_Stop = 4;
            public const long VSD = 11;
            public const long VSD_Throttle = 12;
            public const long CIBT = 13;
            public const long Standalone_Dryer = 21;
            public const long Chiller = 22;
            public const long Cooler = 23;
            public const long Modbus = 64;
            public const long Profibus = 65;
            public const long CRC = 66;
            public const long Mk4_in_Mk3 = 67;
            public const long Mk3_in_Mk4 = 68;
            public const long Multi_SF_with_MCC = 69;
            public const long ES8 = 70;
            public const long ES_Millennium = 71;
            public const long ES6 = 72;
            public const long dMED = 73;
            public const long mVAC = 74;
            public const long Pump = 75;                        
            public const long NGM = 76;
            public const long Gateway = 77;
            public const long ER_Kit = 78;
            public const long NGP = 79;
            public const long IBAU = 80;
            public const long ES_MED = 81;
            public const long Digital_Input_Compressor = 82;
            public const long Remote_Sensor = 83;
            public const long OGP = 84;
            public const long DIN_Box = 85;
            public const long ES16 = 86;
            public const long Temperature_Controlled = 87;
            public const long FS_no_IV_BOV = 88;
            public const long FS_IV_no_BOV = 89;
            public const long FS_no_IV_no_BOV = 90;
            public const long VSD_no_BOV = 91;
            public const long FS_IV_BOV_DGV = 92;
            public const long NGPplus = 93;
            public const long OGPplus = 94;
            public const long NGMplus = 95;
            public const long FS_IV_BOV = 96;
        }
        #endregion

        #region Enums

        public enum AboveBelowLevel
        {
            AboveLevel = 0,
            BelowLevel = 1
        }

        /// <summary>
        /// The members up to Concentration_001ppm take implicit values, so Temperature_01C is 1,
        /// Flow_ls is 6 and Concentration_001ppm is 13. Inserting or reordering a member among them
        /// would change those codes. Code 14 has no member because PercentageOSCI is set to 15
        /// explicitly.
        /// </summary>
        public enum AnalogInputType
        {
            /// <summary>
            /// The trailing comments give each code's unit or scale, so the chosen code decides how
            /// a raw number is read.
            /// </summary>
            Pressure_mBar = 0,                   // mBar/bar
            Temperature_01C,                     // 0,1°C or 1°C
            Vibration_001µm,                     // 0,01µm or 0,1µm
            Level_01mm,                          // 0,1mm or 0,1mm
            Conductivity_µScm,                   // Conductivity 1µS
            SPM_dB,                              // SPM scale 1dB
            Flow_ls,                             // Flow volume l/s or factor 1:10 for l/min or m³/h
            Current_01A,                         // Electricity 0,1A
            Speed_rpm,                           // Speed factor 1:1 rpm
            Pressure_cBar,                       // Pressure CBAR
            Percentage,                          // Percentage
            HighSpeed_10rpm,                     // Highspeed factor 1:10 rpm
            Concentration_ppm,                   // Concentration
            Concentration_001ppm,                // Concentration
            /// <summary>
            /// From here on every code is explicit, and codes 37 to 40 have no member.
            /// </summary>
            PercentageOSCI = 15,                 // %OSCI
            TemperatureDifference_01C = 16,      // Temperature difference
            Ratio_0001 = 17,                     // Ratio
            Volume_l = 18,                       // Volume
            Power_100W = 19,                     // Power
            /// <summary>
            /// Codes 19 and 20 are both power at different scales; AnalogInputTypes.Power and
            /// CPower both map to 20.
            /// </summary>
            Power_kW = 20,                       // Power 
            Energy_J = 21,                       // Energy 
            AccumulatedVolume_m3 = 22,           // Result parameter for accumulated volume
            SpecificEnergy_Jl = 23,              // Result parameter for specific energy
            Cost = 24,                           // Result parameter for cost
            DpDt_Pas = 25,                       // Result parameter for DpDt (optimized DpDt)
            Utilization = 26,                    // Result Parameter for utilization
            Percentage_001 = 27,                 // Percentage 0,01%
            Current_µA = 28,                     // Current 2dp in µA
            HighVibration_01Micron = 29,         // Vibration 0.1 µm   
            LowFlow_lm = 30,                     // Flow l/min, no factor
            Level_001mm = 31,                    // Level 0.01 mm
            Pressure_Pa = 32,                    // Pressure Pascal resolucion
            NoUnit = 33,                         // NoUnit
            /// <summary>
            /// Flow appears at several scales: 6 in l/s, 30 in l/min and 34 in 0.1 m³/h.
            /// AnalogInputTypes adds 50 and 52 at further scales that have no member here.
            /// </summary>
            Flow_01m3h = 34,                     // flow 0.1 m³/h
            Pressure_dBar = 35,                  // pressure decibar
            DpDt_mBars = 36,                     // DpDt (optimized DpDt mbar/s)
            Percentage_01 = 41,                  // Percentage with factor 10
            /// <summary>
            /// Current comes in four scales, 7 for 0.1 A, 28 for µA, 42 for mA and 43 for A, so
            /// picking the code picks the scale.
            /// </summary>
            Current_mA = 42,                     // Current in mA
            Current_A = 43,                      // Current in A
            Voltage_mV = 44,                     // Voltage mV
            VoltagePercentage_001 = 45,          // Voltage %
            StepperOutPercentage_001 = 46,       // Stepper percentage factor 0.01
            RTCTime = 47,                        // RTC time [YY;MM;DD;hh;mm;ss]
            EnergyCost_eurkWh = 48,              // Energy cost in €/kWh
            /// <summary>
            /// The highest code here is 49, while AnalogInputTypes also uses 50, 52, 100 and 101.
            /// </summary>
            Velocity_mms = 49,                   // Yaskawa velocity in mm/s
        }

        /// <summary>
        /// Each output code reuses the number of the matching input code, for example 8 for rpm, 28
        /// for µA and 43 for amperes, so one number names the same unit in both enums.
        /// </summary>
        public enum AnalogOutputType
        {
            Pressure_mBar = 0,                  // mBar/bar
            Speed_rpm = 8,                      // Speed factor 1:1 rpm
            Percentage_001 = 27,                // Percentage 0,01%
            Current_µA = 28,                    // Current 1µA
            Current_mA = 42,                    // Current in mA
            Current_A = 43,                     // Current in A
            Voltage_mV = 44,                    // Voltage mV
            Voltage_001Percentage = 45,         // Voltage %
            StepperOut_001Percentage = 46,      // Stepper OUT %
        }

        public enum CalculationType
        {
            Subtract = 0,
            Add = 1,
            Divide = 2,
            Average = 3
        }

        public enum ControlType
        {
            Protection = 0,
            Service = 1
        }

        /// <summary>
        /// Each value equals the count it names, from 0 to 3.
        /// </summary>
        public enum DisplayPrecision
        {
            None = 0,
            One = 1,
            Two = 2,
            Three = 3
        }

        public enum InvertOutput
        {
            No = 0,
            Yes = 1
        }

        public enum PrePermissive
        {
            No = 0,
            Yes = 1
        }

        public enum PressureMeasurement
        {
            Relative = 0,
            Absolute = 1
        }

        public enum Status
        {
            NotActive = 0,
            Active = 1,
            DoesNotExist = 2
        }


        /// <summary>
        /// The encoding is the reverse of Status: 0 is NotActive in Status but Active here, so a
        /// raw value must be read with the enum that matches its source. Only Status has a code for
        /// DoesNotExist.
        /// </summary>
        public enum StatusV100
        {
            Active = 0,
            NotActive = 1
        }


        /// <summary>
        /// Commands start at 1, so 0 has no member and a default SystemCommand value is unnamed.
        /// </summary>
        public enum SystemCommand
        {
            Reset = 1,
            Operative = 2,
            Inoperative = 3,
            NormalTestSequence = 4,
            SpecialTestSequence = 5,
            StopTestSequence = 6,
            PreOperative = 7,
            QuitPreOperative = 8,
            OutputTest = 9,
        }

        public enum TriggerCondition
        {
            Open = 0,
            Closed = 1
        }

        #endregion

    }
}
