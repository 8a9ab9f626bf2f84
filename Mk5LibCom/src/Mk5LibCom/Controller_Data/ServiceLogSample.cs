/*
 * Data types for one parsed service log record, filled field by field by ServiceLogSector.
 */
using System;
using System.Collections.Generic;

namespace Mk5LibCom.Controller_Data
{
    /// <summary>
    /// Power-of-two values combine, for example RunningHours | PreRunningHours = 5.
    /// </summary>
    [Flags]
    public enum eServiceHourType
    {
        RunningHours=1,
        RealTimeHours=2,
        PreRunningHours=4
    }

    public enum eServiceRecordType
    {
        Service,
        Regreasing
    }

    public class ServiceLogSample
    {
        public int Address;
        public byte Flag;
        public eServiceRecordType ServiceRecordType;
        public DateTime Time;
        public int RunningHours;
        public int TimeShifted;
        /// <summary>
        /// Hex dump text of the record's raw bytes, built by ServiceLogSector.
        /// </summary>
        public string Bytes;
        /// <summary>
        /// Each counter and level list receives exactly 10 entries during parsing.
        /// </summary>
        public List<int> RunningHoursLevelCounters = new List<int>();
        public List<int> RealTimeHoursLevelCounters = new List<int>();
        public List<eServiceHourType> TriggeredLevels = new List<eServiceHourType>();
        public List<eServiceHourType> ResetLevels = new List<eServiceHourType>();
    }
}
