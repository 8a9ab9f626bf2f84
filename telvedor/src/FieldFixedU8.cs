/*
 * Wraps a constant 8-bit value that is marked SpecialLocked when constructed, always reports
 * itself valid, and serializes as a single byte.
 */
using System;

namespace telvedor
{
    public sealed class FieldFixedU8 : aClsField, IFieldFixed
    {
        public override event EventHandler ValueChanged;

        private byte m_value = 0;
        public override Object Value
        {
            get { return m_value; }
            set
            {
                // Convert.ToByte throws OverflowException for values outside 0..255, e.g. 300,
                // before ValueChanged is raised.
                m_value = Convert.ToByte(value);
                if (ValueChanged != null)
                {
                    ValueChanged(this, new EventArgs());
                }
            }
        }

        public override byte[] BytesValue
        {
            get { return new byte[] { m_value }; }
            // Only the first byte of the array is read; an empty array throws.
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

        public FieldFixedU8(byte _value)
        {
            m_value = _value;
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
