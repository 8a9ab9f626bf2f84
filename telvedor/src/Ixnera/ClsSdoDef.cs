/*
 * Models one SDO definition: its hexadecimal index, name, version, type, lock and release state,
 * and an ordered list of parameter entries. The widths of those entries define each entry's
 * address, and visual and relation entries refer to parameters by those addresses. The XML
 * constructor and ToXML mirror each other: attributes on the sdo element, then memorydef,
 * visualdef and relationaldef children, which the loader reads strictly by child position 0, 1 and
 * 2. Editing methods insert, delete or retype parameter entries, then shift or drop the visual and
 * relation entries whose addresses move. They ask the user through dialogs when saved parameters
 * are affected. Serializing marks every parameter entry as saved, which switches those
 * confirmations on for later edits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using telvedor.Ixnera;
using System.Windows.Forms;
using System.Globalization;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using System.Linq;


namespace telvedor.Ixnera
{
    /// <summary>
    /// Addresses are not stored on parameter entries; every lookup recomputes them by summing
    /// widths from the start of ParamInfos, so any insert or removal in that list shifts the
    /// address of everything after it.
    /// </summary>
    public class ClsSdoDef
    {
        /// <summary>
        /// Empty means unlocked; CanEdit lets any user edit an unlocked, unreleased definition, but
        /// only the named user once this is set.
        /// </summary>
        public string LockedBy = string.Empty;
        public string Name;
        public string Comments=string.Empty;
        public string CreatedBy = string.Empty;
        public string ReleasedBy = string.Empty;
        public string SmartHelp=string.Empty;
        public string HelpText=string.Empty;
        /// <summary>
        /// Null when the attribute is absent or its text matches none of the accepted date formats.
        /// </summary>
        public DateTime? CreatedOn;
        public DateTime? ReleasedOn;
        /// <summary>
        /// Stays 0 unless loaded from XML or set by a caller; GetAppsWhereUsed matches usages on
        /// index and version together, so two versions of one index count as separate definitions.
        /// </summary>
        public int Version;
        /// <summary>
        /// Backing field for Released, so that the property's validity check runs before any change
        /// to true.
        /// </summary>
        private bool released;
        /// <summary>
        /// Order is significant: an entry's address is the sum of the widths of all entries before
        /// it.
        /// </summary>
        public ClsParamInfoList ParamInfos = new ClsParamInfoList();
        /// <summary>
        /// Flat list in which a header entry is followed by the parameter entries marked Bounded
        /// with that Header; AddVisualInfo rebuilds the XML nesting from this order.
        /// </summary>
        public List<aClsVisInfo> VisualInfo = new List<aClsVisInfo>();
        /// <summary>
        /// Each relation refers to parameters by address, so parameter edits have to move or drop
        /// these entries.
        /// </summary>
        public List<aClsRelInfo> RelationInfos = new List<aClsRelInfo>();

        public eSdoType SdoType;
        /// <summary>
        /// Example: Index 8192 with name X and version 3 reads as "2000 - X v3".
        /// </summary>
        public string Disp
        {
            get { return string.Format("{0} - {1} v{2}", IndexAsString, Name, Version); }
        }
        public bool Released
        {
            get { return released; }
            // Turning release on is refused with a message box, leaving the flag unchanged, if any
            // parameter entry reports IsValid false; turning it off always succeeds.
            set
            {
                if (value)
                {
                    foreach (ClsParamInfo paramInfo in ParamInfos)
                    {
                        if (!paramInfo.IsValid)
                        {
                            MessageBox.Show("Try to released SDO <" + Disp + ">, but not all parameters are valid\nSDO stays unreleased.");
                            return;
                        }
                    }
                }

                released = value;
            }
        }
        public ClsDc5 Dc5;
        public ushort Index;
        /// <summary>
        /// Short tag for the type: empty for Normal, SA or RTD otherwise; any other enum value
        /// throws Core5Exception naming this definition.
        /// </summary>
        public string DispSdoType
        {
            get
            {
                switch (SdoType)
                {
                    case eSdoType.Normal: return string.Empty;
                    case eSdoType.Special_Alarm: return "SA";
                    case eSdoType.Realtime_Data: return "RTD";
                    default:
                        throw new Core5Exception(string.Format("Unknown SDO-Type: {0} in SDO {1}", SdoType, Disp));
                }
            }
        }
        /// <summary>
        /// Index rendered as uppercase hexadecimal without padding, so 8192 becomes "2000" and 10
        /// becomes "A"; the setter parses hex, so "ff" gives 255, and text that is not hex or
        /// exceeds FFFF throws.
        /// </summary>
        public string IndexAsString
        {
            get
            {
                return Convert.ToString(Index, 16).ToUpperInvariant();
            }
            set
            {
                Index = Convert.ToUInt16(value, 16);
            }
        }

        /// <summary>
        /// Builds a fresh, unreleased definition with version 0 and the current local time as
        /// creation date; the index string goes through IndexAsString, so it must be hexadecimal.
        /// </summary>
        public ClsSdoDef(ClsDc5 dc5, string name, string index, eSdoType sdoType, string author)
        {
            Dc5 = dc5;
            Name = name;
            IndexAsString = index;
            SdoType = sdoType;
            CreatedBy = author;
            CreatedOn = DateTime.Now;
        }

        #region DC5 input
        /// <summary>
        /// Reads an sdo element shaped the way ToXML writes it; a null node or a null dc5 throws
        /// ArgumentNullException before anything is read.
        /// </summary>
        public ClsSdoDef(ClsDc5 dc5, XmlNode sdoNode)
        {
          

            if (sdoNode == null) throw new ArgumentNullException("sdoNode");
            Dc5 = dc5 ?? throw new ArgumentNullException("dc5");

            // Because LoadParameters runs before LoadParameterInfo, Released is assigned while
            // ParamInfos is still empty, so its validity check never blocks the stored value at
            // load time.
            LoadParameters(sdoNode);
            LoadParameterInfo(sdoNode);
            LoadVisualInfo(sdoNode);
            LoadRelationInfo(sdoNode);
        }

        /// <summary>
        /// Leaves Dc5 null; AddParameters and GetAppsWhereUsed dereference Dc5, so it must be
        /// assigned before those are used.
        /// </summary>
        public ClsSdoDef()
        {
        }

        private void LoadParameters(XmlNode sdoNode)
        {
            // GetNamedItem returns null for a missing attribute, so name, index, SdoType,
            // released, version, Comments and SmartHelp must all be present or reading Value
            // throws.
            Name = sdoNode.Attributes.GetNamedItem("name").Value;
            IndexAsString = sdoNode.Attributes.GetNamedItem("index").Value;
            // Spaces become underscores, so a stored "Special Alarm" parses as Special_Alarm; the
            // enum's own ToString form, which AddParameters writes, parses unchanged.
            SdoType = (eSdoType)Enum.Parse(typeof(eSdoType), sdoNode.Attributes.GetNamedItem("SdoType").Value.Replace(' ', '_'));
            // LockedBy is read through Core5Funcs.getAttValue rather than GetNamedItem;
            // AddParameters leaves this attribute out for format 7 and later when it is empty.
            LockedBy = Core5Funcs.getAttValue(sdoNode, "LockedBy");

            Released = Convert.ToBoolean(sdoNode.Attributes.GetNamedItem("released").Value, CultureInfo.InvariantCulture);
            Version = Convert.ToInt32(sdoNode.Attributes.GetNamedItem("version").Value, CultureInfo.InvariantCulture);

            Comments = sdoNode.Attributes.GetNamedItem("Comments").Value;
            SmartHelp = sdoNode.Attributes.GetNamedItem("SmartHelp").Value;

            // The authorship and date attributes are optional as a group: if any of them is
            // missing, the exception is swallowed and all four are reset, even ones already read.
            try
            {
                CreatedBy = sdoNode.Attributes.GetNamedItem("CreatedBy").Value;
                ReleasedBy = sdoNode.Attributes.GetNamedItem("ReleasedBy").Value;
                
                // The dates are read day-first in these fixed formats. On save they are written
                // in the first of these formats with the invariant culture, so they round-trip in
                // any culture; text in any other form loads as null.
                string[] formats = { "dd/MM/yyyy H:mm:ss", "dd/M/yyyy H:mm:ss",
                    "d/M/yyyy H:mm:ss", "d/MM/yyyy H:mm:ss"
                };
                DateTime dateResult;
                // AssumeLocal marks the parsed value as local time, matching the DateTime.Now
                // values that the constructor and ReleaseBy store.
                if (DateTime.TryParseExact(sdoNode.Attributes.GetNamedItem("CreatedOn").Value, formats, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out dateResult))
                    CreatedOn = dateResult;
                else
                    CreatedOn = null;

                if (DateTime.TryParseExact(sdoNode.Attributes.GetNamedItem("ReleasedOn").Value, formats, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out dateResult))
                    ReleasedOn = dateResult;
                else
                    ReleasedOn = null;
            }
            catch
            {
                CreatedBy = string.Empty;
                ReleasedBy = string.Empty;
                CreatedOn = null;
                ReleasedOn = null;
            }
        }
        /// <summary>
        /// The first child element is the memorydef section; each of its children becomes one
        /// parameter entry in document order, which fixes the addresses.
        /// </summary>
        private void LoadParameterInfo(XmlNode sdoNode)
        {
            foreach (XmlElement parNode in sdoNode.ChildNodes[0].ChildNodes)
                ParamInfos.Add(new ClsParamInfo(this, parNode));
        }
        private void LoadVisualInfo(XmlNode sdoNode)
        {
            // The second child is visualdef. A plain item becomes an unbounded parameter entry,
            // while a groupitem adds a header followed by each child as a bounded entry pointing
            // at that header, giving the flat order AddVisualInfo expects. Any other element name
            // throws.
            foreach (XmlElement visNode in sdoNode.ChildNodes[1])
            {
                if (visNode.Name == "item")
                    VisualInfo.Add(new ClsVisInfoPar(visNode, this));
                else if (visNode.Name == "groupitem")
                {
                    ClsVisInfoHeader visHeaderInfo = new ClsVisInfoHeader(visNode.GetAttribute("name"));
                    VisualInfo.Add(visHeaderInfo);
                    foreach (XmlElement visBoundedItemNode in visNode)
                    {
                        ClsVisInfoPar visBoundedPar = new ClsVisInfoPar(visBoundedItemNode, this);
                        visBoundedPar.Bounded = true;
                        visBoundedPar.Header = visHeaderInfo;
                        VisualInfo.Add(visBoundedPar);
                    }
                }
                else throw new Core5Exception("Unknown type in visual definition: " + visNode.Name);
            }
        }
        private void LoadRelationInfo(XmlNode sdoNode)
        {
            // The third child is relationaldef; children not named relation are skipped without
            // notice.
            foreach (XmlElement relNode in sdoNode.ChildNodes[2])
            {
                if (relNode.Name == "relation")
                {
                    aClsRelInfo relInfo;
                    List<int> sdoIndexes;

                    // The type attribute picks the relation class; an unknown value throws
                    // Core5Exception and aborts the whole load.
                    switch (relNode.Attributes["type"].Value)
                    {
                        case "lowhigh":
                            relInfo = new ClsRelInfoLowHigh(Dc5);
                            break;
                        case "lowhighext":
                            // External low-high relations are kept only when Dc5_Format is above
                            // 12; for 12 or less, continue skips this relation entirely.
                            if (Dc5.Dc5_Format <= 12) continue;

                            string sdoIndAttVal = relNode.Attributes["sdo_ext"]?.Value;

                            int sdoVr;
                            // A missing or non-numeric sdo_ext_ver leaves sdoVr at 0, and a
                            // missing sdo_ext passes null.
                            int.TryParse(relNode.Attributes["sdo_ext_ver"]?.InnerText, out sdoVr);

                            relInfo = new ClsRelInfoLowHighext(Dc5, sdoIndAttVal, sdoVr);
                            break;
                        case "minactmax":
                            relInfo = new ClsRelInfoMinActMax(Dc5);
                            break;
                        case "EmptyCA":
                            relInfo = new ClsRelInfoEmptyCA(Dc5);
                            break;
                        case "Unassigned MPLink":
                            relInfo = new ClsRelInfoUnassLink(Dc5);
                            break;
                        case "Bit Restriction":
                            relInfo = new ClsRelInfoBitRestriction(Dc5);
                            break;
                        case "Bitcode Rule":
                            relInfo = new ClsRelInfoBcRule(Dc5);
                            break;
                        case "Sdo Must Exist":
                            relInfo = new ClsRelInfoSdoMustExist(Dc5);
                            break;
                        default:
                            throw new Core5Exception("Unknown kind of relation: " + relNode.Attributes["type"].Value);
                    }
                    sdoIndexes = new List<int>();
                    // The rel attribute is required; without it, reading Value throws.
                    relInfo.Relation = relNode.Attributes["rel"].Value;
                    // param children collect parameter addresses in document order, and condition
                    // children become conditions, with an empty BcBit taken as 0. Any other child
                    // only shows a message box and is ignored.
                    foreach (XmlElement relChild in relNode.ChildNodes)
                    {
                        if (relChild.Name == "param")
                            sdoIndexes.Add(Convert.ToInt32(relChild.Attributes["sdoaddress"].Value));
                        else if (relChild.Name == "condition")
                            relInfo.Conditions.Add(new ClsConditionsInfo(Convert.ToInt32(relChild.GetAttribute("sdoaddress"), System.Globalization.CultureInfo.InvariantCulture), string.IsNullOrEmpty(relChild.GetAttribute("BcBit")) ? 0 : Convert.ToInt32(relChild.GetAttribute("BcBit"), System.Globalization.CultureInfo.InvariantCulture),Convert.ToInt64(relChild.GetAttribute("value"), System.Globalization.CultureInfo.InvariantCulture)));
                        else
                            MessageBox.Show("strange kind of relationparameter" + relChild.Name);

                    }
                    // Addresses are handed to the relation only after all of its children have
                    // been read.
                    relInfo.SetAllParams(sdoIndexes);
                    RelationInfos.Add(relInfo);
                }
            }
        }
        #endregion
        #region DC5 output
        /// <summary>
        /// Writes attributes, then memorydef, visualdef and relationaldef in that order, because
        /// the XML constructor finds those sections by child position; the two empty help elements
        /// come last. Calling this also marks every parameter entry as saved.
        /// </summary>
        public XmlNode ToXML(XmlDocument doc, string nameSpace, bool publish, bool extraAttributes = false)
        {
            if (doc == null)
                throw new ArgumentNullException("doc");
            XmlNode sdoNode = doc.CreateNode(XmlNodeType.Element, "sdo", nameSpace);

            AddParameters(doc, publish, sdoNode, false);
            AddParameterInfo(doc, nameSpace, publish, sdoNode, extraAttributes);
            AddVisualInfo(doc, nameSpace, sdoNode, extraAttributes);
            AddRelationalInfo(doc, nameSpace, sdoNode);
            AddHelp(doc, nameSpace, sdoNode);

            return sdoNode;
        }
        /// <summary>
        /// Attribute values are filled first and appended afterwards in a fixed order; HelpText is
        /// appended ahead of all of them through Core5Funcs.AppendAtt.
        /// </summary>
        void AddParameters(XmlDocument doc, bool publish, XmlNode sdoNode, bool sectretAttributes = false)
        {
            XmlAttribute a = doc.CreateAttribute("name");
            XmlAttribute i = doc.CreateAttribute("index");
            XmlAttribute v = doc.CreateAttribute("version");
            XmlAttribute r = doc.CreateAttribute("released");
            XmlAttribute t = doc.CreateAttribute("SdoType");
            XmlAttribute l = doc.CreateAttribute("LockedBy");
            XmlAttribute c = doc.CreateAttribute("Comments");
            XmlAttribute s = doc.CreateAttribute("SmartHelp");
            XmlAttribute cb = doc.CreateAttribute("CreatedBy");
            XmlAttribute co = doc.CreateAttribute("CreatedOn");
            XmlAttribute rb = doc.CreateAttribute("ReleasedBy");
            XmlAttribute ro = doc.CreateAttribute("ReleasedOn");

            Core5Funcs.AppendAtt(doc, sdoNode, "HelpText", HelpText);

            a.Value = Name;
            i.Value = IndexAsString;
            r.Value = this.Released.ToString(CultureInfo.InvariantCulture);
            v.Value = this.Version.ToString(CultureInfo.InvariantCulture);
            t.Value = this.SdoType.ToString();
            l.Value = LockedBy;
            // When publishing, Comments are blanked for every definition except the one whose
            // index reads "2000", which is 8192.
            c.Value = publish && this.IndexAsString != "2000" ? string.Empty : this.Comments;
            s.Value = SmartHelp;
            cb.Value = CreatedBy;
            // Dates are written in the first of the formats the loader accepts, using the
            // invariant culture; a null date becomes an empty string, which loads back as null.
            co.Value = CreatedOn.HasValue ? CreatedOn.Value.ToString("dd/MM/yyyy H:mm:ss", CultureInfo.InvariantCulture) : string.Empty;
            rb.Value = ReleasedBy;
            ro.Value = ReleasedOn.HasValue ? ReleasedOn.Value.ToString("dd/MM/yyyy H:mm:ss", CultureInfo.InvariantCulture) : string.Empty;

            sdoNode.Attributes.Append(a);
            sdoNode.Attributes.Append(i);
            sdoNode.Attributes.Append(r);
            sdoNode.Attributes.Append(v);
            sdoNode.Attributes.Append(t);
            // LockedBy is always written for formats below 7, and for later formats only when
            // someone holds the lock.
            if (Dc5.Dc5_Format < 7 || !string.IsNullOrEmpty(LockedBy))
                sdoNode.Attributes.Append(l);
            sdoNode.Attributes.Append(c);
            sdoNode.Attributes.Append(s);
            sdoNode.Attributes.Append(cb);
            sdoNode.Attributes.Append(co);
            sdoNode.Attributes.Append(rb);
            sdoNode.Attributes.Append(ro);
        }
        /// <summary>
        /// Each parameter entry serializes itself in list order, then all entries are flagged saved
        /// and unchanged; from then on, SetParamInfoType and DeleteParamInfo ask before altering
        /// them.
        /// </summary>
        private void AddParameterInfo(XmlDocument doc, string nameSpace, bool publish, XmlNode sdoNode, bool extraAttributes)
        {
            XmlNode sdoMemoryDef = doc.CreateNode(XmlNodeType.Element, "memorydef", nameSpace);
            foreach (ClsParamInfo paramInfo in ParamInfos)
                sdoMemoryDef.AppendChild(paramInfo.ToXml(doc, nameSpace, publish, extraAttributes));
            SetAllParamInfoSaved();
            sdoNode.AppendChild(sdoMemoryDef);
        }
        /// <summary>
        /// Rebuilds the group nesting from the flat list: a header is held open in visHeaderNode,
        /// and bounded parameter entries go inside it. The first unbounded entry or the next header
        /// closes it into visDef, and a bounded entry with no open header is written at top level.
        /// </summary>
        private void AddVisualInfo(XmlDocument doc, string nameSpace, XmlNode sdoNode, bool extraAttributes)
        {
            XmlNode visDef = doc.CreateNode(XmlNodeType.Element, "visualdef", nameSpace);
            XmlNode visHeaderNode = null;
            foreach (aClsVisInfo visInfo in VisualInfo)
            {
                if (visInfo is ClsVisInfoPar)
                {
                    XmlNode visNode = visInfo.ToXml(doc, nameSpace, extraAttributes);
                    if (((ClsVisInfoPar)visInfo).Bounded && visHeaderNode != null)
                        visHeaderNode.AppendChild(visNode);
                    else
                    {
                        if (visHeaderNode != null)
                        {
                            visDef.AppendChild(visHeaderNode);
                            visHeaderNode = null;
                        }
                        visDef.AppendChild(visNode);
                    }
                }
                else if (visInfo is ClsVisInfoHeader)
                {
                    if (visHeaderNode != null) 
                        visDef.AppendChild(visHeaderNode);
                    visHeaderNode = visInfo.ToXml(doc, nameSpace, extraAttributes);
                }
            }

            // Closes a group that is still open after the last entry.
            if (visHeaderNode != null)
                visDef.AppendChild(visHeaderNode);
            sdoNode.AppendChild(visDef);
        }
        private void AddRelationalInfo(XmlDocument doc, string nameSpace, XmlNode sdoNode)
        {
            XmlNode relDef = doc.CreateNode(XmlNodeType.Element, "relationaldef", nameSpace);
            // Null entries in RelationInfos are skipped and produce no element.
            foreach (aClsRelInfo relInfo in RelationInfos)
            {
                
                XmlNode relNode = doc.CreateNode(XmlNodeType.Element, "relation", nameSpace);
                XmlAttribute typeRel = doc.CreateAttribute("type");
                XmlAttribute relRel = doc.CreateAttribute("rel");

                if (relInfo != null)
                {
                    typeRel.Value = relInfo.GetRelType();
                    relRel.Value = relInfo.Relation;
                    relNode.Attributes.Append(typeRel);
                    relNode.Attributes.Append(relRel);
                    if (relInfo is ClsRelInfoLowHighext)
                    {
                        ClsRelInfoLowHighext _lowHighRel = relInfo as ClsRelInfoLowHighext;
                        // For Dc5 format 12 or lower, the user is warned but the relation element
                        // is still written with its type and rel, without the external attributes;
                        // the loader then skips it for such formats.
                        if (Dc5.Dc5_Format <= 12)
                        {
                            MessageBox.Show(string.Format("Conversion to Dc5 format lower than 13.\n\nExternal Low High Relation '{0}' cannot be added.", _lowHighRel.ToString()));
                        }
                        else
                        {
                            // Without a selected SDO, the relation is written without sdo_ext and
                            // sdo_ext_ver, and on reload the loader passes null and version 0.
                            if (_lowHighRel.SelectedSdo != null)
                            {
                                XmlAttribute sdoIndAttr = doc.CreateAttribute("sdo_ext");
                                sdoIndAttr.Value = _lowHighRel.SelectedSdo.IndexAsString;
                                XmlAttribute sdoVrAttr = doc.CreateAttribute("sdo_ext_ver");
                                sdoVrAttr.Value = _lowHighRel.SelectedSdo.Version.ToString();
                                relNode.Attributes.Append(sdoIndAttr);
                                relNode.Attributes.Append(sdoVrAttr);
                            }
                        }
                    }



                    // Parameter addresses are written before conditions; the loader accepts either
                    // order because it dispatches on element name.
                    foreach (int addr in relInfo.ListAllParams())
                    {
                
                        XmlNode paramInfoNode = doc.CreateNode(XmlNodeType.Element, "param", nameSpace);
                        XmlAttribute addrAtt = doc.CreateAttribute("sdoaddress");
                        addrAtt.Value = addr.ToString(CultureInfo.InvariantCulture);
                        paramInfoNode.Attributes.Append(addrAtt);
                        relNode.AppendChild(paramInfoNode);
                    }

                    foreach (ClsConditionsInfo condition in relInfo.Conditions)
                    {
                        XmlNode condNode = doc.CreateNode(XmlNodeType.Element, "condition", nameSpace);
                        XmlAttribute valAttr = doc.CreateAttribute("value");
                        XmlAttribute sdoAttr = doc.CreateAttribute("sdoaddress");
                        // BcBit is always written, so on reload it is never empty and the 0
                        // default is not needed.
                        XmlAttribute mp4BitCodeBitNoAttr = doc.CreateAttribute("BcBit");
                        sdoAttr.Value = condition.SdoAddr.ToString(CultureInfo.InvariantCulture);
                        valAttr.Value = condition.Value.ToString(CultureInfo.InvariantCulture);
                        mp4BitCodeBitNoAttr.Value = condition.BcBit.ToString(CultureInfo.InvariantCulture);
                        condNode.Attributes.Append(sdoAttr);
                        condNode.Attributes.Append(valAttr);
                        condNode.Attributes.Append(mp4BitCodeBitNoAttr);
                        relNode.AppendChild(condNode);
                    }
                    relDef.AppendChild(relNode);
                }
            }
            sdoNode.AppendChild(relDef);
        }
        /// <summary>
        /// Writes empty Help_Full and Help_Limited elements as the fourth and fifth children.
        /// </summary>
        private static void AddHelp(XmlDocument doc, string nameSpace, XmlNode sdoNode)
        {
            XmlNode dcHelp = doc.CreateNode(XmlNodeType.Element, "Help_Full", nameSpace);
            sdoNode.AppendChild(dcHelp);

            XmlNode dcHelpLim = doc.CreateNode(XmlNodeType.Element, "Help_Limited", nameSpace);
            sdoNode.AppendChild(dcHelpLim);
        }
        #endregion
        /// <summary>
        /// Example: index 8192 named X gives "&lt;2000, X&gt;".
        /// </summary>
        public override string ToString()
        {
            return "<" + IndexAsString + ", " + Name + ">";
        }

        /// <summary>
        /// Editing needs the definition unreleased and either unlocked or locked by exactly the
        /// same user string; a released definition is read-only for everyone.
        /// </summary>
        public bool CanEdit(string user)
        {
            return !Released && (string.IsNullOrEmpty(LockedBy) || LockedBy == user);
        }

        /// <summary>
        /// Both overloads hand this definition to ClsDc5's static CreateNewSdo with the remaining
        /// arguments unchanged.
        /// </summary>
        public ClsSdo CreateNewSdo(int indexoffset, aClsMk5Source mk5Src, string textType, IFunctionOrBaseFunction parentFunction, ClsTexts<ClsText> texts)
        {
            return ClsDc5.CreateNewSdo(this, indexoffset, mk5Src, textType, parentFunction, texts);
        }

        public ClsSdo CreateNewSdo(int indexoffset, aClsMk5Source mk5Src, string textType, IFunctionOrBaseFunction parentFunction,
            aClsResMem resourceMemory, List<ClsFreeCSI> freeCSIs)
        {
            return ClsDc5.CreateNewSdo(this, indexoffset, mk5Src, textType, parentFunction, resourceMemory, freeCSIs);
        }
        /// <summary>
        /// Scans every app in Dc5.Apps and adds each app at most once if it uses this definition.
        /// Normal definitions are matched against GenSettings, Special_Alarm against SpecAlarms and
        /// Realtime_Data against RealTimeDatas, each by index text and version.
        /// </summary>
        public List<ClsApp> GetAppsWhereUsed(bool includeHardwareSDOs)
        {
            List<ClsApp> apps = new List<ClsApp>();
            foreach (ClsApp app in Dc5.Apps)
            {
                switch (SdoType)
                {
                    case eSdoType.Normal:
                        foreach (ClsAppDefGenSetting genSetting in app.GenSettings)
                            if (genSetting.SdoIndex == IndexAsString && genSetting.SdoVersion == Version)
                            {
                                // break leaves the inner foreach after the first hit, and the
                                // Contains check keeps an app from being added twice.
                                if (apps.Contains(app)) break;
                                apps.Add(app);
                                break;
                            }
                        break;
                    case eSdoType.Special_Alarm:
                        foreach (ClsAppDefSpecAlarm sa in app.SpecAlarms)
                            if (sa.SdoIndex == IndexAsString && sa.SdoVersion == Version)
                            {
                                if (apps.Contains(app)) break;
                                apps.Add(app);
                                break;
                            }
                        break;
                    case eSdoType.Realtime_Data:
                        foreach (ClsRTD rtd in app.RealTimeDatas)
                            if (rtd.SdoIndex == IndexAsString && rtd.SdoVersion == Version)
                            {
                                if (apps.Contains(app)) break;
                                apps.Add(app);
                                break;
                            }
                        break;
                }
                // Hardware definitions are compared by numeric Index and Version rather than text,
                // so padding or letter case plays no part here.
                if (includeHardwareSDOs)
                {
                    List<ClsSdoDef> hardwareSDOs = new List<ClsSdoDef>();
                    ClsAppDefHardware hw = app.Hardware;

                    hardwareSDOs.Add(hw.GetModuleDef()); hardwareSDOs.Add(hw.GetAnaIn()); hardwareSDOs.Add(hw.GetCANAnaIn());
                    hardwareSDOs.Add(hw.GetCalcAnaIn()); hardwareSDOs.Add(hw.GetDigiIn()); hardwareSDOs.Add(hw.GetDigiOut());
                    hardwareSDOs.Add(hw.GetAnaOut()); hardwareSDOs.Add(hw.GetAnaProtServ()); hardwareSDOs.Add(hw.GetDigiProtServ());
                    hardwareSDOs.Add(hw.GetAnaStartCheck()); hardwareSDOs.Add(hw.GetDigiStartCheck()); hardwareSDOs.Add(hw.GetServicePlan());
                    hardwareSDOs.Add(hw.GetAnaInputUnits()); hardwareSDOs.Add(hw.GetGUID());
                    hardwareSDOs.Add(hw.GetTestSettings()); hardwareSDOs.Add(hw.GetMultiPurpose());
                    hardwareSDOs.Add(hw.GetSPM());
                    hardwareSDOs.Add(hw.GetCANModuleInfo());
                    hardwareSDOs.Add(hw.GetCANModuleSettings());
                    hardwareSDOs.Add(hw.GetDrainModuleSettings());
                    hardwareSDOs.Add(hw.GetICSModuleSettings());
                    foreach (ClsSdoDef sdodef in hardwareSDOs)
                        if (sdodef.Index == this.Index && sdodef.Version == this.Version)
                        {
                            if (apps.Contains(app)) break;
                            apps.Add(app);
                            break;
                        }
                }
            }
            return apps;
        }
        /// <summary>
        /// Records who released the definition; an empty or null user clears ReleasedOn, otherwise
        /// it gets the current local time. The Released flag itself is not touched.
        /// </summary>
        public void ReleaseBy(string user)
        {
            ReleasedBy = user;
            if (string.IsNullOrEmpty(user))
            {
                ReleasedOn = null;
                return;
            }
            ReleasedOn = DateTime.Now;
        }
        /// <summary>
        /// Returns true if one of the tooltips doesn't contain text
        /// </summary>

        public bool HasIncompleteToolTips()
        {
            // Entries that are IsCA, IsEmptyType, IsMPL, IsCSI or IsOTI are exempt; the first
            // other entry with empty documentation text returns true.
            foreach (ClsParamInfo pi in ParamInfos)
            {
                if (!pi.IsCA && !pi.IsEmptyType && !pi.IsMPL && !pi.IsCSI && !pi.IsOTI && string.IsNullOrEmpty(pi.Documentation.Text))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True for list positions 0 through Count-1, so negative results from GetParamInfoIndex
        /// fail here.
        /// </summary>
        private bool Paraminfo_Exists(int index)
        {
            return index < ParamInfos.Count && index >= 0;
        }

        /// <summary>
        /// Changes the type of the entry at index while keeping the total width the same: a wider
        /// type swallows neighbours on the side chosen by removeRight, and a narrower one leaves U8
        /// fillers. Entries already saved require confirmation before any change in width.
        /// </summary>
        public void SetParamInfoType(int index, eParamType type, bool removeRight)
        {
            int i;
            int diff;
            // This entry is never added to the list; it only supplies the width of the new type.
            ClsParamInfo newpi = new ClsParamInfo(this, string.Empty, type);
            if (!Paraminfo_Exists(index))
                return;
            if (ParamInfos[index].SavedSDO)
            {
                if (ParamInfos[index].Width > newpi.Width &&
                    new FrmWaitQuestion(string.Format("Are you sure to shrink the datatype {0} to {1}?\nThis changement can have a dramatic effect on previous versions of Mk5 controller software, because the ds5 database will contain invalid data.", ParamInfos[index].Type, type), "datatype shrink").ShowDialog() != DialogResult.OK)
                    return;
                if (ParamInfos[index].Width < newpi.Width &&
                    new FrmWaitQuestion(string.Format("Are you sure to grow the datatype {0} to {1}?\nOther parameters have to be removed to resize this parameter.\nI'm going to delete the visual and relational information about this type.", ParamInfos[index].Type, type), "datatype grow").ShowDialog() != DialogResult.OK)
                    return;
            }
            if (removeRight)
                i = 1;
            else
                i = -1;
            diff = newpi.Width - ParamInfos[index].Width;
            ClsParamInfo oldpi = ParamInfos[index];
            // Example: growing by 2 to the right with neighbours of widths 1 and 2 removes both as
            // diff goes 2, 1, -1, and the second loop then inserts one U8 filler.
            while (diff > 0)
            {
                // Reaching the list edge before enough width is consumed ends the method before
                // the type is set.
                if (index + i >= ParamInfos.Count || index + i < 0)
                    return;
                diff -= ParamInfos[index + i].Width;
                int sdoAddress = GetParamInfoAddress(index + i);
                ParamInfos.Remove(ParamInfos[index + i]);
                // Removing to the left moves the retyped entry one position down in the list, so
                // index is decremented to keep pointing at it.
                if (!removeRight)
                    index--;
                // Visual entries on the removed neighbour's address are dropped, with k stepped
                // back so the next entry is not skipped.
                for (int k = 0; k < VisualInfo.Count; k++)
                {
                    if (VisualInfo[k] is ClsVisInfoPar)
                    {
                        if (((ClsVisInfoPar)VisualInfo[k]).SdoAddr == sdoAddress)
                        {
                            VisualInfo.RemoveAt(k);
                            k--;
                        }//If sdoAddress is diffrent, we see if it is a visualinfo of a parameter before the removed one of which the gap needs to be filled.
                        else if (i == -1 && ((ClsVisInfoPar)VisualInfo[k]).SdoAddr == sdoAddress + 1)
                        {
                            ((ClsVisInfoPar)VisualInfo[k]).SdoAddr--;
                        }
                    }
                }
                // Relations that reference the removed neighbour's address are dropped entirely
                // rather than edited.
                for (int j = 0; j < RelationInfos.Count; j++)
                {
                    if (RelationInfos[j].SdoPointerExist(sdoAddress))
                    {
                        RelationInfos.RemoveAt(j);
                        j--;
                    }//If sdoAddress is different, we check if there is a relationInfo which has its sdoaddress referring to the previous parameter when isn't removed so the gap in the address breaks the Relation.
                    else if (i == -1 && RelationInfos[j].SdoPointerExist(sdoAddress + 1))
                    {
                        RelationInfos[j].MoveSpecificSdoPointer(sdoAddress + 1, -1);
                    }
                }
            }
            // Each pass inserts one U8 filler next to the entry, after it when removing right and
            // before it otherwise, and counts it as one unit of width.
            while (diff < 0)
            {
                if (removeRight)
                    ParamInfos.Insert(index + 1, new ClsParamInfo(this, string.Empty, eParamType.U8));
                else
                    ParamInfos.Insert(index, new ClsParamInfo(this, string.Empty, eParamType.U8));
                diff++;
            }
            // oldpi was captured before any neighbours were removed, so the type lands on the
            // right entry whatever its current position.
            oldpi.Type = type;
        }

        /// <summary>
        /// Sets SavedSDO and clears Changed on each entry; AddParameterInfo calls this every time
        /// the definition is serialized.
        /// </summary>
        public void SetAllParamInfoSaved()
        {
            for (int i = 0; i < ParamInfos.Count; i++)
            {
                ParamInfos[i].SavedSDO = true;
                ParamInfos[i].Changed = false;
            }
        }

        /// <summary>
        /// Inserts four U8 entries at the start of the given row and shifts visual and relation
        /// addresses at or above that row's first address by 4. If the row start is not an entry
        /// boundary, GetParamInfoIndex is negative and i becomes Count, so the loop returns before
        /// inserting anything.
        /// </summary>
        public void InsertParamInfoRow(int row)
        {
            int i = GetParamInfoIndex(row, 0);
            i = i < 0 ? ParamInfos.Count : i;
            int lowestAddress = GetParamInfoAddress(i);
            for (int j = 0; j < 4; j++)
            {
                if (i >= ParamInfos.Count)
                    return;
                ParamInfos.Insert(i + j, new ClsParamInfo(Dc5.CurrSdoDef, string.Empty, eParamType.U8));
            }
            UpdateVisualInfoAddresses(lowestAddress, 4);
            UpdateRelationInfoAddresses(lowestAddress, 4);
        }

        /// <summary>
        /// Deletes one four-unit row starting at the row's first entry; a row that does not begin
        /// on an entry boundary is ignored.
        /// </summary>
        public void DeleteParamInfoRow(int row)
        {
            int index = GetParamInfoIndex(row, 0);
            if (!Paraminfo_Exists(index))
                return;
            int lowestMatch, highestMatch, k, l;
            // Entries flagged IsCA are deleted as one block. The backward walk covers at most four
            // positions, never steps back onto position 0, and stops at a non-CA entry or at a
            // ca321 entry taken as the block start. The forward walk then takes up to four
            // consecutive CA entries from that start.
            if (ParamInfos[index].IsCA)
            {
                lowestMatch = index;
                highestMatch = index;
                for (k = 0; k < 4 && index - k > 0; k++)
                {
                    if (!ParamInfos[index - k].IsCA)
                        break;
                    lowestMatch = index - k;
                    if (ParamInfos[index - k].Type == eParamType.ca321)
                        break;
                }
                for (l = lowestMatch; l < ParamInfos.Count && l < lowestMatch + 4; l++)
                {
                    if (!ParamInfos[l].IsCA)
                        break;
                    highestMatch = l;
                }
                DeleteParamInfo(lowestMatch, highestMatch - lowestMatch + 1);
                return;
            }
            // Otherwise entries are consumed until their widths add up to 4. Example: widths 2, 1,
            // 1 take width through 4, 2, 1, 0 and delete three entries. An entry wider than what
            // remains asks whether to continue, and running off the end shows a message and
            // deletes nothing.
            int width = 4;
            int j = index;
            while (width > 0)
            {
                if (j >= ParamInfos.Count)
                {
                    MessageBox.Show("Delete row: Not all elements in the deleted row where set");
                    return;
                }
                if (ParamInfos[j].Width > width && MessageBox.Show("Encountered formatting errors while deleting. File may be corrupted. Continue?", "error", MessageBoxButtons.YesNo) == DialogResult.No)
                    return;
                width -= ParamInfos[j].Width;
                j++;
            }
            DeleteParamInfo(index, j - index);
        }

        /// <summary>
        /// Removes count entries starting at index, after confirming if any of them was saved.
        /// sdoAddress is computed once: each pass removes the entry at index, so the next one moves
        /// into the same position and, once pointers are shifted down by the removed width, into
        /// the same address.
        /// </summary>
        private void DeleteParamInfo(int index, int count)
        {

            int SavedParamCounter = 0;
            for (int i = 0; i < count; i++)
                if (ParamInfos[index + i].SavedSDO)
                    SavedParamCounter++;

            if (SavedParamCounter > 0)
                if (new FrmWaitQuestion(string.Format("This action deletes {0} saved parameters and all its derivated visual and relational information\nAre you sure to delete them?", SavedParamCounter), "delete parameters").ShowDialog() != DialogResult.OK)
                    return;

            int sdoAddress = GetParamInfoAddress(index);

            for (int d = 0; d < count; d++)
            {
                if (index >= ParamInfos.Count)
                    return;
                #region update relationInfo
                // Relations that reference the address are dropped, and the rest have their
                // pointers moved by minus the entry's width through MoveSdoPointers; this runs
                // before the entry is removed, so its width is still readable.
                for (int j = 0; j < RelationInfos.Count; j++)
                {
                    if (RelationInfos[j].SdoPointerExist(sdoAddress))
                    {
                        RelationInfos.RemoveAt(j);
                        j--;
                    }
                    else RelationInfos[j].MoveSdoPointers(sdoAddress, -ParamInfos[index].Width);
                }
                #endregion
                #region update VisualInfo
                // Visual entries on the address are dropped, and those above it move down by the
                // removed width. Example: removing a width-2 entry at address 4 moves an entry at
                // 8 to 6.
                for (int k = 0; k < VisualInfo.Count; k++)
                {
                    if (VisualInfo[k] is ClsVisInfoPar)
                    {
                        if (((ClsVisInfoPar)VisualInfo[k]).SdoAddr == sdoAddress)
                        {
                            VisualInfo.RemoveAt(k);
                            k--;
                        }
                        else if (((ClsVisInfoPar)VisualInfo[k]).SdoAddr > sdoAddress)
                        {
                            ((ClsVisInfoPar)VisualInfo[k]).SdoAddr -= ParamInfos[index].Width;
                        }
                    }
                }
                #endregion
                ParamInfos.Remove(ParamInfos[index]);
            }
        }

        /// <summary>
        /// Rows hold four address units, and the column must be below 4. Example: row 2, column 1
        /// is address 9.
        /// </summary>
        public int GetParamInfoIndex(int row, int col)
        {
            if (col >= 4)
                throw new Core5Exception("Trying to retreive an element at an invalid column");
            int address = (row * 4) + col;
            return GetParamInfoIndex(address);
        }

        /// <summary>
        /// Walks the cumulative widths and returns the list position starting exactly at address.
        /// When address lies inside an entry, it returns minus the position of the first entry
        /// starting beyond it, and -1 at or past the end. Example: widths 1, 2, 1 give starts 0, 1,
        /// 3, so address 2 returns -2 and address 4 returns -1.
        /// </summary>
        public int GetParamInfoIndex(int address)
        {
            int cur_address = 0;
            for (int i = 0; i < ParamInfos.Count; i++)
            {
                if (cur_address == address)
                    return i;
                if (cur_address > address)
                    return -i;
                cur_address += ParamInfos[i].Width;
            }
            return -1;
        }

        /// <summary>
        /// Sums the widths of entries before index, so position 0 is address 0; a position past
        /// Count throws from the list indexer.
        /// </summary>
        public int GetParamInfoAddress(int index)
        {
            int sdoAddr = 0;
            for (int i = 0; i < index; i++)
            {
                sdoAddr += ParamInfos[i].Width;
            }
            return sdoAddr;
        }

        public int GetParamInfoAddress(int row, int column)
        {
            return GetParamInfoAddress(GetParamInfoIndex(row, column));
        }

        /// <summary>
        /// Matches by reference, not by value; an entry not in the list gives -1.
        /// </summary>
        public int GetParamInfoAddress(ClsParamInfo paramInfo)
        {
            for (int i = 0; i < ParamInfos.Count; i++)
            {
                if (paramInfo == ParamInfos[i])
                    return GetParamInfoAddress(i);
            }
            return -1;
        }

        /// <summary>
        /// Returns null when the address is not the start of an entry or lies past the end.
        /// </summary>
        public ClsParamInfo GetParamInfo(int address)
        {
            return GetParamInfoIndex(address) >= 0 ? ParamInfos[GetParamInfoIndex(address)] : null;
        }

        public ClsParamInfo GetParamInfo(int row, int col)
        {
            return GetParamInfoIndex(row, col) >= 0 ? ParamInfos[GetParamInfoIndex(row, col)] : null;
        }

        /// <summary>
        /// Returns the first parameter visual entry on the address, or null; header entries are
        /// never returned.
        /// </summary>
        public aClsVisInfo GetVisInfo(int address)
        {
            for (int i = 0; i < VisualInfo.Count; i++)
                if (VisualInfo[i] is ClsVisInfoPar && ((ClsVisInfoPar)VisualInfo[i]).SdoAddr == address)
                    return VisualInfo[i];
            return null;
        }

        /// <summary>
        /// Swaps two positions in the flat list without touching Bounded or Header, so moving
        /// entries across a header changes which group AddVisualInfo writes them into.
        /// </summary>
        public bool SwitchVisualRows(int index1, int index2)
        {
            if (index1 >= VisualInfo.Count || index2 >= VisualInfo.Count || index1 < 0 || index2 < 0)
                return false;
            aClsVisInfo tempvis = VisualInfo[index1], tempvis2 = VisualInfo[index2];
            VisualInfo[index2] = tempvis;
            VisualInfo[index1] = tempvis2;
            return true;
        }

        /// <summary>
        /// Besides dropping parameter visual entries on the address, this removes every Hiders
        /// entry pointing at that address from each parameter visual entry.
        /// </summary>
        public void RemoveVisInfo(int address)
        {
            for (int i = 0; i < VisualInfo.Count; i++)
            {
                if (VisualInfo[i] is ClsVisInfoPar)
                {
                    ClsVisInfoPar visinfo = VisualInfo[i] as ClsVisInfoPar;
                    for (int j = 0; j < visinfo.Hiders.Count; j++)
                    {
                        if (visinfo.Hiders[j].SdoAddr == address)
                        {
                            visinfo.Hiders.RemoveAt(j);
                            j--;
                        }
                    }
                    if (visinfo.SdoAddr == address)
                    {
                        VisualInfo.RemoveAt(i);
                        i--;
                    }
                }
            }

        }

        /// <summary>
        /// Adds incrementValue to each element at or above lowestAddress in the array that
        /// ListAllParams returns for each relation.
        /// </summary>
        public void UpdateRelationInfoAddresses(int lowestAddress, int incrementValue)
        {
            foreach (aClsRelInfo relInfo in RelationInfos)
            {
                int[] sdoAddresses = relInfo.ListAllParams();
                for (int i = 0; i < sdoAddresses.Length; i++)
                {
                    if (sdoAddresses[i] >= lowestAddress)
                        sdoAddresses[i] += incrementValue;
                }
            }
        }

        /// <summary>
        /// Shifts every parameter visual entry at or above lowestAddress; headers carry no address
        /// and are left alone.
        /// </summary>
        public void UpdateVisualInfoAddresses(int lowestAddress, int incrementValue)
        {
            foreach (aClsVisInfo visInfo in VisualInfo)
            {
                ClsVisInfoPar paramVisInfo = visInfo as ClsVisInfoPar;
                if (paramVisInfo != null && paramVisInfo.SdoAddr >= lowestAddress)
                    paramVisInfo.SdoAddr += incrementValue;
            }
        }

        /// <summary>
        /// With askFirst, returns true at once when no relation touches the address, and false if
        /// the user declines. Otherwise every relation referencing the address is removed and true
        /// is returned.
        /// </summary>
        public bool RemoveRelInfo(int address, bool askFirst)
        {
            if (askFirst)
            {
                int nr = 0;
                foreach (aClsRelInfo relInfo in RelationInfos)
                    if (relInfo.SdoPointerExist(address))
                        nr++;
                if (nr == 0)
                    return true;
                if (MessageBox.Show(string.Format("This action will remove {0} relations\nContinue?", nr), "remove relations", MessageBoxButtons.YesNo) == DialogResult.No)
                    return false;
            }
            for (int i = 0; i < RelationInfos.Count; i++)
                if (RelationInfos[i].SdoPointerExist(address))
                {
                    RelationInfos.RemoveAt(i);
                    i--;
                }
            return true;
        }

        /// <summary>
        /// Clears both the visual and the relation entries for an address without asking the user.
        /// </summary>
        public void RemoveVisAndRelInfo(int address)
        {
            RemoveVisInfo(address);
            RemoveRelInfo(address, false);
        }
    }

}
