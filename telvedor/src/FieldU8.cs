using System;
using System.Windows.Forms;
using telvedor.Ixnera;
using System.Globalization;

namespace telvedor
{
    /// <summary>
    /// Unsigned 8-bit field, range 0..255, stored as a single byte.
    /// </summary>
    public sealed class FieldU8 : aClsField, IField
    {
        #region fields
        private byte m_value;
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
                // Comma becomes dot and parsing is invariant. 256, -1 or "2,5" throw before
                // ValueChanged.
                m_value = Convert.ToByte(value.ToString().Replace(',', '.'), CultureInfo.InvariantCulture);
                if (this.ValueChanged != null)
                    this.ValueChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Get or set the bytes value of the field
        /// </summary>
        public override byte[] BytesValue
        {
            get{ return new byte[]{ m_value }; }
            // Only the first byte is taken. An empty array throws, and no event is raised.
            set { m_value = value[0]; }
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
