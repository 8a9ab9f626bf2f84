using System;
using System.Text;
using System.Windows.Forms;
using telvedor.Ixnera;
using System.Globalization;

namespace telvedor
{
    /// <summary>
    /// Unsigned 32-bit field, range 0..4294967295, that formats itself with invariant culture.
    /// </summary>
    public sealed class FieldU32Mk6 : aClsFieldMk6
    {
        #region fields
        /*private, field to store value into it*/

        private uint fieldValue;
      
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
            get { return fieldValue; }
            set 
            {
                // Comma becomes dot before invariant parsing. Negative, fractional or too-large
                // input throws, and the event is skipped.
                this.fieldValue = Convert.ToUInt32(value.ToString().Replace(',', '.'), CultureInfo.InvariantCulture);
                this.ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Get or set the bytes value of the field
        /// </summary>
        public override byte[] BytesValue
        {
            get { return BitConverter.GetBytes(fieldValue); }
            // Loading raw bytes raises no ValueChanged. Needs at least four bytes.
            set { fieldValue = BitConverter.ToUInt32(value, 0); }
        }
        /// <summary>
        /// Get Value as Int64 value
        /// </summary>
        public override long Int64Value
        {
            get { return fieldValue; }
        }
        /// <summary>
        /// Get width of the field in bits
        /// </summary>
        public override int Width/*! In Bits!!*/
        {
            get { return 32; }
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
            // Invariant formatting keeps the text the same on every machine culture.
            return fieldValue.ToString(CultureInfo.InvariantCulture);
        }
    }
}
