/*
 * Holds one controller or family configuration and checks it before download. The sections
 * (hardware, general settings, special alarms, counters, internal data, service plans, week
 * timers) are built with a back-reference to this object, and the GetFunctions methods gather
 * their functions into flat lists in a fixed order. CommonSolve runs the consistency checks in
 * sequence, stopping at the first failure. Along the way it fills MPLCollection and CSICollection,
 * assigns index offsets, writes module settings and sets IsCritical on expansions. Those
 * collections are not cleared at the start of CommonSolve, so Unsolve must run between two solves,
 * or every number already registered is reported as a duplicate.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using System.Windows.Forms;

using telvedor.Helpers;
using telvedor.PF.Functions;

using System.Linq;
using System.Data;
using telvedor.sql;
using telvedor.Ixnera;

namespace telvedor
{
    /// <summary>
    /// Acts as a controller when ControllerType is Mk5 or Mk5s, and as a family for every other
    /// controller type.
    /// </summary>
    public class aClsMk5Source
    {
        /// <summary>
        /// Leaves every section, Name and ModuleDefs null, and State at the default value of
        /// eFamilyState.
        /// </summary>
        internal aClsMk5Source() { }


        public string Name { get; set; }

        /// <summary>
        /// Built in both constructors, and SetHardWare runs before the type properties are
        /// assigned, so those properties still hold their defaults while it runs.
        /// </summary>
        public ClsHardware Hardware;
        /// <summary>
        /// This and the next five sections are created only by the public constructor, each with a
        /// reference back to this object.
        /// </summary>
        public ClsGenSettings GenSettings;
        public ClsSpecAlarms SpecialAlarms;
        public ClsCounters Counters;
        public ClsFuncIDatas IDatas;
        public ClsServicePlans ServicePlans;
        public ClsWeekTimers WeekTimers;

        /// <summary>
        /// Neither constructor initialises this, so it stays null unless a caller assigns it.
        /// GetHardwareTypeList and Unsolve both dereference it.
        /// </summary>
        public List<ClsSdo> ModuleDefs;
        public Ixnera.ClsApp App;
        public ClsAppSettings AppSettings;

        /// <summary>
        /// Chooses how ThrowSolveException reports a failed check: as a SolveException, or as an
        /// error message box after which solving returns normally.
        /// </summary>
        public enum eSolveErrorHandling
        {
            ThrowErrors,
            ShowMessageBox
        }
        /// <summary>
        /// With the default ShowMessageBox, CommonSolve does not throw on a failed check; it shows
        /// the message and returns the offending object.
        /// </summary>
        public eSolveErrorHandling SolveErrorHandling = eSolveErrorHandling.ShowMessageBox;

        /// <summary>
        /// Filled during CommonSolve with every registered MPL number, grouped by the MPL text
        /// type, together with its active and required flags; cleared by Unsolve.
        /// </summary>
        public ClsXXXCollection MPLCollection = new ClsXXXCollection();
        /// <summary>
        /// Filled during CommonSolve with CSI numbers from special alarms (type Special_Alarm) and
        /// from PSS functions (Analog_PPS or Digital_PPS); cleared by Unsolve.
        /// </summary>
        public ClsXXXCollection CSICollection = new ClsXXXCollection();
        public HashSet<ushort> sdoIgnoreList = new HashSet<ushort>();

        private eFamilyState m_State;
        /// <summary>
        /// Forcefully sets the State on family. Might cause error if step on solve and solved is set wrong.
        /// Has to wait till the states updated event is trigger until state is really changed.
        /// </summary>
        public eFamilyState State
        {
            get { return m_State; }
            set
            {
                // A solved family rejects every assignment, including one of the same value,
                // because this test comes before the equality check.
                if (m_State == eFamilyState.solved)
                    throw new Core5Exception("Can't change state of a solved family. It's impossible to unsolve an object...");
                // While solving, the only value accepted is solved. So modified → solving → solved
                // passes, but solving → modified throws.
                if (m_State == eFamilyState.solving && value != eFamilyState.solved)
                    throw new Core5Exception("Can't change state of a solved family. It's impossible to unsolve an object...");

                // State_Changed is raised only when the value really changes, so assigning the
                // current state is silent.
                if (m_State != value)
                {
                    m_State = value;
                    if (State_Changed != null) State_Changed();
                }
            }
        }

        public bool IsController { get; private set; }
        public bool IsFamily { get { return !IsController; } }

        public eControllerType ControllerType { get; private set; }
        public eFamilyType FamilyType { get; private set; }

        public sql.eTextType TextType { get; private set; }

        /// <summary>
        /// The sections are built first and Name is set after them, so their constructors see Name
        /// as null. Hardware is built last, and its SetHardWare call runs before ControllerType,
        /// FamilyType and TextType are assigned.
        /// </summary>
        public aClsMk5Source(Ixnera.ClsApp _App, ClsAppSettings _AppSettings, string _sName, eControllerType _ControllerType, eFamilyType _FamilyType, sql.eTextType _TextType)
        {
            App = _App;
            AppSettings = _AppSettings;
            // Every newly built family starts as modified, so the State setter rules allow it to
            // move to solving.
            m_State = eFamilyState.modified;

            GenSettings = new ClsGenSettings(this);
            SpecialAlarms = new ClsSpecAlarms(this);
            Counters = new ClsCounters(this);
            IDatas = new ClsFuncIDatas(this);
            ServicePlans = new ClsServicePlans(this);
            WeekTimers = new ClsWeekTimers(this);

            Name = _sName;

            Hardware = new ClsHardware(this);
            Hardware.SetHardWare();

            ControllerType = _ControllerType;
            FamilyType = _FamilyType;
            TextType = _TextType;

            // Derived once, here, from the constructor argument; IsController has a private setter
            // and IsFamily is always its negation.
            IsController = (ControllerType == eControllerType.Mk5 || ControllerType == eControllerType.Mk5s);
        }

        /// <summary>
        /// Creates only the Hardware section and sets the type properties. Name, State and the
        /// other sections keep their defaults in this path.
        /// </summary>
        internal aClsMk5Source(Ixnera.ClsApp _App, ClsAppSettings _AppSettings, XmlNode Node, eControllerType _ControllerType, eFamilyType _FamilyType, sql.eTextType _TextType)
        {
            App = _App;
            AppSettings = _AppSettings;

            Hardware = new ClsHardware(this);
            Hardware.SetHardWare();

            ControllerType = _ControllerType;
            FamilyType = _FamilyType;
            TextType = _TextType;

            IsController = (ControllerType == eControllerType.Mk5 || ControllerType == eControllerType.Mk5s);
        }

        /// <summary>
        /// Returns Name, which is null for objects built by the XML or parameterless constructor.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        public event delStateChanged State_Changed;
        public delegate void delStateChanged();

        /// <summary>
        /// Groups link numbers into one dictionary per type string. Lookups are linear scans of
        /// m_StatusDicts, so the first matching dictionary wins.
        /// </summary>
        public class ClsXXXCollection
        {
            public List<ClsXXXStatusDict> m_StatusDicts = new List<ClsXXXStatusDict>();

            /// <summary>
            /// Returns the dictionary whose Type equals the given string exactly, or null if no
            /// number of that type has been added.
            /// </summary>
            public virtual ClsXXXStatusDict this[string _Type]
            {
                get
                {
                    return m_StatusDicts.Find(XDict => XDict.Type == _Type);
                }
            }
            /// <summary>
            /// Searches all types and returns the first dictionary that holds the number, or null.
            /// The caller learns the type from the returned dictionary.
            /// </summary>
            public ClsXXXStatusDict this[ushort _XXX]
            {
                get
                {
                    return m_StatusDicts.Find(XDict => XDict.ContainsKey(_XXX));
                }
            }

            /// <summary>
            /// Creates the type's dictionary on first use. Dictionary.Add throws ArgumentException
            /// when a number is added twice under one type. The same number under another type is
            /// accepted: after Add("X",5,…) and Add("Y",5,…), this[5] returns the "X" dictionary.
            /// For that reason CommonSolve calls Exists before every Add.
            /// </summary>
            public void Add(string _Type, ushort _XXX, bool _Active)
            {
                if (this[_Type] == null)
                {
                    m_StatusDicts.Add(new ClsXXXStatusDict(_Type));
                }
                this[_Type].Add(_XXX, new ClsXXXStatus() { IsActive = _Active });
            }

            public void Clear()
            {
                m_StatusDicts.Clear();
            }

            /// <summary>
            /// True when the number is present under any type, which lets a CSI from a special
            /// alarm collide with the same CSI from a PSS.
            /// </summary>
            public bool Exists(ushort _XXX)
            {
                foreach (ClsXXXStatusDict XDict in m_StatusDicts)
                {
                    if (XDict.ContainsKey(_XXX))
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// One type's numbers mapped to their status, with the type string kept alongside the
        /// dictionary.
        /// </summary>
        public class ClsXXXStatusDict : System.Collections.Generic.Dictionary<ushort, ClsXXXStatus>
        {
            public string Type;

            internal ClsXXXStatusDict(string _Type)
            {
                Type = _Type;
            }
        }

        /// <summary>
        /// IsActive is fixed when the number is added. IsRequired starts false and is set by
        /// CommonSolve when a non-PSS function links to the number.
        /// </summary>
        public class ClsXXXStatus
        {
            public bool IsActive;
            public bool IsRequired;
        }


        /// <summary>
        /// Order is PSS functions, expansion functions, general settings, special alarms, week
        /// timers, then the counters, internal data and service plan sections. Hardware base
        /// functions are not included (see GetAllFunc_BF_HFs). Each foreach casts every node, so a
        /// node that does not implement IFunctionOrBaseFunction throws InvalidCastException.
        /// </summary>
        public List<IFunctionOrBaseFunction> GetAllFunctions()
        {
            List<IFunctionOrBaseFunction> functions = new List<IFunctionOrBaseFunction>();

            functions.AddRange(Hardware.GetAllPSSFunctions());
            functions.AddRange(Hardware.Expansions.GetAllFunctions());

            foreach (IFunctionOrBaseFunction func in GenSettings.Nodes)
            {
                functions.Add(func);
            }
            foreach (IFunctionOrBaseFunction alaFunc in SpecialAlarms.Nodes)
            {
                functions.Add(alaFunc);
            }
            foreach (IFunctionOrBaseFunction timer in WeekTimers)
            {
                functions.Add(timer);
            }

            functions.Add(Counters);
            functions.Add(IDatas);
            functions.Add(ServicePlans);

            return functions;
        }

        /// <summary>
        /// Same list as GetAllFunctions, followed by all hardware base functions.
        /// </summary>
        public List<IFunctionOrBaseFunction> GetAllFunc_BF_HFs()
        {
            List<IFunctionOrBaseFunction> functions = new List<IFunctionOrBaseFunction>();

            functions.AddRange(GetAllFunctions().ToArray());
            functions.AddRange(Hardware.GetAllBaseFunctions().ToArray());

            return functions;
        }

        /// <summary>
        /// Each flag adds one group. The order here differs from GetAllFunctions: base functions
        /// come first and module (expansion) functions last. With every flag false the result is an
        /// empty list.
        /// </summary>
        public IEnumerable<IFunctionOrBaseFunction> GetFunctions(bool hardware, bool pss, bool generalSetttings, bool specialAlarms, bool weekTimers, bool counters, bool iData, bool servicePlan, bool moduleFunctions)
        {
            List<IFunctionOrBaseFunction> functions = new List<IFunctionOrBaseFunction>();

            if (hardware)
            {
                functions.AddRange(Hardware.GetAllBaseFunctions());
            }
            if (pss)
            {
                functions.AddRange(Hardware.GetAllPSSFunctions());
            }
            if (generalSetttings)
            {
                // OfType silently drops any node that does not implement the interface, unlike the
                // casting loop in GetAllFunctions.
                functions.AddRange(GenSettings.Nodes.OfType<IFunctionOrBaseFunction>().ToList());
            }
            if (specialAlarms)
            {
                functions.AddRange(SpecialAlarms.Nodes.OfType<IFunctionOrBaseFunction>().ToList());
            }
            if (weekTimers)
            {
                functions.AddRange(WeekTimers);
            }
            if (counters)
            {
                functions.Add(Counters);
            }
            if (iData)
            {
                functions.Add(IDatas);
            }
            if (servicePlan)
            {
                functions.Add(ServicePlans);
            }
            if (moduleFunctions)
            {
                functions.AddRange(Hardware.Expansions.GetAllFunctions());
            }

            return functions;
        }

        /// <summary>
        /// Deferred LINQ, so it is re-evaluated on every enumeration. An expansion counts when it
        /// is active and either non-empty or an STCValve module. Only its ClsFunctionModuleSettings
        /// functions are kept, and their datasets are flattened into one sequence.
        /// </summary>
        public IEnumerable<ClsSdo> GetModuleSettings()
        {
            return Hardware.Expansions.Where(exp => exp.IsActive && (!exp.IsEmpty || exp.ModuleType == Ixnera.eExpansions.STCValve))
                                      .SelectMany(e => e.Functions).Where(func => func is ClsFunctionModuleSettings)
                                      .SelectMany(func => func.GetAllDatasets());
        }

        /// <summary>
        /// For GeneralSettings, SpecialAlarms and WeekTimers the live section is returned directly,
        /// as a lazy view and not a copy. Other categories get a new list. The Hardware category
        /// lists base functions before PSS functions, and any unhandled category yields an empty
        /// list.
        /// </summary>
        public IEnumerable<IFunctionOrBaseFunction> GetFunctions(TabCategory category)
        {
            List<IFunctionOrBaseFunction> functions = new List<IFunctionOrBaseFunction>();
            switch (category)
            {
                case TabCategory.Hardware:
                    functions.AddRange(Hardware.GetAllBaseFunctions());
                    functions.AddRange(Hardware.GetAllPSSFunctions());
                    break;
                case TabCategory.GeneralSettings:
                    return GenSettings.Nodes.OfType<IFunctionOrBaseFunction>();
                case TabCategory.SpecialAlarms:
                    return SpecialAlarms.Nodes.OfType<IFunctionOrBaseFunction>();
                case TabCategory.Counters:
                    functions.Add(Counters);
                    break;
                case TabCategory.InternalData:
                    functions.Add(IDatas);
                    break;
                case TabCategory.ServicePlans:
                    functions.Add(ServicePlans);
                    break;
                case TabCategory.WeekTimers:
                    return WeekTimers;
                default:
                    break;
            }
            return functions;
        }

        /// <summary>
        /// Lists every MPLink parameter in general settings and special alarms whose UnitOrType
        /// matches one of TextTypes or Prev_SL_Comment, then lets the user choose one. Returns null
        /// when nothing matches (after a message box) or when the dialog is not closed with OK.
        /// </summary>
        public ClsLinkToParameter SelectMPLinkCompatibleParam(string _Title, params string[] TextTypes)
        {
            List<ClsLinkToParameter> listLinkToParameters = new List<ClsLinkToParameter>();

            List<string> linkTypes = new List<string>(TextTypes);
            // Prev_SL_Comment is always accepted in addition to the caller's types.
            linkTypes.Add(Ixnera.eMPLinkType.Prev_SL_Comment.ToString());

            // Only these two sections are searched; hardware and module functions never appear in
            // the selection list.
            TreeNode[] nodes = { GenSettings, SpecialAlarms };
            foreach (TreeNode node in nodes)
            {
                foreach (aClsFunction func in node.Nodes)
                {
                    ClsSdoDef def;
                    // Any node in these sections that is neither kind of function stops the search
                    // with a Core5Exception.
                    if (func is ClsFuncGenSett)
                        def = ((ClsFuncGenSett)func).GenSettDef.SdoDef;
                    else if (func is ClsFuncSpecAlarm)
                        def = ((ClsFuncSpecAlarm)func).SADef.SdoDef;
                    else
                        throw new Core5Exception("Invalid function type detected in GenSett or SA.\nFunc = " + func.Name + "\nType = " + func.GetType());

                    foreach (Ixnera.aClsVisInfo info in def.VisualInfo)
                    {
                        if (info is Ixnera.ClsVisInfoPar) // linking backwards is not supported (MPLink/CSILink cannot share the same index position)"
                        {
                            Ixnera.ClsVisInfoPar param = (Ixnera.ClsVisInfoPar)info;
                            if (param.ParamInfo.Type == Ixnera.eParamType.MPLink)
                            {
                                // Matching is an exact string comparison against the parameter's
                                // UnitOrType.
                                if (linkTypes.Contains(param.UnitOrType))
                                {
                                    listLinkToParameters.Add(new ClsLinkToParameter(func, param));
                                }
                            }
                        }
                    }
                }
            }
            if (listLinkToParameters.Count == 0)
            {
                MessageBox.Show("There are no functions supported for this I/O type!");
                return null;
            }

            FrmListUpParameters frm = new FrmListUpParameters(listLinkToParameters, _Title);
            // CurrentLink is read only after OK; cancelling or closing the dialog returns null.
            if (frm.ShowDialog() == DialogResult.OK)
                return frm.CurrentLink;

            return null;
        }

        /// <summary>
        /// reaads IP address of General Settings "IP" and returns the IpAdress if a Ip Field with the name "IP Address" was found 
        /// </summary>
        /// <returns>IP address like "10.0.147.1"</returns>
        public string GetDefinedIpAddress()
        {
            // Returns null unless the family is solved and the "IP Settings" general setting
            // exists with exactly one node.
            ClsFuncGenSett ipSettingsFunction = GenSettings.GetGenSett("IP Settings");
            if (ipSettingsFunction == null || ipSettingsFunction.Nodes.Count != 1 || this.State != eFamilyState.solved)
                return null;

            // With exactly one node present, the first dataset is read. The cast on the next step
            // throws InvalidCastException if the "IP Address" field has another field type.
            ClsSdo firstSdo = ipSettingsFunction.GetAllDatasets()[0];
            if (firstSdo == null)
                return null;

            FieldIP fieldIp = (FieldIP)firstSdo["IP Address", true];
            if (fieldIp == null)
                return null;

            return (string)fieldIp.Value;
        }

        /// <summary>
        /// The name is misleading in message-box mode: there it returns normally after showing the
        /// message. Every caller must therefore return right after calling it, as CommonSolve does.
        /// In ThrowErrors mode it throws SolveException, and the following return is never reached.
        /// </summary>
        internal void ThrowSolveException(string message)
        {
            if (SolveErrorHandling == eSolveErrorHandling.ShowMessageBox)
                MessageBox.Show(message, "Solve Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0x40000); // topmost
            else
                throw new SolveException(message);
        }
        /// <summary>
        /// Returns true when every check passes, false when an index range is exceeded, and
        /// otherwise the function, dataset or base function that failed. Checks run in the numbered
        /// order, and each failure calls ThrowSolveException and returns at once. Work done before
        /// the failure (registered numbers, assigned offsets) is kept. Application.DoEvents is
        /// called between stages to process pending window messages during the long loops.
        /// </summary>
        internal object CommonSolve()
        {


            //first do some higher level content/consistency checking.

            //1)a keyfunction has at least 1 instance
            foreach (ClsFuncGenSett Func in GenSettings.Nodes)
            {
                // A key general setting must have at least one dataset; non-key settings may have
                // none.
                if (Func.Nodes.Count == 0 && Func.GenSettDef.IsKey)
                {
                    ThrowSolveException("Keyfunction " + Func.Text + " has no dataset");
                    return Func;
                }
            }

            //Get ALL CSI's from SA's
            foreach (ClsFuncSpecAlarm Func in SpecialAlarms.Nodes)
            {

                // > 0 the SA needs its link
                if (Func.Nodes.Count == 0)
                {
                    // A special alarm without datasets fails only when it is a key function.
                    // Otherwise it is skipped, and its CSI is never registered, so links to it
                    // fail later as non-existing.
                    if (Func.SADef.IsKey)
                    {
                        ThrowSolveException("Keyfunction " + Func.Text + " has no dataset");
                        return Func;
                    }
                    continue;
                }

                // The first alarm with a given CSI registers it; a later one with the same number
                // fails. A missing CSI_Fixed throws Core5Exception directly, whatever
                // SolveErrorHandling is set to.
                if (CSICollection.Exists(Func.CSINumber))
                {
                    if (Func.CSI_Fixed == null)
                        throw new Core5Exception("No fixed_CSI defined in Special Alarm '" + Func.Text + "'\nThe data core (dc5) has to be updated in Ixnera!");

                    ThrowSolveException("CSI function '" + Func.CSI_Fixed.Value + "' exists more than once");
                    return Func;
                }
                // Registered as active when the alarm's Status is greater than zero.
                CSICollection.Add(Ixnera.eCSILinkType.Special_Alarm.ToString(), Func.CSINumber, (Func.Status > 0));
            }

            //2)that service list has at least 1 dataset
            if (App.Hardware.ServicePlan)
            {
                // A service plan dataset is demanded only when the application hardware definition
                // enables the service plan.
                if (ServicePlans.Count == 0)
                {
                    ThrowSolveException("Service plan has no dataset");
                    return ServicePlans;
                }
            }
            //3)that iData not 0 datasets
            if (App.IDatas.Count > 0)
            {
                // Internal data and counters are required only when the application definition
                // declares at least one; otherwise an empty section is accepted.
                if (IDatas.Count == 0)
                {
                    ThrowSolveException("Internal Data has no dataset");
                    return IDatas;
                }
            }
            //4)that counters  not 0 datasets

            // If Mk4, then no Counters are available -> TFS21645
            if (App.Counters.Count > 0)
            {
                if (Counters.Count == 0)
                {
                    ThrowSolveException("Counters has no dataset");
                    return Counters;
                }
            }

            //5)each weektimer has at least 1 dataset
            foreach (ClsFuncWeekTimer Func in WeekTimers)
            {
                // Every week timer needs at least one dataset, with no key-function exception.
                if (Func.Nodes.Count == 0)
                {
                    ThrowSolveException("Weektimer " + Func.Text + " has no dataset");
                    return Func;
                }
            }
            //6)each canmodule has at least 1 sdo


            foreach (ClsExpansion expansion in this.Hardware.Expansions.Where(exp => (Cte.CANModules.Contains(exp.ModuleType) || exp.ModuleType == Ixnera.eExpansions.FITBearing) && exp.IsActive))
            {
                // SingleOrDefault throws InvalidOperationException if an expansion holds more than
                // one module settings function. When there is none, moduleFunction?.Nodes.Count is
                // null, and null == 0 is false, so that expansion passes. An expansion without
                // base functions (no IO) also passes.
                aClsFunction moduleFunction = expansion.Functions.SingleOrDefault(f => f is ClsFunctionModuleSettings);
                if (moduleFunction?.Nodes.Count == 0 && expansion.GetAllBaseFunctions().Any())
                {
                    ThrowSolveException(moduleFunction.Text+ " at " + expansion.Name + " with IO has no dataset");
                    return moduleFunction;
                }
            }


            //7) Foreach FUNC.DATASET.FIELD where FIELD is a input reference, that the link is defined
            foreach (IFunctionOrBaseFunction stdFunc in GenSettings + (TreeNode)SpecialAlarms)
            {
                foreach (ClsSdo ds in stdFunc.GetAllDatasets())
                {
                    foreach (aClsRelation rel in ds.Relations)
                    {
                        if (rel is ClsRelSdoMustExist)
                        {
                            // A must-exist relation applies only when all of its conditions are
                            // fulfilled; a relation with no conditions always applies.
                            bool conditionsFulfilled = true;
                            foreach (ClsCondition cond in rel.Conditions)
                            {
                                if (!cond.ConditionFullFilled)
                                {
                                    conditionsFulfilled = false;
                                    break;
                                }
                            }

                            if (conditionsFulfilled)
                            {
                                // Formats the required index as uppercase hex without padding; for
                                // example 8255 becomes "203F". It is then compared as a string
                                // with the definitions' SdoIndexWithOffset, so both must use this
                                // format.
                                string indexString = Convert.ToString((((ClsRelSdoMustExist)rel)).SdoIndexWithOffset, 16).ToUpperInvariant();

                                aClsFunction func = null;
                                bool datasetExists = false;

                                #region Needed? Gen settings
                                // General settings are searched first. A function counts as
                                // present only with exactly one dataset; with zero or several it
                                // is remembered for the error text.
                                foreach (ClsFuncGenSett genSett in GenSettings.Nodes)
                                {
                                    if (genSett.GenSettDef.SdoIndexWithOffset == indexString)
                                    {
                                        if (genSett.Nodes.Count == 1)
                                            datasetExists = true;
                                        else
                                            func = genSett;
                                        break;
                                    }
                                }
                                #endregion

                                #region Needed? SpecialAlarms
                                // Special alarms are searched only if general settings gave
                                // neither a match nor a dataset.
                                if (func == null && !datasetExists)
                                {
                                    foreach (ClsFuncSpecAlarm specAlarm in SpecialAlarms.Nodes)
                                    {
                                        if (specAlarm.SADef.SdoIndexWithOffset == indexString)
                                        {
                                            if (specAlarm.Nodes.Count == 1)
                                                datasetExists = true;
                                            else
                                                func = specAlarm;
                                            break;
                                        }
                                    }
                                }
                                #endregion

                                if (!datasetExists)
                                {
                                    // When no function matches the index at all, func stays null
                                    // and the message falls back to the hex index.
                                    ThrowSolveException("No dataset defined for "
                                        + ((func == null) ? "index " + indexString : func.Text) + " "
                                        + "\nFamily : " + ds.Mk5Src.Name + " "
                                        + "\nFunction : " + stdFunc.Text + " "
                                        + "\nDataset :  " + ds.Text + " "
                                        + "\nSdo : " + ds.SdoDef.Disp);
                                    return ds;
                                }
                            }
                        }
                        // Runs once per relation of every dataset, so long lists keep processing
                        // window messages.
                        Application.DoEvents();
                    }
                }
            }

            // Module settings and CAN start indexes are written before the PSS offset counting
            // below, and after all dataset checks have passed.
            SetCanModuleFunctions();
            SetStartIndexesCANModule();

            //8) Count number of Analog PPS Indexoffsets
            int countAnalog = 0;
            int countDigital = 0;
            int countAnaStartCheck = 0;
            int countDigiSartCheck = 0;
            int countFitChannelProtection = 0;

            // All FIT channel reference numbers are gathered first. For references [3, 5, 3] the
            // first channel with 3 already counts two and fails.
            ushort[] fitChannelBFs = (from function in Hardware.GetAllBaseFunctions()
                                      where function is ClsBFFITChannel
                                      select function.ReferenceNumber).ToArray();
            foreach (aClsBaseFunction BaseFunc in Hardware.GetAllBaseFunctions())
            {
                ClsBFFITChannel fitChannel = BaseFunc as ClsBFFITChannel;
                if (fitChannel != null)
                {
                    if (fitChannelBFs.Count(f => f == fitChannel.ReferenceNumber) > 1)
                    {
                        ThrowSolveException("Basefunction '" + fitChannel.Name + "' exists more than once");
                        return BaseFunc;
                    }

                    // Reset before the PSS loop below, which sets it again only when a FIT channel
                    // protection dataset is found.
                    fitChannel.ProtectionIndex = 0; // Default setting.
                }
                else
                {
                    // FIT channels skip this branch, so they are never registered in
                    // MPLCollection. Every other base function registers its MPL under its text
                    // type, as active only when Status is 1.
                    if (MPLCollection.Exists(BaseFunc.MPLNumber))
                    {
                        ThrowSolveException("Basefunction '" + BaseFunc.MPL.Value + "' exists more than once");
                        return BaseFunc;
                    }
                    MPLCollection.Add(BaseFunc.MPL.TextType, BaseFunc.MPLNumber, (BaseFunc.Status == 1));
                }

                foreach (aClsFuncPSS PPS in BaseFunc.Nodes)
                {
                    // Every PSS is pointed at its owning base function's reference number, whether
                    // or not it is active.
                    PPS.InputReference.Value = BaseFunc.ReferenceNumber;
                    // An inactive base function (Status 0) may not carry an active PSS.
                    if (BaseFunc.Status == 0 && PPS.Status == 1)
                    {
                        ThrowSolveException("Inactive Basefunction '" + BaseFunc.Text + "' contains active PPS!");
                        return PPS;
                    }
                    ClsSdo Sdo = (ClsSdo)PPS.Nodes.Cast<ClsSdo>().SingleOrDefault(); // PPS get only 1 sdo no more or less and this Sdo is a PS
                    // Each dataset kind has its own running counter, so offsets are 0, 1, 2… in
                    // enumeration order per kind.
                    if (Sdo is ClsSdoDPS) Sdo.Indexoffset = countDigital++;
                    if (Sdo is ClsSdoDStartCheck) Sdo.Indexoffset = countDigiSartCheck++;
                    // Analog datasets flagged postAdd get no offset here; the second pass numbers
                    // them after all the regular ones.
                    if (Sdo is ClsSdoAPS && !((ClsSdoAPS_StartCheck)Sdo).postAdd) Sdo.Indexoffset = countAnalog++; // postAdd Ain pss only -> gets in a second loop the number @ the end of AIN Pss
                    if (Sdo is ClsSdoAStartCheck && !((ClsSdoAPS_StartCheck)Sdo).postAdd) Sdo.Indexoffset = countAnaStartCheck++; // postAdd Ain start only -> gets in a second loop the number @ the end of AIN start
                    // The protection's own offset is set, and its resulting IndexPlusOffset is
                    // copied to the owning FIT channel's ProtectionIndex.
                    if (Sdo is ClsSdoFitChannelProtection)
                    {
                        Sdo.Indexoffset = countFitChannelProtection++;
                        fitChannel.ProtectionIndex = Sdo.IndexPlusOffset;
                    }
                    // A CSI of 0 means none. The duplicate check spans all types, so it also
                    // catches collisions with special alarm CSIs. FIT channel protection datasets
                    // are checked but not registered here.
                    if (PPS.CSINumber != 0)
                    {
                        if (CSICollection.Exists(PPS.CSINumber))
                        {
                            ThrowSolveException("CSI function '" + PPS.CSINumber + "' exists more than once");
                            return PPS;
                        }
                        // Analog protection and analog start check register as Analog_PPS, digital
                        // ones as Digital_PPS; active when the PSS Status is 1.
                        if (Sdo is ClsSdoAPS || Sdo is ClsSdoAStartCheck) CSICollection.Add(Ixnera.eCSILinkType.Analog_PPS.ToString(), PPS.CSINumber, PPS.Status == 1);
                        if (Sdo is ClsSdoDPS || Sdo is ClsSdoDStartCheck) CSICollection.Add(Ixnera.eCSILinkType.Digital_PPS.ToString(), PPS.CSINumber, PPS.Status == 1);
                    }
                }
            }
            //8b)Now it is possible to count the Post-add Analog/Digital PPS
            foreach (aClsBaseFunction BaseFunc in Hardware.GetAllBaseFunctions())
            {
                foreach (aClsFuncPSS PPS in BaseFunc.Nodes)
                {
                    if (PPS.Nodes[0] is ClsSdoAPS_StartCheck)
                    {
                        ClsSdoAPS_StartCheck PS = (ClsSdoAPS_StartCheck)PPS.Nodes[0];
                        if (PS is ClsSdoAPS && PS.postAdd) PS.Indexoffset = countAnalog++;
                        if (PS is ClsSdoAStartCheck && PS.postAdd) PS.Indexoffset = countAnaStartCheck++;
                    }
                }
            }
            //Do we have more indexoffsets in total than we have space for?
            string msg = "";
            // All exceeded ranges are collected into one message. In that case the method returns
            // false instead of an object.
            if (countAnalog > 256) msg += "More than 255 Analog Protection/Service functions required!\n";
            if (countDigital > 80) msg += "More than 80 Digital Protection/Service functions required!\n";
            if (countAnaStartCheck > 32) msg += "More than 32 Analog Start Check functions required!\n";
            if (countDigiSartCheck > 32) msg += "More than 32 Digital Start Check functions required!\n";
            if (countFitChannelProtection > 16) msg += string.Format("More than {0} FIT Channel Protections functions required!\n", 16);
            if (msg != "")
            {
                ThrowSolveException(msg);
                return false;
            }

            //9) check and generate a list of collected rl mpl, csi... indexes... used in builderevents (genmk5)
            Application.DoEvents();


            // Link check. Only the first dataset of each function is inspected, functions without
            // datasets and inactive PSS are skipped, and base functions are not part of
            // GetAllFunctions.
            foreach (IFunctionOrBaseFunction Func in GetAllFunctions())
            {
                if (Func.GetAllDatasets().Length == 0) continue;

                if (Func is aClsFuncPSS && ((aClsFuncPSS)Func).Status == 0) continue; // skip inactive pps

                ClsSdo Ds = Func.GetAllDatasets()[0]; // check only the first dataset in common case (i.e. general settings)
                string sPointer = Func.Path + " > " + Ds.Text;

                foreach (aClsField Field in Ds.GetFields().Values)
                {
                    // 1) check and collect MPLinks
                    if (Field is FieldMPLink)
                    {
                        FieldMPLink RL = (FieldMPLink)Field;
                        // 0 means the field is not linked.
                        if (RL.UInt16Value == 0) continue;
                        // The number is looked up across all types; its type is checked
                        // afterwards.
                        ClsXXXStatusDict XSDict = MPLCollection[RL.UInt16Value];

                        if (XSDict == null)
                        {
                            ThrowSolveException("Link to not defined I/O: '" + RL.Value + "'!\nPlace: " + sPointer);
                            return Ds;
                        }
                        // The linked I/O type must equal LinkType or its "C"-prefixed form. For a
                        // LinkType "X", both "X" and "CX" are accepted.
                        if (XSDict.Type != RL.LinkType && XSDict.Type != "C" + RL.LinkType)
                        {
                            ThrowSolveException("Link to wrong type of I/O: '" + RL.Value + "' is of type '" + XSDict.Type + "' and this function requires a '" + RL.LinkType + "' input/output!\nPlace: " + sPointer);
                            return Ds;
                        }

                        if (!XSDict[RL.UInt16Value].IsActive)
                        {
                            ThrowSolveException("Link to deactivated I/O: '" + RL.Value + "'!\nPlace: " + sPointer);
                            return Ds;
                        }

                        // Only links from non-PSS functions mark the I/O as required. The
                        // expansion loop below reads that flag to set IsCritical.
                        if (!(Func is aClsFuncPSS))
                        {
                            XSDict[RL.UInt16Value].IsRequired = true;
                        }
                    }

                    if (Field is FieldCSILink)
                    {
                        FieldCSILink CSILField = (FieldCSILink)Field;
                        if (CSILField.UInt16Value != 0)
                        {
                            ClsXXXStatusDict XSDict = CSICollection[CSILField.UInt16Value];
                            if (XSDict == null)
                            {
                                ThrowSolveException("Linked CSI '" + CSILField.Value + "' does not exist !\nPlace: " + sPointer);
                                return Ds;
                            }
                            // The type must match only for these three link types; any other CSI
                            // link type accepts a CSI of any registered type.
                            if ((CSILField.LinkType == Ixnera.eCSILinkType.Analog_PPS) || (CSILField.LinkType == Ixnera.eCSILinkType.Digital_PPS) || (CSILField.LinkType == Ixnera.eCSILinkType.Special_Alarm))
                            {
                                if (CSILField.LinkType.ToString() != XSDict.Type)
                                {
                                    ThrowSolveException("Linked CSI '" + CSILField.Value + "' has a wrong type!\nType = '" + XSDict.Type + "' !\nExpected type = '" + CSILField.LinkType.ToString() + "'\nPlace: " + sPointer);
                                    return Ds;
                                }
                            }
                            if (!XSDict[CSILField.UInt16Value].IsActive)
                            {
                                ThrowSolveException("Linked CSI '" + CSILField.Value + "' is 'Not Active'!\nPlace: " + sPointer);
                                return Ds;
                            }
                            if (!(Func is aClsFuncPSS))
                            {
                                XSDict[CSILField.UInt16Value].IsRequired = true;
                            }
                        }
                    }
                }
            }

            // Calculated inputs check references 1 and 2, each as an input reference and as a
            // calculated input reference. A number with no entry in MPLCollection, 0 included,
            // passes here without error.
            foreach (aClsBaseFunction baseFunction in Hardware.GetAllBaseFunctions())
            {
                if (baseFunction is aClsBFCAI) //must all be checked in one go
                {
                    for (int i = 1; i <= 2; ++i)
                    {
                        FieldMPLink inputRef = (FieldMPLink)baseFunction.Dataset["Input Reference " + i, true];
                        if (inputRef != null)
                        {
                            ClsXXXStatusDict XSDict = MPLCollection[inputRef.UInt16Value];
                            if (XSDict != null)
                            {
                                if (XSDict.Type != inputRef.LinkType && XSDict.Type != "C" + inputRef.LinkType)
                                {
                                    ThrowSolveException("Link to wrong type of I/O in calculated input: " +
                                        "Input Reference " + i + " = '" + inputRef.Value + "' is of type '" + XSDict.Type + "' and the input reference requires a '" + inputRef.LinkType + "' input/output!\nPlace: " + baseFunction.Path);
                                    return baseFunction;
                                }

                                if (!XSDict[inputRef.UInt16Value].IsActive)
                                {
                                    ThrowSolveException("Link to deactivated I/O in calculated input: " +
                                        "Input Reference " + i + " = '" + inputRef.Value + "'!\nPlace: " + baseFunction.Path);
                                    return baseFunction;
                                }
                            }
                        }

                        FieldMPLink ratioRef = (FieldMPLink)baseFunction.Dataset["Calculated Input Reference " + i, false];
                        if (ratioRef != null)
                        {
                            ClsXXXStatusDict XSDict = MPLCollection[ratioRef.UInt16Value];
                            if (XSDict != null)
                            {
                                if (XSDict.Type != ratioRef.LinkType && XSDict.Type != "C" + ratioRef.LinkType)
                                {
                                    ThrowSolveException("Link to wrong type of I/O in calculated input: " +
                                        "Input Reference " + i + " = '" + ratioRef.Value + "' is of type '" + XSDict.Type + "' and the input reference requires a '" + ratioRef.LinkType + "' input/output!\nPlace: " + baseFunction.Path);
                                    return baseFunction;
                                }

                                if (!XSDict[ratioRef.UInt16Value].IsActive)
                                {
                                    ThrowSolveException("Link to deactivated I/O in calculated input: " +
                                        "Input Reference " + i + " = '" + ratioRef.Value + "'!\nPlace: " + baseFunction.Path);
                                    return baseFunction;
                                }
                            }
                        }
                    }
                }
            }
            Application.DoEvents();
            //check/collect counter links
            if (Counters.Count != 0)
            {
                TreeNode[] nodes = { GenSettings, SpecialAlarms };
                foreach (TreeNode node in nodes)
                {
                    foreach (IFunctionOrBaseFunction Func in node.Nodes)
                    {
                        if (Func.GetAllDatasets().Length == 0) continue;

                        foreach (aClsField Field in Func.GetAllDatasets()[0].GetFields().Values)
                        {
                            //check/collect counterlinks
                            if (Field is FieldCounterLink)
                            {
                                UInt16 CounterLink = ((FieldCounterLink)Field).UInt16Value;
                                if (CounterLink == 0) continue;
                                bool Found = false;
                                // A link must match the MPL of a counter in the first counters
                                // dataset, and that counter's Status must be non-zero.
                                foreach (ClsSdoCounter.CtrField CtrField in ((ClsSdoCounter)Counters[0]).Counters)
                                {
                                    if ((UInt16)CtrField.MPL.Value == CounterLink)
                                    {
                                        if ((byte)CtrField.Status.Value == 0)
                                        {
                                            ThrowSolveException("CounterLink points to a not-active counter!\nMPL = " + CounterLink + "\nFunction = " + Func.Text);
                                            return Func.GetAllDatasets()[0];
                                        }
                                        Found = true;
                                        break;
                                    }
                                }
                                if (!Found)
                                {
                                    ThrowSolveException("CounterLink points to a not-existing counter!\nMPL = " + CounterLink + "\nFunction = " + Func.Text);
                                    return Func.GetAllDatasets()[0];
                                }
                            }

                            //check/collect Idatalinks
                            if (Field is FieldIDataLink)
                            {
                                UInt16 IDataMPLink = ((FieldIDataLink)Field).UInt16Value;
                                if (IDataMPLink != 0)
                                {
                                    bool Found = false;
                                    // Same rule for internal data: the linked MPL must exist in
                                    // the first internal data dataset and be active.
                                    foreach (ClsSdoIData.IDataField IdataField in ((ClsSdoIData)IDatas[0]).IDatas)
                                    {
                                        if ((UInt16)IdataField.MPL.Value == IDataMPLink)
                                        {
                                            if ((byte)IdataField.Status.Value == 0)
                                            {
                                                ThrowSolveException("IDatalink points to a deactivated internal data!\nMPL = " + IDataMPLink + "\nFunction = " + Func.Text);
                                                return Func.GetAllDatasets()[0];
                                            }
                                            Found = true;
                                            break;
                                        }
                                    }
                                    if (!Found)
                                    {
                                        ThrowSolveException("IDatalink points to a not-existing counter!\nMPL = " + IDataMPLink + "\nFunction = " + Func.Text);
                                        return Func.GetAllDatasets()[0];
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // IsCritical is recomputed from false for every expansion, and empty expansions stay
            // false. An expansion becomes critical when one of its base function MPLs was marked
            // required by a link, or when an active PSS meets the notification or start-check rule
            // below.
            foreach (ClsExpansion Exp in Hardware.Expansions)
            {
                Exp.IsCritical = false;
                if (Exp.IsEmpty) continue;
                foreach (aClsBaseFunction BaseFunc in Exp.GetAllBaseFunctions())
                {
                    if (Exp.IsCritical) break;
                    FieldMPL MPL = BaseFunc.MPL;
                    if (MPL != null && MPL.TextType != null)
                    {
                        // The entry is looked up by its text type and then by number; these are
                        // the entries registered earlier in this method.
                        if (MPLCollection[MPL.TextType][Convert.ToUInt16(MPL.Int64Value)].IsRequired)
                        {
                            Exp.IsCritical = true;
                            break;
                        }
                    }
                    foreach (object Nde in BaseFunc.Nodes)
                    {
                        // Each child of a base function is treated as a PSS, and its first node as
                        // its dataset.
                        ClsSdo Sdo = (ClsSdo)((aClsFuncPSS)Nde).Nodes[0];
                        if (Sdo["Status", true].Int64Value != 0)
                        {
                            if (Sdo is ClsSdoAPS)
                            {
                                // Analog protections count only with bit value 4 set in
                                // Notification, digital ones only with bit value 2; any active
                                // start check counts unconditionally.
                                if ((Sdo["Notification", true].Int64Value & 4) != 0) Exp.IsCritical = true;
                            }
                            else if (Sdo is ClsSdoDPS)
                            {
                                if ((Sdo["Notification", true].Int64Value & 2) != 0) Exp.IsCritical = true;
                            }
                            else if (Sdo is ClsSdoAStartCheck || Sdo is ClsSdoDStartCheck)
                            {
                                Exp.IsCritical = true;
                            }
                        }
                    }
                    if (Exp.IsCritical) break;
                }
            }

            // some Ratio function specific stuff
            IEnumerable<aClsBaseFunction> calculableFos = Hardware.Master.GetAllBaseFunctions().Where(f => f is aClsBFCAI);
            foreach (aClsBFCAI calculableFo in calculableFos)
            {
                if (calculableFo.CalcType == eCalculation.Ratio)
                {
                    IEnumerable<string> ratioCalculationErrors = CalculatedInputHelper.GetRatioReferenceErrors(calculableFo, calculableFos, calculableFo.Parent as aClsIo);
                    // In message-box mode every ratio error gets its own box before the method
                    // returns. In ThrowErrors mode the first error throws.
                    if (ratioCalculationErrors.Count() > 0)
                    {
                        foreach (string ratioCalculationError in ratioCalculationErrors)
                        {
                            ThrowSolveException(ratioCalculationError);
                        }
                        return calculableFo;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Writes m_State directly, bypassing the setter, so it also works on a solved family.
        /// State_Changed is raised even if the state does not change. ModuleDefs must be non-null
        /// here.
        /// </summary>
        public void Unsolve()
        {
            m_State = eFamilyState.ready_for_dl;
            if (State_Changed != null) State_Changed();

            // Emptying both collections lets the next CommonSolve register the same numbers again
            // without reporting duplicates.
            MPLCollection.Clear();
            CSICollection.Clear();
            ModuleDefs.Clear();
        }


        /// <summary>
        /// Will set initial Functiondata from General settings and modules settings to the CAN module unit function.
        /// </summary>
        void SetCanModuleFunctions()
        {
            // Each listed module type keeps its own running count. Any other type is excluded by
            // the Where filter below.
            Dictionary<Ixnera.eExpansions, int> countModuleSettings = new Dictionary<Ixnera.eExpansions, int>
            {
                { Ixnera.eExpansions.CANIO, 0 },
                { Ixnera.eExpansions.CANDrain, 0 },
                { Ixnera.eExpansions.CANICS, 0 },
                { Ixnera.eExpansions.STCValve, 0 },
                { Ixnera.eExpansions.IO2Plus, 0 }
            };
            // m3, the ordre of linking is important here for specific case of IO2+ or STCValve
            // you must link the gen in corresponding order so Io index order define the module offset index
            foreach (ClsExpansion e in this.Hardware.Expansions.Where(exp => countModuleSettings.Keys.Contains(exp.ModuleType)))
            {
                // The count is taken and incremented before the active and null checks, so skipped
                // expansions still use up a position. For CANIO modules [active, inactive,
                // active], the offsets are 0 and 2.
                int currentModuleSettings = countModuleSettings[e.ModuleType]++;
                if (e == null || !e.IsActive) continue;
                ClsFunctionModuleSettings func = e.Functions.OfType<ClsFunctionModuleSettings>().SingleOrDefault();
                if (func == null) continue;
                ClsSdo sdo = func.GetAllDatasets().SingleOrDefault();
                if (sdo == null) continue;

                // The offset is set before UpdateSdo so that the refresh sees the new position.
                sdo.Indexoffset = currentModuleSettings;
                sdo.UpdateSdo();

                // Fields whose names contain "MPL" are sorted by name, and the i-th field is
                // paired with the expansion's i-th IO. SingleOrDefault below throws if an IO holds
                // more than one base function.
                List<aClsField> steerIfaceFields = sdo.GetFields().Values.Where(f => f.Name.Contains("MPL")).OrderBy(f => f.Name).ToList();
                if (steerIfaceFields.Any())
                {
                    for (int i = 0; i < e.IOs.Count; i++)
                    {
                        aClsBaseFunction io = e.IOs[i].GetAllBaseFunctions().SingleOrDefault();
                        aClsField steerIfaceField = steerIfaceFields[i];

                        // An active base function (Status 1) supplies its MPL number. An inactive
                        // one, or an IO without a base function (null == 1 is false), writes 0.
                        int ioFunction = (io?.Status) == 1 ? io.MPLNumber : 0;
                        steerIfaceField.Value = ioFunction;
                    }
                }
            }
        }

        /// <summary>
        /// it's needed to have the first AI index for EACH modules and first DI for each modules.
        /// </summary>
        public void SetStartIndexesCANModule()
        {
            // For each CAN device, the first AI and DI positions of the expansion are copied into
            // its module settings. A missing dataset or field, or a field of a type other than
            // FieldU16, is skipped.
            foreach (ClsExpansion e in Hardware.Expansions.Where(exp => exp.ModuleType == Ixnera.eExpansions.CANDevice))
            {
                ClsFunctionModuleSettings func = e.Functions.OfType<ClsFunctionModuleSettings>().SingleOrDefault();
                if (func == null) continue;
                ClsSdo sdo = func.GetAllDatasets().SingleOrDefault();
                if (sdo == null) continue;

                List<aClsField> allFields = sdo.GetFields().Values.ToList();
                FieldU16 fieldAiStart = allFields.FirstOrDefault(f => f.Name == "AI start Index") as FieldU16;
                if (fieldAiStart != null) fieldAiStart.Value = e.StartAI;
                FieldU16 fieldDiStart = allFields.FirstOrDefault(f => f.Name == "DI start Index") as FieldU16;
                if (fieldDiStart != null) fieldDiStart.Value = e.StartDI;
            }
        }
        /// <summary>
        /// Returns one byte per ModuleDefs entry, in list order. The (byte) unboxing requires the
        /// field value to be a boxed byte.
        /// </summary>
        public List<byte> GetHardwareTypeList()
        {
            List<byte> listReturn = new List<byte>();
            foreach (ClsSdo Module in ModuleDefs)
            {
                aClsField moduleType = Module["Module Type", true];
                // Any field type other than FieldU8sl stops the list with a Core5Exception.
                if (!(moduleType is FieldU8sl)) throw new Core5Exception("Module type field must be set as a byte in Ixnera!");

                listReturn.Add((byte)moduleType.Value);
            }
            return listReturn;
        }
        public bool SupportsSSR()
        {
            // TFS 40431 : SSR is not supported in ssr v0.1 
            try
            {
                // Parses "2001" as hex and looks up that definition for the application's module
                // definition version.
                ClsSdoDef def = App.Dc5.SdoDefs[Convert.ToUInt16("2001", 16), App.Hardware.vModuleDef];
                // Returns true when the "Module Type" listing contains item 10 or item 12.
                return def.ParamInfos["Module Type"].Listing.GetListingItem(10) != null
                    || def.ParamInfos["Module Type"].Listing.GetListingItem(12) != null;
            }
            catch (Exception ex)
            {
                // Any failure in the lookup is shown to the user, and the method then reports
                // false.
                MessageBox.Show(ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Nested container for the serialisable ClsMplOti pair type.
        /// </summary>
        public class ClsResMem
        {
            /// <summary>
            /// Pairs an MPL with an OTI value. Both have private setters, so they are fixed by the
            /// constructor.
            /// </summary>
            [Serializable()]
            public class ClsMplOti
            {
                public UInt16 MPL { get; private set; }
                public UInt16 OTI { get; private set; }

                public ClsMplOti(UInt16 _Mpl, UInt16 _Oti)
                {
                    MPL = _Mpl;
                    OTI = _Oti;
                }
            }

        }
    }
}
