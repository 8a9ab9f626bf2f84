using System;
using System.Collections.Generic;

namespace Main
{
    /// <summary>
    /// The state of each step (prepare-download, automatic-download, sensor-test, relais-test) of
    /// the jobs started for a serial number, and when each step started, for whoever starts them
    /// from outside the form.
    /// </summary>
    public static class StatusData
    {
        public static Dictionary<string, Dictionary<string, ActionStatus>> Statuses { get; } = new Dictionary<string, Dictionary<string, ActionStatus>>();

        public static Dictionary<string, Dictionary<string, DateTime>> StartTimes { get; } = new Dictionary<string, Dictionary<string, DateTime>>();

        public static void InitStatuses(string serialNumber)
        {
            if (!Statuses.ContainsKey(serialNumber)) Statuses[serialNumber] = new Dictionary<string, ActionStatus>();
        }

        public static void InitStartTimes(string serialNumber)
        {
            if (!StartTimes.ContainsKey(serialNumber)) StartTimes[serialNumber] = new Dictionary<string, DateTime>();
        }
    }
}
