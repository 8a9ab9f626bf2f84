/*
 * Holds the data and checks for one controller family: its source (hardware, general settings,
 * special alarms, counters, internal data, service plans, week timers), its models, its general
 * features/options and its invalid F/O combinations. ToXml and the private FromXml write and read
 * the same fixed child order, and while loading, FromXml adds up the SDO upgrade counts that each
 * part reports. GetProblems runs a long chain of consistency checks. It reuses GetAllUsedFOs,
 * MakePossCombinationsMatrix and GetNotDefinedCombinations to find F/O combinations for which a
 * key function has no dataset. Derived families implement Solve. Once Source.State is solved,
 * GetODData writes the download records into one stream in a fixed order, partly using the
 * protected solution field.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using telvedor.Ixnera;
using telvedor.sql;
using telvedor.Xs5;
using ClsWeekTimers = telvedor.ClsWeekTimers;
using telvedor.Helpers;
using telvedor.PF.Functions;
using telvedor.PF.Mk5_Source;

namespace telvedor
{
    /// <summary>
    /// Base for concrete family kinds. Subclasses supply ResMem and the three-argument Solve, and
    /// everything else works on the shared Source, Models, GenFeatOpts and InvalidFOCombinations.
    /// </summary>
    public abstract class aClsFamily
    {
        #region Delegates

        public Action<string> CompilingLanguageDelegate;

        #endregion

        #region (Abstract) Properties

        /// <summary>
        /// Gets a collection of ClsExpansions which contain CAN modules
        /// </summary>
        public IEnumerable<ClsExpansion> CanModules => Source?.Hardware?.Expansions?.Where(exp =>
                                                           (exp.ModuleType == eExpansions.CANIO
                                                            || exp.ModuleType == eExpansions.CANDrain
                                                            || exp.ModuleType == eExpansions.STCValve) &&
                                                           exp.IsActive)
                                                       ?? Enumerable.Empty<ClsExpansion>();


        /// <summary>
        /// Resource memory object supplied by the concrete family.
        /// </summary>
        public abstract aClsResMem ResMem { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Solves the family into the given solution. The two-argument overload further down calls
        /// this with continueOnError set to false.
        /// </summary>
        public abstract bool Solve(ClsSolution solution, ProgressBar progressBar, bool continueOnError);

        #endregion

        #region Properties

        /// <summary>
        /// Total of the SdoUpgrades values reported by the parts loaded in FromXml(XmlNode). It
        /// stays 0 for a family built from a name, and the per-category FromXml overload does not
        /// update it.
        /// </summary>
        public int SdoUpgrades { get; private set; }
        /// <summary>
        /// Fixed at construction and passed on to the source object.
        /// </summary>
        public eFamilyType FamilyType { get; private set; }

        /// <summary>
        /// Selects which text set Tc5.Texts returns wherever hardware, settings and SDOs are built
        /// or read.
        /// </summary>
        public eTextType TextType { get; private set; }

        #endregion

        #region Field

        #region (Managed Code) Public Fields

        /// <summary>
        /// Container for every editable part of the family; nearly all loading, checking and
        /// download code goes through it.
        /// </summary>
        public aClsMk5Source Source;
        /// <summary>
        /// Model list. Entries with BaseInfluence supply the MODEL and GENERATION values used when
        /// F/O combinations are built.
        /// </summary>
        public ClsModels Models;
        /// <summary>
        /// General feature/option definitions, indexed by feature name in CheckFeatures and in the
        /// constraint checks. An unknown name is treated there as a null entry.
        /// </summary>
        public ClsFOs GenFeatOpts = new ClsFOs();
        /// <summary>
        /// Constraint list that MakePossCombinationsMatrix uses to drop combinations and that
        /// GetProblems checks for consistency.
        /// </summary>
        public ClsInvalidFOCombinations InvalidFOCombinations;
        /// <summary>
        /// Written to and read from the FVTestOk XML attribute; it is not changed anywhere in this
        /// class.
        /// </summary>
        public bool FVTestOk = false;
        // F/O used in this family
        internal ClsUsedFOs? speci5_UsedFOs = null;

        // Model in which this family is solved
        public ClsModel SolvedModel;

        // a solution made for this solution
        protected ClsSolution? solution = null;

        /// <summary>
        /// Download combination assigned from outside; this class neither reads nor writes it.
        /// </summary>
        public ClsDownloadCombination DLC;

        // File structures to be written to the validation files
        public Xs5.ClsAs5File As5File;
        /// <summary>
        /// Validation file structure, like the neighbouring As5File and Ws5File fields; none of the
        /// three is filled in this class.
        /// </summary>
        public Xs5.ClsBs5File Bs5File;
        public Xs5.ClsWs5File Ws5File;

        #endregion

        #endregion
        #region Constructor

        /// <summary>
        /// Builds a new, empty family. It creates the source and then empty Models and
        /// InvalidFOCombinations that point back to this family. GenFeatOpts keeps its field
        /// initializer, and SdoUpgrades stays 0.
        /// </summary>
        protected aClsFamily(ClsApp application, ClsAppSettings appSettings, string name,
                             eFamilyType familyType, eTextType textType)
        {
            FamilyType = familyType;
            TextType = textType;
            // The controller type starts as Unknown in both constructors.
            Source = new aClsMk5Source(application, appSettings, name, eControllerType.Unknown, familyType, textType);
            Models = new ClsModels(this);
            InvalidFOCombinations = new ClsInvalidFOCombinations(this);
        }

        /// <summary>
        /// Builds a family from a saved "Mk5Source" node. The source is built from the node first,
        /// and FromXml then replaces its parts and fills Models, GenFeatOpts and
        /// InvalidFOCombinations from the node's children.
        /// </summary>
        protected aClsFamily(ClsApp application, ClsAppSettings appSettings, XmlNode node, eFamilyType familyType,
                             eTextType textType)
        {
            // Checked before anything is assigned, so a null node leaves no half-built source.
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            FamilyType = familyType;
            TextType = textType;
            Source = new aClsMk5Source(application, appSettings, node, eControllerType.Unknown, familyType, textType);
            FromXml(node);
        }

        #endregion
        #region Methods

        /// <summary>
        /// Serializes the family to an "Mk5Source" element. Each part is appended only when its
        /// flag is not set in excludes. The children are appended in the order FromXml(XmlNode)
        /// reads them by position: hardware, general settings, special alarms, counters, service
        /// plans, models, features/options, week timers, invalid combinations. Internal data comes
        /// last and is found by name. A node written with any part excluded therefore shifts later
        /// positions and cannot be reloaded through that method.
        /// </summary>
        public XmlNode ToXml(XmlDocument doc, eXmlExcludes excludes)
        {
            if (doc == null)
            {
                throw new ArgumentNullException(nameof(doc));
            }

            XmlNode node = doc.CreateElement("Mk5Source");

            if ((excludes & eXmlExcludes.Hardware) == 0)
            {
                node.AppendChild(Source.Hardware.ToXml(doc, excludes));
            }

            if ((excludes & eXmlExcludes.GenSettings) == 0)
            {
                node.AppendChild(Source.GenSettings.ToXml(doc, excludes));
            }

            if ((excludes & eXmlExcludes.ServicePlans) == 0)
            {
                node.AppendChild(Source.SpecialAlarms.ToXml(doc, excludes));
            }

            if ((excludes & eXmlExcludes.Counters) == 0)
            {
                node.AppendChild(Source.Counters.ToXml(doc, excludes));
            }

            if ((excludes & eXmlExcludes.ServicePlans) == 0)
            {
                node.AppendChild(Source.ServicePlans.ToXml(doc, excludes));
            }

            if ((excludes & eXmlExcludes.Models) == 0)
            {
                node.AppendChild(Models.ToXml(doc));
            }

            if ((excludes & eXmlExcludes.FeatOptions) == 0)
            {
                node.AppendChild(GenFeatOpts.ToXml(doc));
            }

            if ((excludes & eXmlExcludes.WeekTimers) == 0)
            {
                node.AppendChild(Source.WeekTimers.ToXml(doc, excludes));
            }

            if ((excludes & eXmlExcludes.InvalidFOCombs) == 0)
            {
                node.AppendChild(InvalidFOCombinations.ToXml(doc));
            }

            // The case of ds5 backwards compatibility:
            if ((excludes & eXmlExcludes.IDatas) == 0)
            {
                node.AppendChild(Source.IDatas.ToXml(doc, excludes));
                // Formats below 9 cannot store internal data. If any IData exists, the user is
                // warned and the target format is raised to F09, so the data is not lost on save.
                // This changes the application-wide Ds5 settings as a side effect of serializing.
                if (Source.IDatas.Count > 0 && Source.AppSettings.Ds5 != null && (int)Source.AppSettings.Ds5.Info.Format <9)
                {
                    MessageBox.Show($"IData is not yet supported in ds5 format {(int)Source.AppSettings.Ds5.Info.Format}! If you don't want to lose the {Source.IDatas.Count} IDatas defined in family {Source.Name}, please save in format 9 or higher!",
                                    "Format conversion error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Source.AppSettings.Ds5.Info.Format = eDs5Format.F09_Spring2010;
                }
            }

            node.AppendAtt(doc, "Name", Source.Name);
            node.AppendAtt(doc, "AppNr", Source.App.FileName);
            node.AppendAtt(doc, "AppVersion", Source.App.Info.CodeSource);
            node.AppendAtt(doc, "AppType", Source.App.AppType.ToString());
            node.AppendAtt(doc, "Description", Source.App.Info.Description);
            node.AppendAtt(doc, "ControllerType", Source.App.ControllerType.ToString());
            node.AppendAtt(doc, "State", Source.State.ToString());
            // Stores the current time as DateTime ticks, so each call writes a new value.
            node.AppendAtt(doc, "LastSave", DateTime.Now.Ticks.ToString());
            node.AppendAtt(doc, "FVTestOk", FVTestOk.ToString());

            return node;
        }

        /// <summary>
        /// Rebuilds every family part from a node laid out as ToXml writes it. Children 0 to 8 are
        /// read by position, and internal data is read by name. While loading, SdoUpgrades is reset
        /// and then increased by each part's upgrade count. It throws if the node is not named
        /// "Mk5Source".
        /// </summary>
        private void FromXml(XmlNode node)
        {
            if (node.Name != "Mk5Source")
            {
                throw new Core5Exception(node.Name + " is not a valid xmlnode for loading a Mk5Source!");
            }

            try
            {
                // A missing State attribute (null reference) or an unknown enum name both end up
                // in the catch and default to ready_for_dl.
                Source.State = (eFamilyState)(Enum.Parse(typeof(eFamilyState), node.Attributes["State"].Value));
            }
            catch
            {
                Source.State = eFamilyState.ready_for_dl;
            }

            // Reset before adding so that reloading does not accumulate counts from an earlier
            // load.
            SdoUpgrades = 0;

            // Hardware is loaded into the existing object, and its base functions are then walked
            // for their upgrade counts. All other parts below are replaced by new instances.
            Source.Hardware.FromXml(node.ChildNodes[0], Source.AppSettings.Cores.Tc5.Texts(TextType));
            foreach (aClsBaseFunction baseFunction in Source.Hardware.GetAllBaseFunctions())
            {
                SdoUpgrades += baseFunction.SdoUpgrades;
            }

            Source.GenSettings = new ClsGenSettings(Source, node.ChildNodes[1], Source.AppSettings.Cores.Tc5.Texts(TextType));
            foreach (aClsFunction generalSetting in Source.GenSettings.Nodes)
            {
                SdoUpgrades += generalSetting.SdoUpgrades;
            }

            Source.SpecialAlarms = new ClsSpecAlarms(Source, node.ChildNodes[2], Source.AppSettings.Cores.Tc5.Texts(TextType));
            foreach (aClsFunction specAlarm in Source.SpecialAlarms.Nodes)
            {
                SdoUpgrades += specAlarm.SdoUpgrades;
            }

            // Counters, internal data and service plans report one total each, while general
            // settings, special alarms and week timers are summed per function.
            Source.Counters = new ClsCounters(node.ChildNodes[3], Source);
            SdoUpgrades += Source.Counters.SdoUpgrades;

            // Looked up by element name rather than position, because ToXml appends IDatas after
            // the positionally read children. An absent element gives an empty collection without
            // a message.
            if (node["IDatas"] != null)
            {
                Source.IDatas = new ClsFuncIDatas(node["IDatas"], Source);
                SdoUpgrades += Source.IDatas.SdoUpgrades;
            }
            else
            {
                Source.IDatas = new ClsFuncIDatas(Source);
            }

            Source.ServicePlans = new ClsServicePlans(node.ChildNodes[4], Source, Source.AppSettings.Cores.Tc5.Texts(this.TextType));
            SdoUpgrades += Source.ServicePlans.SdoUpgrades;

            // Models and features/options are rebuilt from positions 5 and 6 and add nothing to
            // SdoUpgrades.
            Models = new ClsModels(this, node.ChildNodes[5]);

            GenFeatOpts = new ClsFOs(this, node.ChildNodes[6]);

            try
            {
                // Any exception while building or summing the week timers is caught. The user is
                // told and the family gets an empty week timer collection instead of failing the
                // load.
                Source.WeekTimers = new ClsWeekTimers(Source, node.ChildNodes[7], Source.AppSettings.Cores.Tc5.Texts(TextType));
                foreach (ClsFuncWeekTimer weekTimer in Source.WeekTimers)
                {
                    SdoUpgrades += weekTimer.SdoUpgrades;
                }
            }
            catch
            {
                MessageBox.Show("Weektimers not defined in this Mk5Source");
                Source.WeekTimers = new ClsWeekTimers(Source);
            }

            // XmlNodeList returns null for an index past the end, so a node with only eight
            // children takes this branch. So does a ninth child with a different name. Either way
            // an empty constraint list is created after a message box.
            if (node.ChildNodes[8] == null || node.ChildNodes[8].Name != "InvalidFOCombinations")
            {
                MessageBox.Show("No invalid FO Combinations defined.");
                InvalidFOCombinations = new ClsInvalidFOCombinations(this);
            }
            else
            {
                InvalidFOCombinations = new ClsInvalidFOCombinations(this, node.ChildNodes[8]);
            }

            // A missing Name attribute throws here, after all parts have already been replaced.
            Source.Name = node.Attributes["Name"].Value;
            FVTestOk = node.getAttValueBool("FVTestOk");
        }

        /// <summary>
        /// Replaces a single part of the source from a node, used per tab category. Hardware is
        /// reloaded in place and the other categories get new instances. Categories not listed,
        /// such as models or features/options, are ignored, and SdoUpgrades is not recalculated.
        /// </summary>
        public void FromXml(XmlNode node, TabCategory category)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            switch (category)
            {
                case TabCategory.Hardware:
                    Source.Hardware.FromXml(node, Source.AppSettings.Cores.Tc5.Texts(TextType));
                    break;

                case TabCategory.GeneralSettings:
                    Source.GenSettings = new ClsGenSettings(Source, node, Source.AppSettings.Cores.Tc5.Texts(TextType));
                    break;

                case TabCategory.SpecialAlarms:
                    Source.SpecialAlarms = new ClsSpecAlarms(Source, node, Source.AppSettings.Cores.Tc5.Texts(TextType));
                    break;

                case TabCategory.Counters:
                    Source.Counters = new ClsCounters(node, Source);
                    break;

                case TabCategory.InternalData:
                    Source.IDatas = new ClsFuncIDatas(node, Source);
                    break;

                case TabCategory.ServicePlans:
                    Source.ServicePlans = new ClsServicePlans(node, Source, Source.AppSettings.Cores.Tc5.Texts(TextType));
                    break;

                case TabCategory.WeekTimers:
                    Source.WeekTimers = new ClsWeekTimers(Source, node, Source.AppSettings.Cores.Tc5.Texts(TextType));
                    break;
            }
        }

        /// <summary>
        /// Collects feature and feature-value errors from every function that can carry F/O
        /// influences: each general setting and special alarm, the counters, internal data and
        /// service plans head functions, the master module and every expansion. Week timers are not
        /// included.
        /// </summary>
        public List<FeatureInfo> CheckAllUsedFOs()
        {
            List<FeatureInfo> problems = new List<FeatureInfo>();

            foreach (ClsFuncGenSett genSetting in Source.GenSettings.Nodes)
            {
                problems.AddRange(CheckFeatures(genSetting, this));
            }

            foreach (ClsFuncSpecAlarm specAlarm in Source.SpecialAlarms.Nodes)
            {
                problems.AddRange(CheckFeatures(specAlarm, this));
            }

            // These three are head functions, so the overload that walks the head function's own
            // datasets is chosen.
            problems.AddRange(CheckFeatures(Source.Counters, this));
            problems.AddRange(CheckFeatures(Source.IDatas, this));
            problems.AddRange(CheckFeatures(Source.ServicePlans, this));

            // Modules go through the instance overload, which descends into IOs, base functions
            // and their child functions.
            problems.AddRange(CheckFeatures(Source.Hardware.Master, this));
            foreach (ClsExpansion expansion in Source.Hardware.Expansions)
            {
                problems.AddRange(CheckFeatures(expansion, this));
            }

            return problems;
        }

        /// <summary>
        /// Lazily yields one module definition SDO for the master and one for each non-empty
        /// expansion of a supported type. Each call gets an offset, a physical address and the
        /// position in the hardware list. Because it is an iterator, the counters start again on
        /// every enumeration.
        /// </summary>
        protected IEnumerable<ClsSdo> GetModuleDefinitions()
        {
            // The master takes offset 0, address 0 and list position 0. Expansions use
            // pre-increment, so the first one yielded gets offset 1.
            byte physicalAddress = 0, offset = 0;
            byte hardwareListPosition = 0;

            yield return Source.Hardware.Master.GetModuleDef(offset, physicalAddress, hardwareListPosition,
                                                               Source.AppSettings.Cores.Tc5.Texts(TextType));

            foreach (ClsExpansion expansion in Source.Hardware.Expansions)
            {
                // The list position advances for every expansion, including empty or unsupported
                // ones. Offset and address advance only when a definition is yielded. Example:
                // master, IO2, empty slot, IONeos gives IO2 (offset 1, address 1, position 1),
                // skips position 2, and gives IONeos (offset 2, address 254, position 3).
                hardwareListPosition++;

                if (expansion.IsEmpty == false)
                {
                    // Module types in neither group yield nothing and use up no offset or address.
                    switch (expansion.ModuleType)
                    {
                        case eExpansions.IO2:
                        case eExpansions.IO2SSR:
                        case eExpansions.IO2Plus:
                        case eExpansions.SPM:
                        case eExpansions.IO34:
                        case eExpansions.IO5:
                        case eExpansions.IODIN:
                        {
                            yield return expansion.GetModuleDef(++offset, ++physicalAddress, hardwareListPosition,
                                                                  Source.AppSettings.Cores.Tc5.Texts(TextType));
                        }
                            break;

                        // These types share the fixed physical address 254 and do not advance
                        // physicalAddress, so a later IO2-type module still gets the next
                        // sequential address.
                        case eExpansions.IOYaskawa:
                        case eExpansions.IONeos:
                        case eExpansions.IOMDND:
                        case eExpansions.IOMAM:
                        case eExpansions.IONeos2:
                        case eExpansions.FITBearing:
                        case eExpansions.STCValve:
                        case eExpansions.IODrive:
                        {
                            yield return expansion.GetModuleDef(++offset, 254, hardwareListPosition,
                                                                  Source.AppSettings.Cores.Tc5.Texts(TextType));
                        }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Yields one FeatureInfo for every F/O value line that the function itself reports as
        /// duplicated. Only functions with at least one feature/option are considered, and all
        /// their datasets are checked. A line duplicated in several places can therefore appear
        /// more than once.
        /// </summary>
        public IEnumerable<FeatureInfo> GetDoubleFeatureValueLines()
        {
            foreach (IFunctionOrBaseFunction function in Source.GetAllFunc_BF_HFs()
                                                               .Where(f => f.FeatAndOptions != null &&
                                                                           f.FeatAndOptions.Count > 0))
            {
                foreach (ClsSdo dataset in function.GetAllDatasets())
                {
                    foreach (ClsDsetFVLine featureValueLine in dataset.FVLines.Lines)
                    {
                        // The function decides what counts as a duplicate; this method only walks
                        // the lines and formats the message.
                        if (function.FVLineIsDouble(featureValueLine))
                        {
                            yield return new FeatureInfo(string.Format("Influence to differentiate in '{0}' is used twice: {1}",
                                                                       function.Text, featureValueLine.ValuesToString()),
                                                         dataset, featureValueLine);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reduces GetDoubleFeatureValueLines to one entry per pair of dataset and line text,
        /// keeping only pairs reported more than once. A pair reported a single time is dropped.
        /// </summary>
        public IEnumerable<FeatureInfo> GetDoubleFeatureValueLinesPerDataset()
        {
            return from error in GetDoubleFeatureValueLines()
                   group error by new { FvLines = error.FeatureValueLine.ValuesToString(), error.Dataset }
                   into g where g.Count() > 1 select g.First();
        }

        /// <summary>
        /// Checks one dataset's value lines column by column against the general feature
        /// definitions. Column N of a line belongs to function.FeatAndOptions[N]. Each column can
        /// yield a feature error and a value error, the second one carrying the value's combo text.
        /// MODEL and GENERATION columns are skipped because they are not general features.
        /// </summary>
        internal static IEnumerable<FeatureInfo> CheckFeatures(IFunctionOrBaseFunction function,
                                                               ClsSdo dataset, aClsFamily mk5Src)
        {
            foreach (ClsDsetFVLine line in dataset.FVLines.Lines)
            {
                for (int feature = 0; feature < line.Count; feature++)
                {
                    // A null FeatAndOptions skips every column, so such a function yields nothing
                    // even when its lines have values.
                    if (function.FeatAndOptions != null && function.FeatAndOptions[feature] != "MODEL" &&
                        function.FeatAndOptions[feature] != "GENERATION")
                    {
                        // The GenFeatOpts lookup may give null for a feature that is no longer
                        // defined. ClsUsedFOs.CheckFeature receives that result and decides the
                        // message.
                        ClsFO generalFeature = mk5Src.GenFeatOpts[function.FeatAndOptions[feature]];

                        // Check the feature
                        (bool success, string msg) = ClsUsedFOs.CheckFeature(function.FeatAndOptions[feature],
                                                                           generalFeature);

                        // The value check below still runs after a failed feature check, so one
                        // column can produce two entries.
                        if (!success)
                        {
                            yield return new FeatureInfo(msg, dataset, line);
                        }

                        // Check the feature value
                        (bool success2, string msg2) = ClsUsedFOs.CheckFeatureValue(function.FeatAndOptions[feature],
                                                                                line[feature], generalFeature);

                        if (!success2)
                        {
                            yield return new FeatureInfo(msg2, dataset, line, line[feature].CboString);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the dataset check over every dataset node of an ordinary function and returns the
        /// combined list in node order.
        /// </summary>
        internal static IEnumerable<FeatureInfo> CheckFeatures(aClsFunction function, aClsFamily mk5Src)
        {
            List<FeatureInfo> errors = new List<FeatureInfo>();
            foreach (ClsSdo dataset in function.Nodes)
            {
                errors.AddRange(CheckFeatures(function, dataset, mk5Src));
            }

            return errors;
        }

        /// <summary>
        /// The same as the function overload, but the datasets are the enumerated children of a
        /// head function such as counters or service plans.
        /// </summary>
        internal static IEnumerable<FeatureInfo> CheckFeatures(aClsHeadFunction function, aClsFamily mk5Src)
        {
            List<FeatureInfo> errors = new List<FeatureInfo>();
            foreach (ClsSdo dataset in function)
            {
                errors.AddRange(CheckFeatures(function, dataset, mk5Src));
            }

            return errors;
        }

        /// <summary>
        /// Walks every IO of the module, every base function on it and every child function of that
        /// base function. The body runs once per value line of the base function's dataset, so a
        /// dataset with no lines contributes nothing, and one with several lines repeats the same
        /// checks that many times. Child functions are checked against this family, not against
        /// mk5Src.
        /// </summary>
        internal IEnumerable<FeatureInfo> CheckFeatures(aClsModule module, aClsFamily mk5Src)
        {
            List<FeatureInfo> errors = new List<FeatureInfo>();
            foreach (aClsIo input in module.IOs)
            {
                foreach (aClsBaseFunction baseFunction in input.Nodes)
                {
                    foreach (ClsDsetFVLine __ in baseFunction.Dataset.FVLines.Lines)
                    {
                        errors.AddRange(CheckFeatures(baseFunction, baseFunction.Dataset, mk5Src));

                        foreach (aClsFunction function in baseFunction.Nodes)
                        {
                            errors.AddRange(CheckFeatures(function, this));
                        }
                    }
                }
            }

            return errors;
        }

        /// <summary>
        /// Shortcut that allows the cached set and includes user-set values, without adding empty
        /// option values.
        /// </summary>
        public ClsUsedFOs GetAllUsedFOs()
        {
            return GetAllUsedFOs(false);
        }

        /// <summary>
        /// Gets all the features and options used in this family with MODEL and GENERATION feature having their values.
        /// </summary>
        /// <returns></returns>
        public ClsUsedFOs GetAllUsedFosWithModelAndGenerationFeatureValues()
        {
            // Starts from the normal used set and then swaps its MODEL and GENERATION entries for
            // ones built from the models. Example: models (A,1), (A,2) and (B,1), all with
            // BaseInfluence, give MODEL values A and B and GENERATION values 1 and 2. Models
            // without BaseInfluence add nothing.
            ClsUsedFOs usedFeatures = GetAllUsedFOs();
            // Removing first avoids a duplicate key exception from the Add calls below.
            usedFeatures.FOs.Remove("MODEL");
            usedFeatures.FOs.Remove("GENERATION");

            // Insert Model value
            ClsUsedFO modelUsedFo = new ClsUsedFO("MODEL");
            // Added after GetAllUsedFOs has sorted, so these two entries are not re-sorted with
            // the rest.
            usedFeatures.FOs.Add(modelUsedFo.FO, modelUsedFo);
            foreach (string modelName in Models.Where(m => m.BaseInfluence).Select(m => m.ModelName).Distinct())
            {
                modelUsedFo.FeatureValues.Add(new ClsDsetFV(modelName, string.Empty));
            }

            // Insert generation value
            ClsUsedFO generationUsedFo = new ClsUsedFO("GENERATION");
            usedFeatures.FOs.Add(generationUsedFo.FO, generationUsedFo);
            foreach (ushort generation in Models.Where(m => m.BaseInfluence).Select(m => m.Generation).Distinct())
            {
                generationUsedFo.FeatureValues.Add(new ClsDsetFV($"{generation}", string.Empty));
            }

            return usedFeatures;
        }

        /// <summary>
        /// Returns the features/options used anywhere in the family together with their used
        /// values. The cached set is returned only when caching is allowed and the family is ready
        /// for download. Otherwise it is built from general settings, special alarms, head
        /// functions and all modules, and user-set values are added unless ignoreUserSet is true.
        /// The result is sorted before it is returned.
        /// </summary>
        public ClsUsedFOs GetAllUsedFOs(bool ignoreUserSet, bool addEmptyOptionValues = false)
        {
            ClsUsedFOs usedFOs;
            // Passing ignoreUserSet true always rebuilds, so callers that must not see user-marked
            // values never get the cached set.
            if (speci5_UsedFOs != null && ignoreUserSet == false && Source.State == eFamilyState.ready_for_dl)
            {
                usedFOs = speci5_UsedFOs;
            }
            else
            {
                // Collection order is general settings, special alarms, counters, internal data,
                // service plans, master, then expansions. The final Sort makes that order
                // irrelevant to callers.
                usedFOs = new ClsUsedFOs();

                foreach (ClsFuncGenSett genSetting in Source.GenSettings.Nodes)
                {
                    usedFOs.AddFuncFeatures(genSetting, this);
                }

                foreach (ClsFuncSpecAlarm specAlarm in Source.SpecialAlarms.Nodes)
                {
                    usedFOs.AddFuncFeatures(specAlarm, this);
                }

                usedFOs.AddHeadFuncFeatures(Source.Counters, this);
                usedFOs.AddHeadFuncFeatures(Source.IDatas, this);
                usedFOs.AddHeadFuncFeatures(Source.ServicePlans, this);

                usedFOs.AddModuleFeatures(Source.Hardware.Master, this);

                foreach (ClsExpansion expansion in Source.Hardware.Expansions)
                {
                    usedFOs.AddModuleFeatures(expansion, this);
                }

                // Values that the user marked as used in the general F/O definitions are added
                // even if no dataset references them, so they still count as used values.
                if (ignoreUserSet == false)
                {
                    // Analog inputs problem : in the past we used a (non-used) feature and his features value...
                    foreach (ClsFO feature in this.GenFeatOpts)
                    {
                        foreach (ClsFOFV featureValue in feature.FVs)
                        {
                            // Only values flagged IsUserSetUsed are added, each under its parent
                            // feature's name and type.
                            if (featureValue.IsUserSetUsed)
                            {
                                ClsDsetFV featureUsed = new ClsDsetFV();
                                featureUsed.SetFV(featureValue.CboString);
                                usedFOs.AddFeature(featureValue.ParentFO.F, featureUsed, featureValue.ParentFO.FType);
                            }
                        }
                    }
                }
            }

            // On the cached branch these inserts and the Sort below act on the cached instance
            // itself, so the placeholders stay in it for later calls.
            if (addEmptyOptionValues)
            {
                // Add ????? as possible value for options to force a dataset for the empty value!
                foreach (ClsUsedFO usedFo in usedFOs.FOs.Values.Where(fo => fo.FType == eFeatOpt.Option))
                {
                    // The "?????" placeholder is inserted at index 0 at most once per option,
                    // making the empty value the first choice in combination matrices. Features
                    // that are not options never get it.
                    if (!usedFo.FeatureValues.Exists(fv => fv.FV == "?????"))
                    {
                        ClsDsetFV emptyFV = new ClsDsetFV();
                        emptyFV.SetFV("?????");
                        usedFo.FeatureValues.Insert(0, emptyFV);
                    }
                }
            }

            // Sorting happens on every call, including calls that return the cached set.
            usedFOs.Sort();

            return usedFOs;
        }

        /// <summary>
        /// Finds a production connection feature by exact name and returns null when none matches.
        /// </summary>
        public ClsFeature GetProdConnF(string featureString)
        {
            return Source.AppSettings.Ds5.ProdConn.Features.Find(feature => feature.F == featureString);
        }


        /// <summary>
        /// Returns the entries of allPossibleCombinations that match no value line in any of the
        /// function's datasets, in their original order. A null list of combinations gives an empty
        /// result, so a function without features never reports a gap. A null function throws.
        /// </summary>
        public static List<ClsDsetFVLine> GetNotDefinedCombinations(IFunctionOrBaseFunction function,
                                                                    List<ClsDsetFVLine> allPossibleCombinations)
        {
            if (function == null)
            {
                throw new ArgumentNullException(nameof(function));
            }

            List<ClsDsetFVLine> notDefinedCombinations = new List<ClsDsetFVLine>();
            if (allPossibleCombinations == null)
            {
                return notDefinedCombinations;
            }

            foreach (ClsDsetFVLine combination in allPossibleCombinations)
            {
                bool isdefined = false;
                // The search stops at the first dataset holding the combination. A combination
                // found in no dataset is added once, whatever the dataset count.
                foreach (ClsSdo sdo in function.GetAllDatasets())
                {
                    if (HasCombination(sdo.FVLines.Lines, combination))
                    {
                        isdefined = true;
                    }

                    if (isdefined)
                    {
                        break;
                    }
                }

                if (isdefined == false)
                {
                    notDefinedCombinations.Add(combination);
                }
            }

            return notDefinedCombinations;
        }

        /// <summary>
        /// True as soon as any line IsSame as the given combination, false for an empty list.
        /// Equality is defined by ClsDsetFVLine.IsSame.
        /// </summary>
        public static bool HasCombination(List<ClsDsetFVLine> lines, ClsDsetFVLine featureValueLineCombination)
        {
            foreach (ClsDsetFVLine line in lines)
            {
                if (line.IsSame(featureValueLineCombination))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Formats the undefined combinations as " - values" lines ending in CRLF, for the key
        /// function messages. It returns an empty string when all combinations are covered, and
        /// callers treat that as no problem.
        /// </summary>
        private static string GetNotDefinedCombinationString(IFunctionOrBaseFunction function,
                                                             List<ClsDsetFVLine> allPossibleCombinations)
        {
            string result = string.Empty;
            List<ClsDsetFVLine> notDefinedCombinations = GetNotDefinedCombinations(function, allPossibleCombinations);
            foreach (ClsDsetFVLine notDefinedCombination in notDefinedCombinations)
            {
                // String concatenation in a loop; the list is normally the few missing
                // combinations of one function.
                result += " - " + notDefinedCombination.ValuesToString() + "\r\n";
            }

            return result;
        }

        /// <summary>
        /// Builds every combination of the used values of the given features and returns one value
        /// line per combination, in feature order. Combinations are dropped when they are listed as
        /// invalid, or when a MODEL/GENERATION pair matches no model with BaseInfluence. It returns
        /// null for a null or empty feature list and throws when usedFeatureOptions is null.
        /// </summary>
        public List<ClsDsetFVLine> MakePossCombinationsMatrix(List<string> functionFeatures,
                                                              ClsUsedFOs usedFeatureOptions,
                                                              bool includeInvalidCombinations = false)
        {
            if (usedFeatureOptions == null)
            {
                throw new ArgumentNullException(nameof(usedFeatureOptions));
            }

            // Callers pass the null on to GetNotDefinedCombinations, which turns it into an empty
            // result.
            if (functionFeatures == null || functionFeatures.Count == 0)
            {
                return null;
            }

            List<ClsDsetFVLine> lines = new List<ClsDsetFVLine>();
            // idx is a mixed-radix counter with one digit per feature, each digit selecting a
            // value index. The loop works like an odometer, with the first feature changing
            // fastest.
            int[] idx = new int[functionFeatures.Count];
            // Example with A = {a1, a2} and B = {b1, b2, b3}: lines are built in the order
            // (a1,b1), (a2,b1), (a1,b2), (a2,b2), (a1,b3), (a2,b3). Then the last digit overflows
            // and the loop returns, six lines before filtering.
            while (true)
            {
                ClsDsetFVLine line = new ClsDsetFVLine(functionFeatures.Count);
                int pos = 0;
                foreach (string featureOption in functionFeatures)
                {
                    line[pos] = new ClsDsetFV();
                    List<ClsDsetFV> usedValues = new List<ClsDsetFV>();
                    if (usedFeatureOptions.FOs.ContainsKey(featureOption))
                    {
                        usedValues.AddRange(usedFeatureOptions.FOs[featureOption].FeatureValues);
                    }

                    // A feature with no used values yields a single "### Unknown ###" placeholder.
                    // Its digit counts as a single value, so it never multiplies the number of
                    // lines.
                    if (usedValues.Any())
                    {
                        // The description part is set empty, so only the value text identifies the
                        // choice.
                        line[pos].SetFV(usedValues[idx[pos]].FV, string.Empty);
                    }
                    else
                    {
                        line[pos].SetFV("### Unknown ###");
                    }

                    pos++;
                }

                // With includeInvalidCombinations false, any line that the constraint list flags
                // for these features is skipped. The counter still advances, so later combinations
                // are unaffected.
                if (includeInvalidCombinations || !InvalidFOCombinations.IsInvalid(functionFeatures, line))
                {
                    // Only when both MODEL and GENERATION are among the features are pairs checked
                    // against the model list. For example, with models (A,1) and (B,2) the lines
                    // (A,2) and (B,1) are dropped. If only one of them is present, every value of
                    // it is kept.
                    int indexModel = functionFeatures.IndexOf("MODEL");
                    int indexGeneration = functionFeatures.IndexOf("GENERATION");
                    if (indexModel >= 0 && indexGeneration >= 0)
                    {
                        // Generation is compared as text against the line's value, because the
                        // line holds strings.
                        if (Models.Exists(m => m.ModelName == line[indexModel].FV &&
                                               m.Generation.ToString() == line[indexGeneration].FV &&
                                               m.BaseInfluence))
                        {
                            lines.Add(line);
                        }
                    }
                    else
                    {
                        lines.Add(line);
                    }
                }

                // Advances the fastest digit. The loop below carries an overflow into the next
                // digit.
                idx[0]++;

                pos = 0;
                foreach (string featureOption in functionFeatures)
                {
                    // Each digit's limit is that feature's used value count, and at least 1.
                    // Features with no entry or no values therefore have exactly one digit value,
                    // matching the single "### Unknown ###" placeholder above.
                    if (idx[pos] >= (usedFeatureOptions.FOs.ContainsKey(featureOption)
                                         ? Math.Max(1, usedFeatureOptions.FOs[featureOption].FeatureValues.Count)
                                         : 1))
                    {
                        idx[pos] = 0;

                        // An overflow of the last digit means every combination has been visited,
                        // which is the only exit from the loop.
                        if (pos + 1 >= functionFeatures.Count)
                        {
                            return lines;
                        }

                        idx[pos + 1]++;
                    }

                    pos++;
                }
            }
        }

        /// <summary>
        /// Overload for callers without a tab control. A new empty TabControl is passed, so
        /// xmlTabPage is null and problems that point at the XML tab carry a null sender.
        /// </summary>
        public Problems GetProblems(Label lblBusy)
        {
            // The new control has no pages, so the ContainsKey lookup in the full overload fails.
            return GetProblems(lblBusy,new TabControl());
        }

        /// <summary>
        /// Runs every consistency check on the family and returns the problems found, errors and
        /// warnings together. lblBusy shows the current phase, and Application.DoEvents is called
        /// between phases so the UI keeps repainting on the calling thread. Both arguments must be
        /// non-null. Problems about models, constraints and options point at the XML tab page when
        /// it exists.
        /// </summary>
        public Problems GetProblems(Label lblBusy, TabControl tabControl)
        {
            if (lblBusy == null)
            {
                throw new ArgumentNullException(nameof(lblBusy));
            }

            if (tabControl == null)
            {
                throw new ArgumentNullException(nameof(tabControl));
            }

            Problems problems = new Problems();
            Dictionary<MPLLink, List<ClsSdo>> mplLinks = new Dictionary<MPLLink, List<ClsSdo>>();

            // Looked up by the tab's enum name; null when the control has no such page.
            TabPage xmlTabPage = tabControl.TabPages.ContainsKey(eTCTabs.tabXML.ToString())
                                     ? tabControl.TabPages[eTCTabs.tabXML.ToString()]
                                     : null;

            lblBusy.Text = "Checking MPL/CSI";
            Application.DoEvents();
            // functions is used only to look for CSI fields when resolving links. usedFunctions is
            // the set whose link fields get checked: all hardware base functions, general settings
            // and special alarms.
            List<IFunctionOrBaseFunction> functions = Source.GetAllFunctions();
            List<IFunctionOrBaseFunction> usedFunctions
                = new List<IFunctionOrBaseFunction>(Source.Hardware.GetAllBaseFunctions().ToArray());

            foreach (IFunctionOrBaseFunction function in Source.GenSettings.Nodes)
            {
                usedFunctions.Add(function);
            }

            foreach (IFunctionOrBaseFunction function in Source.SpecialAlarms.Nodes)
            {
                usedFunctions.Add(function);
            }

            // First phase: every MPL and CSI link field in the used functions must point to an MPL
            // of a base function, or to a CSI or fixed CSI value somewhere in the family. MPL
            // links are also collected in mplLinks for the duplicate control checks further down.
            foreach (IFunctionOrBaseFunction function in usedFunctions)
            {
                foreach (ClsSdo dataset in function.GetAllDatasets())
                {
                    foreach (aClsField field in dataset.GetFields().Values)
                    {
                        string type = eXmlTags5.MPLink.ToString();

                        UInt16 mplNr = 0;
                        // Only MPLink and CSILink fields go on. Every other field type reaches the
                        // continue below.
                        if (field is FieldMPLink mplLinkField)
                        {
                            mplNr = mplLinkField.UInt16Value;

                            // A zero MPL link means not linked and is skipped entirely, including
                            // the existence check.
                            if (mplNr == 0)
                            {
                                continue;
                            }

                            // Links of the Prev_SL_Comment type are still checked for existence
                            // but are not collected for the duplicate control checks.
                            if (!Core5Funcs.CaseInsensitiveCompare(eMPLinkType.Prev_SL_Comment, mplLinkField.LinkType))
                            {
                                MPLLink mplLink = new MPLLink{MPL = mplNr, Name = mplLinkField.Value.ToString(), LinkType = mplLinkField.LinkType };
                                // The key combines MPL number, name and link type, so whether two
                                // links collide depends on MPLLink's equality.
                                if (!mplLinks.ContainsKey(mplLink))
                                {
                                    mplLinks.Add(mplLink, new List<ClsSdo>{dataset});
                                }
                                else
                                {
                                    List<ClsSdo> functionSdos = mplLinks[mplLink];
                                    // A dataset is added when it is already in the list, which
                                    // records a second link in the same dataset, or when no listed
                                    // dataset shares its SDO index. So alternative datasets of the
                                    // same function add only the first one, and later counts
                                    // reflect distinct functions plus repeats within one dataset.
                                    if (functionSdos.Contains(dataset) || !functionSdos.Exists(sdo => sdo.SdoDef.Index == dataset.SdoDef.Index))
                                    {
                                        functionSdos.Add(dataset);                                        
                                    }
                                }
                            }
                        }
                        else if (field is FieldCSILink csiLinkField)
                        {
                            // CSI links are only checked for existence and never collected. type
                            // changes only the wording of the message.
                            type = eXmlTags5.CSILink.ToString();
                            mplNr = csiLinkField.UInt16Value;
                        }
                        else
                        {
                            continue;
                        }

                        // A zero CSI link reaches this point but skips the check, just like a zero
                        // MPL link.
                        if (mplNr != 0)
                        {
                            bool found = false;

                            // First looks for a hardware base function whose MPL equals the link
                            // number.
                            foreach (aClsBaseFunction baseFunction in Source.Hardware.GetAllBaseFunctions())
                            {
                                if (baseFunction.MPL is FieldMPL mpl && mpl.UInt16Value == mplNr)
                                {
                                    found = true;
                                    break;
                                }
                            }

                            if (found == false)
                            {
                                // If none is found, it searches every function's datasets for a
                                // CSI field or a fixed CSI value equal to the number.
                                foreach (IFunctionOrBaseFunction function2 in functions)
                                {
                                    foreach (ClsSdo functionDataset in function2.GetAllDatasets())
                                    {
                                        foreach (FieldCSI csiField in functionDataset.All_CSI_Fields)
                                        {
                                            if (csiField.UInt16Value == mplNr)
                                            {
                                                found = true;
                                                break;
                                            }
                                        }

                                        foreach (FieldCSIFixed fieldCSiFix in functionDataset.All_CSIFIX_Fields)
                                        {
                                            if ((UInt16)fieldCSiFix.Value == mplNr)
                                            {
                                                found = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // One error per unresolved link field, naming the link kind, the
                            // number and the function that holds it.
                            if (found == false)
                            {
                                problems.Add(new Problem(string.Format("Missing {0} {1} in function {2}", type, mplNr, function.Text), function));
                            }
                        }
                    }
                }
            }

            Application.DoEvents();

            // Second phase: every analog output's MPL must be referenced by an MPLink field in
            // some general settings dataset. Special alarms do not count here.
            foreach (aClsBaseFunction baseFunction in Source.Hardware.GetAllBaseFunctions())
            {
                if (baseFunction is aClsBFAO analogOutput)
                {
                    UInt16 mplNr = analogOutput.MPL.UInt16Value;
                    bool found = false;
                    
                    // Each node is cast explicitly, so a non-general-setting node would throw
                    // here.
                    foreach (ClsFuncGenSett genSetting in from object setting in Source.GenSettings.Nodes
                                                          select (ClsFuncGenSett)setting)
                    {
                        foreach(ClsSdo dataset in from object nodes in genSetting.Nodes
                                                    select (ClsSdo)nodes)
                        {
                            foreach(aClsField field in dataset.GetFields().Values)
                            {
                                if(field is FieldMPLink mplLink && mplLink.UInt16Value == mplNr)
                                {
                                    found = true;
                                    break;
                                }
                            }

                            if (found)
                            {
                                break;
                            }
                        }

                        if (found)
                        {
                            break;
                        }
                    }
                    
                    // An unreferenced output is only a warning when the output is inactive, and an
                    // error when it is active.
                    if (!found)
                    {
                        if (analogOutput.Status == (byte)eFuncModus.Inactive)
                        {
                            problems.Add(new Problem(string.Format("No reference in general settings for inactive analog output [{0}: {1}]",
                                                                   mplNr, analogOutput.Name), analogOutput, true));
                        }
                        else
                        {
                            problems.Add(new Problem(string.Format("No reference in general settings for active analog output [{0}: {1}]",
                                                                   mplNr, analogOutput.Name), analogOutput));
                        }
                    }
                }
            }

            Application.DoEvents();

            // Third phase, based on the links collected above. It only looks at links held by more
            // than one dataset entry.
            foreach (KeyValuePair<MPLLink, List<ClsSdo>> mplLink in mplLinks)
            {
                if (mplLink.Value.Count > 1)
                {
                    // A dataset that occurs more than once in the list holds several fields that
                    // control the same link. Each such dataset gives one warning with the repeat
                    // count.
                    foreach (var g in from sdo in mplLink.Value
                                      group sdo by sdo into g
                                      where g.Count() > 1
                                      select g)
                    {
                        problems.Add(new Problem(string.Format("{0} is controlled {1} times in the same function",
                                                                mplLink.Key.Name, g.Count()), g.Key, true));
                    }

                    // Digital output links listed in several datasets also give one warning that
                    // lists each holder as parent path and dataset text.
                    if (Core5Funcs.CaseInsensitiveCompare(eMPLinkType.DigOut, mplLink.Key.LinkType))
                    {
                        problems.Add(new Problem($"{mplLink.Key.Name} is controlled by more than 1 functions.\n --> " +
                                                 $"{string.Join("\n --> ", mplLink.Value.Select(p => $"{p.ParentFunction.Path} > {p.Text}"))}", null, true));
                    }
                }
            }

            // Fourth phase: each digital output must be referenced by an MPLink in general
            // settings or, failing that, in special alarms.
            foreach (aClsBaseFunction baseFunction in Source.Hardware.GetAllBaseFunctions())
            {
                if (baseFunction is ClsBFDigOut digitalOutput)
                {
                    ushort mplNr = digitalOutput.MPL.UInt16Value;
                    // MplExists casts every node, so the collections must contain only these
                    // function types.
                    bool found = MplExists(Source.GenSettings.Nodes.Cast<ClsFuncGenSett>(), mplNr);
                    if (!found)
                    {
                        found = MplExists(Source.SpecialAlarms.Nodes.Cast<ClsFuncSpecAlarm>(), mplNr);
                    }

                    if (!found)
                    {
                        // The warning flag follows the output's status: an error if active, a
                        // warning if inactive.
                        problems.Add(new Problem(string.Format("No reference in general settings or special alarms for {0} digital output [{1}: {2}]",
                                                               digitalOutput.Status == (byte)eFuncModus.Inactive ? "inactive" : "active", mplNr, digitalOutput.Name),
                                                               digitalOutput, digitalOutput.Status == (byte)eFuncModus.Inactive));
                    }
                }
            }

            Application.DoEvents();

            // Check Counter- & iData links
            lblBusy.Text = "Checking Counter/IData links";
            Application.DoEvents();
            // Both the counter link and the IData link checks below run only when at least one
            // counter dataset exists. They scan only general settings and special alarms.
            if (Source.Counters.Count != 0)
            {
                List<TreeNode> functionClasses = new List<TreeNode> {Source.GenSettings, Source.SpecialAlarms};

                foreach (TreeNode functionClass in functionClasses)
                {
                    foreach (IFunctionOrBaseFunction function2 in functionClass.Nodes)
                    {
                        foreach (ClsSdo functionDataset in function2.GetAllDatasets())
                        {
                            foreach (aClsField field in functionDataset.GetFields().Values)
                            {
                                if (field is FieldCounterLink counterLinkField)
                                {
                                    ushort counterLinkNr = counterLinkField.UInt16Value;
                                    if (counterLinkNr == 0)
                                    {
                                        continue;
                                    }

                                    bool isLinkFound = false;
                                    // A counter link is satisfied only by a counter entry with the
                                    // same MPL whose status is not Inactive. A matching but
                                    // inactive entry still gives the error.
                                    foreach (ClsSdoCounter counter in Source.Counters.Cast<ClsSdoCounter>())
                                    {
                                        foreach (ClsSdoCounter.CtrField counterMplField in counter.Counters)
                                        {
                                            // Both values are cast from object, so the fields must
                                            // hold ushort and byte values for the casts to
                                            // succeed.
                                            if ((ushort)counterMplField.MPL.Value == counterLinkNr &&
                                                (byte)counterMplField.Status.Value != (byte)eFuncModus.Inactive)
                                            {
                                                isLinkFound = true;
                                                break;
                                            }
                                        }

                                        if (isLinkFound)
                                        {
                                            break;
                                        }
                                            
                                    }

                                    // One error per unresolved link field, attributed to the
                                    // function.
                                    if (isLinkFound == false)
                                    {
                                        problems.Add(new Problem($"CounterLink points to a deactivated counter: {counterLinkNr}!",
                                                                 function2));
                                    }
                                }

                                // The IData link rule is the same: a non-zero link needs an active
                                // internal data entry with that MPL.
                                if (field is FieldIDataLink iDataLinkField)
                                {
                                    ushort iDataLinkNr = iDataLinkField.UInt16Value;
                                    if (iDataLinkNr != 0)
                                    {
                                        bool isLinkFound = false;
                                        foreach (ClsSdoIData iData in Source.IDatas.Cast<ClsSdoIData>())
                                        {
                                            foreach (ClsSdoIData.IDataField iDataMplField in iData.IDatas)
                                            {
                                                if ((ushort)iDataMplField.MPL.Value == iDataLinkNr &&
                                                    (byte)iDataMplField.Status.Value != (byte)eFuncModus.Inactive)
                                                {
                                                    isLinkFound = true;
                                                    break;
                                                }
                                            }

                                            if (isLinkFound)
                                            {
                                                break;
                                            }
                                                
                                        }

                                        // The message says the IData does not exist, though a
                                        // matching inactive entry also leads here.
                                        if (isLinkFound == false)
                                        {
                                            problems.Add(new Problem($"IDataLink points to a not existing IData: {iDataLinkNr}",
                                                                     function2));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            Application.DoEvents();

            // Check Models
            lblBusy.Text = "Checking Models";
            Application.DoEvents();
            // Model checks: all filled out, no duplicate model, and unique descriptions, each
            // reported against the XML tab.
            if (Models.AllFilledOut == false)
            {
                problems.Add(new Problem("Not all models are filled out.", xmlTabPage));
            }

            // Each model of a duplicated pair is reported, so one duplicate gives two identical
            // messages.
            foreach (ClsModel model in Models)
            {
                if (Models.IsUnique(model) == false)
                {
                    problems.Add(new Problem($"Model {model.ModelKey} is defined twice.", xmlTabPage));
                }

                if (Models.HasUniqueDescription(model) == false)
                {
                    problems.Add(new Problem($"Model Description {model.ModelKey} is not unique.", xmlTabPage));
                }
            }

            Application.DoEvents();

            // Check SDO relations
            lblBusy.Text = "Checking All SDO Relations";
            Application.DoEvents();
            // Relation phase: gathers the unsatisfied relations of every dataset in all functions,
            // base functions and head functions.
            List<aClsRelation> allErrors = new List<aClsRelation>();
            foreach (IFunctionOrBaseFunction function in Source.GetAllFunc_BF_HFs())
            {
                foreach (ClsSdo sdo in function.GetAllDatasets())
                {
                    allErrors.AddRange(sdo.GetUnsatisfiedRelations());
                    Application.DoEvents();
                }
            }

            if (allErrors.Count > 0)
            {
                foreach (aClsRelation error in allErrors)
                {
                    bool isWarning = false;

                    // A low/high relation whose Field2a is null is only a warning. Every other
                    // unsatisfied relation is an error.
                    if (error is ClsRelLowHighExt relation)
                    {
                        isWarning = relation.Field2a == null;
                    }

                    problems.Add(new Problem($"Dataset error: {error}", error.Sdo, isWarning));
                }
            }

            Application.DoEvents();

            lblBusy.Text = "Checking Influences";
            Application.DoEvents();

            // Check for missing influences on features that are used by multiple modules
            foreach (aClsIo input in Source.Hardware.GetAllIo())
            {
                // An IO with several base functions needs an influence on each of them to choose
                // one. Each base function there with no value lines is reported.
                if (input.Nodes.Count > 1)
                {
                    foreach (aClsBaseFunction baseFunction in input.Nodes)
                    {
                        if (baseFunction.Dataset.FVLines.Lines.Count == 0)
                        {
                            problems.Add(new Problem($"IO {input.Text} contains multiple basefunctions without an influence",
                                                     baseFunction));
                        }
                    }
                }
            }

            // If a function contains more than 1 dataset, an FO influence is necessary to differentiate between them
            foreach (IFunctionOrBaseFunction function in Source.GetAllFunctions())
            {
                // The same rule for functions: when there is more than one dataset, every dataset
                // without value lines is reported.
                if (function.GetAllDatasets().Length > 1)
                {
                    foreach (ClsSdo sdo in function.GetAllDatasets())
                    {
                        if (sdo.FVLines.Lines.Count == 0)
                        {
                            problems.Add(new Problem(string.Format("Function '{0}' has multiple datasets. An influence is needed to differentiate!",
                                                                   function.Text), sdo));
                        }
                    }
                }
            }

            Application.DoEvents();

            foreach (IFunctionOrBaseFunction function in Source.GetAllFunc_BF_HFs())
            {
                // A null FeatAndOptions makes the condition true as well (null differs from 0), so
                // the null check inside guards the count message.
                if (function.FeatAndOptions?.Count != 0)
                {
                    foreach (ClsSdo sdo in function.GetAllDatasets())
                    {
                        // Reported as a warning: the function has features but this dataset sets
                        // no values.
                        if (sdo.FVLines.Lines.Count == 0 && function.FeatAndOptions != null)
                        {
                            problems.Add(new Problem(string.Format("{0} depends on {1} feature(s), but no value(s) assigned!",
                                                                   sdo.Text, function.FeatAndOptions.Count),
                                                     sdo, true));
                        }

                        foreach (ClsDsetFVLine line in sdo.FVLines.Lines)
                        {
                            // Each value line is tested for duplication, for matching a
                            // constraint, and for an empty value. A single line can add all three
                            // problems.
                            if (function.FVLineIsDouble(line))
                            {
                                problems.Add(new Problem("Influence to differentiate in '" + function.Text +
                                                         "' is used twice: " + line.ValuesToString(), sdo));
                            }

                            if (function.FVLineIsConstraint(line, this))
                            {
                                problems.Add(new Problem("Influence of '" + function.Text +
                                                         "' is a constraint: " + line.ValuesToString(), sdo));
                            }

                            // Any value that is null or empty makes the line incomplete.
                            if (line.Exists(featureValue => String.IsNullOrEmpty(featureValue.FV)))
                            {
                                problems.Add(new Problem("Influence of '" + function.Text + "' is incomplete!",
                                                         sdo));
                            }
                        }
                    }
                }
            }

            Application.DoEvents();

            // Constraint phase. Problems are gathered in a separate list so that repeated
            // descriptions can be suppressed before they join the main list.
            List<Problem> constraintErrors = new List<Problem>();
            foreach (ClsInvalidFOCombination constraint in InvalidFOCombinations)
            {
                // An empty constraint is reported, and its features are still checked below.
                if (constraint.FVsLines.Lines.Any() == false)
                {
                    constraintErrors.Add(new Problem("Constraint for feature/option " +
                                                     string.Join(", ", constraint.FeatAndOptions) + " is empty",
                                                       xmlTabPage));
                }

                if (constraint.FeatAndOptions != null)
                {
                    // Feature sets are compared after sorting, so {A,B} and {B,A} count as the
                    // same constraint. The count includes the constraint itself, so more than 1
                    // means a duplicate. The description check below keeps one message per set.
                    if (InvalidFOCombinations.Where(c => c.FeatAndOptions != null)
                                             .Count(c => c.FeatAndOptions.OrderBy(x => x)
                                                          .SequenceEqual(constraint.FeatAndOptions.OrderBy(y => y))) > 1)
                    {
                        string description = "Constraint for feature/option " +
                                             string.Join(", ", constraint.FeatAndOptions) +
                                             " is defined more than once";
                        // Deduplication is by exact description text across all constraint
                        // problems gathered so far.
                        if (!constraintErrors.Exists(c => c.Description == description))
                        {
                            constraintErrors.Add(new Problem(description, xmlTabPage));
                        }
                    }

                    // Checks each constraint column against the general feature definitions,
                    // skipping MODEL and GENERATION.
                    for (int i = 0; i < constraint.FeatAndOptions.Count; i++)
                    {
                        // The lookup gives null for a feature that is no longer defined, which is
                        // then reported.
                        ClsFO generalFeature = GenFeatOpts[constraint.FeatAndOptions[i]];
                        if (constraint.FeatAndOptions[i] != "MODEL" && constraint.FeatAndOptions[i] != "GENERATION")
                        {
                            if (generalFeature == null)
                            {
                                constraintErrors.Add(new Problem("Constraint contains deleted feature/option: " +
                                                                 constraint.FeatAndOptions[i], null));
                            }
                            else
                            {
                                foreach (ClsDsetFVLine lines in constraint.FVsLines.Lines)
                                {
                                    // "?????" in an option column is the empty-value placeholder
                                    // and is allowed even though no such value is defined. Any
                                    // other value must still exist in the feature.
                                    if (generalFeature.FType != eFeatOpt.Option || lines[i].FV != "?????")
                                    {
                                        if (generalFeature.GetFV(lines[i].FV) == null)
                                        {
                                            constraintErrors.Add(new Problem(
                                                                     "Constraint contains deleted feature/option value: " +
                                                                     generalFeature.CboString + " > " +
                                                                     lines[i].CboString, null));
                                        }
                                    }

                                    // This runs inside the column loop, so each duplicated line is
                                    // tested once per checked column. The description check keeps
                                    // one message per line text.
                                    if (constraint.IsDouble(lines))
                                    {
                                        string description = "Constraint Values " + lines.ValuesToString() + " for feature/option " +
                                                          string.Join(", ", constraint.FeatAndOptions) +
                                                          " are defined more than once";
                                       if(!constraintErrors.Exists(c => c.Description == description))
                                        {
                                            constraintErrors.Add(new Problem(description,
                                        xmlTabPage));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            problems.AddRange(constraintErrors);
            Application.DoEvents();

            #region Check if all constraint combinations are used by the datasets
            // Reports constraint lines that use a value which no dataset uses, for each feature of
            // each constraint.
            List<Problem> constraintErrors2 = new List<Problem>();
            // Built with ignoreUserSet true, so values marked as used only by the user do not
            // count, and the cache is bypassed.
            Dictionary<string, ClsUsedFO> usedFOs = GetAllUsedFOs(true).FOs;

            foreach (ClsInvalidFOCombination constraint in InvalidFOCombinations)
            {
                foreach (string fO in constraint.FeatAndOptions)
                {
                    // Features that no dataset uses are not checked at all.
                    if (usedFOs.TryGetValue(fO, out ClsUsedFO? usedFO))
                    {
                        List<ClsDsetFV>? usedFeatureValues = usedFO?.FeatureValues;

                        if (usedFeatureValues != null)
                        {
                            // The column comes from the feature's first position in the
                            // constraint. A line is kept when its value there is missing from the
                            // used values.
                            List<ClsDsetFVLine> invalidCombinations = constraint.FVsLines.Lines.Where(
                                item => !usedFeatureValues.Any(fv => fv.FV == item[constraint.FeatAndOptions.IndexOf(fO)].FV)).ToList();

                            // One problem per constraint and feature, listing all its unused lines
                            // together.
                            if (invalidCombinations.Count > 0)
                            {
                                string invalidCombinationConstraintError = "Constraint combination " + String.Join(", ", invalidCombinations)
                                    + " is removed since there is no dataset available.";

                                constraintErrors2.Add(new Problem(invalidCombinationConstraintError, null));
                            }
                        }
                    }
                }
            }

            problems.AddRange(constraintErrors2);
            #endregion

            Application.DoEvents();
            lblBusy.Text = "Checking key SDO's";
            Application.DoEvents();

            // Key function phase. The used set includes "?????" for options, so a key function
            // must also cover the empty option value. MODEL and GENERATION are then rebuilt from
            // the models, as GetAllUsedFosWithModelAndGenerationFeatureValues does.
            ClsUsedFOs usedFeatureOptions = this.GetAllUsedFOs(false, true);
            // Removed first so that the Add calls below do not hit an existing key.
            usedFeatureOptions.FOs.Remove("MODEL");
            usedFeatureOptions.FOs.Remove("GENERATION");

            // Insert Model value
            ClsUsedFO modelUsedFo = new ClsUsedFO("MODEL");
            // Added after GetAllUsedFOs sorted the set, like the method with the same steps above.
            usedFeatureOptions.FOs.Add(modelUsedFo.FO, modelUsedFo);
            foreach (string modelName in Models.Where(m => m.BaseInfluence).Select(m => m.ModelName).Distinct())
            {
                modelUsedFo.FeatureValues.Add(new ClsDsetFV(modelName, string.Empty));
            }

            // Insert generation value
            ClsUsedFO generationUsedFo = new ClsUsedFO("GENERATION");
            usedFeatureOptions.FOs.Add(generationUsedFo.FO, generationUsedFo);
            foreach (ushort generation in Models.Where(m => m.BaseInfluence).Select(m => m.Generation).Distinct())
            {
                generationUsedFo.FeatureValues.Add(new ClsDsetFV($"{generation}", string.Empty));
            }

            // A key general setting must have at least one dataset. With datasets, every possible
            // F/O combination of its features must be covered by one of them. Settings without
            // features get a null matrix and never report a gap.
            foreach (ClsFuncGenSett genSetting in Source.GenSettings.Nodes)
            {
                if (genSetting.GenSettDef.IsKey)
                {
                    if (genSetting.Nodes.Count == 0)
                    {
                        problems.Add(new Problem(
                                         "General setting '" + genSetting.Text +
                                         "' is a key function, but doesn't contain a dataset!", genSetting));
                    }
                    else
                    {
                        // includeInvalidCombinations is false, so combinations forbidden by a
                        // constraint do not need a dataset.
                        List<ClsDsetFVLine> possibleFOCombinations = MakePossCombinationsMatrix(genSetting.FeatAndOptions,
                                                                                                usedFeatureOptions,false);
                        string missingFOcombinationsMessage = GetNotDefinedCombinationString(genSetting, possibleFOCombinations);
                        if (!String.IsNullOrEmpty(missingFOcombinationsMessage))
                        {
                            problems.Add(new Problem(
                                             $"General setting '{genSetting.Text}' is a key function, but can be empty for following FO combinations:\r\n{missingFOcombinationsMessage}",
                                             genSetting));
                        }
                    }
                }
            }

            // Same rule for key special alarms.
            foreach (ClsFuncSpecAlarm specialAlarm in Source.SpecialAlarms.Nodes)
            {
                if (specialAlarm.SADef.IsKey)
                {
                    if (specialAlarm.Nodes.Count == 0)
                    {
                        problems.Add(
                            new Problem("Special alarm '" + specialAlarm.Text +
                                        "' is a key function, but doesn't contain a dataset!", specialAlarm));
                    }
                    else
                    {
                        List<ClsDsetFVLine> possibleFOCombinations
                            = MakePossCombinationsMatrix(specialAlarm.FeatAndOptions, usedFeatureOptions, false);
                        string missingFOcombinationsMessage = GetNotDefinedCombinationString(specialAlarm, possibleFOCombinations);
                        if (!String.IsNullOrEmpty(missingFOcombinationsMessage))
                        {
                            problems.Add(
                                new Problem(
                                    $"Special alarm '{specialAlarm.Text}' is a key function, but can be empty for following FO combinations:\r\n{missingFOcombinationsMessage}",
                                    specialAlarm));
                        }
                    }
                }
            }

            // Week timers get this check whether or not they are marked as key.
            foreach (ClsFuncWeekTimer weekTimer in Source.WeekTimers)
            {
                if (weekTimer.Nodes.Count == 0)
                {
                    problems.Add(new Problem($"Weektimer '{weekTimer.Text}' doesn't contain a dataset!",
                                             weekTimer));
                }
                else
                {
                    List<ClsDsetFVLine> possibleFOCombinations = MakePossCombinationsMatrix(weekTimer.FeatAndOptions,
                                                                                            usedFeatureOptions,false);
                    string missingFOcombinationsMessage = GetNotDefinedCombinationString(weekTimer, possibleFOCombinations);
                    if (!String.IsNullOrEmpty(missingFOcombinationsMessage))
                    {
                        problems.Add(new Problem(
                                         $"Weektimer '{weekTimer.Text}' can be empty for following FO combinations:\r\n{missingFOcombinationsMessage}",
                                         weekTimer));
                    }
                }
            }

            // Counters, internal data and service plans are checked only when the application
            // defines them. Then they need a dataset and full F/O coverage.
            if (Source.App.Counters.Count > 0)
            {
                if (Source.Counters.Count == 0)
                {
                    problems.Add(new Problem("Counters does not contain a dataset!", Source.Counters));
                }
                else
                {
                    List<ClsDsetFVLine> possibleFOCombinations
                        = MakePossCombinationsMatrix(Source.Counters.FeatAndOptions, usedFeatureOptions,false);
                    string missingFOcombinationsMessage = GetNotDefinedCombinationString(Source.Counters, possibleFOCombinations);
                    if (!String.IsNullOrEmpty(missingFOcombinationsMessage))
                    {
                        problems.Add(new Problem(
                                         "Counters does not contain a dataset for following F/O combination:\n" +
                                         missingFOcombinationsMessage, Source.Counters));
                    }
                }
            }

            if (Source.App.IDatas.Count > 0)
            {
                if (Source.IDatas.Count == 0)
                {
                    problems.Add(new Problem("Internal data does not contain a dataset!", Source.IDatas));
                }
                else
                {
                    List<ClsDsetFVLine> possibleFOCombinations
                        = MakePossCombinationsMatrix(Source.IDatas.FeatAndOptions, usedFeatureOptions, false);
                    string missingFOcombinationsMessage = GetNotDefinedCombinationString(Source.IDatas, possibleFOCombinations);
                    if (!String.IsNullOrEmpty(missingFOcombinationsMessage))
                    {
                        problems.Add(new Problem(
                                         "Internal data does not contain a dataset for following F/O combination:\n" +
                                         missingFOcombinationsMessage, Source.IDatas));
                    }
                }
            }

            if (Source.App.Hardware.ServicePlan)
            {
                if (Source.ServicePlans.Count == 0)
                {
                    problems.Add(new Problem("Serviceplan does not contain a dataset!", Source.ServicePlans));
                }
                else
                {
                    List<ClsDsetFVLine> possibleFOCombinations
                        = MakePossCombinationsMatrix(Source.ServicePlans.FeatAndOptions, usedFeatureOptions, false);
                    string missingFOcombinationsMessage = GetNotDefinedCombinationString(Source.ServicePlans, possibleFOCombinations);
                    if (!String.IsNullOrEmpty(missingFOcombinationsMessage))
                    {
                        problems.Add(new Problem(
                                         "Service plan does not contain a dataset for following F/O combination:\n" +
                                         missingFOcombinationsMessage, Source.ServicePlans));
                    }
                }
            }

            // Module settings functions of the expansions must each contain a dataset; their F/O
            // coverage is not checked.
            foreach (aClsFunction function in Source.Hardware.Expansions.GetAllFunctions().Where(f => f is ClsFunctionModuleSettings))
            {
                if (function.Nodes.Count == 0)
                {
                    problems.Add(new Problem(function.Text + " doesn't contain a dataset!", function));
                }
            }

            Application.DoEvents();
            lblBusy.Text = "Checking General F/O";
            Application.DoEvents();

            #region Check all defined FVs of all FOs are used in at least 1 dataset

            // An option whose only used value is the inserted "?????" has no real value in use.
            // The message tells the user how to mark a value as used.
            foreach (ClsUsedFO usedFeature in usedFeatureOptions.FOs.Values)
            {
                if (usedFeature.FType == eFeatOpt.Option && usedFeature.FeatureValues.Count == 1 &&
                    usedFeature.FeatureValues[0].FV == "?????")
                {
                    problems.Add(new Problem("Option " + usedFeature.FO +
                                             " doesn't contain any used featurevalue.\n    (Right click on a featurevalue in the 'general FO' to set this as used)",
                                             xmlTabPage));
                }
            }

            lblBusy.Text = string.Empty;
            #endregion
            Application.DoEvents();

            // Feature names must be unique in the general F/O list. Each repeated name is reported
            // once with its count.
            foreach (var moreThan1 in GenFeatOpts
                                           .GroupBy(fo => fo.F)
                                           .Where(fo => fo.Count() > 1))
            {
                problems.Add(new Problem(
                                 $"{moreThan1.Key} is defined {moreThan1.Count()} times at General Feature/Options",
                                 xmlTabPage));
            }

            #region new Mk5

            // SDO data-set -1 existence:
            foreach (var unsavedSdoDataset in Source.Hardware.GetAllBaseFunctions().Where(baseFunction => baseFunction.Dataset.DataSetNr == -1))
            {
                // Base function datasets numbered -1 are reported. Whether this is a warning is
                // decided by Core5Funcs.Mk5trukenDoosContains with a fixed key string.
                problems.Add(new Problem("Non Saved Dataset [-1] found :" + unsavedSdoDataset.Name, unsavedSdoDataset, Core5Funcs.Mk5trukenDoosContains("Ik_haat_SDO_Upgrades")));
            }

            // The same -1 check for general settings and special alarms datasets. Must-exist
            // relations are also evaluated on the same pass.
            foreach (var function in (Source.GenSettings + Source.SpecialAlarms).Cast<IFunctionOrBaseFunction>())
            {
                foreach (var sdoDataset in function.GetAllDatasets())
                {
                    if (sdoDataset.DataSetNr == -1)
                    {
                        problems.Add(new Problem("Non Saved Dataset [-1] found :" + sdoDataset.Name, sdoDataset, Core5Funcs.Mk5trukenDoosContains("Ik_haat_SDO_Upgrades")));
                    }

                    // DoEvents runs after each relation so that long relation lists do not freeze
                    // the UI.
                    foreach (var rel in sdoDataset.Relations)
                    {
                        // A must-exist relation applies only when all its conditions are
                        // fulfilled. A relation with no conditions always applies.
                        if (rel is ClsRelSdoMustExist mustExistRelation &&
                            !rel.Conditions.Any(condition => !condition.ConditionFullFilled))
                        {
                            // The SDO index is converted to upper-case hexadecimal to match the
                            // definition's index text. For example, 0x242C becomes "242C".
                            var indexToCheck = Convert.ToString(mustExistRelation.SdoIndexWithOffset, 16).ToUpperInvariant();

                            // Both loops run to the end, so the last match wins, and a match in
                            // special alarms overrides one in general settings.
                            aClsFunction sdoFunction = null;
                            foreach (ClsFuncGenSett genSettingFunction in Source.GenSettings.Nodes)
                            {
                                if (genSettingFunction.GenSettDef.SdoIndexWithOffset == indexToCheck)
                                {
                                    sdoFunction = genSettingFunction;
                                }
                            }

                            foreach (ClsFuncSpecAlarm specialAlarmFunction in Source.SpecialAlarms.Nodes)
                            {
                                if (specialAlarmFunction.SADef.SdoIndexWithOffset == indexToCheck)
                                {
                                    sdoFunction = specialAlarmFunction;
                                }
                            }

                            // The first condition's value, if any, is added to identify the case
                            // that triggered the relation.
                            string description = string.Format("Function '{0}': Dataset{1} detected.", function.Text, (rel.Conditions.Count > 0 ? " with parameter " + rel.Conditions[0].ValueToString() : String.Empty));

                            // An index found in neither collection is reported, and the break
                            // leaves this dataset's remaining relations unchecked.
                            if (sdoFunction == null)
                            {
                                problems.Add(new Problem(description + "\n --> Error in Data_Core: Sdo index " + indexToCheck + " does not exist in the application. Contact CTE!", sdoDataset));
                                break;
                            }

                            // A required function without datasets is an error and also ends the
                            // relation loop for this dataset.
                            if (sdoFunction.Nodes.Count == 0)
                            {
                                problems.Add(new Problem(description + "\n --> No dataset defined for '" + sdoFunction.Text, sdoFunction));
                                break;
                            }

                            // When the target has datasets, only a reminder warning is given,
                            // because F/O coverage of the target is not checked here.
                            problems.Add(new Problem(description + "\n --> Make sure to define dataset for '" + sdoFunction.Text + "' respecting F/O logic!", sdoFunction, true));
                        }

                        Application.DoEvents();
                    }
                }
            }

            Application.DoEvents();

            // Adds the feature/value errors from CheckAllUsedFOs. Entries without a description
            // are skipped.
            foreach (FeatureInfo error in CheckAllUsedFOs())
            {
                if (!string.IsNullOrEmpty(error.Description))
                {
                    problems.Add(new Problem(error.Description, error.Dataset));
                }
            }

            // General settings and special alarms that declare features/options but hold no
            // dataset are errors.
            foreach (var irregularFunction in (Source.GenSettings + Source.SpecialAlarms).Cast<IFunctionOrBaseFunction>()
                                                     .Where(f => f.FeatAndOptions?.Count > 0)
                                                     .Where(f => f.GetAllDatasets().Length == 0))
            {
                problems.Add(new Problem("Function '" + irregularFunction.Text + "' has Features/Options defined but does not contain datasets.", irregularFunction));
            }

            
            // The same rule for PSS functions from the hardware. Every element is cast, so that
            // collection must hold only aClsFuncPSS items.
            foreach (aClsFuncPSS f in Source.Hardware.GetAllPSSFunctions().Cast<aClsFuncPSS>()
                          .Where(f => f.FeatAndOptions?.Count > 0)
                          .Where(f => f.GetAllDatasets().Length == 0))
            {
                problems.Add(new Problem("Function '" + f.Text + "' has Features/Options defined but does not contain datasets.", f));
            }

            // The same rule for functions of the expansions.
            foreach (var irregularFunction in Source.Hardware.Expansions.GetAllFunctions()
                                                     .Where(f => f.FeatAndOptions?.Count > 0)
                                                     .Where(f => f.GetAllDatasets().Length == 0))
            {
                problems.Add(new Problem("Function '" + irregularFunction.Text + "' has Features/Options defined but does not contain datasets.", irregularFunction));
            }

            // Only calculated inputs on the master are considered. The full set is also passed to
            // the helper so that ratio references can be resolved among them.
            var cais = Source.Hardware.Master.GetAllBaseFunctions().Where(f => f is aClsBFCAI);


            foreach (var caiUnit in cais.Cast<aClsBFCAI>())
            {
                // Only ratio calculations are checked, each helper message becoming one problem on
                // that unit.
                if (caiUnit.CalcType == eCalculation.Ratio)
                {
                    foreach (var m in Helpers.CalculatedInputHelper.GetRatioReferenceErrors(caiUnit, cais, caiUnit.Parent as aClsIo))
                    {
                        problems.Add(new Problem(m, caiUnit));
                    }
                }
            }
            return problems;

            #endregion
        }

        /// <summary>
        /// True when any dataset of the given functions has an MPLink field equal to mplNr. Every
        /// node is cast to ClsSdo, and the search stops at the first match.
        /// </summary>
        private bool MplExists(IEnumerable<aClsFunction> functions, UInt16 mplNr)
        {
            return functions.SelectMany(function => function.Nodes.Cast<ClsSdo>())
                                .SelectMany(dataset => dataset.GetFields().Values)
                                .OfType<FieldMPLink>()
                                .Any(fieldMPLink => fieldMPLink.UInt16Value == mplNr);
        }

        /// <summary>
        /// Convenience overload that stops on errors, passing continueOnError false.
        /// </summary>
        public virtual bool Solve(ClsSolution solution, ProgressBar progressBar)
        {
            return Solve(solution, progressBar, false);
        }

        /// <summary>
        /// Builds the download image of a solved family. Records are written one after another:
        /// module definitions, module settings, datasets, SDO versions and hardware module types
        /// through ODHelper, then analog input units, the GUID, extra tool info, test settings,
        /// multi-purpose data and CAN module info from this class. The write order sets the record
        /// order in the stream.
        /// </summary>
        public virtual MemoryStream GetODData()
        {
            // Solving must happen first, because several writers below read results such as
            // solution and SolvedModel.
            if (Source.State != eFamilyState.solved)
            {
                throw new Core5Exception("Family not solved!\nOnly solved families can be downloaded.");
            }

            // The stream is returned with its position at the end of the written data, so a reader
            // must rewind it first.
            MemoryStream stream = new MemoryStream();

            ODHelper odHelper = new ODHelper(Source);

            odHelper.DownloadAllModuleDefs(stream);
            odHelper.DownloadAllModuleSettings(stream);
            odHelper.DownloadAllBasefunctionsFunctionsDatasets(stream);
            odHelper.SDOVersions(stream);
            odHelper.HardwareModuleTypes(stream);
            // These writers read the protected solution field, so it must be set for any writer
            // that needs it. Several of them throw Core5Exception when required data is missing,
            // and the stream is then not returned.
            this.AnalogInputUnits(stream);
            this.Guid(stream); 
            this.ExtraInfoFromTools(stream);
            this.TestSettings(stream);
            this.MultiPurpose(stream);
            this.CanModuleInfo(stream);

            return stream;
        }

        /// <summary>
        /// Writes every module definition SDO of the source in list order.
        /// </summary>
        private void DownloadAllModuleDefs(MemoryStream stream)
        {
            foreach (ClsSdo moduleDef in this.Source.ModuleDefs)
            {
                moduleDef.ToStream(stream);
            }
        }

        /// <summary>
        /// Writes each module settings SDO, skipping null entries.
        /// </summary>
        private void DownloadAllModuleSettings(MemoryStream stream)
        {
            ClsSdo[] moduleDefs = this.Source.GetModuleSettings().ToArray();

            foreach (ClsSdo moduleDef in moduleDefs)
            {
                moduleDef?.ToStream(stream);
            }
        }

        /// <summary>
        /// Writes, for each function selected by the flags, only its first dataset. Functions
        /// without any dataset write nothing.
        /// </summary>
        private void DownloadAllBasefunctionsFunctionsDatasets(MemoryStream stream)
        {
            foreach (IFunctionOrBaseFunction function in this.Source.GetFunctions(true, true, true, true, true, true, true, true, false))
            {
                ClsSdo sdo = function.GetAllDatasets().FirstOrDefault();

                if (sdo != null)
                {
                    sdo.ToStream(stream);
                }
            }
        }

        /// <summary>
        /// Writes the analog input units when the application's hardware uses them, and throws if
        /// the solution has none. When the hardware does not use them but they are set, only a
        /// console message is written and nothing is streamed.
        /// </summary>
        private void AnalogInputUnits(MemoryStream stream)
        {
            if (this.Source.App.Hardware.AnalInputUnits)
            {
                if (this.solution.AnalUnits == null)
                {
                    throw new Core5Exception("Analog Input Units not set");
                }

                this.solution.AnalUnits.ToStream(stream);
            }
            else if (this.solution.AnalUnits != null)
            {
                Console.WriteLine("Analog input units are set, but don't have to be defined in this application. (Check boolean Family.App.Hardware.AnalInputUnits)");
            }
        }

        /// <summary>
        /// Writes the GUID record. The SDO built from the hardware GUID definition is filled with
        /// the 16 bytes of solution.DGuid. A failure in either step is rethrown as Core5Exception
        /// with the original message.
        /// </summary>
        private void Guid(MemoryStream stream)
        {
            ClsSdo sdo;
            try
            {
                // Dataset number 0 is used, with no parent or extra arguments.
                sdo = this.Source.App.Hardware.GetGUID().CreateNewSdo(0, this.Source, null, null, this.Source.AppSettings.Cores.Tc5.Texts(this.TextType));
            }
            catch (Exception e)
            {
                throw new Core5Exception("GUID SDO can't be created.\n" + e.Message);
            }

            byte[] lValue = this.solution.DGuid.ToByteArray();
            try
            {
                sdo.FromBytes(lValue);
            }
            catch (Exception e)
            {
                throw new Core5Exception("GUID SDO can't be filled out.\n" + e.Message);
            }

            sdo.ToStream(stream);
        }

        /// <summary>
        /// Writes the database edition and revision. If the definition cannot be found or created,
        /// the method returns without writing, so this record is optional. Once created, failing to
        /// fill it throws.
        /// </summary>
        private void ExtraInfoFromTools(MemoryStream stream)
        {
            ClsSdo sdo;
            try
            {
                // SDODef idx 242C
                sdo = this.Source.App.Dc5.SdoDefs["242C", 0].CreateNewSdo(0, this.Source, null, null, this.Source.AppSettings.Cores.Tc5.Texts(this.Source.TextType));
            }
            catch (Exception) { return; }

            try
            {
                // Fill the infos (Revision & Edition of Database)
                ((FieldU16)sdo["Database Version", true]).Value = (UInt16)this.solution.DatabaseEdition;
                ((FieldU16)sdo["Database Revision", true]).Value = (UInt16)this.solution.DatabaseRevision;
            }
            catch (Exception e)
            {
                throw new Core5Exception("ExtraInfoFromTools SDO can't be filled out.\n" + e.Message);
            }

            sdo.ToStream(stream);
        }

        /// <summary>
        /// Writes three SDO version records, numbered 0, 1 and 2, from the hardware's version
        /// definition. Nothing is written when there is no definition.
        /// </summary>
        private void SDOVersions(MemoryStream stream)
        {
            telvedor.Ixnera.ClsSdoDef sdoVersions = this.Source.App.Hardware.GetSdoVersions();

            if (sdoVersions == null)
            {
                return;
            }

            for (int version = 0; version < 3; version++)
            {
                (new ClsSdoVersions(sdoVersions, version, this.Source, null)).ToStream(stream);
            }
        }

        /// <summary>
        /// Writes the test settings record when the hardware requires it and throws when the
        /// solution returns none.
        /// </summary>
        private void TestSettings(MemoryStream stream)
        {
            if (this.Source.App.Hardware.TestSettings)
            {
                ClsSdo sdoTestSettings = this.solution.GetSdoTestSettings(this.Source, this.Source.AppSettings.Cores.Tc5.Texts(this.TextType));

                if (sdoTestSettings == null)
                {
                    throw new Core5Exception("Test Settings are not set!");
                }

                sdoTestSettings.ToStream(stream);
            }
        }

        /// <summary>
        /// Writes the multi-purpose record when the hardware has one. The text and image counts are
        /// always filled, and further fields are filled depending on the hardware's vMultiPurpose
        /// level.
        /// </summary>
        private void MultiPurpose(MemoryStream stream)
        {
            if (this.Source.App.Hardware.MultiPurpose)
            {
                telvedor.Ixnera.ClsSdoDef sdoDef = this.Source.App.Hardware.GetMultiPurpose();

                ClsSdo sdoMultiPurpose = sdoDef.CreateNewSdo(0, this.Source, null, null, this.Source.AppSettings.Cores.Tc5.Texts(this.TextType));

                // The counts of application texts and images serve as verifier values.
                sdoMultiPurpose["Texts Verifier", true].Value = this.Source.App.Texts.Count;
                sdoMultiPurpose["Images Verifier", true].Value = this.Source.App.Images.Count;

                // Level 1 and higher add brand data from the solved model.
                if (Source.App.Hardware.vMultiPurpose > 0)
                {
                    try
                    {
                        // Any exception in this block, such as no solved model, is swallowed, and
                        // the record is written with these two fields as created.
                        var brand = SolvedModel.Brand;
                        // Any value other than false gives 1, otherwise 0.
                        sdoMultiPurpose["Display Charts", true].Value = brand.DisplayCharts != false ? 1 : 0;
                        // A brand without mobile app support writes ushort.MaxValue instead of the
                        // compatibility version.
                        sdoMultiPurpose["Mobile App Compatibility", true].Value = brand.MobileApp ? Source.App.Hardware.vMobileAppCompat : ushort.MaxValue;
                    }
                    catch { }
                }

                // Level 2 and higher also set PressurePlus support. The field is optional (lookup
                // with false) and is overwritten only when it exists and already has a value.
                if (Source.App.Hardware.vMultiPurpose > 1)
                {
                    var field = sdoMultiPurpose["PressurePlus Support", false];
                    if (field != null && field.Value != null)
                    {
                        // The value comes from the listing version stored in the definition's
                        // parameter info.
                        field.Value = sdoDef.ParamInfos["PressurePlus Support"]?.Listing.Version;
                    }
                }

                sdoMultiPurpose.ToStream(stream);
            }
        }

        /// <summary>
        /// Writes the CAN module info record when the hardware needs it and throws when the
        /// expansions return none.
        /// </summary>
        private void CanModuleInfo(MemoryStream stream)
        {
            if (this.Source.App.Hardware.CANModInfo)
            {
                ClsSdo sdoModuleInfo = this.Source.Hardware.Expansions.GetSdoModuleInfo(this.Source, this.Source.AppSettings.Cores.Tc5.Texts(this.TextType));
                if (sdoModuleInfo != null)
                {
                    sdoModuleInfo.ToStream(stream);
                }
                else
                {
                    throw new Core5Exception("Module Info is not set!");
                }
            }
        }

        #endregion

        #region Nested type: aClsMk5Problem

        /// <summary>
        /// One check result: a message, the object it concerns (which may be null), and whether it
        /// is only a warning.
        /// </summary>
        public class Problem
        {
            public string Description;
            public object Sender;
            public bool IsWarning;

            /// <summary>
            /// Two-argument form creates an error, not a warning.
            /// </summary>
            public Problem(string description, object sender) : this(description, sender, false)
            {}

            public Problem(string description, object sender, bool isWarning)
            {
                Description = description;
                Sender = sender;
                IsWarning = isWarning;
            }

            /// <summary>
            /// Formats as "description by sender". A null sender or an empty description gives a
            /// generic text built from the type name instead.
            /// </summary>
            public override string ToString()
            {
                if (Sender == null || String.IsNullOrEmpty(Description))
                {
                    return "Unidentified problem with " + base.ToString();
                }

                return Description + " by " + Sender;
            }
        }

        #endregion

        #region Nested type: Problems

        /// <summary>
        /// List of check results with helpers that separate errors from warnings.
        /// </summary>
        public class Problems : List<Problem>
        {
            /// <summary>
            /// Counts only entries that are not warnings.
            /// </summary>
            public int ErrorCount => FindAll(problem => problem.IsWarning == false).Count;

            /// <summary>
            /// Joins the errors' ToString texts with a blank line between them; WarningsToString
            /// does the same for warnings.
            /// </summary>
            public string ErrorsToString()
            {
                return string.Join("\n\n", this.Where(problem => problem.IsWarning == false));
            }

            public string WarningsToString()
            {
                return string.Join("\n\n", this.Where(problem => problem.IsWarning));
            }
        }

        #endregion
    }
}
