using System;
using System.Text;
using System.Windows.Forms;
using telvedor.Ixnera;
using System.Globalization;

namespace telvedor
{
    /// <summary>
    /// Signed 16-bit field, range -32768..32767, stored as two bytes.
    /// </summary>
    public sealed class FieldS16 : aClsField, IField
    {
        #region fields
        private Int16 m_value;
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
            get { return m_value; }
            set 
            {
                // Goes through a string so boxed numbers and typed text are handled alike. "1,5"
                // becomes "1.5", which integer parsing rejects, and values outside the range
                // overflow. Both throw before the event.
                m_value = Convert.ToInt16(value.ToString().Replace(',', '.'), CultureInfo.InvariantCulture);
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
            // Loading raw bytes raises no ValueChanged. Needs at least two bytes.
            set { m_value = BitConverter.ToInt16(value, 0); }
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
