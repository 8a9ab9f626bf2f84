/*
 * Builds the context menus of one module's settings panel and turns menu clicks into new base
 * functions, datasets or move/copy dialogs for the module's tree nodes. The constructor stores the
 * controller and editor, creates the menus, then runs Initialize once. Initialize wires the Click
 * handlers, renames some inherited items, and enables, disables or hides add items based on the
 * controller's text types, the module's calculation type listing, its hardware and its name. When
 * a menu opens, IoMenuDroppedDown stores the node in MnuDropDownNode, which the later click
 * handlers read. For IO nodes it also gates each Add item on the child count, the lock state and
 * the items in addItemsWithoutTextType. Most add handlers show any exception in a message box,
 * while the two stepper motor handlers and the three CAN handlers let it propagate.
 */
using telvedor;
using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using Mk5Common.UI.UserControls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Modi5
{
	/// <summary>
	/// Settings panel for one hardware module. The context menu is chosen per tree node type in
	/// IoMenuDroppedDown. Every add handler builds a base function from the controller's Source,
	/// ResMem and FreeCSIs and passes it to AddBaseFunction.
	/// </summary>
	public sealed class UcModule : UcModuleBase
	{
        #region members / ctor

        /// <summary>
        /// Read by nearly every handler and by GetTextTypes, so it must be set before Initialize
        /// runs.
        /// </summary>
        private telvedor.aClsController controller;
		/// <summary>
		/// Passed to the FrmMovePSS and FrmMoveBF dialogs. The three show-supported buttons also
		/// use it to select the function of the link that SelectMPLinkCompatibleParam returns.
		/// </summary>
		private UcControllerEditor controllerEditor;  // needed for 'button_Click
		/// <summary>
		/// InitializeComponent passes this container to every ContextMenuStrip constructor. Dispose
		/// disposes it, and the strips with it, only when disposing is true and the container is
		/// not null.
		/// </summary>
		private IContainer components;
		/// <summary>
		/// The Add item of the digital input menu, tagged IOContextMenuItems.Add. Initialize
		/// enables it only if some text has the DIGIN type. When it is disabled it goes into
		/// addItemsWithoutTextType, so IoMenuDroppedDown keeps it disabled even on an empty,
		/// unlocked IO.
		/// </summary>
		private ToolStripMenuItem mnuDiginAdd;
		/// <summary>
		/// Its Remove tag means the loop in IoMenuDroppedDown never touches its Enabled state. Its
		/// click goes to the inherited mnuIoRemoveAllBaseFunctions_Click, which the DO, TO, SPM,
		/// stepper motor and FIT remove items share.
		/// </summary>
		private ToolStripMenuItem mnuIoRemoveAllFunctionsDI;
		/// <summary>
		/// Attached only to aClsFuncPSS nodes in IoMenuDroppedDown; mnuFunctionMoveCopy_Click
		/// relies on that for its cast.
		/// </summary>
		private ContextMenuStrip mnuPSS;
		/// <summary>
		/// mnuFunction_Opening sets this item each time mnuPSS opens, and enables it only while the
		/// PSS node has no child nodes. For example, a PSS that already holds one dataset shows it
		/// greyed out.
		/// </summary>
		private ToolStripMenuItem mnuFuncAddDataset;
		/// <summary>
		/// Its handler, mnuFunctionRename_Click, is inherited. The module settings Rename item uses
		/// the same handler.
		/// </summary>
		private ToolStripMenuItem mnuFunctionRename;
		/// <summary>
		/// IoMenuDroppedDown enables it only when the PSS node has at least one child. Even then
		/// the handler asks for a Yes before it removes anything.
		/// </summary>
		private ToolStripMenuItem mnuRemoveAllFuncDatasets;
		private ToolStripSeparator toolStripSeparator1;
		/// <summary>
		/// Wired to the inherited mnuFunctionRemove_Click. Unlike the two dataset items, nothing in
		/// this class changes its Enabled state.
		/// </summary>
		private ToolStripMenuItem mnuFunctionRemove;
		/// <summary>
		/// The DIGOUT counterpart of mnuDiginAdd. Initialize gates it by that text type, and it
		/// joins addItemsWithoutTextType when disabled.
		/// </summary>
		private ToolStripMenuItem mnuDigoutAdd;
		/// <summary>
		/// Tagged Remove and wired to the same inherited remove-all handler as the digital input
		/// remove item.
		/// </summary>
		private ToolStripMenuItem mnuIoRemoveAllFunctionsDO;
		/// <summary>
		/// The only Add-tagged item of the transmitter output menu. It has no Click handler; its
		/// drop-down holds the current and voltage groups. It is not in addItemsWithoutTextType, so
		/// IoMenuDroppedDown enables it from the child count and the lock state alone. The
		/// text-type checks act only on the leaf items inside it.
		/// </summary>
		private ToolStripMenuItem tsmiTOAddFunction;
		/// <summary>
		/// Creates ClsBFCurrentOut through mnuAnOutCurrent_Click. It shares the OUTCURR gate with
		/// the mA and A items.
		/// </summary>
		private ToolStripMenuItem mnuAnOutCurrent_µA;
		/// <summary>
		/// Gated by OUTPERCT and creates ClsBFPercentageOut. The 0-10V percentage item in the
		/// voltage group gets no text-type gate in this class.
		/// </summary>
		private ToolStripMenuItem mnuAnOutPerc;
		/// <summary>
		/// The Remove item of the transmitter output menu, wired to the shared inherited remove-all
		/// handler.
		/// </summary>
		private ToolStripMenuItem mnuIoRemoveAllFunctionsTO;
		/// <summary>
		/// The SPM Add item, enabled only when the SPM text type is present. It is also collected
		/// in addItemsWithoutTextType when disabled, and its handler creates ClsBFSpm.
		/// </summary>
		private ToolStripMenuItem mnuAddSPM;
		/// <summary>
		/// Remove-tagged, so the IO loop leaves its Enabled state untouched.
		/// </summary>
		private ToolStripMenuItem mnuSpmRemoveAll;
		/// <summary>
		/// Part of mnuPSS only. That is what keeps the direct cast in mnuFunctionMoveCopy_Click
		/// valid.
		/// </summary>
		private ToolStripMenuItem mnuFunctionMoveCopy;
		/// <summary>
		/// A ToolStripSeparator despite its name. It sits between Rename and Move / Copy in mnuPSS.
		/// </summary>
		private ToolStripSeparator toolStripMenuItem3;
		private ToolStripSeparator toolStripSeparator7;
		/// <summary>
		/// Tagged Lock and wired to the inherited IoMnuBlock_Clicked, as are the digital output and
		/// transmitter output lock items.
		/// </summary>
		private ToolStripMenuItem mnuDigInLock;
		private ToolStripSeparator toolStripSeparator6;
		/// <summary>
		/// The lock item of the digital output menu; it uses the same inherited handler and Lock
		/// tag.
		/// </summary>
		private ToolStripMenuItem mnuDigOutLock;
		private ToolStripSeparator toolStripSeparator4;
		/// <summary>
		/// The lock item of the transmitter output menu; it uses the same inherited handler and
		/// Lock tag.
		/// </summary>
		private ToolStripMenuItem mnuTransmitterOutLock;
		/// <summary>
		/// A pressure output item inside the current group with two separate gates. Enabled needs
		/// the OUTPRES text type, and Visible needs a hardware vAnaOut of at least 2. The item is
		/// usable only when both hold.
		/// </summary>
		private ToolStripMenuItem mnuAnOutPress_mBar;
		/// <summary>
		/// Has the same two gates as the pressure output item, with OUTSPEED as the text type. Its
		/// handler creates ClsBFSpeedOut.
		/// </summary>
		private ToolStripMenuItem mnuAnOutSpeed;
		/// <summary>
		/// Creates ClsBFCurrentOut_mA and is gated by OUTCURR like the µA item.
		/// </summary>
		private ToolStripMenuItem mnuAnOutCurrent_mA;
		/// <summary>
		/// Creates ClsBFCurrentOut_A under the same OUTCURR gate.
		/// </summary>
		private ToolStripMenuItem mnuAnOutCurrent_A;
		/// <summary>
		/// The plain stepper motor Add item, gated by STEPPEROUTPUT and listed in
		/// addItemsWithoutTextType when disabled. Its handler has no try/catch.
		/// </summary>
		private ToolStripMenuItem mnuAddStepperMotor;
		/// <summary>
		/// Remove-tagged item of the stepper motor menu, wired to the shared inherited remove-all
		/// handler.
		/// </summary>
		private ToolStripMenuItem mnuRemoveAllStepperMotors;
		/// <summary>
		/// A voltage group item that creates ClsBFPercentageOutVoltage. Nothing in this class sets
		/// its Enabled state, so only the group's visibility and the parent Add item decide whether
		/// it can be reached.
		/// </summary>
		private ToolStripMenuItem mnuAnOutPerc010;
		/// <summary>
		/// Creates ClsBFVoltageOut. It can be reached only while the voltage group is visible,
		/// which requires the module name to contain "IO5".
		/// </summary>
		private ToolStripMenuItem mnuAnOutVoltage;
		/// <summary>
		/// The drop-down parent for the µA, mA, A, percentage, pressure and speed output items. It
		/// has no Click handler, and nothing in this class hides it.
		/// </summary>
		private ToolStripMenuItem mnuAddAnOutCurrentGroup;
		/// <summary>
		/// Shown only when the module name contains "IO5", checked once in Initialize.
		/// </summary>
		private ToolStripMenuItem mnuAddAnOutVoltageGroup;
		/// <summary>
		/// The second Add-tagged item of the stepper motor menu. It is not in
		/// addItemsWithoutTextType and has no text-type check. IoMenuDroppedDown therefore enables
		/// it whenever the IO has no children and is not blocked, even when the plain stepper motor
		/// item is disabled for lack of STEPPEROUTPUT.
		/// </summary>
		private ToolStripMenuItem mnuAddStepperMotorPercentage;
        /// <summary>
        /// Attached only to ClsFunctionModuleSettings nodes. Its add, rename and remove items reuse
        /// the PSS Click handlers.
        /// </summary>
        private ContextMenuStrip mnuModuleSettings;
        /// <summary>
        /// Shares mnuFuncAddDataset_Click with the PSS Add Dataset item. No Opening handler is
        /// attached to mnuModuleSettings, so nothing in this class disables it when datasets
        /// already exist. The Status parameter is set only for PSS datasets, not for these.
        /// </summary>
        private ToolStripMenuItem mnuModuleSettingAddDataset;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem mnuModuleSettingRename;
        private ToolStripSeparator toolStripSeparator10;
        /// <summary>
        /// IoMenuDroppedDown sets it from the node's child count: zero datasets disables it, one or
        /// more enables it.
        /// </summary>
        private ToolStripMenuItem mnuRemoveAllModuleSettingDatasets;
        /// <summary>
        /// The Add-tagged FIT channel item. Unlike the DI, DO, SPM and plain stepper motor items,
        /// it has no text-type check, so only the child count and the lock state gate it.
        /// </summary>
        private ToolStripMenuItem tsmiAddFITChannel;
        /// <summary>
        /// The Remove item of the FIT channel menu, wired to the shared inherited remove-all
        /// handler.
        /// </summary>
        private ToolStripMenuItem tsmiFITChannelRemoveAll;
        /// <summary>
        /// The add items Initialize disabled because the controller's texts lack their text type.
        /// </summary>
        private ToolStripMenuItem[] addItemsWithoutTextType;
        /// <summary>
        /// controller is dereferenced in the base call, so a null controller throws before the body
        /// runs.
        /// </summary>
        public UcModule(telvedor.aClsModule module, UcControllerEditor controllerEditor, telvedor.aClsController controller) : base(module, controller.Source)
		{
            // Both fields are assigned before InitializeComponent and Initialize, because
            // Initialize reaches controller through GetTextTypes. The base constructor has already
            // run at this point, so any override it calls would still see controller as null.
            this.controller = controller;
			this.controllerEditor = controllerEditor;
			// InitializeComponent must come first. Initialize sets Enabled and Visible on items
			// created there and would hit null fields if the order were swapped.
			this.InitializeComponent();
			 // Initialize attaches Click handlers with +=, so it must run exactly once per
			 // instance. A second run would attach every handler again, and each menu click would
			 // then add two functions.
			 this.Initialize();
		}

        #endregion

        /// <summary>
        /// Wires the menu items declared in the base class, then enables or hides entries based on
        /// the controller's text resources, the module's existing calculated functions and its
        /// hardware. The checks read that state at construction time.
        /// </summary>
        protected override void Initialize()
        {
            // Runs first, so the base setup is complete before the overrides below.
            // tsmiTemperatureAdd and tsmiTemperatureIns get no Enabled value in this method. The
            // array built further down therefore sees whatever state they hold once
            // base.Initialize has returned.
            base.Initialize();
            // Runs after base.Initialize, so these texts replace any the base assigned to the same
            // items.
            mnuIoRemoveAllKav.Text = "Remove Pressure+";
            mnuIoRemoveAllTemp.Text = "Remove Temperature";
            mnuIoRemoveAllFunctionsTI.Text = "Remove Transmitter Input";
            tsmiCANRemoveAllFunctions.Text = "Remove CAN Input";
            // mnuBaseFuncMove is not declared in this class, so its handler is attached here
            // rather than in InitializeComponent. The handler opens FrmMoveBF for the stored base
            // function node.
            mnuBaseFuncMove.Click += new EventHandler(mnuBaseFuncMoveCopy_Click);
            // Each show-supported button looks up a link by a fixed parameter name and one text
            // type, then selects that link's function in the controller editor.
            btDOShowSupportedFunctions.Click += new EventHandler(btDOShowSupportedFunctions_Click);
            btShowSupportedCurrentOuts.Click += new EventHandler(btShowSupportedCurrentOuts_Click);
            btShowSupportedPerctOuts.Click += new EventHandler(btShowSupportedPerctOuts_Click);
            // The Kav pressure, level, conductivity, current, percentage and temperature items
            // create the same base function types as the matching mnuTransIn items below.
            mnuKavAddPressMbar.Click += new EventHandler(mnuKavAddPressMbar_Click);
            mnuKavAddPressCbar.Click += new EventHandler(mnuKavAddPressCbar_Click);
            mnuKavAddPressDbar.Click += new EventHandler(mnuKavAddPressDbar_Click);
            mnuKavAddPressPascal.Click += new EventHandler(mnuKavAddPressPascal_Click);
            mnuKavAddLevel.Click += new EventHandler(this.mnuKavAddLevel_Click);
            mnuKavAddConductivity.Click += new EventHandler(this.mnuKavAddConductivity_Click);
            mnuKavAddCurrent.Click += new EventHandler(this.mnuKavAddCurrent_Click);
            mnuKavAddPercentage.Click += new EventHandler(mnuKavAddPercentage_Click);
            mnuKavAddPercentage0_01.Click += new EventHandler(mnuKavAddPercentage0_01_Click);
            mnuKavAddPercentageOSCI.Click += new EventHandler(mnuKavAddPercentageOSCI_Click);
            mnuKavAddTemperature.Click += new EventHandler(this.MnuKavAddTemperature_Click);
            // The temperature tab's add item. tsmiTemperatureAdd is also one of the candidates for
            // addItemsWithoutTextType.
            tsmiTemperatureAdd.Click += new EventHandler(this.mnuTemperatureAdd_Click);
            // Only three CAN input units are wired here. Each has its own handler and builds a
            // class from the Can namespace.
            tsmiCANInPressure_mBar.Click += new EventHandler(tsmiCANInPressure_mBar_Click);
            tsmiCANInTemperature.Click += new EventHandler(tsmiCANInTemperature_Click);
            tsmiCANInPercentage_0_1.Click += new EventHandler(tsmiCANInPercentage_0_1_Click);
            // All five calculation items of a unit share one handler. The handler tells sum,
            // difference, ratio, average and min/max apart only by the item's Tag, which must hold
            // an eCalculation; with any other Tag the click does nothing.
            mnuCalcPres_mBarSum.Click += new EventHandler(mnuCalcPress_mBar_Click);
            mnuCalcPres_mBarDiff.Click += new EventHandler(mnuCalcPress_mBar_Click);
            mnuCalcPress_mBarRatio.Click += new EventHandler(mnuCalcPress_mBar_Click);
            mnuCalcPress_mBarAverage.Click += new EventHandler(mnuCalcPress_mBar_Click);
            mnuCalcPress_mBarMinMax.Click += new EventHandler(mnuCalcPress_mBar_Click);
            mnuCalcPress_cBarSum.Click += new EventHandler(mnuCalcPress_cBar_Click);
            mnuCalcPress_cBarDiff.Click += new EventHandler(mnuCalcPress_cBar_Click);
            mnuCalcPress_cBarRatio.Click += new EventHandler(mnuCalcPress_cBar_Click);
            mnuCalcPress_cBarAverage.Click += new EventHandler(mnuCalcPress_cBar_Click);
            mnuCalcPress_cBarMinMax.Click += new EventHandler(mnuCalcPress_cBar_Click);
            mnuCalcPress_dBarSum.Click += new EventHandler(mnuCalcPress_dBar_Click);
            mnuCalcPress_dBarDiff.Click += new EventHandler(mnuCalcPress_dBar_Click);
            mnuCalcPress_dBarRatio.Click += new EventHandler(mnuCalcPress_dBar_Click);
            mnuCalcPress_dBarAverage.Click += new EventHandler(mnuCalcPress_dBar_Click);
            mnuCalcPress_dBarMinMax.Click += new EventHandler(mnuCalcPress_dBar_Click);
            mnuCalcPress_PaSum.Click += new EventHandler(mnuCalcPress_Pascal_Click);
            mnuCalcPress_PaDiff.Click += new EventHandler(mnuCalcPress_Pascal_Click);
            mnuCalcPress_PaRatio.Click += new EventHandler(mnuCalcPress_Pascal_Click);
            mnuCalcPress_PaAverage.Click += new EventHandler(mnuCalcPress_Pascal_Click);
            mnuCalcPress_PaMinMax.Click += new EventHandler(mnuCalcPress_Pascal_Click);
            // Temperature and every unit after it follow the same five-item pattern. Each unit's
            // handler differs only in the ClsBFCalcIn class it constructs.
            mnuCalcTempSum.Click += new EventHandler(this.mnuCalcTemp_Click);
            mnuCalcTempDiff.Click += new EventHandler(this.mnuCalcTemp_Click);
            mnuCalcTempRatio.Click += new EventHandler(this.mnuCalcTemp_Click);
            mnuCalcTempAverage.Click += new EventHandler(this.mnuCalcTemp_Click);
            mnuCalcTempMinMax.Click += new EventHandler(this.mnuCalcTemp_Click);
            mnuCalcVibSum.Click += new EventHandler(this.mnuCalcVib_Click);
            mnuCalcVibDiff.Click += new EventHandler(this.mnuCalcVib_Click);
            mnuCalcVibRatio.Click += new EventHandler(this.mnuCalcVib_Click);
            mnuCalcVibAverage.Click += new EventHandler(this.mnuCalcVib_Click);
            mnuCalcVibMinMax.Click += new EventHandler(this.mnuCalcVib_Click);
            mnuCalcHVibSum.Click += new EventHandler(this.mnuCalcHVib_Click);
            mnuCalcHVibDiff.Click += new EventHandler(this.mnuCalcHVib_Click);
            mnuCalcHVibRatio.Click += new EventHandler(this.mnuCalcHVib_Click);
            mnuCalcHVibAverage.Click += new EventHandler(this.mnuCalcHVib_Click);
            mnuCalcHVibMinMax.Click += new EventHandler(this.mnuCalcHVib_Click);
            mnuCalcLevelSum.Click += new EventHandler(this.mnuCalcLevel_Click);
            mnuCalcLevelDiff.Click += new EventHandler(this.mnuCalcLevel_Click);
            mnuCalcLevelRatio.Click += new EventHandler(this.mnuCalcLevel_Click);
            mnuCalcLevelAverage.Click += new EventHandler(this.mnuCalcLevel_Click);
            mnuCalcLevelMinMax.Click += new EventHandler(this.mnuCalcLevel_Click);
            mnuCalcCondSum.Click += new EventHandler(this.mnuCalcCond_Click);
            mnuCalcCondDiff.Click += new EventHandler(this.mnuCalcCond_Click);
            mnuCalcCondRatio.Click += new EventHandler(this.mnuCalcCond_Click);
            mnuCalcCondAverage.Click += new EventHandler(this.mnuCalcCond_Click);
            mnuCalcCondMinMax.Click += new EventHandler(this.mnuCalcCond_Click);
            mnuCalcFlowSum.Click += new EventHandler(this.mnuCalcFlow_Click);
            mnuCalcFlowDiff.Click += new EventHandler(this.mnuCalcFlow_Click);
            mnuCalcFlowRatio.Click += new EventHandler(this.mnuCalcFlow_Click);
            mnuCalcFlowAverage.Click += new EventHandler(this.mnuCalcFlow_Click);
            mnuCalcFlowMinMax.Click += new EventHandler(this.mnuCalcFlow_Click);
            mnuCalcHFlowSum.Click += new EventHandler(this.mnuCalcHFlow_Click);
            mnuCalcHFlowDiff.Click += new EventHandler(this.mnuCalcHFlow_Click);
            mnuCalcHFlowRatio.Click += new EventHandler(this.mnuCalcHFlow_Click);
            mnuCalcHFlowAverage.Click += new EventHandler(this.mnuCalcHFlow_Click);
            mnuCalcHFlowMinMax.Click += new EventHandler(this.mnuCalcHFlow_Click);
            mnuCalcFlow_m3hSum.Click += new EventHandler(this.mnuCalcFlow_m3h_Click);
            mnuCalcFlow_m3hDiff.Click += new EventHandler(this.mnuCalcFlow_m3h_Click);
            mnuCalcFlow_m3hRatio.Click += new EventHandler(this.mnuCalcFlow_m3h_Click);
            mnuCalcFlow_m3hAverage.Click += new EventHandler(this.mnuCalcFlow_m3h_Click);
            mnuCalcFlow_m3hMinMax.Click += new EventHandler(this.mnuCalcFlow_m3h_Click);
            mnuCalcFlow_0_0001m3hSum.Click += new EventHandler(this.mnuCalcFlow_0_0001m3h_Click);
            mnuCalcFlow_0_0001m3hDiff.Click += new EventHandler(this.mnuCalcFlow_0_0001m3h_Click);
            mnuCalcFlow_0_0001m3hRatio.Click += new EventHandler(this.mnuCalcFlow_0_0001m3h_Click);
            mnuCalcFlow_0_0001m3hAverage.Click += new EventHandler(this.mnuCalcFlow_0_0001m3h_Click);
            mnuCalcFlow_0_0001m3hMinMax.Click += new EventHandler(this.mnuCalcFlow_0_0001m3h_Click);
            mnuCalcCurrSum.Click += new EventHandler(this.mnuCalcCurr_Click);
            mnuCalcCurrDiff.Click += new EventHandler(this.mnuCalcCurr_Click);
            mnuCalcCurrRatio.Click += new EventHandler(this.mnuCalcCurr_Click);
            mnuCalcCurrAverage.Click += new EventHandler(this.mnuCalcCurr_Click);
            mnuCalcCurrMinMax.Click += new EventHandler(this.mnuCalcCurr_Click);
            mnuCalcCurrASum.Click += new EventHandler(this.mnuCalcCurr_A_Click);
            mnuCalcCurrADiff.Click += new EventHandler(this.mnuCalcCurr_A_Click);
            mnuCalcCurrARatio.Click += new EventHandler(this.mnuCalcCurr_A_Click);
            mnuCalcCurrAAverage.Click += new EventHandler(this.mnuCalcCurr_A_Click);
            mnuCalcCurrAMinMax.Click += new EventHandler(this.mnuCalcCurr_A_Click);
            mnuCalcSpeedSum.Click += new EventHandler(this.mnuCalcSpeed_Click);
            mnuCalcSpeedDiff.Click += new EventHandler(this.mnuCalcSpeed_Click);
            mnuCalcSpeedRatio.Click += new EventHandler(this.mnuCalcSpeed_Click);
            mnuCalcSpeedAverage.Click += new EventHandler(this.mnuCalcSpeed_Click);
            mnuCalcSpeedMinMax.Click += new EventHandler(this.mnuCalcSpeed_Click);
            mnuCalcHSpeedSum.Click += new EventHandler(this.mnuCalcHSpeed_Click);
            mnuCalcHSpeedDiff.Click += new EventHandler(this.mnuCalcHSpeed_Click);
            mnuCalcHSpeedRatio.Click += new EventHandler(this.mnuCalcHSpeed_Click);
            mnuCalcHSpeedAverage.Click += new EventHandler(this.mnuCalcHSpeed_Click);
            mnuCalcHSpeedMinMax.Click += new EventHandler(this.mnuCalcHSpeed_Click);
            mnuCalcVelocitySum.Click += new EventHandler(this.mnuCalcVelocity_Click);
            mnuCalcVelocityDiff.Click += new EventHandler(this.mnuCalcVelocity_Click);
            mnuCalcVelocityRatio.Click += new EventHandler(this.mnuCalcVelocity_Click);
            mnuCalcVelocityAverage.Click += new EventHandler(this.mnuCalcVelocity_Click);
            mnuCalcVelocityMinMax.Click += new EventHandler(this.mnuCalcVelocity_Click);
            mnuCalcPctSum.Click += new EventHandler(this.mnuCalcPct_Click);
            mnuCalcPctDiff.Click += new EventHandler(this.mnuCalcPct_Click);
            mnuCalcPctRatio.Click += new EventHandler(this.mnuCalcPct_Click);
            mnuCalcPctAverage.Click += new EventHandler(this.mnuCalcPct_Click);
            mnuCalcPctMinMax.Click += new EventHandler(this.mnuCalcPct_Click);
            mnuCalcPctCentSum.Click += new EventHandler(this.mnuCalcPctCent_Click);
            mnuCalcPctCentDiff.Click += new EventHandler(this.mnuCalcPctCent_Click);
            mnuCalcPctCentRatio.Click += new EventHandler(this.mnuCalcPctCent_Click);
            mnuCalcPctCentAverage.Click += new EventHandler(this.mnuCalcPctCent_Click);
            mnuCalcPctCentMinMax.Click += new EventHandler(this.mnuCalcPctCent_Click);
            mnuCalcConcSum.Click += new EventHandler(this.mnuCalcConc_Click);
            mnuCalcConcDiff.Click += new EventHandler(this.mnuCalcConc_Click);
            mnuCalcConcRatio.Click += new EventHandler(this.mnuCalcConc_Click);
            mnuCalcConcAverage.Click += new EventHandler(this.mnuCalcConc_Click);
            mnuCalcConcMinMax.Click += new EventHandler(this.mnuCalcConc_Click);
            mnuCalcConc001ppmSum.Click += new EventHandler(this.mnuCalcConc001ppm_Click);
            mnuCalcConc001ppmDiff.Click += new EventHandler(this.mnuCalcConc001ppm_Click);
            mnuCalcConc001ppmRatio.Click += new EventHandler(this.mnuCalcConc001ppm_Click);
            mnuCalcConc001ppmAverage.Click += new EventHandler(this.mnuCalcConc001ppm_Click);
            mnuCalcConc001ppmMinMax.Click += new EventHandler(this.mnuCalcConc001ppm_Click);
            mnuCalcPctOSCISum.Click += new EventHandler(this.mnuCalcPctOSCI_Click);
            mnuCalcPctOSCIDiff.Click += new EventHandler(this.mnuCalcPctOSCI_Click);
            mnuCalcPctOSCIRatio.Click += new EventHandler(this.mnuCalcPctOSCI_Click);
            mnuCalcPctOSCIAverage.Click += new EventHandler(this.mnuCalcPctOSCI_Click);
            mnuCalcPctOSCIMinMax.Click += new EventHandler(this.mnuCalcPctOSCI_Click);
            mnuCalcPowerSum.Click += new EventHandler(this.mnuCalcPower_Click);
            mnuCalcPowerDiff.Click += new EventHandler(this.mnuCalcPower_Click);
            mnuCalcPowerRatio.Click += new EventHandler(this.mnuCalcPower_Click);
            mnuCalcPowerAverage.Click += new EventHandler(this.mnuCalcPower_Click);
            mnuCalcPowerMinMax.Click += new EventHandler(this.mnuCalcPower_Click);
            // NoUnit is the last calculation unit. Its MinMax item is also the last one the
            // min/max block below disables.
            mnuCalcNoUnitSum.Click += new EventHandler(this.mnuCalcNoUnit_Click);
            mnuCalcNoUnitDiff.Click += new EventHandler(this.mnuCalcNoUnit_Click);
            mnuCalcNoUnitRatio.Click += new EventHandler(this.mnuCalcNoUnit_Click);
            mnuCalcNoUnitAverage.Click += new EventHandler(this.mnuCalcNoUnit_Click);
            mnuCalcNoUnitMinMax.Click += new EventHandler(this.mnuCalcNoUnit_Click);
            // Unlike the calculation items, each transmitter input item has its own handler and
            // reads no Tag.
            mnuTransInPressure_mBar.Click += new EventHandler(mnuTransInPressure_mBar_Click);
            mnuTransInPressure_cBar.Click += new EventHandler(mnuTransInPressure_cBar_Click);
            mnuTransInPressure_dBar.Click += new EventHandler(mnuTransInPressure_dBar_Click);
            mnuTransInPressure_Pa.Click += new EventHandler(mnuTransInPressure_Pa_Click);
            mnuTransInTemperature.Click += new EventHandler(mnuTransInTemperature_Click);
            mnuTransInVibration.Click += new EventHandler(mnuTransInVibration_Click);
            mnuTransInHighVib.Click += new EventHandler(mnuTransInHighVibration_Click);
            mnuTransInLevel.Click += new EventHandler(mnuTransInLevel_Click);
            mnuTransInConductivity.Click += new EventHandler(mnuTransInConductivity_Click);
            mnuTransInFlow.Click += new EventHandler(mnuTransInFlow_Click);
            // Wired to the handler defined right after this method. ClsBFFlow_0_1lmin has no
            // calculation counterpart among the flow units wired above.
            mnuTransInFlow_0_1lm.Click += new EventHandler(mnuTransInFlow_0_1lm_Click);
            mnuTransInHighFlow.Click += new EventHandler(mnuTransInHighFlow_Click);
            mnuTransInFlow_m3h.Click += new EventHandler(mnuTransInFlow_m3h_Click);
            mnuTransInFlow_0_0001m3h.Click += new EventHandler(mnuTransInFlow_0_0001m3h_Click);
            // Current_A has a calculation counterpart in the mnuCalcCurrA items, but no Kav
            // counterpart; the Kav current item builds ClsBFCurrent.
            mnuTransInCurrent_A.Click += new EventHandler(mnuTransInCurrent_A_Click);
            mnuTransInCurrent.Click += new EventHandler(mnuTransInCurrent_Click);
            mnuTransInSpeed.Click += new EventHandler(mnuTransInSpeed_Click);
            mnuTransInHighSpeed.Click += new EventHandler(mnuTransInHighSpeed_Click);
            mnuTransInVelocity.Click += new EventHandler(mnuTransInVelocity_Click);
            mnuTransInPercentage.Click += new EventHandler(mnuTransInPercentage_Click);
            mnuTransInPercentage_0_01.Click += new EventHandler(mnuTransInPercentage_0_01_Click);
            mnuTransInPercentageOSCI.Click += new EventHandler(mnuTransInPercentageOSCI_Click);
            mnuTransInConcentration_ppm.Click += new EventHandler(mnuTransInConcentration_ppm_Click);
            mnuTransInConcentration_001ppm.Click += new EventHandler(mnuTransInConcentration_001ppm_Click);
            mnuTransInPower.Click += new EventHandler(mnuTransInPower_Click);
            mnuTransInNoUnit.Click += new EventHandler(mnuTransInNoUnit_Click);

            // Computed once and reused for every check below. Matching is by exact string against
            // the enum name, so an item is enabled only if some text entry has the TextType
            // "DIGIN".
            var textTypes = GetTextTypes();
            mnuDiginAdd.Enabled = textTypes.Contains(eTextTypes.DIGIN.ToString());
            mnuDigoutAdd.Enabled = textTypes.Contains(eTextTypes.DIGOUT.ToString());
            // All three current output units are gated by the same OUTCURR text type, so they
            // are always enabled or disabled together.
            mnuAnOutCurrent_µA.Enabled = textTypes.Contains(eTextTypes.OUTCURR.ToString());
            mnuAnOutCurrent_mA.Enabled = textTypes.Contains(eTextTypes.OUTCURR.ToString());
            mnuAnOutCurrent_A.Enabled = textTypes.Contains(eTextTypes.OUTCURR.ToString());
            // Percentage output has its own OUTPERCT gate, separate from OUTCURR, even though the
            // item sits in the current group.
            mnuAnOutPerc.Enabled = textTypes.Contains(eTextTypes.OUTPERCT.ToString());
            // This only sets Enabled. Visibility for the same item is decided further down from
            // the hardware.
            mnuAnOutPress_mBar.Enabled = textTypes.Contains(eTextTypes.OUTPRES.ToString());
            mnuAnOutSpeed.Enabled = textTypes.Contains(eTextTypes.OUTSPEED.ToString());
            // SPM gating works like the digital items: present means enabled, absent means
            // disabled and listed in the array below.
            mnuAddSPM.Enabled = textTypes.Contains(eTextTypes.SPM.ToString());
            // Only the plain stepper motor item is gated here. mnuAddStepperMotorPercentage keeps
            // the Enabled state it was created with.
            mnuAddStepperMotor.Enabled = textTypes.Contains(eTextTypes.STEPPEROUTPUT.ToString());
            // Must come after every Enabled assignment above, because Where reads Enabled now and
            // ToArray fixes the result; later Enabled changes do not alter the array. Example:
            // with only DIGIN and SPM texts present, mnuDigoutAdd and mnuAddStepperMotor enter the
            // array, plus either temperature item if it is disabled at this point.
            addItemsWithoutTextType = new[] { mnuDiginAdd, mnuDigoutAdd, mnuAddSPM, mnuAddStepperMotor, tsmiTemperatureAdd, tsmiTemperatureIns }.Where(item => !item.Enabled).ToArray();
            // Takes every base function of this module whose dataset definition's Disp text
            // contains "2090", keeps the last one found, and reads its "Calculation Type"
            // parameter listing. With no such function the result is null.
            var calculationTypeListing = Module.GetAllBaseFunctions().FindAll(x => x.Dataset.SdoDef.Disp.Contains("2090")).LastOrDefault()?.Dataset.SdoDef.ParamInfos["Calculation Type"].Listing;
            // Min/max entries stay enabled only if that listing has an entry whose text contains
            // "MIN/MAX" in any letter case, so "Min/Max" matches too. A null listing disables them
            // all. This block only ever disables; nothing in this file sets these items back to
            // enabled.
            if (calculationTypeListing == null || !calculationTypeListing.Exists(x => x.Text.IndexOf("MIN/MAX", StringComparison.OrdinalIgnoreCase) >= 0))
            {
                // The 25 items are one MinMax entry per calculation unit wired above. A unit added
                // to the wiring also needs its MinMax item here, otherwise it keeps its Enabled
                // state when the listing lacks min/max.
                mnuCalcPress_mBarMinMax.Enabled = false;
                mnuCalcPress_cBarMinMax.Enabled = false;
                mnuCalcPress_dBarMinMax.Enabled = false;
                mnuCalcPress_PaMinMax.Enabled = false;
                mnuCalcTempMinMax.Enabled = false;
                mnuCalcVibMinMax.Enabled = false;
                mnuCalcHVibMinMax.Enabled = false;
                mnuCalcLevelMinMax.Enabled = false;
                mnuCalcCondMinMax.Enabled = false;
                mnuCalcFlowMinMax.Enabled = false;
                mnuCalcHFlowMinMax.Enabled = false;
                mnuCalcFlow_m3hMinMax.Enabled = false;
                mnuCalcFlow_0_0001m3hMinMax.Enabled = false;
                mnuCalcCurrMinMax.Enabled = false;
                mnuCalcCurrAMinMax.Enabled = false;
                mnuCalcSpeedMinMax.Enabled = false;
                mnuCalcHSpeedMinMax.Enabled = false;
                mnuCalcVelocityMinMax.Enabled = false;
                mnuCalcPctMinMax.Enabled = false;
                mnuCalcPctCentMinMax.Enabled = false;
                mnuCalcConcMinMax.Enabled = false;
                mnuCalcConc001ppmMinMax.Enabled = false;
                mnuCalcPctOSCIMinMax.Enabled = false;
                mnuCalcPowerMinMax.Enabled = false;
                mnuCalcNoUnitMinMax.Enabled = false;
            }

            // These two use Visible rather than Enabled, so they are hidden whatever the text
            // types say when the hardware's vAnaOut is below 2. A vAnaOut of 1 hides both; 2 or 3
            // shows them, still subject to the Enabled checks above.
            mnuAnOutPress_mBar.Visible = Module.Mk5Src.App.Hardware.vAnaOut >= 2;
            mnuAnOutSpeed.Visible = Module.Mk5Src.App.Hardware.vAnaOut >= 2;

            // string.Contains is ordinal and case-sensitive, so a module name containing only
            // "io5" in lower case hides the voltage group.
            mnuAddAnOutVoltageGroup.Visible = Module.Name.Contains("IO5");
        }
        /// <summary>
        /// Wired in Initialize to mnuTransInFlow_0_1lm. Any exception from creating or adding the
        /// function is caught and shown in a message box instead of leaving the handler; most add
        /// handlers below follow the same pattern.
        /// </summary>
        private void mnuTransInFlow_0_1lm_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFFlow_0_1lmin(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                // MessageBoxIcon.Asterisk shows the information icon. Only the exception's Message
                // is shown, not its type or stack trace, and the function is not added when
                // construction or adding fails.
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Called when a context menu is about to open on a node. MnuDropDownNode is stored first
        /// because the click handlers in this class act on it rather than on the current selection.
        /// </summary>
        protected override void IoMenuDroppedDown(telvedor.aClsModule module, TreeNode node)
        {
            MnuDropDownNode = node;
            // A node without a TreeView is no longer in a tree. It is reported as "hardremove" and
            // no menu is configured. The Cancel flag of the passed args is not read afterwards.
            if (node.TreeView == null)
            {
                OnSelectionLeftChanged("hardremove", new CancelEventArgs());
                return;
            }
            // The right-clicked node becomes the selection before the access check, so it is
            // selected for every access level.
            node.TreeView.SelectedNode = node;
            // Only Expert gets menus. Every other level leaves here with the tree's
            // ContextMenu cleared.
            if (controller.Source.AppSettings.AccessLevel != eAccessLevel.Expert)
            {
                // This clears the TreeView's ContextMenu property. The node's ContextMenuStrip is
                // left as it is.
                node.TreeView.ContextMenu = null;
                return;
            }
            // The IO test comes first, so an aClsIo node is handled in this branch and returns
            // before the function checks below.
            if (node is aClsIo io)
            {
                // The base decides whether this IO gets a menu. False means nothing more is
                // configured here.
                if (!base.SetIoContextMenu(module, node, io))
                {
                    return;
                }
                // Runs only after the base has accepted the IO. The loop below inspects
                // io.ContextMenuStrip as it stands after this call.
                this.ConfigurateIOContextMenu(io);
                // Only top-level items are checked. Drop-down children under an Add group, such as
                // the current and voltage outputs, are reachable only while their parent item is
                // enabled.
                foreach (object item in io.ContextMenuStrip.Items)
                {
                    // The direct cast unboxes Tag. Every ToolStripMenuItem in an IO menu therefore
                    // needs an IOContextMenuItems Tag: a null Tag throws NullReferenceException
                    // and a Tag of any other type throws InvalidCastException. Separators are
                    // skipped by the type test.
                    if (item is ToolStripMenuItem toolStripMenuItem && (IOContextMenuItems)toolStripMenuItem.Tag == IOContextMenuItems.Add)
                    {
                        // An IO gets at most one function through this menu: Add is enabled only
                        // with no child nodes, so 0 children enables it and 1 disables it. Both
                        // stepper motor add items carry Add and are gated together. A locked IO,
                        // or an item whose text type the controller lacks, stays disabled.
                        toolStripMenuItem.Enabled = (node.Nodes.Count == 0) && !io.IsBlocked && !addItemsWithoutTextType.Contains(toolStripMenuItem);
                    }
                }
                return;
            }
            // Function types other than PSS and module settings fall through with no menu set
            // here. aClsFunction is tested before aClsBaseFunction, so a node that is both takes
            // this branch.
            if (node is aClsFunction)
            {
                if (node is telvedor.aClsFuncPSS)
                {
                    // The strip is set on this node only. When it opens, mnuFunction_Opening sets
                    // Add Dataset from the same node's child count.
                    node.ContextMenuStrip = mnuPSS;
                    // Remove is offered only when the function has at least one dataset.
                    mnuRemoveAllFuncDatasets.Enabled = (node.Nodes.Count > 0);
                    return;
                }
                if(node is telvedor.PF.Functions.ClsFunctionModuleSettings)
                {
                    // Shares its add, rename and remove handlers with mnuPSS, but only the Remove
                    // item gets an Enabled update here.
                    node.ContextMenuStrip = mnuModuleSettings;
                    mnuRemoveAllModuleSettingDatasets.Enabled = (node.Nodes.Count > 0);
                    return;
                }
            }
            else if (node is aClsBaseFunction)
            {
                // Menu setup for base function nodes is left entirely to the inherited
                // SetBaseFunctionContextMenu.
                this.SetBaseFunctionContextMenu(node);
                return;
            }
            else if (node is telvedor.ClsSdo)
            {
                // mnuDataset is declared in the base class.
                node.ContextMenuStrip = mnuDataset;
            }
        }
        /// <summary>
        /// Returns the distinct text types across all text resource blocks, in the order first met;
        /// null entries are skipped. An empty resource memory gives an empty list, which disables
        /// every gated add item in Initialize.
        /// </summary>
        protected override System.Collections.Generic.List<string> GetTextTypes()
		{
			// A List with a Contains check keeps first-seen order and drops duplicates. For blocks
			// holding [DIGIN, SPM] and [DIGIN, a null entry, DIGOUT], the result is [DIGIN, SPM,
			// DIGOUT].
			var textTypes = new System.Collections.Generic.List<string>();
            // Blocks are scanned in the enumeration order of Texts.Values. That order decides
            // which text type comes first in the result.
            foreach (aClsTextResBlock resBlock in controller.ResMem.Texts.Values)
			{
                foreach (ClsTextParams textParams in resBlock)
				{
					// A null entry is skipped. A null TextType on a non-null entry is still added
					// at most once, because List.Contains treats two nulls as equal.
					if (textParams != null && !textTypes.Contains(textParams.TextType))
					{
						textTypes.Add(textParams.TextType);
					}
				}
			}
			// Initialize only calls Contains on the result, so the order of the list does not
			// affect anything in this class.
			return textTypes;
		}

        /// <summary>
        /// The cast is direct, so MnuDropDownNode must be an aClsFuncPSS or an InvalidCastException
        /// is thrown. This menu is only attached to such nodes. The dialog is modal and is disposed
        /// when it returns.
        /// </summary>
        private void mnuFunctionMoveCopy_Click(object sender, EventArgs e)
        {
            using (FrmMovePSS frmMovePSS = new FrmMovePSS((telvedor.aClsFuncPSS)MnuDropDownNode, this.controllerEditor))
            {
                // ShowDialog blocks until the form closes. Its result is not read, and this
                // handler does nothing after the form returns.
                frmMovePSS.ShowDialog();
            }
        }
        /// <summary>
        /// Shared by the PSS and the module settings menus. A node that is not an aClsFunction
        /// makes the click do nothing.
        /// </summary>
        private void mnuFuncAddDataset_Click(object sender, EventArgs e)
        {
            aClsFunction function = MnuDropDownNode as aClsFunction;
            if (function != null)
            {
                // The new dataset is built from controller.ResMem and controller.FreeCSIs, the
                // same two members the add handlers pass to base function constructors.
                ClsSdo dataset = function.AddDataset(controller.ResMem, controller.FreeCSIs);
                // Only PSS datasets get their "Status" parameter set to 1 right after creation.
                if (function is telvedor.aClsFuncPSS)
                {
                    dataset["Status", true].Value = 1;
                }
                // Setting SelectedNode moves the tree's selection to the new dataset. This raises
                // the TreeView's BeforeSelect and AfterSelect events.
                this.MnuDropDownNode.TreeView.SelectedNode = dataset;
                // Marks the family state modified after the change, as the remove-all handler also
                // does.
                Mk5Src.State = eFamilyState.modified;
            }
        }
        /// <summary>
        /// Shared by both function menus. The count shown is the child count at click time, for
        /// example "remove all 3 datasets".
        /// </summary>
        private void mnuRemoveAllFuncDatasets_Click(object sender, EventArgs e)
        {
            aClsFunction function = this.MnuDropDownNode as aClsFunction;
            if (function == null)
            {
                return;
            }
            // Button2 makes No the default, so pressing Enter does not delete. Anything but Yes
            // keeps the datasets.
            DialogResult dialogResult = MessageBox.Show("Are you sure to remove all " + function.Nodes.Count.ToString() + " datasets in this function?", "remove all datasets", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            if (dialogResult != DialogResult.Yes)
            {
                return;
            }
            // State is set only after RemoveAllDatasets returns. If it throws, State stays
            // unchanged and the exception leaves the handler.
            function.RemoveAllDatasets();
            this.controller.Source.State = eFamilyState.modified;
        }
        /// <summary>
        /// Attached only to mnuPSS.Opening. Add Dataset is enabled only while the PSS function has
        /// no datasets, so at most one dataset can be added through this menu.
        /// </summary>
        private void mnuFunction_Opening(object sender, CancelEventArgs e)
        {
            // MnuDropDownNode is the node IoMenuDroppedDown stored before this strip opened. With
            // 0 children Add Dataset is enabled; with 1 or more it is disabled.
            mnuFuncAddDataset.Enabled = (MnuDropDownNode.Nodes.Count == 0);
        }

        /// <summary>
        /// Wired in Initialize to the base's mnuBaseFuncMove. Other node types make the click do
        /// nothing.
        /// </summary>
        private void mnuBaseFuncMoveCopy_Click(object sender, EventArgs e)
        {
            // The type pattern both tests and casts, so an IO, dataset or other function node
            // skips the dialog without an error.
            if (MnuDropDownNode is aClsBaseFunction node)
            {
                // The dialog gets the base function node, the editor and the controller. It is
                // modal and is disposed when the using block ends.
                using (var frm = new FrmMoveBF(node, this.controllerEditor, controller))
                {
                    frm.ShowDialog();
                }
            }
        }

        /// <summary>
        /// The Kav mBar pressure item. It builds the same ClsBFPress_mBar as
        /// mnuTransInPressure_mBar_Click, with the same message-box error handling.
        /// </summary>
        private void mnuKavAddPressMbar_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFPress_mBar(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// The Kav cBar pressure item. It builds ClsBFPress_cBar, the class the transmitter input
        /// cBar item also uses.
        /// </summary>
        private void mnuKavAddPressCbar_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFPress_cBar(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// The Kav dBar pressure item. It builds ClsBFPress_dBar, which the transmitter input dBar
        /// item shares.
        /// </summary>
        private void mnuKavAddPressDbar_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFPress_dBar(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// The Kav Pascal pressure item. It builds ClsBFPress_Pascal, which
        /// mnuTransInPressure_Pa_Click also creates.
        /// </summary>
        private void mnuKavAddPressPascal_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFPress_Pascal(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// The Kav level item. It builds ClsBFLevel, which is also created by
        /// mnuTransInLevel_Click.
        /// </summary>
        private void mnuKavAddLevel_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFLevel(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// The Kav conductivity item. It builds ClsBFConductivity, which the transmitter input
        /// conductivity item shares.
        /// </summary>
        private void mnuKavAddConductivity_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFConductivity(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// The Kav current item. It builds ClsBFCurrent, not the ClsBFCurrent_A that only the
        /// transmitter input A item creates.
        /// </summary>
        private void mnuKavAddCurrent_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFCurrent(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// The Kav percentage item. It builds ClsBFPercentage, as mnuTransInPercentage_Click does.
        /// </summary>
        private void mnuKavAddPercentage_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFPercentage(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// The Kav 0_01 percentage item. It builds ClsBFPercentage_0_01, which the transmitter
        /// input 0_01 item also creates.
        /// </summary>
        private void mnuKavAddPercentage0_01_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFPercentage_0_01(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// The Kav OSCI percentage item. It builds ClsBFPercentageOSCI, which the transmitter input
        /// OSCI item also creates.
        /// </summary>
        private void mnuKavAddPercentageOSCI_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFPercentageOSCI(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// Same base function type as mnuTransInTemperature_Click and mnuTemperatureAdd_Click
        /// create.
        /// </summary>
        private void MnuKavAddTemperature_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFTemperature(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Pattern for all calculation handlers below: the unit picks the class and the
        /// eCalculation in the item's Tag picks the operation. A sender that is not a
        /// ToolStripMenuItem gives a null tag, and the click does nothing.
        /// </summary>
        private void mnuCalcPress_mBar_Click(object sender, EventArgs e)
        {
            object tag = (sender as ToolStripMenuItem)?.Tag;
            // Example: a click on mnuCalcPres_mBarDiff whose Tag holds a boxed eCalculation binds
            // eCalc and adds one ClsBFCalcInPress_mBar built with it. The same item with a string
            // Tag adds nothing and shows no message.
            if (tag is eCalculation eCalc)
            {
                try
                {
                    // The eCalculation is the first constructor argument, ahead of the three
                    // controller members that every non-calculation handler passes.
                    base.AddBaseFunction(new ClsBFCalcInPress_mBar(eCalc, controller.Source, controller.ResMem, controller.FreeCSIs));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Wired to the five mnuCalcPress_cBar items. It builds ClsBFCalcInPress_cBar with the
        /// eCalculation taken from the clicked item's Tag.
        /// </summary>
        private void mnuCalcPress_cBar_Click(object sender, EventArgs e)
        {
            object tag = (sender as ToolStripMenuItem)?.Tag;
            if (tag is eCalculation eCalc)
            {
                try
                {
                    base.AddBaseFunction(new ClsBFCalcInPress_cBar(eCalc, controller.Source, controller.ResMem, controller.FreeCSIs));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Wired to the five mnuCalcPress_dBar items. It builds ClsBFCalcInPress_dBar using the
        /// same Tag check.
        /// </summary>
        private void mnuCalcPress_dBar_Click(object sender, EventArgs e)
        {
            object tag = (sender as ToolStripMenuItem)?.Tag;
            if (tag is eCalculation eCalc)
            {
                try
                {
                    base.AddBaseFunction(new ClsBFCalcInPress_dBar(eCalc, controller.Source, controller.ResMem, controller.FreeCSIs));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Wired to the five mnuCalcPress_Pa items. It builds ClsBFCalcInPress_Pascal; the item
        /// names use Pa while the handler and class use Pascal.
        /// </summary>
        private void mnuCalcPress_Pascal_Click(object sender, EventArgs e)
        {
            object tag = (sender as ToolStripMenuItem)?.Tag;
            if (tag is eCalculation eCalc)
            {
                try
                {
                    base.AddBaseFunction(new ClsBFCalcInPress_Pascal(eCalc, controller.Source, controller.ResMem, controller.FreeCSIs));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Wired to the five mnuCalcTemp items. It builds ClsBFCalcInTemp, the calculated
        /// counterpart of the ClsBFTemperature that three other items create.
        /// </summary>
        private void mnuCalcTemp_Click(object sender, EventArgs e)
        {
            object tag = (sender as ToolStripMenuItem)?.Tag;
            if (tag is eCalculation eCalc)
            {
                try
                {
                    base.AddBaseFunction(new ClsBFCalcInTemp(eCalc, controller.Source, controller.ResMem, controller.FreeCSIs));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Wired to the five mnuCalcVib items. It builds ClsBFCalcInVibration, whose unit matches
        /// mnuTransInVibration_Click.
        /// </summary>
        private void mnuCalcVib_Click(object sender, EventArgs e)
        {
            object tag = (sender as ToolStripMenuItem)?.Tag;
            if (tag is eCalculation eCalc)
            {
                try
                {
                    base.AddBaseFunction(new ClsBFCalcInVibration(eCalc, controller.Source, controller.ResMem, controller.FreeCSIs));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Wired to the five mnuCalcHVib items. It builds ClsBFCalcInHighVibration, a class
        /// separate from the plain vibration one.
        /// </summary>
        private void mnuCalcHVib_Click(object sender, EventArgs e)
        {
            object tag = (sender as ToolStripMenuItem)?.Tag;
            if (tag is eCalculation eCalc)
            {
                try
                {
                    base.AddBaseFunction(new ClsBFCalcInHighVibration(eCalc, controller.Source, controller.ResMem, controller.FreeCSIs));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Wired to the five mnuCalcLevel items. It builds ClsBFCalcInLevel from the Tag's
        /// eCalculation.
        /// </summary>
        private void mnuCalcLevel_Click(object sender, EventArgs e)
        {
            object tag = (sender as ToolStripMenuItem)?.Tag;
            if (tag is eCalculation eCalc)
            {
                try
                {
                    base.AddBaseFunction(new ClsBFCalcInLevel(eCalc, controller.Source, controller.ResMem, controller.FreeCSIs));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Wired to the five mnuCalcCond items. It builds ClsBFCalcInConductivity from the Tag's
        /// eCalculation.
        /// </summary>
        private void mnuCalcCond_Click(object sender, EventArgs e)
        {
            object tag = (sender as ToolStripMenuItem)?.Tag;
            if (tag is eCalculation eCalc)
            {
                try
                {
                    base.AddBaseFunction(new ClsBFCalcInConductivity(eCalc, controller.Source, controller.ResMem, controller.FreeCSIs));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Wired to the five mnuCalcFlow items. It builds ClsBFCalcInFlow, the calculated form of
        /// the plain flow unit.
        /// </summary>
        private void mnuCalcFlow_Click(object sender, EventArgs e)
        {
            object tag = (sender as ToolStripMenuItem)?.Tag;
            if (tag is eCalculation eCalc)
            {
                try
                {
                    base.AddBaseFunction(new ClsBFCalcInFlow(eCalc, controller.Source, controller.ResMem, controller.FreeCSIs));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Wired to the five mnuCalcHFlow items. It builds ClsBFCalcInHighFlow, separate from the
        /// plain flow class.
        /// </summary>
        private void mnuCalcHFlow_Click(object sender, EventArgs e)
        {
            object tag = (sender as ToolStripMenuItem)?.Tag;
            if (tag is eCalculation eCalc)
            {
                try
                {
                    base.AddBaseFunction(new ClsBFCalcInHighFlow(eCalc, controller.Source, controller.ResMem, controller.FreeCSIs));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Wired to the five mnuCalcFlow_m3h items. It builds ClsBFCalcInFlow_m3h from the Tag's
        /// eCalculation.
        /// </summary>
        private void mnuCalcFlow_m3h_Click(object sender, EventArgs e)
        {
            object tag = (sender as ToolStripMenuItem)?.Tag;
            if (tag is eCalculation eCalc)
            {
                try
                {
                    base.AddBaseFunction(new ClsBFCalcInFlow_m3h(eCalc, controller.Source, controller.ResMem, controller.FreeCSIs));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Wired to the five mnuCalcFlow_0_0001m3h items. It builds ClsBFCalcInFlow_0_0001m3h from
        /// the Tag's eCalculation.
        /// </summary>
        private void mnuCalcFlow_0_0001m3h_Click(object sender, EventArgs e)
        {
            object tag = (sender as ToolStripMenuItem)?.Tag;
            if (tag is eCalculation eCalc)
            {
                try
                {
                    base.AddBaseFunction(new ClsBFCalcInFlow_0_0001m3h(eCalc, controller.Source, controller.ResMem, controller.FreeCSIs));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Wired to the five mnuCalcCurr items. It builds ClsBFCalcInCurrent; the A variant has its
        /// own handler below.
        /// </summary>
        private void mnuCalcCurr_Click(object sender, EventArgs e)
        {
            object tag = (sender as ToolStripMenuItem)?.Tag;
            if (tag is eCalculation eCalc)
            {
                try
                {
                    base.AddBaseFunction(new ClsBFCalcInCurrent(eCalc, controller.Source, controller.ResMem, controller.FreeCSIs));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Wired to the five mnuCalcCurrA items. It builds ClsBFCalcInCurrent_A from the Tag's
        /// eCalculation.
        /// </summary>
        private void mnuCalcCurr_A_Click(object sender, EventArgs e)
        {
            object tag = (sender as ToolStripMenuItem)?.Tag;
            if (tag is eCalculation eCalc)
            {
                try
                {
                    base.AddBaseFunction(new ClsBFCalcInCurrent_A(eCalc, controller.Source, controller.ResMem, controller.FreeCSIs));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Wired to the five mnuCalcSpeed items. It builds ClsBFCalcInSpeed from the Tag's
        /// eCalculation.
        /// </summary>
        private void mnuCalcSpeed_Click(object sender, EventArgs e)
        {
            object tag = (sender as ToolStripMenuItem)?.Tag;
            if (tag is eCalculation eCalc)
            {
                try
                {
                    base.AddBaseFunction(new ClsBFCalcInSpeed(eCalc, controller.Source, controller.ResMem, controller.FreeCSIs));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Wired to the five mnuCalcHSpeed items. It builds ClsBFCalcInHighSpeed, separate from the
        /// plain speed class.
        /// </summary>
        private void mnuCalcHSpeed_Click(object sender, EventArgs e)
        {
            object tag = (sender as ToolStripMenuItem)?.Tag;
            if (tag is eCalculation eCalc)
            {
                try
                {
                    base.AddBaseFunction(new ClsBFCalcInHighSpeed(eCalc, controller.Source, controller.ResMem, controller.FreeCSIs));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Wired to the five mnuCalcVelocity items. It builds ClsBFCalcInVelocity from the Tag's
        /// eCalculation.
        /// </summary>
        private void mnuCalcVelocity_Click(object sender, EventArgs e)
        {
            object tag = (sender as ToolStripMenuItem)?.Tag;
            if (tag is eCalculation eCalc)
            {
                try
                {
                    base.AddBaseFunction(new ClsBFCalcInVelocity(eCalc, controller.Source, controller.ResMem, controller.FreeCSIs));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Wired to the five mnuCalcPct items. It builds ClsBFCalcInPercentage from the Tag's
        /// eCalculation.
        /// </summary>
        private void mnuCalcPct_Click(object sender, EventArgs e)
        {
            object tag = (sender as ToolStripMenuItem)?.Tag;
            if (tag is eCalculation eCalc)
            {
                try
                {
                    base.AddBaseFunction(new ClsBFCalcInPercentage(eCalc, controller.Source, controller.ResMem, controller.FreeCSIs));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Wired to the five mnuCalcPctCent items. Although named Cent, it builds
        /// ClsBFCalcInPercentage_0_01.
        /// </summary>
        private void mnuCalcPctCent_Click(object sender, EventArgs e)
        {
            object tag = (sender as ToolStripMenuItem)?.Tag;
            if (tag is eCalculation eCalc)
            {
                try
                {
                    base.AddBaseFunction(new ClsBFCalcInPercentage_0_01(eCalc, controller.Source, controller.ResMem, controller.FreeCSIs));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Wired to the five mnuCalcPctOSCI items. It builds ClsBFCalcInPercentageOSCI from the
        /// Tag's eCalculation.
        /// </summary>
        private void mnuCalcPctOSCI_Click(object sender, EventArgs e)
        {
            object tag = (sender as ToolStripMenuItem)?.Tag;
            if (tag is eCalculation eCalc)
            {
                try
                {
                    base.AddBaseFunction(new ClsBFCalcInPercentageOSCI(eCalc, controller.Source, controller.ResMem, controller.FreeCSIs));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Wired to the five mnuCalcConc items. It builds ClsBFCalcInConcentration_ppm; the 001ppm
        /// variant has its own handler.
        /// </summary>
        private void mnuCalcConc_Click(object sender, EventArgs e)
        {
            object tag = (sender as ToolStripMenuItem)?.Tag;
            if (tag is eCalculation eCalc)
            {
                try
                {
                    base.AddBaseFunction(new ClsBFCalcInConcentration_ppm(eCalc, controller.Source, controller.ResMem, controller.FreeCSIs));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Wired to the five mnuCalcConc001ppm items. It builds ClsBFCalcInConcentration_001ppm
        /// from the Tag's eCalculation.
        /// </summary>
        private void mnuCalcConc001ppm_Click(object sender, EventArgs e)
        {
            object tag = (sender as ToolStripMenuItem)?.Tag;
            if (tag is eCalculation eCalc)
            {
                try
                {
                    base.AddBaseFunction(new ClsBFCalcInConcentration_001ppm(eCalc, controller.Source, controller.ResMem, controller.FreeCSIs));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Wired to the five mnuCalcPower items. It builds ClsBFCalcInPower from the Tag's
        /// eCalculation.
        /// </summary>
        private void mnuCalcPower_Click(object sender, EventArgs e)
        {
            object tag = (sender as ToolStripMenuItem)?.Tag;
            if (tag is eCalculation eCalc)
            {
                try
                {
                    base.AddBaseFunction(new ClsBFCalcInPower(eCalc, controller.Source, controller.ResMem, controller.FreeCSIs));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Wired to the five mnuCalcNoUnit items. It builds ClsBFCalcInNoUnit, the last calculation
        /// class in this file.
        /// </summary>
        private void mnuCalcNoUnit_Click(object sender, EventArgs e)
        {
            object tag = (sender as ToolStripMenuItem)?.Tag;
            if (tag is eCalculation eCalc)
            {
                try
                {
                    base.AddBaseFunction(new ClsBFCalcInNoUnit(eCalc, controller.Source, controller.ResMem, controller.FreeCSIs));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        private void btDOShowSupportedFunctions_Click(object sender, EventArgs e)
        {
            // nameof(eTextTypes.DIGOUT) yields "DIGOUT", the same string
            // eTextTypes.DIGOUT.ToString() gives in Initialize. A null link ends the click without
            // selecting anything.
            var link = controller.Source.SelectMPLinkCompatibleParam(@"Supported Digital Output Functions", new string[] { nameof(eTextTypes.DIGOUT) });
            if (link == null) return;
            // Only the link's Function is used. It is handed to the editor, whose TryToSelect
            // decides what happens next.
            controllerEditor.TryToSelect(link.Function);
        }

        /// <summary>
        /// The transmitter input mBar pressure item. It creates the same class as the Kav mBar
        /// item, with the same message-box error handling.
        /// </summary>
        private void mnuTransInPressure_mBar_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFPress_mBar(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// The transmitter input cBar pressure item. It builds ClsBFPress_cBar, which the Kav cBar
        /// item shares.
        /// </summary>
        private void mnuTransInPressure_cBar_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFPress_cBar(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// The transmitter input dBar pressure item. It builds ClsBFPress_dBar, as the Kav dBar
        /// item does.
        /// </summary>
        private void mnuTransInPressure_dBar_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFPress_dBar(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Wired to mnuTransInPressure_Pa. It builds ClsBFPress_Pascal, which the Kav Pascal item
        /// also creates.
        /// </summary>
        private void mnuTransInPressure_Pa_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFPress_Pascal(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// The transmitter input temperature item, one of three items that build ClsBFTemperature.
        /// </summary>
        private void mnuTransInTemperature_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFTemperature(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Builds ClsBFVibration. No Kav item creates this class.
        /// </summary>
        private void mnuTransInVibration_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFVibration(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Wired to mnuTransInHighVib. It builds ClsBFHighVibration, separate from ClsBFVibration.
        /// </summary>
        private void mnuTransInHighVibration_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFHighVibration(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Builds ClsBFLevel, which the Kav level item also creates.
        /// </summary>
        private void mnuTransInLevel_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFLevel(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Builds ClsBFConductivity, which the Kav conductivity item shares.
        /// </summary>
        private void mnuTransInConductivity_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFConductivity(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Builds the plain ClsBFFlow. The 0_1lm, high, m3h and 0_0001m3h flows each use their own
        /// class and handler.
        /// </summary>
        private void mnuTransInFlow_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFFlow(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Builds ClsBFCurrent, which the Kav current item also creates.
        /// </summary>
        private void mnuTransInCurrent_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFCurrent(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Builds ClsBFCurrent_A. This is the only non-calculation handler that creates this class.
        /// </summary>
        private void mnuTransInCurrent_A_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFCurrent_A(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Builds ClsBFSpeed, the input counterpart of the ClsBFSpeedOut created by the output
        /// speed item.
        /// </summary>
        private void mnuTransInSpeed_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFSpeed(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Builds ClsBFHighSpeed, separate from the plain speed class.
        /// </summary>
        private void mnuTransInHighSpeed_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFHighSpeed(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Builds ClsBFVelocity. Its calculation counterpart is mnuCalcVelocity_Click.
        /// </summary>
        private void mnuTransInVelocity_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFVelocity(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Builds ClsBFPercentage, which the Kav percentage item also creates.
        /// </summary>
        private void mnuTransInPercentage_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFPercentage(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Builds ClsBFPercentage_0_01, shared with the Kav 0_01 percentage item.
        /// </summary>
        private void mnuTransInPercentage_0_01_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFPercentage_0_01(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Builds ClsBFConcentration_ppm. The 001ppm unit has its own handler below.
        /// </summary>
        private void mnuTransInConcentration_ppm_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFConcentration_ppm(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Builds ClsBFConcentration_001ppm with the same error handling as the other transmitter
        /// inputs.
        /// </summary>
        private void mnuTransInConcentration_001ppm_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFConcentration_001ppm(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Builds ClsBFPercentageOSCI, which the Kav OSCI percentage item shares.
        /// </summary>
        private void mnuTransInPercentageOSCI_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFPercentageOSCI(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Builds ClsBFHighFlow, separate from the plain flow class.
        /// </summary>
        private void mnuTransInHighFlow_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFHighFlow(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Builds ClsBFFlow_m3h. Its calculation counterpart is mnuCalcFlow_m3h_Click.
        /// </summary>
        private void mnuTransInFlow_m3h_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFFlow_m3h(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Builds ClsBFFlow_0_0001m3h. Its calculation counterpart is mnuCalcFlow_0_0001m3h_Click.
        /// </summary>
        private void mnuTransInFlow_0_0001m3h_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFFlow_0_0001m3h(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Builds ClsBFPower. Its calculation counterpart is mnuCalcPower_Click.
        /// </summary>
        private void mnuTransInPower_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFPower(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Builds ClsBFNoUnit. Its calculation counterpart is mnuCalcNoUnit_Click.
        /// </summary>
        private void mnuTransInNoUnit_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFNoUnit(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void btShowSupportedCurrentOuts_Click(object sender, EventArgs e)
        {
            // Same pattern as the digital output button, for the OUTCURR text type.
            var link = controller.Source.SelectMPLinkCompatibleParam(@"Supported Current Output Functions", new string[] { nameof(eTextTypes.OUTCURR) });
            if (link == null) return;
            controllerEditor.TryToSelect(link.Function);
        }
        /// <summary>
        /// Uses the OUTPERCT text type under its own parameter name. Like the other two buttons, it
        /// has no try/catch around the lookup.
        /// </summary>
        private void btShowSupportedPerctOuts_Click(object sender, EventArgs e)
        {
            var link = controller.Source.SelectMPLinkCompatibleParam(@"Supported Percentage Output Functions", new string[] { nameof(eTextTypes.OUTPERCT) });
            if (link == null) return;
            controllerEditor.TryToSelect(link.Function);
        }

        /// <summary>
        /// Wired to the µA item. The mA and A items use their own handlers and classes.
        /// </summary>
        private void mnuAnOutCurrent_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFCurrentOut(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Reached from the mA item, enabled only with OUTCURR. Errors are shown in a message box.
        /// </summary>
        private void mnuAnOutCurrent_mA_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFCurrentOut_mA(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Reached from the A item under the same OUTCURR gate. It builds ClsBFCurrentOut_A.
        /// </summary>
        private void mnuAnOutCurrent_A_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFCurrentOut_A(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Reached from the percentage output item in the current group, gated by OUTPERCT.
        /// </summary>
        private void mnuAnOutPerc_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFPercentageOut(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Reached from the pressure output item, which needs OUTPRES and a vAnaOut of at least 2.
        /// </summary>
        private void mnuAnOutPress_mBar_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFPres_mBarOut(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Reached from the speed output item, which needs OUTSPEED and a vAnaOut of at least 2.
        /// </summary>
        private void mnuAnOutSpeed_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFSpeedOut(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Reached only from the voltage group, which is visible only for module names containing
        /// "IO5".
        /// </summary>
        private void mnuAnOutVoltage_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFVoltageOut(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Reached from the 0-10V percentage item in the voltage group. It builds
        /// ClsBFPercentageOutVoltage, not the ClsBFPercentageOut of the current group.
        /// </summary>
        private void mnuAnOutPerc010_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFPercentageOutVoltage(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Reached from mnuAddSPM, enabled only when the SPM text type exists and the IO has no
        /// function yet.
        /// </summary>
        private void mnuAddSPM_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFSpm(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Reached from the FIT Add item, which has no text-type gate. Errors are shown in a
        /// message box.
        /// </summary>
        private void tsmiAddFITChannel_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFFITChannel(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// There is no try/catch here, so an exception from the constructor or AddBaseFunction
        /// leaves the click handler. The same holds for the percentage stepper motor handler and
        /// the CAN handlers below.
        /// </summary>
        private void mnuAddStepperMotor_Click(object sender, EventArgs e)
        {
            base.AddBaseFunction(new ClsBFStepperMotor(controller.Source, controller.ResMem, controller.FreeCSIs));
        }

        /// <summary>
        /// Reached from the second stepper motor Add item, which no text type gates. It builds
        /// ClsBFStepperMotorPercentage.
        /// </summary>
        private void mnuAddStepperMotorPercentage_Click(object sender, EventArgs e)
        {
            base.AddBaseFunction(new ClsBFStepperMotorPercentage(controller.Source, controller.ResMem, controller.FreeCSIs));
        }

        /// <summary>
        /// Creates the same ClsBFTemperature type as the Kavlico and transmitter input temperature
        /// entries.
        /// </summary>
        private void mnuTemperatureAdd_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFTemperature(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Wired to mnuDiginAdd in InitializeComponent. It can be reached only if DIGIN was found
        /// and the IO has no function yet.
        /// </summary>
        private void mnuDiginAdd_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFDigIn(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Wired to mnuDigoutAdd. It can be reached only if DIGOUT was found and the IO has no
        /// function yet.
        /// </summary>
        private void mnuDigoutAdd_Click(object sender, EventArgs e)
        {
            try
            {
                base.AddBaseFunction(new ClsBFDigOut(controller.Source, controller.ResMem, controller.FreeCSIs));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// These three create types from telvedor.PF.Base_Functions.Can and likewise have no
        /// try/catch.
        /// </summary>
        private void tsmiCANInPressure_mBar_Click(object sender, EventArgs e)
        {
            base.AddBaseFunction(new telvedor.PF.Base_Functions.Can.ClsBFCANPress_mBar(controller.Source, controller.ResMem, controller.FreeCSIs));
        }
        /// <summary>
        /// Wired to tsmiCANInTemperature in Initialize. It builds ClsBFCANTemperature from the Can
        /// namespace.
        /// </summary>
        private void tsmiCANInTemperature_Click(object sender, EventArgs e)
        {
            base.AddBaseFunction(new telvedor.PF.Base_Functions.Can.ClsBFCANTemperature(controller.Source, controller.ResMem, controller.FreeCSIs));
        }
        /// <summary>
        /// Wired to tsmiCANInPercentage_0_1 in Initialize. It builds ClsBFCANPercentage_0_1.
        /// </summary>
        private void tsmiCANInPercentage_0_1_Click(object sender, EventArgs e)
        {
            base.AddBaseFunction(new telvedor.PF.Base_Functions.Can.ClsBFCANPercentage_0_1(controller.Source, controller.ResMem, controller.FreeCSIs));
        }
        /// <summary>
        /// The six context menus disposed below were created with this.components. On the disposing
        /// path they have therefore already been disposed once before these calls. The explicit
        /// calls run whether disposing is true or false.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			// Only the disposing path releases the container and the components added to it.
			if (disposing && this.components != null)
			{
				// The container holds all eight context menus created with it. mnuPSS and
				// mnuModuleSettings are released only through this call, because the explicit
				// calls below do not name them.
				this.components.Dispose();
			}
			base.Dispose(disposing);
            // Runs after base.Dispose. These fields must still be non-null here or the call
            // throws.
            mnuDigIn.Dispose();
            mnuDigOut.Dispose();
            mnuFITChannel.Dispose();
            mnuStepperMotor.Dispose();
            mnuSPM.Dispose();
            mnuTransmitterOut.Dispose();
		}
		/// <summary>
		/// Each menu is created with this.components, so disposing that container disposes the
		/// menus. The Tag values set here are read by IoMenuDroppedDown, which needs an
		/// IOContextMenuItems Tag on every top-level ToolStripMenuItem of an IO menu. The module
		/// settings items reuse the PSS Click handlers.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(UcModule));
            this.mnuDigIn = new ContextMenuStrip(this.components);
            this.mnuDiginAdd = new ToolStripMenuItem();
            this.mnuIoRemoveAllFunctionsDI = new ToolStripMenuItem();
            this.toolStripSeparator7 = new ToolStripSeparator();
            this.mnuDigInLock = new ToolStripMenuItem();
            this.mnuPSS = new ContextMenuStrip(this.components);
            this.mnuFuncAddDataset = new ToolStripMenuItem();
            this.mnuFunctionRename = new ToolStripMenuItem();
            this.toolStripMenuItem3 = new ToolStripSeparator();
            this.mnuFunctionMoveCopy = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.mnuRemoveAllFuncDatasets = new ToolStripMenuItem();
            this.mnuFunctionRemove = new ToolStripMenuItem();
            this.mnuDigOut = new ContextMenuStrip(this.components);
            this.mnuDigoutAdd = new ToolStripMenuItem();
            this.mnuIoRemoveAllFunctionsDO = new ToolStripMenuItem();
            this.toolStripSeparator6 = new ToolStripSeparator();
            this.mnuDigOutLock = new ToolStripMenuItem();
            this.mnuTransmitterOut = new ContextMenuStrip(this.components);
            this.tsmiTOAddFunction = new ToolStripMenuItem();
            this.mnuAddAnOutCurrentGroup = new ToolStripMenuItem();
            this.mnuAnOutCurrent_µA = new ToolStripMenuItem();
            this.mnuAnOutCurrent_mA = new ToolStripMenuItem();
            this.mnuAnOutCurrent_A = new ToolStripMenuItem();
            this.mnuAnOutPerc = new ToolStripMenuItem();
            this.mnuAnOutPress_mBar = new ToolStripMenuItem();
            this.mnuAnOutSpeed = new ToolStripMenuItem();
            this.mnuAddAnOutVoltageGroup = new ToolStripMenuItem();
            this.mnuAnOutVoltage = new ToolStripMenuItem();
            this.mnuAnOutPerc010 = new ToolStripMenuItem();
            this.mnuIoRemoveAllFunctionsTO = new ToolStripMenuItem();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.mnuTransmitterOutLock = new ToolStripMenuItem();
            this.mnuSPM = new ContextMenuStrip(this.components);
            this.mnuAddSPM = new ToolStripMenuItem();
            this.mnuSpmRemoveAll = new ToolStripMenuItem();
            this.mnuStepperMotor = new ContextMenuStrip(this.components);
            this.mnuAddStepperMotor = new ToolStripMenuItem();
            this.mnuAddStepperMotorPercentage = new ToolStripMenuItem();
            this.mnuRemoveAllStepperMotors = new ToolStripMenuItem();
            this.mnuModuleSettings = new ContextMenuStrip(this.components);
            this.mnuModuleSettingAddDataset = new ToolStripMenuItem();
            this.toolStripSeparator9 = new ToolStripSeparator();
            this.mnuModuleSettingRename = new ToolStripMenuItem();
            this.toolStripSeparator10 = new ToolStripSeparator();
            this.mnuRemoveAllModuleSettingDatasets = new ToolStripMenuItem();
            this.mnuFITChannel = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiAddFITChannel = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiFITChannelRemoveAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tabOverviewIO.SuspendLayout();
            this.tabKavlico.SuspendLayout();
            this.tabPT1000.SuspendLayout();
            this.tabDI.SuspendLayout();
            this.tabDO.SuspendLayout();
            this.tabCalcIn.SuspendLayout();
            this.tabTransmitterIn.SuspendLayout();
            this.tabTransmitterOutput.SuspendLayout();
            this.tabSPM.SuspendLayout();
            this.tabStepperMotor.SuspendLayout();
            this.tabCANInputs.SuspendLayout();
            this.tabCANSettings.SuspendLayout();
            this.tabFITChannel.SuspendLayout();
            this.mnuDigIn.SuspendLayout();
            this.mnuPSS.SuspendLayout();
            this.mnuDigOut.SuspendLayout();
            this.mnuTransmitterOut.SuspendLayout();
            this.mnuSPM.SuspendLayout();
            this.mnuStepperMotor.SuspendLayout();
            this.mnuModuleSettings.SuspendLayout();
            this.mnuFITChannel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabOverviewIO
            // 
            this.tabOverviewIO.Size = new System.Drawing.Size(261, 403);
            // 
            // treeKavlico
            // 
            this.treeKavlico.LineColor = System.Drawing.Color.Black;
            this.treeKavlico.Size = new System.Drawing.Size(209, 389);
            // 
            // tabKavlico
            // 
            this.tabKavlico.Location = new System.Drawing.Point(42, 4);
            this.tabKavlico.Size = new System.Drawing.Size(215, 395);
            // 
            // tabPT1000
            // 
            this.tabPT1000.Location = new System.Drawing.Point(23, 4);
            this.tabPT1000.Size = new System.Drawing.Size(304, 502);
            // 
            // treePT1000
            // 
            this.treePT1000.Size = new System.Drawing.Size(298, 496);
            // 
            // tabDI
            // 
            this.tabDI.Location = new System.Drawing.Point(23, 4);
            this.tabDI.Size = new System.Drawing.Size(304, 502);
            // 
            // treeDI
            // 
            this.treeDI.Size = new System.Drawing.Size(298, 496);
            // 
            // tabDO
            // 
            this.tabDO.Location = new System.Drawing.Point(23, 4);
            this.tabDO.Size = new System.Drawing.Size(304, 502);
            // 
            // treeDO
            // 
            this.treeDO.Size = new System.Drawing.Size(336, 459);
            // 
            // tabCalcIn
            // 
            this.tabCalcIn.Location = new System.Drawing.Point(23, 4);
            this.tabCalcIn.Size = new System.Drawing.Size(304, 502);
            // 
            // treeCalcInput
            // 
            this.treeCalcInput.Size = new System.Drawing.Size(298, 496);
            // 
            // tabTransmitterIn
            // 
            this.tabTransmitterIn.Location = new System.Drawing.Point(23, 4);
            this.tabTransmitterIn.Size = new System.Drawing.Size(304, 502);
            // 
            // treeTransmitterInputs
            // 
            this.treeTransmitterInputs.Size = new System.Drawing.Size(298, 496);
            // 
            // tabTransmitterOutput
            // 
            this.tabTransmitterOutput.Location = new System.Drawing.Point(23, 4);
            this.tabTransmitterOutput.Size = new System.Drawing.Size(304, 502);
            // 
            // treeTransmitterOutput
            // 
            this.treeTransmitterOutput.Size = new System.Drawing.Size(336, 431);
            // 
            // tabSPM
            // 
            this.tabSPM.Location = new System.Drawing.Point(23, 4);
            this.tabSPM.Size = new System.Drawing.Size(304, 502);
            // 
            // treeSPM
            // 
            this.treeSPM.Size = new System.Drawing.Size(298, 496);
            // 
            // tabStepperMotor
            // 
            this.tabStepperMotor.Location = new System.Drawing.Point(23, 4);
            this.tabStepperMotor.Size = new System.Drawing.Size(304, 502);
            // 
            // treeStepperMotor
            // 
            this.treeStepperMotor.Size = new System.Drawing.Size(298, 496);
            // 
            // tabCANInputs
            // 
            this.tabCANInputs.Location = new System.Drawing.Point(23, 4);
            this.tabCANInputs.Size = new System.Drawing.Size(304, 502);
            // 
            // treeCANInputs
            // 
            this.treeCANInputs.Size = new System.Drawing.Size(298, 496);
            // 
            // mnuDigIn
            // 
            this.mnuDigIn.Items.AddRange(new ToolStripItem[] {
            this.mnuDiginAdd,
            this.mnuIoRemoveAllFunctionsDI,
            this.toolStripSeparator7,
            this.mnuDigInLock});
            this.mnuDigIn.Name = "mnuIO";
            this.mnuDigIn.Size = new System.Drawing.Size(186, 76);
            // 
            // mnuDiginAdd
            // 
            this.mnuDiginAdd.Image = ((Image)(resources.GetObject("mnuDiginAdd.Image")));
            this.mnuDiginAdd.ImageTransparentColor = System.Drawing.SystemColors.Control;
            this.mnuDiginAdd.Name = "mnuDiginAdd";
            this.mnuDiginAdd.Size = new System.Drawing.Size(185, 22);
            this.mnuDiginAdd.Tag = IOContextMenuItems.Add;
            this.mnuDiginAdd.Text = "Add Digital Input";
            this.mnuDiginAdd.Click += new EventHandler(this.mnuDiginAdd_Click);
            // 
            // mnuIoRemoveAllFunctionsDI
            // 
            this.mnuIoRemoveAllFunctionsDI.Image = ((Image)(resources.GetObject("mnuIoRemoveAllFunctionsDI.Image")));
            this.mnuIoRemoveAllFunctionsDI.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.mnuIoRemoveAllFunctionsDI.Name = "mnuIoRemoveAllFunctionsDI";
            this.mnuIoRemoveAllFunctionsDI.Size = new System.Drawing.Size(185, 22);
            this.mnuIoRemoveAllFunctionsDI.Tag = IOContextMenuItems.Remove;
            this.mnuIoRemoveAllFunctionsDI.Text = "Remove Digital Input";
            this.mnuIoRemoveAllFunctionsDI.Click += new EventHandler(this.mnuIoRemoveAllBaseFunctions_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(182, 6);
            // 
            // mnuDigInLock
            // 
            this.mnuDigInLock.Image = ((Image)(resources.GetObject("mnuDigInLock.Image")));
            this.mnuDigInLock.Name = "mnuDigInLock";
            this.mnuDigInLock.Size = new System.Drawing.Size(185, 22);
            this.mnuDigInLock.Tag = IOContextMenuItems.Lock;
            this.mnuDigInLock.Text = "Lock";
            this.mnuDigInLock.Click += new EventHandler(this.IoMnuBlock_Clicked);
            // 
            // mnuPSS
            // 
            this.mnuPSS.Items.AddRange(new ToolStripItem[] {
            this.mnuFuncAddDataset,
            this.mnuFunctionRename,
            this.toolStripMenuItem3,
            this.mnuFunctionMoveCopy,
            this.toolStripSeparator1,
            this.mnuRemoveAllFuncDatasets,
            this.mnuFunctionRemove});
            this.mnuPSS.Name = "mnuIO";
            this.mnuPSS.Size = new System.Drawing.Size(190, 126);
            this.mnuPSS.Opening += new CancelEventHandler(this.mnuFunction_Opening);
            // 
            // mnuFuncAddDataset
            // 
            this.mnuFuncAddDataset.Image = ((Image)(resources.GetObject("mnuFuncAddDataset.Image")));
            this.mnuFuncAddDataset.ImageTransparentColor = System.Drawing.SystemColors.Control;
            this.mnuFuncAddDataset.Name = "mnuFuncAddDataset";
            this.mnuFuncAddDataset.Size = new System.Drawing.Size(189, 22);
            this.mnuFuncAddDataset.Text = "Add Dataset";
            this.mnuFuncAddDataset.Click += new EventHandler(this.mnuFuncAddDataset_Click);
            // 
            // mnuFunctionRename
            // 
            this.mnuFunctionRename.Image = ((Image)(resources.GetObject("mnuFunctionRename.Image")));
            this.mnuFunctionRename.Name = "mnuFunctionRename";
            this.mnuFunctionRename.Size = new System.Drawing.Size(189, 22);
            this.mnuFunctionRename.Text = "Rename";
            this.mnuFunctionRename.Click += new EventHandler(this.mnuFunctionRename_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(186, 6);
            // 
            // mnuFunctionMoveCopy
            // 
            this.mnuFunctionMoveCopy.Image = ((Image)(resources.GetObject("mnuFunctionMoveCopy.Image")));
            this.mnuFunctionMoveCopy.Name = "mnuFunctionMoveCopy";
            this.mnuFunctionMoveCopy.Size = new System.Drawing.Size(189, 22);
            this.mnuFunctionMoveCopy.Text = "Move / Copy";
            this.mnuFunctionMoveCopy.Click += new EventHandler(this.mnuFunctionMoveCopy_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(186, 6);
            // 
            // mnuRemoveAllFuncDatasets
            // 
            this.mnuRemoveAllFuncDatasets.Image = ((Image)(resources.GetObject("mnuRemoveAllFuncDatasets.Image")));
            this.mnuRemoveAllFuncDatasets.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.mnuRemoveAllFuncDatasets.Name = "mnuRemoveAllFuncDatasets";
            this.mnuRemoveAllFuncDatasets.Size = new System.Drawing.Size(189, 22);
            this.mnuRemoveAllFuncDatasets.Text = "Remove dataset";
            this.mnuRemoveAllFuncDatasets.Click += new EventHandler(this.mnuRemoveAllFuncDatasets_Click);
            // 
            // mnuFunctionRemove
            // 
            this.mnuFunctionRemove.Image = ((Image)(resources.GetObject("mnuFunctionRemove.Image")));
            this.mnuFunctionRemove.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.mnuFunctionRemove.Name = "mnuFunctionRemove";
            this.mnuFunctionRemove.Size = new System.Drawing.Size(189, 22);
            this.mnuFunctionRemove.Text = "Remove this Function";
            this.mnuFunctionRemove.Click += new EventHandler(this.mnuFunctionRemove_Click);
            // 
            // mnuDigOut
            // 
            this.mnuDigOut.Items.AddRange(new ToolStripItem[] {
            this.mnuDigoutAdd,
            this.mnuIoRemoveAllFunctionsDO,
            this.toolStripSeparator6,
            this.mnuDigOutLock});
            this.mnuDigOut.Name = "mnuIO";
            this.mnuDigOut.Size = new System.Drawing.Size(196, 76);
            // 
            // mnuDigoutAdd
            // 
            this.mnuDigoutAdd.Image = ((Image)(resources.GetObject("mnuDigoutAdd.Image")));
            this.mnuDigoutAdd.ImageTransparentColor = System.Drawing.SystemColors.Control;
            this.mnuDigoutAdd.Name = "mnuDigoutAdd";
            this.mnuDigoutAdd.Size = new System.Drawing.Size(195, 22);
            this.mnuDigoutAdd.Tag = IOContextMenuItems.Add;
            this.mnuDigoutAdd.Text = "Add Digital Output";
            this.mnuDigoutAdd.Click += new EventHandler(this.mnuDigoutAdd_Click);
            // 
            // mnuIoRemoveAllFunctionsDO
            // 
            this.mnuIoRemoveAllFunctionsDO.Image = ((Image)(resources.GetObject("mnuIoRemoveAllFunctionsDO.Image")));
            this.mnuIoRemoveAllFunctionsDO.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.mnuIoRemoveAllFunctionsDO.Name = "mnuIoRemoveAllFunctionsDO";
            this.mnuIoRemoveAllFunctionsDO.Size = new System.Drawing.Size(195, 22);
            this.mnuIoRemoveAllFunctionsDO.Tag = IOContextMenuItems.Remove;
            this.mnuIoRemoveAllFunctionsDO.Text = "Remove Digital Output";
            this.mnuIoRemoveAllFunctionsDO.Click += new EventHandler(this.mnuIoRemoveAllBaseFunctions_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(192, 6);
            // 
            // mnuDigOutLock
            // 
            this.mnuDigOutLock.Image = ((Image)(resources.GetObject("mnuDigOutLock.Image")));
            this.mnuDigOutLock.Name = "mnuDigOutLock";
            this.mnuDigOutLock.Size = new System.Drawing.Size(195, 22);
            this.mnuDigOutLock.Tag = IOContextMenuItems.Lock;
            this.mnuDigOutLock.Text = "Lock";
            this.mnuDigOutLock.Click += new EventHandler(this.IoMnuBlock_Clicked);
            // 
            // mnuTransmitterOut
            // 
            this.mnuTransmitterOut.Items.AddRange(new ToolStripItem[] {
            this.tsmiTOAddFunction,
            this.mnuIoRemoveAllFunctionsTO,
            this.toolStripSeparator4,
            this.mnuTransmitterOutLock});
            this.mnuTransmitterOut.Name = "mnuIO";
            this.mnuTransmitterOut.Size = new System.Drawing.Size(221, 76);
            // 
            // tsmiTOAddFunction
            // 
            this.tsmiTOAddFunction.DropDownItems.AddRange(new ToolStripItem[] {
            this.mnuAddAnOutCurrentGroup,
            this.mnuAddAnOutVoltageGroup});
            this.tsmiTOAddFunction.Image = ((Image)(resources.GetObject("tsmiTOAddFunction.Image")));
            this.tsmiTOAddFunction.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.tsmiTOAddFunction.Name = "tsmiTOAddFunction";
            this.tsmiTOAddFunction.Size = new System.Drawing.Size(220, 22);
            this.tsmiTOAddFunction.Tag = IOContextMenuItems.Add;
            this.tsmiTOAddFunction.Text = "Add";
            // 
            // mnuAddAnOutCurrentGroup
            // 
            this.mnuAddAnOutCurrentGroup.DropDownItems.AddRange(new ToolStripItem[] {
            this.mnuAnOutCurrent_µA,
            this.mnuAnOutCurrent_mA,
            this.mnuAnOutCurrent_A,
            this.mnuAnOutPerc,
            this.mnuAnOutPress_mBar,
            this.mnuAnOutSpeed});
            this.mnuAddAnOutCurrentGroup.Name = "mnuAddAnOutCurrentGroup";
            this.mnuAddAnOutCurrentGroup.Size = new System.Drawing.Size(114, 22);
            this.mnuAddAnOutCurrentGroup.Text = "Current";
            // 
            // mnuAnOutCurrent_µA
            // 
            this.mnuAnOutCurrent_µA.Image = ((Image)(resources.GetObject("mnuAnOutCurrent_µA.Image")));
            this.mnuAnOutCurrent_µA.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuAnOutCurrent_µA.Name = "mnuAnOutCurrent_µA";
            this.mnuAnOutCurrent_µA.Size = new System.Drawing.Size(167, 22);
            this.mnuAnOutCurrent_µA.Text = "Current Out (µA)";
            this.mnuAnOutCurrent_µA.Click += new EventHandler(this.mnuAnOutCurrent_Click);
            // 
            // mnuAnOutCurrent_mA
            // 
            this.mnuAnOutCurrent_mA.Image = ((Image)(resources.GetObject("mnuAnOutCurrent_mA.Image")));
            this.mnuAnOutCurrent_mA.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuAnOutCurrent_mA.Name = "mnuAnOutCurrent_mA";
            this.mnuAnOutCurrent_mA.Size = new System.Drawing.Size(167, 22);
            this.mnuAnOutCurrent_mA.Text = "Current Out (mA)";
            this.mnuAnOutCurrent_mA.Click += new EventHandler(this.mnuAnOutCurrent_mA_Click);
            // 
            // mnuAnOutCurrent_A
            // 
            this.mnuAnOutCurrent_A.Image = ((Image)(resources.GetObject("mnuAnOutCurrent_A.Image")));
            this.mnuAnOutCurrent_A.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuAnOutCurrent_A.Name = "mnuAnOutCurrent_A";
            this.mnuAnOutCurrent_A.Size = new System.Drawing.Size(167, 22);
            this.mnuAnOutCurrent_A.Text = "Current Out (A)";
            this.mnuAnOutCurrent_A.Click += new EventHandler(this.mnuAnOutCurrent_A_Click);
            // 
            // mnuAnOutPerc
            // 
            this.mnuAnOutPerc.Image = ((Image)(resources.GetObject("mnuAnOutPerc.Image")));
            this.mnuAnOutPerc.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuAnOutPerc.Name = "mnuAnOutPerc";
            this.mnuAnOutPerc.Size = new System.Drawing.Size(167, 22);
            this.mnuAnOutPerc.Text = "Percentage Out";
            this.mnuAnOutPerc.Click += new EventHandler(this.mnuAnOutPerc_Click);
            // 
            // mnuAnOutPress_mBar
            // 
            this.mnuAnOutPress_mBar.Image = ((Image)(resources.GetObject("mnuAnOutPress_mBar.Image")));
            this.mnuAnOutPress_mBar.Name = "mnuAnOutPress_mBar";
            this.mnuAnOutPress_mBar.Size = new System.Drawing.Size(167, 22);
            this.mnuAnOutPress_mBar.Text = "Pressure Out";
            this.mnuAnOutPress_mBar.Click += new EventHandler(this.mnuAnOutPress_mBar_Click);
            // 
            // mnuAnOutSpeed
            // 
            this.mnuAnOutSpeed.Image = ((Image)(resources.GetObject("mnuAnOutSpeed.Image")));
            this.mnuAnOutSpeed.Name = "mnuAnOutSpeed";
            this.mnuAnOutSpeed.Size = new System.Drawing.Size(167, 22);
            this.mnuAnOutSpeed.Text = "Speed Out";
            this.mnuAnOutSpeed.Click += new EventHandler(this.mnuAnOutSpeed_Click);
            // 
            // mnuAddAnOutVoltageGroup
            // 
            this.mnuAddAnOutVoltageGroup.DropDownItems.AddRange(new ToolStripItem[] {
            this.mnuAnOutVoltage,
            this.mnuAnOutPerc010});
            this.mnuAddAnOutVoltageGroup.Name = "mnuAddAnOutVoltageGroup";
            this.mnuAddAnOutVoltageGroup.Size = new System.Drawing.Size(114, 22);
            this.mnuAddAnOutVoltageGroup.Text = "Voltage";
            // 
            // mnuAnOutVoltage
            // 
            this.mnuAnOutVoltage.Name = "mnuAnOutVoltage";
            this.mnuAnOutVoltage.Size = new System.Drawing.Size(197, 22);
            this.mnuAnOutVoltage.Text = "Voltage Out";
            this.mnuAnOutVoltage.Click += new EventHandler(this.mnuAnOutVoltage_Click);
            // 
            // mnuAnOutPerc010
            // 
            this.mnuAnOutPerc010.Name = "mnuAnOutPerc010";
            this.mnuAnOutPerc010.Size = new System.Drawing.Size(197, 22);
            this.mnuAnOutPerc010.Text = "Percentage Out (0-10V)";
            this.mnuAnOutPerc010.Click += new EventHandler(this.mnuAnOutPerc010_Click);
            // 
            // mnuIoRemoveAllFunctionsTO
            // 
            this.mnuIoRemoveAllFunctionsTO.Image = ((Image)(resources.GetObject("mnuIoRemoveAllFunctionsTO.Image")));
            this.mnuIoRemoveAllFunctionsTO.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.mnuIoRemoveAllFunctionsTO.Name = "mnuIoRemoveAllFunctionsTO";
            this.mnuIoRemoveAllFunctionsTO.Size = new System.Drawing.Size(220, 22);
            this.mnuIoRemoveAllFunctionsTO.Tag = IOContextMenuItems.Remove;
            this.mnuIoRemoveAllFunctionsTO.Text = "Remove Transmitter Output";
            this.mnuIoRemoveAllFunctionsTO.Click += new EventHandler(this.mnuIoRemoveAllBaseFunctions_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(217, 6);
            // 
            // mnuTransmitterOutLock
            // 
            this.mnuTransmitterOutLock.Image = ((Image)(resources.GetObject("mnuTransmitterOutLock.Image")));
            this.mnuTransmitterOutLock.Name = "mnuTransmitterOutLock";
            this.mnuTransmitterOutLock.Size = new System.Drawing.Size(220, 22);
            this.mnuTransmitterOutLock.Tag = IOContextMenuItems.Lock;
            this.mnuTransmitterOutLock.Text = "Lock";
            this.mnuTransmitterOutLock.Click += new EventHandler(this.IoMnuBlock_Clicked);
            // 
            // mnuSPM
            // 
            this.mnuSPM.Items.AddRange(new ToolStripItem[] {
            this.mnuAddSPM,
            this.mnuSpmRemoveAll});
            this.mnuSPM.Name = "mnuIO";
            this.mnuSPM.Size = new System.Drawing.Size(165, 48);
            // 
            // mnuAddSPM
            // 
            this.mnuAddSPM.Image = ((Image)(resources.GetObject("mnuAddSPM.Image")));
            this.mnuAddSPM.ImageTransparentColor = System.Drawing.SystemColors.Control;
            this.mnuAddSPM.Name = "mnuAddSPM";
            this.mnuAddSPM.Size = new System.Drawing.Size(164, 22);
            this.mnuAddSPM.Tag = IOContextMenuItems.Add;
            this.mnuAddSPM.Text = "Add SPM";
            this.mnuAddSPM.Click += new EventHandler(this.mnuAddSPM_Click);
            // 
            // mnuSpmRemoveAll
            // 
            this.mnuSpmRemoveAll.Image = ((Image)(resources.GetObject("mnuSpmRemoveAll.Image")));
            this.mnuSpmRemoveAll.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.mnuSpmRemoveAll.Name = "mnuSpmRemoveAll";
            this.mnuSpmRemoveAll.Size = new System.Drawing.Size(164, 22);
            this.mnuSpmRemoveAll.Tag = IOContextMenuItems.Remove;
            this.mnuSpmRemoveAll.Text = "Remove all SPMs";
            this.mnuSpmRemoveAll.Click += new EventHandler(this.mnuIoRemoveAllBaseFunctions_Click);
            // 
            // mnuStepperMotor
            // 
            this.mnuStepperMotor.Items.AddRange(new ToolStripItem[] {
            this.mnuAddStepperMotor,
            this.mnuAddStepperMotorPercentage,
            this.mnuRemoveAllStepperMotors});
            this.mnuStepperMotor.Name = "mnuStepperMotor";
            this.mnuStepperMotor.Size = new System.Drawing.Size(238, 70);
            // 
            // mnuAddStepperMotor
            // 
            this.mnuAddStepperMotor.Image = ((Image)(resources.GetObject("mnuAddStepperMotor.Image")));
            this.mnuAddStepperMotor.Name = "mnuAddStepperMotor";
            this.mnuAddStepperMotor.Size = new System.Drawing.Size(237, 22);
            this.mnuAddStepperMotor.Tag = IOContextMenuItems.Add;
            this.mnuAddStepperMotor.Text = "Add Stepper Motor";
            this.mnuAddStepperMotor.Click += new EventHandler(this.mnuAddStepperMotor_Click);
            // 
            // mnuAddStepperMotorPercentage
            // 
            this.mnuAddStepperMotorPercentage.Image = ((Image)(resources.GetObject("mnuAddStepperMotorPercentage.Image")));
            this.mnuAddStepperMotorPercentage.Name = "mnuAddStepperMotorPercentage";
            this.mnuAddStepperMotorPercentage.Size = new System.Drawing.Size(237, 22);
            this.mnuAddStepperMotorPercentage.Tag = IOContextMenuItems.Add;
            this.mnuAddStepperMotorPercentage.Text = "Add Stepper Motor Percentage";
            this.mnuAddStepperMotorPercentage.Click += new EventHandler(this.mnuAddStepperMotorPercentage_Click);
            // 
            // mnuRemoveAllStepperMotors
            // 
            this.mnuRemoveAllStepperMotors.Image = ((Image)(resources.GetObject("mnuRemoveAllStepperMotors.Image")));
            this.mnuRemoveAllStepperMotors.Name = "mnuRemoveAllStepperMotors";
            this.mnuRemoveAllStepperMotors.Size = new System.Drawing.Size(237, 22);
            this.mnuRemoveAllStepperMotors.Tag = IOContextMenuItems.Remove;
            this.mnuRemoveAllStepperMotors.Text = "Remove all Stepper Motors";
            this.mnuRemoveAllStepperMotors.Click += new EventHandler(this.mnuIoRemoveAllBaseFunctions_Click);
            // 
            // mnuModuleSettings
            // 
            this.mnuModuleSettings.Items.AddRange(new ToolStripItem[] {
            this.mnuModuleSettingAddDataset,
            this.toolStripSeparator9,
            this.mnuModuleSettingRename,
            this.toolStripSeparator10,
            this.mnuRemoveAllModuleSettingDatasets});
            this.mnuModuleSettings.Name = "mnuIO";
            this.mnuModuleSettings.Size = new System.Drawing.Size(159, 82);
            // 
            // mnuModuleSettingAddDataset
            // 
            this.mnuModuleSettingAddDataset.Image = ((Image)(resources.GetObject("mnuModuleSettingAddDataset.Image")));
            this.mnuModuleSettingAddDataset.ImageTransparentColor = System.Drawing.SystemColors.Control;
            this.mnuModuleSettingAddDataset.Name = "mnuModuleSettingAddDataset";
            this.mnuModuleSettingAddDataset.Size = new System.Drawing.Size(158, 22);
            this.mnuModuleSettingAddDataset.Text = "Add Dataset";
            this.mnuModuleSettingAddDataset.Click += new EventHandler(this.mnuFuncAddDataset_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(155, 6);
            // 
            // mnuModuleSettingRename
            // 
            this.mnuModuleSettingRename.Image = ((Image)(resources.GetObject("mnuModuleSettingRename.Image")));
            this.mnuModuleSettingRename.Name = "mnuModuleSettingRename";
            this.mnuModuleSettingRename.Size = new System.Drawing.Size(158, 22);
            this.mnuModuleSettingRename.Text = "Rename";
            this.mnuModuleSettingRename.Click += new EventHandler(this.mnuFunctionRename_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(155, 6);
            // 
            // mnuRemoveAllModuleSettingDatasets
            // 
            this.mnuRemoveAllModuleSettingDatasets.Image = ((Image)(resources.GetObject("mnuRemoveAllModuleSettingDatasets.Image")));
            this.mnuRemoveAllModuleSettingDatasets.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.mnuRemoveAllModuleSettingDatasets.Name = "mnuRemoveAllModuleSettingDatasets";
            this.mnuRemoveAllModuleSettingDatasets.Size = new System.Drawing.Size(158, 22);
            this.mnuRemoveAllModuleSettingDatasets.Tag = IOContextMenuItems.Remove;
            this.mnuRemoveAllModuleSettingDatasets.Text = "Remove dataset";
            this.mnuRemoveAllModuleSettingDatasets.Click += new EventHandler(this.mnuRemoveAllFuncDatasets_Click);
            // 
            // mnuFITChannel
            // 
            this.mnuFITChannel.Items.AddRange(new ToolStripItem[] {
            this.tsmiAddFITChannel,
            this.tsmiFITChannelRemoveAll});
            this.mnuFITChannel.Name = "mnuIO";
            this.mnuFITChannel.Size = new System.Drawing.Size(203, 70);
            // 
            // tsmiAddFITChannel
            // 
            this.tsmiAddFITChannel.Image = ((System.Drawing.Image)(resources.GetObject("tsmiAddFITChannel.Image")));
            this.tsmiAddFITChannel.ImageTransparentColor = System.Drawing.SystemColors.Control;
            this.tsmiAddFITChannel.Name = "tsmiAddFITChannel";
            this.tsmiAddFITChannel.Size = new System.Drawing.Size(202, 22);
            this.tsmiAddFITChannel.Tag = IOContextMenuItems.Add;
            this.tsmiAddFITChannel.Text = "Add FIT Channel";
            this.tsmiAddFITChannel.Click += new System.EventHandler(this.tsmiAddFITChannel_Click);
            // 
            // tsmiFITChannelRemoveAll
            // 
            this.tsmiFITChannelRemoveAll.Image = ((System.Drawing.Image)(resources.GetObject("tsmiFITChannelRemoveAll.Image")));
            this.tsmiFITChannelRemoveAll.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.tsmiFITChannelRemoveAll.Name = "tsmiFITChannelRemoveAll";
            this.tsmiFITChannelRemoveAll.Size = new System.Drawing.Size(202, 22);
            this.tsmiFITChannelRemoveAll.Tag = IOContextMenuItems.Remove;
            this.tsmiFITChannelRemoveAll.Text = "Remove all FIT Channels";
            this.tsmiFITChannelRemoveAll.Click += new System.EventHandler(this.mnuIoRemoveAllBaseFunctions_Click);
            // 
            // UcModule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "UcModule";
            this.Size = new System.Drawing.Size(261, 403);
            this.Controls.SetChildIndex(this.tabOverviewIO, 0);
            this.tabOverviewIO.ResumeLayout(false);
            this.tabKavlico.ResumeLayout(false);
            this.tabPT1000.ResumeLayout(false);
            this.tabDI.ResumeLayout(false);
            this.tabDO.ResumeLayout(false);
            this.tabCalcIn.ResumeLayout(false);
            this.tabTransmitterIn.ResumeLayout(false);
            this.tabTransmitterOutput.ResumeLayout(false);
            this.tabSPM.ResumeLayout(false);
            this.tabStepperMotor.ResumeLayout(false);
            this.tabCANInputs.ResumeLayout(false);
            this.tabCANSettings.ResumeLayout(false);
            this.tabFITChannel.ResumeLayout(false);
            this.mnuDigIn.ResumeLayout(false);
            this.mnuPSS.ResumeLayout(false);
            this.mnuDigOut.ResumeLayout(false);
            this.mnuTransmitterOut.ResumeLayout(false);
            this.mnuSPM.ResumeLayout(false);
            this.mnuStepperMotor.ResumeLayout(false);
            this.mnuModuleSettings.ResumeLayout(false);
            this.mnuFITChannel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
