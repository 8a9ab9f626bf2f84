using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using obritia.be.Mk5msg;
using telvedor.Ixnera;

namespace obritia.be.Mk5LibCom
{
    /// <summary>
    /// A controller's counter values by counter MPL, read from the counter object: subindex n
    /// holds the application's n-th counter.
    /// </summary>
    public class CounterValues : Dictionary<ushort, CounterValue>
    {
        public const ushort CounterIndex = 0x3007;

        /// <summary>
        /// Reads the application's counters; offset moves to another copy of the counter object
        /// (an event history sample). Null when the controller gives no valid answer.
        /// </summary>
        public static async Task<CounterValues> FromControllerAsync(Mk5UdpSender udpSender, ClsApp app, ushort offset = 0)
        {
            Mk5UdpMessage message = new Mk5UdpMessage();
            message.SetDataHeader(ePsiFunc.Question, udpSender.SequenceNumber++, eACFunc.read, 0, (ushort)app.Counters.Count);
            for (int i = 0; i < app.Counters.Count; i++)
            {
                message.Add((ushort)(CounterIndex + offset), (byte)(i + 1));
            }
            Mk5UdpMessage answer = await udpSender.SendReceiveDataAsync(message);
            if (answer?.Records == null || answer.ACErrorCode != 0)
            {
                return null;
            }
            CounterValues values = new CounterValues();
            foreach (Mk5SDORecord record in answer.Records.Where(r => r.IsValid && r.SubIndex >= 1 && r.SubIndex <= app.Counters.Count))
            {
                values[app.Counters[record.SubIndex - 1].Mpl] = new CounterValue { Value = record.UInt32Data };
            }
            return values;
        }

        /// <summary>
        /// Sets the percentage of each counter in a percentage group: its value against the sum
        /// of the group's reference counters, rounded to a whole percent.
        /// </summary>
        public void RoundCounterValues(ClsApp app)
        {
            foreach (KeyValuePair<ushort, CounterValue> counter in this)
            {
                ClsPercentageGroup group = app.Counters.GetCounter(counter.Key)?.PercentageGroup;
                if (group == null)
                {
                    continue;
                }
                decimal total = group.ReferenceMPLs.Where(ContainsKey).Sum(mpl => (decimal)this[mpl].Value);
                counter.Value.PctValue = total == 0 ? 0 : Math.Round(counter.Value.Value * 100m / total);
            }
        }
    }

    public class CounterValue
    {
        public uint Value;
        public decimal PctValue;
    }
}
