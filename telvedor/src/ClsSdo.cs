/*
 * Represents one dataset of an SDO definition as a tree node. Named fields and extra fields hold
 * the values, while visuals and relations are built on demand from the SdoDef. The order in which
 * Fields enumerates its entries is the byte layout used by ToBytes, the FromBytes overloads,
 * ToStream and FromStream, and MakeMPLField or MakeCSIField must add their field before any other.
 * GetUnsatisfiedRelations checks values against relations and visual limits, and Compare reports
 * the differences between two datasets. SaveInDb and LoadSdo move values between the SDO and the
 * dataset database in Mk5Src.AppSettings.Ds5, matching datasets by content bytes or by DataSetNr
 * and asking the user how to proceed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using telvedor.Ixnera;
using telvedor.Properties;
using telvedor.sql;
using PFM_5.Helpers;

namespace telvedor
{
    public class ClsSdo : TreeNode
    {
        /// <summary>
        /// Name prefix that marks the fields a ClsSdoCounter loads: the byte-loading methods skip
        /// every counter field whose name doesn't start with it.
        /// </summary>
        public const string Status = "Status";
        public const string InputType = "Input Type";
        /// <summary>
        /// Key of the field that MakeMPLField adds. GetOrderedFields maps a parameter named "MPL"
        /// to this key, FromBytes still loads it in PFM mode, and RenameBaseFunctionName reads its
        /// value.
        /// </summary>
        public const string MPLField = "Name_MPL";
        /// <summary>
        /// Key of the field that MakeCSIField adds; like the MPL field, FromBytes loads it even in
        /// PFM mode.
        /// </summary>
        public const string CSIField = "Name_CSI";
        public const string OTIField = "OTI";
        /// <summary>
        /// Field name that RenameBaseFunctionName reads when the SDO has no MPL field; its byte
        /// value is looked up in the measurement point listing.
        /// </summary>
        public const string MeasurementPoint = "Measurement point";
        public const string InputReference = "Input Reference";
        public const string VisualHeaderSensorApprovalRange = "Sensor Approval Range";
        public const string VisualHeaderSensorErrorModeChangeLocal = "Sensor Error Mode Change (Local)";
        public const string VisualHeaderSensorErrorModeChange = "Sensor Error Mode Change";

        /// <summary>
        /// SkipExtraField leaves these four extra-field names out of Compare.
        /// </summary>
        public const string MinimumSensorApprovalRange = "Minimum Sensor Approval Range";
        public const string MaximumSensorApprovalRange = "Maximum Sensor Approval Range";
        public const string DigSnSeqOpen = "DIGSN_Seq_Open";
        public const string DigSnSeqClosed = "DIGSN_Seq_Closed";
        public const string TextOpen = "Text open";
        public const string TextClosed = "Text closed";
        public const string InvertedOutput = "Invert Output";

        /// <summary>
        /// Index constants are hexadecimal strings: BaseIndex and the string overload of IsInRange
        /// parse them with base 16, so "2010" stands for 0x2010.
        /// </summary>
        public const string IxIpSettings = "2000";
        public const string IxModuleDef = "2001";
        public const string IxAI = "2010";
        public const string IxCAI = "2090";
        public const string IxDI = "20B0";
        public const string IxDO = "2100";
        public const string IxAO = "2150";
        public const string IxSPM = "2560";
        public const string IxFitChannel = "2544";
        public const string IxFitChannelProtection = "2970";
        public const string IxStepper = "27C0";
        public const string IxSdoVersions = "2990";
        public const string IxHardwareModuleTypes = "2994";
        public const string IxAPS = "2170";
        public const string IxDPS = "2270";
        public const string IxAStartCheck = "22C0";
        public const string IxDStartcheck = "22E0";
        public const string IxMachineDef = "2601";
        public const string IxCounter = "2607";
        public const string IxIData = "2619";
        public const string IxServPlan = "2602";
        public const string IxTestSettings = "2605";
        public const string IxAIUnit = "260B";
        public const string IxWT = "260D";
        public const string IxGUID = "2614";
        public const string IxMultiPurpose = "2616";
        public const string IxConverterSetup = "2681";
        public const string IxEsCompGenSett = "2720";
        public const string IxEsDryerGenSett = "2730";
        public const string IxMk5sBrandColorSchemes = "27F3";
        public const string IxCANModuleInfo = "2930";
        public const string IxCANModuleSettings = "2931";
        public const string IxCANDeviceSettings = "2968";
        public const string IxDrainModuleSettings = "294A";
        public const string IxICSModuleSettings = "2950";
        public const string IxFITModuleSettings = "2542";
        public const string IxSTCValveSettings = "2958";
        public const string IxFitSettingForCANDownload = "2553";
        public const string IxIO2PlusSettings = "25F1";
        public const string IxExtraInfoFromTools = "242C";
        public const string RtdIxEsCounters = "0x300F";
        public const string RtdIxIData = "3014";

        public const ushort CountAPS = 256;
        public const ushort CountDPS = 80;
        public const int CountFITChannelProtection = 16;
        public const ushort CountAStartCheck = 32;
        public const ushort CountDStartCheck = 32;
        public const ushort CountModDefinitions = 15;
        public const int CountCANModSettings = 25;
        public const int CountCANDeviceSettings = 2;
        public const int CountDrainModSettings = 6;
        public const int CountICSModSettings = 2;
        public const int CountFITModSettings = 2;
        public const int CountSTCValveSettings = 6;
        public const int CountIO2PlusSettings = 14;
        public const ushort CountPSSTotal = 400;

        /// <summary>
        /// Builds a new list on every read, so a caller that changes the returned list doesn't
        /// affect later reads. Not every index constant above is in it; for example, IxIpSettings
        /// and IxConverterSetup are absent.
        /// </summary>
        public static List<string> SpecialIndexes
        {
            get
            {
                return new List<string>
                {
                    IxModuleDef,
                    IxAI,
                    IxCAI,
                    IxDI,
                    IxSPM,
                    IxStepper,
                    IxFitChannel,
                    IxDO,
                    IxAO,
                    IxAPS,
                    IxDPS,
                    IxAStartCheck,
                    IxDStartcheck,
                    IxServPlan,
                    IxCounter,
                    IxAIUnit,IxWT,IxTestSettings,IxMultiPurpose,IxGUID,IxIData,
                    IxCANModuleInfo,IxCANModuleSettings,IxFITModuleSettings,IxSTCValveSettings,IxIO2PlusSettings,IxCANDeviceSettings,
                    IxSdoVersions,
                    IxHardwareModuleTypes,
                    IxExtraInfoFromTools,

                };
            }
        }
        /// <summary>
        /// Set only through SetUnitSettings, which also pushes it to every loaded parameter visual.
        /// </summary>
        public ClsUnitSettings UnitSettings { get; private set; }
        /// <summary>
        /// Definition that supplies the base index, version, parameter, visual and relation infos,
        /// and the Dc5 format used when relations are built.
        /// </summary>
        public ClsSdoDef SdoDef;
        public IFunctionOrBaseFunction ParentFunction;
        public aClsMk5Source Mk5Src;
        /// <summary>
        /// IndexPlusOffset adds this to the definition's base index; ToXml stores it and
        /// LoadFromAndSaveMe can copy it from another SDO.
        /// </summary>
        private int _IndexOffset;
        /// <summary>
        /// Cache behind Relations; null until the first read.
        /// </summary>
        private List<aClsRelation> m_Relations;
        /// <summary>
        /// Guard for LoadVisuals, so visuals are built only once per instance.
        /// </summary>
        private bool m_VisualsLoaded;
        protected bool IsInited;
        /// <summary>
        /// Caches for All_CSI_Fields and All_CSIFIX_Fields, filled on first read.
        /// </summary>
        private List<FieldCSI> m_All_CSI_Fields;
        private List<FieldCSIFixed> m_All_CSIFIX_Fields;
        public string BaseIndex { get { return SdoDef.IndexAsString; } }
        /// <summary>
        /// Parses BaseIndex as hexadecimal and adds the offset: "2010" with offset 3 gives 0x2010 +
        /// 3 = 0x2013 (8211). Convert.ToUInt16 throws OverflowException if the sum passes 0xFFFF.
        /// </summary>
        public ushort IndexPlusOffset { get { return Convert.ToUInt16(Convert.ToUInt16(BaseIndex, 16) + _IndexOffset); } }
        public int Indexoffset { get { return _IndexOffset; } set { _IndexOffset = value; } }
        /// <summary>
        /// Number of the stored dataset these values belong to; -1, the initial value, means none
        /// has been assigned. Setting it refreshes the tree text through UpdateText.
        /// </summary>
        public int DataSetNr
        {
            get { return m_DataSetNr; }
            set
            {
                m_DataSetNr = value;
                this.UpdateText();
            }
        }
        /// <summary>
        /// The value of Cte.UseRelLowHighExt that the relation cache was last built for; a change
        /// of the global setting triggers a rebuild.
        /// </summary>
        internal bool UseRelLowHighExt = false;
        /// <summary>
        /// Builds one aClsRelation per relation info of the definition, wires its conditions and
        /// parameter positions to fields of this SDO, and caches the list.
        /// </summary>
        internal List<aClsRelation> Relations
        {
            get
            {
                // Rebuilds when nothing is cached, when the global extended-relation setting has
                // changed, or when the cache holds any ClsRelLowHighExt. In the last case the list
                // is rebuilt on every read, so GetExternalField fetches the external fields again
                // each time.
                if (m_Relations == null || (m_Relations != null && m_Relations.Where(x => x.GetType() == typeof(ClsRelLowHighExt)).Any()) || (UseRelLowHighExt != Cte.UseRelLowHighExt))
                {
                    // init relations
                    m_Relations = new List<aClsRelation>();

                    foreach (aClsRelInfo relInfoOrg in this.SdoDef.RelationInfos)
                    {
                        // The array's layout depends on the relation kind. For low/high relations,
                        // positions 0 to 3 are parameter references, 4 and 5 are the two
                        // operations, and from Dc5 format 21 positions 6 to 13 are operator and
                        // constant pairs.
                        int[] arrayParams = relInfoOrg.ListAllParams();
                        // Extended relations are skipped entirely while Cte.UseRelLowHighExt is
                        // off.
                        if (!Cte.UseRelLowHighExt && relInfoOrg is ClsRelInfoLowHighext)
                            continue;

                        aClsRelation relation;
                        if (relInfoOrg is ClsRelInfoLowHigh)
                        {
                            relation = new ClsRelLowHigh(this, (ClsRelLowHigh.eOperation)arrayParams[4], (ClsRelLowHigh.eOperation)arrayParams[5]);
                            // The operator and numerical constant pairs at positions 6 to 13 are
                            // read only when the definition format is 21 or later.
                            if (this.SdoDef.Dc5.Dc5_Format >= 21) // version v5.3.7.2
                            {
                                ((ClsRelLowHigh)relation).Field1aOperator = arrayParams[6];
                                ((ClsRelLowHigh)relation).Field1aNumericalConstant = arrayParams[7];
                                ((ClsRelLowHigh)relation).Field2aOperator = arrayParams[8];
                                ((ClsRelLowHigh)relation).Field2aNumericalConstant = arrayParams[9];
                                ((ClsRelLowHigh)relation).Field1bOperator = arrayParams[10];
                                ((ClsRelLowHigh)relation).Field1bNumericalConstant = arrayParams[11];
                                ((ClsRelLowHigh)relation).Field2bOperator = arrayParams[12];
                                ((ClsRelLowHigh)relation).Field2bNumericalConstant = arrayParams[13];
                            }
                        }
                        else if (relInfoOrg is ClsRelInfoLowHighext relInfoLowHighext)
                        {
                            // Describes the external SDO by name, index and version, for example
                            // "Pressure - 2720 v3".
                            var descr = $"{relInfoLowHighext.SelectedSdo.Name} - {relInfoLowHighext.SelectedSdo.IndexAsString} v{relInfoLowHighext.SelectedSdo.Version}";
                            relation = new ClsRelLowHighExt(this, descr,(ClsRelLowHighExt.eOperation)arrayParams[4], (ClsRelLowHighExt.eOperation)arrayParams[5]);
                            if (this.SdoDef.Dc5.Dc5_Format >= 21) // version v5.3.7.2
                            {
                                ((ClsRelLowHighExt)relation).Field1aOperator = arrayParams[6];
                                ((ClsRelLowHighExt)relation).Field1aNumericalConstant = arrayParams[7];
                                ((ClsRelLowHighExt)relation).Field2aOperator = arrayParams[8];
                                ((ClsRelLowHighExt)relation).Field2aNumericalConstant = arrayParams[9];
                                ((ClsRelLowHighExt)relation).Field1bOperator = arrayParams[10];
                                ((ClsRelLowHighExt)relation).Field1bNumericalConstant = arrayParams[11];
                                ((ClsRelLowHighExt)relation).Field2bOperator = arrayParams[12];
                                ((ClsRelLowHighExt)relation).Field2bNumericalConstant = arrayParams[13];
                            }
                        }
                        else if (relInfoOrg is ClsRelInfoMinActMax)
                            relation = new ClsRelMinActMax(this);
                        else if (relInfoOrg is ClsRelInfoEmptyCA)
                            relation = new ClsRelEmptyCA(this);
                        else if (relInfoOrg is ClsRelInfoUnassLink)
                            relation = new ClsRelUnassLink(this);
                        else if (relInfoOrg is ClsRelInfoBitRestriction)
                            relation = new ClsRelBitRestriction(this, arrayParams[1], arrayParams[2] != 0);
                        else if (relInfoOrg is ClsRelInfoBcRule)
                            relation = new ClsRelBitCodeRule(this);
                        else if (relInfoOrg is ClsRelInfoSdoMustExist)
                            relation = new ClsRelSdoMustExist(this, -arrayParams[0]);
                        else
                            continue;

                        // set relation type
                        relation.Relation = relInfoOrg.Relation;

                        // add conditions
                        foreach (ClsConditionsInfo condInfo in relInfoOrg.Conditions)
                        {
                            // Each condition names a parameter by its SDO address. The indexer
                            // throws ClsFieldNotFoundException if this SDO has no field of that
                            // name, and the exception propagates out of Relations.
                            long condValue = condInfo.Value;
                            aClsField condField = this[this.SdoDef.GetParamInfo(condInfo.SdoAddr).Name];
                            relation.Conditions.Add(new ClsCondition(condField, condInfo.BcBit, condValue));
                        }

                        // add all params
                        List<aClsField> packedParams = new List<aClsField>();
                        // Only the leading positions are fields: low/high kinds take positions 0
                        // to 3, unassigned-link relations take 0 and 1, bit restrictions take only
                        // 0, and other kinds take every position. A low/high info with 14 values
                        // therefore yields four packed entries.
                        for (int j = 0; j < arrayParams.Length; j++)
                        {
                            if (((relInfoOrg is ClsRelInfoLowHigh || relInfoOrg is ClsRelInfoLowHighext) && j > 3) ||
                                 (relInfoOrg is ClsRelInfoUnassLink && j > 1) ||
                                 (relInfoOrg is ClsRelInfoBitRestriction && j > 0))
                                break;

                            // In an extended relation the odd positions (1 and 3) come from the
                            // external SDO and the even ones from this SDO. An external field that
                            // is missing or not valid to add becomes null, so the positions stay
                            // aligned.
                            if (relInfoOrg is ClsRelInfoLowHighext && j % 2 == 1)
                            {
                                aClsField extField = GetExternalField((ClsRelInfoLowHighext)relInfoOrg, arrayParams[j]);

                                if (extField != null && IsParamInfoValidToAdd(extField.ParamInfo))
                                    packedParams.Add(extField);
                                else
                                    packedParams.Add(null);
                            }
                            else
                            {
                                // Looked up without throwing, so an unknown name adds null instead
                                // of failing.
                                aClsField param = this[this.SdoDef.GetParamInfo(arrayParams[j]).Name, false];

                                // For plain low/high relations, a field whose parameter info fails
                                // IsParamInfoValidToAdd is also replaced by null, so SetAllParams
                                // still sees four positions.
                                if (relInfoOrg is ClsRelInfoLowHigh && param != null)
                                {
                                    if (!IsParamInfoValidToAdd(param.ParamInfo))
                                        packedParams.Add(null);
                                    else 
                                        packedParams.Add(param);
                                }
                                else
                                    packedParams.Add(param);
                            }
                        }

                        // A relation is kept whenever at least one position was packed, even if
                        // every entry is null.
                        if (packedParams.Any())
                        {
                            relation.SetAllParams(packedParams);

                            // add relation
                            m_Relations.Add(relation);
                        }
                    }
                }

                // Records the setting the cache now matches. This runs on every read, including
                // when the cached list was reused.
                UseRelLowHighExt = Cte.UseRelLowHighExt;
                return m_Relations;
            }
        }

        /// <summary>
        /// A field may take part in a low/high relation only if its name has at least two
        /// characters and its parameter is none of these: an empty type, a check area, a function
        /// area, an MPL name, an MPL link or an OTI field.
        /// </summary>
        private bool IsParamInfoValidToAdd(ClsParamInfo paramInfo)
        {
            return !paramInfo.IsEmptyType
                && paramInfo.Name.Length > 1
                && !paramInfo.IsCA
                && paramInfo.Type != eParamType.FA
                && !paramInfo.IsMPL
                && !paramInfo.IsMPLink
                && !paramInfo.IsOTI;
        }

        /// <summary>
        /// Returns a field from another dataset of the gen-settings function for the relation's
        /// selected SDO. It keeps the datasets whose feature/option lines agree best with this
        /// SDO's, then picks the largest field value for &gt; and &gt;= or the smallest for &lt;
        /// and &lt;=. It returns null when no dataset or field name is found, when the operator is
        /// anything else, or when the comparison throws.
        /// </summary>
        internal aClsField GetExternalField(ClsRelInfoLowHighext relinfo, int param)
        {
            ClsSdoDef selectedsdo = relinfo.SelectedSdo;
            ClsFuncGenSett FuncGenSett = this.Mk5Src.GenSettings.GetGenSettIx(selectedsdo.IndexAsString);
            // Only datasets with the same definition version as the selected SDO are considered
            // here.
            var datasets = FuncGenSett.GetAllDatasets().Where(x => x.SdoDef.Version == selectedsdo.Version);

            if (datasets.Any())
            {
                List<ClsSdo> smallestExternalValueSdoList;
                // With features and options, each candidate gets a score. Over every pair of one
                // FV line of this SDO and one of the candidate, the method counts the columns
                // whose shared feature/option has the same CboString; the score is the best pair's
                // count.
                if (FeatAndOptions.Any())
                {
                    var dictFo = new Dictionary<ClsSdo, int>();  // value is the nr of items in the list that are equal to this FVLine
                    int count = 0;
                    int maxCount = 0;

                    foreach (ClsSdo sdo in datasets)
                    {
                        // Example: this SDO has options [A, B] and the candidate has [B]. For each
                        // line pair, A is skipped because the candidate lacks it, and column 1 of
                        // this line is compared with column 0 of the candidate line. A match gives
                        // that pair a count of 1, so the candidate scores 1.
                        for (int i = 0; i < FVLines.Lines.Count; i++)
                        {
                            for (int j = 0; j < sdo.FVLines.Lines.Count; j++)
                            {
                                for (int k = 0; k < FeatAndOptions.Count; k++)
                                {
                                    if (sdo.FeatAndOptions != null && sdo.FeatAndOptions.Contains(FeatAndOptions[k]))
                                    {
                                        // search FO
                                        int idx = sdo.FeatAndOptions.IndexOf(FeatAndOptions[k]);

                                        try
                                        {
                                            // A line with fewer columns than its option list
                                            // throws here. The catch stops checking further
                                            // options for this line pair, and the count reached so
                                            // far stands.
                                            ClsDsetFV DsetFvLine = FVLines.Lines[i][k];
                                            ClsDsetFV DsetSdoFVLine = sdo.FVLines.Lines[j][idx];

                                            if (DsetFvLine.CboString == DsetSdoFVLine.CboString)
                                            {
                                                count++;
                                                if (count > maxCount)
                                                {
                                                    maxCount = count;
                                                }
                                            }
                                        }
                                        catch
                                        {
                                            break;
                                        }
                                    }
                                }
                                // The count restarts for each line pair, so maxCount is the best
                                // single pair, not a sum over pairs.
                                count = 0;
                            }
                        }
                        // maxCount is reset so that each candidate's score starts from zero.
                        dictFo.Add(sdo, maxCount);
                        maxCount = 0;
                    }

                    int max = dictFo.Values.Max();

                    // Every candidate that reaches the top score is kept, so ties all go on to the
                    // Max or Min below.
                    smallestExternalValueSdoList = dictFo.Where(o => o.Value == max).Select(o => o.Key).ToList();
                }
                else
                {
                    // Without features and options, every dataset of the function is a candidate,
                    // exactly as GetAllDatasets returns them, without the version filter used
                    // above.
                    smallestExternalValueSdoList = FuncGenSett.GetAllDatasets().ToList();
                }

                if (smallestExternalValueSdoList != null && smallestExternalValueSdoList.Any())
                {
                    // The field name comes from the first candidate's definition and is then
                    // looked up by name in every candidate; a candidate without that field makes
                    // the indexer throw.
                    string fieldName = smallestExternalValueSdoList[0].SdoDef.GetVisInfo(param)?.Name;
                    if (fieldName != null)
                    {
                        try
                        {
                            // Max and Min compare the aClsField objects themselves. An exception
                            // from the lookup or the comparison is shown in a message box, and the
                            // method returns null.
                            switch (relinfo.Relation)
                            {
                                case ">":
                                case ">=":
                                    return smallestExternalValueSdoList.Max(x => x[fieldName]);
                                case "<":
                                case "<=":
                                    return smallestExternalValueSdoList.Min(x => x[fieldName]);
                                default:
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Each read makes sure LoadVisuals has run, so the visuals exist before they are used.
        /// </summary>
        public ClsVisuals Visuals
        {
            get
            {
                LoadVisuals();
                return m_Visuals;
            }
        }
        /// <summary>
        /// Taken from the parent function; a parent of any other type raises
        /// NotImplementedException.
        /// </summary>
        public List<string> FeatAndOptions
        {
            get
            {
                if (ParentFunction is aClsBaseFunction)
                    return ((aClsBaseFunction)ParentFunction).FeatAndOptions;
                if (ParentFunction is aClsFunction)
                    return ((aClsFunction)ParentFunction).FeatAndOptions;
                if (ParentFunction is aClsHeadFunction)
                    return ((aClsHeadFunction)ParentFunction).FeatAndOptions;
                throw new NotImplementedException(ParentFunction.GetType().ToString() + " can't be used in the Sdo get-instruction for features and options");
            }
        }
        public int FieldCount { get { return Fields.Count; } }
        public int ExtraFieldCount { get { return ExtraFields.Count; } }
        /// <summary>
        /// Looks in Fields first, then in ExtraFields, so a name present in both resolves to the
        /// entry in Fields. With throwException false, a missing name yields null; otherwise the
        /// ClsFieldNotFoundException message gives the SDO's index as four hex digits, for example
        /// 2013.
        /// </summary>
        public aClsField this[string fieldName, bool throwException = true]
        {
            get
            {
                if (Fields.ContainsKey(fieldName))
                    return Fields[fieldName];

                if (ExtraFields.ContainsKey(fieldName))
                    return ExtraFields[fieldName];

                if (Fields.ContainsKey("ESS") && fieldName.Equals("xS")) // special case for ESS.xS field, when updating from 7.1.1
                    return Fields["ESS"];

                if (throwException)
                    throw new ClsFieldNotFoundException("Field " + fieldName + " not found at SDO " + this.IndexPlusOffset.ToString("X4") + " " + this.Name);
                else
                    return null;
            }
        }
        /// <summary>
        /// When the source is a controller, UpdateText leaves the dataset number out of the node
        /// text.
        /// </summary>
        protected bool IsModi5 { get { return this.Mk5Src.IsController; } }
        /// <summary>
        /// Built from Fields on first read; fields added after that are not picked up by the cached
        /// list.
        /// </summary>
        internal List<FieldCSI> All_CSI_Fields
        {
            get
            {
                if (m_All_CSI_Fields == null)
                {
                    m_All_CSI_Fields = new List<FieldCSI>();

                    foreach (aClsField field in this.Fields.Values)
                        if (field is FieldCSI)
                            m_All_CSI_Fields.Add((FieldCSI)field);
                }
                return m_All_CSI_Fields;
            }
        }
        internal List<FieldCSIFixed> All_CSIFIX_Fields
        {
            get
            {
                if (m_All_CSIFIX_Fields == null)
                {
                    m_All_CSIFIX_Fields = new List<FieldCSIFixed>();
                    foreach (aClsField field in this.Fields.Values)
                        if (field is FieldCSIFixed)
                            m_All_CSIFIX_Fields.Add((FieldCSIFixed)field);
                }

                return m_All_CSIFIX_Fields;
            }
        }
        public string OriginalTextType { get; internal set; }

        /// <summary>
        /// -1 until a dataset number is assigned; SaveInDb and LoadSdo treat any negative value as
        /// having no stored dataset.
        /// </summary>
        private int m_DataSetNr = -1;
        /// <summary>
        /// Top-level list of parameters and headers; a header holds the bounded parameters that
        /// follow it.
        /// </summary>
        protected ClsVisuals m_Visuals = new ClsVisuals();
        public ClsDsetFVLines FVLines = new ClsDsetFVLines();
        /// <summary>
        /// The order in which this dictionary enumerates its entries is the byte order of ToBytes,
        /// FromBytes and GetSubIndexes, so fields must be added in the stored order.
        /// </summary>
        protected Dictionary<string, aClsField> Fields = new Dictionary<string, aClsField>();
        /// <summary>
        /// Extra fields come after the normal fields in ToBytes and the FromBytes overloads, and
        /// ToStream leaves them out.
        /// </summary>
        protected Dictionary<string, aClsField> ExtraFields = new Dictionary<string, aClsField>();

        /// <summary>
        /// Stores the references only. Fields are added afterwards with AddField, MakeMPLField or
        /// MakeCSIField, and visuals and relations are built on demand.
        /// </summary>
        public ClsSdo(aClsMk5Source _Mk5Src, ClsSdoDef _SdoDef, int _Offset, IFunctionOrBaseFunction _ParentFunction)
			: base()
		{
            Mk5Src = _Mk5Src;
            Name = _SdoDef.Name;
			this.Indexoffset = _Offset;
			this.SdoDef = _SdoDef;
            ParentFunction = _ParentFunction;
        }

        /// <summary>
        /// Registers a field under a unique key and points the field back at this SDO. Empty fields
        /// get a running suffix: the first "Res" becomes "Res[#0]" and the next "Res[#1]". Fields
        /// of an aClsFieldMk6 subclass get " (Mk6)" appended.
        /// </summary>
        public void AddField(string name, aClsField field)
        {
            if (field is FieldEmpty)
			{
				int i = 0;
				while (this.Fields.ContainsKey(name + "[#" + i + "]"))
				{
					i++;
				}
				name = name + "[#" + i + "]";
			}

			if (field.GetType().IsSubclassOf(typeof(aClsFieldMk6)))
				name = name + " (Mk6)";

            // A duplicate name is reported and the field is dropped, with its Name and Sdo left
            // untouched.
            if (Fields.ContainsKey(name))
            {
                MessageBox.Show("Duplicate fieldname: " + name + "\nThis error must be solved in Ixnera.", this.Name);
                return;
            }

            Fields.Add(name, field);
            field.Name = name;
            field.Sdo = this;
        }
        /// <summary>
        /// Like AddField, but without renaming, and duplicates are checked only against other extra
        /// fields. Because the indexer looks in Fields first, an extra field that shares a name
        /// with a field can't be reached by name.
        /// </summary>
        internal void AddExtraField(string _name, aClsField _field)
        {
            if (ExtraFields.ContainsKey(_name))
            {
                MessageBox.Show("Duplicate fieldname: " + _name + "\nThis error must be solved in Ixnera.", this.Name);
                return;
            }

            this.ExtraFields.Add(_name, _field);
            _field.Name = _name;
            _field.Sdo = this;
        }
        /// <summary>
        /// Resets each field that has visual parameter info. Listing fields take the number of
        /// their first listing entry, and all other fields take the visual's DefaultValue. Fields
        /// without such info keep their values.
        /// </summary>
        public void ClearAllFields()
        {
            foreach (KeyValuePair<string, aClsField> Field in this.Fields)
            {
                if (Field.Value.Visual?.VisInfoPar?.DefaultValue != null || Field.Value.Visual?.VisInfoPar != null)
                {
                    if (Field.Value is IFieldSl)
                    {
                        IFieldSl CastedField = Field.Value as IFieldSl;
                        Field.Value.Value = CastedField.Listing[0].Nr;
                    }
                    else
                    {
                        Field.Value.Value = Field.Value.Visual.VisInfoPar.DefaultValue;
                    }
                }
            }
        }
        /// <summary>
        /// Returns the live dictionary, not a copy, so changes to it change this SDO.
        /// </summary>
        public Dictionary<string, aClsField> GetFields()
        {
            return this.Fields;
        }
        /// <summary>
        /// Builds the fields of one subindex, counted from 1, in the definition's parameter order.
        /// A parameter with no field gets a FieldEmpty placeholder named Empty0, Empty1 and so on;
        /// its width is the parameter width in bytes times 8.
        /// </summary>
        public Dictionary<string, aClsField> GetFields(byte subIndex, bool ignoreMPLField = true)
        {
            List<List<ClsParamInfo>> Sis = SdoDef.ParamInfos.GetSubIndexes();
            Dictionary<string, aClsField> fields = new Dictionary<string, aClsField>();
            int lastEmptyIndex = 0;
            // A subindex past the last one yields an empty dictionary.
            if (subIndex > Sis.Count) // When youLayer In Sdo y subindexes, subIndex is greater then y
            {
                return fields;
            }

            List<ClsParamInfo> subIndexParameters = Sis[subIndex - 1];

            // When MPL is wanted and this subindex has a parameter named "MPL", the MPL field goes
            // in first under MPLField, but only if it is a FieldMPL.
            if (!ignoreMPLField)
            {
                if (subIndexParameters.Any(item => item.Name == "MPL"))
                    if (Fields[MPLField] is FieldMPL)
                        fields.Add(MPLField, Fields[MPLField]);
            }

            foreach (ClsParamInfo Param in subIndexParameters)
            {
                if (Fields.ContainsKey(Param.Name))
                {
                    fields.Add(Param.Name, Fields[Param.Name]);
                }
                else
                {
                    // add empty fields
                    fields.Add("Empty" + lastEmptyIndex++, new FieldEmpty(Param.Width * 8));
                }
            }
            return fields;
        }
        /// <summary>
        /// Like GetFields(subIndex), but the MPL field stays at the position of its parameter.
        /// </summary>
        public Dictionary<string, aClsField> GetOrderedFields(byte subindex)
        {
            // List.SubList.Item
            List<List<ClsParamInfo>> Sis = SdoDef.ParamInfos.GetSubIndexes();
            Dictionary<string, aClsField> fields = new Dictionary<string, aClsField>();
            int lastEmptyIndex = 0;
            if (subindex > Sis.Count) // When youLayer In Sdo y subindexes, subIndex is greater then y
            {
                return fields;
            }

            foreach (ClsParamInfo Param in Sis[subindex - 1])
            {
                if (Fields.ContainsKey(Param.Name))
                {
                    fields.Add(Param.Name, Fields[Param.Name]);
                }
                else if (Param.Name == "MPL" && Fields.ContainsKey(MPLField) && Fields[MPLField] is FieldMPL)
                {
                    // Changes the shared MPL field itself: its ParamInfo is rebound to this
                    // parameter and its Visual is cleared, and both changes persist after the
                    // call.
                    FieldMPL fld = Fields[MPLField] as FieldMPL;
                    fld.ParamInfo = SdoDef.ParamInfos[Param.Name];
                    fld.Visual = null;
                    fields.Add(MPLField, fld);
                }
                else
                {
                    // add empty fields
                    fields.Add("Empty" + lastEmptyIndex++, new FieldEmpty(Param.Width * 8));
                }
            }
            return fields;
        }
        public Dictionary<string, aClsField> GetExtraFields()
        {
            return this.ExtraFields;
        }
        /// <summary>
        /// Returns the application's check area definition when this SDO has a field named "Check
        /// Area"; that field must be a FieldCA128, or the cast throws. Otherwise returns null.
        /// </summary>
        public ClsAppDefCheckArea GetCheckAreaAppDef()
        {
            Dictionary<string, aClsField> fields = GetFields();
            if (fields.ContainsKey("Check Area"))
            {
                FieldCA128 field = (FieldCA128)GetFields()["Check Area"];
                return field.Sdo.Mk5Src.App.CheckArea;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Merges both dictionaries into a new one; a name present in both Fields and ExtraFields
        /// makes Add throw ArgumentException.
        /// </summary>
        public Dictionary<string, aClsField> GetFieldsAndExtraFields()
        {
            Dictionary<string, aClsField> _fields = new Dictionary<string, aClsField>();

            foreach (KeyValuePair<string, aClsField> pair in Fields)
                _fields.Add(pair.Key, pair.Value);

            foreach (KeyValuePair<string, aClsField> pair in ExtraFields)
                _fields.Add(pair.Key, pair.Value);

            return _fields;
        }
        public bool HasExtraFields { get { return this.ExtraFields.Count > 0; } }

        /// <summary>
        /// Must be the first field: the FieldCount check keeps the MPL name at the start of the
        /// byte layout. Its visual is inserted at position 0 with expert access, and since
        /// LoadVisuals only appends, it stays the first visual.
        /// </summary>
        protected void MakeMPLField(string _TextType, ClsTexts<ClsText> Texts)
        {
            if (this.FieldCount != 0)
                throw new Core5Exception("The MPL name must be the first parameter of an SDO!");

            FieldMPL field = new FieldMPL(_TextType, Texts);

            this.AddField(MPLField, field);
            ClsVisInfoPar VisInfoPar = new ClsVisInfoPar(-1, this.SdoDef) { AccesLevel = eAccessLevel.Expert };
            this.m_Visuals.Insert(0, new ClsVisPar("Name", field, VisInfoPar));
            field.SetFirstValue();
        }
        /// <summary>
        /// Same as the overload above, with the MPL texts taken from the resource memory.
        /// </summary>
        protected void MakeMPLField(string _TextType, PF.Mk5_Source.aClsResMem ResMem)
        {
            if (this.FieldCount != 0)
                throw new Core5Exception("The MPL name must be the first parameter of an SDO!");

            FieldMPL field = new FieldMPL(_TextType, ResMem); // the field also contains Visual
            this.AddField(MPLField, field);
            ClsVisInfoPar VisInfoPar = new ClsVisInfoPar(-1, this.SdoDef) { AccesLevel = eAccessLevel.Expert };
            this.m_Visuals.Insert(0, new ClsVisPar("Name", field, VisInfoPar));
            field.SetFirstValue();
        }
        /// <summary>
        /// CSI counterpart of MakeMPLField, with the same first-field rule and a visual named
        /// "Control Structure ID" at position 0.
        /// </summary>
        protected void MakeCSIField(string _TextType, ClsTexts<ClsText> Texts)
        {
            if (this.FieldCount != 0)
                throw new Core5Exception("The CSI name must be the first parameter of an SDO!");

            FieldCSI field = new FieldCSI(_TextType, Texts);

            this.AddField(CSIField, field);
            ClsVisInfoPar VisInfoPar = new ClsVisInfoPar(-1, this.SdoDef) { AccesLevel = eAccessLevel.Expert };
            this.m_Visuals.Insert(0, new ClsVisPar("Control Structure ID", field, VisInfoPar));
            field.SetFirstValue();
        }
        protected void MakeCSIField(string _TextType, PF.Mk5_Source.aClsResMem ResMem, List<ClsFreeCSI> FreeCSIs)
        {
            if (this.FieldCount != 0)
                throw new Core5Exception("The CSI name must be the first parameter of an SDO!");

            FieldCSI field = new FieldCSI(_TextType, ResMem, FreeCSIs); // the field also contains Visual
            this.AddField(CSIField, field);
            ClsVisInfoPar VisInfoPar = new ClsVisInfoPar(-1, this.SdoDef) { AccesLevel = eAccessLevel.Expert };
            this.m_Visuals.Insert(0, new ClsVisPar("Control Structure ID", field, VisInfoPar));
            field.SetFirstValue();
        }

        /// <summary>
        /// The base version only marks the SDO as initialised. LoadSdo calls it before loading, so
        /// an override runs at the start of every load.
        /// </summary>
        public virtual void Init()
        {
            IsInited = true;
        }
        /// <summary>
        /// Checks the names as stored, without the "xS" alias that the indexer accepts.
        /// </summary>
        public bool Contains(string fieldName)
        {
            return this.Fields.ContainsKey(fieldName) || this.ExtraFields.ContainsKey(fieldName);
        }

        /// <summary>
        /// Detaches the SDO from its parent function and marks the source as modified, unless the
        /// source is solving.
        /// </summary>
        public void RemoveMe()
        {
            ParentFunction.Remove(this);

            if (Mk5Src.State != eFamilyState.solving)
                Mk5Src.State = eFamilyState.modified;

            if (this.Nodes.Contains(this))
                ParentFunction = null;
        }
        /// <summary>
        /// Stores the settings and passes them to every parameter visual, including those grouped
        /// under headers; reading Visuals loads the visuals first if needed.
        /// </summary>
        public void SetUnitSettings(ClsUnitSettings _uSet)
        {
            this.UnitSettings = _uSet;
            foreach (aClsVis vis in this.Visuals)
            {
                if (vis is ClsVisPar)
                    ((ClsVisPar)vis).UnitSettings = _uSet;
                else if (vis is ClsVisHeader)
                {
                    foreach (ClsVisPar item in ((ClsVisHeader)vis).Items)
                    {
                        item.UnitSettings = _uSet;
                    }
                }
            }
        }
        /// <summary>
        /// Collects every problem that keeps this dataset from being valid: invalid relations,
        /// unassigned required links, empty check areas, invalid fields, and values outside limits
        /// or containing illegal digits. Problems with no relation object of their own are wrapped
        /// in ClsRelFake, so callers get one list.
        /// </summary>
        public List<aClsRelation> GetUnsatisfiedRelations()
        {
            List<aClsRelation> unsatisfiedRelation = new List<aClsRelation>();

            foreach (aClsRelation relation in this.Relations)
            {
                // An exception thrown by a relation's IsValid is swallowed, and that relation is
                // not reported.
                try
                {
                    if (!relation.IsValid)
                    {
                        // An invalid unassigned-link relation is not reported when another,
                        // distinct unassigned-link relation on the same link is valid.
                        bool Found = false;
                        //in the case of 2 relations with the same link
                        if (relation is ClsRelUnassLink ClsRelUnassLinkObj)
                        {
                            foreach (aClsRelation ExternalRelation in this.Relations)
                            {
                                if (ExternalRelation is ClsRelUnassLink ExternalClsRelUnassLinkObj && ClsRelUnassLinkObj != ExternalRelation && ClsRelUnassLinkObj.Link == ExternalClsRelUnassLinkObj.Link && ExternalRelation.IsValid)
                                {
                                    Found = true;
                                    break;
                                }
                            }
                        }

                        if (!Found)
                        {
                            unsatisfiedRelation.Add(relation);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }


            foreach (ClsVisPar par in this.Visuals.GetAllVisPars())
            {
                if (par.Field is aClsFieldXXXLink fieldLink)
                {
                    if (fieldLink.IsAssigned)
                        continue;

                    // An unassigned link counts as a problem only when its parameter marks the
                    // link as required.
                    if (par.Field.ParamInfo.LinkRequirement == eLinkRequirement.Required)
                        unsatisfiedRelation.Add(new ClsRelFake(par.Field.Sdo, par.Field.Name + " must be assigned", par.Field));
                }
                else if (par.Field is FieldCA128) // the value of CA128 must be <> 0
                {
                    // A check area counts as empty when all 16 of its bytes are zero.
                    var ca = (FieldCA128)par.Field;
                    if (!IsSame.Bytes(ca.BytesValue, new byte[16]))
                        continue;

                    bool Found = false;
                    // If a ClsRelEmptyCA relation targets this check area, the case is left to
                    // that relation and no extra entry is added.
                    foreach (aClsRelation relation in this.Relations) // check if there is an unsatisfied rule with this checkaria.
                    {
                        if (relation is ClsRelEmptyCA emptyCa && emptyCa.CheckArea == par.Field)
                        {
                            Found = true;
                            break;
                        }
                    }

                    if (!Found)
                        unsatisfiedRelation.Add(new ClsRelFake(par.Field.Sdo, "Checkarea " + par.Field.Name + " must have at least one bit set", par.Field));
                }
                else if (!par.Field.IsValid) // just to be sure everything is checked. Shouldn't happen because relations are checked
                    unsatisfiedRelation.Add(new ClsRelFake(par.Field.Sdo, par.Field.Name + " has an invalid value", par.Field));


                // check legal values
                ClsUnitDef2 memUnit = this.Mk5Src.App.Dc5.UnitDefs[par.MemUnit];
                // Limits are stored in the memory unit and converted to the display unit for the
                // message; when there is no display unit, the unit text is empty.
                ClsUnitDef2 dispUnit = this.Mk5Src.App.Dc5.UnitDefs[par.GetDispUnit()];
                // The scan stops at the first legal value equal to the field value.
                foreach (long legalValue in par.VisInfoPar.LegalValues)
                {
                    if (par.Field.Int64Value == legalValue)
                        break;

                    // par field value not legal.. test min max
                    if (par.Field.Int64Value < par.VisInfoPar.MinValue)
                        unsatisfiedRelation.Add(new ClsRelFake(this, par.Name + " must be at minimum " + ClsUnitDef2.ConvertTo(memUnit, dispUnit, par.VisInfoPar.MinValue).ToString() + " " + (dispUnit == null ? "" : dispUnit.Unit), par.Field));
                }
                // Like the minimum, the maximum is compared in memory units, before any
                // conversion.
                if (par.Field.Int64Value > par.VisInfoPar.MaxValue)
                    unsatisfiedRelation.Add(new ClsRelFake(this, par.Name + " may be maximum " + ClsUnitDef2.ConvertTo(memUnit, dispUnit, par.VisInfoPar.MaxValue).ToString() + " " + (dispUnit == null ? "" : dispUnit.Unit), par.Field));

                // check IllegalDigits
                foreach (byte item in par.VisInfoPar.IllegalDigits)
                {
                    // Each illegal digit is searched for in the decimal text of the value, so a
                    // value of 1203 with illegal digit 0 produces one entry.
                    long digit = item;
                    if (par.Field.Int64Value.ToString().Contains(digit.ToString()))
                        unsatisfiedRelation.Add(new ClsRelFake(this, par.Name + " contains illegal digit '" + digit.ToString() + "'.", par.Field));
                }
            }
            return unsatisfiedRelation;
        }

        /// <summary>
        /// Returns the tree node text, so it includes the dataset number suffix from UpdateText.
        /// </summary>
        public override string ToString()
        {
            return this.Text;
        }
        public string GetInfo()
        {
            return "Sdo name: " + Text + "\r\nSdoDef: '" + SdoDef.IndexAsString + "' v" + SdoDef.Version.ToString() + " (" + SdoDef.Name + ")";
        }
        /// <summary>
        /// Sets the node text to the name plus " [n]" for the dataset number, for example "Pump
        /// [4]", or "Pump [-1]" when none is assigned; for a controller the name stands alone. A
        /// base-function parent gets the same suffix on its own name.
        /// </summary>
        public void UpdateText()
        {
            Text = this.Name + (IsModi5 ? "" : " [" + m_DataSetNr.ToString() + "]");
            if (ParentFunction is aClsBaseFunction)
                ParentFunction.Text = ((aClsBaseFunction)ParentFunction).Name + (IsModi5 ? "" : " [" + m_DataSetNr.ToString() + "]");
        }
        public void ShowDebugWindow()
        {
            FrmDebugSdo.Show(this);
        }

        /// <summary>
        /// Builds an HTML fragment for the dataset: a title, the help text, a rendered image and a
        /// table with one row per visual info. Any exception is shown in a message box, and the
        /// HTML built so far is returned.
        /// </summary>
        public string CreateHtmlHelp(string _Title, PF.Mk5_Source.aClsResMem ResMem, List<ClsFreeCSI> FreeCSIs)
        {
            StringBuilder HTML = new StringBuilder();
            try
            {
                // create dataset bitmap
                Bitmap bm = this.CreateSdoImage(ResMem, FreeCSIs);

                string imageString = Cte.TempPath + Guid.NewGuid().ToString() + ".bmp";
                bm.Save(imageString);
                bm.Dispose();

                // Without a title, IndexPlusOffset is printed in decimal, so index 0x2010 appears
                // as "[8208]". It is followed by the parent's text, or the definition name, and
                // the version.
                HTML.Append("  <H3>" + (_Title == null ? "[" + IndexPlusOffset.ToString() + "]" + (ParentFunction == null ? SdoDef.Name : ParentFunction.Text) + " v" + SdoDef.Version.ToString() : _Title) + "</H3>\n");
                if (!String.IsNullOrEmpty(SdoDef.HelpText))
                    HTML.Append("    <H4>Description</H4>\n" + SdoDef.HelpText);
                HTML.Append("    <H4>Dataset</H4>\n" +
                "<P><IMG SRC='file://" + imageString + "' BORDER='2'></P>\n");
                HTML.Append("    <H4>Parameters</H4>\n" +
                "<P><TABLE BORDER='2'>\n");

                // A header info becomes a shaded row spanning both columns; a parameter info
                // becomes a row with its name and documentation.
                foreach (aClsVisInfo visInfo in SdoDef.VisualInfo)
                {
                    HTML.Append("      <TR>\n");
                    if (visInfo is ClsVisInfoHeader)
                    {
                        HTML.Append("        <TD COLSPAN='2' ALIGN='CENTER' BGCOLOR='Silver'>" + visInfo.Name + "\n");
                        HTML.Append("        </TD>\n");
                    }
                    else
                    {
                        // The alternative name is used when it is set.
                        String visName = ((ClsVisInfoPar)visInfo).Alternative_Name;
                        if (String.IsNullOrEmpty(visName))
                            visName = visInfo.Name;
                        ClsParamInfo paramInfo = ((ClsVisInfoPar)visInfo).ParamInfo;
                        // Internal documentation is preferred, with the public text as the
                        // fallback.
                        string sContent = paramInfo.Documentation_intern;
                        if (String.IsNullOrEmpty(sContent))
                            sContent = paramInfo.Documentation.Text;
                        if (paramInfo.Listing != null)
                        {
                            sContent += (sContent == "" ? "" : "<BR>") + "Values:\n<UL>";
                            foreach (ClsListingItem item in paramInfo.Listing)
                            {
                                sContent += "<LI>" + item.Text + "</LI>\n";
                            }
                            sContent += "</UL>\n";
                        }
                        if (paramInfo.BitCoding != null)
                        {
                            sContent += (sContent == "" ? "" : "<BR>") + "Values:\n<UL>";
                            sContent += "Bits:\n<UL>";
                            int item = 0;
                            // Bits are numbered from 1. Unnamed bits are not listed but still
                            // advance the number, so a name on the third bit shows as [ 3 ].
                            foreach (ClsBitCodingBit bit in paramInfo.BitCoding.Bits)
                            {
                                item++;
                                if (!String.IsNullOrEmpty(bit.Name))
                                {
                                    sContent += "<LI>[ " + item.ToString() + " ] " + bit.Name + "</LI>\n";
                                }
                            }
                            sContent += "</UL>\n";
                        }
                        HTML.Append("        <TD>\n" + visName);
                        HTML.Append("        </TD>\n");
                        HTML.Append("        <TD>" + sContent + "\n");
                        HTML.Append("        </TD>\n");
                    }
                    HTML.Append("      </TR>\n");
                }
                HTML.Append("    </TABLE></P>\n\n");
            }
            catch (Exception E)
            {
                MessageBox.Show(E.Message);
            }
            return HTML.ToString();
        }
        /// <summary>
        /// Renders the dataset control into a bitmap and crops the empty area below the content.
        /// The caller owns the returned bitmap; the control is disposed in every case.
        /// </summary>
        public Bitmap CreateSdoImage(PF.Mk5_Source.aClsResMem ResMem, List<ClsFreeCSI> FreeCSIs)
        {
            UcSdoObj ucSdoObj = null;
            try
            {
                ucSdoObj = new UcSdoObj(this, new ClsUnitSettings(), ResMem, FreeCSIs);
                // The control is drawn at a fixed 620 by 3000 pixels, and the height is trimmed
                // afterwards.
                ucSdoObj.Width = 620;
                ucSdoObj.Height = 3000;
                // Column 7 is shrunk to one pixel so that it doesn't show in the image.
                ucSdoObj.Column(7).Width = 1; //hide column
                Bitmap bitmap = new Bitmap(ucSdoObj.Width, ucSdoObj.Height);
                ucSdoObj.DrawToBitmap(bitmap, ucSdoObj.Bounds);
                // Pixels in the control background colour become transparent, so they show as the
                // white fill of the final image.
                bitmap.MakeTransparent(SystemColors.Control);
                int Height = bitmap.Height - 2;
                Color BgColor;
                // Scans upward at x = 400, starting from the second-last row, while pixels match
                // that row's colour. It stops at the lowest row that differs, so content ending at
                // row 812 gives an image 813 pixels high.
                for (BgColor = bitmap.GetPixel(400, Height); Height > 0 ? bitmap.GetPixel(400, Height) == BgColor : false; Height--) ;
                Bitmap NewBm = new Bitmap(bitmap.Width, Height + 1);
                Graphics Graph = Graphics.FromImage(NewBm);
                Graph.FillRectangle(Brushes.White, 0, 0, NewBm.Width, NewBm.Height);
                Graph.DrawImage(bitmap, 0, 0);
                bitmap.Dispose();
                Graph.Dispose();
                return NewBm;
            }
            finally
            {
                ucSdoObj?.Dispose();
            }
        }
        /// <summary>
        /// Builds the visual list once from the definition's visual infos, in their order. Each
        /// parameter info is paired with the field of the same name, which must exist, since the
        /// indexer throws otherwise.
        /// </summary>
        internal void LoadVisuals()
        {
            if (this.m_VisualsLoaded)
                return;
            // The flag is set before building, so a nested call through Visuals returns at once
            // instead of building a second time.
            this.m_VisualsLoaded = true;

            foreach (aClsVisInfo Info in this.SdoDef.VisualInfo)
            {
                if (Info is ClsVisInfoPar)
                {
                    ClsVisInfoPar Par = (ClsVisInfoPar)Info;
                    // Function-area parameters get a visual only when the application defines at
                    // least one function area.
                    if ((Par.ParamInfo.Type != eParamType.FA) || (Mk5Src != null && (Mk5Src.App.FunctionArea.Count > 0)))
                    {

                        ClsVisPar visPar = new ClsVisPar(Par.Name, this[Par.Name], (ClsVisInfoPar)Info);
                        // A parameter with limits and a non-zero default is given that default
                        // here. FromBytes and the other loaders call LoadVisuals before reading
                        // bytes, so these defaults can't overwrite loaded values.
                        if (Par.MinMaxSet && Par.DefaultValue != 0)
                            this[Par.Name].Value = ((ClsVisInfoPar)Info).DefaultValue;
                        // A bounded parameter joins the header directly before it; otherwise, or
                        // if the last visual is a parameter, it goes at the top level.
                        if (this.m_Visuals.Count > 0)
                        {
                            aClsVis Last = this.m_Visuals[this.m_Visuals.Count - 1];
                            if (((ClsVisInfoPar)Info).Bounded && Last is ClsVisHeader)
                                ((ClsVisHeader)Last).Items.Add(visPar);
                            else
                                this.m_Visuals.Add(visPar);
                        }
                        else
                        {
                            this.m_Visuals.Add(visPar);
                        }
                    }
                }
                else if (Info is ClsVisInfoHeader)
                {
                    this.m_Visuals.Add(new ClsVisHeader(((ClsVisInfoHeader)Info).Name));
                }
                else
                    throw new Core5Exception("Invalid visual class detected: " + Info.GetType().FullName);
            }
        }

        /// <summary>
        /// Parses the start index as hexadecimal, then checks the half-open range.
        /// </summary>
        public static bool IsInRange(ushort Ix, string RangeStartIx, ushort RangeLength)
        {
            return IsInRange(Ix, Convert.ToUInt16(RangeStartIx, 16), RangeLength);
        }
        /// <summary>
        /// True when Ix lies in [start, start + length). For example, start 0x2170 with CountAPS
        /// 256 covers 0x2170 to 0x226F, so 0x2270 (IxDPS) falls outside. The end is computed as an
        /// int, so a start plus length past 0xFFFF doesn't wrap.
        /// </summary>
        public static bool IsInRange(ushort Ix, ushort RangeStartIx, ushort RangeLength)
        {
            int RangeEndIx = RangeStartIx + RangeLength;
            return ((Ix >= RangeStartIx) && (Ix < RangeEndIx));
        }
        /// <summary>
        /// Compares two datasets of the same index and version with default options, and returns
        /// only the report text.
        /// </summary>
        public static string Compare(ClsSdo Sdo1, ClsSdo Sdo2, bool ShowDiffWithOriginal)
        {
            return Compare(Sdo1, Sdo2, false, ShowDiffWithOriginal, false, false, new List<ClsSdo>(), out _, out _, out _);
        }
        /// <summary>
        /// Returns a report with one line per difference between two datasets. It counts fields
        /// found in only one dataset and fields whose bytes differ. Depending on the options, it
        /// also marks differing and new visuals with IsNew and removes equal parameters from both
        /// visual lists.
        /// </summary>
        public static string Compare(ClsSdo Sdo1, ClsSdo Sdo2, bool doCompareWrongSDOVersions, bool showDiffWithOriginal, bool showDiffInRed, bool hideEqualParams, List<ClsSdo> DoCompareEmptyVisualsForTheseSdos, out int NrOfNewParamsSdo1, out int NrOfNewParamsSdo2, out int NrOfDiffParams)
        {
            NrOfNewParamsSdo1 = 0;
            NrOfNewParamsSdo2 = 0;
            NrOfDiffParams = 0;
            string CompareSdos = "";

            // Unless the caller allows differing types, a different index plus offset or version
            // adds header lines, but the field comparison still runs.
            if (!doCompareWrongSDOVersions)
            {
                if ((Sdo1.IndexPlusOffset != Sdo2.IndexPlusOffset) || ((Sdo1.IndexPlusOffset == Sdo2.IndexPlusOffset) && (Sdo1.SdoDef.Version != Sdo2.SdoDef.Version)))
                {
                    CompareSdos += "    - the datasets have another type!";
                    CompareSdos += "\n        - 1) " + Sdo1.SdoDef.IndexAsString + " v" + Sdo1.SdoDef.Version.ToString() + " offset " + Sdo1.Indexoffset.ToString();
                    CompareSdos += "\n        - 2) " + Sdo2.SdoDef.IndexAsString + " v" + Sdo2.SdoDef.Version.ToString() + " offset " + Sdo2.Indexoffset.ToString() + "\n";
                }
            }

            // Determine Difference in 1st dataset
            foreach (aClsField Field in Sdo1.GetFields().Values)
            {
                if (Field.ParamInfo != null && Field.ParamInfo.IsOTI) // ignore OTI field on compare
                    continue;

                if (Field.ParamInfo != null && Field.ParamInfo.IsEmptyType) // Skip all empty fields
                    continue;

                // Fields without a visual are compared only when Sdo1's index plus offset and
                // version appear in the given list.
                bool DoCompareRegardlessOfVisual = DoCompareEmptyVisualsForTheseSdos.Find(x => Sdo1.IndexPlusOffset == x.IndexPlusOffset && Sdo1.SdoDef.Version == x.SdoDef.Version) != null;

                if (Field.Visual == null && !DoCompareRegardlessOfVisual)
                    continue;

                // Fields are matched by name; this case is reported as "not found in 2nd dataset"
                // and counted in NrOfNewParamsSdo1.
                if (!Sdo2.GetFields().ContainsKey(Field.Name)) // New parameter in 2nd dataset
                {
                    NrOfNewParamsSdo1 += 1;
                    if (showDiffInRed == true && Sdo1[Field.Name].Visual != null)
                        Sdo1[Field.Name].Visual.IsNew = true;

                    CompareSdos += "    - " + GetFieldNameForCompareResult(Field) + " was not found in 2nd dataset.\n";
                    continue;
                }

                // Equality is byte-wise on BytesValue. With hideEqualParams, the parameter is
                // removed from both visual lists.
                if (IsSame.Bytes(Sdo2[Field.Name].BytesValue, Field.BytesValue)) //not changed at all. Skip
                {
                    if (hideEqualParams)
                    {
                        RemoveVisPar(Sdo1, Field);
                        RemoveVisPar(Sdo2, Field);
                    }
                    continue;
                }


                // Changed values are counted and reported only here; the second loop only looks
                // for names missing from Sdo1. The line uses display text where a visual exists,
                // for example "- Max pressure (PMax) = '7.5'" or, with showDiffWithOriginal, "is
                // changed from '7.0' to '7.5'".
                NrOfDiffParams += 1;
                if (showDiffInRed == true)
                {
                    if (Sdo1[Field.Name].Visual != null)
                        Sdo1[Field.Name].Visual.IsNew = true;
                    if (Sdo2[Field.Name].Visual != null)
                        Sdo2[Field.Name].Visual.IsNew = true;
                }

                CompareSdos += "    - " + GetFieldNameForCompareResult(Field) + " ";
                if (showDiffWithOriginal)
                    CompareSdos += "is changed from '" + (Field.Visual == null ? Field.Value : Field.Visual.GetDispText()) + "' to";
                else
                    CompareSdos += "=";
                CompareSdos += " '" + (Sdo2[Field.Name].Visual == null ? Sdo2[Field.Name].Value : Sdo2[Field.Name].Visual.GetDispText()) + "'\n";
            }

            // Determine Difference in 2nd dataset
            foreach (aClsField Field in Sdo2.GetFields().Values)
            {
                if (Field.ParamInfo != null && Field.ParamInfo.IsOTI) // ignore OTI field on compare
                    continue;

                if (Field.ParamInfo != null && Field.ParamInfo.IsEmptyType) // Skip all empty fields
                    continue;

                bool DoCompareRegardlessOfVisual = DoCompareEmptyVisualsForTheseSdos.Find(x => Sdo1.IndexPlusOffset == x.IndexPlusOffset && Sdo1.SdoDef.Version == x.SdoDef.Version) != null;

                if (Field.Visual == null && !DoCompareRegardlessOfVisual)
                    continue;

                // From this side, only fields absent from the first dataset are reported.
                if (!Sdo1.GetFields().ContainsKey(Field.Name)) // New parameter in 2nd dataset
                {
                    NrOfNewParamsSdo2 += 1;
                    if (showDiffInRed == true && Sdo2[Field.Name].Visual != null)
                        Sdo2[Field.Name].Visual.IsNew = true;

                    CompareSdos += "    - " + GetFieldNameForCompareResult(Field) + " was not found in 1st dataset.\n";
                    continue;
                }
            }

            // Determine the difference in extrafield values across both datasets
            foreach (aClsField extraFieldFirstDataset in Sdo1.GetExtraFields().Values)
            {
                // Extra fields are compared by the same rules once SkipExtraField has filtered out
                // the excluded ones.
                if (SkipExtraField(extraFieldFirstDataset))
                    continue;

                if (!Sdo2.GetExtraFields().ContainsKey(extraFieldFirstDataset.Name)) // New parameter in 1st dataset
                {
                    NrOfNewParamsSdo1 += 1;
                    if (showDiffInRed == true && Sdo1[extraFieldFirstDataset.Name].Visual != null)
                        Sdo1[extraFieldFirstDataset.Name].Visual.IsNew = true;

                    CompareSdos += "    - " + GetFieldNameForCompareResult(extraFieldFirstDataset) + " was not found in 2nd dataset.\n";
                }
                else if (IsSame.Bytes(Sdo2[extraFieldFirstDataset.Name].BytesValue, extraFieldFirstDataset.BytesValue)) //not changed at all. Skip
                {
                    if (hideEqualParams)
                    {
                        RemoveVisPar(Sdo1, extraFieldFirstDataset);
                        RemoveVisPar(Sdo2, extraFieldFirstDataset);
                    }
                    continue;
                }
                else
                {
                    NrOfDiffParams += 1;
                    if (showDiffInRed == true)
                    {
                        if (Sdo1[extraFieldFirstDataset.Name].Visual != null)
                            Sdo1[extraFieldFirstDataset.Name].Visual.IsNew = true;
                        if (Sdo2[extraFieldFirstDataset.Name].Visual != null)
                            Sdo2[extraFieldFirstDataset.Name].Visual.IsNew = true;
                    }

                    CompareSdos += "    - " + GetFieldNameForCompareResult(extraFieldFirstDataset) + " ";
                    if (showDiffWithOriginal)
                        CompareSdos += "is changed from '" + (extraFieldFirstDataset.Visual == null ? extraFieldFirstDataset.Value : extraFieldFirstDataset.Visual.GetDispText()) + "' to";
                    else
                        CompareSdos += "=";
                    // For extra fields, the second dataset's raw Value is printed, not its display
                    // text.
                    CompareSdos += " '" + Sdo2[extraFieldFirstDataset.Name].Value + "'\n";
                }
            }

            foreach (aClsField extraFieldSecondDataset in Sdo2.GetExtraFields().Values)
            {
                if (SkipExtraField(extraFieldSecondDataset))
                    continue;

                if (!Sdo1.GetExtraFields().ContainsKey(extraFieldSecondDataset.Name)) // New parameter in 2nd dataset
                {
                    NrOfNewParamsSdo2 += 1;
                    if (showDiffInRed == true && Sdo2[extraFieldSecondDataset.Name].Visual != null)
                        Sdo2[extraFieldSecondDataset.Name].Visual.IsNew = true;

                    CompareSdos += "    - " + GetFieldNameForCompareResult(extraFieldSecondDataset) + " was not found in 1st dataset.\n";
                }
            }

            return CompareSdos;
        }

        /// <summary>
        /// Subtracting the offset from IndexPlusOffset gives the base index, so datasets at
        /// different offsets are compatible when their base index and version match: 0x2013 at
        /// offset 3 and 0x2011 at offset 1 both give 0x2010.
        /// </summary>
        public static bool IsCompatible(ClsSdo Sdo1, ClsSdo Sdo2)
        {
            return ((Sdo2.IndexPlusOffset - Sdo2.Indexoffset) == (Sdo1.IndexPlusOffset - Sdo1.Indexoffset) && Sdo2.SdoDef.Version == Sdo1.SdoDef.Version);
        }
        /// <summary>
        /// Checks whether an SDO fits a gen-settings, special-alarm or service-plan function by
        /// comparing its base index and version with the function's definition.
        /// </summary>
        public static bool IsCompatible(ClsSdo Sdo1, IFunctionOrBaseFunction Function2)
        {
            ushort Sdo1RawIndex = (ushort)(Sdo1.IndexPlusOffset - Sdo1.Indexoffset);
            int Sdo1Version = Sdo1.SdoDef.Version;
            // For any other function type, the values stay the SDO's own, so the final comparison
            // is true.
            if (Function2 is ClsFuncGenSett)
            {
                Sdo1RawIndex = ((ClsFuncGenSett)Function2).GenSettDef.SdoDef.Index;
                Sdo1Version = ((ClsFuncGenSett)Function2).GenSettDef.SdoVersion;
            }
            if (Function2 is ClsFuncSpecAlarm)
            {
                Sdo1RawIndex = ((ClsFuncSpecAlarm)Function2).SADef.SdoDef.Index;
                Sdo1Version = ((ClsFuncSpecAlarm)Function2).SADef.SdoVersion;
            }
            if (Function2 is ClsServicePlans)
            {
                Sdo1RawIndex = ((ClsServicePlans)Function2).SdoDefinition.Index;
                Sdo1Version = ((ClsServicePlans)Function2).SdoVersion;
            }
            return (Sdo1RawIndex == (ushort)(Sdo1.IndexPlusOffset - Sdo1.Indexoffset) && Sdo1Version == Sdo1.SdoDef.Version);
        }
        /// <summary>
        /// Removes a field's parameter visual from an SDO's visuals and drops any header this
        /// leaves empty.
        /// </summary>
        private static void RemoveVisPar(ClsSdo Sdo, aClsField Field)
        {
            foreach (aClsField fld in Sdo.GetFields().Values)
            {
                if (fld is FieldMPLink)
                {
                    // If any field of the SDO is an MPL link of the previous-comment type, nothing
                    // is removed, whatever the field.
                    if (((FieldMPLink)fld).LinkType_RAW.ToUpperInvariant() == eMPLinkType.Prev_SL_Comment.ToString().ToUpperInvariant())
                    {
                        // do not compare this field !!! Timing changes made in harmony should not damage a Ixnera configuration.
                        return;
                    }
                }
            }

            //Delete parameter in 1st dataset
            ClsVisPar Par1 = Sdo.Visuals.GetAllVisPars().Find(x => x.Field.Name == Field.Name);
            // A match found among the visual parameters is removed from the top-level list.
            if (Par1 != null)
                Sdo.Visuals.Remove(Par1);
            // Headers left without items are collected and removed after the loop, so the header
            // sequence isn't changed while it is being walked.
            List<ClsVisHeader> EmptyHeaders1 = new List<ClsVisHeader>();
            foreach (ClsVisHeader Header in Sdo.Visuals.GetAllVisHeaders())
            {
                ClsVisPar Par = Header.Items.Find(x => x.Field.Name == Field.Name);
                if (Par != null)
                {
                    Header.Items.Remove(Par);
                    if (Header.Items.Count == 0)
                        EmptyHeaders1.Add(Header);
                }
            }
            foreach (ClsVisHeader Header in EmptyHeaders1)
            {
                Sdo.Visuals.Remove(Header);
            }
        }

        /// <summary>
        /// Shows the visual name with the field name in brackets when the two differ ignoring case,
        /// for example "Max pressure (PMax)"; otherwise just the field name.
        /// </summary>
        private static string GetFieldNameForCompareResult(aClsField field)
        {
            if (field.Visual != null && !string.Equals(field.Name, field.Visual.Name, StringComparison.OrdinalIgnoreCase))
            {
                return $"{field.Visual.Name} ({field.Name})";
            }

            return field.Name;
        }

        /// <summary>
        /// Compare leaves out extra fields that are null, have no visual or have an empty type, as
        /// well as the sensor approval range and digital sequence fields.
        /// </summary>
        private static bool SkipExtraField(aClsField extraField)
        {
            if (extraField == null)
            {
                return true;
            }

            if(extraField.Visual == null)
            {
                return true;
            }

            if(extraField.ParamInfo?.IsEmptyType ?? false)
            {
                return true;
            }

            if (extraField.Name == MinimumSensorApprovalRange
                || extraField.Name == MaximumSensorApprovalRange)
            {
                return true;
            }

            if(extraField.Name == DigSnSeqOpen
                || extraField.Name == DigSnSeqClosed)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes the dataset as an Sdo element. Each eXmlExcludes flag set in Excludes leaves out
        /// its section: the SDO info attributes, the parameters or the feature value lines.
        /// </summary>
        internal System.Xml.XmlNode ToXml(System.Xml.XmlDocument document, eXmlExcludes Excludes)
        {

            System.Xml.XmlNode node = document.CreateElement("Sdo");

            if ((Excludes & eXmlExcludes.SdoInfo) == 0)
            {
                Core5Funcs.AppendAtt(node, document, "SdoIndex", this.BaseIndex);
                Core5Funcs.AppendAtt(node, document, "SdoVersion", this.SdoDef.Version.ToString());
                Core5Funcs.AppendAtt(node, document, "Offset", this._IndexOffset.ToString());
                Core5Funcs.AppendAtt(node, document, "Name", this.Name);
                Core5Funcs.AppendAtt(node, document, "DatasetNr", this.DataSetNr.ToString());
            }

            if ((Excludes & eXmlExcludes.SdoParams) == 0)
            {
                System.Xml.XmlNode paramsNode = document.CreateElement("Parameters");

                // Parameters keep the visual layout: top-level ones go directly under Parameters,
                // grouped ones inside a Header element.
                foreach (aClsVis vis in this.Visuals)
                {
                    ClsVisPar visPar = vis as ClsVisPar;
                    if (visPar != null)
                        paramsNode.AppendChild(this.CreateParameterNode(document, visPar));
                    ClsVisHeader visHeader = vis as ClsVisHeader;
                    if (visHeader != null)
                    {
                        System.Xml.XmlNode headerNode = document.CreateElement("Header");
                        Core5Funcs.AppendAtt(headerNode, document, "Name", visHeader.Name);
                        foreach (ClsVisPar item in visHeader.Items)
                            headerNode.AppendChild(this.CreateParameterNode(document, item));

                        paramsNode.AppendChild(headerNode);
                    }
                }

                node.AppendChild(paramsNode);
            }

            if ((Excludes & eXmlExcludes.SdoFeatValues) == 0)
            {
                node.AppendChild(this.FVLines.ToXml(document));
            }
            return node;
        }

        /// <summary>
        /// Writes the name, display name, raw value, display value and unit, plus a child element
        /// for bit-coded, check-area, function-area or listing fields.
        /// </summary>
        private System.Xml.XmlNode CreateParameterNode(System.Xml.XmlDocument document, ClsVisPar parameter)
        {
            System.Xml.XmlNode parameterNode = document.CreateElement("Parameter");
            Core5Funcs.AppendAtt(parameterNode, document, "Name", parameter.Field.Name);
            Core5Funcs.AppendAtt(parameterNode, document, "DisplayName", parameter.Name);
            Core5Funcs.AppendAtt(parameterNode, document, "Value", parameter.Field.Int64Value.ToString());
            Core5Funcs.AppendAtt(parameterNode, document, "DisplayValue", parameter.GetDispText());
            // Link value fields are written without a unit.
            Core5Funcs.AppendAtt(parameterNode, document, "Unit", parameter.Field is IFieldValue_XXX_Link ? "" : ClsUnitDef2.GetShortType(parameter.GetDispUnit()));

            aClsFieldBc BcField = parameter.Field as aClsFieldBc;
            if (BcField != null)
            {
                parameterNode.AppendChild(BcField.ToXml(document));
            }
            else
            {
                FieldCA128 caField = parameter.Field as FieldCA128;
                if (caField != null)
                {
                    // A check area is 128 bits wide, so the Value attribute is replaced by its
                    // 128-bit value.
                    parameterNode.Attributes["Value"].Value = caField.Int128Value.ToString();
                    parameterNode.AppendChild(caField.ToXml(document));
                }
                else
                {
                    FieldFA faField = parameter.Field as FieldFA;
                    if (faField != null)
                    {
                        parameterNode.AppendChild(faField.ToXml(document));
                    }
                    else
                    {
                        IFieldSl slField = parameter.Field as IFieldSl;
                        if (slField != null)
                        {
                            parameterNode.AppendChild(slField.ToXml(document));
                        }
                    }
                }
            }

            return parameterNode;
        }

        /// <summary>
        /// Serialises fields and extra fields together.
        /// </summary>
        public byte[] ToBytes()
		{
			return this.ToBytes(true, true);
		}
        /// <summary>
        /// Concatenates the bytes of the chosen fields in dictionary order, fields before extra
        /// fields. Each field contributes Width / 8 bytes, so widths of 16, 8 and 32 bits give a
        /// 7-byte result.
        /// </summary>
        public byte[] ToBytes(bool _Fields, bool _ExtraFields)
        {
            int MySize = 0;
            if (_Fields)
            {
                foreach (aClsField field in this.Fields.Values)
                    MySize += field.Width / 8;
            }
            if (_ExtraFields)
            {
                foreach (aClsField field in this.ExtraFields.Values)
                    MySize += field.Width / 8;
            }
            // Sized in a first pass, then filled in a second pass that walks the same order.
            byte[] result = new byte[MySize];

            MySize = 0;
            if (_Fields)
            {
                foreach (aClsField field in this.Fields.Values)
                {
                    Buffer.BlockCopy(field.BytesValue, 0, result, MySize, field.Width / 8);
                    MySize += field.Width / 8;
                }
            }
            if (_ExtraFields)
            {
                foreach (aClsField field in this.ExtraFields.Values)
                {
                    Buffer.BlockCopy(field.BytesValue, 0, result, MySize, field.Width / 8);
                    MySize += field.Width / 8;
                }
            }
            return result;
        }
        /// <summary>
        /// Error boxes are shown unless Core5Funcs.Mk5trukenDoosContains reports the key passed
        /// here.
        /// </summary>
        public bool FromBytes(byte[] _bs)
        {
            return this.FromBytes(_bs, !Core5Funcs.Mk5trukenDoosContains("Ik_haat_SDO_Upgrades"));
        }
        /// <summary>
        /// Loads a byte image holding the fields followed by the extra fields, in the order ToBytes
        /// writes them. Returns true only when the stream is consumed exactly; fields read before a
        /// failure keep their new values.
        /// </summary>
        public bool FromBytes(byte[] byteStream, bool showErrors)
        {
            // Visuals are loaded first, so defaults set by LoadVisuals can't overwrite the bytes
            // read below.
            LoadVisuals();
            int byteIx = 0;

            foreach (aClsField f in Fields.Values)
            {
                int fieldByteLength = f.Width / 8;
                // Example: fields of 2 and 4 bytes plus a 2-byte extra field need 8 bytes. A
                // 7-byte stream fails at the extra field, and a 9-byte stream fails at the final
                // length check.
                if (byteIx + fieldByteLength > byteStream.Length)
                {
                    if (showErrors)
                        MessageBox.Show($"{SdoDef.Name} v{SdoDef.Version}:\n\nDataset '{Text}' contains less bytes than expected!\nPlease verify!",
                                        "Conversion Error",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);

                    return false;
                }

                // Fixed and empty fields keep their values, but their bytes are still skipped so
                // that later fields stay aligned.
                if (f is IFieldFixed || f is FieldEmpty) { byteIx += fieldByteLength; continue; }

                // Counter datasets load only their status fields; the bytes of the other counter
                // fields are skipped.
                if (this is ClsSdoCounter && !f.Name.StartsWith(ClsSdo.Status)) { byteIx += fieldByteLength; continue; }

                byte[] fieldBytes = byteStream.Skip(byteIx).Take(fieldByteLength).ToArray();

                // In PFM mode, only week-timer datasets, the MPL and CSI fields and fields with a
                // visual are overwritten. Any other field keeps its value, and HasBeenReset
                // records whether the incoming bytes differ from it.
                if(!Mk5Src.AppSettings.PFM_Modus || this is ClsSdoWeekTimer || f.Name.Equals(MPLField) || f.Name.Equals(CSIField) || f.Visual != null)
                    f.BytesValue = fieldBytes;
                else
                    f.HasBeenReset = !byteStream.Skip(byteIx).Take(fieldByteLength).SequenceEqual(f.BytesValue);

                byteIx += fieldByteLength;

            }

            // A failure while loading extra fields is reported but not returned; the final length
            // check then decides the result from the position reached.
            try
            {
                foreach (aClsField f in ExtraFields.Values)
                {
                    int fieldByteLength = f.Width / 8;
                    if (byteIx + fieldByteLength > byteStream.Length)
                    {
                        if (showErrors)
                            MessageBox.Show(this.SdoDef.Name + " v" + this.SdoDef.Version.ToString() + ":\n\nDataset '" + this.Text + "' contains less bytes than expected!\nPlease verify!", "Conversion Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);

                        return false;
                    }

                    if (f is IFieldFixed == false)
                        f.BytesValue = byteStream.Skip(byteIx).Take(fieldByteLength).ToArray();

                    byteIx += fieldByteLength;
                }
            }
            catch
            {
                if (showErrors)
                    MessageBox.Show(this.SdoDef.Name + " v" + this.SdoDef.Version.ToString() + ":\n\nDataset '" + this.Text + "' can not convert its ExtraFields!\nPlease verify!", "Conversion Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            // Leftover bytes fail the load, but only after all the values have been taken.
            if (byteIx != byteStream.Length)
            {
                if (showErrors)
                    MessageBox.Show(SdoDef.Name + " v" + SdoDef.Version.ToString() + ":\n\nDataset '" + Text + "' contains more bytes than expected!\nPlease verify!",
                            "Conversion Error",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);

                return false;
            }

            return true;
        }
        /// <summary>
        /// Loads fields and extra fields from two separate arrays. Only totals are compared at the
        /// end, and the result is true when the consumed byte count equals the combined array
        /// length.
        /// </summary>
        public bool FromBytes(byte[] _bsFields, byte[] _bsExtraFields, bool _ShowErrors)
        {
            LoadVisuals();
            // field
            int MyIx = 0;
            foreach (aClsField f in this.Fields.Values)
            {
                int FieldSize = f.Width / 8;
                byte[] buf = new byte[FieldSize];
                // Buffer.BlockCopy throws ArgumentException when _bsFields is shorter than the
                // fields need, and this loop doesn't catch it.
                Buffer.BlockCopy(_bsFields, MyIx, buf, 0, FieldSize);
                if (!(f is IFieldFixed))
                {
                    if (!(this is ClsSdoCounter && !f.Name.StartsWith(ClsSdo.Status)))
                        f.BytesValue = buf;
                }
                MyIx += FieldSize;
            }

            // extra field
            int MyExtraIx = 0;
            try
            {
                foreach (aClsField f in this.ExtraFields.Values)
                {
                    int FieldSize = f.Width / 8;
                    byte[] buf = new byte[FieldSize];
                    Buffer.BlockCopy(_bsExtraFields, MyExtraIx, buf, 0, FieldSize);
                    if (!(f is IFieldFixed))
                        f.BytesValue = buf;
                    MyExtraIx += FieldSize;
                }
            }
            catch
            {
                if (_ShowErrors)
                    MessageBox.Show(this.SdoDef.Name + " v" + this.SdoDef.Version.ToString() + ":\n\nDataset '" + this.Text + "' can not convert its ExtraFields!\nPlease verify!", "Conversion Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            if (_ShowErrors)
            {
                string message = string.Empty;

                // both fields and extra fields may be more
                if (MyIx + MyExtraIx > _bsFields.Length + _bsExtraFields.Length)
                    message += "\n\nThe upgraded dataset contains MORE bytes than expected!";
                if (MyIx + MyExtraIx < _bsFields.Length + _bsExtraFields.Length)
                    message += "\n\nThe upgraded dataset contains LESS bytes than expected!";

                if (!string.IsNullOrEmpty(message))
                    MessageBox.Show(SdoDef.Name + " v" + SdoDef.Version.ToString() + ": " + message + "\n\nPlease verify these errors.",
                                    "Conversion Error",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Hand);
            }

            return MyIx + MyExtraIx == _bsFields.Length + _bsExtraFields.Length;
        }
        /// <summary>
        /// Upgrades values from an SDO of another definition version. Fields are matched by name
        /// and copied when both have the same runtime type; new or retyped fields keep their
        /// defaults and are marked IsNew. Extra fields are read from raw bytes. The result compares
        /// this layout's byte count with the old fields' bytes plus the given extra bytes.
        /// </summary>
        public bool FromBytes(ClsSdo Sdo, byte[] _bsExtraFields, bool showErrors)
        {
            bool ContainsParamsWithOtherTypes = false;
            bool ContainsNewParams = false;

            LoadVisuals();
            // Only the old SDO's normal field bytes; used just for the length comparison at the
            // end.
            byte[] bsFields = Sdo.ToBytes(true, false);

            // MyIx counts every field of the new layout, empty ones included, because it is
            // advanced before the skip below.
            int MyIx = 0;
            foreach (aClsField f in this.Fields.Values)
            {
                int FieldSize = f.Width / 8;
                MyIx += FieldSize;

                // Skip all empty fields
                if (f.ParamInfo != null && f.ParamInfo.IsEmptyType)
                    continue;

                // check if field of new format has existing format
                if (Sdo.Fields.ContainsKey(f.Name))
                {
                    aClsField OldField = Sdo.Fields[f.Name];

                    // set the value of the field
                    if (!(f is IFieldFixed) && (!(this is ClsSdoCounter) || f.Name.StartsWith(ClsSdo.Status)) && OldField != null)
                    {
                        // Values are copied only between fields of identical runtime type; any
                        // other pair counts as a retyped parameter.
                        if (f.GetType() == OldField.GetType())
                        {
                            try
                            {
                                // An error while copying is shown and the field is marked new, and
                                // the loop then continues.
                                CopyValue(OldField, f);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                if (f.Visual != null) // to display show new
                                    f.Visual.IsNew = true;
                            }
                        }
                        else
                        {
                            ContainsParamsWithOtherTypes = true;

                            if (f.Visual != null) // to display show new
                                f.Visual.IsNew = true;
                        }
                    }
                }
                else
                {
                    ContainsNewParams = true;

                    if (f.Visual != null) // to display show new
                        f.Visual.IsNew = true;
                }
            }

            // extra field
            int MyExtraIx = 0;
            try
            {
                foreach (aClsField f in this.ExtraFields.Values)
                {
                    int FieldSize = f.Width / 8;
                    byte[] buf = new byte[FieldSize];
                    Buffer.BlockCopy(_bsExtraFields, MyExtraIx, buf, 0, FieldSize);
                    if (f is IFieldFixed == false)
                        f.BytesValue = buf;
                    MyExtraIx += FieldSize;
                }
            }
            catch
            {
                if (showErrors)
                    MessageBox.Show(this.SdoDef.Name + " v" + this.SdoDef.Version.ToString() + ":\n\nDataset '" + this.Text + "' can not convert its ExtraFields!\nPlease verify!", "Conversion Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            // The summary lists size differences, retyped parameters and new parameters. When none
            // of these apply but the versions differ at the same index, the user is told that both
            // layouts hold the same parameters.
            if (showErrors)
            {
                string message = string.Empty;

                // both fields and extra fields may be more
                if (MyIx + MyExtraIx > bsFields.Length + _bsExtraFields.Length)
                    message += "\n\nThe upgraded dataset contains MORE bytes than expected!";
                if (MyIx + MyExtraIx < bsFields.Length + _bsExtraFields.Length)
                    message += "\n\nThe upgraded dataset contains LESS bytes than expected!";

                if (ContainsParamsWithOtherTypes)
                    message += "\n\nOne or more parameters in the upgraded dataset have different data types. Their values have been RESET to default values!";
                if (ContainsNewParams)
                    message += "\n\nOne or more parameters in the upgraded dataset are NEW. Their values are set to default values!";

                if (!string.IsNullOrEmpty(message))
                    MessageBox.Show(SdoDef.Name + " v" + SdoDef.Version.ToString() + ": " + message + "\n\nPlease verify these errors.", "Conversion Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                else if (Sdo.IndexPlusOffset == IndexPlusOffset && Sdo.SdoDef.Version != SdoDef.Version)
                    MessageBox.Show($"{SdoDef.Name} v{SdoDef.Version}: \n\nBoth datasets contain the same parameters. Probably changes were made in Visualization, Relations, Links or Tooltips!", "Conversion Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);

            }

            return MyIx + MyExtraIx == bsFields.Length + _bsExtraFields.Length;
        }
        /// <summary>
        /// For bit-coded fields, bit objects are copied position by position, only where the bit
        /// names match, so renamed or moved bits keep their new defaults. If the new field has
        /// fewer bits, the index exception reaches the caller, which marks the field new. Other
        /// fields copy Value directly.
        /// </summary>
        private void CopyValue(aClsField oldField, aClsField newField)
        {
            // new copy because old behaviour chanced values of previous type
            if (oldField is aClsFieldBc)
            {
                aClsFieldBc NewField = newField as aClsFieldBc;
                if (NewField != null)
                {
                    ClsBitCodingBitObj[] OldValues = (ClsBitCodingBitObj[])((aClsFieldBc)oldField).Value;
                    ClsBitCodingBitObj[] NewValues = (ClsBitCodingBitObj[])NewField.Value;
                    for (int i = 0; i < OldValues.Length; i++)
                    {
                        if (NewValues[i].Name == OldValues[i].Name)
                            NewValues[i] = OldValues[i];
                    }
                    newField.Value = NewValues;
                    return;
                }
            }
            newField.Value = oldField.Value;
        }

        /// <summary>
        /// Applies named byte values, then saves with autoSave, which takes the Yes path of
        /// SaveInDb without asking.
        /// </summary>
        public void UpdateBytes(IDictionary<string, byte[]> fieldValueBytes)
        {
            foreach (KeyValuePair<string, byte[]> valueBytes in fieldValueBytes)
            {
                // Fields are matched by their Name property; a key that matches no field is
                // ignored, and locked visuals keep their value. A field without a visual is
                // treated as unlocked.
                aClsField field = Fields.FirstOrDefault(f => f.Value.Name == valueBytes.Key).Value;
                if (field != null && !(field.Visual?.IsLocked ?? false))
                    field.BytesValue = valueBytes.Value;
            }

            SaveInDb(autoSave: true);
        }

        /// <summary>
        /// Same as the overload below, with saving enabled.
        /// </summary>
        public void LoadFromAndSaveMe(ClsSdo sdo, bool copyOffsetAndFO)
        {
            LoadFromAndSaveMe(sdo, copyOffsetAndFO, false);
        }

        /// <summary>
        /// Copies another SDO's values into this one and brings its dataset number in line. With
        /// copyOffsetAndFO, the offset and feature value lines are taken over first.
        /// </summary>
        public void LoadFromAndSaveMe(ClsSdo sdo, bool copyOffsetAndFO, bool noSave)
        {
            if (copyOffsetAndFO)
            {
                this.Indexoffset = sdo.Indexoffset;
                this.FVLines = sdo.FVLines;
            }
            // Values come through the upgrading FromBytes, so this works across definition
            // versions.
            this.FromBytes(sdo, sdo.ToBytes(false, true), !Core5Funcs.Mk5trukenDoosContains("Ik_haat_SDO_Upgrades"));
            this.Name = sdo.Name;
            if (noSave)
                return;
            // With the same version and the same dataset database, the old number still applies.
            // Otherwise the current bytes are looked up in the database: a match supplies its
            // number, and no match registers a new dataset with a fresh number.
            if (sdo.SdoDef.Version == SdoDef.Version && sdo.Mk5Src.AppSettings.Ds5 == Mk5Src.AppSettings.Ds5)
            {
                DataSetNr = sdo.DataSetNr;
            }
            else if (Mk5Src.AppSettings.Ds5 != null)
            {
                ClsDatasetLoader loader = Mk5Src.AppSettings.Ds5.DataSets[this.SdoDef.IndexAsString, this.SdoDef.Version, ToBytes()];
                if (loader != null)
                {
                    DataSetNr = loader.DataSetNr;
                }
                else
                {
                    loader = new ClsDatasetLoader();
                    DataSetNr = Mk5Src.AppSettings.Ds5.DataSets.GetNewDatasetNr(BaseIndex, this.SdoDef.Version);
                    Mk5Src.AppSettings.Ds5.DataSets.Add(loader);
                    loader.Init(this);
                }
            }
            // Refreshes the node text for the new name even when DataSetNr wasn't set above.
            UpdateText();
        }

        /// <summary>
        /// UpdateSdo runs first as a hook for subclasses. The method then writes the subindex count
        /// and IndexPlusOffset, two bytes each through BitConverter in the machine's byte order,
        /// followed by every field's bytes, subindex by subindex. A dataset with no fields writes
        /// nothing.
        /// </summary>
        public virtual void ToStream(Stream byteStream)
        {
            UpdateSdo();
            List<ClsSubIndex> SubIndexes = GetSubIndexes(this.Fields.Values);
            if (!SubIndexes.Any())
                return;

            // The null padding entries for check areas are included, so a single CA128 field gives
            // a count of 4.
            ushort numOfSubIndexes = Convert.ToUInt16(SubIndexes.Count);
            byteStream.Write(BitConverter.GetBytes(numOfSubIndexes), 0, 2);

            byteStream.Write(BitConverter.GetBytes(this.IndexPlusOffset), 0, 2);
            // Within a subindex, fields come out in reverse order of insertion, because
            // GetSubIndexes inserts each one at the front.
            foreach (ClsSubIndex si in SubIndexes)
            {
                if (si == null)
                    continue; //Empty subindex
                foreach (aClsField field in si.Fields)
                {
                    byte[] b = field.BytesValue;
                    byteStream.Write(b, 0, b.Length);
                }
            }
        }
        /// <summary>
        /// Reads only field bytes, from the stream's current position, in the same subindex order
        /// as ToStream; the count and index header that ToStream writes are not read here.
        /// </summary>
        public virtual void FromStream(Stream _bs)
        {
            foreach (ClsSubIndex si in this.GetSubIndexes(this.Fields.Values))
            {
                if (si == null)
                    continue; //Empty subindex
                foreach (aClsField f in si.Fields)
                {
                    int FieldSize = f.Width / 8;
                    // A short stream stops the load, and fields read so far keep their values; the
                    // message is shown unless the flag key is set.
                    if (_bs.Position + FieldSize > _bs.Length)
                    {
                        if (!Core5Funcs.Mk5trukenDoosContains("Ik_haat_SDO_Upgrades"))
                            MessageBox.Show(this.SdoDef.Name + " v" + this.SdoDef.Version.ToString() + ":\n\nDataset '" + this.Text + "' contains less bytes than expected!\nPlease verify!", "Conversion Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }

                    byte[] buf = new byte[FieldSize];
                    _bs.Read(buf, 0, FieldSize);
                    if (!(f is IFieldFixed))
                        if (!(this is ClsSdoCounter && !f.Name.StartsWith(ClsSdo.Status)))
                            f.BytesValue = buf;
                }
            }

            // Leftover bytes are reported, but the loaded values are kept.
            if (_bs.Position < _bs.Length)
            {
                MessageBox.Show(this.SdoDef.Name + " v" + this.SdoDef.Version.ToString() + ":\n\nDataset '" + this.Text + "' contains more bytes than expected!\nPlease verify!", "Conversion Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            // The UpdateSdo hook runs after reading, just as ToStream runs it before writing.
            UpdateSdo();
        }

        /// <summary>
        /// Renames a base-function parent from the MPL field value or, failing that, from the
        /// measurement point listing text. It then stores the rename choice as the default for
        /// later save dialogs.
        /// </summary>
        private void RenameBaseFunctionName(bool rename)
        {
            // Update BasFunction.Name when changing MPL or Measurement point Value.
            if (this.ParentFunction is aClsBaseFunction)
            {
                try
                {
                    // A parent whose text still contains " [new]" is renamed even when rename is
                    // false.
                    if (rename || ((aClsBaseFunction)this.ParentFunction).Text.Contains(" [new]"))
                    {
                        // A null result means the SDO has no MPL field, not that the MPL text is
                        // empty.
                        string mplName = this[MPLField, false]?.Value.ToString(); // MPL

                        if (mplName != null)
                        {
                            ((aClsBaseFunction)this.ParentFunction).Name = Convert2.ToCoreFD(mplName);
                        }
                        else
                        {
                            // The measurement point is used only when its value is a byte.
                            object value = this[MeasurementPoint, false]?.Value;
                            if (value is byte)
                            {
                                byte measurementPoint = (byte)value; // Measurement point
                                ClsListingItem measurementPointListingItem = telvedor.Helpers.ListingsHelper.GetMeasurementPointListingItem(this.Mk5Src.App.Dc5, measurementPoint);
                                ((aClsBaseFunction)this.ParentFunction).Name = measurementPointListingItem.Text;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Can't rename this basefunction\n" + ex.Message + "\n\nFunction: ClsSdo.SaveInDb()");
                }
            }

            // Saved even when there is no base-function parent; SaveInDb passes this setting to
            // its dialogs as the preset rename choice.
            Settings.Default.UpdateFunctionName = rename;
            Settings.Default.Save();
        }

        /// <summary>
        /// Stores this dataset's values in the dataset database or maps them to an existing
        /// dataset, asking the user unless autoSave is true. Returns false when the user chose to
        /// keep editing, true otherwise.
        /// </summary>
        public virtual bool SaveInDb(ClsSdo oldSdo = null, bool autoSave = false)
        {
            // Finds a stored dataset holding exactly these bytes, matching by content rather than
            // by number.
            ClsDatasetLoader curDatasetLoader = this.Mk5Src.AppSettings.Ds5.DataSets[this.SdoDef.IndexAsString, this.SdoDef.Version, ToBytes()];
            
            ClsDatasetLoader oldDatasetLoader = this.Mk5Src.AppSettings.Ds5.DataSets[this.SdoDef.IndexAsString, this.SdoDef.Version, DataSetNr];
            
            (DialogResult, bool) result = (autoSave ? DialogResult.Yes : DialogResult.None, false);
            // With autoSave, the result starts as Yes, so every choice below follows its Yes
            // branch without a dialog. Without an old SDO, a fresh one made from the definition
            // serves as the before-image for logging; when the content is new, it is loaded from
            // the current dataset number.
            if (oldSdo == null)
            {
                ClsSdoDef sdo = this.SdoDef.Dc5.SdoDefs[this.SdoDef.Index, this.SdoDef.Version];
                oldSdo = this.SdoDef.CreateNewSdo(this._IndexOffset, this.Mk5Src, this.OriginalTextType, this.ParentFunction, this.Mk5Src.AppSettings.Cores.Tc5.Texts(this.Mk5Src.TextType));
                if (curDatasetLoader == null)
                {
                    oldSdo.DataSetNr = this.DataSetNr;
                    oldSdo.LoadSdo();
                }
            }
            // New content can be saved under a fresh number (Yes), undone or removed (No), or left
            // for more editing (any other result, which returns false).
            if (curDatasetLoader == null)
            {
                int newDataSetNr = this.Mk5Src.AppSettings.Ds5.DataSets.GetNewDatasetNr(BaseIndex, this.SdoDef.Version);

                if (!autoSave)
                {
                    result = FrmSdoMessageBox.Show(
                    "The dataset you have entered does not yet exist in the database",
                    /* title of the msgbox*/ "Save dataset",
                    /*msgDescr1*/ DataSetNr < 0 ? "Remove" : "Undo",
                    /*msgDescr2*/ DataSetNr < 0 ? "Remove the dataset from the configuration." : "Restore the previous dataset #" + DataSetNr.ToString(),
                    "Save",
                    "Store as dataset #" + newDataSetNr.ToString() + " in the database",
                    "Allows you to make more changes to the dataset.",
                    Settings.Default.UpdateFunctionName,
                    this.ParentFunction is aClsBaseFunction);
                }
                if (result.Item1 == DialogResult.Yes)
                {
                    this.RenameBaseFunctionName(result.Item2);
                    // writing of a new set sometimes has trouble.
                    int NumOfTries = 0;

                    // regular DataSet
                    ClsDatasetLoader loader = new ClsDatasetLoader();

                    DataSetNr = newDataSetNr;
                    this.Mk5Src.AppSettings.Ds5.DataSets.Add(loader);
                    loader.Init(this);
                    // Init is retried up to 10 more times while the loader still reports -1.
                    while (loader.DataSetNr == -1 && NumOfTries < 10)
                    {
                        DataSetNr = newDataSetNr;
                        loader.Init(this);
                        NumOfTries += 1;
                    }

                    if (oldSdo == null)
                    {
                        //Log into csv when new dataset is added
                        CsvLogger.Log(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), System.Environment.UserName, this.Text, BaseIndex, this.Text, "",
                                        "Added", autoSave ? "Automatic" : "Manual", this.Mk5Src.AppSettings.PFM_Modus);
                    }

                    // A field is logged when it is new compared with the old SDO, or when both its
                    // text and its value text differ from the old field's.
                    foreach (KeyValuePair<string, aClsField> MyField in Fields)
                    {
                        aClsField OldField = null;
                        if (oldSdo != null && oldSdo.Fields.ContainsKey(MyField.Key))
                            OldField = oldSdo == null ? null : oldSdo.Fields[MyField.Key];

                        if (oldSdo != null && OldField == null && MyField.Value != null)
                        {
                            //Log into csv when new Field is added in dataset - void value to filled value
                            CsvLogger.Log(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), System.Environment.UserName, MyField.Value.Sdo.Text, BaseIndex, MyField.Value.Name, "",
                                        MyField.Value.ToString(), autoSave ? "Automatic" : "Manual", this.Mk5Src.AppSettings.PFM_Modus);
                        }
                        else if (MyField.Value != null && OldField != null && OldField.ToString() != MyField.Value.ToString() && OldField.Value.ToString() != MyField.Value.Value.ToString())
                        {
                            //Log into csv when update between fields (the old and new value displayed )
                            CsvLogger.Log(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), System.Environment.UserName, OldField.Sdo.Text, BaseIndex, OldField.Name, OldField.ToString(),
                                        MyField.Value.ToString(), autoSave ? "Automatic" : "Manual", this.Mk5Src.AppSettings.PFM_Modus);
                        }
                    }

                    // In PFM mode, fields that existed only in the old SDO are logged with an
                    // empty new value.
                    if (this.Mk5Src.AppSettings.PFM_Modus)
                    {
                        //For pfm merge mode if field not exist in both sets mention the old and new value as null
                        Dictionary<string, aClsField> oldFieldList = oldSdo?.Fields ?? new Dictionary<string, aClsField>();
                        foreach (KeyValuePair<string, aClsField> OldField in oldFieldList)
                        {
                            if (!Fields.ContainsKey(OldField.Key))
                            {
                                CsvLogger.Log(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), System.Environment.UserName, OldField.Value.Sdo.Text, BaseIndex, OldField.Value.Name, OldField.Value.ToString(),
                                        "", autoSave ? "Automatic" : "Manual", this.Mk5Src.AppSettings.PFM_Modus);
                            }
                        }
                    }
                    this.Mk5Src.State = eFamilyState.modified;

                }
                else if (result.Item1 == DialogResult.No)
                {
                    // No means undo: a dataset without a number is removed, otherwise the stored
                    // values are reloaded.
                    if (DataSetNr < 0)
                        this.RemoveMe();
                    else
                        LoadSdo();
                    this.Mk5Src.State = eFamilyState.modified;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // Content already stored under the same number needs no change, except that a -1
                // number is replaced by a fresh one.
                if (DataSetNr == curDatasetLoader.DataSetNr)
                {
                    if (DataSetNr == -1)
                    {
                        DataSetNr = this.Mk5Src.AppSettings.Ds5.DataSets.GetNewDatasetNr(BaseIndex, this.SdoDef.Version);
                    }
                    return true;
                }

                // Overdosed Dataset
                object Owner = null;
                // Owner is another dataset of the same parent that already uses the matching
                // number, which makes this one a duplicate.
                if (ParentFunction is aClsFunction)
                    Owner = ((aClsFunction)ParentFunction).GetDataset(curDatasetLoader.DataSetNr, this);
                else if (ParentFunction is aClsBaseFunction)
                {
                    if (((aClsBaseFunction)ParentFunction).Parent != null)
                    {
                        Owner = ((aClsIo)((aClsBaseFunction)ParentFunction).Parent).GetBaseFunction(curDatasetLoader.DataSetNr, this);
                    }
                }
                else if (ParentFunction is aClsHeadFunction)
                    Owner = ((aClsHeadFunction)ParentFunction).GetDataset(curDatasetLoader.DataSetNr, this);
                else
                    throw new NotImplementedException();

                // For a duplicate, No removes this dataset and Yes restores the stored values
                // through LoadSdo; with autoSave, the restore path is taken.
                if (Owner != null)
                {

                    if (DataSetNr == -1)
                    {
                        DataSetNr = this.Mk5Src.AppSettings.Ds5.DataSets.GetNewDatasetNr(BaseIndex, this.SdoDef.Version);
                    }

                    if (!autoSave)
                    {
                        result = FrmSdoMessageBox.Show(
                        "You have created a duplicate dataset. It is the same as dataset #" + curDatasetLoader.DataSetNr.ToString(),
                        /* title of the msgbox*/ "Save dataset",
                        /*msgDescr1*/ "Remove",
                        /*msgDescr2*/ "Remove the dataset from the configuration.",
                        "Undo",
                        DataSetNr < 0 ? null : "Restores the previous dataset #" + DataSetNr.ToString(),
                        "Allows you to make more changes to the dataset.",
                        false,
                        false);
                    }
                    if (result.Item1 == DialogResult.No)
                    {
                        //Log into csv file when the duplicate dataset is removed.
                        CsvLogger.Log(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), System.Environment.UserName, this.Text, BaseIndex, this.Name, this.Name,
                                        "Deleted", autoSave ? "Automatic" : "Manual", this.Mk5Src.AppSettings.PFM_Modus);

                        this.RemoveMe();
                        this.Mk5Src.State = eFamilyState.modified;
                    }
                    else if (result.Item1 == DialogResult.Yes)
                    {
                        this.LoadSdo();
                        this.Mk5Src.State = eFamilyState.modified;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // When no owner is found, the content is stored under another number. Yes
                    // adopts that number, No undoes or removes, and any other result returns
                    // false.
                    if (!autoSave)
                    {
                        result = FrmSdoMessageBox.Show(
                        "The dataset you have entered already exists in the database.",
                        /* title of the msgbox*/ "Save dataset",
                        /*msgDescr1*/ DataSetNr < 0 ? "Remove" : "Undo",
                        /*msgDescr2*/ DataSetNr < 0 ? "Remove the dataset from the configuration." : "Restores the previous dataset #" + DataSetNr.ToString(),
                        "Continue",
                        "Display as dataset #" + curDatasetLoader.DataSetNr.ToString() + " in the configuration",
                        "Allows you to make more changes to the dataset.",
                        Settings.Default.UpdateFunctionName,
                        this.ParentFunction is aClsBaseFunction);
                    }
                    if (result.Item1 == DialogResult.Yes)
                    {
                        this.RenameBaseFunctionName(result.Item2);
                        // Taking over the stored number makes this SDO show that existing dataset.
                        DataSetNr = curDatasetLoader.DataSetNr;

                        if (DataSetNr == -1)
                        {
                            DataSetNr = this.Mk5Src.AppSettings.Ds5.DataSets.GetNewDatasetNr(BaseIndex, this.SdoDef.Version);
                        }

                        //Log into csv file when update in sdo is saved as new.
                        CsvLogger.Log(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), System.Environment.UserName, this.Parent != null ? this.Parent.Text : string.Empty, BaseIndex, string.Empty, oldSdo.Text,
                                        this.Text, autoSave ? "Automatic" : "Manual", this.Mk5Src.AppSettings.PFM_Modus);

                        this.Mk5Src.State = eFamilyState.modified;
                    }
                    else if (result.Item1 == DialogResult.No)
                    {
                        if (DataSetNr < 0)
                            this.RemoveMe();
                        else
                            LoadSdo();
                        this.Mk5Src.State = eFamilyState.modified;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Re-initialises the SDO and loads the values of stored dataset DataSetNr. Returns false
        /// when no number is set or the database has no such dataset; otherwise true, whatever
        /// FromBytes reports.
        /// </summary>
        public bool LoadSdo()
        {
            Init();
            if (DataSetNr < 0)
                return false;

            ClsDatasetLoader loader = this.Mk5Src.AppSettings.Ds5.DataSets[BaseIndex, this.SdoDef.Version, DataSetNr];
            if (loader == null)
                return false;
            FromBytes(loader.Data);
            return true;
        }

        /// <summary>
        /// Hook for subclasses; called before ToStream writes and after FromStream reads.
        /// </summary>
        public virtual void UpdateSdo()
        {
        }

        /// <summary>
        /// Packs fields into 32-bit subindexes: a new subindex starts whenever the bits collected
        /// so far are a multiple of 32, zero included. Fields of 8, 8 and 16 bits share one
        /// subindex, and the next field starts another. A subindex is never closed early: 24 bits
        /// followed by a 16-bit field make 40, and it keeps filling until a multiple of 32 is
        /// reached.
        /// </summary>
        public virtual List<ClsSubIndex> GetSubIndexes(IEnumerable<aClsField> fields)
        {
            List<ClsSubIndex> list = new List<ClsSubIndex>();

            if (!fields.Any())
                return list;

            int BitsInSi = 0;
            ClsSubIndex si = null;
            foreach (aClsField fld in fields)
            {
                if (BitsInSi % 32 == 0)
                {
                    si = new ClsSubIndex();
                    list.Add(si);
                }
                // Each field is inserted at the front, so a subindex lists its fields in reverse
                // order of insertion.
                si.Fields.Insert(0, fld); // add field
                BitsInSi += fld.Width;
                // A 128-bit check area spans four 32-bit subindexes: it sits in one, and three
                // null placeholders follow. ToStream and FromStream skip the placeholders, but
                // they count in the subindex total.
                if (fld is FieldCA128)
                {

                    // Add 3 empty siU32 subindexes
                    list.Add(null);
                    list.Add(null);
                    list.Add(null);
                }
            }
            return list;
        }
    }
}
