using System;
using System.Collections.Generic;
using System.Linq;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using telvedor.Ixnera;
using System.Windows.Forms;

namespace telvedor
{
    /// <summary>
    /// specific for MPL_IData_Counter_Link
    /// including translation
    /// </summary>
    public sealed class FieldCounterLink : aClsFieldXXXLink, IFieldValue_MPL_IData_Counter_Link
    {
        public override event EventHandler ValueChanged;

        /// <summary>
        /// used if Telvedor UI with .txt files
        /// </summary>
        private ClsTexts<ClsText> Texts;

        /// <summary>
        /// used if MK5 UI with device files
        /// </summary>
        private aClsResMem ResMem;

        /// <summary>
        /// Cached display text of the current value. The setter writes it, and IsValid and
        /// IsAssigned fill it from Value only while it is blank.
        /// </summary>
        private string stringValue;

        public override bool IsValid
        {
            get
            {
                // Once filled, the cache is kept until the setter replaces it, even if the text
                // sources change in the meantime.
                if (string.IsNullOrWhiteSpace(stringValue))
                {
                    stringValue = Value.ToString();
                }
                return stringValue != INVALID_VALUE_;
            }
        }

        public override bool IsAssigned
        {
            get
            {
                if (string.IsNullOrWhiteSpace(stringValue))
                {
                    stringValue = Value.ToString();
                }
                return stringValue != NOT_ASSIGNED && IsValid;
            }
        }

        public override object Value
        {
            get
            {
                // Index 0 is reserved for "not assigned" and never goes to a text lookup.
                if (m_Value == 0) return NOT_ASSIGNED;

                // recover name from index
                if (Texts != null)
                {// with .txt files (Telvedor UI)
                    // The lookup uses language, text type "COUNT" and the stored index; a null
                    // result falls through to INVALID_VALUE_.
                    ClsText res = Texts[Language, "COUNT", m_Value];
                    if (res != null)
                    {
                        return res;
                    }
                }
                else if (ResMem != null)
                {// with device files (MK5 UI)
                    // Device-file entries are matched by the text prefix "[" plus the index, e.g.
                    // index 12 looks for a text starting "[12" not followed by another digit. The
                    // first entry in list order that matches wins.
                    object res = this.PossibleValues(ResMem).FirstOrDefault(IsEntryOfValue);
                    if (res != null)
                    {
                        return res;
                    }
                }

                return INVALID_VALUE_;
            }
            set
            {
                if (value is string)
                { // lengths of CSV values can be 0->2 
                    if (((string)value) == NOT_ASSIGNED)
                    {
                        m_Value = 0;
                        stringValue = NOT_ASSIGNED;
                    }
                    else
                    {
                        ushort parsedUInt;
                        // The text goes through Convert2.ToCoreF before parsing; anything
                        // non-numeric or outside 0..65535 fails.
                        if (ushort.TryParse(Convert2.ToCoreF(((string)value)), out parsedUInt))
                        {
                            m_Value = parsedUInt;
                            stringValue = (string)value;
                        }
                        else
                        {
                            // The cache is marked invalid before the throw, so IsValid reports
                            // false afterwards while m_Value keeps its previous number.
                            stringValue = INVALID_VALUE_;
                            throw new Core5Exception(string.Format("invalid value: {0}", value));
                        }
                    }
                }
                else if (value is ushort || value is int)
                {
                    // Convert.ToUInt16 throws for an int outside 0..65535. m_Value is set first so
                    // that the Value reread below yields the new name.
                    m_Value = Convert.ToUInt16(value);
                    stringValue = Value.ToString();
                }
                else if (value is sql.ClsText)
                {
                    ClsText val = value as ClsText;
                    if (val != null)
                    {
                        // The text's Seq becomes the stored index, and its own text becomes the
                        // cache.
                        m_Value = Convert.ToUInt16(val.Seq);
                        stringValue = val.ToString();
                    }
                }

                // Raised after every setter call, including value types no branch handles, which
                // leave the value unchanged.
                if (this.ValueChanged != null)
                {
                    this.ValueChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// created as needed, no caching
        /// dynamic since app def info is needed,
        /// but there's an alternative available
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public override List<object> PossibleValues(ClsTexts<ClsText> source)
        {
            // all counter
            List<object> retValue = new List<object>();
            // Only counters defined in the app are listed, each with the first "COUNT" text for
            // its MPL; counters without a text are left out.
            foreach (ClsAppCounter appCounter in Sdo.Mk5Src.App.Counters)
            {// only those that are defined in the app
                ClsText[] res = source.SoftGetItems("COUNT", appCounter.Mpl, Language, false);
                if (res.Length >= 1)
                {
                    retValue.Add(res[0]);
                }
            }
            return retValue;
        }
        public override List<string> PossibleValuesTexts(ClsTexts<ClsText> source)
        {
            // NOT_ASSIGNED goes first, so the first combo box entry is the unassigned one.
            List<string> retValue = new List<string>() { NOT_ASSIGNED };
            foreach (object psbl in this.PossibleValues(source))
            {// only for CmbBox values
                retValue.Add(psbl.ToString());
            }
            return retValue;
        }

        public List<object> PossibleValues(aClsResMem source)
        {
            List<object> retValue = new List<object>();
            // Only the first counter object is read, and counters with Status 0 are skipped.
            if (Sdo.Mk5Src.Counters.Count > 0)
            {
                foreach (ClsSdoCounter.CtrField ctr in ((ClsSdoCounter)Sdo.Mk5Src.Counters[0]).Counters)
                {// only those that are defined in the app
                    if (ctr.Status.Int64Value != 0)
                    {
                        string val = source.GetTextFromResLang("COUNT", Language, (int)ctr.MPL.Int64Value, true, true);
                        if (!string.IsNullOrEmpty(val))
                        {
                            retValue.Add(val);
                        }
                    }
                }
            }
            return retValue;
        }
        public List<string> PossibleValuesTexts(aClsResMem source)
        {
            List<string> retValue = new List<string>() { NOT_ASSIGNED };
            foreach (object psbl in this.PossibleValues(source))
            {// only for CmbBox values
                retValue.Add(psbl.ToString());
            }
            return retValue;
        }


        /// <summary>
        /// Each constructor sets one source only; when Texts is set the getter never looks at
        /// ResMem.
        /// </summary>
        public FieldCounterLink(ClsTexts<ClsText> source)
        {
            this.Texts = source;
        }
        public FieldCounterLink(aClsResMem source)
        {
            this.ResMem = source;
        }
    }
}
