/*
 * Wraps a fixed 16-bit CSI number that is marked SpecialLocked on construction and always reports
 * itself valid; it serializes as two bytes.
 */
using System;
using System.Text;

namespace telvedor
{
    public sealed class FieldCSIFixed : aClsField, IFieldFixed
    {
        public override event EventHandler ValueChanged;

        private ushort m_value = 0;
        public override Object Value
        {
            get { return m_value; }
            set
            {
                // Convert.ToUInt16 throws for values outside 0..65535.
                m_value = Convert.ToUInt16(value);
                if (ValueChanged != null)
                {
                    ValueChanged(this, new EventArgs());
                }
            }
        }

        public override byte[] BytesValue
        {
            // BitConverter uses the machine byte order, so on a little-endian system 0x0102 gives
            // bytes 02 01; the setter reads the first two bytes back the same way.
            get { return BitConverter.GetBytes(m_value); }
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

        public FieldCSIFixed(ushort _Value)
        {
            m_value = _Value;
            SpecialLocked = true;
        }

        public override bool IsValid
        {
            get
            {
                return true;
            }
        }

        public override string ToString()
        {
            return Convert.ToString(this.Value);
        }
    }
}
