using System;
using System.Text;
using System.Windows.Forms;
using telvedor.Ixnera;
using telvedor.sql;

namespace telvedor
{
    /// <summary>
    /// Representation of a WeekTimer field (32bits)
    /// </summary>
    public sealed class FieldWeekTimer : aClsField, IField
    {
        /*
         24 -- 16 ........ 8 -- 0
             AA ........ HH MM 
             
             Hour: 0-11+emty for 12 (++16*60)
             Minute: 0-59
             Action: 
             [...]
             mask  35  'ACTIONS_2_OPERATIONS_NOINTENSIVE' ==>  Ruimte acties bij geen intensieve bewerkingen
          
             An action = 0 ==> empty/deactivated WTC  /!\ That's one of the reasons why WTC actions start by 1 and not 0 /!\
         */
        
        #region fields
        /// <summary>
        /// Uint32, value of our WeekTimer
        /// </summary>
        private UInt32 value;
        /// <summary>
        /// Determine if the weektimer is active or not
        /// </summary>
        public bool IsActive
        {
            // Action 0 marks an empty, deactivated entry.
            get { return Action != 0; }
        }
        /// <summary>
        /// Value Changed event handler
        /// </summary>
        public override event EventHandler ValueChanged;
        #endregion

        #region IField
        /// <summary>
        /// Get or set the field value
        /// </summary>
        public override object Value
        {
            get { return value; }
            set 
            {
                // No comma handling here. A negative value or one above 4294967295 throws before
                // the event.
                this.value = Convert.ToUInt32(value);
                if (this.ValueChanged != null)
                    this.ValueChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Get or set the bytes value of the field
        /// </summary>
        public override byte[] BytesValue
        {
            get { return BitConverter.GetBytes(value); }
            set { this.value = BitConverter.ToUInt32(value, 0); }
        }
        
        public override long Int64Value
        {
            get { return value; }
        }

        public override int Width
        {
            get { return 32; }
        }

        #endregion

        #region Custom properties
        /// <summary>
        /// Get or set the hour value of the Weektimer.<br/>
        /// 0 to 23
        /// </summary>
        public byte Hour
        {
            // The low 16 bits hold minutes since midnight. For 0x050002D5 the low part is 725,
            // giving hour 12 and minute 5.
            get { return Convert.ToByte((value % 65536 / 60) % 24); }
            // Keeps the upper 16 bits and the current Minute. Hour 13 with minute 5 stores 785.
            set { this.value = Convert.ToUInt32((this.value & 0xFFFF0000) + (value % 24 * 60 + Minute)); }
        }
        /// <summary>
        /// Get or set the minute value of the Weektimer.<br/>
        /// 0 to 59
        /// </summary>
        public byte Minute
        {
            get { return Convert.ToByte((value % 65536) % 60); }
            // Keeps the upper 16 bits and the current Hour, and rewrites the low part as Hour * 60
            // + value.
            set { this.value = Convert.ToUInt32((this.value & 0xFFFF0000) + (Hour * 60 + value)); }
        }
        /// <summary>
        /// Get or set the action value of the Weektimer
        /// </summary>
        public byte Action
        {
            // The top byte holds the action, so 0x050002D5 has action 5.
            get { return Convert.ToByte((value / 16777216) % 256); }
            // Keeps the lower 24 bits. Bits 16..23 are left untouched by every setter.
            set { this.value = Convert.ToUInt32((this.value & 0x00FFFFFF) + value * 16777216u); }
        }
        /// <summary>
        /// Get the string representation of the action value
        /// </summary>
        public string ActionString
        {
            get 
            {
                // Looks up the English "WTA" text for the action, which needs the Sdo settings
                // chain in place.
                var items = Sdo.Mk5Src.AppSettings.Cores.Tc5.Texts(Sdo.Mk5Src.TextType).SoftGetItems("WTA", Action, "EN",false);
                // Gives "text [5]", or "WTA 5 doesn't exist in Ds5 [5]" when no text is found, and
                // "" for action 0.
                return Action != 0 ? (items.Length > 0 ? items[0].Text : "WTA " + Action.ToString() + " doesn't exist in Ds5") + " [" + Action.ToString() + "]" : "";
            }
        }

        #endregion

        /// <summary>
        /// Determine whether the value of the field is valid (it's always correct)
        /// </summary>
        public override bool IsValid
        {
            get { return true; }
        }

        public override string ToString()
        {
            return Convert.ToString(this.Value);
        }
    }
}
