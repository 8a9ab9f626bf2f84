/*
 * Represents a 32-bit value as an array of 32 bit objects, each built from the matching definition
 * of a ClsBitCoding. BytesValue packs the bits into four bytes, lowest bit first within each byte,
 * and unpacks four bytes back into the existing bit objects. Int64Value and ToString are derived
 * from that packing, not from a stored number.
 */
using System;
using System.Windows.Forms;
using telvedor.Ixnera;


namespace telvedor
{
    public sealed class FieldU32bc : aClsFieldBc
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
                // Swaps in the given array as a whole; any other type makes the cast throw, and
                // then no event is raised.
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
                byte byte3 = 0;
                byte byte4 = 0;
                for (int i = 0; i < 8; i++)
                {
                    // Bit i+8k sets bit i of byte k, so bits 0 and 31 alone give {0x01, 0x00,
                    // 0x00, 0x80}.
                    byte1 += Convert.ToByte((value[i].Value == true ? 1 : 0) << i);
                    byte2 += Convert.ToByte((value[i + 8].Value == true ? 1 : 0) << i);
                    byte3 += Convert.ToByte((value[i + 16].Value == true ? 1 : 0) << i);
                    byte4 += Convert.ToByte((value[i + 24].Value == true ? 1 : 0) << i);
                }
                return new byte[] {byte1,byte2,byte3,byte4};
            }
            set
            {
                byte byte1 = value[0];
                byte byte2 = value[1];
                byte byte3 = value[2];
                byte byte4 = value[3];
                // All four bytes are unpacked together, low bit first by % 2 and halving; the
                // array needs at least four bytes, and anything after the fourth is ignored.
                for (int i = 0; i < 8; i++)
                {
                    this.value[i].Value = Convert.ToBoolean(byte1 % 2);
                    this.value[i + 8].Value = Convert.ToBoolean(byte2 % 2);
                    this.value[i + 16].Value = Convert.ToBoolean(byte3 % 2);
                    this.value[i + 24].Value = Convert.ToBoolean(byte4 % 2);
                    byte1 = Convert.ToByte(byte1 / 2);
                    byte2 = Convert.ToByte(byte2 / 2);
                    byte3 = Convert.ToByte(byte3 / 2);
                    byte4 = Convert.ToByte(byte4 / 2);
                }
            }           
        }
        
        public override long Int64Value
        {
            // {0x01, 0x00, 0x00, 0x80} reads as 2147483649 on a little-endian platform; the result
            // comes from a UInt32, so it is never negative.
            get { return BitConverter.ToUInt32(BytesValue, 0); }
        }

        public override int Width
        {
            get { return 32; }
        }
        #endregion

        public FieldU32bc(ClsBitCoding _bc) 
        {
            // The bit coding must hold at least 32 bit definitions, or indexing Bits throws.
            this.value = new ClsBitCodingBitObj[Width];
            for (int i = 0; i < value.Length; i++)
            {
                value[i] = new ClsBitCodingBitObj(_bc.Bits[i], this.value);
            }
        }

        public override string ToString()
        {
            // Renders the packed bytes, not the bit objects themselves.
            return Convert2.ArrayToHexString(this.BytesValue);
        }
    }
}
