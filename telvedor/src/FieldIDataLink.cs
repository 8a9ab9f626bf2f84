using System;
using System.Collections.Generic;
using System.Linq;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using telvedor.Ixnera;

namespace telvedor
{
    /// <summary>
    /// specific for MPL_IData_Counter_Link
    /// including translation
    /// </summary>
    public sealed class FieldIDataLink : aClsFieldXXXLink, IFieldValue_MPL_IData_Counter_Link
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
        /// Cached display text; the setter writes it, and IsValid and IsAssigned fill it while it
        /// is blank.
        /// </summary>
        private string stringValue;

        public override bool IsValid
        {
            get
            {
                // Once filled, the cache is kept until the setter replaces it, even if the text
                // sources change.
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

                if (this.Texts != null)
                {// with .txt files (Telvedor UI)
                    // The lookup uses language, text type "IDATA" and the stored index; null falls
                    // through to INVALID_VALUE_.
                    ClsText retValue = this.Texts[Language, "IDATA", m_Value];
                    if (retValue != null)
                    {
                        return retValue;
                    }
                }
                else if (this.ResMem != null)
                {// with devices files (MK5 UI)
                    // Matched by the prefix "[" plus the index, e.g. index 5 looks for a text
                    // starting "[5" not followed by another digit. The first entry in list order wins.
                    object retValue = PossibleValues(this.ResMem).FirstOrDefault(IsEntryOfValue);
                    if (retValue != null)
                    {
                        return retValue;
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
                        // The text goes through Convert2.ToCoreF; non-numeric text or a number
                        // outside 0..65535 fails.
                        if (ushort.TryParse(Convert2.ToCoreF(((string)value)), out parsedUInt))
                        {
                            m_Value = parsedUInt;
                            stringValue = (string)value;
                        }
                        else
                        {
                            // The cache is marked invalid before the throw, so IsValid reports
                            // false while m_Value keeps its previous number.
                            stringValue = INVALID_VALUE_;
                            throw new Core5Exception(string.Format("invalid value: {0}", value));
                        }
                    }
                }
                else if (value is ushort || value is int)
                {
                    // Convert.ToUInt16 throws for an int outside 0..65535. m_Value is set first so
                    // the Value reread resolves the new index.
                    m_Value = Convert.ToUInt16(value);
                    stringValue = Value.ToString();
                }
                else if (value is sql.ClsText)
                {
                    ClsText val = value as ClsText;
                    if (val != null)
                    {
                        // The text's Seq becomes the index, and its own text becomes the cache.
                        m_Value = Convert.ToUInt16(val.Seq);
                        stringValue = val.ToString();
                    }
                }

                // Raised after every setter call, including value types no branch handles.
                if (this.ValueChanged != null)
                {
                    this.ValueChanged(this, new EventArgs());
                }
            }
        }



        /// <summary>
        /// created as needed, no caching
        /// dynamic since app def info is needed, but there's an alternative available
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public override List<object> PossibleValues(ClsTexts<ClsText> source)
        {
            List<object> retValue = new List<object>();
            // Only IDatas defined in the app are listed, each with the first "IDATA" text for its
            // MPL; those without a text are left out.
            foreach (ClsAppIData appCnt in Sdo.Mk5Src.App.IDatas)
            {// only those that are defined in the app
                ClsText[] res = source.SoftGetItems("IDATA", appCnt.Mpl, Language, false);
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

        /// <summary>
        /// List of IDatas that are defined in the current processor instance
        /// </summary>
        /// <param name="source">Texts file info containing ALL IDatas as defined for this device</param>
        /// <returns></returns>
        public List<object> PossibleValues(aClsResMem source)
        {
            List<object> retValue = new List<object>();
            // Only the first IData object is read; entries with Status 0 are skipped, as are those
            // without a text.
            if (Sdo.Mk5Src.IDatas.Count > 0)
            {
                foreach (ClsSdoIData.IDataField ctr in ((ClsSdoIData)Sdo.Mk5Src.IDatas[0]).IDatas)
                {// only those that are defined in the app
                    if (ctr.Status.Int64Value != 0)
                    {
                        string val = source.GetTextFromResLang("IDATA", Language, (int)ctr.MPL.Int64Value, true, true);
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
        public FieldIDataLink(ClsTexts<ClsText> source)
        {
            this.Texts = source;
        }
        public FieldIDataLink(aClsResMem source)
        {
            this.ResMem = source;
        }
    }
}
