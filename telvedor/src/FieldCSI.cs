/*
 * Holds a CSI selection as a 16-bit index and translates it to and from display text, where 0
 * means not assigned. The constructor fixes one of two modes: a text collection, or a resource
 * memory plus a free-CSI list. The Value getter checks the text collection first. In both modes
 * the choice list puts NOT_ASSIGNED at position 0, followed by the texts for TextType and the free
 * CSIs of the matching analog or digital kind. Value looks the stored index up in that list, and
 * setting Value parses or converts the input, then raises ValueChanged.
 */
using System;
using System.Collections.Generic;
using telvedor.PF.Mk5_Source;
using telvedor.Ixnera;
using telvedor.sql;
using System.Windows.Forms;

namespace telvedor
{
    /// <summary>
    /// specific for CSI
    /// including translation
    /// </summary>
    public sealed class FieldCSI : aClsFieldXXX, IFieldValue_CSILink
    {
        public override event EventHandler ValueChanged;

        /// <summary>
        /// a link field requires 4 representations:
        /// a) the value, key for b), c) and d)
        /// b) the index list, key for c) and d)
        /// c) the name list, key for d)
        /// d) the link 
        /// hence ClsTexts<ClsText> In2Nau; is the the implementation of c)
        /// however, this type of information (text) can also be read from device/file S_CSI_XX (4 byte device)
        /// </summary>
        private ClsTexts<ClsText> Texts;

        private aClsResMem ResMem;
        private List<ClsFreeCSI> FreeCSIs;

        /// <summary>
        /// Replaces the free-CSI list used by the resource-memory lookup; in text-collection mode
        /// Value never reads it.
        /// </summary>
        public void SetFreeCSIs(List<ClsFreeCSI> FreeCSIs)
        {
            this.FreeCSIs = FreeCSIs;
        }

        /// <summary>
        /// is valid if value is contained in available list
        /// </summary>
        public override bool IsValid
        {
            get
            {
                // Reads Value, so validity is recomputed through a full list lookup on each call.
                return this.Value.ToString() != INVALID_VALUE_;
            }
        }

        public override object Value
        {
            get
            {
                // Index 0 is reserved for the unassigned state and is answered without building
                // any list.
                if (m_Value == 0) return NOT_ASSIGNED;

                if (this.Texts != null)
                {
                    // The NOT_ASSIGNED string at position 0 of the list fails both type tests, so
                    // only a text with a matching Seq or a free CSI with a matching Id can hit.
                    foreach (var ai in this.PossibleValues(this.Texts))
                    {
                        if (ai is ClsText && ((ClsText)ai).Seq == m_Value)
                        {
                            return ai.ToString();
                        }
                        else if (ai is ClsFreeCSI && ((ClsFreeCSI)ai).Id == m_Value)
                        {
                            return ai.ToString();
                        }
                    }
                    return INVALID_VALUE_;
                }
                else if (this.ResMem != null && this.FreeCSIs != null)
                {
                    foreach (var ai in this.PossibleValues(this.ResMem, this.FreeCSIs))
                    {// if ClsFreeCSI
                        if (ai is ClsFreeCSI && ((ClsFreeCSI)ai).Id == m_Value)
                        {
                            return ai.ToString();
                        }
                    }
                    // When no free CSI has the Id, the text is taken from the resource memory by
                    // index.
                    return ResMem.GetTextFromResLang(TextType, Language, m_Value, false, true);
                }
                else
                {
                    return INVALID_VALUE_;
                }
            }
            set
            {
                if (value is string)
                { // lengths of CSV values can be 0->2 
                    if (value.ToString() == INVALID_VALUE_ || value.ToString() == NOT_ASSIGNED)
                    {// already in the list
                        m_Value = 0;
                    }
                    else
                    {
                        // On a failed parse TryParse writes 0 into m_Value, so the field becomes
                        // unassigned, the message box is shown and ValueChanged still fires.
                        if (!ushort.TryParse(Convert2.ToCoreF(((string)value)), out m_Value))
                        {
                            MessageBox.Show("Database error: " + value.ToString() + " is an invalid value for this CSI");
                        }
                    }
                }
                else
                {
                    // Convert.ToUInt16 throws OverflowException for numbers outside 0..65535, e.g.
                    // 70000, before ValueChanged is raised.
                    m_Value = Convert.ToUInt16(value);
                }

                if (ValueChanged != null)
                {
                    ValueChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// created as needed, no caching
        /// </summary>
        /// <param name="Source"></param>
        /// <returns></returns>
        public override List<object> PossibleValues(ClsTexts<ClsText> Source)
        {
            List<object> retValue = new List<object>(Source.SoftGetItems(TextType, Language, true));
            // Free CSIs come from the global application settings, not from this instance's list;
            // a TextType equal to CSIAN selects analog ones, any other selects digital.
            foreach (ClsFreeCSI csi in Sdo.Mk5Src.AppSettings.Ds5.FreeCSIs.GetCSIs(TextType == eTextTypes.CSIAN.ToString() ? eADType.Analog : eADType.Digital))
            {
                retValue.Add(csi);
            }
            // Inserted last so it lands at index 0, e.g. two texts and one free CSI give
            // NOT_ASSIGNED, text, text, CSI.
            retValue.Insert(0, NOT_ASSIGNED);
            return retValue;
        }
        public override List<string> PossibleValuesTexts(ClsTexts<ClsText> Source)
        {
            List<string> retValue = new List<string>();
            foreach (object ai in this.PossibleValues(Source))
            {// only for CmbBox values
                retValue.Add(ai.ToString());
            }
            return retValue;
        }

        public override bool IsAssigned
        {
            // Evaluates Value twice, once here and once inside IsValid.
            get { return this.Value.ToString() != NOT_ASSIGNED && IsValid; }
        }

        public List<object> PossibleValues(aClsResMem Source, List<ClsFreeCSI> FreeCSIs)
        {
            List<object> retValue = new List<object>(Source.GetTextsFromResLang(TextType, Language, false, true).ToArray());
            List<ClsFreeCSI> tempCSIs = new List<ClsFreeCSI>();
            foreach (ClsFreeCSI csi in FreeCSIs)
            {
                // Keeps only free CSIs whose kind matches TextType by the same CSIAN-to-analog
                // rule; a null FreeCSIs throws NullReferenceException in the foreach.
                if (csi.Type == (TextType == eTextTypes.CSIAN.ToString() ? eADType.Analog : eADType.Digital))
                {
                    tempCSIs.Add(csi);
                }
            }
            foreach (ClsFreeCSI csi in tempCSIs)
            {
                retValue.Add(csi);
            }
            retValue.Insert(0, NOT_ASSIGNED);
            return retValue;
        }

        public List<string> PossibleValuesTexts(aClsResMem Source, List<ClsFreeCSI> FreeCSIs)
        {
            List<string> retValue = new List<string>();
            foreach (object psbl in this.PossibleValues(Source, FreeCSIs))
            {// only for CmbBox values
                retValue.Add(psbl.ToString());
            }
            return retValue;
        }

        public FieldCSI(string _TextType, ClsTexts<ClsText> Source)
            : base(_TextType)
        {
            this.Texts = Source;
        }
        public FieldCSI(string _TextType, aClsResMem Source, List<ClsFreeCSI> FreeCSIs)
            : base(_TextType)
        {
            this.ResMem = Source;
            this.FreeCSIs = FreeCSIs;
        }

        /// <summary>
        /// Sets the index directly without raising ValueChanged, so Value reads back NOT_ASSIGNED.
        /// </summary>
        public override void SetFirstValue()
        {
            m_Value = 0; // NOT_ASSIGNED;
        }
    }
}
