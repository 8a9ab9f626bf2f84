using System;
using System.Text;
using System.Windows.Forms;
using telvedor.Ixnera;


namespace telvedor
{
    /// <summary>
    /// Fixed 16-bit value. The constructor marks it SpecialLocked, and every assignment through
    /// Value shows a warning box naming the new value before ValueChanged is raised.
    /// </summary>
    public sealed class FieldMPLFixed : aClsField, IFieldFixed
    {
        #region fields
        private UInt16 m_value;
        /// <summary>
        /// Value Changed event handler
        /// </summary>
        public override event EventHandler ValueChanged;
        #endregion
        
        #region Fixed interface
        
        /// <summary>
        /// Get or set the field value
        /// </summary>
        public override object Value
        {
            get { return m_value; }
            set 
            {
                // Convert.ToUInt16 throws on negative, above 65535 or unparsable input, so no
                // warning and no event follow a rejected value.
                m_value = Convert.ToUInt16(value);
                // If it's a fixed value, we show a warning
                MessageBox.Show(
                    "This action has changed the value of fixed MPL '" + Name + "' into '" + Value.ToString() + "'"
                    );    
                if (this.ValueChanged != null)
                    this.ValueChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Get or set the bytes value of the field
        /// </summary>
        public override byte[] BytesValue
        {
            get { return BitConverter.GetBytes(m_value); }
            // Loading raw bytes shows no warning and raises no ValueChanged. Only the first two
            // bytes are read.
            set { m_value = BitConverter.ToUInt16(value, 0); }
        }
        
        public override long Int64Value
        {
            get { return m_value; }
        }

        public override int Width
        {
            get { return 16; }
        }

        #endregion

        public FieldMPLFixed(UInt16 _Value)
        {
            m_value = _Value;
            // Locked from construction, so the field starts out protected against editing.
            this.SpecialLocked = true;
        }
        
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
