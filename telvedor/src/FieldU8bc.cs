/*
 * Represents an 8-bit value as an array of 8 bit objects, each built from the matching definition
 * of a ClsBitCoding. BytesValue packs them into one byte and unpacks one byte back into the
 * existing bit objects, and Int64Value and ToString read that packed byte.
 */
using System;
using System.Windows.Forms;
using telvedor.Ixnera;


namespace telvedor
{
    public sealed class FieldU8bc : aClsFieldBc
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
                // The whole bit array is replaced; a value of another type makes the cast throw
                // before ValueChanged.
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
                byte singlebyte = 0;
                for (int i = 0; i < Width; i++)
                {
                    // Bit i adds 2 to the power i, so only bits 0 and 2 set gives 5.
                    singlebyte += Convert.ToByte((value[i].Value == true ? 1 : 0) << i);
                }
                return new byte[] { singlebyte };
            }
            set
            {
                // Only the first byte is read; an empty array throws. Halving after each % 2 moves
                // the next bit down, so 5 sets bits 0 and 2.
                byte singlebyte = value[0];
                for (int i = 0; i < Width; i++)
                {
                    this.value[i].Value = Convert.ToBoolean(singlebyte % 2);
                    singlebyte = Convert.ToByte(singlebyte / 2);
                }
            }           
        }
        
        public override long Int64Value
        {
            // Reads the single packed byte directly, so no byte order is involved and the result
            // is 0 to 255.
            get { return BytesValue[0]; }
        }

        public override int Width
        {
            get { return 8; }
        }
        #endregion

        public FieldU8bc(ClsBitCoding _bc)
        {
            // The bit coding needs at least 8 bit definitions; each bit object also gets the array
            // being filled.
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
