/*
 * Holds a link to a CSI as a 16-bit index, with 0 meaning not assigned, and resolves it to a
 * display entry from a choice list whose content depends on LinkType. There are two list builders:
 * one uses a text collection, the other a resource memory with a free-CSI list. The constructor
 * used decides which applies, and the Value getter tries the text collection first. The lists
 * combine analog texts and free CSIs, digital texts and free CSIs, and one fixed CSI per special
 * alarm, in a different order in each builder. The resolved or raw display text is cached in
 * stringValue for IsValid and IsAssigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using telvedor.Ixnera;

namespace telvedor
{
    /// <summary>
    /// specific for CSILink
    /// including translation
    /// </summary>
    public sealed class FieldCSILink : aClsFieldXXXLink, IFieldValue_CSILink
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
        /// Only read in resource-memory mode; SetFreeCSIs can replace it after construction.
        /// </summary>
        private List<ClsFreeCSI> FreeCSIs;

        /// <summary>
        /// Cached display text. IsValid and IsAssigned fill it from Value only while it is null or
        /// whitespace, and the Value setter overwrites it, so after the first fill they stop
        /// calling the lookup.
        /// </summary>
        private string stringValue;

        public void SetFreeCSIs(List<ClsFreeCSI> freeCSIs)
        {
            this.FreeCSIs = freeCSIs;
        }

        public override bool IsValid
        {
            get
            {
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
                // Index 0 short-circuits to NOT_ASSIGNED before any list is built.
                if (m_Value == 0) return NOT_ASSIGNED;

                // recover name from index
                List<object> vals = null;
                if (this.Texts != null)
                {
                    vals = this.PossibleValues(this.Texts);
                }
                else if (this.ResMem != null && this.FreeCSIs != null)
                {
                    vals = this.PossibleValues(this.ResMem, this.FreeCSIs);
                }
                else
                {
                    // With neither source set the stored index cannot be resolved.
                    return INVALID_VALUE_;
                }
                // Matches on the prefix "[" plus the index, e.g. index 7 looks for a text starting
                // "[7" not followed by another digit. The first entry in list order wins, and that order differs between the two
                // sources.
                object val = vals.FirstOrDefault(IsEntryOfValue);
                if (val != null)
                {
                    return val;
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
                    // NOT_ASSIGNED is matched exactly; any other string must parse as a 16-bit
                    // number.
                    if (((string)value) == NOT_ASSIGNED)
                    {
                        m_Value = 0;
                        stringValue = NOT_ASSIGNED;
                    }
                    else
                    {
                        ushort parsedUInt;
                        if (ushort.TryParse(Convert2.ToCoreF(((string)value)), out parsedUInt))
                        {
                            m_Value = parsedUInt;
                            // The cache keeps the raw input string, not the resolved list entry.
                            stringValue = (string)value;
                        }
                        else
                        {
                            stringValue = INVALID_VALUE_;
                            // m_Value is untouched because the parse went to a local, and
                            // ValueChanged is not raised since the throw leaves the setter.
                            throw new Core5Exception(string.Format("invalid value: {0}", value));
                        }
                    }
                }
                else if (value is ushort || value is int)
                {
                    m_Value = Convert.ToUInt16(value);
                    // Value.ToString() runs the full lookup, so the cache gets the resolved entry
                    // text, or INVALID_VALUE_ if no entry matches, or NOT_ASSIGNED for 0.
                    stringValue = Value.ToString();
                }
                else if (value is sql.ClsText)
                {
                    ClsText val = value as sql.ClsText;
                    if (val != null)
                    {
                        // The Seq of the text becomes the index.
                        m_Value = Convert.ToUInt16(val.Seq);
                        stringValue = val.ToString();
                    }
                }
                // Reached for any value type, so a value of another type leaves the index
                // unchanged yet still raises ValueChanged.
                if (ValueChanged != null)
                {
                    ValueChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// created as needed, no caching
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public override List<object> PossibleValues(ClsTexts<ClsText> source)
        {
            // No NOT_ASSIGNED entry is added here; PossibleValuesTexts prepends it. Full gathers
            // every group in the order analog, digital, special alarms.
            List<object> retValue = new List<object>();
            // all analogue
            if (LinkType == eCSILinkType.Analog_PPS || this.LinkType == eCSILinkType.Full)
            {
                retValue.AddRange(source.SoftGetItems(eTextTypes.CSIAN.ToString(), Language, true));
                // Free CSIs come from the global application settings and are added as strings;
                // when Ds5 is null they are skipped while the texts are still added.
                if (Sdo.Mk5Src.AppSettings.Ds5 != null)
                {
                    retValue.AddRange(Sdo.Mk5Src.AppSettings.Ds5.FreeCSIs.GetCSIs(eADType.Analog).Select(csi => csi.ToString()));
                }
            }
            // all digital
            if (LinkType == eCSILinkType.Digital_PPS || this.LinkType == eCSILinkType.Full)
            {
                retValue.AddRange(source.SoftGetItems(eTextTypes.CSIDIG.ToString(), Language, true));
                if (Sdo.Mk5Src.AppSettings.Ds5 != null)
                {
                    retValue.AddRange(Sdo.Mk5Src.AppSettings.Ds5.FreeCSIs.GetCSIs(eADType.Digital).Select(csi => csi.ToString()));
                }
            }
            // fixed AN CSI
            if (LinkType == eCSILinkType.Special_Alarm || this.LinkType == eCSILinkType.Full)
            {
                foreach (ClsAppDefSpecAlarm alarm in Sdo.Mk5Src.App.SpecAlarms)
                {
                    foreach (ClsParamInfo param in alarm.SdoDef.ParamInfos)
                    {
                        if (param.IsFixedCSI)
                        {
                            int offset = 0;
                            if (param.Type == eParamType.Fix_CSI_os)
                            {
                                offset = alarm.Offset;
                            }

                            // The CSI number is the parameter name as an integer plus the alarm
                            // offset for Fix_CSI_os, e.g. name "40" with offset 3 gives 43. The
                            // break keeps only the first fixed-CSI parameter of each alarm.
                            retValue.Add(new ClsFreeCSI(Convert.ToInt32(param.Name) + offset, eADType.Analog, alarm.DispName).ToString());
                            break;
                        }
                    }
                }
            }
            return retValue;
        }
        public override List<string> PossibleValuesTexts(ClsTexts<ClsText> source)
        {
            List<string> retValue = new List<string>() { NOT_ASSIGNED };
            foreach (object psbl in this.PossibleValues(source))
            {
                retValue.Add(psbl.ToString());
            }
            return retValue;
        }

        public List<object> PossibleValues(aClsResMem source, List<ClsFreeCSI> freeCSIs)
        {
            // Builds the same groups as the text-collection list but in the order special alarms,
            // analog, digital, and adds free CSIs as objects rather than strings.
            List<object> retValue = new List<object>();
            // Special alarms
            if (LinkType == eCSILinkType.Special_Alarm || this.LinkType == eCSILinkType.Full)
            {
                foreach (ClsAppDefSpecAlarm alarm in Sdo.Mk5Src.App.SpecAlarms)
                {
                    foreach (ClsParamInfo param in alarm.SdoDef.ParamInfos)
                    {
                        if (param.IsFixedCSI)
                        {
                            int offset = Convert.ToInt32(param.Name);
                            if (param.Type == eParamType.Fix_CSI_os)
                            {
                                offset += alarm.Offset;
                            }

                            retValue.Add(new ClsFreeCSI(offset, eADType.Analog, alarm.DispName));
                            break;
                        }
                    }
                }
            }
            // All CSI AN
            if (LinkType == eCSILinkType.Analog_PPS || this.LinkType == eCSILinkType.Full)
            {
                retValue.AddRange(source.GetTextsFromResLang(eTextTypes.CSIAN.ToString(), Language, false, true).ToArray());
                List<ClsFreeCSI> temp = new List<ClsFreeCSI>();
                // The free CSIs come from the argument, filtered by kind; a null list throws when
                // the analog or digital group is built.
                foreach (ClsFreeCSI csi in freeCSIs)
                {
                    if (csi.Type == eADType.Analog)
                    {
                        temp.Add(csi);
                    }
                }
                retValue.AddRange(temp);
            }
            // All CSI DIG
            if (LinkType == eCSILinkType.Digital_PPS || this.LinkType == eCSILinkType.Full)
            {
                // Add digital CSIs
                retValue.AddRange(source.GetTextsFromResLang(eTextTypes.CSIDIG.ToString(), Language, false, true).ToArray());
                List<ClsFreeCSI> temp = new List<ClsFreeCSI>();
                foreach (ClsFreeCSI csi in freeCSIs)
                {
                    if (csi.Type == eADType.Digital)
                    {
                        temp.Add(csi);
                    }
                }
                retValue.AddRange(temp);
            }
            return retValue;
        }
        public List<string> PossibleValuesTexts(aClsResMem source, List<ClsFreeCSI> freeCSIs)
        {
            // NOT_ASSIGNED is always the first combo-box entry, followed by the entries in builder
            // order.
            List<string> retValue = new List<string>() { NOT_ASSIGNED };
            foreach (object psbl in this.PossibleValues(source, freeCSIs))
            {// only for CmbBox values
                retValue.Add(psbl.ToString());
            }
            return retValue;
        }


        public eCSILinkType LinkType
        {
            get
            {
                // Parsed on every access from the visual's UnitOrType text, ignoring case;
                // Enum.Parse throws ArgumentException when the text names no member.
                return (eCSILinkType)Enum.Parse(typeof(eCSILinkType), this.Visual.VisInfoPar.UnitOrType, true);
            }
        }
        /// <summary>
        /// Neither constructor passes a text type to the base; the constructor used fixes the
        /// lookup mode.
        /// </summary>
        public FieldCSILink(ClsTexts<ClsText> source)
        {
            this.Texts = source;
        }
        public FieldCSILink(aClsResMem source, List<ClsFreeCSI> freeCSIs)
        {
            this.ResMem = source;
            this.FreeCSIs = freeCSIs;
        }
    }
}
