/*
 * Builds a JsonData export of a controller's loaded configuration together with its download-block
 * passport. ToJsonData is the only public entry point, and it fills each section from its own
 * private builder: passport and history, general settings and special alarms, IO configuration,
 * check and function areas, counters, internal data, listing and bit-coding definitions. Every
 * field-level record gets its sub-index and bit position from the parameter's addresses using the
 * same arithmetic. Nothing is kept between calls, since each builder reads controller.Source
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using obritia.be.Mk5LibCom;
using telvedor;
using telvedor.Ixnera;
using Mk5Common.Logic.JsonExport;

namespace Mk5Common.Logic.Extensions
{
    public static class ControllerExtensions
    {
        /// <summary>
        /// Section keys passed to GetCommonData, which compares against them to choose the node
        /// type to cast to; any other string makes it add nothing and return an empty list.
        /// </summary>
        private const string GenSett = "GenSett";
        private const string SpecialAlarm = "SpecialAlarm";

        /// <summary>
        /// Only controller and its Source are checked up front; a null dlBlocks throws
        /// NullReferenceException when GetPassportData reads its passport. When cs5FilePath is
        /// given, its file name replaces the model name as Cs5Name.
        /// </summary>
        public static JsonData ToJsonData(this aClsController controller, downloadBlocks dlBlocks, string cs5FilePath = null)
        {
            if (controller == null) throw new ArgumentNullException(nameof(controller));
            if (controller.Source == null) throw new InvalidOperationException("Controller Source cannot be null");

            var jsonData = new JsonData
            {
                MetaData = GetPassportData(dlBlocks, cs5FilePath),
                SDO2000GeneralSettings = GetCommonData(controller.Source.GenSettings.Nodes, GenSett),
                SpecialAlarms = GetCommonData(controller.Source.SpecialAlarms.Nodes, SpecialAlarm),
                IOConfig = GetIOConfigData(controller),
                CheckArea = GetCheckAreaData(controller),
                CounterInfo = GetCounterInfoData(controller),
                InternalData = GetInternalData(controller),
                ListingDefinitions = GetListingDefinitionsData(controller.Source.App.Dc5.Listings),
                BitCodingDefinitions = GetBitCodingDefinitionsData(controller.Source.App.Dc5.BitCodings),
                FunctionArea = GetFunctionAreaData(controller)
            };

            return jsonData;
        }

        private static Passport GetPassportData(downloadBlocks dlBlocks, string cs5FilePath)
        {
            // For example, cs5FilePath "dir/plant.cs5" gives Cs5Name "plant.cs5"; without a path
            // Cs5Name repeats Modelname. DateLastChanged uses the "g" format, the current
            // culture's short date plus short time.
            var passport = new Passport
            {
                Cs5Name = cs5FilePath != null ? System.IO.Path.GetFileName(cs5FilePath) : dlBlocks.passport.Modelname,
                DateLastChanged = dlBlocks.passport.DownloadDate.ToString("g"),
                Model = dlBlocks.passport.Modelname,
                SerialNumber = dlBlocks.passport.Serialnumber,
                ApplicationNumber = dlBlocks.passport.Appnumber,
                ApplicationName = dlBlocks.passport.AppDescriptionAndVersion,
                DataBaseName = dlBlocks.passport.Dbname,
                DataBaseEdition = dlBlocks.passport.DbEdition,
                DataCoreNumber = dlBlocks.passport.Data_Core,
                TextCoreNumber = dlBlocks.passport.Text_Core,
                Features = dlBlocks.passport.FFvDic,
                DataBaseFileName = dlBlocks.passport.DbFileName,
                OperatingSystemNumber = dlBlocks.passport.Osnumber,
                WebApplicationNumber = dlBlocks.passport.Webappnumber,
                History = GetHistoryData(dlBlocks.passport.Log)
            };

            return passport;
        }

        private static List<HistoryLogData> GetHistoryData(List<Mk5PassportLog> mk5PassportLogs)
        {
            // A null log list yields an empty list rather than null, and null entries are dropped.
            // Timestamps are 14-digit, zero-padded, 24-hour strings, which sort correctly as plain
            // text.
            return mk5PassportLogs?
                .Where(log => log != null)
                .Select(log => new HistoryLogData
                {
                    Timestamp = log.Time.ToString("yyyyMMddHHmmss"),
                    User = log.User,
                    Program = MapProgramEnumToString(log.Program),
                    ProgramVersion = log.ProgramVersion,
                    Comment = log.Comment,
                    FullComment = log.FullComment
                })
                .ToList() ?? new List<HistoryLogData>();
        }

        /// <summary>
        /// Translates the passport's program enum into display text; any value without a case here
        /// becomes "Unknown".
        /// </summary>
        private static string MapProgramEnumToString(ePasspProgram program)
        {
            switch (program)
            {
                case ePasspProgram.Modi5:
                    return "Modi5";
                case ePasspProgram.PDP:
                    return "PDP";
                case ePasspProgram.Speci5:
                    return "Speci5";
                case ePasspProgram.IText_Dl:
                    return "IText Download";
                case ePasspProgram.LicenceDownloadTool:
                    return "Licence Download Tool";
                case ePasspProgram.oCCAPI:
                    return "oCCAPI";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Produces one CommonData per top-level node, in tree order. A node that has children is
        /// treated as carrying a dataset read from its first child, giving DataSetAttached 1; a
        /// childless node gets 0 and an empty field list. Each node is cast to the class for the
        /// section, so a node of another type throws InvalidCastException.
        /// </summary>
        private static List<CommonData> GetCommonData(TreeNodeCollection treeNodeCollection, string section)
        {
            var commonDataCollection = new List<CommonData>();

            foreach (TreeNode node in treeNodeCollection)
            {
                var fields = new List<FieldParameters>();
                var dataSetAttached = false;

                if (node.Nodes.Count > 0)
                {
                    fields = GetCommonDataFields(node);
                    dataSetAttached = true;
                }

                if (section == GenSett)
                {
                    commonDataCollection.Add(new CommonData
                    {
                        SDODisplayname = ((ClsFuncGenSett)node).GenSettDef.DispName,
                        SDOname = ((ClsFuncGenSett)node).GenSettDef.SdoName,
                        SDOversion = ((ClsFuncGenSett)node).GenSettDef.SdoVersion,
                        SDOindex = ((ClsFuncGenSett)node).GenSettDef.SdoIndex,
                        SDOOffset = ((ClsFuncGenSett)node).GenSettDef.Offset,
                        DataSetAttached = dataSetAttached ? 1 : 0,
                        Fields = fields
                    });
                }
                else if (section == SpecialAlarm)
                {
                    commonDataCollection.Add(new CommonData
                    {
                        SDODisplayname = ((ClsFuncSpecAlarm)node).SADef.DispName,
                        SDOname = ((ClsFuncSpecAlarm)node).SADef.SdoName,
                        SDOversion = ((ClsFuncSpecAlarm)node).SADef.SdoVersion,
                        SDOindex = ((ClsFuncSpecAlarm)node).SADef.SdoIndex,
                        SDOOffset = ((ClsFuncSpecAlarm)node).SADef.Offset,
                        DataSetAttached = dataSetAttached ? 1 : 0,
                        Fields = fields
                    });
                }
            }

            return commonDataCollection;
        }

        /// <summary>
        /// Reads the fields of the node's first child as a ClsSdo. For each kept field it resolves
        /// listing or bit-coding references and converts the parameter's addresses into a sub-index
        /// and bit offset.
        /// </summary>
        private static List<FieldParameters> GetCommonDataFields(TreeNode node)
        {
            var fieldParameters = new List<FieldParameters>();
            foreach (var field in ((ClsSdo)node.Nodes[0]).GetFields())
            {
                // Placeholder fields named "Empty[..." with no value are dropped before any
                // lookup, so they never reach the export.
                if (field.Key.StartsWith("Empty[") && field.Value.Value == null) continue;

                var referenceName = string.Empty;
                var referenceVersion = string.Empty;
                // The refs start as empty strings and stay empty unless the parameter is a listing
                // or bit-coding type.
                GetReferenceNameAndVersion(field, ref referenceName, ref referenceVersion);

                var subIndex = 0;
                var bitPosition = 0;

                if (field.Value.ParamInfo != null)
                {
                    var dlAddress = field.Value.ParamInfo.GetDlAddress();
                    // Addresses are grouped four per sub-index, using integer division. Example:
                    // DlAddress 9 gives 9/4+1 = 3; with Width 1 and Address 9, bitPosition is
                    // 4-1-(9%4) = 2, later exported as 16.
                    subIndex = dlAddress / 4 + 1;
                    bitPosition = 4 - field.Value.ParamInfo.Width - field.Value.ParamInfo.GetAddress() % 4;
                }
                else
                {
                    // Fields without their own ParamInfo are matched by name against the SDO
                    // definition, but only against MPL or CSI parameters; "Name_MPL" is looked up
                    // as "MPL". With no match, SubIndex and BitPosition stay 0.
                    var key = field.Key == "Name_MPL" ? "MPL" : field.Key;
                    var paramInfo = ((aClsBaseFunction)node).Dataset.SdoDef.ParamInfos.FirstOrDefault(x => x.Name == key && (x.IsMPL || x.IsCSI));

                    if (paramInfo != null)
                    {
                        var dlAddress = paramInfo?.GetDlAddress();
                        subIndex = (dlAddress ?? 0) / 4 + 1;
                        bitPosition = 4 - paramInfo.Width - paramInfo.GetAddress() % 4;
                    }
                }

                fieldParameters.Add(new FieldParameters
                {
                    ParameterName = field.Key,
                    DisplayName = field.Value.Visual?.Name ?? string.Empty,
                    Value = field.Value.ToString(),
                    SubIndex = subIndex,
                    BitPosition = bitPosition * 8,
                    UnitType = field.Value.ParamInfo?.Type.ToString() ?? string.Empty,
                    Reference_Name = referenceName,
                    Reference_Version = referenceVersion
                });
            }

            return fieldParameters;
        }

        /// <summary>
        /// Writes through ref only for listing (IsSL) or bit-coding (IsBC) parameters and leaves
        /// the caller's values otherwise. The version is prefixed with "v", so version 3 becomes
        /// "v3".
        /// </summary>
        private static void GetReferenceNameAndVersion(KeyValuePair<string, aClsField> field, ref string reference_name, ref string reference_version)
        {
            if (field.Value.ParamInfo == null) return;

            if (field.Value.ParamInfo.IsSL)
            {
                reference_name = field.Value.ParamInfo?.Listing?.Name ?? string.Empty;
                reference_version = $"v{field.Value?.ParamInfo?.Listing?.Version.ToString()}" ?? string.Empty;
            }
            else if (field.Value.ParamInfo.IsBC)
            {
                reference_name = field.Value.ParamInfo?.BitCoding.Name ?? string.Empty;
                reference_version = $"v{field.Value?.ParamInfo?.BitCoding.Version.ToString()}" ?? string.Empty;
            }
        }

        /// <summary>
        /// The master module comes first, if active, followed by each active expansion in
        /// collection order. Inactive modules add nothing, and each module's Name becomes
        /// IOModuleName on its entries.
        /// </summary>
        private static List<IOConfig> GetIOConfigData(aClsController controller)
        {
            var result = new List<IOConfig>();

            if (controller.Source.Hardware.Master.IsActive)
            {
                foreach (var io in controller.Source.Hardware.Master.IOs)
                {
                    GetIODetails(result, controller.Source.Hardware.Master.Name, io);
                }
            }

            foreach (var expansion in controller.Source.Hardware.Expansions)
            {
                if (expansion.IsActive)
                {
                    foreach (var io in expansion.IOs)
                    {
                        GetIODetails(result, expansion.Name, io);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Each node under an IO is a function with its own dataset and yields one IOConfig. Its
        /// child nodes are appended right after it, so the result reads parent, then its children,
        /// then the next parent.
        /// </summary>
        private static void GetIODetails(List<IOConfig> result, string expansionName, aClsIo io)
        {
            foreach (TreeNode parentNode in io.Nodes)
            {
                var fields = new List<FieldParameters>();

                foreach (var field in ((aClsBaseFunction)parentNode).Dataset.GetFields())
                {
                    // References here come only from the parameter's listing; bit codings are not
                    // looked up for IO fields.
                    var referenceName = field.Value.ParamInfo?.Listing?.Name ?? string.Empty;
                    var referenceVersion = $"v{field.Value?.ParamInfo?.Listing?.Version.ToString()}" ?? string.Empty;

                    var subIndex = 0;
                    var bitPosition = 0;

                    if (field.Value.ParamInfo != null)
                    {
                        var dlAddress = field.Value.ParamInfo.GetDlAddress();
                        subIndex = dlAddress / 4 + 1;
                        bitPosition = 4 - field.Value.ParamInfo.Width - field.Value.ParamInfo.GetAddress() % 4;
                    }
                    else
                    {
                        var key = field.Key == "Name_MPL" ? "MPL" : field.Key;
                        var paramInfo = ((aClsBaseFunction)parentNode).Dataset.SdoDef.ParamInfos.FirstOrDefault(x => x.Name == key && (x.IsMPL || x.IsCSI));

                        if (paramInfo != null)
                        {
                            var dlAddress = paramInfo?.GetDlAddress();
                            subIndex = (dlAddress ?? 0) / 4 + 1;
                            bitPosition = 4 - paramInfo.Width - paramInfo.GetAddress() % 4;
                        }
                    }

                    // The placeholder check comes after the address work here, but skipped fields
                    // are still never added.
                    if (field.Key.StartsWith("Empty[") && field.Value.Value == null) continue;

                    fields.Add(new FieldParameters
                    {
                        ParameterName = field.Key,
                        DisplayName = field.Value.Visual?.Name ?? string.Empty,
                        Value = field.Value.ToString(),
                        SubIndex = subIndex,
                        BitPosition = bitPosition * 8,
                        UnitType = field.Value.ParamInfo?.Type.ToString() ?? string.Empty,
                        Reference_Name = referenceName,
                        Reference_Version = referenceVersion
                    });
                }

                // IO entries always report DataSetAttached 1 and take their offset from the IO
                // itself. The SDO name, version and index come from the function's dataset
                // definition.
                result.Add(new IOConfig
                {
                    SDODisplayname = parentNode.Name,
                    SensorName = io.Text,
                    IOModuleName = expansionName,
                    SDOname = ((aClsBaseFunction)parentNode).Dataset.SdoDef.Name,
                    SDOversion = ((aClsBaseFunction)parentNode).Dataset.SdoDef.Version,
                    SDOindex = ((aClsBaseFunction)parentNode).Dataset.SdoDef.IndexAsString,
                    SDOOffset = io.IOIndexOffset,
                    DataSetAttached = 1,
                    Fields = fields
                });

                if (parentNode.Nodes.Count > 0)
                {
                    GetIOConfigForChildNodes(result, expansionName, io, parentNode);
                }
            }
        }

        /// <summary>
        /// Walks one level of children only, so grandchildren are not visited. Each child's SDO is
        /// its first subnode cast to ClsSdo, and the entry's offset comes from that SDO's
        /// Indexoffset rather than from the IO.
        /// </summary>
        private static void GetIOConfigForChildNodes(List<IOConfig> result, string expansionName, aClsIo io, TreeNode node)
        {
            foreach (TreeNode childNode in node.Nodes)
            {
                var childFields = new List<FieldParameters>();

                foreach (var field in ((ClsSdo)childNode.Nodes[0]).GetFields())
                {
                    var referenceName = field.Value.ParamInfo?.Listing?.Name ?? string.Empty;
                    var referenceVersion = $"v{field.Value?.ParamInfo?.Listing?.Version.ToString()}" ?? string.Empty;

                    var subIndex = 0;
                    var bitPosition = 0;

                    if (field.Value.ParamInfo != null)
                    {
                        var dlAddress = field.Value.ParamInfo.GetDlAddress();
                        subIndex = dlAddress / 4 + 1;
                        bitPosition = 4 - field.Value.ParamInfo.Width - field.Value.ParamInfo.GetAddress() % 4;
                    }
                    else
                    {
                        // Unlike the other fallbacks, "Name_CSI" is also mapped, to "CSI", before
                        // the MPL/CSI name lookup.
                        var key = field.Key == "Name_MPL" ? "MPL" : field.Key == "Name_CSI" ? "CSI" : field.Key;
                        var paramInfo = ((ClsSdo)childNode.Nodes[0]).SdoDef.ParamInfos.FirstOrDefault(x => x.Name == key && (x.IsMPL || x.IsCSI));

                        if (paramInfo != null)
                        {
                            var dlAddress = paramInfo?.GetDlAddress();
                            subIndex = (dlAddress ?? 0) / 4 + 1;
                            bitPosition = 4 - paramInfo.Width - paramInfo.GetAddress() % 4;
                        }
                    }

                    if (field.Key.StartsWith("Empty[") && field.Value.Value == null) continue;

                    childFields.Add(new FieldParameters
                    {
                        ParameterName = field.Key,
                        DisplayName = field.Value.Visual?.Name ?? string.Empty,
                        Value = field.Value.ToString(),
                        SubIndex = subIndex,
                        BitPosition = bitPosition * 8,
                        UnitType = field.Value.ParamInfo?.Type.ToString() ?? string.Empty,
                        Reference_Name = referenceName,
                        Reference_Version = referenceVersion
                    });
                }

                result.Add(new IOConfig
                {
                    SDODisplayname = childNode.Name,
                    SensorName = io.Text,
                    IOModuleName = expansionName,
                    SDOname = ((ClsSdo)childNode.Nodes[0]).SdoDef.Name,
                    SDOversion = ((ClsSdo)childNode.Nodes[0]).SdoDef.Version,
                    SDOindex = ((ClsSdo)childNode.Nodes[0]).SdoDef.IndexAsString,
                    SDOOffset = ((ClsSdo)childNode.Nodes[0]).Indexoffset,
                    DataSetAttached = 1,
                    Fields = childFields
                });
            }
        }

        /// <summary>
        /// Groups check-area descriptions by Group while keeping each item's position in the whole
        /// list as its key. Example: [A in g1, B in g2, C in g1] gives {g1: {"0": A, "2": C}, g2:
        /// {"1": B}}.
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> GetCheckAreaData(aClsController controller)
        {
            return controller.Source.App.CheckArea
                .Select((item, index) => new { item, index })
                .GroupBy(x => x.item.Group)
                .ToDictionary(g => g.Key, g => g.ToDictionary(x => x.index.ToString(), x => x.item.Description));
        }

        /// <summary>
        /// Keys are list positions as strings, so ["x", "y"] becomes {"0": "x", "1": "y"}.
        /// </summary>
        private static Dictionary<string, string> GetFunctionAreaData(aClsController controller)
        {
            return controller.Source.App.FunctionArea
                .Select((value, index) => new { value, index })
                .ToDictionary(item => item.index.ToString(), item => item.value);
        }

        /// <summary>
        /// Each visual's name is split at its first brackets into a key and a numeric id, and each
        /// key maps to a one-item list. Dictionary.Add throws ArgumentException if two visuals
        /// share a prefix. A name without '[' makes Substring throw, and a non-numeric id makes
        /// int.Parse throw.
        /// </summary>
        private static Dictionary<string, List<CounterInfo>> GetCounterInfoData(aClsController controller)
        {
            var counterInfoDictionary = new Dictionary<string, List<CounterInfo>>();

            foreach (ClsSdo sdo in controller.Source.Counters)
            {
                foreach (var visual in sdo.Visuals)
                {
                    // For example, a visual named "Door open [12]" gives the key "Door open" and
                    // CounterInfoId 12.
                    counterInfoDictionary.Add(visual.Name.Substring(0, visual.Name.IndexOf('[')).Trim(), new List<CounterInfo>()
                    {
                        new CounterInfo()
                        {
                            CounterInfoId = int.Parse(visual.Name.Substring(visual.Name.IndexOf('[') + 1, visual.Name.IndexOf(']') - visual.Name.IndexOf('[') - 1)),
                            Mandatory = ((aClsFieldSl<byte>)((ClsVisPar)visual).Field).Listing.Any(val => val.Text == "Not Active") ? 0 : 1,
                            Status = ((ClsVisPar)visual).Field.ToString()
                        }
                    });
                }
            }

            return counterInfoDictionary;
        }

        private static Dictionary<string, List<InternalData>> GetInternalData(aClsController controller)
        {
            var internalData = new Dictionary<string, List<InternalData>>();

            // Same name parsing and duplicate-key rule as the counters, but applied to the
            // internal-data SDOs.
            foreach (ClsSdo sdo in controller.Source.IDatas)
            {
                foreach (var visual in sdo.Visuals)
                {
                    internalData.Add(visual.Name.Substring(0, visual.Name.IndexOf('[')).Trim(), new List<InternalData>()
                    {
                        new InternalData()
                        {
                            IDataId = int.Parse(visual.Name.Substring(visual.Name.IndexOf('[') + 1, visual.Name.IndexOf(']') - visual.Name.IndexOf('[') - 1)),
                            Mandatory = ((ClsVisPar)visual).Field.ToString() == "Active" ? 1 : 0,
                            Status = ((ClsVisPar)visual).Field.ToString()
                        }
                    });
                }
            }

            return internalData;
        }

        /// <summary>
        /// One entry per listing, in control order. Each option becomes its own one-pair dictionary
        /// of text to number, so option order is kept and repeated texts do not collide.
        /// </summary>
        private static List<ListingDefinitions> GetListingDefinitionsData(UcListings ucListings)
        {
            List<ListingDefinitions> result = new List<ListingDefinitions>();

            foreach (ClsListing listing in ucListings.Items)
            {
                result.Add(new ListingDefinitions
                {
                    ListingName = listing.Name ?? string.Empty,
                    ListingVersion = $"v{listing.Version}",
                    Fields = listing.Select(x => new Dictionary<string, long> { { x.Text, x.Nr } }).ToList()
                });
            }

            return result;
        }

        /// <summary>
        /// Unnamed bits are skipped, but keys use each bit's position in the full Bits list, so the
        /// numbering can have gaps. Example: names only on bits 0 and 2 give keys bit_0 and bit_2.
        /// </summary>
        private static List<BitCodingDefinitions> GetBitCodingDefinitionsData(ClsBitCodings bitCodings)
        {
            List<BitCodingDefinitions> result = new List<BitCodingDefinitions>();

            foreach (var bitCoding in bitCodings)
            {
                result.Add(new BitCodingDefinitions
                {
                    BitCodingName = bitCoding.Name,
                    BitCodingVersion = $"v{bitCoding.Version}",
                    BitCodingFields = bitCoding.Bits
                    .Select((x, index) => new { x, index })
                    .Where(y => !string.IsNullOrEmpty(y.x.Name))
                    .ToDictionary(
                        y => $"bit_{y.index}",
                        y => new BitsFields
                        {
                            Name = y.x.Name ?? string.Empty,
                            FalseValue = y.x.FalseValue,
                            TrueValue = y.x.TrueValue
                        })
                });
            }

            return result;
        }
    }
}
