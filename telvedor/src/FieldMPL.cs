/*
 * Builds an MPL field on a text collection or a resource memory and sets its starting index.
 */
using System;
using telvedor.PF.Mk5_Source;
using telvedor.sql;

namespace telvedor
{
    public sealed class FieldMPL : AClsFieldMPLBehaviour
    {
        internal FieldMPL(string _TextType, ClsTexts<ClsText> Source) : base(_TextType, Source) { }

        internal FieldMPL(string _TextType, aClsResMem Source) : base(_TextType, Source) { }

        public override void SetFirstValue()
        {
            m_Value = 0; // NOT_ASSIGNED;
        }
        public void SetFirstValue(bool IsModi5)
        {
            if (!IsModi5)
            {
                // When IsModi5 is false, the index is taken from the Seq of the item
                // SoftGetOneItem finds, or left unchanged when it finds none; no ValueChanged is
                // raised.
                if (this.Texts.SoftGetOneItem(TextType, Language) != null)
                {
                    this.m_Value = Convert.ToUInt16(this.Texts.SoftGetOneItem(TextType, Language).Seq);
                }
            }
            else
            {
                this.m_Value = 0;
            }
        }
    }
}
