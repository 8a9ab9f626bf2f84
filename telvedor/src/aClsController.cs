/*
 * Models a controller around an aClsMk5Source built in the constructor, a shared list of free CSIs
 * and an optional sector 0 stream. The CSI list is pushed into every CSI field of the source's
 * datasets, so the constructor must build Source before calling SetFreeCSIs. Lookups find datasets
 * by hex index or collect them by kind, GetModuleDefinitions numbers hardware modules, and ToXml
 * writes the source as an XML element. ToOdRecords flattens sector 0 entries (or one fixed
 * fallback record), datasets parsed from an OD stream, real-time data definitions and a default
 * application ID record into one list of OdRecord values.
 */
#nullable enable
using telvedor.Common;
using telvedor.Fsp;
using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json;
using System.Windows.Forms;
using System.Xml;

namespace telvedor
{
    public abstract class aClsController
    {
        /// <summary>
        /// Optional sector 0 data that ToOdRecords reads on every call; it is kept as given and not
        /// closed by this class.
        /// </summary>
        private readonly Stream sector0Stream;
        /// <summary>
        /// Position the sector 0 stream had at construction, or 0 when there is no stream or it
        /// cannot seek, so each read can restart from the same point.
        /// </summary>
        private readonly long sector0StreamStart;

        public eControllerType ControllerType { get; private set; }
        public aClsMk5Source Source { get; private set; }
        public List<ClsFreeCSI> FreeCSIs { get; private set; }

        /// <summary>
        /// Yields only active expansions of the CANIO, CANDrain or STCValve types, and an empty
        /// sequence when Source, Hardware or Expansions is null.
        /// </summary>
        public IEnumerable<ClsExpansion> CanModules =>
            Source?.Hardware?.Expansions?.Where(exp => (exp.ModuleType == eExpansions.CANIO || exp.ModuleType == eExpansions.CANDrain || exp.ModuleType == eExpansions.STCValve) && exp.IsActive) ?? Enumerable.Empty<ClsExpansion>();

        public abstract ClsOdFile? OdFile { get; protected set; }
        public abstract aClsResMem ResMem { get; }

        public abstract object? Solve(string helpText, string brand, bool resetCANIds = false);
        public abstract MemoryStream GetODData(string brand);

        protected aClsController(ClsApp app, ClsAppSettings appSettings, List<ClsFreeCSI> freeCSIs, string controllerName, eControllerType controllerType, eTextType textType, Stream? sector0Stream = null)
        {
            ControllerType = controllerType;
            // The source starts with an unknown family type, and the controller name is set after
            // construction through the initializer.
            Source = new aClsMk5Source(app, appSettings, "Controller", controllerType, eFamilyType.Unknown, textType)
            {
                Name = controllerName,
            };
            // Must follow the creation of Source, because SetFreeCSIs walks Source's functions to
            // hand the list to their fields.
            SetFreeCSIs(freeCSIs);
            this.sector0Stream = sector0Stream;
            // The start position is taken before any read, so a caller that passes a stream
            // already advanced past a header gets that position back on each ToOdRecords call.
            this.sector0StreamStart = sector0Stream != null && sector0Stream.CanSeek ? sector0Stream.Position : 0;
        }

        public void SetFreeCSIs(List<ClsFreeCSI> freeCSIs)
        {
            if (freeCSIs == null)
                throw new ArgumentNullException(nameof(freeCSIs));

            // A new list is built from the caller's items, so adding or removing entries in the
            // caller's list later does not change FreeCSIs, though the CSI objects themselves are
            // shared.
            FreeCSIs = new List<ClsFreeCSI>(freeCSIs.ToArray());
            foreach (IFunctionOrBaseFunction nodeBase in Source.GetAllFunc_BF_HFs())
            {
                foreach (ClsSdo clsSdo in nodeBase.GetAllDatasets())
                {
                    // Every FieldCSILink and FieldCSI in every dataset gets the same FreeCSIs
                    // list; the as-casts yield null for other field kinds, so those are skipped.
                    foreach (aClsField field in clsSdo.GetFields().Values)
                    {
                        (field as FieldCSILink)?.SetFreeCSIs(FreeCSIs);
                        (field as FieldCSI)?.SetFreeCSIs(FreeCSIs);
                    }
                }
            }

        }

        /// <summary>
        /// Returns a new list in the original order holding only CSIs whose Type matches; it is
        /// empty when none match.
        /// </summary>
        public List<ClsFreeCSI> GetFreeCSIs(eADType type)
        {
            List<ClsFreeCSI> result = [];

            foreach (ClsFreeCSI csi in FreeCSIs)
            {
                if (csi.Type != type)
                    continue;

                result.Add(csi);
            }

            return result;
        }

        /// <summary>
        /// Lazily yields the master first with offset, address and list position all 0, then one
        /// definition per supported expansion.
        /// </summary>
        protected IEnumerable<ClsSdo> GetModuleDefinitions(aClsResMem resourceMemory)
        {
            byte physicalAddress = 0;
            byte offset = 0;
            byte hardwareListPosition = 0;

            yield return Source.Hardware.Master.GetModuleDef(offset, physicalAddress, hardwareListPosition, resourceMemory, FreeCSIs);

            foreach (ClsExpansion expansion in Source.Hardware.Expansions)
            {
                // The list position grows for every expansion, empty or not, so it stays equal to
                // the expansion's place in the hardware list, with the master at 0.
                hardwareListPosition++;
                if (expansion.IsEmpty)
                    continue;

                // Types not listed here, such as the CAN modules, yield nothing and use no offset.
                // For example, expansions IO2, empty, IONeos, CANIO give IO2 position 1, offset 1,
                // address 1 and IONeos position 3, offset 2, address 254.
                switch (expansion.ModuleType)
                {
                    case eExpansions.IO2:
                    case eExpansions.IO2SSR:
                    case eExpansions.IO2Plus:
                    case eExpansions.SPM:
                    case eExpansions.IO34:
                    case eExpansions.IO5:
                    case eExpansions.IODIN:
                        // Both offset and physical address rise by one for each module of this
                        // group, so these modules get consecutive addresses starting at 1.
                        yield return expansion.GetModuleDef(++offset, ++physicalAddress, hardwareListPosition, resourceMemory, FreeCSIs);
                        break;
                    case eExpansions.IOYaskawa:
                    case eExpansions.IONeos:
                    case eExpansions.IOMDND:
                    case eExpansions.IOMAM:
                    case eExpansions.IONeos2:
                    case eExpansions.FITBearing:
                    case eExpansions.STCValve:
                    case eExpansions.IODrive:
                        // These modules still take the next offset but all share the fixed
                        // physical address 254.
                        yield return expansion.GetModuleDef(++offset, 254, hardwareListPosition, resourceMemory, FreeCSIs);
                        break;
                }
            }
        }

        public ClsSdo GetSdo(string index)
        {
            // The index text is read as hexadecimal, so "1000" gives 4096; Convert throws on text
            // that is not hex or exceeds FFFF.
            ushort sdoIndex = Convert.ToUInt16(index, 16);

            // Returns the first dataset in traversal order whose IndexPlusOffset matches, and null
            // when none does.
            foreach (IFunctionOrBaseFunction nodeBase in Source.GetAllFunc_BF_HFs())
            {
                foreach (ClsSdo clsSdo in nodeBase.GetAllDatasets())
                {
                    if (clsSdo.IndexPlusOffset == sdoIndex)
                        return clsSdo;
                }
            }

            return null;
        }

        public aClsField? GetSdoField(string sdoIndex, string fieldName)
        {
            // Returns null when no dataset has the index; otherwise the field comes from the
            // dataset's indexer.
            return GetSdo(sdoIndex)?[fieldName, true];
        }

        #region  Get all SDO objects


        /// <summary>
        /// Maps datasets from general settings, special alarms, week timers, CAN module functions,
        /// service plans and counters by IndexPlusOffset.
        /// </summary>
        public Dictionary<ushort, ClsSdo> ListUpAllNoneBfDatasets()
        {
            var d = new Dictionary<ushort, ClsSdo>();

            List<IFunctionOrBaseFunction> list = [];
            foreach (aClsFunction node in Source.GenSettings.Nodes)
                list.Add(node);
            foreach (aClsFunction node in Source.SpecialAlarms.Nodes)
                list.Add(node);
            list.AddRange(Source.WeekTimers);
            list.AddRange(Source.Hardware.GetCANModules().SelectMany(module => module.Functions));
            list.Add(Source.ServicePlans);
            list.Add(Source.Counters);

            foreach (var item in list)
            {
                foreach (var sdo in item.GetAllDatasets())
                {
                    // When two datasets share an index, the first one met in the list order above
                    // is kept and later ones are dropped.
                    if (!d.ContainsKey(sdo.IndexPlusOffset))
                    {
                        d.Add(sdo.IndexPlusOffset, sdo);
                    }
                }
            }

            return d;
        }

        #endregion

        public XmlNode ToXml() => ToXml(eXmlExcludes.SdoParams);
        /// <summary>
        /// Each section is appended only when none of its bits is set in excludes, and sections
        /// appear in the order checked here.
        /// </summary>
        public XmlNode ToXml(eXmlExcludes excludes)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode xmlNode = doc.CreateElement("Mk5Source");
            xmlNode.AppendAtt(doc, "Type", this.ControllerType.ToString());

            if ((excludes & eXmlExcludes.Hardware) == eXmlExcludes.None)
                xmlNode.AppendChild(this.Source.Hardware.ToXml(doc, excludes));

            if ((excludes & eXmlExcludes.GenSettings) == eXmlExcludes.None)
                xmlNode.AppendChild(this.Source.GenSettings.ToXml(doc, excludes));

            if ((excludes & eXmlExcludes.ServicePlans) == eXmlExcludes.None)
                xmlNode.AppendChild(this.Source.SpecialAlarms.ToXml(doc, excludes));

            if ((excludes & eXmlExcludes.Counters) == eXmlExcludes.None)
                xmlNode.AppendChild(this.Source.Counters.ToXml(doc, excludes));

            if ((excludes & eXmlExcludes.ServicePlans) == eXmlExcludes.None)
                xmlNode.AppendChild(this.Source.ServicePlans.ToXml(doc, excludes));

            if ((excludes & eXmlExcludes.WeekTimers) == eXmlExcludes.None)
                xmlNode.AppendChild(this.Source.WeekTimers.ToXml(doc, excludes));

            if ((excludes & eXmlExcludes.IDatas) == eXmlExcludes.None)
            {
                xmlNode.AppendChild(this.Source.IDatas.ToXml(doc, excludes));
                // Saving IDatas into a ds5 format older than F09 shows a modal warning and then
                // raises the stored format to F09, so this call changes the settings as a side
                // effect.
                if (this.Source.IDatas.Count > 0 && (this.Source.AppSettings.Ds5 != null && this.Source.AppSettings.Ds5.Info.Format < eDs5Format.F09_Spring2010))
                {
                    MessageBox.Show(string.Format("IData is not yet supported in ds5 format {0}! If you don't want to lose the {1} IDatas defined in family {2}, please save in format 9 or higher!", (int)this.Source.AppSettings.Ds5.Info.Format,
                        this.Source.IDatas.Count, this.Source.Name), "Format conversion error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    this.Source.AppSettings.Ds5.Info.Format = eDs5Format.F09_Spring2010;
                }
            }
            xmlNode.AppendAtt(doc, "Name", this.Source.Name);
            xmlNode.AppendAtt(doc, "AppNr", this.Source.App.FileName);
            xmlNode.AppendAtt(doc, "AppVersion", Source.App.Info.CodeSource);
            xmlNode.AppendAtt(doc, "AppType", this.Source.App.AppType.ToString());
            xmlNode.AppendAtt(doc, "Description", this.Source.App.Info.Description);
            xmlNode.AppendAtt(doc, "ControllerType", this.Source.App.ControllerType.ToString());
            xmlNode.AppendAtt(doc, "State", this.Source.State.ToString());
            // LastSave holds the current local time in ticks, so two calls never produce identical
            // XML.
            xmlNode.AppendAtt(doc, "LastSave", DateTime.Now.Ticks.ToString());
            return xmlNode;
        }

        /// <summary>
        /// Generates OD records from sector 0 data, an OD stream and the application's real-time data.
        /// </summary>
        /// <param name="odStream">The OD stream.</param>
        /// <returns>A list of OD records.</returns>
        public System.Collections.Generic.List<OdRecord> ToOdRecords(Stream odStream)
        {
            List<OdRecord> records = new List<OdRecord>();
            // Picks the width from the 8, 16 and 32 bit flags in that order, and gives 0 for a
            // null info or when no flag is set.
            Func<ClsParamInfo, int> paramInfoWidthAccessor = (ClsParamInfo info) => info == null ? 0 : info.Is8Bit ? 8 : info.Is16Bit ? 16 : info.Is32Bit ? 32 : 0;

            // When sector 0 data was supplied, its entries are emitted first as bare values with
            // no names or parameters. A seekable stream is read from the position it had when the
            // controller was built, so every call sees the same data.
            if (sector0Stream != null)
            {
                if (sector0Stream.CanSeek)
                    sector0Stream.Position = sector0StreamStart;
                Sector0 sector = new Sector0();
                sector.readStream(sector0Stream);

                foreach (var index in sector.indexes)
                {
                    foreach (var subindex in index.Value.subindexes)
                    {
                        OdRecord record = new OdRecord();
                        record.Index = index.Key;
                        record.SubIndex = subindex.Key;
                        // Reads the first four bytes of the raw data as an unsigned 32-bit value
                        // in the machine's byte order; a shorter array makes BitConverter throw.
                        record.Value = BitConverter.ToUInt32(subindex.Value.RawData, 0);
                        record.Parameters = new List<ParameterRecord>();
                        records.Add(record);
                    }
                }

            }
            else
            {
            
                // With no sector 0 stream, this single fixed record at index 4096, subindex 1
                // stands in for the sector 0 entries.
                OdRecord record = new OdRecord();
                record.Index = 4096;
                record.SubIndex = 1;
                record.Value = 406;
                record.Parameters = new List<ParameterRecord>();
                records.Add(record);
            }

            //Smart applications covers writing defaults and min/max clamping.
            //So we need to read the full OD from mk5 to get right CAN/Modules imports.
            aClsMk5Source source = new aClsMk5Source(this.Source.App, this.Source.AppSettings, this.Source.Name, this.Source.ControllerType, this.Source.FamilyType, this.Source.TextType);
            // The OD stream is parsed into the separate source built above, which takes this
            // controller's app, settings, name and types.
            ClsOdFile odFile = new ClsOdFile(odStream, source, ResMem, FreeCSIs);
            odFile.FillOutMk5Source(ResMem, FreeCSIs);

            foreach (var sdo in odFile)
            {
                // Subindexes run from 1 to the dataset length. The value for subindex i starts at
                // byte 4 + (i - 1) * 4, so subindex 1 reads bytes 4 to 7 and subindex 3 reads
                // bytes 12 to 15.
                for (ushort i = 1; i <= sdo.Length; i++)
                {
                    OdRecord record = new OdRecord();
                    record.Name = sdo.SdoDef.Name;
                    record.ReleasedBy = sdo.SdoDef.ReleasedBy;
                    record.ReleasedOn = sdo.SdoDef.ReleasedOn;
                    record.Index = sdo.IndexWithOffset;
                    record.IndexVersion = sdo.SdoDef.Version;
                    record.SubIndex = i;
                    record.Value = BitConverter.ToUInt32(sdo.OdData.Skip(4 + (i - 1) * 4).Take(4).ToArray(), 0);
                    record.Parameters = new List<ParameterRecord>();

                    int totalBitSum = 0;
                    foreach (var field in sdo.Sdo.GetOrderedFields((byte)i))
                    {
                        ParameterRecord parameter = new ParameterRecord();
                        parameter.Name = field.Key;
                        parameter.ToolTip = field.Value.ParamInfo?.Documentation.Text ?? null;
                        parameter.Type = field.Value.ParamInfo?.Type.ToString() ?? "unknown";
                        // Fields without parameter info fall back to their own Width; otherwise
                        // the width comes from the info flags and can be 0.
                        parameter.Bits = (ushort)(field.Value.ParamInfo == null ? field.Value.Width : paramInfoWidthAccessor(field.Value.ParamInfo));
                        // The running bit total is divided by this field's width, giving its
                        // position in units of its own size. Widths 8, 8, 16 give totals 8, 16, 32
                        // and offsets 0, 1, 1. A width of 0 gives -1 and leaves the total
                        // unchanged.
                        parameter.Offset = parameter.Bits == 0 ? -1 : (totalBitSum += parameter.Bits) / parameter.Bits - 1;
                        parameter.Value = field.Value.Int64Value;
                        parameter.Min = field.Value.Visual?.VisInfoPar.MinValue ?? null;
                        parameter.Max = field.Value.Visual?.VisInfoPar.MaxValue ?? null;
                        parameter.Default = field.Value.Visual?.VisInfoPar.DefaultValue ?? null;
                        parameter.UnitType = field.Value.Visual?.VisInfoPar.UnitOrType ?? null;
                        parameter.Access = field.Value.Visual?.VisInfoPar.AccesLevel.ToString() ?? null;
                        parameter.AccessProperty = field.Value.Visual?.VisInfoPar.sAccessProperty ?? null;
                        // A selection list maps item numbers to texts, a bit coding maps bit
                        // numbers to names, and any other type gets no enum; ToDictionary throws
                        // if a key repeats.
                        parameter.Enum = field.Value.ParamInfo?.IsSL == true ? field.Value.ParamInfo.Listing.ToDictionary(x => (int)x.Nr, x => x.Text) : field.Value.ParamInfo?.IsBC == true ? field.Value.ParamInfo.BitCoding.Bits.ToDictionary(x => x.GetBitNr(), x => x.Name) : null;
                        // For a selection list this is the field's text, and for a bit coding it
                        // is the names of the bits set in the current value.
                        parameter.EnumDescription = field.Value.ParamInfo?.IsSL == true ? field.Value.ToString() : field.Value.ParamInfo?.IsBC == true ? field.Value.ParamInfo.BitCoding.GetBitNamesForValue((int)field.Value.Int64Value) : null;
                        record.Parameters.Add(parameter);
                    }

                    records.Add(record);
                }

            }

            // Real-time data has no stored value, so each record gets Value 0 and each parameter
            // Value null, with one record per subindex group numbered from 1.
            foreach (var rtd in this.Source.App.RealTimeDatas)
            {
                ushort subIndex = 0;
                foreach (var paramInfos in rtd.SdoDef.ParamInfos.GetSubIndexes())
                {
                    OdRecord record = new OdRecord();
                    record.Name = rtd.SdoName;
                    record.ReleasedBy = rtd.SdoDef.ReleasedBy;
                    record.ReleasedOn = rtd.SdoDef.ReleasedOn;
                    // The index is cast to ushort, so any bits above 16 are dropped.
                    record.Index = (ushort)rtd.SdoIndexWithOffsetValue;
                    record.IndexVersion = rtd.SdoVersion;
                    record.SubIndex = ++subIndex;
                    record.Value = 0;
                    record.Parameters = new List<ParameterRecord>();


                    int totalBitSum = 0;
                    foreach (ClsParamInfo paramInfo in paramInfos)
                    {
                        ParameterRecord parameter = new ParameterRecord();
                        parameter.Name = paramInfo.Name;
                        parameter.ToolTip = paramInfo.Documentation.Text ?? null;
                        parameter.Type = paramInfo.Type.ToString() ?? "unknown";
                        parameter.Bits = (ushort)paramInfoWidthAccessor(paramInfo);
                        // Uses the same offset rule as for the OD datasets above, with the running
                        // total reset for each subindex.
                        parameter.Offset = parameter.Bits == 0 ? -1 : (totalBitSum += parameter.Bits) / parameter.Bits - 1;
                        parameter.Value = null;
                        parameter.Min = paramInfo.GetVisInfo()?.MinValue ?? null;
                        parameter.Max = paramInfo.GetVisInfo()?.MaxValue ?? null;
                        parameter.Default = paramInfo.GetVisInfo()?.DefaultValue ?? null;
                        parameter.UnitType = paramInfo.GetVisInfo()?.UnitOrType ?? null;
                        parameter.Access = paramInfo.GetVisInfo()?.AccesLevel.ToString() ?? null;
                        parameter.AccessProperty = paramInfo.GetVisInfo()?.sAccessProperty ?? null;
                        parameter.Enum = paramInfo.IsSL ? paramInfo.Listing.ToDictionary(x => (int)x.Nr, x => x.Text) : paramInfo.IsBC ? paramInfo.BitCoding.Bits.ToDictionary(x => x.GetBitNr(), x => x.Name) : null;
                        parameter.EnumDescription = null;
                        record.Parameters.Add(parameter);
                    }

                    records.Add(record);
                }

            }


            //Not needed in json, since sector0 already contains it.
            if (!records.Exists(record => record.Index == 12544 && record.SubIndex == 9))
            {
                OdRecord record = new OdRecord();
                record.Name = "Controller Application ID";
                record.Index = 12544;
                record.IndexVersion = 0;
                record.SubIndex = 9;
                record.Value = 0;
                record.Parameters = new List<ParameterRecord>();

                string[] unitNames = { "PC Tools Channel", "ES Channel", "Primary Combox Channel", "Secondary Combox Channel" };
                for (int i = 0; i < 4; i++)
                {
                    ParameterRecord parameter = new ParameterRecord();
                    parameter.Name = unitNames[i];
                    parameter.ToolTip = "Choice between MKIV / MK5 protocol";
                    parameter.Offset = i;
                    parameter.Type = "U8sl";
                    parameter.Bits = 8;
                    parameter.Value = 0;
                    record.Parameters.Add(parameter);
                }

                records.Add(record);
            }
            return records;
        }

    }

}
