/*
 * Holds a ushort index into a text table and shows it as the matching text in the field's TextType
 * and Language. Each constructor supplies one text source, an aClsResMem or a ClsTexts, and the
 * Value getter uses ResMem when set and Texts otherwise. The setter turns text or a number back
 * into the index and raises ValueChanged. IsValid and IsAssigned compare the looked-up text
 * against the INVALID_VALUE_ and NOT_ASSIGNED markers. For FieldText, index zero means nothing is
 * chosen, and the choice lists start with NOT_ASSIGNED.
 */
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace telvedor
{
    public abstract class AClsFieldMPLBehaviour : aClsFieldXXX, IFieldValue_MPL_IData_Counter_Link
    {
        protected ClsTexts<ClsText> Texts;
        protected aClsResMem ResMem;

        public abstract override void SetFirstValue();

        public override event EventHandler ValueChanged;
        public override object Value
        {
            get
            {
                // For FieldText a zero index means nothing is chosen, so no lookup is done.
                if (m_Value == 0 && this is FieldText)
                    return NOT_ASSIGNED;
                string Text;
                if (ResMem != null)
                {
                    Text = ResMem.GetTextFromResLang(TextType, Language, m_Value, true, true);
                    return Text is null ? INVALID_VALUE_ : Text;

                }
                // Only the first matching item is used, and no match reads as INVALID_VALUE_.
                ClsText[] items = Texts.SoftGetItems(TextType, m_Value, Language, false);
                if (items.Length <1)
                    return INVALID_VALUE_;
                return items[0].ToString();
            }
            set
            {
                // NOT_ASSIGNED maps back to 0, and other strings are parsed as a ushort after
                // Convert2.ToCoreF; non-strings go through Convert.ToUInt16, which throws for
                // values such as 70000. ValueChanged fires even when parsing failed and only the
                // message box was shown.
                if (value is string)
                { 
                    if ((string)value ==NOT_ASSIGNED)
                        m_Value = 0;
                    else if (!ushort.TryParse(Convert2.ToCoreF((string)value), out m_Value))
                        MessageBox.Show($"Database error: {value} is an invalid value for a fieldname");
                }
                else
                    m_Value = Convert.ToUInt16(value);
                ValueChanged?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Each call runs the full text lookup in the Value getter.
        /// </summary>
        public override bool IsValid => Value.ToString() != INVALID_VALUE_;

        public override List<object> PossibleValues(ClsTexts<ClsText> Source)
        {
            List<object> l = new List<object>(Source.SoftGetItems(TextType, Language, true));
            if (this is FieldText)
                l.Insert(0, NOT_ASSIGNED);
            return l;
        }
        public override List<string> PossibleValuesTexts(ClsTexts<ClsText> Source)
        {
            List<string> l = new List<string>();
            foreach (object o in this.PossibleValues(Source))
                l.Add(o.ToString());
            return l;
        }
        /// <summary>
        /// False both for the NOT_ASSIGNED marker and for an index with no text.
        /// </summary>
        public override bool IsAssigned => Value.ToString() != NOT_ASSIGNED && IsValid;

        public List<object> PossibleValues(aClsResMem Source)
        {
            List<object> l = new List<object>(Source.GetTextsFromResLang(TextType, Language, this is FieldText, true).ToArray());
            if (this is FieldText)
                l.Insert(0, NOT_ASSIGNED);
            return l;
        }

        public List<string> PossibleValuesTexts(aClsResMem Source)
        {
            List<string> l = new List<string>();
            foreach (object o in this.PossibleValues(Source))
                l.Add(o.ToString());
            return l;
        }

        public AClsFieldMPLBehaviour(string _TextType, ClsTexts<ClsText> Source) : base(_TextType)
        {
            Texts = Source;
        }
        public AClsFieldMPLBehaviour(string _TextType, aClsResMem Source) : base(_TextType)
        {
            ResMem = Source;
        }

        /// <summary>
        /// Unlike Value, this returns the ClsText object itself, or null when nothing matches.
        /// </summary>
        public ClsText GetText()
        {
            ClsText[] items = Texts.SoftGetItems(TextType, m_Value, Language, false);
            if (items.Length < 1)
                return null;
            return items[0];
        }
    }
}
