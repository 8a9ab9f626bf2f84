/*
 * Declares the shared part of a module editor control: four public events for notifying a host,
 * tab pages that each pair with a collapsible tree view for one group of inputs, outputs or
 * settings, and context menus whose items add, insert, remove or lock functions in those trees.
 * Most menu items are protected, so a derived control can attach handlers, hide items or change
 * text per module, while several submenu headers and the dataset items are private. The source,
 * module and menu-node fields are protected so derived code works on one shared reference. The
 * constructor only calls InitializeComponent, and apart from the components container no field
 * here is given a value in its declaration.
 */
using telvedor;
using System;
using System.Windows.Forms;

namespace Mk5Common.UI.UserControls
{
	public partial class UcModuleBase : UserControl
	{
		/// <summary>
		/// Public so a parent form can subscribe; the event is null until a handler is attached, so
		/// code raising it must check for null or use a null-conditional invoke.
		/// </summary>
		public event EventHandler<SdoEventArgs> ShowSdo;
		/// <summary>
		/// Delivers FunctionEventArgs to subscribers and, like ShowSdo, starts with no handler
		/// attached.
		/// </summary>
		public event EventHandler<FunctionEventArgs> ShowFunction;
		/// <summary>
		/// Uses CancelEventHandler, so a subscriber can set e.Cancel to true; that only has an
		/// effect if the raising code reads Cancel after the call returns.
		/// </summary>
		public event System.ComponentModel.CancelEventHandler SelectionLeft;
		/// <summary>
		/// Same cancellable shape as SelectionLeft; with several subscribers all share one
		/// CancelEventArgs, so a later handler can overwrite a Cancel value set by an earlier one.
		/// </summary>
		public event System.ComponentModel.CancelEventHandler SelectionTryToSave;

		#region Protected members
		/// <summary>
		/// Holds a tree node for the menu drop-down; a field rather than a local lets a click
		/// handler, which runs after the menu has opened, reach the same node.
		/// </summary>
		protected TreeNode MnuDropDownNode;

		/// <summary>
		/// Protected so derived module controls share this one reference; it stays null until
		/// assigned.
		/// </summary>
		protected aClsMk5Source Mk5Src;
		/// <summary>
		/// Null until assigned, so derived code that reads it before then gets a
		/// NullReferenceException on member access.
		/// </summary>
		protected aClsModule Module;
		/// <summary>
		/// Public, unlike its neighbours, so code outside this class hierarchy can assign or read
		/// the image list.
		/// </summary>
		public ImageList ilTreeView;
		#endregion Protected members
		/// <summary>
		/// Holds one tab page per input, output or settings group; each page has a matching tree
		/// field, and a few pages also carry buttons.
		/// </summary>
		protected TabControl tabOverviewIO;
		protected TabPage tabKavlico;
		protected UcTreeViewWithCollapsAllExpandAll treeKavlico;
		protected TabPage tabPT1000;
		protected UcTreeViewWithCollapsAllExpandAll treePT1000;
		protected TabPage tabDI;
		protected UcTreeViewWithCollapsAllExpandAll treeDI;
		protected TabPage tabDO;
		/// <summary>
		/// Protected so a derived control can attach its click handler or hide the button per
		/// module.
		/// </summary>
		protected Button btDOShowSupportedFunctions;
		protected UcTreeViewWithCollapsAllExpandAll treeDO;
		protected TabPage tabCalcIn;
		protected UcTreeViewWithCollapsAllExpandAll treeCalcInput;
		protected TabPage tabTransmitterIn;
		protected UcTreeViewWithCollapsAllExpandAll treeTransmitterInputs;
		protected TabPage tabTransmitterOutput;
		/// <summary>
		/// Two separate buttons, one for percent and one for current outputs, share the
		/// transmitter-output page with its tree.
		/// </summary>
		protected Button btShowSupportedPerctOuts;
		protected Button btShowSupportedCurrentOuts;
		protected UcTreeViewWithCollapsAllExpandAll treeTransmitterOutput;
		protected TabPage tabSPM;
		protected UcTreeViewWithCollapsAllExpandAll treeSPM;
		protected TabPage tabStepperMotor;
		protected UcTreeViewWithCollapsAllExpandAll treeStepperMotor;
		protected TabPage tabCANInputs;
		protected UcTreeViewWithCollapsAllExpandAll treeCANInputs;
		protected TabPage tabCANSettings;
		protected UcTreeViewWithCollapsAllExpandAll treeModuleSettings;
		/// <summary>
		/// Function-node menu: add protection, add service and start check, then a separator before
		/// move, remove and rename.
		/// </summary>
		protected ContextMenuStrip mnuBaseFunction;
		protected ToolStripMenuItem mnuBaseFuncAddProtection;
		protected ToolStripMenuItem mnuBaseFuncAddService;
		protected ToolStripMenuItem mnuBaseFuncStartCheck;
		protected ToolStripSeparator tssBaseFunction;
		protected ToolStripMenuItem mnuBaseFuncMove;
		protected ToolStripMenuItem mnuBaseFuncRemoveThis;
		protected ToolStripMenuItem mnuBaseFuncRename;
		/// <summary>
		/// Calculated-input menu; under its add-function item most unit headers carry the same
		/// operations, Sum, Diff, Ratio, Average and MinMax, so a new unit needs a header plus five
		/// operation items.
		/// </summary>
		protected ContextMenuStrip mnuCalcIn;
		protected ToolStripMenuItem tsmiCalcInAddFunction;
		protected ToolStripMenuItem mnuCalcInCalcPress_mBar;
		protected ToolStripMenuItem mnuCalcPres_mBarSum;
		protected ToolStripMenuItem mnuCalcPres_mBarDiff;
		protected ToolStripMenuItem mnuCalcPress_mBarRatio;
		protected ToolStripMenuItem mnuCalcPress_mBarAverage;
		/// <summary>
		/// Headers like this one are private while their operation items are protected, so derived
		/// code reaches the items through fields but cannot reach this header that way.
		/// </summary>
		private ToolStripMenuItem mnuCalcInCalcPress_cBar;
		protected ToolStripMenuItem mnuCalcPress_cBarSum;
		protected ToolStripMenuItem mnuCalcPress_cBarDiff;
		protected ToolStripMenuItem mnuCalcPress_cBarRatio;
		protected ToolStripMenuItem mnuCalcPress_cBarAverage;
		private ToolStripMenuItem mnuCalcInCalcPress_dBar;
		protected ToolStripMenuItem mnuCalcPress_dBarSum;
		protected ToolStripMenuItem mnuCalcPress_dBarDiff;
		protected ToolStripMenuItem mnuCalcPress_dBarRatio;
		protected ToolStripMenuItem mnuCalcPress_dBarAverage;
		private ToolStripMenuItem mnuCalcInCalcPress_Pa;
		protected ToolStripMenuItem mnuCalcPress_PaSum;
		protected ToolStripMenuItem mnuCalcPress_PaDiff;
		protected ToolStripMenuItem mnuCalcPress_PaRatio;
		protected ToolStripMenuItem mnuCalcPress_PaAverage;
		private ToolStripMenuItem mnuCalcInCalcTemperature;
		protected ToolStripMenuItem mnuCalcTempSum;
		protected ToolStripMenuItem mnuCalcTempDiff;
		protected ToolStripMenuItem mnuCalcTempRatio;
		protected ToolStripMenuItem mnuCalcTempAverage;
		private ToolStripMenuItem mnuCalcInCalcVibration;
		protected ToolStripMenuItem mnuCalcVibSum;
		protected ToolStripMenuItem mnuCalcVibDiff;
		protected ToolStripMenuItem mnuCalcVibRatio;
		protected ToolStripMenuItem mnuCalcVibAverage;
		/// <summary>
		/// A few unit headers, such as this one and the high-flow, power and no-unit headers, are
		/// protected rather than private, so derived code can show or hide the whole group through
		/// its field.
		/// </summary>
		protected ToolStripMenuItem mnuCalcInCalcHighVibration;
		protected ToolStripMenuItem mnuCalcHVibSum;
		protected ToolStripMenuItem mnuCalcHVibDiff;
		protected ToolStripMenuItem mnuCalcHVibRatio;
		protected ToolStripMenuItem mnuCalcHVibAverage;
		private ToolStripMenuItem mnuCalcInCalcLevel;
		protected ToolStripMenuItem mnuCalcLevelSum;
		protected ToolStripMenuItem mnuCalcLevelDiff;
		protected ToolStripMenuItem mnuCalcLevelRatio;
		protected ToolStripMenuItem mnuCalcLevelAverage;
		private ToolStripMenuItem mnuCalcInCalcConductivity;
		protected ToolStripMenuItem mnuCalcCondSum;
		protected ToolStripMenuItem mnuCalcCondDiff;
		protected ToolStripMenuItem mnuCalcCondRatio;
		protected ToolStripMenuItem mnuCalcCondAverage;
		private ToolStripMenuItem mnuCalcInCalcFlow;
		protected ToolStripMenuItem mnuCalcFlowSum;
		protected ToolStripMenuItem mnuCalcFlowDiff;
		protected ToolStripMenuItem mnuCalcFlowRatio;
		protected ToolStripMenuItem mnuCalcFlowAverage;
		protected ToolStripMenuItem mnuCalcInCalcHighFlow;
		protected ToolStripMenuItem mnuCalcHFlowSum;
		protected ToolStripMenuItem mnuCalcHFlowDiff;
		protected ToolStripMenuItem mnuCalcHFlowRatio;
		protected ToolStripMenuItem mnuCalcHFlowAverage;
		private ToolStripMenuItem mnuCalcInFlow_m3h;
		protected ToolStripMenuItem mnuCalcFlow_m3hSum;
		protected ToolStripMenuItem mnuCalcFlow_m3hDiff;
		protected ToolStripMenuItem mnuCalcFlow_m3hRatio;
		protected ToolStripMenuItem mnuCalcFlow_m3hAverage;
		protected ToolStripMenuItem mnuCalcInFlow_0_0001m3h;
		protected ToolStripMenuItem mnuCalcFlow_0_0001m3hSum;
		protected ToolStripMenuItem mnuCalcFlow_0_0001m3hDiff;
		protected ToolStripMenuItem mnuCalcFlow_0_0001m3hRatio;
		protected ToolStripMenuItem mnuCalcFlow_0_0001m3hAverage;
		private ToolStripMenuItem mnuCalcInCalcCurrent;
		protected ToolStripMenuItem mnuCalcCurrSum;
		protected ToolStripMenuItem mnuCalcCurrDiff;
		protected ToolStripMenuItem mnuCalcCurrRatio;
		protected ToolStripMenuItem mnuCalcCurrAverage;
		private ToolStripMenuItem mnuCalcInCalcSpeed;
		protected ToolStripMenuItem mnuCalcSpeedSum;
		protected ToolStripMenuItem mnuCalcSpeedDiff;
		protected ToolStripMenuItem mnuCalcSpeedRatio;
		protected ToolStripMenuItem mnuCalcSpeedAverage;
		private ToolStripMenuItem mnuCalcInCalcHighSpeed;
		protected ToolStripMenuItem mnuCalcHSpeedSum;
		protected ToolStripMenuItem mnuCalcHSpeedDiff;
		protected ToolStripMenuItem mnuCalcHSpeedRatio;
		protected ToolStripMenuItem mnuCalcHSpeedAverage;
		private ToolStripMenuItem mnuCalcInCalcPercentage;
		protected ToolStripMenuItem mnuCalcPctSum;
		protected ToolStripMenuItem mnuCalcPctDiff;
		protected ToolStripMenuItem mnuCalcPctRatio;
		protected ToolStripMenuItem mnuCalcPctAverage;
		private ToolStripMenuItem mnuCalcInCalcPercentage_0_01;
		protected ToolStripMenuItem mnuCalcPctCentSum;
		protected ToolStripMenuItem mnuCalcPctCentDiff;
		protected ToolStripMenuItem mnuCalcPctCentRatio;
		protected ToolStripMenuItem mnuCalcPctCentAverage;
		private ToolStripMenuItem mnuCalcInCalcConcentration;
		protected ToolStripMenuItem mnuCalcConcSum;
		protected ToolStripMenuItem mnuCalcConcDiff;
		protected ToolStripMenuItem mnuCalcConcRatio;
		protected ToolStripMenuItem mnuCalcConcAverage;
		private ToolStripMenuItem mnuCalcInCalcConcentration_001ppm;
		protected ToolStripMenuItem mnuCalcConc001ppmSum;
		protected ToolStripMenuItem mnuCalcConc001ppmDiff;
		protected ToolStripMenuItem mnuCalcConc001ppmRatio;
		protected ToolStripMenuItem mnuCalcConc001ppmAverage;
		private ToolStripMenuItem mnuCalcInCalcPercentageOSCI;
		protected ToolStripMenuItem mnuCalcPctOSCISum;
		protected ToolStripMenuItem mnuCalcPctOSCIDiff;
		protected ToolStripMenuItem mnuCalcPctOSCIRatio;
		protected ToolStripMenuItem mnuCalcPctOSCIAverage;
		protected ToolStripMenuItem mnuCalcInCalcPower;
		protected ToolStripMenuItem mnuCalcPowerSum;
		protected ToolStripMenuItem mnuCalcPowerDiff;
		protected ToolStripMenuItem mnuCalcPowerRatio;
		protected ToolStripMenuItem mnuCalcPowerAverage;
		protected ToolStripMenuItem mnuCalcInCalcNoUnit;
		protected ToolStripMenuItem mnuCalcNoUnitSum;
		protected ToolStripMenuItem mnuCalcNoUnitDiff;
		protected ToolStripMenuItem mnuCalcNoUnitRatio;
		protected ToolStripMenuItem mnuCalcNoUnitAverage;
		/// <summary>
		/// Paired with a private separator and a lock item; the pressure-plus, transmitter-input,
		/// temperature and CAN menus declare the same remove-all, separator and lock trio.
		/// </summary>
		protected ToolStripMenuItem tsmiRemoveAllFunctionsCalcIn;
		private ToolStripSeparator toolStripMenuItem7;
		protected ToolStripMenuItem mnuCalcInLock;
		/// <summary>
		/// Add and insert submenus here list the same eleven units, counting the temperature and
		/// 0.01 percentage items declared further down, so a unit added to one side needs a
		/// matching item on the other.
		/// </summary>
		protected ContextMenuStrip mnuPressPlus;
		protected ToolStripMenuItem tsmiPressPlusAddFunction;
		protected ToolStripMenuItem mnuKavAddPressMbar;
		protected ToolStripMenuItem mnuKavAddPressCbar;
		protected ToolStripMenuItem mnuKavAddPressDbar;
		protected ToolStripMenuItem mnuKavAddPressPascal;
		protected ToolStripMenuItem mnuKavAddLevel;
		protected ToolStripMenuItem mnuKavAddConductivity;
		protected ToolStripMenuItem mnuKavAddCurrent;
		protected ToolStripMenuItem mnuKavAddPercentage;
		protected ToolStripMenuItem mnuKavAddPercentageOSCI;
		protected ToolStripMenuItem tsmiPressPlusInsFunction;
		protected ToolStripMenuItem mnuKavInsPressMbar;
		protected ToolStripMenuItem mnuKavInsPressCbar;
		protected ToolStripMenuItem mnuKavInsPressDbar;
		protected ToolStripMenuItem mnuKavInsPressPascal;
		protected ToolStripMenuItem mnuKavInsLevel;
		protected ToolStripMenuItem mnuKavInsConductivity;
		protected ToolStripMenuItem mnuKavInsCurrent;
		protected ToolStripMenuItem mnuKavInsPercentage;
		protected ToolStripMenuItem mnuKavInsPercentageOSCI;
		protected ToolStripMenuItem mnuIoRemoveAllKav;
		private ToolStripSeparator toolStripMenuItem5;
		protected ToolStripMenuItem mnuPressPlusLock;
		/// <summary>
		/// Transmitter inputs and outputs each get a context menu; only the input one has add and
		/// insert items declared here.
		/// </summary>
		protected ContextMenuStrip mnuTransmitterIn;
		protected ContextMenuStrip mnuTransmitterOut;
		protected ToolStripMenuItem tsmiTIAddFunction;
		protected ToolStripMenuItem mnuTransInPressure_mBar;
		protected ToolStripMenuItem mnuTransInPressure_cBar;
		protected ToolStripMenuItem mnuTransInPressure_dBar;
		protected ToolStripMenuItem mnuTransInPressure_Pa;
		protected ToolStripMenuItem mnuTransInTemperature;
		protected ToolStripMenuItem mnuTransInVibration;
		protected ToolStripMenuItem mnuTransInHighVib;
		protected ToolStripMenuItem mnuTransInLevel;
		protected ToolStripMenuItem mnuTransInConductivity;
		protected ToolStripMenuItem mnuTransInFlow;
		protected ToolStripMenuItem mnuTransInFlow_0_1lm;
		protected ToolStripMenuItem mnuTransInHighFlow;
		protected ToolStripMenuItem mnuTransInFlow_m3h;
		protected ToolStripMenuItem mnuTransInFlow_0_0001m3h;
		protected ToolStripMenuItem mnuTransInCurrent;
		protected ToolStripMenuItem mnuTransInSpeed;
		protected ToolStripMenuItem mnuTransInHighSpeed;
		protected ToolStripMenuItem mnuTransInPercentage;
		protected ToolStripMenuItem mnuTransInPercentage_0_01;
		protected ToolStripMenuItem mnuTransInConcentration_ppm;
		protected ToolStripMenuItem mnuTransInConcentration_001ppm;
		protected ToolStripMenuItem mnuTransInPercentageOSCI;
		protected ToolStripMenuItem mnuTransInPower;
		protected ToolStripMenuItem mnuTransInNoUnit;
		/// <summary>
		/// Insert counterpart of tsmiTIAddFunction; its unit items are declared in several runs,
		/// here, further down and near the end, yet together they match the 26 add-side units one
		/// for one.
		/// </summary>
		protected ToolStripMenuItem tsmiTIInsFunction;
		protected ToolStripMenuItem mnuTransInInsPressure_mBar;
		protected ToolStripMenuItem mnuTransInInsFlow_m3h;
		protected ToolStripMenuItem mnuTransInInsFlow_0_0001m3h;
		protected ToolStripMenuItem mnuTransInInsCurrent;
		protected ToolStripMenuItem mnuTransInInsSpeed;
		protected ToolStripMenuItem mnuTransInInsHighSpeed;
		protected ToolStripMenuItem mnuTransInInsPercentage;
		protected ToolStripMenuItem mnuTransInInsPercentage_0_01;
		protected ToolStripMenuItem mnuTransInInsConcentration_ppm;
		protected ToolStripMenuItem mnuTransInInsConcentration_001ppm;
		protected ToolStripMenuItem mnuTransInInsPercentageOSCI;
		protected ToolStripMenuItem mnuTransInInsPower;
		protected ToolStripMenuItem mnuTransInInsNoUnit;
		protected ToolStripMenuItem mnuIoRemoveAllFunctionsTI;
		private ToolStripSeparator toolStripMenuItem11;
		protected ToolStripMenuItem mnuTransmitterInLock;
		/// <summary>
		/// Six more context menus for temperature, digital outputs, SPM, FIT channel, digital
		/// inputs and stepper motor; of these only the temperature menu has item fields declared
		/// here.
		/// </summary>
		protected ContextMenuStrip mnuTemperature;
		protected ContextMenuStrip mnuDigOut;
		protected ContextMenuStrip mnuSPM;
		protected ContextMenuStrip mnuFITChannel;
		protected ContextMenuStrip mnuDigIn;
		protected ContextMenuStrip mnuStepperMotor;
		/// <summary>
		/// Temperature add and insert entries are single items with no unit submenus, unlike the
		/// pressure-plus and transmitter-input menus.
		/// </summary>
		protected ToolStripMenuItem tsmiTemperatureAdd;
		protected ToolStripMenuItem tsmiTemperatureIns;
		protected ToolStripMenuItem mnuIoRemoveAllTemp;
		private ToolStripSeparator toolStripMenuItem16;
		protected ToolStripMenuItem mnuTemperatureLock;
		private ToolStripMenuItem lalaToolStripMenuItem;
		protected ToolStripMenuItem mnuKavAddTemperature;
		protected ToolStripMenuItem mnuKavInsTemperature;
		/// <summary>
		/// Current_A sits beside the plain current item on the transmitter-input add side; its
		/// insert twin is mnuTransInInsCurrent_A.
		/// </summary>
		protected ToolStripMenuItem mnuTransInCurrent_A;
		protected ToolStripMenuItem mnuTransInInsPressure_cBar;
		protected ToolStripMenuItem mnuTransInInsPressure_dBar;
		protected ToolStripMenuItem mnuTransInInsPressure_Pa;
		protected ToolStripMenuItem mnuTransInInsTemperature;
		protected ToolStripMenuItem mnuTransInInsVibration;
		protected ToolStripMenuItem mnuTransInInsHighVibration;
		protected ToolStripMenuItem mnuTransInInsLevel;
		protected ToolStripMenuItem mnuTransInInsConductivity;
		protected ToolStripMenuItem mnuTransInInsFlow;
		protected ToolStripMenuItem mnuTransInInsHighFlow;
		protected ToolStripMenuItem mnuTransInInsCurrent_A;
		/// <summary>
		/// The Current_A calculated-input group has the same five operations as the other unit
		/// groups.
		/// </summary>
		protected ToolStripMenuItem mnuCalcInCurrent_A;
		protected ToolStripMenuItem mnuCalcCurrASum;
		protected ToolStripMenuItem mnuCalcCurrADiff;
		protected ToolStripMenuItem mnuCalcCurrARatio;
		protected ToolStripMenuItem mnuCalcCurrAAverage;
		/// <summary>
		/// CAN input menu with add and insert submenus; fields named for the insert side cover
		/// three units against eleven on the add side.
		/// </summary>
		protected ContextMenuStrip mnuCANIn;
		protected ToolStripMenuItem tsmiCANAddFunction;
		protected ToolStripMenuItem tsmiCANInPressure_mBar;
		protected ToolStripMenuItem tsmiCANInTemperature;
		protected ToolStripMenuItem tsmiCANInPercentage_0_1;
		protected ToolStripMenuItem tsmiCANInsFunction;
		protected ToolStripMenuItem tsmiCANInInsPressure_mBar;
		protected ToolStripMenuItem tsmiCANInInsTemperature;
		protected ToolStripMenuItem tsmiCANInInsPercentage_0_1;
		protected ToolStripMenuItem tsmiCANInPercentage_0_01;
		protected ToolStripMenuItem tsmiCANInSpeed;
		protected ToolStripMenuItem tsmiCANInFlow;
		protected ToolStripMenuItem tsmiCANInHighFlow;
		protected ToolStripMenuItem tsmiCANInFlow_m3h;
		protected ToolStripMenuItem tsmiCANInNoUnit;
		protected ToolStripMenuItem tsmiCANInPercentage;
		protected ToolStripMenuItem tsmiCANRemoveAllFunctions;
		private ToolStripSeparator tssCANMenu;
		protected ToolStripMenuItem tsmiCANLockFunction;
		/// <summary>
		/// Dataset menu: copy and rename, then a separator and remove; these items are private, so
		/// derived controls cannot reach them through fields.
		/// </summary>
		protected ContextMenuStrip mnuDataset;
		private ToolStripMenuItem tsmiDatasetCopy;
		private ToolStripMenuItem tsmiRenameDataset;
		private ToolStripSeparator toolStripMenuItem2;
		private ToolStripMenuItem tsmiRemoveDataset;
		protected ToolStripMenuItem mnuTransInVelocity;
		protected ToolStripMenuItem mnuTransInInsVelocity;
		/// <summary>
		/// Velocity appears as a transmitter-input add and insert item and as a calculated-input
		/// group with all five operations.
		/// </summary>
		private ToolStripMenuItem mnuCalcInCalcVelocity;
		protected ToolStripMenuItem mnuCalcVelocitySum;
		protected ToolStripMenuItem mnuCalcVelocityDiff;
		protected ToolStripMenuItem mnuCalcVelocityRatio;
		protected ToolStripMenuItem mnuCalcVelocityAverage;
		/// <summary>
		/// Adds a 0.01 percentage unit to the pressure-plus menu, with a matching insert item
		/// below.
		/// </summary>
		protected ToolStripMenuItem mnuKavAddPercentage0_01;
		protected ToolStripMenuItem mnuKavInsPercentage0_01;
		/// <summary>
		/// FIT channel and IO2Plus settings pages; their tree fields use a tv prefix rather than
		/// tree.
		/// </summary>
		protected TabPage tabFITChannel;
		protected UcTreeViewWithCollapsAllExpandAll tvFITChannel;
		protected TabPage tabIO2PlusSettings;
		protected UcTreeViewWithCollapsAllExpandAll tvIO2PlusSettings;
		/// <summary>
		/// Container for non-control components; it is the only field here given an explicit
		/// initial value, null.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// MinMax items are declared apart from the other four operations but cover the same 25
		/// unit groups, from the four pressure units through power and no-unit.
		/// </summary>
		protected ToolStripMenuItem mnuCalcPress_mBarMinMax;
		protected ToolStripMenuItem mnuCalcPress_cBarMinMax;
		protected ToolStripMenuItem mnuCalcPress_dBarMinMax;
		protected ToolStripMenuItem mnuCalcPress_PaMinMax;
		protected ToolStripMenuItem mnuCalcTempMinMax;
		protected ToolStripMenuItem mnuCalcVibMinMax;
		protected ToolStripMenuItem mnuCalcHVibMinMax;
		protected ToolStripMenuItem mnuCalcLevelMinMax;
		protected ToolStripMenuItem mnuCalcCondMinMax;
		protected ToolStripMenuItem mnuCalcFlowMinMax;
		protected ToolStripMenuItem mnuCalcHFlowMinMax;
		protected ToolStripMenuItem mnuCalcFlow_m3hMinMax;
		protected ToolStripMenuItem mnuCalcFlow_0_0001m3hMinMax;
		protected ToolStripMenuItem mnuCalcCurrAMinMax;
		protected ToolStripMenuItem mnuCalcCurrMinMax;
		protected ToolStripMenuItem mnuCalcSpeedMinMax;
		protected ToolStripMenuItem mnuCalcHSpeedMinMax;
		protected ToolStripMenuItem mnuCalcVelocityMinMax;
		protected ToolStripMenuItem mnuCalcPctMinMax;
		protected ToolStripMenuItem mnuCalcPctCentMinMax;
		protected ToolStripMenuItem mnuCalcPctOSCIMinMax;
		protected ToolStripMenuItem mnuCalcConcMinMax;
		protected ToolStripMenuItem mnuCalcConc001ppmMinMax;
		protected ToolStripMenuItem mnuCalcPowerMinMax;
		protected ToolStripMenuItem mnuCalcNoUnitMinMax;
		/// <summary>
		/// Completes the Flow_0_1lm unit on the transmitter-input insert side and, with the next
		/// field, adds it to the CAN add side.
		/// </summary>
		protected ToolStripMenuItem mnuTransInInsFlow_0_1lm;
		protected ToolStripMenuItem tsmiCANInFlow_0_1lm;
		/// <summary>
		/// Unlike the other calculated-input unit headers, this Flow_0_1lm header has no operation
		/// item fields of its own.
		/// </summary>
		private ToolStripMenuItem mnuCalcInCalcFlow_0_1lm;

		/// <summary>
		/// Public parameterless constructor, which the Windows Forms designer needs to create the
		/// control and its derived forms.
		/// </summary>
		public UcModuleBase()
		{
			// A base constructor runs before a derived constructor body, so whatever this call
			// sets up is already in place when a derived control's constructor starts.
			InitializeComponent();
		}
	}
}
