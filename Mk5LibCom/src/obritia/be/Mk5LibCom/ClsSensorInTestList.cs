/*
 * Keeps the sensors under test for one object index and refreshes all of them over UDP with a
 * single batched read. Response records are matched back to sensors by sub-index. Sensors can also
 * be found by MPL or sub-index, and two + operators join lists into a plain List.
 */
using obritia.be.Mk5msg;
using telvedor;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obritia.be.Mk5LibCom
{
    /// <summary>
    /// a 'custom' overridden List
    /// </summary>
    class ClsSensorInTestList : List<ClsSensorInTest>
    {
        public bool AllSensorsOk
        {
            get
            {
                // An empty list counts as all sensors ok.
                return this.TrueForAll(S => S.ValueOk); //less analysis needed on false (stop at the first one)
            }
        }

        /// <summary>
        /// Object index written into every read record of the request.
        /// </summary>
        ushort Index;

        /// <summary>
        /// Constructor
        /// </summary>
        public ClsSensorInTestList(ushort _Index) : base()
        {
            Index = _Index;
        }
        /// <summary>
        /// get RPDO sensorvalue by mpl
        /// </summary>
        public ClsSensorInTest GetSensorMPL(ushort _Mpl)
        {
            // Find returns the first match, or null when none matches.
            return Find(S => S.TestInput.MPL == _Mpl);
        }
        /// <summary>
        /// get RPDO sensorvalue by subindex
        /// </summary>
        public ClsSensorInTest GetSensorSI(ushort _SubIndex)
        {
            return Find(S => S.TestInput.RTSubIndex == _SubIndex);
        }

        public async Task<bool> RetreiveSensorValuesAsync(Mk5UdpSender UdpSender)
        {
            // Changed is cleared on every sensor before the request is sent, so it stays cleared
            // even if the request then fails.
            foreach (ClsSensorInTest I in this)
            {
                I.Changed = false;
            }

            (Mk5UdpMessage Request, Mk5UdpMessage Response) T;
            T.Request = new Mk5UdpMessage();
            // The record count in the header is Count, and the loop below adds exactly one record
            // per sensor to match it.
            T.Request.SetDataHeader(ePsiFunc.Question, UdpSender.SequenceNumber, eACFunc.read, 0, (ushort)Count, 0);
            foreach (ClsSensorInTest I in this)
            {
                T.Request.Add(Index, I.TestInput.RTSubIndex, 0, 0, 0, 0, 0);
            }
            T.Response = await UdpSender.SendReceiveDataAsync(T.Request);
            // On a missing response or missing records, false is returned and no sensor value is
            // updated.
            if (T.Response == null || T.Response.Records == null)
            {
                return false;
            }
            foreach (Mk5SDORecord R in T.Response.Records)
            {
                // The sub-index comes back as a hex string, so "1A" maps to 26. Records whose
                // sub-index matches no sensor are skipped, and with duplicate sub-indices only the
                // first sensor is updated.
                ClsSensorInTest I = GetSensorSI(Convert.ToUInt16(R.sSubIndex, 16));
                if (I != null)
                {
                    I.SensorValue = R.IOValue;
                    I.Status = R.UInt16Data;
                }
            }
            return true;
        }

        /// <summary>
        /// Overloaded + operator
        /// </summary>
        public static List<ClsSensorInTest> operator +(ClsSensorInTestList L1, ClsSensorInTestList L2)
        {
            // Builds a new list, so neither operand changes; the result is a plain List, so Index
            // is not carried over.
            List<ClsSensorInTest> L = new List<ClsSensorInTest>(L1);
            L.AddRange(L2);
            return L;
        }
        /// <summary>
        /// overloaded + operator
        /// </summary>
        public static List<ClsSensorInTest> operator +(List<ClsSensorInTest> L1, ClsSensorInTestList L2)
        {
            List<ClsSensorInTest> L = new List<ClsSensorInTest>(L1);
            L.AddRange(L2);
            return L;
        }
    }
}
