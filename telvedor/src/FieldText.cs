using System;
using System.Text;
using System.Windows.Forms;
using telvedor.Ixnera;
using telvedor.sql;
using telvedor.PF.Mk5_Source;

namespace telvedor
{
    /// <summary>
    /// Representation of a text field
    /// </summary>
    public sealed class FieldText : AClsFieldMPLBehaviour
    {
        /// <summary>
        /// The raw form is the text's OTI in the resource memory, not the stored sequence number.
        /// ResMem translates between the two.
        /// </summary>
        public override byte[] BytesValue
        {
            get
            {
                // ResMem must be assigned before bytes are requested. Without it this throws.
                if (this.ResMem == null) { throw new Exception("Resource memory must be set to get 'text' field bytesvalue!"); } // resmem should be set before first append-call!
                return BitConverter.GetBytes(this.ResMem.GetTextOTI(
                    eTextResBlock.AppDefTexts,
                    this.TextType,
                    this.m_Value)
                    );
            }

            set
            {
                if (this.ResMem == null) { throw new Exception("Resource memory must be set to set 'text' field bytesvalue!"); } // resmem should be set before first append-call!
                // bytevalue to Uint16 (OTI)
                UInt16 _BytesValue = BitConverter.ToUInt16(value, 0);
                // size from Mem and get seq from OTI
                var textparams = this.ResMem.GetTextParams(_BytesValue);
                // An OTI unknown to the resource memory silently becomes 0. No ValueChanged is
                // raised on either path.
                if (textparams == null)
                {
                    this.m_Value = 0;
                    return;
                }
                    
                this.m_Value = (UInt16)textparams.Seq;
            }
        }

        public FieldText(string _TextType, ClsTexts<ClsText> Source) : base(_TextType, Source) { }
        public FieldText(string _TextType, aClsResMem Source) : base(_TextType, Source) { }
        /// <summary>
        /// A new text field starts unassigned.
        /// </summary>
        public override void SetFirstValue() { this.m_Value = 0; }
        
    }
}
