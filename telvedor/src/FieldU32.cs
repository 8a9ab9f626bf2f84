using System;
using System.Text;
using System.Windows.Forms;
using telvedor.Ixnera;
using System.Globalization;

namespace telvedor
{
    public sealed class FieldU32 : aClsField, IField
    {
        #region fields
        private UInt32 m_value;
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
                m_value = Convert.ToUInt32(value.ToString().Replace(',', '.'), CultureInfo.InvariantCulture);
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
            set { m_value = BitConverter.ToUInt32(value, 0); }
        }
        
        public override long Int64Value
        {
            get { return m_value; }
        }

        public override int Width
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
            return Convert.ToString(this.Value);
        }
    }
}
