/*
 * Names the SDO indexes of the 0x3000 range as Int32 constants, from Commands (0x3000) up to
 * System (0x3400). Several names repeat ones in SDO2000, such as Counters (0x3007 here, 0x2607
 * there) and ServicePlan, so a bare name is ambiguous without its struct.
 */
using System;

namespace telvedor.Common.Constants
{
    public struct SDO3000
    {
        public const Int32 Commands = 0x3000;
        public const Int32 MachineStatus = 0x3001;
        public const Int32 AnalogInputs = 0x3002;
        public const Int32 DigitalInputs = 0x3003;
        public const Int32 CalculatedAnalogInputs = 0x3004;
        public const Int32 DigitalOutputs = 0x3005;
        public const Int32 AnalogOutputs = 0x3006;
        public const Int32 Counters = 0x3007;
        public const Int32 SlavesSerialNumbers = 0x3008;
        /// <summary>
        /// Not SDO2000.ServicePlan (0x2602); the two structs hold different indexes under this
        /// name.
        /// </summary>
        public const Int32 ServicePlan = 0x3009;
        public const Int32 AnalogProtections = 0x300A;
        public const Int32 DigitalProtections = 0x300B;
        public const Int32 AnalogPermissives = 0x300C;
        public const Int32 DigitalPermissives = 0x300D;
        /// <summary>
        /// The second range sits exactly 0x100 higher (0x310E), so both must be checked to cover
        /// all special alarms.
        /// </summary>
        public const Int32 SpecialAlarmsFirstRange = 0x300E;
        public const Int32 ESCounters = 0x300F;
        public const Int32 RegulationBand = 0x3010;
        public const Int32 ESRegulationBand = 0x3011;
        public const Int32 VSDSetpoint = 0x3012;
        public const Int32 FDCalculatedValues = 0x3013;
        public const Int32 InternalData = 0x3014;
        public const Int32 SPMValues = 0x3015;
        public const Int32 SPMCalculatedValues = 0x3016;
        public const Int32 InternalTestValues = 0x3018;
        public const Int32 StepperOutputs = 0x3019;
        public const Int32 SPMInitialValues = 0x301A;
        public const Int32 MotorSetup = 0x3020;
        /// <summary>
        /// The five motor value blocks are consecutive, 0x3021 to 0x3025, one index apart.
        /// </summary>
        public const Int32 MotorValues1st = 0x3021;
        public const Int32 MotorValues2nd = 0x3022;
        public const Int32 MotorValues3th = 0x3023;
        public const Int32 MotorValues4th = 0x3024;
        public const Int32 MotorValues5th = 0x3025;
        public const Int32 RS485Failures = 0x3026;
        public const Int32 ActuatorStatus = 0x3029;
        public const Int32 Mk4EmulatedData = 0x302D;
        public const Int32 DrivesCommunicationQualityValues = 0x3031;
        public const Int32 InfoTurbo = 0x303F;
        public const Int32 ExternalSetpointSpeedPressureControl = 0x3040;
        public const Int32 ExternalIGVParameters = 0x3044;
        public const Int32 ExternalBOVParameters = 0x3045;
        public const Int32 ExternalMotorParameters = 0x3046;
        public const Int32 PETFSRegulation = 0x3050;
        public const Int32 TurboRegulationSetpointAndBand = 0x3065;
        public const Int32 ControllerApplicationID = 0x3100;
        public const Int32 SpecialAlarmsSecondRange = 0x310E;
        public const Int32 ESStatusData = 0x3113;
        public const Int32 ESLogData = 0x3115;
        public const Int32 Licenses = 0x3200;
        /// <summary>
        /// Inside this struct the simple name System binds to this constant, not the namespace, so
        /// any code added here that needs a System type must write global::System.
        /// </summary>
        public const Int32 System = 0x3400;

    }
}
