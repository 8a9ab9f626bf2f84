/*
 * Holds a 32-bit IPv4 address as four bytes, shown as dotted text and serialized with the byte
 * order reversed.
 */
using System;
using System.Text;

namespace telvedor
{
    public sealed class FieldIP : aClsField
    {
        public override event EventHandler ValueChanged;

        private byte[] m_value = new byte[4];
        public override Object Value
        {
            get
            {
                string retValue = "";
                foreach (byte b in m_value)
                {
                    // Joins the bytes in stored order with dots, e.g. bytes a, b, c, d give
                    // "a.b.c.d".
                    retValue += (retValue != "" ? "." : "") + b;
                }
                return retValue;
            }
            set
            {
                if (value is string)
                {
                    string[] member = ((string)value).Split('.');
                    // Exactly four dot-separated parts are required, and each must convert to a
                    // byte, so a part such as "256" or an empty part makes Convert.ToByte throw.
                    if (member.Length != m_value.Length)
                    {
                        throw new Core5Exception(value.ToString() + " contains " + member.Length + " numbers, while " + m_value.Length + " numbers are expected!");
                    }
                    else
                    {
                        for (int i = 0; i < m_value.Length; i++)
                        {
                            m_value[i] = Convert.ToByte(member[i]);
                        }
                    }
                }
                else if (value is long)
                {
                    // Only a boxed long takes this path, so an int value falls through to the
                    // exception below; BitConverter stores the number in machine byte order.
                    m_value = BitConverter.GetBytes(Convert.ToUInt32(value));
                }
                else
                {
                    throw new Core5Exception(value.ToString() + " is in an invalid value type (" + value.GetType() + ") for an IPAdress");
                }

                if (ValueChanged != null)
                {
                    ValueChanged(this, new EventArgs());
                }
            }
        }

        public override byte[] BytesValue
        {
            // Stored bytes a, b, c, d serialize as d, c, b, a, and the setter reverses incoming
            // bytes the same way.
            get { return new byte[] { m_value[3], m_value[2], m_value[1], m_value[0] }; }
            set { m_value = new byte[] { value[3], value[2], value[1], value[0] }; }
        }

        public override long Int64Value
        {
            // Reads the stored bytes, not the reversed ones, in machine byte order.
            get { return BitConverter.ToUInt32(m_value, 0); }
        }

        public override int Width
        {
            get { return 32; }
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
