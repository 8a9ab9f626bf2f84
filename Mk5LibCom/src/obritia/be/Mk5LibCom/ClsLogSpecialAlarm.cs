/*
 * Describes one special alarm by its name, sub-index and status, and a list that groups these
 * alarms under one index. The list can report which alarms are checked. Each alarm shows its name
 * as its text and uses the special-alarm image.
 */
using obritia.be.Mk5msg;
using telvedor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Windows.Forms;

namespace obritia.be.Mk5LibCom
{
    public class ClsLogSpecialAlarm : aClsLogStuff
    {
        public int Status { get; set; }
        public int SubIndex { get; private set; }

        public ClsLogSpecialAlarm(string name, int subIndex ) 
        {
            // The name is used both as the identifier (Name) and as the displayed Text.
            Name = this.Text = name;
            SubIndex = subIndex;
            ImageKey = "SpecAlarm";
            SelectedImageKey = "SpecAlarm";
        }
    }

    public class ClsLogSpecialAlarmList : List<ClsLogSpecialAlarm>
    {
        public ushort Index { get; private set; }
        public ClsLogSpecialAlarmList(ushort index) 
        {
            Index = index;
        }
        /// <summary>
        /// The result is a new list on every read, holding only the checked alarms in their
        /// original order.
        /// </summary>
        public List<ClsLogSpecialAlarm> UsedSpecialAlarms => (from logInput in this where logInput.Checked == true select logInput).ToList();
    }
}
