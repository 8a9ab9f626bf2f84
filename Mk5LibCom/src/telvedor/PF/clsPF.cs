using System;

namespace telvedor.PF
{
    /// <summary>
    /// Status words of the sensor inputs as the controller reports them in the sensor test.
    /// </summary>
    public static class clsPF
    {
        /// <summary>Status bits of a safety (brake) input.</summary>
        [Flags]
        public enum eBrakeStatus : ushort
        {
            SensorError = 0x0001,
            BrakeActive = 0x0002
        }

        /// <summary>
        /// Status of a FIT power-line input: bits 4 to 7 give the measurement (bit 4 set: measured;
        /// with bit 5 open circuit, bit 6 short circuit, bit 7 check cable).
        /// </summary>
        [Flags]
        public enum eFITDigiStatus : ushort
        {
            NotMeasured = 0x00,
            OK = 0x10,
            MeasuredMask = 0xF0,
            MovingShortCircuit = 0x0100
        }
    }
}
