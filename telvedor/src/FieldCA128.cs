/*
 * Keeps 128 check-area flags in a BitArray. It gives them out as a byte array through Convert2, as
 * a BigInteger and as an uppercase hex string, and it writes them into a multi-select SelectInfo
 * XML node. That node names each flag with the descriptions in the owning application's check
 * area.
 */
using System;
using System.Collections;
using System.Numerics;
using System.Xml;

namespace telvedor
{
    public sealed class FieldCA128 : aClsField, ICheckArea
    {
        private BitArray m_value = new BitArray(128);

        public override event EventHandler ValueChanged;
        public override object Value
        {
            get
            {
                return m_value;
            }
            set
            {
                if (value is BitArray)
                {
                    // The array is kept as given and not resized, so Width follows its length.
                    m_value = (BitArray)value;
                    ValueChanged?.Invoke(this, new EventArgs());
                }
                else
                    throw new ArgumentException("Value must be a BitArray.", nameof(value));
            }
        }
        public override byte[] BytesValue
        {
            get => Convert2.ToByteArray(m_value, false, true);
            set
            {
                // Each byte gives eight bits, and setting Length pads with false or cuts, so four
                // bytes give 32 bits and 96 false ones; ValueChanged is not raised here.
                m_value = new BitArray(value) { Length = 128 };
            }
        }

        public override long Int64Value => 0;
        /// <summary>
        /// BigInteger reads the bytes as little-endian two's complement, so a set top bit in the
        /// last byte gives a negative number.
        /// </summary>
        public BigInteger Int128Value => new BigInteger(BytesValue);

        public override int Width => m_value.Length;
        public bool? GetBit(int _Index)
        {
            // Indexes past the end give null instead of an exception.
            if (_Index >= m_value.Length)
                return null;
            return m_value[_Index];
        }

        public override bool IsValid => true;

        public override string ToString() => Convert2.ArrayToHexString(BytesValue).ToUpperInvariant();

        public XmlNode ToXml(XmlDocument document)
        {
            var ca = this.Sdo?.Mk5Src?.App?.CheckArea;
            XmlNode node = document.CreateElement("SelectInfo");
            node.AppendAtt(document, "MultiSelect", "True");

            // A null check area makes the comparison false, so no items are added. Entries with
            // empty descriptions are skipped, but Value stays the check-area index i.
            for (int i = 0; i < ca?.Count; i++)
            {
                if (!string.IsNullOrEmpty(ca[i].Description))
                {
                    XmlNode n = document.CreateElement("Item");
                    n.AppendAtt(document, "Name", ca[i].Description);
                    n.AppendAtt(document, "Value", i.ToString());
                    n.AppendAtt(document, "Group", ca[i].Group);
                    n.AppendAtt(document, "Set", m_value[i].ToString());
                    node.AppendChild(n);
                }
            }
            return node;
        }
    }
}
