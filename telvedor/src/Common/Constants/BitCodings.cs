/*
 * Holds bit flags for protection notification levels, nested in one struct so both sets are named
 * through BitCodings.
 */
using System;

namespace telvedor.Common.Constants
{
    public struct BitCodings
    {
        [Flags]
        public enum AnalogProtectionNotification
        {
            None = 0x0000,
            PreWarning = 0x0001,
            Warning = 0x0002,
            Shutdown = 0x0004,
            ResettableWarning = 0x0008,
        }

        /// <summary>
        /// The digital bits differ from the analog ones (Warning is 0x0001 here but 0x0002 above),
        /// so a value from one set must never be cast to the other.
        /// </summary>
        [Flags]
        public enum DigitalProtectionNotification
        {
            None = 0x0000,
            Warning = 0x0001,
            Shutdown = 0x0002,
            ResettableWarning = 0x0004,
        }
    }
}
