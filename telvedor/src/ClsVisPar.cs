/*
 * Wraps one field so it can be shown and edited. The wrapper registers itself as the field's
 * visual, picks a display name, and converts values between the field's memory unit and a display
 * unit through Dc5.UnitDefs. SetValue parses the input, converts it to the memory unit and checks
 * it against the legal, min/max and illegal lists before writing the field. GetDispText goes the
 * other way and formats the text according to the field kind. Hiding depends on hider entries in
 * VisInfoPar, which are matched against other fields of the same Sdo.
 */
using telvedor.Ixnera;
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace telvedor
{
    /// <summary>
    /// VariablePar is the Mk5 specific specialization of aClsVis
    /// </summary>
    public class ClsVisPar : aClsVis
    {
        private aClsField m_Field;
        public aClsField Field
        {
            get { return m_Field; }
            // The setter also stores this wrapper as the field's Visual, so code that holds only
            // the field, such as CheckHiderLink, can reach its visual name and display text.
            set { m_Field = value; value.Visual = this; }
        }

        public ClsVisInfoPar VisInfoPar;
        public ClsUnitSettings UnitSettings;

        public override bool IsSl
        {
          get { return Field is IFieldSl; }
        }

        public bool IsNew { get; set; }

        /// <summary>
        /// True if the parameter has been set null by the Special check
        /// ( i.e. unable to be changed )
        /// </summary>
        public bool IsLocked
        {
            get { return Field.SpecialLocked; }
        }

        public bool IsDisabled
        {
            get { return Field.Disabled; }
        }

        public bool IsHidden
        {
            // Reading this property can show a message box, because a matching hider calls
            // CheckHiderLink.
            get { return IsVisualizationParameterHidden() || !Field.Visible; }
        }
        

        public ClsVisPar(string name, aClsField field, ClsVisInfoPar visualinfoParameter)
        {
            if (field == null)
            {
                throw new Core5Exception("Constructor visual parameter has received a null parameter field");
            }
            Field = field;
            VisInfoPar = visualinfoParameter;
            // A non-empty alternative name from the visual info replaces the name passed in.
            Name = visualinfoParameter.Alternative_Name == string.Empty ? name : visualinfoParameter.Alternative_Name;
        }

        /// <summary>
        /// Returns true at the first hider whose address resolves to a parameter of this field's
        /// Sdo and whose field's Int64Value equals the hider's Value. For example, a hider with
        /// Value 2 hides this parameter while that field holds 2. Hiders with an unknown address or
        /// no field are skipped.
        /// </summary>
        private bool IsVisualizationParameterHidden() 
        {
            foreach (ClsVisInfoHider hider in VisInfoPar.Hiders)
            {
                ClsParamInfo pinfo = Field.Sdo.SdoDef.GetParamInfo(hider.SdoAddr);
                if (pinfo != null)
                {
                    aClsField temp = Field.Sdo[pinfo.Name, true];
                    if (temp != null && temp.Int64Value == hider.Value)
                    {
                        CheckHiderLink(temp);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Acts only on link fields with a non-zero value. Answering Yes sets the value to 0. It
        /// describes the hiding field by its visual name and display text when it has a visual, and
        /// by its raw name and value otherwise.
        /// </summary>
        private void CheckHiderLink(aClsField listingField)
        {
            if (Field is aClsFieldXXXLink && Field.Int64Value != 0)
            {
                string listingFieldName = listingField.Visual == null ? listingField.Name : listingField.Visual.Name;
                string listingFieldValue = listingField.Visual == null ? listingField.Value.ToString() : listingField.Visual.GetDispText();

                DialogResult res = MessageBox.Show("If " + listingFieldName + " is " + listingFieldValue + ", " + Name + " will be hidden. However, this link is still assigned to " + GetDispText() + "\n\nDo you want to remove this link?", "Remove invisible parameter value?", MessageBoxButtons.YesNo);
                if (res == DialogResult.Yes)
                {
                    Field.Value = 0;
                }
            }
        }


        #region MemUnit

        public string MemUnit
        {
            get
            {
                // A non-empty UnitOrType from the visual info takes precedence over the field's
                // SpecialUnit.
                if (VisInfoPar.UnitOrType != string.Empty && VisInfoPar.UnitOrType != null)
                {
                    return VisInfoPar.UnitOrType;
                }
                return Field.SpecialUnit;
            }
        }

        private Ixnera.ClsDc5 Dc5 { get { return Field.Sdo.SdoDef.Dc5; } }
        
        #endregion MemUnit

        #region Value

        public bool SetValue(object value)
        {
            double temp;
            // Commas become dots and the text is parsed with the invariant culture, allowing only
            // a sign and a decimal point. So "-1,5" gives -1.5, while text such as "1e3" or "1
            // 000" fails and is stored unchanged.
            if (!double.TryParse(value.ToString().Replace(',','.'), NumberStyles.AllowLeadingSign|NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out temp))
            {
                //In Mk5 only one field type has non numeric value and this cah be set so easily
                Field.Value = value;
                return true;
            }

            // The input is taken to be in the display unit and becomes a long in the memory unit.
            long newValue = ConvertToMemUnit(temp);

            // These two field kinds skip every range and list check and are written directly.
            if (!(Field is IFieldSl) && !(Field is IFieldBc))
            {
                try
                {
                    // A legal value wins over all later checks. For example, with MinValue 10 and
                    // 0 listed as legal, an input of 0 is stored as 0.
                    foreach (long l in VisInfoPar.LegalValues)
                    {
                        if (l == newValue)
                        {
                            Field.Value = newValue;
                            return true;
                        }
                    }
                    // Out-of-range values are clamped and still stored. For example, with MaxValue
                    // 100, an input of 150 shows a warning and writes 100, unless 100 is also an
                    // illegal value.
                    if (newValue < VisInfoPar.MinValue)
                    {
                        newValue = VisInfoPar.MinValue;
                        MessageBox.Show("Value too small!");
                    }
                    if (newValue > VisInfoPar.MaxValue)
                    {
                        newValue = VisInfoPar.MaxValue;
                        MessageBox.Show("Value too big!");
                    }
                    // An illegal value, including one produced by clamping, leaves the field
                    // unchanged and returns false.
                    foreach (long il in VisInfoPar.IllegalValues)
                    {
                        if (newValue == il)
                        {
                            MessageBox.Show(il + " is defined as an illegal value for " + Field.Name);
                            return false;
                        }
                    }
                }
                catch { }
            }
            // Reached when the checks are skipped or pass, and also when they throw, because the
            // empty catch above swallows the exception.
            Field.Value = newValue;
            return true;
        }

        private long ConvertToMemUnit(double value)
        {
            return Convert.ToInt64(Dc5.UnitDefs.Convert(GetDispUnit(), MemUnit, value));
        }

        private double ConvertToDispUnit(double value)
        {
            return Convert.ToDouble(Dc5.UnitDefs.Convert(MemUnit, GetDispUnit(), value));
        }
        /// <summary>
        /// Uses the unit that UnitSettings maps the memory unit to. It falls back to the memory
        /// unit when there are no settings or the mapping is null or empty.
        /// </summary>
        public string GetDispUnit()
        {
            if (UnitSettings != null)
            {
                string newUnit = UnitSettings.GetNewUnit(Dc5, MemUnit);
                if (newUnit != null && newUnit != string.Empty)
                {
                    return newUnit;
                }
            }
            return MemUnit;
        }

        /// <summary>
        /// Bit-coded fields join the names of their set bits, such as "A / B". Function-area fields
        /// do the same with App.FunctionArea names and ignore bits past the end of that list. Both
        /// return "None Set" when nothing is set.
        /// </summary>
        public string GetDispText()
        {
            if (Field is aClsFieldBc)
            {
                string disp = string.Empty;

                foreach (ClsBitCodingBitObj bcobj in ((ClsBitCodingBitObj[])(Field.Value)))
                {
                    if (bcobj.Value)
                    {
                        disp += (disp == string.Empty ? string.Empty : " / ") + bcobj.Name;
                    }
                }
                if (disp != string.Empty)
                {
                    return disp;
                }
                else
                {
                    return "None Set";
                }
            }
            else if (Field is FieldFA)
            {
                string disp = string.Empty;
                BitArray ba = (BitArray)Field.Value;

                for (int i = 0; i < ba.Length; i++)
                {
                    if (ba[i] && i < Field.Sdo.Mk5Src.App.FunctionArea.Count)
                    {
                        disp += (disp == string.Empty ? string.Empty : " / ") + Field.Sdo.Mk5Src.App.FunctionArea[i];
                    }
                }
                if (disp != string.Empty)
                {
                    return disp;
                }
                else
                {
                    return "None Set";
                }
            }
            else if (Field is ICheckArea)
            {
                return FrmEditCA.GetCaText((FieldCA128)Field);
            }
            else
            {
                double temp = 0;
                // IP fields are returned as their text, so they never go through the numeric parse
                // and unit conversion.
                if (Field is FieldIP)
                {
                    return Field.ToString();
                }
                // This parse uses the current culture and default styles, unlike SetValue. Text
                // that does not parse is returned unchanged.
                if (!double.TryParse(Field.ToString(), out temp))
                {
                    return Field.ToString();
                }
                return ConvertToDispUnit(temp).ToString();
            }
        }

        /// <summary>
        /// Removes every match of the pattern from the display text.
        /// </summary>
        public string GetDispTextWithout(string regex)
        {
            return Regex.Replace(GetDispText(), regex, string.Empty);
        }
        #endregion

        public string GetPIDocumentation()
        {
            // Returns an empty string when the field or its ParamInfo is missing.
            return Field == null || Field.ParamInfo == null ? string.Empty : Field.ParamInfo.Documentation.Text;
        }
    }
}
