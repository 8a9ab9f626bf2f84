/*
 * Stands in for a field of a given bit width with no content. Value reads null, Int64Value reads
 * 0, and BytesValue is a zeroed array of Width / 8 bytes, e.g. width 12 gives one byte.
 */
using System;

namespace telvedor
{
    public class FieldEmpty : aClsField
    {
        public override event EventHandler ValueChanged;

        private int m_Width;

        public override Object Value
        {
            get { return null; }
            // The assigned value is discarded, yet ValueChanged is still raised.
            set
            {
                if (ValueChanged != null)
                {
                    ValueChanged(this, new EventArgs());
                }
            }
        }

        public override byte[] BytesValue
        {
            get { return new byte[Width / 8]; }
            set { }
        }

        public override long Int64Value
        {
            get { return 0; }
        }

        public override int Width
        {
            get { return m_Width; }
        }

        public FieldEmpty(int _Width)
        {
            m_Width = _Width;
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
            // Convert.ToString of a null object gives an empty string.
            return Convert.ToString(this.Value);
        }
    }
}
