/*
 * Stores a 32-bit set of flags, serialized as four bytes and shown as uppercase hex. It can also
 * describe the set as a multi-select XML list labeled with the application's function-area names.
 */
using telvedor.Ixnera;
using System;
using System.Collections;
using System.Xml;

namespace telvedor
{
    public sealed class FieldFA : aClsField
    {
        public override event EventHandler ValueChanged;

        private BitArray m_value = new BitArray(256 / 8);
        public override Object Value
        {
            get { return m_value; }
            set
            {
                // The cast throws InvalidCastException for anything but a BitArray.
                m_value = (BitArray)value;
                if (ValueChanged != null)
                {
                    ValueChanged(this, new EventArgs());
                }
            }
        }

        public override byte[] BytesValue
        {
            get { return Convert2.ToByteArray(m_value, false, true); }
            set
            {
                for (int b = 0; b < 256 / 8 / 8; b++)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        // Bit i of byte b becomes flag b * 8 + i, lowest bit first, e.g. byte 0
                        // equal to 0x05 sets flags 0 and 2; only the first four bytes are read.
                        m_value[b * 8 + i] = ((value[b] >> i) % 2 == 1);
                    }
                }
            }
        }

        public override long Int64Value
        {
            // Reads the first four bytes in machine byte order.
            get { return BitConverter.ToUInt32(this.BytesValue, 0); }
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
            return Convert2.ArrayToHexString(this.BytesValue).ToUpperInvariant();
        }

        public XmlNode ToXml(XmlDocument document)
        {
            ClsAppDefFunctionArea farea = Sdo?.Mk5Src?.App?.FunctionArea;

            XmlNode item = document.CreateElement("SelectInfo");
            Core5Funcs.AppendAtt(item, document, "MultiSelect", "True");
            // If any link in the chain is null, the comparison with a null count is false and no
            // items are written.
            for (int i = 0; i < farea?.Count; i++)
            {
                // Indexes with an empty or null name get no item.
                if (!string.IsNullOrEmpty(farea[i]))
                {
                    XmlNode childItem = document.CreateElement("Item");
                    Core5Funcs.AppendAtt(childItem, document, "Name", farea[i]);
                    Core5Funcs.AppendAtt(childItem, document, "Value", i.ToString());
                    Core5Funcs.AppendAtt(childItem, document, "Set", m_value[i].ToString());
                    item.AppendChild(childItem);
                }
            }
            return item;
        }
    }
}
