/*
 * Models one IO channel as a tree node whose child nodes are its base functions, and keeps that
 * list. Both FromXml overloads pass each child element through the matching CreateNewBaseFunction
 * factory and then through AddBaseFunction, which keeps the children sorted by text and fixes
 * settings for temperature functions on some IO types. Removals are written to the CSV log, and
 * ToXml writes the children back out in their current order. The lock state comes from the
 * hardware's IoLocker, keyed by an absolute index built from this IO's module. That lock state
 * drives the icon and refuses additions. Mk5Src and Module must both be set before any
 * lock-related member is read.
 */
using telvedor.sql;
using System;
using System.Windows.Forms;
using System.Xml;

namespace telvedor
{
    /// <summary>
    /// Because Nodes doubles as the base-function list, every child must be an aClsBaseFunction.
    /// The typed foreach loops and the CopyTo into an aClsBaseFunction array below fail on any
    /// other node type.
    /// </summary>
    public abstract class aClsIo : TreeNode
    {
        #region BASEFUNCTION_NAMES
        //Pressure
        protected const String Pressure_mBar = "Pressure (mBar)";
        //Temperature
        protected const String Temperature = "Temperature";
        //Flow
        protected const String Flow = "Flow";
        protected const String Flow_0_1_lm = "Flow (0.1l/min)";     //0,1 Litres/min
        //High Flow
        protected const String HighFlow = "High Flow";
        /// <summary>
        /// Both m³/h flow strings are case labels in the two factories. Flow_0_1_m3h and "Flow
        /// (m³/h)" both build a ClsBFFlow_m3h.
        /// </summary>
        protected const string Flow_0_1_m3h = "Flow (0.1 m³/h)";
        protected const string Flow_0_0001_m3h = "Flow (0.0001 m³/h)";
        //No Unit
        protected const String NoUnit = "No Unit";
        //Percentage
        protected const String Percentage = "Percentage";
        protected const String Percentage_0_1 = "Percentage (0.1 %)";
        protected const String Percentage_0_01 = "Percentage (0.01 %)";
        //Calculated Input Flow 0.0001 m³/h
        protected const string CalculatedInputFlow_0_0001_m3h = "Calculated Input Flow 0.0001 m³/h";
        //Speed
        protected const String Speed = "Speed";
        #endregion

        /// <summary>
        /// RebuildIcon uses this as the image key when the IO is not locked, so it is expected to
        /// name an image in the tree's image list.
        /// </summary>
        public abstract string NodeName { get; }
        public abstract Boolean IsAnalog { get; }

        #region BLOCKING
        /// <summary>
        /// Asks the locker on every read and caches nothing, so a change made through IoLocker
        /// shows up at once. The icon, however, only changes when RebuildIcon runs.
        /// </summary>
        public bool IsBlocked { get { return Mk5Src.Hardware.IoLocker.IsLocked(AbsoluteIoIndex); } }
        /// <summary>
        /// Makes the IO's position unique across all modules by giving each module a block of 128
        /// slots. For example, the IO at index 2 of the module at index 1 gets 2 + 128 = 130. The
        /// numbers stay distinct only while a module holds at most 128 IOs. If Module is null, this
        /// throws NullReferenceException.
        /// </summary>
        private int AbsoluteIoIndex { get { return Module.IOs.IndexOf(this) + 128 * Mk5Src.Hardware.GetAllModules().IndexOf(Module); } }
        /// <summary>
        /// The same fixed text is used as the tooltip of a locked IO and inside the
        /// BLockedIOException message.
        /// </summary>
        public string LockReason { get { return "IO is locked for electrical limitations!"; } }
        /// <summary>
        /// AddBaseFunction throws this when the IO is locked, before it changes anything.
        /// </summary>
        public class BLockedIOException : Exception { public BLockedIOException(string Message) : base(Message) { } }
        #endregion
        #region PROPERTIES
        /// <summary>
        /// Counts every child node, which here means the base functions.
        /// </summary>
        public int BFCount { get { return Nodes.Count; } }
        public int IOIndexOffset;
        public aClsMk5Source Mk5Src;
        internal aClsModule Module;
        public int SequenceNumber = 0;
        #endregion
        #region CONSTRUCTORS
        /// <summary>
        /// Only the source is stored here. Module is assigned later, so IsBlocked, BlockIo and
        /// RebuildIcon cannot be used until it is set.
        /// </summary>
        public aClsIo(aClsMk5Source _Mk5Src) { Mk5Src = _Mk5Src; }
        #endregion
        #region METHODS
        /// <summary>
        /// Sets the icon and tooltip from the current lock state. Call it again after anything that
        /// changes the lock or the node type.
        /// </summary>
        public void RebuildIcon()
        {
            // The lock takes precedence over the type-specific icons.
            if (IsBlocked)
            {
                ImageKey = SelectedImageKey = "Locked";
                ToolTipText = LockReason;
            }
            else
            {
                // A transmitter output on an IO5 expansion gets a fixed image list position
                // instead of the key from NodeName.
                if (Module is ClsExpansion && ((ClsExpansion)Module).ModuleType == telvedor.Ixnera.eExpansions.IO5 && this is ClsIoTransmitterOut)
                {
                    ImageIndex = SelectedImageIndex = 28;
                }
                else
                {
                    ImageKey = SelectedImageKey = NodeName;
                }
                // Clears any earlier lock reason, so an unblocked IO shows no stale tooltip.
                ToolTipText = "";
            }
        }
        /// <summary>
        /// The locker is updated first because RebuildIcon reads IsBlocked back from it. Reversing
        /// the order would draw the old state.
        /// </summary>
        public void BlockIo(Boolean Blocked) { Mk5Src.Hardware.IoLocker.Block(AbsoluteIoIndex, Blocked); RebuildIcon(); }
        /// <summary>
        /// Builds an array of the existing children plus the new one, sorts it by Text, and then
        /// refills Nodes. The list is therefore always in String.Compare order, whatever order
        /// functions are added in. Equal texts are never swapped, so duplicate names are all kept
        /// in the order they were inserted.
        /// </summary>
        public void AddBaseFunction(aClsBaseFunction _BF)
        {
            // The check comes before any change, so a locked IO keeps its children untouched.
            if (IsBlocked) { throw new BLockedIOException("You can not add a basefunction, because '" + Text + "' is locked!" + "\n" + "Reason: " + LockReason); }
            aClsBaseFunction[] BFs = new aClsBaseFunction[this.Nodes.Count + 1];
            this.Nodes.CopyTo(BFs, 0);
            BFs[this.Nodes.Count] = _BF;
            // Walks adjacent pairs and restarts from the start after each swap, so the loop only
            // ends after a pass with no swaps. For example, existing [Flow, Speed] plus the new
            // Level gives [Flow, Speed, Level]. Speed > Level swaps them to [Flow, Level, Speed],
            // and the restarted pass finds nothing left to swap.
            for (Int32 i = 0; i < BFs.Length - 1; i++)
            {
                if (String.Compare(BFs[i].Text, BFs[i + 1].Text) > 0)
                {
                    aClsBaseFunction tmp = BFs[i]; BFs[i] = BFs[i + 1]; BFs[i + 1] = tmp;
                    // Set to -1 so that the loop's i++ brings it back to 0 for the restart.
                    i = -1;
                }
            }
            // Rebuilding the whole collection makes the tree display the sorted order. This is
            // also the point where the new function becomes a child.
            this.Nodes.Clear(); foreach (aClsBaseFunction BF in BFs) { this.Nodes.Add(BF); }

            //If temperature is added to a IO, then it's automatically in degree Celsius. Lock the scaling!
            if (_BF is ClsBFTemperature && !(this is ClsIoCANIn))
            {
                // Pt1000 and internal Pt inputs lock both the scaling and the range. The range is
                // fixed at -500 to 3180.
                if (this is ClsIoPt1000In || this is ClsIoPtInternalIn)
                {
                    _BF.Dataset["Temperature Scaling", true].SpecialLocked = true;
                    _BF.Dataset["Temperature Scaling", true].Value = 0;
                    _BF.Dataset["Minimum Range", true].SpecialLocked = true;
                    _BF.Dataset["Maximum Range", true].SpecialLocked = true;
                    _BF.Dataset["Minimum Range", true].Value = -500;
                    _BF.Dataset["Maximum Range", true].Value = 3180;
                }
                else if (this is ClsIoPt100_1000In)
                {
                    _BF.Dataset["Minimum Range", true].SpecialLocked = true;
                    _BF.Dataset["Maximum Range", true].SpecialLocked = true;
                    _BF.Dataset["Minimum Range", true].Value = -500;
                    _BF.Dataset["Maximum Range", true].Value = 3180;
                }
                else if (this is ClsIoTransmitterIn || this is ClsIoPressPlusIn)
                {
                    // These inputs lock only the scaling and leave the range editable.
                    _BF.Dataset["Temperature Scaling", true].SpecialLocked = true;
                    _BF.Dataset["Temperature Scaling", true].Value = 0;
                }
                else
                { throw new NotImplementedException("Invalid temperature basefunction applied on " + this.Text + "." + "\n" + _BF.GetType()); }
            }

            // This applies to every base function added to a transmitter input, not only
            // temperature ones. The Contains checks keep the indexer from being used with names
            // the dataset lacks.
            if (this is ClsIoTransmitterIn)
            {
                if (_BF.Dataset.Contains("4-20mA Minimum Sensor Error")) { _BF.Dataset["4-20mA Minimum Sensor Error", true].Visible = true; }
                if (_BF.Dataset.Contains("4-20mA Maximum Sensor Error")) { _BF.Dataset["4-20mA Maximum Sensor Error", true].Visible = true; }
            }
        }
        /// <summary>
        /// Every function is logged as a manual removal before the single Clear.
        /// </summary>
        public void RemoveAllBaseFunctions()
        {
            // FullPath is read only when the node is in a TreeView, because WinForms throws
            // InvalidOperationException for FullPath on a detached node.
            foreach (aClsBaseFunction removed in this.Nodes)
            {
                // log each removed base‐function
                PFM_5.Helpers.CsvLogger.Log(
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    Environment.UserName,
                    removed.TreeView != null
        ? removed.FullPath
        : String.Empty,
                    removed.Dataset.IndexPlusOffset.ToString(),
                    removed.ToString(),
                    String.Empty,
                    "Removed",
                    "Manual",
                    Mk5Src.AppSettings.PFM_Modus
                );
            }
            // Clearing after the loop avoids changing Nodes while it is being enumerated.
            this.Nodes.Clear();
        }
        /// <summary>
        /// Logs and then removes. There is no lock check here, unlike AddBaseFunction.
        /// </summary>
        public void RemoveBaseFunction(aClsBaseFunction _Func) {

            // The entry holds the timestamp, the user, the tree path, the dataset index plus
            // offset, the function text, an empty field, the action, the origin and the PFM mode.
            // The path is left empty for a detached node.
            PFM_5.Helpers.CsvLogger.Log(
              DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
              Environment.UserName,
              _Func.TreeView != null
        ? _Func.FullPath
        : String.Empty,
              _Func.Dataset.IndexPlusOffset.ToString(),
              _Func.ToString(),
              String.Empty,
              "Removed",
              "Manual",
              Mk5Src.AppSettings.PFM_Modus
            );
            // Runs after logging so that FullPath could still be resolved while the node was
            // attached.
            this.Nodes.Remove(_Func);
        }
        /// <summary>
        /// Returns false and changes nothing when the old function is not a child. Otherwise the
        /// new function takes its sorted position, not the old one's. If the IO is locked, the old
        /// function has already been removed and logged when AddBaseFunction throws.
        /// </summary>
        public Boolean ReplaceBaseFunction(aClsBaseFunction _Func_Old, aClsBaseFunction _Func_New) { if (this.Nodes.Contains(_Func_Old)) { RemoveBaseFunction(_Func_Old); AddBaseFunction(_Func_New); return true; } return false; }
        /// <summary>
        /// Returns the first child whose Text matches exactly, or null when none matches.
        /// </summary>
        public aClsBaseFunction GetBaseFunction(String _Name) { foreach (aClsBaseFunction Fnc in Nodes) { if (Fnc.Text == _Name) { return Fnc; } } return null; }
        /// <summary>
        /// Finds the first child with the given dataset number, skipping the one whose Dataset is
        /// _Ignore. This lets a caller look for a different function that uses the same number.
        /// </summary>
        public aClsBaseFunction GetBaseFunction(Int32 _DatasetNr, ClsSdo _Ignore) { foreach (aClsBaseFunction Fnc in Nodes) { if (Fnc.Dataset.DataSetNr == _DatasetNr && _Ignore != Fnc.Dataset) { return Fnc; } } return null; }
        /// <summary>
        /// The iterator is deferred, so Nodes is read when the result is enumerated, not when this
        /// method is called.
        /// </summary>
        public System.Collections.Generic.IEnumerable<aClsBaseFunction> GetAllBaseFunctions() { foreach (aClsBaseFunction Fnc in Nodes) { yield return Fnc; } }
        /// <summary>
        /// Maps the exact, case-sensitive Type attribute of the XML element to a base-function
        /// class. Each new function is given this IO's Text. GetNamedItem returns null when the
        /// attribute is missing, and reading Value from it then throws NullReferenceException.
        /// </summary>
        public virtual aClsBaseFunction CreateNewBaseFunction(XmlNode Child, ClsTexts<ClsText> Texts)
        {
            switch (Child.Attributes.GetNamedItem("Type").Value)
            {
                case Pressure_mBar: return new ClsBFPress_mBar(Child, Mk5Src, Text, Texts);
                case "Pressure (cBar)": return new ClsBFPress_cBar(Child, Mk5Src, Text, Texts);
                case "Pressure (dBar)": return new ClsBFPress_dBar(Child, Mk5Src, Text, Texts);
                case "Pressure (Pa)": return new ClsBFPress_Pascal(Child, Mk5Src, Text, Texts);
                case "Level": return new ClsBFLevel(Child, Mk5Src, Text, Texts);
                case "Conductivity": return new ClsBFConductivity(Child, Mk5Src, Text, Texts);
                case "Percentage OSCI": return new ClsBFPercentageOSCI(Child, Mk5Src, Text, Texts);
                case Percentage_0_1: return new ClsBFPercentage_0_1(Child, Mk5Src, Text, Texts);
                case Percentage_0_01: return new ClsBFPercentage_0_01(Child, Mk5Src, Text, Texts);
                case "Calculated Input Pressure (mBar)": return new ClsBFCalcInPress_mBar(Child, Mk5Src, Text, Texts);
                case "Calculated Input Pressure (cBar)": return new ClsBFCalcInPress_cBar(Child, Mk5Src, Text, Texts);
                case "Calculated Input Pressure (dBar)": return new ClsBFCalcInPress_dBar(Child, Mk5Src, Text, Texts);
                case "Calculated Input Pressure (Pascal)": return new ClsBFCalcInPress_Pascal(Child, Mk5Src, Text, Texts);
                case "Calculated Input Temperature": return new ClsBFCalcInTemp(Child, Mk5Src, Text, Texts);
                case "Calculated Input Vibration": return new ClsBFCalcInVibration(Child, Mk5Src, Text, Texts);
                case "Calculated Input High Vibration": return new ClsBFCalcInHighVibration(Child, Mk5Src, Text, Texts);
                case "Calculated Input Level": return new ClsBFCalcInLevel(Child, Mk5Src, Text, Texts);
                case "Calculated Input Conductivity": return new ClsBFCalcInConductivity(Child, Mk5Src, Text, Texts);
                case "Calculated Input Flow": return new ClsBFCalcInFlow(Child, Mk5Src, Text, Texts);
                case "Calculated Input High Flow": return new ClsBFCalcInHighFlow(Child, Mk5Src, Text, Texts);
                case "Calculated Input Flow m³/h": return new ClsBFCalcInFlow_m3h(Child, Mk5Src, Text, Texts);
                case CalculatedInputFlow_0_0001_m3h: return new ClsBFCalcInFlow_0_0001m3h(Child, Mk5Src, Text, Texts);
                case "Calculated Input Current": return new ClsBFCalcInCurrent(Child, Mk5Src, Text, Texts);
                case "Calculated Input Current (A)": return new ClsBFCalcInCurrent_A(Child, Mk5Src, Text, Texts);
                case "Calculated Input Speed": return new ClsBFCalcInSpeed(Child, Mk5Src, Text, Texts);
                case "Calculated Input High Speed": return new ClsBFCalcInHighSpeed(Child, Mk5Src, Text, Texts);
                case "Calculated Input Velocity": return new ClsBFCalcInVelocity(Child, Mk5Src, Text, Texts);
                case "Calculated Input Percentage": return new ClsBFCalcInPercentage(Child, Mk5Src, Text, Texts);
                case "Calculated Input Percentage (0.01 %)": return new ClsBFCalcInPercentage_0_01(Child, Mk5Src, Text, Texts);
                case "Calculated Input Percentage OSCI": return new ClsBFCalcInPercentageOSCI(Child, Mk5Src, Text, Texts);
                case "Calculated Input Power": return new ClsBFCalcInPower(Child, Mk5Src, Text, Texts);
                case "Calculated Input Concentration ppm": return new ClsBFCalcInConcentration_ppm(Child, Mk5Src, Text, Texts);
                case "Calculated Input Concentration 0.01 ppm": return new ClsBFCalcInConcentration_001ppm(Child, Mk5Src, Text, Texts);
                case "Calculated Input No Unit": return new ClsBFCalcInNoUnit(Child, Mk5Src, Text, Texts);

                case "Vibration": return new ClsBFVibration(Child, Mk5Src, Text, Texts);
                case Flow: return new ClsBFFlow(Child, Mk5Src, Text, Texts);
                case Flow_0_1_lm: return new ClsBFFlow_0_1lmin(Child, Mk5Src, Text, Texts);
                case "Current": return new ClsBFCurrent(Child, Mk5Src, Text, Texts);
                case "Current (A)": return new ClsBFCurrent_A(Child, Mk5Src, Text, Texts);
                case Speed: return new ClsBFSpeed(Child, Mk5Src, Text, Texts);
                case "High speed": return new ClsBFHighSpeed(Child, Mk5Src, Text, Texts);
                case "Velocity": return new ClsBFVelocity(Child, Mk5Src, Text, Texts);
                case Percentage: return new ClsBFPercentage(Child, Mk5Src, Text, Texts);
                case "Concentration ppm": return new ClsBFConcentration_ppm(Child, Mk5Src, Text, Texts);
                case "Concentration 0.01 ppm": return new ClsBFConcentration_001ppm(Child, Mk5Src, Text, Texts);

                case HighFlow: return new ClsBFHighFlow(Child, Mk5Src, Text, Texts);
                case "Flow (m³/h)": return new ClsBFFlow_m3h(Child, Mk5Src, Text, Texts);
                case Flow_0_1_m3h: return new ClsBFFlow_m3h(Child, Mk5Src, Text, Texts);
                case Flow_0_0001_m3h: return new ClsBFFlow_0_0001m3h(Child, Mk5Src, Text, Texts);
                case "High Vibration": return new ClsBFHighVibration(Child, Mk5Src, Text, Texts);
                case NoUnit: return new ClsBFNoUnit(Child, Mk5Src, Text, Texts);
                case Temperature: return new ClsBFTemperature(Child, Mk5Src, Text, Texts);

                case "Digital Input": return new ClsBFDigIn(Child, Mk5Src, Text, Texts);
                case "Digital Output": return new ClsBFDigOut(Child, Mk5Src, Text, Texts);

                // A modal warning is shown for each such element during the load, and a percentage
                // output is built in its place.
                case "Transmitter Output": MessageBox.Show("Transmitter output is converted to a percentage out, because transmitter outputs aren't supported any more! Manual check needed!", "Depreciated: Transmitter Out", MessageBoxButtons.OK, MessageBoxIcon.Warning); return new ClsBFPercentageOut(Child, Mk5Src, Text, Texts);
                case "Percentage Out": return new ClsBFPercentageOut(Child, Mk5Src, Text, Texts);
                case "Current Out": return new ClsBFCurrentOut(Child, Mk5Src, Text, Texts);
                // This and plain "Current Out" build the same class.
                case "Current Out (µA)": return new ClsBFCurrentOut(Child, Mk5Src, Text, Texts);
                case "Current Out (mA)": return new ClsBFCurrentOut_mA(Child, Mk5Src, Text, Texts);
                case "Current Out (A)": return new ClsBFCurrentOut_A(Child, Mk5Src, Text, Texts);
                case "Pressure Out": return new ClsBFPres_mBarOut(Child, Mk5Src, Text, Texts);
                case "Speed Out": return new ClsBFSpeedOut(Child, Mk5Src, Text, Texts);
                case "Voltage Out": return new ClsBFVoltageOut(Child, Mk5Src, Text, Texts);
                case "Percentage Out Voltage": return new ClsBFPercentageOutVoltage(Child, Mk5Src, Text, Texts);
                case "SPM": return new ClsBFSpm(Child, Mk5Src, Text, Texts);
                case "FIT Channel": return new ClsBFFITChannel(Child, Mk5Src, Text, Texts);
                case "Power": return new ClsBFPower(Child, Mk5Src, Text, Texts);
                case "Stepper Motor": return new ClsBFStepperMotor(Child, Mk5Src, Text, Texts);
                case "Stepper Motor Percentage": return new ClsBFStepperMotorPercentage(Child, Mk5Src, Text, Texts);

                // Any Type without a case fails here instead of being skipped, so the whole load
                // stops.
                default: throw new Core5Exception(String.Format("Unknown base input \"{0}\" can't be added.", Child.Attributes.GetNamedItem("Type").Value));
            }
        }
        /// <summary>
        /// Uses the same Type table as the overload above but passes ResMem and FreeCSIs instead of
        /// the texts. A new type must be added to both switches to load by both paths.
        /// </summary>
        public virtual aClsBaseFunction CreateNewBaseFunction(XmlNode Child, PF.Mk5_Source.aClsResMem ResMem, System.Collections.Generic.List<telvedor.sql.ClsFreeCSI> FreeCSIs)
        {
            switch (Child.Attributes.GetNamedItem("Type").Value)
            {
                case Pressure_mBar: return new ClsBFPress_mBar(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Pressure (cBar)": return new ClsBFPress_cBar(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Pressure (dBar)": return new ClsBFPress_dBar(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Pressure (Pa)": return new ClsBFPress_Pascal(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Level": return new ClsBFLevel(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Conductivity": return new ClsBFConductivity(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Percentage OSCI": return new ClsBFPercentageOSCI(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case Percentage_0_1: return new ClsBFPercentage_0_1(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case Percentage_0_01: return new ClsBFPercentage_0_01(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Calculated Input Pressure (mBar)": return new ClsBFCalcInPress_mBar(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Calculated Input Pressure (cBar)": return new ClsBFCalcInPress_cBar(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Calculated Input Pressure (dBar)": return new ClsBFCalcInPress_dBar(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Calculated Input Pressure (Pascal)": return new ClsBFCalcInPress_Pascal(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Calculated Input Temperature": return new ClsBFCalcInTemp(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Calculated Input Vibration": return new ClsBFCalcInVibration(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Calculated Input High Vibration": return new ClsBFCalcInHighVibration(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Calculated Input Level": return new ClsBFCalcInLevel(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Calculated Input Conductivity": return new ClsBFCalcInConductivity(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Calculated Input Flow": return new ClsBFCalcInFlow(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Calculated Input High Flow": return new ClsBFCalcInHighFlow(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Calculated Input Flow m³/h": return new ClsBFCalcInFlow_m3h(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case CalculatedInputFlow_0_0001_m3h: return new ClsBFCalcInFlow_0_0001m3h(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Calculated Input Current": return new ClsBFCalcInCurrent(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Calculated Input Current (A)": return new ClsBFCalcInCurrent_A(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Calculated Input Speed": return new ClsBFCalcInSpeed(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Calculated Input High Speed": return new ClsBFCalcInHighSpeed(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Calculated Input Velocity": return new ClsBFCalcInVelocity(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Calculated Input Percentage": return new ClsBFCalcInPercentage(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Calculated Input Percentage (0.01 %)": return new ClsBFCalcInPercentage_0_01(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Calculated Input Percentage OSCI": return new ClsBFCalcInPercentageOSCI(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Calculated Input Power": return new ClsBFCalcInPower(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Calculated Input Concentration ppm": return new ClsBFCalcInConcentration_ppm(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Calculated Input Concentration 0.01 ppm": return new ClsBFCalcInConcentration_001ppm(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Calculated Input No Unit": return new ClsBFCalcInNoUnit(Child, Mk5Src, Text, ResMem, FreeCSIs);

                case "Vibration": return new ClsBFVibration(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case Flow: return new ClsBFFlow(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case Flow_0_1_lm: return new ClsBFFlow_0_1lmin(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Current": return new ClsBFCurrent(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Current (A)": return new ClsBFCurrent_A(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case Speed: return new ClsBFSpeed(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "High speed": return new ClsBFHighSpeed(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Velocity": return new ClsBFVelocity(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case Percentage: return new ClsBFPercentage(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Concentration ppm": return new ClsBFConcentration_ppm(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Concentration 0.01 ppm": return new ClsBFConcentration_001ppm(Child, Mk5Src, Text, ResMem, FreeCSIs);

                case HighFlow: return new ClsBFHighFlow(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Flow (m³/h)": return new ClsBFFlow_m3h(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case Flow_0_1_m3h: return new ClsBFFlow_m3h(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case Flow_0_0001_m3h: return new ClsBFFlow_0_0001m3h(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "High Vibration": return new ClsBFHighVibration(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case NoUnit: return new ClsBFNoUnit(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case Temperature: return new ClsBFTemperature(Child, Mk5Src, Text, ResMem, FreeCSIs);

                case "Digital Input": return new ClsBFDigIn(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Digital Output": return new ClsBFDigOut(Child, Mk5Src, Text, ResMem, FreeCSIs);

                // Same conversion as in the text-based factory, including the modal warning.
                case "Transmitter Output": MessageBox.Show("Transmitter output is converted to a percentage out, because transmitter outputs aren't supported any more! Manual check needed!", "Depreciated: Transmitter Out", MessageBoxButtons.OK, MessageBoxIcon.Warning); return new ClsBFPercentageOut(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Percentage Out": return new ClsBFPercentageOut(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Current Out": return new ClsBFCurrentOut(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Current Out (µA)": return new ClsBFCurrentOut(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Current Out (mA)": return new ClsBFCurrentOut_mA(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Current Out (A)": return new ClsBFCurrentOut_A(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Pressure Out": return new ClsBFPres_mBarOut(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Speed Out": return new ClsBFSpeedOut(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Voltage Out": return new ClsBFVoltageOut(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Percentage Out Voltage": return new ClsBFPercentageOutVoltage(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "SPM": return new ClsBFSpm(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "FIT Channel": return new ClsBFFITChannel(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Power": return new ClsBFPower(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Stepper Motor": return new ClsBFStepperMotor(Child, Mk5Src, Text, ResMem, FreeCSIs);
                case "Stepper Motor Percentage": return new ClsBFStepperMotorPercentage(Child, Mk5Src, Text, ResMem, FreeCSIs);

                // Unknown types stop this path too, with the same message.
                default: throw new Core5Exception(String.Format("Unknown base input \"{0}\" can't be added.", Child.Attributes.GetNamedItem("Type").Value));
            }
        }
        /// <summary>
        /// Every child node must be an element with a Type attribute. Comment or whitespace nodes
        /// have null Attributes and would throw in the factory.
        /// </summary>
        internal virtual void FromXml(XmlNode Node, ClsTexts<ClsText> Texts)
        {
            foreach (XmlNode Child in Node.ChildNodes)
            {
                // Passing each function through AddBaseFunction sorts it, checks the lock and
                // applies the temperature rules, so a locked IO rejects the load.
                AddBaseFunction(CreateNewBaseFunction(Child, Texts));
            }
        }
        /// <summary>
        /// This is the ResMem counterpart of the loader above and follows the same element rules.
        /// </summary>
        internal virtual void FromXml(XmlNode Node, PF.Mk5_Source.aClsResMem ResMem, System.Collections.Generic.List<telvedor.sql.ClsFreeCSI> FreeCSIs)
        {
            foreach (XmlNode Child in Node.ChildNodes)
            {
                AddBaseFunction(CreateNewBaseFunction(Child, ResMem, FreeCSIs));
            }
        }
        /// <summary>
        /// Writes an IO element whose Name attribute is this node's Text, with each base function
        /// serialised in its current sorted order. The FromXml methods do not read Name back.
        /// </summary>
        internal virtual XmlNode ToXml(XmlDocument Doc, eXmlExcludes Excludes)
        {
            XmlNode RetVal = Doc.CreateElement("IO");
            XmlAttribute IOName = Doc.CreateAttribute("Name"); IOName.Value = Text; RetVal.Attributes.Append(IOName);
            // Each function writes itself and gets the same Excludes flags.
            foreach (aClsBaseFunction Func in this.Nodes) { RetVal.AppendChild(Func.ToXml(Doc, Excludes)); }
            return RetVal;
        }
        #endregion
    }
}
