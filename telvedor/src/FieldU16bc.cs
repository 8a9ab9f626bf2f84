/*
 * Represents a 16-bit value as an array of 16 bit objects, each built from the matching definition
 * of a ClsBitCoding. BytesValue packs the bits into two bytes and unpacks two bytes back into the
 * existing bit objects. Int64Value and ToString both go through that packing, so they follow the
 * current bit states.
 */
using System;
using System.Windows.Forms;
using telvedor.Ixnera;


namespace telvedor
{
    public sealed class FieldU16bc : aClsFieldBc
    {
        #region fields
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
            get { return value; }
            set 
            {
                // Replaces the whole bit array; a value of any other type makes the cast throw
                // before ValueChanged is raised.
                this.value = (ClsBitCodingBitObj[])value;
                if (this.ValueChanged != null)
                    this.ValueChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Get or set the bytes value of the field
        /// </summary>
        public override byte[] BytesValue
        {
            get 
            {
                byte byte1 = 0;
                byte byte2 = 0;
                for (int i = 0; i < 8; i++)
                {
                    // Bit i sets bit i of the first byte and bit i+8 sets bit i of the second;
                    // with only bits 0 and 9 set, the result is {0x01, 0x02}.
                    byte1 += Convert.ToByte((value[i].Value == true ? 1 : 0) << i);
                    byte2 += Convert.ToByte((value[i + 8].Value == true ? 1 : 0) << i);
                }
                return new byte[] {byte1,byte2};
            }
            set
            {
                byte byte1 = value[0];
                byte byte2 = value[1];
                // Each pass takes the low bit with % 2 and shifts right by halving, so 0x05 sets
                // bits 0 and 2 and clears the rest; an array shorter than two bytes throws, and
                // extra bytes are ignored.
                for (int i = 0; i < 8; i++)
                {
                    this.value[i].Value = Convert.ToBoolean(byte1 % 2);
                    this.value[i + 8].Value = Convert.ToBoolean(byte2 % 2);
                    byte1 = Convert.ToByte(byte1 / 2);
                    byte2 = Convert.ToByte(byte2 / 2);
                }
            }           
        }
        
        public override long Int64Value
        {
            // Reads the packed bytes back as one number, so {0x01, 0x02} gives 513 on a
            // little-endian platform.
            get { return BitConverter.ToUInt16(BytesValue, 0); }
        }

        public override int Width
        {
            get { return 16; }
        }
        #endregion

        public FieldU16bc(ClsBitCoding _bc)
        {
            // The bit coding must supply at least 16 bit definitions; each bit object also
            // receives the array being filled.
            this.value = new ClsBitCodingBitObj[Width];
            for (int i = 0; i < value.Length; i++)
            {
                value[i] = new ClsBitCodingBitObj(_bc.Bits[i], this.value);
            }
        }

        public override string ToString()
        {
            return Convert2.ArrayToHexString(this.BytesValue);
        }
    }
}
