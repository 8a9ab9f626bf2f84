/*
 * Stores a plain unsigned 16-bit number, with no text lookup and no check beyond the UInt16 range,
 * so IsValid is always true.
 */
using System;
using System.Text;
using System.Windows.Forms;
using telvedor.Ixnera;

namespace telvedor
{
    /// <summary>
    /// Representation of an OTI / MPLink
    /// </summary>
    public sealed class FieldOTI : aClsField, IField
    {
        #region fields
        private UInt16 m_value;
        /// <summary>
        /// Value Changed event handler
        /// </summary>
        public override event EventHandler ValueChanged;
        #endregion

        #region IField

        public override object Value
        {
            get { return m_value; }
            set
            {
                // Convert.ToUInt16 throws for numbers outside 0 to 65535 or for non-numeric
                // strings, and ValueChanged is then not raised.
                m_value = Convert.ToUInt16(value);
                if (this.ValueChanged != null)
                    this.ValueChanged(this, new EventArgs());
            }
        }
        public override byte[] BytesValue
        {
            // BitConverter yields two bytes in the platform's byte order; the setter reads only
            // the first two bytes of the array.
            get { return BitConverter.GetBytes(m_value); }
            set { m_value = BitConverter.ToUInt16(value, 0); }
        }
        public override long Int64Value
        {
            get { return m_value; }
        }
        public override int  Width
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
        public FieldOTI() : base() { }
    }
}
