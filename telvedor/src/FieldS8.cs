using System;
using System.Windows.Forms;
using telvedor.Ixnera;
using System.Globalization;

namespace telvedor
{
    /// <summary>
    /// Signed 8-bit field, range -128..127, stored as one byte.
    /// </summary>
    public sealed class FieldS8 : aClsField, IField
    {
        #region fields
        private SByte m_value;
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
                // Input goes through its string form with comma replaced by dot. Anything outside
                // -128..127 or non-integer throws before ValueChanged.
                m_value = Convert.ToSByte(value.ToString().Replace(',', '.'), CultureInfo.InvariantCulture);
                if (this.ValueChanged != null)
                    this.ValueChanged(this, new EventArgs());
            }
        }
        /// <summary>
        /// Get or set the bytes value of the field
        /// </summary>
        public override byte[] BytesValue
        {
            // Two's complement by hand: -1 becomes 255, -128 becomes 128, and 5 stays 5.
            get { return new byte[] { Convert.ToByte(m_value < 0 ? m_value + 256 : m_value) }; }
            // Reverse mapping, so 200 gives -56 and 255 gives -1. Only the first byte is read,
            // with no event.
            set { m_value = Convert.ToSByte(value[0] > 127 ? value[0] - 256 : value[0]); }
        }
        
        public override long Int64Value
        {
            get { return m_value; }
        }

        public override int Width
        {
            get { return 8; }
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
