using System.ComponentModel;

namespace Mk5Common.UI.UserControls
{
    partial class UcModuleBase
    {
        private void InitializeComponent()
        {
            components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcModuleBase));
            ilTreeView = new System.Windows.Forms.ImageList(components);
            tabOverviewIO = new System.Windows.Forms.TabControl();
            tabKavlico = new System.Windows.Forms.TabPage();
            treeKavlico = new UcTreeViewWithCollapsAllExpandAll();
            tabPT1000 = new System.Windows.Forms.TabPage();
            treePT1000 = new UcTreeViewWithCollapsAllExpandAll();
            tabCANInputs = new System.Windows.Forms.TabPage();
            treeCANInputs = new UcTreeViewWithCollapsAllExpandAll();
            tabDI = new System.Windows.Forms.TabPage();
            treeDI = new UcTreeViewWithCollapsAllExpandAll();
            tabDO = new System.Windows.Forms.TabPage();
            btDOShowSupportedFunctions = new System.Windows.Forms.Button();
            treeDO = new UcTreeViewWithCollapsAllExpandAll();
            tabCalcIn = new System.Windows.Forms.TabPage();
            treeCalcInput = new UcTreeViewWithCollapsAllExpandAll();
            tabTransmitterIn = new System.Windows.Forms.TabPage();
            treeTransmitterInputs = new UcTreeViewWithCollapsAllExpandAll();
            tabTransmitterOutput = new System.Windows.Forms.TabPage();
            btShowSupportedPerctOuts = new System.Windows.Forms.Button();
            btShowSupportedCurrentOuts = new System.Windows.Forms.Button();
            treeTransmitterOutput = new UcTreeViewWithCollapsAllExpandAll();
            tabSPM = new System.Windows.Forms.TabPage();
            treeSPM = new UcTreeViewWithCollapsAllExpandAll();
            tabFITChannel = new System.Windows.Forms.TabPage();
            tvFITChannel = new UcTreeViewWithCollapsAllExpandAll();
            tabStepperMotor = new System.Windows.Forms.TabPage();
            treeStepperMotor = new UcTreeViewWithCollapsAllExpandAll();
            tabCANSettings = new System.Windows.Forms.TabPage();
            treeModuleSettings = new UcTreeViewWithCollapsAllExpandAll();
            tabIO2PlusSettings = new System.Windows.Forms.TabPage();
            tvIO2PlusSettings = new UcTreeViewWithCollapsAllExpandAll();
            mnuBaseFunction = new System.Windows.Forms.ContextMenuStrip(components);
            mnuBaseFuncAddProtection = new System.Windows.Forms.ToolStripMenuItem();
            mnuBaseFuncAddService = new System.Windows.Forms.ToolStripMenuItem();
            mnuBaseFuncStartCheck = new System.Windows.Forms.ToolStripMenuItem();
            tssBaseFunction = new System.Windows.Forms.ToolStripSeparator();
            mnuBaseFuncMove = new System.Windows.Forms.ToolStripMenuItem();
            mnuBaseFuncRename = new System.Windows.Forms.ToolStripMenuItem();
            mnuBaseFuncRemoveThis = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcIn = new System.Windows.Forms.ContextMenuStrip(components);
            tsmiCalcInAddFunction = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcInCalcPress_mBar = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPres_mBarSum = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPres_mBarDiff = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPress_mBarRatio = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPress_mBarAverage = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPress_mBarMinMax = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcInCalcPress_cBar = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPress_cBarSum = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPress_cBarDiff = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPress_cBarRatio = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPress_cBarAverage = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPress_cBarMinMax = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcInCalcPress_dBar = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPress_dBarSum = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPress_dBarDiff = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPress_dBarRatio = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPress_dBarAverage = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPress_dBarMinMax = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcInCalcPress_Pa = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPress_PaSum = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPress_PaDiff = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPress_PaRatio = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPress_PaAverage = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPress_PaMinMax = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcInCalcTemperature = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcTempSum = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcTempDiff = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcTempRatio = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcTempAverage = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcTempMinMax = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcInCalcVibration = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcVibSum = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcVibDiff = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcVibRatio = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcVibAverage = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcVibMinMax = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcInCalcHighVibration = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcHVibSum = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcHVibDiff = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcHVibRatio = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcHVibAverage = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcHVibMinMax = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcInCalcLevel = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcLevelSum = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcLevelDiff = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcLevelRatio = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcLevelAverage = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcLevelMinMax = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcInCalcConductivity = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcCondSum = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcCondDiff = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcCondRatio = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcCondAverage = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcCondMinMax = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcInCalcFlow = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcFlowSum = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcFlowDiff = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcFlowRatio = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcFlowAverage = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcFlowMinMax = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcInCalcHighFlow = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcHFlowSum = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcHFlowDiff = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcHFlowRatio = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcHFlowAverage = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcHFlowMinMax = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcInFlow_m3h = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcFlow_m3hSum = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcFlow_m3hDiff = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcFlow_m3hRatio = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcFlow_m3hAverage = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcFlow_m3hMinMax = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcInFlow_0_0001m3h = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcFlow_0_0001m3hSum = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcFlow_0_0001m3hDiff = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcFlow_0_0001m3hRatio = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcFlow_0_0001m3hAverage = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcFlow_0_0001m3hMinMax = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcInCurrent_A = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcCurrASum = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcCurrADiff = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcCurrARatio = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcCurrAAverage = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcCurrAMinMax = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcInCalcCurrent = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcCurrSum = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcCurrDiff = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcCurrRatio = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcCurrAverage = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcCurrMinMax = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcInCalcSpeed = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcSpeedSum = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcSpeedDiff = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcSpeedRatio = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcSpeedAverage = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcSpeedMinMax = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcInCalcHighSpeed = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcHSpeedSum = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcHSpeedDiff = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcHSpeedRatio = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcHSpeedAverage = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcHSpeedMinMax = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcInCalcVelocity = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcVelocitySum = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcVelocityDiff = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcVelocityRatio = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcVelocityAverage = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcVelocityMinMax = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcInCalcPercentage = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPctSum = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPctDiff = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPctRatio = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPctAverage = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPctMinMax = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcInCalcPercentage_0_01 = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPctCentSum = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPctCentDiff = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPctCentRatio = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPctCentAverage = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPctCentMinMax = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcInCalcPercentageOSCI = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPctOSCISum = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPctOSCIDiff = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPctOSCIRatio = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPctOSCIAverage = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPctOSCIMinMax = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcInCalcConcentration = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcConcSum = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcConcDiff = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcConcRatio = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcConcAverage = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcConcMinMax = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcInCalcConcentration_001ppm = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcConc001ppmSum = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcConc001ppmDiff = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcConc001ppmRatio = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcConc001ppmAverage = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcConc001ppmMinMax = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcInCalcPower = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPowerSum = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPowerDiff = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPowerRatio = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPowerAverage = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcPowerMinMax = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcInCalcNoUnit = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcNoUnitSum = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcNoUnitDiff = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcNoUnitRatio = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcNoUnitAverage = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcNoUnitMinMax = new System.Windows.Forms.ToolStripMenuItem();
            tsmiRemoveAllFunctionsCalcIn = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            mnuCalcInLock = new System.Windows.Forms.ToolStripMenuItem();
            lalaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            mnuPressPlus = new System.Windows.Forms.ContextMenuStrip(components);
            tsmiPressPlusAddFunction = new System.Windows.Forms.ToolStripMenuItem();
            mnuKavAddPressMbar = new System.Windows.Forms.ToolStripMenuItem();
            mnuKavAddPressCbar = new System.Windows.Forms.ToolStripMenuItem();
            mnuKavAddPressDbar = new System.Windows.Forms.ToolStripMenuItem();
            mnuKavAddPressPascal = new System.Windows.Forms.ToolStripMenuItem();
            mnuKavAddLevel = new System.Windows.Forms.ToolStripMenuItem();
            mnuKavAddConductivity = new System.Windows.Forms.ToolStripMenuItem();
            mnuKavAddCurrent = new System.Windows.Forms.ToolStripMenuItem();
            mnuKavAddPercentage = new System.Windows.Forms.ToolStripMenuItem();
            mnuKavAddPercentage0_01 = new System.Windows.Forms.ToolStripMenuItem();
            mnuKavAddPercentageOSCI = new System.Windows.Forms.ToolStripMenuItem();
            mnuKavAddTemperature = new System.Windows.Forms.ToolStripMenuItem();
            tsmiPressPlusInsFunction = new System.Windows.Forms.ToolStripMenuItem();
            mnuKavInsPressMbar = new System.Windows.Forms.ToolStripMenuItem();
            mnuKavInsPressCbar = new System.Windows.Forms.ToolStripMenuItem();
            mnuKavInsPressDbar = new System.Windows.Forms.ToolStripMenuItem();
            mnuKavInsPressPascal = new System.Windows.Forms.ToolStripMenuItem();
            mnuKavInsLevel = new System.Windows.Forms.ToolStripMenuItem();
            mnuKavInsConductivity = new System.Windows.Forms.ToolStripMenuItem();
            mnuKavInsCurrent = new System.Windows.Forms.ToolStripMenuItem();
            mnuKavInsPercentage = new System.Windows.Forms.ToolStripMenuItem();
            mnuKavInsPercentage0_01 = new System.Windows.Forms.ToolStripMenuItem();
            mnuKavInsPercentageOSCI = new System.Windows.Forms.ToolStripMenuItem();
            mnuKavInsTemperature = new System.Windows.Forms.ToolStripMenuItem();
            mnuIoRemoveAllKav = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            mnuPressPlusLock = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransmitterIn = new System.Windows.Forms.ContextMenuStrip(components);
            tsmiTIAddFunction = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInPressure_mBar = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInPressure_cBar = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInPressure_dBar = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInPressure_Pa = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInTemperature = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInVibration = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInHighVib = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInLevel = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInConductivity = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInFlow = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInFlow_0_1lm = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInHighFlow = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInFlow_m3h = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInFlow_0_0001m3h = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInCurrent_A = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInCurrent = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInSpeed = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInHighSpeed = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInVelocity = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInPercentage = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInPercentage_0_01 = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInConcentration_ppm = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInConcentration_001ppm = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInPercentageOSCI = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInPower = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInNoUnit = new System.Windows.Forms.ToolStripMenuItem();
            tsmiTIInsFunction = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInInsPressure_mBar = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInInsPressure_cBar = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInInsPressure_dBar = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInInsPressure_Pa = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInInsTemperature = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInInsVibration = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInInsHighVibration = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInInsLevel = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInInsConductivity = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInInsFlow = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInInsFlow_0_1lm = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInInsHighFlow = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInInsFlow_m3h = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInInsFlow_0_0001m3h = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInInsCurrent_A = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInInsCurrent = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInInsSpeed = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInInsHighSpeed = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInInsVelocity = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInInsPercentage = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInInsPercentage_0_01 = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInInsConcentration_ppm = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInInsConcentration_001ppm = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInInsPercentageOSCI = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInInsPower = new System.Windows.Forms.ToolStripMenuItem();
            mnuTransInInsNoUnit = new System.Windows.Forms.ToolStripMenuItem();
            mnuIoRemoveAllFunctionsTI = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
            mnuTransmitterInLock = new System.Windows.Forms.ToolStripMenuItem();
            mnuTemperature = new System.Windows.Forms.ContextMenuStrip(components);
            tsmiTemperatureAdd = new System.Windows.Forms.ToolStripMenuItem();
            tsmiTemperatureIns = new System.Windows.Forms.ToolStripMenuItem();
            mnuIoRemoveAllTemp = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItem16 = new System.Windows.Forms.ToolStripSeparator();
            mnuTemperatureLock = new System.Windows.Forms.ToolStripMenuItem();
            mnuCANIn = new System.Windows.Forms.ContextMenuStrip(components);
            tsmiCANAddFunction = new System.Windows.Forms.ToolStripMenuItem();
            tsmiCANInPressure_mBar = new System.Windows.Forms.ToolStripMenuItem();
            tsmiCANInTemperature = new System.Windows.Forms.ToolStripMenuItem();
            tsmiCANInFlow = new System.Windows.Forms.ToolStripMenuItem();
            tsmiCANInFlow_0_1lm = new System.Windows.Forms.ToolStripMenuItem();
            tsmiCANInHighFlow = new System.Windows.Forms.ToolStripMenuItem();
            tsmiCANInFlow_m3h = new System.Windows.Forms.ToolStripMenuItem();
            tsmiCANInNoUnit = new System.Windows.Forms.ToolStripMenuItem();
            tsmiCANInPercentage = new System.Windows.Forms.ToolStripMenuItem();
            tsmiCANInPercentage_0_1 = new System.Windows.Forms.ToolStripMenuItem();
            tsmiCANInPercentage_0_01 = new System.Windows.Forms.ToolStripMenuItem();
            tsmiCANInSpeed = new System.Windows.Forms.ToolStripMenuItem();
            tsmiCANInsFunction = new System.Windows.Forms.ToolStripMenuItem();
            tsmiCANInInsPressure_mBar = new System.Windows.Forms.ToolStripMenuItem();
            tsmiCANInInsTemperature = new System.Windows.Forms.ToolStripMenuItem();
            tsmiCANInInsPercentage_0_1 = new System.Windows.Forms.ToolStripMenuItem();
            tsmiCANRemoveAllFunctions = new System.Windows.Forms.ToolStripMenuItem();
            tssCANMenu = new System.Windows.Forms.ToolStripSeparator();
            tsmiCANLockFunction = new System.Windows.Forms.ToolStripMenuItem();
            mnuDataset = new System.Windows.Forms.ContextMenuStrip(components);
            tsmiDatasetCopy = new System.Windows.Forms.ToolStripMenuItem();
            tsmiRenameDataset = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            tsmiRemoveDataset = new System.Windows.Forms.ToolStripMenuItem();
            mnuCalcInCalcFlow_0_1lm = new System.Windows.Forms.ToolStripMenuItem();
            tabOverviewIO.SuspendLayout();
            tabKavlico.SuspendLayout();
            tabPT1000.SuspendLayout();
            tabCANInputs.SuspendLayout();
            tabDI.SuspendLayout();
            tabDO.SuspendLayout();
            tabCalcIn.SuspendLayout();
            tabTransmitterIn.SuspendLayout();
            tabTransmitterOutput.SuspendLayout();
            tabSPM.SuspendLayout();
            tabFITChannel.SuspendLayout();
            tabStepperMotor.SuspendLayout();
            tabCANSettings.SuspendLayout();
            tabIO2PlusSettings.SuspendLayout();
            mnuBaseFunction.SuspendLayout();
            mnuCalcIn.SuspendLayout();
            mnuPressPlus.SuspendLayout();
            mnuTransmitterIn.SuspendLayout();
            mnuTemperature.SuspendLayout();
            mnuCANIn.SuspendLayout();
            mnuDataset.SuspendLayout();
            SuspendLayout();
            // 
            // ilTreeView
            // 
            ilTreeView.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("ilTreeView.ImageStream");
            ilTreeView.TransparentColor = System.Drawing.Color.White;
            ilTreeView.Images.SetKeyName(0, "Node");
            ilTreeView.Images.SetKeyName(1, "Calculated Input");
            ilTreeView.Images.SetKeyName(2, "Digital Input");
            ilTreeView.Images.SetKeyName(3, "Digital Input STO");
            ilTreeView.Images.SetKeyName(4, "0.7A Digital Output");
            ilTreeView.Images.SetKeyName(5, "2A Digital Output");
            ilTreeView.Images.SetKeyName(6, "10A Digital Output");
            ilTreeView.Images.SetKeyName(7, "16A Digital Output");
            ilTreeView.Images.SetKeyName(8, "SSR Digital Output");
            ilTreeView.Images.SetKeyName(9, "10A/SSR Digital Output");
            ilTreeView.Images.SetKeyName(10, "PT100/1000 Input");
            ilTreeView.Images.SetKeyName(11, "PT1000 Input");
            ilTreeView.Images.SetKeyName(12, "Pressure");
            ilTreeView.Images.SetKeyName(13, "Pressure+ Input");
            ilTreeView.Images.SetKeyName(14, "Osci");
            ilTreeView.Images.SetKeyName(15, "Level");
            ilTreeView.Images.SetKeyName(16, "conductivity");
            ilTreeView.Images.SetKeyName(17, "Vibration");
            ilTreeView.Images.SetKeyName(18, "Concentration");
            ilTreeView.Images.SetKeyName(19, "Current");
            ilTreeView.Images.SetKeyName(20, "Flow");
            ilTreeView.Images.SetKeyName(21, "Percentage");
            ilTreeView.Images.SetKeyName(22, "Speed");
            ilTreeView.Images.SetKeyName(23, "Protection");
            ilTreeView.Images.SetKeyName(24, "Service");
            ilTreeView.Images.SetKeyName(25, "Start Check");
            ilTreeView.Images.SetKeyName(26, "Transmitter Input");
            ilTreeView.Images.SetKeyName(27, "Transmitter Output");
            ilTreeView.Images.SetKeyName(28, "TransmitterOutputCurrencyVoltage.png");
            ilTreeView.Images.SetKeyName(29, "Percentage Out");
            ilTreeView.Images.SetKeyName(30, "SPM");
            ilTreeView.Images.SetKeyName(31, "Locked");
            ilTreeView.Images.SetKeyName(32, "Power");
            ilTreeView.Images.SetKeyName(33, "NoUnit");
            ilTreeView.Images.SetKeyName(34, "Internal NTC");
            ilTreeView.Images.SetKeyName(35, "StepperMotor.ico");
            ilTreeView.Images.SetKeyName(36, "Settings");
            ilTreeView.Images.SetKeyName(37, "CAN Input.png");
            ilTreeView.Images.SetKeyName(38, "Temperature");
            ilTreeView.Images.SetKeyName(39, "Velocity");
            ilTreeView.Images.SetKeyName(40, "FITbearing16x16.png");
            ilTreeView.Images.SetKeyName(41, "GenericInput.png");
            // 
            // tabOverviewIO
            // 
            tabOverviewIO.Alignment = System.Windows.Forms.TabAlignment.Left;
            tabOverviewIO.Controls.Add(tabKavlico);
            tabOverviewIO.Controls.Add(tabPT1000);
            tabOverviewIO.Controls.Add(tabCANInputs);
            tabOverviewIO.Controls.Add(tabDI);
            tabOverviewIO.Controls.Add(tabDO);
            tabOverviewIO.Controls.Add(tabCalcIn);
            tabOverviewIO.Controls.Add(tabTransmitterIn);
            tabOverviewIO.Controls.Add(tabTransmitterOutput);
            tabOverviewIO.Controls.Add(tabSPM);
            tabOverviewIO.Controls.Add(tabFITChannel);
            tabOverviewIO.Controls.Add(tabStepperMotor);
            tabOverviewIO.Controls.Add(tabCANSettings);
            tabOverviewIO.Controls.Add(tabIO2PlusSettings);
            tabOverviewIO.Dock = System.Windows.Forms.DockStyle.Fill;
            tabOverviewIO.ImageList = ilTreeView;
            tabOverviewIO.ItemSize = new System.Drawing.Size(42, 19);
            tabOverviewIO.Location = new System.Drawing.Point(0, 0);
            tabOverviewIO.Multiline = true;
            tabOverviewIO.Name = "tabOverviewIO";
            tabOverviewIO.SelectedIndex = 0;
            tabOverviewIO.ShowToolTips = true;
            tabOverviewIO.Size = new System.Drawing.Size(331, 510);
            tabOverviewIO.TabIndex = 1;
            tabOverviewIO.Selecting += tabOverviewIO_Selecting;
            // 
            // tabKavlico
            // 
            tabKavlico.Controls.Add(treeKavlico);
            tabKavlico.ImageKey = "Pressure+ Input";
            tabKavlico.Location = new System.Drawing.Point(42, 4);
            tabKavlico.Name = "tabKavlico";
            tabKavlico.Padding = new System.Windows.Forms.Padding(3);
            tabKavlico.Size = new System.Drawing.Size(285, 502);
            tabKavlico.TabIndex = 0;
            tabKavlico.ToolTipText = "Pressure+ Input";
            tabKavlico.UseVisualStyleBackColor = true;
            // 
            // treeKavlico
            // 
            treeKavlico.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            treeKavlico.Dock = System.Windows.Forms.DockStyle.Fill;
            treeKavlico.ImageIndex = 0;
            treeKavlico.ImageList = ilTreeView;
            treeKavlico.LineColor = System.Drawing.Color.Black;
            treeKavlico.Location = new System.Drawing.Point(3, 3);
            treeKavlico.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            treeKavlico.Name = "treeKavlico";
            treeKavlico.SelectedImageIndex = 0;
            treeKavlico.SelectedNode = null;
            treeKavlico.ShowNodeToolTips = true;
            treeKavlico.Size = new System.Drawing.Size(279, 496);
            treeKavlico.TabIndex = 0;
            treeKavlico.BeforeSelect += treeXXX_BeforeSelect;
            treeKavlico.MouseDown += tree_MouseDown;
            // 
            // tabPT1000
            // 
            tabPT1000.Controls.Add(treePT1000);
            tabPT1000.ImageKey = "PT1000 Input";
            tabPT1000.Location = new System.Drawing.Point(42, 4);
            tabPT1000.Name = "tabPT1000";
            tabPT1000.Padding = new System.Windows.Forms.Padding(3);
            tabPT1000.Size = new System.Drawing.Size(285, 502);
            tabPT1000.TabIndex = 1;
            tabPT1000.ToolTipText = "Temperature Inputs";
            tabPT1000.UseVisualStyleBackColor = true;
            // 
            // treePT1000
            // 
            treePT1000.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            treePT1000.Dock = System.Windows.Forms.DockStyle.Fill;
            treePT1000.ImageIndex = 0;
            treePT1000.ImageList = ilTreeView;
            treePT1000.LineColor = System.Drawing.Color.Black;
            treePT1000.Location = new System.Drawing.Point(3, 3);
            treePT1000.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            treePT1000.Name = "treePT1000";
            treePT1000.SelectedImageIndex = 0;
            treePT1000.SelectedNode = null;
            treePT1000.ShowNodeToolTips = true;
            treePT1000.Size = new System.Drawing.Size(279, 496);
            treePT1000.TabIndex = 1;
            treePT1000.BeforeSelect += treeXXX_BeforeSelect;
            treePT1000.MouseDown += tree_MouseDown;
            // 
            // tabCANInputs
            // 
            tabCANInputs.Controls.Add(treeCANInputs);
            tabCANInputs.ImageKey = "GenericInput.png";
            tabCANInputs.Location = new System.Drawing.Point(42, 4);
            tabCANInputs.Name = "tabCANInputs";
            tabCANInputs.Padding = new System.Windows.Forms.Padding(3);
            tabCANInputs.Size = new System.Drawing.Size(285, 502);
            tabCANInputs.TabIndex = 10;
            tabCANInputs.ToolTipText = "Can Inputs";
            tabCANInputs.UseVisualStyleBackColor = true;
            // 
            // treeCANInputs
            // 
            treeCANInputs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            treeCANInputs.Dock = System.Windows.Forms.DockStyle.Fill;
            treeCANInputs.ImageIndex = 0;
            treeCANInputs.ImageList = ilTreeView;
            treeCANInputs.LineColor = System.Drawing.Color.Black;
            treeCANInputs.Location = new System.Drawing.Point(3, 3);
            treeCANInputs.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            treeCANInputs.Name = "treeCANInputs";
            treeCANInputs.SelectedImageIndex = 0;
            treeCANInputs.SelectedNode = null;
            treeCANInputs.ShowNodeToolTips = true;
            treeCANInputs.Size = new System.Drawing.Size(279, 496);
            treeCANInputs.TabIndex = 3;
            treeCANInputs.BeforeSelect += treeXXX_BeforeSelect;
            treeCANInputs.MouseDown += tree_MouseDown;
            // 
            // tabDI
            // 
            tabDI.Controls.Add(treeDI);
            tabDI.ImageKey = "Digital Input";
            tabDI.Location = new System.Drawing.Point(42, 4);
            tabDI.Name = "tabDI";
            tabDI.Padding = new System.Windows.Forms.Padding(3);
            tabDI.Size = new System.Drawing.Size(285, 502);
            tabDI.TabIndex = 2;
            tabDI.ToolTipText = "Digital Inputs";
            tabDI.UseVisualStyleBackColor = true;
            // 
            // treeDI
            // 
            treeDI.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            treeDI.Dock = System.Windows.Forms.DockStyle.Fill;
            treeDI.ImageIndex = 0;
            treeDI.ImageList = ilTreeView;
            treeDI.LineColor = System.Drawing.Color.Black;
            treeDI.Location = new System.Drawing.Point(3, 3);
            treeDI.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            treeDI.Name = "treeDI";
            treeDI.SelectedImageIndex = 0;
            treeDI.SelectedNode = null;
            treeDI.ShowNodeToolTips = true;
            treeDI.Size = new System.Drawing.Size(279, 496);
            treeDI.TabIndex = 1;
            treeDI.BeforeSelect += treeXXX_BeforeSelect;
            treeDI.MouseDown += tree_MouseDown;
            // 
            // tabDO
            // 
            tabDO.Controls.Add(btDOShowSupportedFunctions);
            tabDO.Controls.Add(treeDO);
            tabDO.ImageKey = "10A Digital Output";
            tabDO.Location = new System.Drawing.Point(42, 4);
            tabDO.Name = "tabDO";
            tabDO.Padding = new System.Windows.Forms.Padding(3);
            tabDO.Size = new System.Drawing.Size(285, 502);
            tabDO.TabIndex = 3;
            tabDO.ToolTipText = "Digital Outputs";
            tabDO.UseVisualStyleBackColor = true;
            // 
            // btDOShowSupportedFunctions
            // 
            btDOShowSupportedFunctions.Image = (System.Drawing.Image)resources.GetObject("btDOShowSupportedFunctions.Image");
            btDOShowSupportedFunctions.Location = new System.Drawing.Point(6, 6);
            btDOShowSupportedFunctions.Name = "btDOShowSupportedFunctions";
            btDOShowSupportedFunctions.Size = new System.Drawing.Size(183, 25);
            btDOShowSupportedFunctions.TabIndex = 2;
            btDOShowSupportedFunctions.Text = "Show supported digital outputs";
            btDOShowSupportedFunctions.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            btDOShowSupportedFunctions.UseVisualStyleBackColor = true;
            // 
            // treeDO
            // 
            treeDO.Anchor = System.Windows.Forms.AnchorStyles.Top |
                       System.Windows.Forms.AnchorStyles.Bottom |
                       System.Windows.Forms.AnchorStyles.Left |
                       System.Windows.Forms.AnchorStyles.Right;
            treeDO.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            treeDO.ImageIndex = 0;
            treeDO.ImageList = ilTreeView;
            treeDO.LineColor = System.Drawing.Color.Black;
            treeDO.Location = new System.Drawing.Point(3, 37);
            treeDO.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            treeDO.Name = "treeDO";
            treeDO.SelectedImageIndex = 0;
            treeDO.SelectedNode = null;
            treeDO.ShowNodeToolTips = true;
            treeDO.Size = new System.Drawing.Size(402, 427);
            treeDO.TabIndex = 1;
            treeDO.BeforeSelect += treeXXX_BeforeSelect;
            treeDO.MouseDown += tree_MouseDown;
            // 
            // tabCalcIn
            // 
            tabCalcIn.Controls.Add(treeCalcInput);
            tabCalcIn.ImageKey = "Calculated Input";
            tabCalcIn.Location = new System.Drawing.Point(42, 4);
            tabCalcIn.Name = "tabCalcIn";
            tabCalcIn.Padding = new System.Windows.Forms.Padding(3);
            tabCalcIn.Size = new System.Drawing.Size(285, 502);
            tabCalcIn.TabIndex = 4;
            tabCalcIn.ToolTipText = "Calculated Inputs";
            tabCalcIn.UseVisualStyleBackColor = true;
            // 
            // treeCalcInput
            // 
            treeCalcInput.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            treeCalcInput.Dock = System.Windows.Forms.DockStyle.Fill;
            treeCalcInput.ImageIndex = 0;
            treeCalcInput.ImageList = ilTreeView;
            treeCalcInput.LineColor = System.Drawing.Color.Black;
            treeCalcInput.Location = new System.Drawing.Point(3, 3);
            treeCalcInput.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            treeCalcInput.Name = "treeCalcInput";
            treeCalcInput.SelectedImageIndex = 0;
            treeCalcInput.SelectedNode = null;
            treeCalcInput.ShowNodeToolTips = true;
            treeCalcInput.Size = new System.Drawing.Size(279, 496);
            treeCalcInput.TabIndex = 1;
            treeCalcInput.BeforeSelect += treeXXX_BeforeSelect;
            treeCalcInput.MouseDown += tree_MouseDown;
            // 
            // tabTransmitterIn
            // 
            tabTransmitterIn.Controls.Add(treeTransmitterInputs);
            tabTransmitterIn.ImageKey = "Transmitter Input";
            tabTransmitterIn.Location = new System.Drawing.Point(42, 4);
            tabTransmitterIn.Name = "tabTransmitterIn";
            tabTransmitterIn.Padding = new System.Windows.Forms.Padding(3);
            tabTransmitterIn.Size = new System.Drawing.Size(285, 502);
            tabTransmitterIn.TabIndex = 5;
            tabTransmitterIn.ToolTipText = "Transmitter Inputs";
            tabTransmitterIn.UseVisualStyleBackColor = true;
            // 
            // treeTransmitterInputs
            // 
            treeTransmitterInputs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            treeTransmitterInputs.Dock = System.Windows.Forms.DockStyle.Fill;
            treeTransmitterInputs.ImageIndex = 0;
            treeTransmitterInputs.ImageList = ilTreeView;
            treeTransmitterInputs.LineColor = System.Drawing.Color.Black;
            treeTransmitterInputs.Location = new System.Drawing.Point(3, 3);
            treeTransmitterInputs.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            treeTransmitterInputs.Name = "treeTransmitterInputs";
            treeTransmitterInputs.SelectedImageIndex = 0;
            treeTransmitterInputs.SelectedNode = null;
            treeTransmitterInputs.ShowNodeToolTips = true;
            treeTransmitterInputs.Size = new System.Drawing.Size(279, 496);
            treeTransmitterInputs.TabIndex = 2;
            treeTransmitterInputs.BeforeSelect += treeXXX_BeforeSelect;
            treeTransmitterInputs.MouseDown += tree_MouseDown;
            // 
            // tabTransmitterOutput
            // 
            tabTransmitterOutput.Controls.Add(btShowSupportedPerctOuts);
            tabTransmitterOutput.Controls.Add(btShowSupportedCurrentOuts);
            tabTransmitterOutput.Controls.Add(treeTransmitterOutput);
            tabTransmitterOutput.ImageKey = "Transmitter Output";
            tabTransmitterOutput.Location = new System.Drawing.Point(42, 4);
            tabTransmitterOutput.Name = "tabTransmitterOutput";
            tabTransmitterOutput.Padding = new System.Windows.Forms.Padding(3);
            tabTransmitterOutput.Size = new System.Drawing.Size(285, 502);
            tabTransmitterOutput.TabIndex = 6;
            tabTransmitterOutput.ToolTipText = "Transmitter Outputs";
            tabTransmitterOutput.UseVisualStyleBackColor = true;
            // 
            // btShowSupportedPerctOuts
            // 
            btShowSupportedPerctOuts.Image = (System.Drawing.Image)resources.GetObject("btShowSupportedPerctOuts.Image");
            btShowSupportedPerctOuts.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btShowSupportedPerctOuts.Location = new System.Drawing.Point(3, 37);
            btShowSupportedPerctOuts.Name = "btShowSupportedPerctOuts";
            btShowSupportedPerctOuts.Size = new System.Drawing.Size(222, 25);
            btShowSupportedPerctOuts.TabIndex = 7;
            btShowSupportedPerctOuts.Text = "Show supported Percentage Outputs";
            btShowSupportedPerctOuts.UseVisualStyleBackColor = true;
            // 
            // btShowSupportedCurrentOuts
            // 
            btShowSupportedCurrentOuts.Image = (System.Drawing.Image)resources.GetObject("btShowSupportedCurrentOuts.Image");
            btShowSupportedCurrentOuts.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btShowSupportedCurrentOuts.Location = new System.Drawing.Point(3, 6);
            btShowSupportedCurrentOuts.Name = "btShowSupportedCurrentOuts";
            btShowSupportedCurrentOuts.Size = new System.Drawing.Size(222, 25);
            btShowSupportedCurrentOuts.TabIndex = 6;
            btShowSupportedCurrentOuts.Text = "Show supported Current Outputs";
            btShowSupportedCurrentOuts.UseVisualStyleBackColor = true;
            // 
            // treeTransmitterOutput
            // 
            treeTransmitterOutput.Anchor = System.Windows.Forms.AnchorStyles.Top |
                                System.Windows.Forms.AnchorStyles.Bottom |
                                System.Windows.Forms.AnchorStyles.Left |
                                System.Windows.Forms.AnchorStyles.Right;
            treeTransmitterOutput.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            treeTransmitterOutput.ImageIndex = 0;
            treeTransmitterOutput.ImageList = ilTreeView;
            treeTransmitterOutput.LineColor = System.Drawing.Color.Black;
            treeTransmitterOutput.Location = new System.Drawing.Point(3, 68);
            treeTransmitterOutput.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            treeTransmitterOutput.Name = "treeTransmitterOutput";
            treeTransmitterOutput.SelectedImageIndex = 0;
            treeTransmitterOutput.SelectedNode = null;
            treeTransmitterOutput.ShowNodeToolTips = true;
            treeTransmitterOutput.Size = new System.Drawing.Size(402, 399);
            treeTransmitterOutput.TabIndex = 3;
            treeTransmitterOutput.BeforeSelect += treeXXX_BeforeSelect;
            treeTransmitterOutput.MouseDown += tree_MouseDown;
            // 
            // tabSPM
            // 
            tabSPM.Controls.Add(treeSPM);
            tabSPM.ImageKey = "SPM";
            tabSPM.Location = new System.Drawing.Point(42, 4);
            tabSPM.Name = "tabSPM";
            tabSPM.Padding = new System.Windows.Forms.Padding(3);
            tabSPM.Size = new System.Drawing.Size(285, 502);
            tabSPM.TabIndex = 7;
            tabSPM.ToolTipText = "SPM";
            tabSPM.UseVisualStyleBackColor = true;
            // 
            // treeSPM
            // 
            treeSPM.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            treeSPM.Dock = System.Windows.Forms.DockStyle.Fill;
            treeSPM.ImageIndex = 0;
            treeSPM.ImageList = ilTreeView;
            treeSPM.LineColor = System.Drawing.Color.Black;
            treeSPM.Location = new System.Drawing.Point(3, 3);
            treeSPM.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            treeSPM.Name = "treeSPM";
            treeSPM.SelectedImageIndex = 0;
            treeSPM.SelectedNode = null;
            treeSPM.ShowNodeToolTips = true;
            treeSPM.Size = new System.Drawing.Size(279, 496);
            treeSPM.TabIndex = 1;
            treeSPM.BeforeSelect += treeXXX_BeforeSelect;
            treeSPM.MouseDown += tree_MouseDown;
            // 
            // tabFITChannel
            // 
            tabFITChannel.Controls.Add(tvFITChannel);
            tabFITChannel.ImageKey = "FITbearing16x16.png";
            tabFITChannel.Location = new System.Drawing.Point(42, 4);
            tabFITChannel.Name = "tabFITChannel";
            tabFITChannel.Padding = new System.Windows.Forms.Padding(3);
            tabFITChannel.Size = new System.Drawing.Size(285, 502);
            tabFITChannel.TabIndex = 11;
            tabFITChannel.ToolTipText = "FIT Channel";
            tabFITChannel.UseVisualStyleBackColor = true;
            // 
            // tvFITChannel
            // 
            tvFITChannel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            tvFITChannel.Dock = System.Windows.Forms.DockStyle.Fill;
            tvFITChannel.ImageIndex = 0;
            tvFITChannel.ImageList = ilTreeView;
            tvFITChannel.LineColor = System.Drawing.Color.Black;
            tvFITChannel.Location = new System.Drawing.Point(3, 3);
            tvFITChannel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            tvFITChannel.Name = "tvFITChannel";
            tvFITChannel.SelectedImageIndex = 0;
            tvFITChannel.SelectedNode = null;
            tvFITChannel.ShowNodeToolTips = false;
            tvFITChannel.Size = new System.Drawing.Size(279, 496);
            tvFITChannel.TabIndex = 0;
            tvFITChannel.BeforeSelect += treeXXX_BeforeSelect;
            tvFITChannel.MouseDown += tree_MouseDown;
            // 
            // tabStepperMotor
            // 
            tabStepperMotor.Controls.Add(treeStepperMotor);
            tabStepperMotor.ImageKey = "StepperMotor.ico";
            tabStepperMotor.Location = new System.Drawing.Point(42, 4);
            tabStepperMotor.Name = "tabStepperMotor";
            tabStepperMotor.Padding = new System.Windows.Forms.Padding(3);
            tabStepperMotor.Size = new System.Drawing.Size(285, 502);
            tabStepperMotor.TabIndex = 8;
            tabStepperMotor.UseVisualStyleBackColor = true;
            // 
            // treeStepperMotor
            // 
            treeStepperMotor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            treeStepperMotor.Dock = System.Windows.Forms.DockStyle.Fill;
            treeStepperMotor.ImageIndex = 0;
            treeStepperMotor.ImageList = ilTreeView;
            treeStepperMotor.LineColor = System.Drawing.Color.Black;
            treeStepperMotor.Location = new System.Drawing.Point(3, 3);
            treeStepperMotor.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            treeStepperMotor.Name = "treeStepperMotor";
            treeStepperMotor.SelectedImageIndex = 0;
            treeStepperMotor.SelectedNode = null;
            treeStepperMotor.ShowNodeToolTips = false;
            treeStepperMotor.Size = new System.Drawing.Size(279, 496);
            treeStepperMotor.TabIndex = 0;
            treeStepperMotor.BeforeSelect += treeXXX_BeforeSelect;
            treeStepperMotor.MouseDown += tree_MouseDown;
            // 
            // tabCANSettings
            // 
            tabCANSettings.Controls.Add(treeModuleSettings);
            tabCANSettings.ImageKey = "Settings";
            tabCANSettings.Location = new System.Drawing.Point(42, 4);
            tabCANSettings.Name = "tabCANSettings";
            tabCANSettings.Padding = new System.Windows.Forms.Padding(3);
            tabCANSettings.Size = new System.Drawing.Size(285, 502);
            tabCANSettings.TabIndex = 9;
            tabCANSettings.ToolTipText = "Settings";
            tabCANSettings.UseVisualStyleBackColor = true;
            // 
            // treeModuleSettings
            // 
            treeModuleSettings.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            treeModuleSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            treeModuleSettings.ImageIndex = 0;
            treeModuleSettings.ImageList = ilTreeView;
            treeModuleSettings.LineColor = System.Drawing.Color.Black;
            treeModuleSettings.Location = new System.Drawing.Point(3, 3);
            treeModuleSettings.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            treeModuleSettings.Name = "treeModuleSettings";
            treeModuleSettings.SelectedImageIndex = 0;
            treeModuleSettings.SelectedNode = null;
            treeModuleSettings.ShowNodeToolTips = false;
            treeModuleSettings.Size = new System.Drawing.Size(279, 496);
            treeModuleSettings.TabIndex = 0;
            treeModuleSettings.BeforeSelect += treeXXX_BeforeSelect;
            treeModuleSettings.MouseDown += tree_MouseDown;
            // 
            // tabIO2PlusSettings
            // 
            tabIO2PlusSettings.Controls.Add(tvIO2PlusSettings);
            tabIO2PlusSettings.ImageKey = "Settings";
            tabIO2PlusSettings.Location = new System.Drawing.Point(42, 4);
            tabIO2PlusSettings.Name = "tabIO2PlusSettings";
            tabIO2PlusSettings.Size = new System.Drawing.Size(285, 502);
            tabIO2PlusSettings.TabIndex = 12;
            tabIO2PlusSettings.ToolTipText = "IO2Plus Settings";
            tabIO2PlusSettings.UseVisualStyleBackColor = true;
            // 
            // tvIO2PlusSettings
            // 
            tvIO2PlusSettings.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            tvIO2PlusSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            tvIO2PlusSettings.ImageIndex = 0;
            tvIO2PlusSettings.ImageList = ilTreeView;
            tvIO2PlusSettings.LineColor = System.Drawing.Color.Black;
            tvIO2PlusSettings.Location = new System.Drawing.Point(0, 0);
            tvIO2PlusSettings.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            tvIO2PlusSettings.Name = "tvIO2PlusSettings";
            tvIO2PlusSettings.SelectedImageIndex = 0;
            tvIO2PlusSettings.SelectedNode = null;
            tvIO2PlusSettings.ShowNodeToolTips = false;
            tvIO2PlusSettings.Size = new System.Drawing.Size(285, 502);
            tvIO2PlusSettings.TabIndex = 1;
            tvIO2PlusSettings.BeforeSelect += treeXXX_BeforeSelect;
            tvIO2PlusSettings.MouseDown += tree_MouseDown;
            // 
            // mnuBaseFunction
            // 
            mnuBaseFunction.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuBaseFuncAddProtection,
                                    mnuBaseFuncAddService,
                                    mnuBaseFuncStartCheck,
                                    tssBaseFunction,
                                    mnuBaseFuncMove,
                                    mnuBaseFuncRename,
                                    mnuBaseFuncRemoveThis});
            mnuBaseFunction.Name = "mnuIO";
            mnuBaseFunction.Size = new System.Drawing.Size(212, 142);
            // 
            // mnuBaseFuncAddProtection
            // 
            mnuBaseFuncAddProtection.Image = (System.Drawing.Image)resources.GetObject("mnuBaseFuncAddProtection.Image");
            mnuBaseFuncAddProtection.ImageTransparentColor = System.Drawing.Color.White;
            mnuBaseFuncAddProtection.Name = "mnuBaseFuncAddProtection";
            mnuBaseFuncAddProtection.Size = new System.Drawing.Size(211, 22);
            mnuBaseFuncAddProtection.Text = "Add Protection";
            mnuBaseFuncAddProtection.Click += mnuBaseFuncAddProtection_Click;
            // 
            // mnuBaseFuncAddService
            // 
            mnuBaseFuncAddService.Image = (System.Drawing.Image)resources.GetObject("mnuBaseFuncAddService.Image");
            mnuBaseFuncAddService.ImageTransparentColor = System.Drawing.Color.White;
            mnuBaseFuncAddService.Name = "mnuBaseFuncAddService";
            mnuBaseFuncAddService.Size = new System.Drawing.Size(211, 22);
            mnuBaseFuncAddService.Text = "Add Service";
            mnuBaseFuncAddService.Click += mnuBaseFuncAddService_Click;
            // 
            // mnuBaseFuncStartCheck
            // 
            mnuBaseFuncStartCheck.Image = (System.Drawing.Image)resources.GetObject("mnuBaseFuncStartCheck.Image");
            mnuBaseFuncStartCheck.ImageTransparentColor = System.Drawing.Color.White;
            mnuBaseFuncStartCheck.Name = "mnuBaseFuncStartCheck";
            mnuBaseFuncStartCheck.Size = new System.Drawing.Size(211, 22);
            mnuBaseFuncStartCheck.Text = "Add Start Check";
            mnuBaseFuncStartCheck.Click += mnuBaseFuncStartCheck_Click;
            // 
            // tssBaseFunction
            // 
            tssBaseFunction.Name = "tssBaseFunction";
            tssBaseFunction.Size = new System.Drawing.Size(208, 6);
            // 
            // mnuBaseFuncMove
            // 
            mnuBaseFuncMove.Image = (System.Drawing.Image)resources.GetObject("mnuBaseFuncMove.Image");
            mnuBaseFuncMove.Name = "mnuBaseFuncMove";
            mnuBaseFuncMove.Size = new System.Drawing.Size(211, 22);
            mnuBaseFuncMove.Text = "Move / Copy";
            // 
            // mnuBaseFuncRename
            // 
            mnuBaseFuncRename.Image = (System.Drawing.Image)resources.GetObject("mnuBaseFuncRename.Image");
            mnuBaseFuncRename.Name = "mnuBaseFuncRename";
            mnuBaseFuncRename.Size = new System.Drawing.Size(211, 22);
            mnuBaseFuncRename.Text = "Rename";
            mnuBaseFuncRename.Click += mnuBaseFuncRename_Click;
            // 
            // mnuBaseFuncRemoveThis
            // 
            mnuBaseFuncRemoveThis.Image = (System.Drawing.Image)resources.GetObject("mnuBaseFuncRemoveThis.Image");
            mnuBaseFuncRemoveThis.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            mnuBaseFuncRemoveThis.Name = "mnuBaseFuncRemoveThis";
            mnuBaseFuncRemoveThis.Size = new System.Drawing.Size(211, 22);
            mnuBaseFuncRemoveThis.Text = "Remove this Basefunction";
            mnuBaseFuncRemoveThis.Click += mnuBaseFuncRemoveThis_Click;
            // 
            // mnuCalcIn
            // 
            mnuCalcIn.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    tsmiCalcInAddFunction,
                                    tsmiRemoveAllFunctionsCalcIn,
                                    toolStripMenuItem7,
                                    mnuCalcInLock});
            mnuCalcIn.Name = "mnuIO";
            mnuCalcIn.Size = new System.Drawing.Size(228, 98);
            // 
            // tsmiCalcInAddFunction
            // 
            tsmiCalcInAddFunction.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuCalcInCalcPress_mBar,
                                    mnuCalcInCalcPress_cBar,
                                    mnuCalcInCalcPress_dBar,
                                    mnuCalcInCalcPress_Pa,
                                    mnuCalcInCalcTemperature,
                                    mnuCalcInCalcVibration,
                                    mnuCalcInCalcHighVibration,
                                    mnuCalcInCalcLevel,
                                    mnuCalcInCalcConductivity,
                                    mnuCalcInCalcFlow,
                                    mnuCalcInCalcFlow_0_1lm,
                                    mnuCalcInCalcHighFlow,
                                    mnuCalcInFlow_m3h,
                                    mnuCalcInFlow_0_0001m3h,
                                    mnuCalcInCurrent_A,
                                    mnuCalcInCalcCurrent,
                                    mnuCalcInCalcSpeed,
                                    mnuCalcInCalcHighSpeed,
                                    mnuCalcInCalcVelocity,
                                    mnuCalcInCalcPercentage,
                                    mnuCalcInCalcPercentage_0_01,
                                    mnuCalcInCalcPercentageOSCI,
                                    mnuCalcInCalcConcentration,
                                    mnuCalcInCalcConcentration_001ppm,
                                    mnuCalcInCalcPower,
                                    mnuCalcInCalcNoUnit});
            tsmiCalcInAddFunction.Image = (System.Drawing.Image)resources.GetObject("tsmiCalcInAddFunction.Image");
            tsmiCalcInAddFunction.ImageTransparentColor = System.Drawing.SystemColors.Control;
            tsmiCalcInAddFunction.Name = "tsmiCalcInAddFunction";
            tsmiCalcInAddFunction.Size = new System.Drawing.Size(227, 22);
            tsmiCalcInAddFunction.Tag = IOContextMenuItems.Add;
            tsmiCalcInAddFunction.Text = "Add Calculated Input";
            // 
            // mnuCalcInCalcPress_mBar
            // 
            mnuCalcInCalcPress_mBar.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuCalcPres_mBarSum,
                                    mnuCalcPres_mBarDiff,
                                    mnuCalcPress_mBarRatio,
                                    mnuCalcPress_mBarAverage,
                                    mnuCalcPress_mBarMinMax});
            mnuCalcInCalcPress_mBar.Image = (System.Drawing.Image)resources.GetObject("mnuCalcInCalcPress_mBar.Image");
            mnuCalcInCalcPress_mBar.ImageTransparentColor = System.Drawing.Color.White;
            mnuCalcInCalcPress_mBar.Name = "mnuCalcInCalcPress_mBar";
            mnuCalcInCalcPress_mBar.Size = new System.Drawing.Size(210, 22);
            mnuCalcInCalcPress_mBar.Text = "Pressure (mBar)";
            // 
            // mnuCalcPres_mBarSum
            // 
            mnuCalcPres_mBarSum.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPres_mBarSum.Image");
            mnuCalcPres_mBarSum.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPres_mBarSum.Name = "mnuCalcPres_mBarSum";
            mnuCalcPres_mBarSum.Size = new System.Drawing.Size(180, 22);
            mnuCalcPres_mBarSum.Tag = telvedor.eCalculation.Sum;
            mnuCalcPres_mBarSum.Text = "Sum";
            // 
            // mnuCalcPres_mBarDiff
            // 
            mnuCalcPres_mBarDiff.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPres_mBarDiff.Image");
            mnuCalcPres_mBarDiff.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPres_mBarDiff.Name = "mnuCalcPres_mBarDiff";
            mnuCalcPres_mBarDiff.Size = new System.Drawing.Size(180, 22);
            mnuCalcPres_mBarDiff.Tag = telvedor.eCalculation.Difference;
            mnuCalcPres_mBarDiff.Text = "Difference";
            // 
            // mnuCalcPress_mBarRatio
            // 
            mnuCalcPress_mBarRatio.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPress_mBarRatio.Image");
            mnuCalcPress_mBarRatio.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPress_mBarRatio.Name = "mnuCalcPress_mBarRatio";
            mnuCalcPress_mBarRatio.Size = new System.Drawing.Size(180, 22);
            mnuCalcPress_mBarRatio.Tag = telvedor.eCalculation.Ratio;
            mnuCalcPress_mBarRatio.Text = "Ratio";
            // 
            // mnuCalcPress_mBarAverage
            // 
            mnuCalcPress_mBarAverage.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPress_mBarAverage.Image");
            mnuCalcPress_mBarAverage.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPress_mBarAverage.Name = "mnuCalcPress_mBarAverage";
            mnuCalcPress_mBarAverage.Size = new System.Drawing.Size(180, 22);
            mnuCalcPress_mBarAverage.Tag = telvedor.eCalculation.Average;
            mnuCalcPress_mBarAverage.Text = "Average";
            // 
            // mnuCalcPress_mBarMinMax
            // 
            mnuCalcPress_mBarMinMax.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPress_mBarMinMax.Image");
            mnuCalcPress_mBarMinMax.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPress_mBarMinMax.Name = "mnuCalcPress_mBarMinMax";
            mnuCalcPress_mBarMinMax.Size = new System.Drawing.Size(180, 22);
            mnuCalcPress_mBarMinMax.Tag = telvedor.eCalculation.MinMax;
            mnuCalcPress_mBarMinMax.Text = "Min/Max";
            // 
            // mnuCalcInCalcPress_cBar
            // 
            mnuCalcInCalcPress_cBar.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuCalcPress_cBarSum,
                                    mnuCalcPress_cBarDiff,
                                    mnuCalcPress_cBarRatio,
                                    mnuCalcPress_cBarAverage,
                                    mnuCalcPress_cBarMinMax});
            mnuCalcInCalcPress_cBar.Image = (System.Drawing.Image)resources.GetObject("mnuCalcInCalcPress_cBar.Image");
            mnuCalcInCalcPress_cBar.ImageTransparentColor = System.Drawing.Color.White;
            mnuCalcInCalcPress_cBar.Name = "mnuCalcInCalcPress_cBar";
            mnuCalcInCalcPress_cBar.Size = new System.Drawing.Size(210, 22);
            mnuCalcInCalcPress_cBar.Text = "Pressure (cBar)";
            // 
            // mnuCalcPress_cBarSum
            // 
            mnuCalcPress_cBarSum.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPress_cBarSum.Image");
            mnuCalcPress_cBarSum.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPress_cBarSum.Name = "mnuCalcPress_cBarSum";
            mnuCalcPress_cBarSum.Size = new System.Drawing.Size(180, 22);
            mnuCalcPress_cBarSum.Tag = telvedor.eCalculation.Sum;
            mnuCalcPress_cBarSum.Text = "Sum";
            // 
            // mnuCalcPress_cBarDiff
            // 
            mnuCalcPress_cBarDiff.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPress_cBarDiff.Image");
            mnuCalcPress_cBarDiff.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPress_cBarDiff.Name = "mnuCalcPress_cBarDiff";
            mnuCalcPress_cBarDiff.Size = new System.Drawing.Size(180, 22);
            mnuCalcPress_cBarDiff.Tag = telvedor.eCalculation.Difference;
            mnuCalcPress_cBarDiff.Text = "Difference";
            // 
            // mnuCalcPress_cBarRatio
            // 
            mnuCalcPress_cBarRatio.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPress_cBarRatio.Image");
            mnuCalcPress_cBarRatio.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPress_cBarRatio.Name = "mnuCalcPress_cBarRatio";
            mnuCalcPress_cBarRatio.Size = new System.Drawing.Size(180, 22);
            mnuCalcPress_cBarRatio.Tag = telvedor.eCalculation.Ratio;
            mnuCalcPress_cBarRatio.Text = "Ratio";
            // 
            // mnuCalcPress_cBarAverage
            // 
            mnuCalcPress_cBarAverage.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPress_cBarAverage.Image");
            mnuCalcPress_cBarAverage.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPress_cBarAverage.Name = "mnuCalcPress_cBarAverage";
            mnuCalcPress_cBarAverage.Size = new System.Drawing.Size(180, 22);
            mnuCalcPress_cBarAverage.Tag = telvedor.eCalculation.Average;
            mnuCalcPress_cBarAverage.Text = "Average";
            // 
            // mnuCalcPress_cBarMinMax
            // 
            mnuCalcPress_cBarMinMax.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPress_cBarMinMax.Image");
            mnuCalcPress_cBarMinMax.Name = "mnuCalcPress_cBarMinMax";
            mnuCalcPress_cBarMinMax.Size = new System.Drawing.Size(180, 22);
            mnuCalcPress_cBarMinMax.Tag = telvedor.eCalculation.MinMax;
            mnuCalcPress_cBarMinMax.Text = "Min/Max";
            // 
            // mnuCalcInCalcPress_dBar
            // 
            mnuCalcInCalcPress_dBar.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuCalcPress_dBarSum,
                                    mnuCalcPress_dBarDiff,
                                    mnuCalcPress_dBarRatio,
                                    mnuCalcPress_dBarAverage,
                                    mnuCalcPress_dBarMinMax});
            mnuCalcInCalcPress_dBar.Image = (System.Drawing.Image)resources.GetObject("mnuCalcInCalcPress_dBar.Image");
            mnuCalcInCalcPress_dBar.ImageTransparentColor = System.Drawing.Color.White;
            mnuCalcInCalcPress_dBar.Name = "mnuCalcInCalcPress_dBar";
            mnuCalcInCalcPress_dBar.Size = new System.Drawing.Size(210, 22);
            mnuCalcInCalcPress_dBar.Text = "Pressure (dBar)";
            mnuCalcInCalcPress_dBar.Visible = false;
            // 
            // mnuCalcPress_dBarSum
            // 
            mnuCalcPress_dBarSum.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPress_dBarSum.Image");
            mnuCalcPress_dBarSum.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPress_dBarSum.Name = "mnuCalcPress_dBarSum";
            mnuCalcPress_dBarSum.Size = new System.Drawing.Size(180, 22);
            mnuCalcPress_dBarSum.Tag = telvedor.eCalculation.Sum;
            mnuCalcPress_dBarSum.Text = "Sum";
            // 
            // mnuCalcPress_dBarDiff
            // 
            mnuCalcPress_dBarDiff.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPress_dBarDiff.Image");
            mnuCalcPress_dBarDiff.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPress_dBarDiff.Name = "mnuCalcPress_dBarDiff";
            mnuCalcPress_dBarDiff.Size = new System.Drawing.Size(180, 22);
            mnuCalcPress_dBarDiff.Tag = telvedor.eCalculation.Difference;
            mnuCalcPress_dBarDiff.Text = "Difference";
            // 
            // mnuCalcPress_dBarRatio
            // 
            mnuCalcPress_dBarRatio.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPress_dBarRatio.Image");
            mnuCalcPress_dBarRatio.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPress_dBarRatio.Name = "mnuCalcPress_dBarRatio";
            mnuCalcPress_dBarRatio.Size = new System.Drawing.Size(180, 22);
            mnuCalcPress_dBarRatio.Tag = telvedor.eCalculation.Ratio;
            mnuCalcPress_dBarRatio.Text = "Ratio";
            // 
            // mnuCalcPress_dBarAverage
            // 
            mnuCalcPress_dBarAverage.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPress_dBarAverage.Image");
            mnuCalcPress_dBarAverage.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPress_dBarAverage.Name = "mnuCalcPress_dBarAverage";
            mnuCalcPress_dBarAverage.Size = new System.Drawing.Size(180, 22);
            mnuCalcPress_dBarAverage.Tag = telvedor.eCalculation.Average;
            mnuCalcPress_dBarAverage.Text = "Average";
            // 
            // mnuCalcPress_dBarMinMax
            // 
            mnuCalcPress_dBarMinMax.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPress_dBarMinMax.Image");
            mnuCalcPress_dBarMinMax.Name = "mnuCalcPress_dBarMinMax";
            mnuCalcPress_dBarMinMax.Size = new System.Drawing.Size(180, 22);
            mnuCalcPress_dBarMinMax.Tag = telvedor.eCalculation.MinMax;
            mnuCalcPress_dBarMinMax.Text = "Min/Max";
            // 
            // mnuCalcInCalcPress_Pa
            // 
            mnuCalcInCalcPress_Pa.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuCalcPress_PaSum,
                                    mnuCalcPress_PaDiff,
                                    mnuCalcPress_PaRatio,
                                    mnuCalcPress_PaAverage,
                                    mnuCalcPress_PaMinMax});
            mnuCalcInCalcPress_Pa.Image = (System.Drawing.Image)resources.GetObject("mnuCalcInCalcPress_Pa.Image");
            mnuCalcInCalcPress_Pa.Name = "mnuCalcInCalcPress_Pa";
            mnuCalcInCalcPress_Pa.Size = new System.Drawing.Size(210, 22);
            mnuCalcInCalcPress_Pa.Text = "Pressure (Pa)";
            mnuCalcInCalcPress_Pa.Visible = false;
            // 
            // mnuCalcPress_PaSum
            // 
            mnuCalcPress_PaSum.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPress_PaSum.Image");
            mnuCalcPress_PaSum.Name = "mnuCalcPress_PaSum";
            mnuCalcPress_PaSum.Size = new System.Drawing.Size(180, 22);
            mnuCalcPress_PaSum.Tag = telvedor.eCalculation.Sum;
            mnuCalcPress_PaSum.Text = "Sum";
            // 
            // mnuCalcPress_PaDiff
            // 
            mnuCalcPress_PaDiff.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPress_PaDiff.Image");
            mnuCalcPress_PaDiff.Name = "mnuCalcPress_PaDiff";
            mnuCalcPress_PaDiff.Size = new System.Drawing.Size(180, 22);
            mnuCalcPress_PaDiff.Tag = telvedor.eCalculation.Difference;
            mnuCalcPress_PaDiff.Text = "Difference";
            // 
            // mnuCalcPress_PaRatio
            // 
            mnuCalcPress_PaRatio.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPress_PaRatio.Image");
            mnuCalcPress_PaRatio.Name = "mnuCalcPress_PaRatio";
            mnuCalcPress_PaRatio.Size = new System.Drawing.Size(180, 22);
            mnuCalcPress_PaRatio.Tag = telvedor.eCalculation.Ratio;
            mnuCalcPress_PaRatio.Text = "Ratio";
            // 
            // mnuCalcPress_PaAverage
            // 
            mnuCalcPress_PaAverage.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPress_PaAverage.Image");
            mnuCalcPress_PaAverage.Name = "mnuCalcPress_PaAverage";
            mnuCalcPress_PaAverage.Size = new System.Drawing.Size(180, 22);
            mnuCalcPress_PaAverage.Tag = telvedor.eCalculation.Average;
            mnuCalcPress_PaAverage.Text = "Average";
            // 
            // mnuCalcPress_PaMinMax
            // 
            mnuCalcPress_PaMinMax.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPress_PaMinMax.Image");
            mnuCalcPress_PaMinMax.Name = "mnuCalcPress_PaMinMax";
            mnuCalcPress_PaMinMax.Size = new System.Drawing.Size(180, 22);
            mnuCalcPress_PaMinMax.Tag = telvedor.eCalculation.MinMax;
            mnuCalcPress_PaMinMax.Text = "Min/Max";
            // 
            // mnuCalcInCalcTemperature
            // 
            mnuCalcInCalcTemperature.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuCalcTempSum,
                                    mnuCalcTempDiff,
                                    mnuCalcTempRatio,
                                    mnuCalcTempAverage,
                                    mnuCalcTempMinMax});
            mnuCalcInCalcTemperature.Image = (System.Drawing.Image)resources.GetObject("mnuCalcInCalcTemperature.Image");
            mnuCalcInCalcTemperature.ImageTransparentColor = System.Drawing.Color.White;
            mnuCalcInCalcTemperature.Name = "mnuCalcInCalcTemperature";
            mnuCalcInCalcTemperature.Size = new System.Drawing.Size(210, 22);
            mnuCalcInCalcTemperature.Text = "Temperature";
            // 
            // mnuCalcTempSum
            // 
            mnuCalcTempSum.Image = global::Common.Properties.Resources.Sum;
            mnuCalcTempSum.Name = "mnuCalcTempSum";
            mnuCalcTempSum.Size = new System.Drawing.Size(180, 22);
            mnuCalcTempSum.Tag = telvedor.eCalculation.Sum;
            mnuCalcTempSum.Text = "Sum";
            // 
            // mnuCalcTempDiff
            // 
            mnuCalcTempDiff.Image = (System.Drawing.Image)resources.GetObject("mnuCalcTempDiff.Image");
            mnuCalcTempDiff.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcTempDiff.Name = "mnuCalcTempDiff";
            mnuCalcTempDiff.Size = new System.Drawing.Size(180, 22);
            mnuCalcTempDiff.Tag = telvedor.eCalculation.Difference;
            mnuCalcTempDiff.Text = "Difference";
            // 
            // mnuCalcTempRatio
            // 
            mnuCalcTempRatio.Image = global::Common.Properties.Resources.Ratio;
            mnuCalcTempRatio.Name = "mnuCalcTempRatio";
            mnuCalcTempRatio.Size = new System.Drawing.Size(180, 22);
            mnuCalcTempRatio.Tag = telvedor.eCalculation.Ratio;
            mnuCalcTempRatio.Text = "Ratio";
            // 
            // mnuCalcTempAverage
            // 
            mnuCalcTempAverage.Image = (System.Drawing.Image)resources.GetObject("mnuCalcTempAverage.Image");
            mnuCalcTempAverage.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcTempAverage.Name = "mnuCalcTempAverage";
            mnuCalcTempAverage.Size = new System.Drawing.Size(180, 22);
            mnuCalcTempAverage.Tag = telvedor.eCalculation.Average;
            mnuCalcTempAverage.Text = "Average";
            // 
            // mnuCalcTempMinMax
            // 
            mnuCalcTempMinMax.Image = (System.Drawing.Image)resources.GetObject("mnuCalcTempMinMax.Image");
            mnuCalcTempMinMax.Name = "mnuCalcTempMinMax";
            mnuCalcTempMinMax.Size = new System.Drawing.Size(180, 22);
            mnuCalcTempMinMax.Tag = telvedor.eCalculation.MinMax;
            mnuCalcTempMinMax.Text = "Min/Max";
            // 
            // mnuCalcInCalcVibration
            // 
            mnuCalcInCalcVibration.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuCalcVibSum,
                                    mnuCalcVibDiff,
                                    mnuCalcVibRatio,
                                    mnuCalcVibAverage,
                                    mnuCalcVibMinMax});
            mnuCalcInCalcVibration.Image = (System.Drawing.Image)resources.GetObject("mnuCalcInCalcVibration.Image");
            mnuCalcInCalcVibration.ImageTransparentColor = System.Drawing.Color.White;
            mnuCalcInCalcVibration.Name = "mnuCalcInCalcVibration";
            mnuCalcInCalcVibration.Size = new System.Drawing.Size(210, 22);
            mnuCalcInCalcVibration.Text = "Vibration (0.01 Micron)";
            // 
            // mnuCalcVibSum
            // 
            mnuCalcVibSum.Image = (System.Drawing.Image)resources.GetObject("mnuCalcVibSum.Image");
            mnuCalcVibSum.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcVibSum.Name = "mnuCalcVibSum";
            mnuCalcVibSum.Size = new System.Drawing.Size(180, 22);
            mnuCalcVibSum.Tag = telvedor.eCalculation.Sum;
            mnuCalcVibSum.Text = "Sum";
            // 
            // mnuCalcVibDiff
            // 
            mnuCalcVibDiff.Image = (System.Drawing.Image)resources.GetObject("mnuCalcVibDiff.Image");
            mnuCalcVibDiff.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcVibDiff.Name = "mnuCalcVibDiff";
            mnuCalcVibDiff.Size = new System.Drawing.Size(180, 22);
            mnuCalcVibDiff.Tag = telvedor.eCalculation.Difference;
            mnuCalcVibDiff.Text = "Difference";
            // 
            // mnuCalcVibRatio
            // 
            mnuCalcVibRatio.Image = (System.Drawing.Image)resources.GetObject("mnuCalcVibRatio.Image");
            mnuCalcVibRatio.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcVibRatio.Name = "mnuCalcVibRatio";
            mnuCalcVibRatio.Size = new System.Drawing.Size(180, 22);
            mnuCalcVibRatio.Tag = telvedor.eCalculation.Ratio;
            mnuCalcVibRatio.Text = "Ratio";
            // 
            // mnuCalcVibAverage
            // 
            mnuCalcVibAverage.Image = (System.Drawing.Image)resources.GetObject("mnuCalcVibAverage.Image");
            mnuCalcVibAverage.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcVibAverage.Name = "mnuCalcVibAverage";
            mnuCalcVibAverage.Size = new System.Drawing.Size(180, 22);
            mnuCalcVibAverage.Tag = telvedor.eCalculation.Average;
            mnuCalcVibAverage.Text = "Average";
            // 
            // mnuCalcVibMinMax
            // 
            mnuCalcVibMinMax.Image = (System.Drawing.Image)resources.GetObject("mnuCalcVibMinMax.Image");
            mnuCalcVibMinMax.Name = "mnuCalcVibMinMax";
            mnuCalcVibMinMax.Size = new System.Drawing.Size(180, 22);
            mnuCalcVibMinMax.Tag = telvedor.eCalculation.MinMax;
            mnuCalcVibMinMax.Text = "Min/Max";
            // 
            // mnuCalcInCalcHighVibration
            // 
            mnuCalcInCalcHighVibration.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuCalcHVibSum,
                                    mnuCalcHVibDiff,
                                    mnuCalcHVibRatio,
                                    mnuCalcHVibAverage,
                                    mnuCalcHVibMinMax});
            mnuCalcInCalcHighVibration.Image = (System.Drawing.Image)resources.GetObject("mnuCalcInCalcHighVibration.Image");
            mnuCalcInCalcHighVibration.ImageTransparentColor = System.Drawing.Color.White;
            mnuCalcInCalcHighVibration.Name = "mnuCalcInCalcHighVibration";
            mnuCalcInCalcHighVibration.Size = new System.Drawing.Size(210, 22);
            mnuCalcInCalcHighVibration.Tag = "Min/Max";
            mnuCalcInCalcHighVibration.Text = "Vibration (10 Micron)";
            mnuCalcInCalcHighVibration.Visible = false;
            // 
            // mnuCalcHVibSum
            // 
            mnuCalcHVibSum.Image = (System.Drawing.Image)resources.GetObject("mnuCalcHVibSum.Image");
            mnuCalcHVibSum.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcHVibSum.Name = "mnuCalcHVibSum";
            mnuCalcHVibSum.Size = new System.Drawing.Size(180, 22);
            mnuCalcHVibSum.Tag = telvedor.eCalculation.Sum;
            mnuCalcHVibSum.Text = "Sum";
            // 
            // mnuCalcHVibDiff
            // 
            mnuCalcHVibDiff.Image = (System.Drawing.Image)resources.GetObject("mnuCalcHVibDiff.Image");
            mnuCalcHVibDiff.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcHVibDiff.Name = "mnuCalcHVibDiff";
            mnuCalcHVibDiff.Size = new System.Drawing.Size(180, 22);
            mnuCalcHVibDiff.Tag = telvedor.eCalculation.Difference;
            mnuCalcHVibDiff.Text = "Difference";
            // 
            // mnuCalcHVibRatio
            // 
            mnuCalcHVibRatio.Image = (System.Drawing.Image)resources.GetObject("mnuCalcHVibRatio.Image");
            mnuCalcHVibRatio.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcHVibRatio.Name = "mnuCalcHVibRatio";
            mnuCalcHVibRatio.Size = new System.Drawing.Size(180, 22);
            mnuCalcHVibRatio.Tag = telvedor.eCalculation.Ratio;
            mnuCalcHVibRatio.Text = "Ratio";
            // 
            // mnuCalcHVibAverage
            // 
            mnuCalcHVibAverage.Image = (System.Drawing.Image)resources.GetObject("mnuCalcHVibAverage.Image");
            mnuCalcHVibAverage.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcHVibAverage.Name = "mnuCalcHVibAverage";
            mnuCalcHVibAverage.Size = new System.Drawing.Size(180, 22);
            mnuCalcHVibAverage.Tag = telvedor.eCalculation.Average;
            mnuCalcHVibAverage.Text = "Average";
            // 
            // mnuCalcHVibMinMax
            // 
            mnuCalcHVibMinMax.Image = (System.Drawing.Image)resources.GetObject("mnuCalcHVibMinMax.Image");
            mnuCalcHVibMinMax.Name = "mnuCalcHVibMinMax";
            mnuCalcHVibMinMax.Size = new System.Drawing.Size(180, 22);
            mnuCalcHVibMinMax.Tag = telvedor.eCalculation.MinMax;
            mnuCalcHVibMinMax.Text = "Min/Max";
            // 
            // mnuCalcInCalcLevel
            // 
            mnuCalcInCalcLevel.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuCalcLevelSum,
                                    mnuCalcLevelDiff,
                                    mnuCalcLevelRatio,
                                    mnuCalcLevelAverage,
                                    mnuCalcLevelMinMax});
            mnuCalcInCalcLevel.Image = (System.Drawing.Image)resources.GetObject("mnuCalcInCalcLevel.Image");
            mnuCalcInCalcLevel.ImageTransparentColor = System.Drawing.Color.White;
            mnuCalcInCalcLevel.Name = "mnuCalcInCalcLevel";
            mnuCalcInCalcLevel.Size = new System.Drawing.Size(210, 22);
            mnuCalcInCalcLevel.Text = "Level";
            // 
            // mnuCalcLevelSum
            // 
            mnuCalcLevelSum.Image = (System.Drawing.Image)resources.GetObject("mnuCalcLevelSum.Image");
            mnuCalcLevelSum.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcLevelSum.Name = "mnuCalcLevelSum";
            mnuCalcLevelSum.Size = new System.Drawing.Size(180, 22);
            mnuCalcLevelSum.Tag = telvedor.eCalculation.Sum;
            mnuCalcLevelSum.Text = "Sum";
            // 
            // mnuCalcLevelDiff
            // 
            mnuCalcLevelDiff.Image = (System.Drawing.Image)resources.GetObject("mnuCalcLevelDiff.Image");
            mnuCalcLevelDiff.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcLevelDiff.Name = "mnuCalcLevelDiff";
            mnuCalcLevelDiff.Size = new System.Drawing.Size(180, 22);
            mnuCalcLevelDiff.Tag = telvedor.eCalculation.Difference;
            mnuCalcLevelDiff.Text = "Difference";
            // 
            // mnuCalcLevelRatio
            // 
            mnuCalcLevelRatio.Image = (System.Drawing.Image)resources.GetObject("mnuCalcLevelRatio.Image");
            mnuCalcLevelRatio.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcLevelRatio.Name = "mnuCalcLevelRatio";
            mnuCalcLevelRatio.Size = new System.Drawing.Size(180, 22);
            mnuCalcLevelRatio.Tag = telvedor.eCalculation.Ratio;
            mnuCalcLevelRatio.Text = "Ratio";
            // 
            // mnuCalcLevelAverage
            // 
            mnuCalcLevelAverage.Image = (System.Drawing.Image)resources.GetObject("mnuCalcLevelAverage.Image");
            mnuCalcLevelAverage.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcLevelAverage.Name = "mnuCalcLevelAverage";
            mnuCalcLevelAverage.Size = new System.Drawing.Size(180, 22);
            mnuCalcLevelAverage.Tag = telvedor.eCalculation.Average;
            mnuCalcLevelAverage.Text = "Average";
            // 
            // mnuCalcLevelMinMax
            // 
            mnuCalcLevelMinMax.Image = (System.Drawing.Image)resources.GetObject("mnuCalcLevelMinMax.Image");
            mnuCalcLevelMinMax.Name = "mnuCalcLevelMinMax";
            mnuCalcLevelMinMax.Size = new System.Drawing.Size(180, 22);
            mnuCalcLevelMinMax.Tag = telvedor.eCalculation.MinMax;
            mnuCalcLevelMinMax.Text = "Min/Max";
            // 
            // mnuCalcInCalcConductivity
            // 
            mnuCalcInCalcConductivity.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuCalcCondSum,
                                    mnuCalcCondDiff,
                                    mnuCalcCondRatio,
                                    mnuCalcCondAverage,
                                    mnuCalcCondMinMax});
            mnuCalcInCalcConductivity.Image = (System.Drawing.Image)resources.GetObject("mnuCalcInCalcConductivity.Image");
            mnuCalcInCalcConductivity.ImageTransparentColor = System.Drawing.Color.White;
            mnuCalcInCalcConductivity.Name = "mnuCalcInCalcConductivity";
            mnuCalcInCalcConductivity.Size = new System.Drawing.Size(210, 22);
            mnuCalcInCalcConductivity.Text = "Conductivity";
            // 
            // mnuCalcCondSum
            // 
            mnuCalcCondSum.Image = (System.Drawing.Image)resources.GetObject("mnuCalcCondSum.Image");
            mnuCalcCondSum.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcCondSum.Name = "mnuCalcCondSum";
            mnuCalcCondSum.Size = new System.Drawing.Size(128, 22);
            mnuCalcCondSum.Tag = telvedor.eCalculation.Sum;
            mnuCalcCondSum.Text = "Sum";
            // 
            // mnuCalcCondDiff
            // 
            mnuCalcCondDiff.Image = (System.Drawing.Image)resources.GetObject("mnuCalcCondDiff.Image");
            mnuCalcCondDiff.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcCondDiff.Name = "mnuCalcCondDiff";
            mnuCalcCondDiff.Size = new System.Drawing.Size(128, 22);
            mnuCalcCondDiff.Tag = telvedor.eCalculation.Difference;
            mnuCalcCondDiff.Text = "Difference";
            // 
            // mnuCalcCondRatio
            // 
            mnuCalcCondRatio.Image = (System.Drawing.Image)resources.GetObject("mnuCalcCondRatio.Image");
            mnuCalcCondRatio.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcCondRatio.Name = "mnuCalcCondRatio";
            mnuCalcCondRatio.Size = new System.Drawing.Size(128, 22);
            mnuCalcCondRatio.Tag = telvedor.eCalculation.Ratio;
            mnuCalcCondRatio.Text = "Ratio";
            // 
            // mnuCalcCondAverage
            // 
            mnuCalcCondAverage.Image = (System.Drawing.Image)resources.GetObject("mnuCalcCondAverage.Image");
            mnuCalcCondAverage.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcCondAverage.Name = "mnuCalcCondAverage";
            mnuCalcCondAverage.Size = new System.Drawing.Size(128, 22);
            mnuCalcCondAverage.Tag = telvedor.eCalculation.Average;
            mnuCalcCondAverage.Text = "Average";
            // 
            // mnuCalcCondMinMax
            // 
            mnuCalcCondMinMax.Image = (System.Drawing.Image)resources.GetObject("mnuCalcCondMinMax.Image");
            mnuCalcCondMinMax.Name = "mnuCalcCondMinMax";
            mnuCalcCondMinMax.Size = new System.Drawing.Size(180, 22);
            mnuCalcCondMinMax.Tag = telvedor.eCalculation.MinMax;
            mnuCalcCondMinMax.Text = "Min/Max";
            // 
            // mnuCalcInCalcFlow
            // 
            mnuCalcInCalcFlow.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuCalcFlowSum,
                                    mnuCalcFlowDiff,
                                    mnuCalcFlowRatio,
                                    mnuCalcFlowAverage,
                                    mnuCalcFlowMinMax});
            mnuCalcInCalcFlow.Image = (System.Drawing.Image)resources.GetObject("mnuCalcInCalcFlow.Image");
            mnuCalcInCalcFlow.ImageTransparentColor = System.Drawing.Color.White;
            mnuCalcInCalcFlow.Name = "mnuCalcInCalcFlow";
            mnuCalcInCalcFlow.Size = new System.Drawing.Size(210, 22);
            mnuCalcInCalcFlow.Text = "Flow (l/s)";
            // 
            // mnuCalcFlowSum
            // 
            mnuCalcFlowSum.Image = (System.Drawing.Image)resources.GetObject("mnuCalcFlowSum.Image");
            mnuCalcFlowSum.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcFlowSum.Name = "mnuCalcFlowSum";
            mnuCalcFlowSum.Size = new System.Drawing.Size(128, 22);
            mnuCalcFlowSum.Tag = telvedor.eCalculation.Sum;
            mnuCalcFlowSum.Text = "Sum";
            // 
            // mnuCalcFlowDiff
            // 
            mnuCalcFlowDiff.Image = (System.Drawing.Image)resources.GetObject("mnuCalcFlowDiff.Image");
            mnuCalcFlowDiff.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcFlowDiff.Name = "mnuCalcFlowDiff";
            mnuCalcFlowDiff.Size = new System.Drawing.Size(128, 22);
            mnuCalcFlowDiff.Tag = telvedor.eCalculation.Difference;
            mnuCalcFlowDiff.Text = "Difference";
            // 
            // mnuCalcFlowRatio
            // 
            mnuCalcFlowRatio.Image = (System.Drawing.Image)resources.GetObject("mnuCalcFlowRatio.Image");
            mnuCalcFlowRatio.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcFlowRatio.Name = "mnuCalcFlowRatio";
            mnuCalcFlowRatio.Size = new System.Drawing.Size(128, 22);
            mnuCalcFlowRatio.Tag = telvedor.eCalculation.Ratio;
            mnuCalcFlowRatio.Text = "Ratio";
            // 
            // mnuCalcFlowAverage
            // 
            mnuCalcFlowAverage.Image = (System.Drawing.Image)resources.GetObject("mnuCalcFlowAverage.Image");
            mnuCalcFlowAverage.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcFlowAverage.Name = "mnuCalcFlowAverage";
            mnuCalcFlowAverage.Size = new System.Drawing.Size(128, 22);
            mnuCalcFlowAverage.Tag = telvedor.eCalculation.Average;
            mnuCalcFlowAverage.Text = "Average";
            // 
            // mnuCalcFlowMinMax
            // 
            mnuCalcFlowMinMax.Image = (System.Drawing.Image)resources.GetObject("mnuCalcFlowMinMax.Image");
            mnuCalcFlowMinMax.Name = "mnuCalcFlowMinMax";
            mnuCalcFlowMinMax.Size = new System.Drawing.Size(180, 22);
            mnuCalcFlowMinMax.Tag = telvedor.eCalculation.MinMax;
            mnuCalcFlowMinMax.Text = "Min/Max";
            // 
            // mnuCalcInCalcHighFlow
            // 
            mnuCalcInCalcHighFlow.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuCalcHFlowSum,
                                    mnuCalcHFlowDiff,
                                    mnuCalcHFlowRatio,
                                    mnuCalcHFlowAverage,
                                    mnuCalcHFlowMinMax});
            mnuCalcInCalcHighFlow.Image = (System.Drawing.Image)resources.GetObject("mnuCalcInCalcHighFlow.Image");
            mnuCalcInCalcHighFlow.ImageTransparentColor = System.Drawing.Color.White;
            mnuCalcInCalcHighFlow.Name = "mnuCalcInCalcHighFlow";
            mnuCalcInCalcHighFlow.Size = new System.Drawing.Size(210, 22);
            mnuCalcInCalcHighFlow.Text = "Flow (l/m)";
            mnuCalcInCalcHighFlow.Visible = false;
            // 
            // mnuCalcHFlowSum
            // 
            mnuCalcHFlowSum.Image = (System.Drawing.Image)resources.GetObject("mnuCalcHFlowSum.Image");
            mnuCalcHFlowSum.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcHFlowSum.Name = "mnuCalcHFlowSum";
            mnuCalcHFlowSum.Size = new System.Drawing.Size(128, 22);
            mnuCalcHFlowSum.Tag = telvedor.eCalculation.Sum;
            mnuCalcHFlowSum.Text = "Sum";
            // 
            // mnuCalcHFlowDiff
            // 
            mnuCalcHFlowDiff.Image = (System.Drawing.Image)resources.GetObject("mnuCalcHFlowDiff.Image");
            mnuCalcHFlowDiff.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcHFlowDiff.Name = "mnuCalcHFlowDiff";
            mnuCalcHFlowDiff.Size = new System.Drawing.Size(128, 22);
            mnuCalcHFlowDiff.Tag = telvedor.eCalculation.Difference;
            mnuCalcHFlowDiff.Text = "Difference";
            // 
            // mnuCalcHFlowRatio
            // 
            mnuCalcHFlowRatio.Image = (System.Drawing.Image)resources.GetObject("mnuCalcHFlowRatio.Image");
            mnuCalcHFlowRatio.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcHFlowRatio.Name = "mnuCalcHFlowRatio";
            mnuCalcHFlowRatio.Size = new System.Drawing.Size(128, 22);
            mnuCalcHFlowRatio.Tag = telvedor.eCalculation.Ratio;
            mnuCalcHFlowRatio.Text = "Ratio";
            // 
            // mnuCalcHFlowAverage
            // 
            mnuCalcHFlowAverage.Image = (System.Drawing.Image)resources.GetObject("mnuCalcHFlowAverage.Image");
            mnuCalcHFlowAverage.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcHFlowAverage.Name = "mnuCalcHFlowAverage";
            mnuCalcHFlowAverage.Size = new System.Drawing.Size(128, 22);
            mnuCalcHFlowAverage.Tag = telvedor.eCalculation.Average;
            mnuCalcHFlowAverage.Text = "Average";
            // 
            // mnuCalcHFlowMinMax
            // 
            mnuCalcHFlowMinMax.Image = (System.Drawing.Image)resources.GetObject("mnuCalcHFlowMinMax.Image");
            mnuCalcHFlowMinMax.Name = "mnuCalcHFlowMinMax";
            mnuCalcHFlowMinMax.Size = new System.Drawing.Size(180, 22);
            mnuCalcHFlowMinMax.Tag = telvedor.eCalculation.MinMax;
            mnuCalcHFlowMinMax.Text = "Min/Max";
            // 
            // mnuCalcInFlow_m3h
            // 
            mnuCalcInFlow_m3h.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuCalcFlow_m3hSum,
                                    mnuCalcFlow_m3hDiff,
                                    mnuCalcFlow_m3hRatio,
                                    mnuCalcFlow_m3hAverage,
                                    mnuCalcFlow_m3hMinMax});
            mnuCalcInFlow_m3h.Image = global::Common.Properties.Resources.Flow;
            mnuCalcInFlow_m3h.ImageTransparentColor = System.Drawing.Color.White;
            mnuCalcInFlow_m3h.Name = "mnuCalcInFlow_m3h";
            mnuCalcInFlow_m3h.Size = new System.Drawing.Size(210, 22);
            mnuCalcInFlow_m3h.Text = "Flow (0.1 m³/h)";
            mnuCalcInFlow_m3h.Visible = false;
            // 
            // mnuCalcFlow_m3hSum
            // 
            mnuCalcFlow_m3hSum.Image = global::Common.Properties.Resources.Sum;
            mnuCalcFlow_m3hSum.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcFlow_m3hSum.Name = "mnuCalcFlow_m3hSum";
            mnuCalcFlow_m3hSum.Size = new System.Drawing.Size(128, 22);
            mnuCalcFlow_m3hSum.Tag = telvedor.eCalculation.Sum;
            mnuCalcFlow_m3hSum.Text = "Sum";
            // 
            // mnuCalcFlow_m3hDiff
            // 
            mnuCalcFlow_m3hDiff.Image = global::Common.Properties.Resources.Diff;
            mnuCalcFlow_m3hDiff.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcFlow_m3hDiff.Name = "mnuCalcFlow_m3hDiff";
            mnuCalcFlow_m3hDiff.Size = new System.Drawing.Size(128, 22);
            mnuCalcFlow_m3hDiff.Tag = telvedor.eCalculation.Difference;
            mnuCalcFlow_m3hDiff.Text = "Difference";
            // 
            // mnuCalcFlow_m3hRatio
            // 
            mnuCalcFlow_m3hRatio.Image = global::Common.Properties.Resources.Ratio;
            mnuCalcFlow_m3hRatio.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcFlow_m3hRatio.Name = "mnuCalcFlow_m3hRatio";
            mnuCalcFlow_m3hRatio.Size = new System.Drawing.Size(128, 22);
            mnuCalcFlow_m3hRatio.Tag = telvedor.eCalculation.Ratio;
            mnuCalcFlow_m3hRatio.Text = "Ratio";
            // 
            // mnuCalcFlow_m3hAverage
            // 
            mnuCalcFlow_m3hAverage.Image = global::Common.Properties.Resources.Average;
            mnuCalcFlow_m3hAverage.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcFlow_m3hAverage.Name = "mnuCalcFlow_m3hAverage";
            mnuCalcFlow_m3hAverage.Size = new System.Drawing.Size(128, 22);
            mnuCalcFlow_m3hAverage.Tag = telvedor.eCalculation.Average;
            mnuCalcFlow_m3hAverage.Text = "Average";
            // 
            // mnuCalcFlow_m3hMinMax
            // 
            mnuCalcFlow_m3hMinMax.Image = (System.Drawing.Image)resources.GetObject("mnuCalcFlow_m3hMinMax.Image");
            mnuCalcFlow_m3hMinMax.Name = "mnuCalcFlow_m3hMinMax";
            mnuCalcFlow_m3hMinMax.Size = new System.Drawing.Size(180, 22);
            mnuCalcFlow_m3hMinMax.Tag = telvedor.eCalculation.MinMax;
            mnuCalcFlow_m3hMinMax.Text = "Min/Max";
            // 
            // mnuCalcInFlow_0_0001m3h
            // 
            mnuCalcInFlow_0_0001m3h.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuCalcFlow_0_0001m3hSum,
                                    mnuCalcFlow_0_0001m3hDiff,
                                    mnuCalcFlow_0_0001m3hRatio,
                                    mnuCalcFlow_0_0001m3hAverage,
                                    mnuCalcFlow_0_0001m3hMinMax});
            mnuCalcInFlow_0_0001m3h.Image = global::Common.Properties.Resources.Flow;
            mnuCalcInFlow_0_0001m3h.ImageTransparentColor = System.Drawing.Color.White;
            mnuCalcInFlow_0_0001m3h.Name = "mnuCalcInFlow_0_0001m3h";
            mnuCalcInFlow_0_0001m3h.Size = new System.Drawing.Size(210, 22);
            mnuCalcInFlow_0_0001m3h.Text = "Flow (0.0001 m³/h)";
            mnuCalcInFlow_0_0001m3h.Visible = false;
            // 
            // mnuCalcFlow_0_0001m3hSum
            // 
            mnuCalcFlow_0_0001m3hSum.Image = global::Common.Properties.Resources.Sum;
            mnuCalcFlow_0_0001m3hSum.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcFlow_0_0001m3hSum.Name = "mnuCalcFlow_0_0001m3hSum";
            mnuCalcFlow_0_0001m3hSum.Size = new System.Drawing.Size(123, 22);
            mnuCalcFlow_0_0001m3hSum.Tag = telvedor.eCalculation.Sum;
            mnuCalcFlow_0_0001m3hSum.Text = "Sum";
            // 
            // mnuCalcFlow_0_0001m3hDiff
            // 
            mnuCalcFlow_0_0001m3hDiff.Image = global::Common.Properties.Resources.Diff;
            mnuCalcFlow_0_0001m3hDiff.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcFlow_0_0001m3hDiff.Name = "mnuCalcFlow_0_0001m3hDiff";
            mnuCalcFlow_0_0001m3hDiff.Size = new System.Drawing.Size(123, 22);
            mnuCalcFlow_0_0001m3hDiff.Tag = telvedor.eCalculation.Difference;
            mnuCalcFlow_0_0001m3hDiff.Text = "Diff";
            // 
            // mnuCalcFlow_0_0001m3hRatio
            // 
            mnuCalcFlow_0_0001m3hRatio.Image = global::Common.Properties.Resources.Ratio;
            mnuCalcFlow_0_0001m3hRatio.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcFlow_0_0001m3hRatio.Name = "mnuCalcFlow_0_0001m3hRatio";
            mnuCalcFlow_0_0001m3hRatio.Size = new System.Drawing.Size(123, 22);
            mnuCalcFlow_0_0001m3hRatio.Tag = telvedor.eCalculation.Ratio;
            mnuCalcFlow_0_0001m3hRatio.Text = "Ratio";
            // 
            // mnuCalcFlow_0_0001m3hAverage
            // 
            mnuCalcFlow_0_0001m3hAverage.Image = global::Common.Properties.Resources.Average;
            mnuCalcFlow_0_0001m3hAverage.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcFlow_0_0001m3hAverage.Name = "mnuCalcFlow_0_0001m3hAverage";
            mnuCalcFlow_0_0001m3hAverage.Size = new System.Drawing.Size(123, 22);
            mnuCalcFlow_0_0001m3hAverage.Tag = telvedor.eCalculation.Average;
            mnuCalcFlow_0_0001m3hAverage.Text = "Average";
            // 
            // mnuCalcFlow_0_0001m3hMinMax
            // 
            mnuCalcFlow_0_0001m3hMinMax.Image = (System.Drawing.Image)resources.GetObject("mnuCalcFlow_0_0001m3hMinMax.Image");
            mnuCalcFlow_0_0001m3hMinMax.Name = "mnuCalcFlow_0_0001m3hMinMax";
            mnuCalcFlow_0_0001m3hMinMax.Size = new System.Drawing.Size(180, 22);
            mnuCalcFlow_0_0001m3hMinMax.Tag = telvedor.eCalculation.MinMax;
            mnuCalcFlow_0_0001m3hMinMax.Text = "Min/Max";
            // 
            // mnuCalcInCurrent_A
            // 
            mnuCalcInCurrent_A.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuCalcCurrASum,
                                    mnuCalcCurrADiff,
                                    mnuCalcCurrARatio,
                                    mnuCalcCurrAAverage,
                                    mnuCalcCurrAMinMax});
            mnuCalcInCurrent_A.Image = (System.Drawing.Image)resources.GetObject("mnuCalcInCurrent_A.Image");
            mnuCalcInCurrent_A.ImageTransparentColor = System.Drawing.Color.White;
            mnuCalcInCurrent_A.Name = "mnuCalcInCurrent_A";
            mnuCalcInCurrent_A.Size = new System.Drawing.Size(210, 22);
            mnuCalcInCurrent_A.Text = "Current (A)";
            // 
            // mnuCalcCurrASum
            // 
            mnuCalcCurrASum.Image = global::Common.Properties.Resources.Sum;
            mnuCalcCurrASum.Name = "mnuCalcCurrASum";
            mnuCalcCurrASum.Size = new System.Drawing.Size(128, 22);
            mnuCalcCurrASum.Tag = telvedor.eCalculation.Sum;
            mnuCalcCurrASum.Text = "Sum";
            // 
            // mnuCalcCurrADiff
            // 
            mnuCalcCurrADiff.Image = global::Common.Properties.Resources.Diff;
            mnuCalcCurrADiff.Name = "mnuCalcCurrADiff";
            mnuCalcCurrADiff.Size = new System.Drawing.Size(128, 22);
            mnuCalcCurrADiff.Tag = telvedor.eCalculation.Difference;
            mnuCalcCurrADiff.Text = "Difference";
            // 
            // mnuCalcCurrARatio
            // 
            mnuCalcCurrARatio.Image = global::Common.Properties.Resources.Ratio;
            mnuCalcCurrARatio.Name = "mnuCalcCurrARatio";
            mnuCalcCurrARatio.Size = new System.Drawing.Size(128, 22);
            mnuCalcCurrARatio.Tag = telvedor.eCalculation.Ratio;
            mnuCalcCurrARatio.Text = "Ratio";
            // 
            // mnuCalcCurrAAverage
            // 
            mnuCalcCurrAAverage.Image = global::Common.Properties.Resources.Average;
            mnuCalcCurrAAverage.Name = "mnuCalcCurrAAverage";
            mnuCalcCurrAAverage.Size = new System.Drawing.Size(128, 22);
            mnuCalcCurrAAverage.Tag = telvedor.eCalculation.Average;
            mnuCalcCurrAAverage.Text = "Average";
            // 
            // mnuCalcCurrAMinMax
            // 
            mnuCalcCurrAMinMax.Image = (System.Drawing.Image)resources.GetObject("mnuCalcCurrAMinMax.Image");
            mnuCalcCurrAMinMax.Name = "mnuCalcCurrAMinMax";
            mnuCalcCurrAMinMax.Size = new System.Drawing.Size(180, 22);
            mnuCalcCurrAMinMax.Tag = telvedor.eCalculation.MinMax;
            mnuCalcCurrAMinMax.Text = "Min/Max";
            // 
            // mnuCalcInCalcCurrent
            // 
            mnuCalcInCalcCurrent.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuCalcCurrSum,
                                    mnuCalcCurrDiff,
                                    mnuCalcCurrRatio,
                                    mnuCalcCurrAverage,
                                    mnuCalcCurrMinMax});
            mnuCalcInCalcCurrent.Image = (System.Drawing.Image)resources.GetObject("mnuCalcInCalcCurrent.Image");
            mnuCalcInCalcCurrent.ImageTransparentColor = System.Drawing.Color.White;
            mnuCalcInCalcCurrent.Name = "mnuCalcInCalcCurrent";
            mnuCalcInCalcCurrent.Size = new System.Drawing.Size(210, 22);
            mnuCalcInCalcCurrent.Text = "Current (0.1 A)";
            // 
            // mnuCalcCurrSum
            // 
            mnuCalcCurrSum.Image = (System.Drawing.Image)resources.GetObject("mnuCalcCurrSum.Image");
            mnuCalcCurrSum.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcCurrSum.Name = "mnuCalcCurrSum";
            mnuCalcCurrSum.Size = new System.Drawing.Size(128, 22);
            mnuCalcCurrSum.Tag = telvedor.eCalculation.Sum;
            mnuCalcCurrSum.Text = "Sum";
            // 
            // mnuCalcCurrDiff
            // 
            mnuCalcCurrDiff.Image = (System.Drawing.Image)resources.GetObject("mnuCalcCurrDiff.Image");
            mnuCalcCurrDiff.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcCurrDiff.Name = "mnuCalcCurrDiff";
            mnuCalcCurrDiff.Size = new System.Drawing.Size(128, 22);
            mnuCalcCurrDiff.Tag = telvedor.eCalculation.Difference;
            mnuCalcCurrDiff.Text = "Difference";
            // 
            // mnuCalcCurrRatio
            // 
            mnuCalcCurrRatio.Image = (System.Drawing.Image)resources.GetObject("mnuCalcCurrRatio.Image");
            mnuCalcCurrRatio.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcCurrRatio.Name = "mnuCalcCurrRatio";
            mnuCalcCurrRatio.Size = new System.Drawing.Size(128, 22);
            mnuCalcCurrRatio.Tag = telvedor.eCalculation.Ratio;
            mnuCalcCurrRatio.Text = "Ratio";
            // 
            // mnuCalcCurrAverage
            // 
            mnuCalcCurrAverage.Image = (System.Drawing.Image)resources.GetObject("mnuCalcCurrAverage.Image");
            mnuCalcCurrAverage.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcCurrAverage.Name = "mnuCalcCurrAverage";
            mnuCalcCurrAverage.Size = new System.Drawing.Size(128, 22);
            mnuCalcCurrAverage.Tag = telvedor.eCalculation.Average;
            mnuCalcCurrAverage.Text = "Average";
            // 
            // mnuCalcCurrMinMax
            // 
            mnuCalcCurrMinMax.Image = (System.Drawing.Image)resources.GetObject("mnuCalcCurrMinMax.Image");
            mnuCalcCurrMinMax.Name = "mnuCalcCurrMinMax";
            mnuCalcCurrMinMax.Size = new System.Drawing.Size(180, 22);
            mnuCalcCurrMinMax.Tag = telvedor.eCalculation.MinMax;
            mnuCalcCurrMinMax.Text = "Min/Max";
            // 
            // mnuCalcInCalcSpeed
            // 
            mnuCalcInCalcSpeed.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuCalcSpeedSum,
                                    mnuCalcSpeedDiff,
                                    mnuCalcSpeedRatio,
                                    mnuCalcSpeedAverage,
                                    mnuCalcSpeedMinMax});
            mnuCalcInCalcSpeed.Image = (System.Drawing.Image)resources.GetObject("mnuCalcInCalcSpeed.Image");
            mnuCalcInCalcSpeed.ImageTransparentColor = System.Drawing.Color.White;
            mnuCalcInCalcSpeed.Name = "mnuCalcInCalcSpeed";
            mnuCalcInCalcSpeed.Size = new System.Drawing.Size(210, 22);
            mnuCalcInCalcSpeed.Text = "Speed (rpm)";
            // 
            // mnuCalcSpeedSum
            // 
            mnuCalcSpeedSum.Image = (System.Drawing.Image)resources.GetObject("mnuCalcSpeedSum.Image");
            mnuCalcSpeedSum.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcSpeedSum.Name = "mnuCalcSpeedSum";
            mnuCalcSpeedSum.Size = new System.Drawing.Size(128, 22);
            mnuCalcSpeedSum.Tag = telvedor.eCalculation.Sum;
            mnuCalcSpeedSum.Text = "Sum";
            // 
            // mnuCalcSpeedDiff
            // 
            mnuCalcSpeedDiff.Image = (System.Drawing.Image)resources.GetObject("mnuCalcSpeedDiff.Image");
            mnuCalcSpeedDiff.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcSpeedDiff.Name = "mnuCalcSpeedDiff";
            mnuCalcSpeedDiff.Size = new System.Drawing.Size(128, 22);
            mnuCalcSpeedDiff.Tag = telvedor.eCalculation.Difference;
            mnuCalcSpeedDiff.Text = "Difference";
            // 
            // mnuCalcSpeedRatio
            // 
            mnuCalcSpeedRatio.Image = (System.Drawing.Image)resources.GetObject("mnuCalcSpeedRatio.Image");
            mnuCalcSpeedRatio.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcSpeedRatio.Name = "mnuCalcSpeedRatio";
            mnuCalcSpeedRatio.Size = new System.Drawing.Size(128, 22);
            mnuCalcSpeedRatio.Tag = telvedor.eCalculation.Ratio;
            mnuCalcSpeedRatio.Text = "Ratio";
            // 
            // mnuCalcSpeedAverage
            // 
            mnuCalcSpeedAverage.Image = (System.Drawing.Image)resources.GetObject("mnuCalcSpeedAverage.Image");
            mnuCalcSpeedAverage.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcSpeedAverage.Name = "mnuCalcSpeedAverage";
            mnuCalcSpeedAverage.Size = new System.Drawing.Size(128, 22);
            mnuCalcSpeedAverage.Tag = telvedor.eCalculation.Average;
            mnuCalcSpeedAverage.Text = "Average";
            // 
            // mnuCalcSpeedMinMax
            // 
            mnuCalcSpeedMinMax.Image = (System.Drawing.Image)resources.GetObject("mnuCalcSpeedMinMax.Image");
            mnuCalcSpeedMinMax.Name = "mnuCalcSpeedMinMax";
            mnuCalcSpeedMinMax.Size = new System.Drawing.Size(180, 22);
            mnuCalcSpeedMinMax.Tag = telvedor.eCalculation.MinMax;
            mnuCalcSpeedMinMax.Text = "Min/Max";
            // 
            // mnuCalcInCalcHighSpeed
            // 
            mnuCalcInCalcHighSpeed.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuCalcHSpeedSum,
                                    mnuCalcHSpeedDiff,
                                    mnuCalcHSpeedRatio,
                                    mnuCalcHSpeedAverage,
                                    mnuCalcHSpeedMinMax});
            mnuCalcInCalcHighSpeed.Image = (System.Drawing.Image)resources.GetObject("mnuCalcInCalcHighSpeed.Image");
            mnuCalcInCalcHighSpeed.ImageTransparentColor = System.Drawing.Color.White;
            mnuCalcInCalcHighSpeed.Name = "mnuCalcInCalcHighSpeed";
            mnuCalcInCalcHighSpeed.Size = new System.Drawing.Size(210, 22);
            mnuCalcInCalcHighSpeed.Text = "Speed (10 rpm)";
            // 
            // mnuCalcHSpeedSum
            // 
            mnuCalcHSpeedSum.Image = (System.Drawing.Image)resources.GetObject("mnuCalcHSpeedSum.Image");
            mnuCalcHSpeedSum.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcHSpeedSum.Name = "mnuCalcHSpeedSum";
            mnuCalcHSpeedSum.Size = new System.Drawing.Size(128, 22);
            mnuCalcHSpeedSum.Tag = telvedor.eCalculation.Sum;
            mnuCalcHSpeedSum.Text = "Sum";
            // 
            // mnuCalcHSpeedDiff
            // 
            mnuCalcHSpeedDiff.Image = (System.Drawing.Image)resources.GetObject("mnuCalcHSpeedDiff.Image");
            mnuCalcHSpeedDiff.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcHSpeedDiff.Name = "mnuCalcHSpeedDiff";
            mnuCalcHSpeedDiff.Size = new System.Drawing.Size(128, 22);
            mnuCalcHSpeedDiff.Tag = telvedor.eCalculation.Difference;
            mnuCalcHSpeedDiff.Text = "Difference";
            // 
            // mnuCalcHSpeedRatio
            // 
            mnuCalcHSpeedRatio.Image = (System.Drawing.Image)resources.GetObject("mnuCalcHSpeedRatio.Image");
            mnuCalcHSpeedRatio.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcHSpeedRatio.Name = "mnuCalcHSpeedRatio";
            mnuCalcHSpeedRatio.Size = new System.Drawing.Size(128, 22);
            mnuCalcHSpeedRatio.Tag = telvedor.eCalculation.Ratio;
            mnuCalcHSpeedRatio.Text = "Ratio";
            // 
            // mnuCalcHSpeedAverage
            // 
            mnuCalcHSpeedAverage.Image = (System.Drawing.Image)resources.GetObject("mnuCalcHSpeedAverage.Image");
            mnuCalcHSpeedAverage.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcHSpeedAverage.Name = "mnuCalcHSpeedAverage";
            mnuCalcHSpeedAverage.Size = new System.Drawing.Size(128, 22);
            mnuCalcHSpeedAverage.Tag = telvedor.eCalculation.Average;
            mnuCalcHSpeedAverage.Text = "Average";
            // 
            // mnuCalcHSpeedMinMax
            // 
            mnuCalcHSpeedMinMax.Image = (System.Drawing.Image)resources.GetObject("mnuCalcHSpeedMinMax.Image");
            mnuCalcHSpeedMinMax.Name = "mnuCalcHSpeedMinMax";
            mnuCalcHSpeedMinMax.Size = new System.Drawing.Size(180, 22);
            mnuCalcHSpeedMinMax.Tag = telvedor.eCalculation.MinMax;
            mnuCalcHSpeedMinMax.Text = "Min/Max";
            // 
            // mnuCalcInCalcVelocity
            // 
            mnuCalcInCalcVelocity.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuCalcVelocitySum,
                                    mnuCalcVelocityDiff,
                                    mnuCalcVelocityRatio,
                                    mnuCalcVelocityAverage,
                                    mnuCalcVelocityMinMax});
            mnuCalcInCalcVelocity.Image = (System.Drawing.Image)resources.GetObject("mnuCalcInCalcVelocity.Image");
            mnuCalcInCalcVelocity.Name = "mnuCalcInCalcVelocity";
            mnuCalcInCalcVelocity.Size = new System.Drawing.Size(210, 22);
            mnuCalcInCalcVelocity.Text = "Velocity";
            // 
            // mnuCalcVelocitySum
            // 
            mnuCalcVelocitySum.Image = global::Common.Properties.Resources.Sum;
            mnuCalcVelocitySum.Name = "mnuCalcVelocitySum";
            mnuCalcVelocitySum.Size = new System.Drawing.Size(128, 22);
            mnuCalcVelocitySum.Tag = telvedor.eCalculation.Sum;
            mnuCalcVelocitySum.Text = "Sum";
            // 
            // mnuCalcVelocityDiff
            // 
            mnuCalcVelocityDiff.Image = global::Common.Properties.Resources.Diff;
            mnuCalcVelocityDiff.Name = "mnuCalcVelocityDiff";
            mnuCalcVelocityDiff.Size = new System.Drawing.Size(128, 22);
            mnuCalcVelocityDiff.Tag = telvedor.eCalculation.Difference;
            mnuCalcVelocityDiff.Text = "Difference";
            // 
            // mnuCalcVelocityRatio
            // 
            mnuCalcVelocityRatio.Image = global::Common.Properties.Resources.Ratio;
            mnuCalcVelocityRatio.Name = "mnuCalcVelocityRatio";
            mnuCalcVelocityRatio.Size = new System.Drawing.Size(128, 22);
            mnuCalcVelocityRatio.Tag = telvedor.eCalculation.Ratio;
            mnuCalcVelocityRatio.Text = "Ratio";
            // 
            // mnuCalcVelocityAverage
            // 
            mnuCalcVelocityAverage.Image = global::Common.Properties.Resources.Average;
            mnuCalcVelocityAverage.Name = "mnuCalcVelocityAverage";
            mnuCalcVelocityAverage.Size = new System.Drawing.Size(128, 22);
            mnuCalcVelocityAverage.Tag = telvedor.eCalculation.Average;
            mnuCalcVelocityAverage.Text = "Average";
            // 
            // mnuCalcVelocityMinMax
            // 
            mnuCalcVelocityMinMax.Image = (System.Drawing.Image)resources.GetObject("mnuCalcVelocityMinMax.Image");
            mnuCalcVelocityMinMax.Name = "mnuCalcVelocityMinMax";
            mnuCalcVelocityMinMax.Size = new System.Drawing.Size(180, 22);
            mnuCalcVelocityMinMax.Tag = telvedor.eCalculation.MinMax;
            mnuCalcVelocityMinMax.Text = "Min/Max";
            // 
            // mnuCalcInCalcPercentage
            // 
            mnuCalcInCalcPercentage.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuCalcPctSum,
                                    mnuCalcPctDiff,
                                    mnuCalcPctRatio,
                                    mnuCalcPctAverage,
                                    mnuCalcPctMinMax});
            mnuCalcInCalcPercentage.Image = (System.Drawing.Image)resources.GetObject("mnuCalcInCalcPercentage.Image");
            mnuCalcInCalcPercentage.ImageTransparentColor = System.Drawing.Color.White;
            mnuCalcInCalcPercentage.Name = "mnuCalcInCalcPercentage";
            mnuCalcInCalcPercentage.Size = new System.Drawing.Size(210, 22);
            mnuCalcInCalcPercentage.Text = "Percentage";
            // 
            // mnuCalcPctSum
            // 
            mnuCalcPctSum.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPctSum.Image");
            mnuCalcPctSum.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPctSum.Name = "mnuCalcPctSum";
            mnuCalcPctSum.Size = new System.Drawing.Size(128, 22);
            mnuCalcPctSum.Tag = telvedor.eCalculation.Sum;
            mnuCalcPctSum.Text = "Sum";
            // 
            // mnuCalcPctDiff
            // 
            mnuCalcPctDiff.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPctDiff.Image");
            mnuCalcPctDiff.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPctDiff.Name = "mnuCalcPctDiff";
            mnuCalcPctDiff.Size = new System.Drawing.Size(128, 22);
            mnuCalcPctDiff.Tag = telvedor.eCalculation.Difference;
            mnuCalcPctDiff.Text = "Difference";
            // 
            // mnuCalcPctRatio
            // 
            mnuCalcPctRatio.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPctRatio.Image");
            mnuCalcPctRatio.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPctRatio.Name = "mnuCalcPctRatio";
            mnuCalcPctRatio.Size = new System.Drawing.Size(128, 22);
            mnuCalcPctRatio.Tag = telvedor.eCalculation.Ratio;
            mnuCalcPctRatio.Text = "Ratio";
            // 
            // mnuCalcPctAverage
            // 
            mnuCalcPctAverage.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPctAverage.Image");
            mnuCalcPctAverage.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPctAverage.Name = "mnuCalcPctAverage";
            mnuCalcPctAverage.Size = new System.Drawing.Size(128, 22);
            mnuCalcPctAverage.Tag = telvedor.eCalculation.Average;
            mnuCalcPctAverage.Text = "Average";
            // 
            // mnuCalcPctMinMax
            // 
            mnuCalcPctMinMax.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPctMinMax.Image");
            mnuCalcPctMinMax.Name = "mnuCalcPctMinMax";
            mnuCalcPctMinMax.Size = new System.Drawing.Size(180, 22);
            mnuCalcPctMinMax.Tag = telvedor.eCalculation.MinMax;
            mnuCalcPctMinMax.Text = "Min/Max";
            // 
            // mnuCalcInCalcPercentage_0_01
            // 
            mnuCalcInCalcPercentage_0_01.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuCalcPctCentSum,
                                    mnuCalcPctCentDiff,
                                    mnuCalcPctCentRatio,
                                    mnuCalcPctCentAverage,
                                    mnuCalcPctCentMinMax});
            mnuCalcInCalcPercentage_0_01.Image = global::Common.Properties.Resources.Percentage;
            mnuCalcInCalcPercentage_0_01.ImageTransparentColor = System.Drawing.Color.White;
            mnuCalcInCalcPercentage_0_01.Name = "mnuCalcInCalcPercentage_0_01";
            mnuCalcInCalcPercentage_0_01.Size = new System.Drawing.Size(210, 22);
            mnuCalcInCalcPercentage_0_01.Text = "Percentage (0.01 %)";
            // 
            // mnuCalcPctCentSum
            // 
            mnuCalcPctCentSum.Image = global::Common.Properties.Resources.Sum;
            mnuCalcPctCentSum.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPctCentSum.Name = "mnuCalcPctCentSum";
            mnuCalcPctCentSum.Size = new System.Drawing.Size(128, 22);
            mnuCalcPctCentSum.Tag = telvedor.eCalculation.Sum;
            mnuCalcPctCentSum.Text = "Sum";
            // 
            // mnuCalcPctCentDiff
            // 
            mnuCalcPctCentDiff.Image = global::Common.Properties.Resources.Diff;
            mnuCalcPctCentDiff.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPctCentDiff.Name = "mnuCalcPctCentDiff";
            mnuCalcPctCentDiff.Size = new System.Drawing.Size(128, 22);
            mnuCalcPctCentDiff.Tag = telvedor.eCalculation.Difference;
            mnuCalcPctCentDiff.Text = "Difference";
            // 
            // mnuCalcPctCentRatio
            // 
            mnuCalcPctCentRatio.Image = global::Common.Properties.Resources.Ratio;
            mnuCalcPctCentRatio.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPctCentRatio.Name = "mnuCalcPctCentRatio";
            mnuCalcPctCentRatio.Size = new System.Drawing.Size(128, 22);
            mnuCalcPctCentRatio.Tag = telvedor.eCalculation.Ratio;
            mnuCalcPctCentRatio.Text = "Ratio";
            // 
            // mnuCalcPctCentAverage
            // 
            mnuCalcPctCentAverage.Image = global::Common.Properties.Resources.Average;
            mnuCalcPctCentAverage.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPctCentAverage.Name = "mnuCalcPctCentAverage";
            mnuCalcPctCentAverage.Size = new System.Drawing.Size(128, 22);
            mnuCalcPctCentAverage.Tag = telvedor.eCalculation.Average;
            mnuCalcPctCentAverage.Text = "Average";
            // 
            // mnuCalcPctCentMinMax
            // 
            mnuCalcPctCentMinMax.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPctCentMinMax.Image");
            mnuCalcPctCentMinMax.Name = "mnuCalcPctCentMinMax";
            mnuCalcPctCentMinMax.Size = new System.Drawing.Size(180, 22);
            mnuCalcPctCentMinMax.Tag = telvedor.eCalculation.MinMax;
            mnuCalcPctCentMinMax.Text = "Min/Max";
            // 
            // mnuCalcInCalcPercentageOSCI
            // 
            mnuCalcInCalcPercentageOSCI.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuCalcPctOSCISum,
                                    mnuCalcPctOSCIDiff,
                                    mnuCalcPctOSCIRatio,
                                    mnuCalcPctOSCIAverage,
                                    mnuCalcPctOSCIMinMax});
            mnuCalcInCalcPercentageOSCI.Image = global::Common.Properties.Resources.Percentage;
            mnuCalcInCalcPercentageOSCI.ImageTransparentColor = System.Drawing.Color.White;
            mnuCalcInCalcPercentageOSCI.Name = "mnuCalcInCalcPercentageOSCI";
            mnuCalcInCalcPercentageOSCI.Size = new System.Drawing.Size(210, 22);
            mnuCalcInCalcPercentageOSCI.Text = "Percentage OSCI";
            // 
            // mnuCalcPctOSCISum
            // 
            mnuCalcPctOSCISum.Image = global::Common.Properties.Resources.Sum;
            mnuCalcPctOSCISum.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPctOSCISum.Name = "mnuCalcPctOSCISum";
            mnuCalcPctOSCISum.Size = new System.Drawing.Size(128, 22);
            mnuCalcPctOSCISum.Tag = telvedor.eCalculation.Sum;
            mnuCalcPctOSCISum.Text = "Sum";
            // 
            // mnuCalcPctOSCIDiff
            // 
            mnuCalcPctOSCIDiff.Image = global::Common.Properties.Resources.Diff;
            mnuCalcPctOSCIDiff.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPctOSCIDiff.Name = "mnuCalcPctOSCIDiff";
            mnuCalcPctOSCIDiff.Size = new System.Drawing.Size(128, 22);
            mnuCalcPctOSCIDiff.Tag = telvedor.eCalculation.Difference;
            mnuCalcPctOSCIDiff.Text = "Difference";
            // 
            // mnuCalcPctOSCIRatio
            // 
            mnuCalcPctOSCIRatio.Image = global::Common.Properties.Resources.Ratio;
            mnuCalcPctOSCIRatio.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPctOSCIRatio.Name = "mnuCalcPctOSCIRatio";
            mnuCalcPctOSCIRatio.Size = new System.Drawing.Size(128, 22);
            mnuCalcPctOSCIRatio.Tag = telvedor.eCalculation.Ratio;
            mnuCalcPctOSCIRatio.Text = "Ratio";
            // 
            // mnuCalcPctOSCIAverage
            // 
            mnuCalcPctOSCIAverage.Image = global::Common.Properties.Resources.Average;
            mnuCalcPctOSCIAverage.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPctOSCIAverage.Name = "mnuCalcPctOSCIAverage";
            mnuCalcPctOSCIAverage.Size = new System.Drawing.Size(128, 22);
            mnuCalcPctOSCIAverage.Tag = telvedor.eCalculation.Average;
            mnuCalcPctOSCIAverage.Text = "Average";
            // 
            // mnuCalcPctOSCIMinMax
            // 
            mnuCalcPctOSCIMinMax.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPctOSCIMinMax.Image");
            mnuCalcPctOSCIMinMax.Name = "mnuCalcPctOSCIMinMax";
            mnuCalcPctOSCIMinMax.Size = new System.Drawing.Size(180, 22);
            mnuCalcPctOSCIMinMax.Tag = telvedor.eCalculation.MinMax;
            mnuCalcPctOSCIMinMax.Text = "Min/Max";
            // 
            // mnuCalcInCalcConcentration
            // 
            mnuCalcInCalcConcentration.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuCalcConcSum,
                                    mnuCalcConcDiff,
                                    mnuCalcConcRatio,
                                    mnuCalcConcAverage,
                                    mnuCalcConcMinMax});
            mnuCalcInCalcConcentration.Image = (System.Drawing.Image)resources.GetObject("mnuCalcInCalcConcentration.Image");
            mnuCalcInCalcConcentration.ImageTransparentColor = System.Drawing.Color.White;
            mnuCalcInCalcConcentration.Name = "mnuCalcInCalcConcentration";
            mnuCalcInCalcConcentration.Size = new System.Drawing.Size(210, 22);
            mnuCalcInCalcConcentration.Text = "Concentration (ppm)";
            // 
            // mnuCalcConcSum
            // 
            mnuCalcConcSum.Image = (System.Drawing.Image)resources.GetObject("mnuCalcConcSum.Image");
            mnuCalcConcSum.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcConcSum.Name = "mnuCalcConcSum";
            mnuCalcConcSum.Size = new System.Drawing.Size(128, 22);
            mnuCalcConcSum.Tag = telvedor.eCalculation.Sum;
            mnuCalcConcSum.Text = "Sum";
            // 
            // mnuCalcConcDiff
            // 
            mnuCalcConcDiff.Image = (System.Drawing.Image)resources.GetObject("mnuCalcConcDiff.Image");
            mnuCalcConcDiff.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcConcDiff.Name = "mnuCalcConcDiff";
            mnuCalcConcDiff.Size = new System.Drawing.Size(128, 22);
            mnuCalcConcDiff.Tag = telvedor.eCalculation.Difference;
            mnuCalcConcDiff.Text = "Difference";
            // 
            // mnuCalcConcRatio
            // 
            mnuCalcConcRatio.Image = (System.Drawing.Image)resources.GetObject("mnuCalcConcRatio.Image");
            mnuCalcConcRatio.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcConcRatio.Name = "mnuCalcConcRatio";
            mnuCalcConcRatio.Size = new System.Drawing.Size(128, 22);
            mnuCalcConcRatio.Tag = telvedor.eCalculation.Ratio;
            mnuCalcConcRatio.Text = "Ratio";
            // 
            // mnuCalcConcAverage
            // 
            mnuCalcConcAverage.Image = (System.Drawing.Image)resources.GetObject("mnuCalcConcAverage.Image");
            mnuCalcConcAverage.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcConcAverage.Name = "mnuCalcConcAverage";
            mnuCalcConcAverage.Size = new System.Drawing.Size(128, 22);
            mnuCalcConcAverage.Tag = telvedor.eCalculation.Average;
            mnuCalcConcAverage.Text = "Average";
            // 
            // mnuCalcConcMinMax
            // 
            mnuCalcConcMinMax.Image = (System.Drawing.Image)resources.GetObject("mnuCalcConcMinMax.Image");
            mnuCalcConcMinMax.Name = "mnuCalcConcMinMax";
            mnuCalcConcMinMax.Size = new System.Drawing.Size(180, 22);
            mnuCalcConcMinMax.Tag = telvedor.eCalculation.MinMax;
            mnuCalcConcMinMax.Text = "Min/Max";
            // 
            // mnuCalcInCalcConcentration_001ppm
            // 
            mnuCalcInCalcConcentration_001ppm.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuCalcConc001ppmSum,
                                    mnuCalcConc001ppmDiff,
                                    mnuCalcConc001ppmRatio,
                                    mnuCalcConc001ppmAverage,
                                    mnuCalcConc001ppmMinMax});
            mnuCalcInCalcConcentration_001ppm.Image = (System.Drawing.Image)resources.GetObject("mnuCalcInCalcConcentration_001ppm.Image");
            mnuCalcInCalcConcentration_001ppm.ImageTransparentColor = System.Drawing.Color.White;
            mnuCalcInCalcConcentration_001ppm.Name = "mnuCalcInCalcConcentration_001ppm";
            mnuCalcInCalcConcentration_001ppm.Size = new System.Drawing.Size(210, 22);
            mnuCalcInCalcConcentration_001ppm.Text = "Concentration (0.01 ppm)";
            // 
            // mnuCalcConc001ppmSum
            // 
            mnuCalcConc001ppmSum.Image = (System.Drawing.Image)resources.GetObject("mnuCalcConc001ppmSum.Image");
            mnuCalcConc001ppmSum.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcConc001ppmSum.Name = "mnuCalcConc001ppmSum";
            mnuCalcConc001ppmSum.Size = new System.Drawing.Size(128, 22);
            mnuCalcConc001ppmSum.Tag = telvedor.eCalculation.Sum;
            mnuCalcConc001ppmSum.Text = "Sum";
            // 
            // mnuCalcConc001ppmDiff
            // 
            mnuCalcConc001ppmDiff.Image = (System.Drawing.Image)resources.GetObject("mnuCalcConc001ppmDiff.Image");
            mnuCalcConc001ppmDiff.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcConc001ppmDiff.Name = "mnuCalcConc001ppmDiff";
            mnuCalcConc001ppmDiff.Size = new System.Drawing.Size(128, 22);
            mnuCalcConc001ppmDiff.Tag = telvedor.eCalculation.Difference;
            mnuCalcConc001ppmDiff.Text = "Difference";
            // 
            // mnuCalcConc001ppmRatio
            // 
            mnuCalcConc001ppmRatio.Image = (System.Drawing.Image)resources.GetObject("mnuCalcConc001ppmRatio.Image");
            mnuCalcConc001ppmRatio.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcConc001ppmRatio.Name = "mnuCalcConc001ppmRatio";
            mnuCalcConc001ppmRatio.Size = new System.Drawing.Size(128, 22);
            mnuCalcConc001ppmRatio.Tag = telvedor.eCalculation.Ratio;
            mnuCalcConc001ppmRatio.Text = "Ratio";
            // 
            // mnuCalcConc001ppmAverage
            // 
            mnuCalcConc001ppmAverage.Image = (System.Drawing.Image)resources.GetObject("mnuCalcConc001ppmAverage.Image");
            mnuCalcConc001ppmAverage.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcConc001ppmAverage.Name = "mnuCalcConc001ppmAverage";
            mnuCalcConc001ppmAverage.Size = new System.Drawing.Size(128, 22);
            mnuCalcConc001ppmAverage.Tag = telvedor.eCalculation.Average;
            mnuCalcConc001ppmAverage.Text = "Average";
            // 
            // mnuCalcConc001ppmMinMax
            // 
            mnuCalcConc001ppmMinMax.Image = (System.Drawing.Image)resources.GetObject("mnuCalcConc001ppmMinMax.Image");
            mnuCalcConc001ppmMinMax.Name = "mnuCalcConc001ppmMinMax";
            mnuCalcConc001ppmMinMax.Size = new System.Drawing.Size(180, 22);
            mnuCalcConc001ppmMinMax.Tag = telvedor.eCalculation.MinMax;
            mnuCalcConc001ppmMinMax.Text = "Min/Max";
            // 
            // mnuCalcInCalcPower
            // 
            mnuCalcInCalcPower.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuCalcPowerSum,
                                    mnuCalcPowerDiff,
                                    mnuCalcPowerRatio,
                                    mnuCalcPowerAverage,
                                    mnuCalcPowerMinMax});
            mnuCalcInCalcPower.Image = (System.Drawing.Image)resources.GetObject("mnuCalcInCalcPower.Image");
            mnuCalcInCalcPower.ImageTransparentColor = System.Drawing.Color.White;
            mnuCalcInCalcPower.Name = "mnuCalcInCalcPower";
            mnuCalcInCalcPower.Size = new System.Drawing.Size(210, 22);
            mnuCalcInCalcPower.Text = "Power";
            mnuCalcInCalcPower.Visible = false;
            // 
            // mnuCalcPowerSum
            // 
            mnuCalcPowerSum.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPowerSum.Image");
            mnuCalcPowerSum.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPowerSum.Name = "mnuCalcPowerSum";
            mnuCalcPowerSum.Size = new System.Drawing.Size(128, 22);
            mnuCalcPowerSum.Tag = telvedor.eCalculation.Sum;
            mnuCalcPowerSum.Text = "Sum";
            // 
            // mnuCalcPowerDiff
            // 
            mnuCalcPowerDiff.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPowerDiff.Image");
            mnuCalcPowerDiff.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPowerDiff.Name = "mnuCalcPowerDiff";
            mnuCalcPowerDiff.Size = new System.Drawing.Size(128, 22);
            mnuCalcPowerDiff.Tag = telvedor.eCalculation.Difference;
            mnuCalcPowerDiff.Text = "Difference";
            // 
            // mnuCalcPowerRatio
            // 
            mnuCalcPowerRatio.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPowerRatio.Image");
            mnuCalcPowerRatio.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPowerRatio.Name = "mnuCalcPowerRatio";
            mnuCalcPowerRatio.Size = new System.Drawing.Size(128, 22);
            mnuCalcPowerRatio.Tag = telvedor.eCalculation.Ratio;
            mnuCalcPowerRatio.Text = "Ratio";
            // 
            // mnuCalcPowerAverage
            // 
            mnuCalcPowerAverage.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPowerAverage.Image");
            mnuCalcPowerAverage.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcPowerAverage.Name = "mnuCalcPowerAverage";
            mnuCalcPowerAverage.Size = new System.Drawing.Size(128, 22);
            mnuCalcPowerAverage.Tag = telvedor.eCalculation.Average;
            mnuCalcPowerAverage.Text = "Average";
            // 
            // mnuCalcPowerMinMax
            // 
            mnuCalcPowerMinMax.Image = (System.Drawing.Image)resources.GetObject("mnuCalcPowerMinMax.Image");
            mnuCalcPowerMinMax.Name = "mnuCalcPowerMinMax";
            mnuCalcPowerMinMax.Size = new System.Drawing.Size(180, 22);
            mnuCalcPowerMinMax.Tag = telvedor.eCalculation.MinMax;
            mnuCalcPowerMinMax.Text = "Min/Max";
            // 
            // mnuCalcInCalcNoUnit
            // 
            mnuCalcInCalcNoUnit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuCalcNoUnitSum,
                                    mnuCalcNoUnitDiff,
                                    mnuCalcNoUnitRatio,
                                    mnuCalcNoUnitAverage,
                                    mnuCalcNoUnitMinMax});
            mnuCalcInCalcNoUnit.Image = (System.Drawing.Image)resources.GetObject("mnuCalcInCalcNoUnit.Image");
            mnuCalcInCalcNoUnit.ImageTransparentColor = System.Drawing.Color.White;
            mnuCalcInCalcNoUnit.Name = "mnuCalcInCalcNoUnit";
            mnuCalcInCalcNoUnit.Size = new System.Drawing.Size(210, 22);
            mnuCalcInCalcNoUnit.Text = "No Unit";
            mnuCalcInCalcNoUnit.Visible = false;
            // 
            // mnuCalcNoUnitSum
            // 
            mnuCalcNoUnitSum.Image = (System.Drawing.Image)resources.GetObject("mnuCalcNoUnitSum.Image");
            mnuCalcNoUnitSum.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcNoUnitSum.Name = "mnuCalcNoUnitSum";
            mnuCalcNoUnitSum.Size = new System.Drawing.Size(128, 22);
            mnuCalcNoUnitSum.Tag = telvedor.eCalculation.Sum;
            mnuCalcNoUnitSum.Text = "Sum";
            // 
            // mnuCalcNoUnitDiff
            // 
            mnuCalcNoUnitDiff.Image = (System.Drawing.Image)resources.GetObject("mnuCalcNoUnitDiff.Image");
            mnuCalcNoUnitDiff.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcNoUnitDiff.Name = "mnuCalcNoUnitDiff";
            mnuCalcNoUnitDiff.Size = new System.Drawing.Size(128, 22);
            mnuCalcNoUnitDiff.Tag = telvedor.eCalculation.Difference;
            mnuCalcNoUnitDiff.Text = "Difference";
            // 
            // mnuCalcNoUnitRatio
            // 
            mnuCalcNoUnitRatio.Image = (System.Drawing.Image)resources.GetObject("mnuCalcNoUnitRatio.Image");
            mnuCalcNoUnitRatio.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcNoUnitRatio.Name = "mnuCalcNoUnitRatio";
            mnuCalcNoUnitRatio.Size = new System.Drawing.Size(128, 22);
            mnuCalcNoUnitRatio.Tag = telvedor.eCalculation.Ratio;
            mnuCalcNoUnitRatio.Text = "Ratio";
            // 
            // mnuCalcNoUnitAverage
            // 
            mnuCalcNoUnitAverage.Image = (System.Drawing.Image)resources.GetObject("mnuCalcNoUnitAverage.Image");
            mnuCalcNoUnitAverage.ImageTransparentColor = System.Drawing.SystemColors.Control;
            mnuCalcNoUnitAverage.Name = "mnuCalcNoUnitAverage";
            mnuCalcNoUnitAverage.Size = new System.Drawing.Size(128, 22);
            mnuCalcNoUnitAverage.Tag = telvedor.eCalculation.Average;
            mnuCalcNoUnitAverage.Text = "Average";
            // 
            // mnuCalcNoUnitMinMax
            // 
            mnuCalcNoUnitMinMax.Image = (System.Drawing.Image)resources.GetObject("mnuCalcNoUnitMinMax.Image");
            mnuCalcNoUnitMinMax.Name = "mnuCalcNoUnitMinMax";
            mnuCalcNoUnitMinMax.Size = new System.Drawing.Size(180, 22);
            mnuCalcNoUnitMinMax.Tag = telvedor.eCalculation.MinMax;
            mnuCalcNoUnitMinMax.Text = "Min/Max";
            // 
            // tsmiRemoveAllFunctionsCalcIn
            // 
            tsmiRemoveAllFunctionsCalcIn.Image = (System.Drawing.Image)resources.GetObject("tsmiRemoveAllFunctionsCalcIn.Image");
            tsmiRemoveAllFunctionsCalcIn.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            tsmiRemoveAllFunctionsCalcIn.Name = "tsmiRemoveAllFunctionsCalcIn";
            tsmiRemoveAllFunctionsCalcIn.Size = new System.Drawing.Size(227, 22);
            tsmiRemoveAllFunctionsCalcIn.Tag = IOContextMenuItems.Remove;
            tsmiRemoveAllFunctionsCalcIn.Text = "Remove all Calculated Inputs";
            tsmiRemoveAllFunctionsCalcIn.Click += mnuIoRemoveAllBaseFunctions_Click;
            // 
            // toolStripMenuItem7
            // 
            toolStripMenuItem7.Name = "toolStripMenuItem7";
            toolStripMenuItem7.Size = new System.Drawing.Size(224, 6);
            // 
            // mnuCalcInLock
            // 
            mnuCalcInLock.Image = (System.Drawing.Image)resources.GetObject("mnuCalcInLock.Image");
            mnuCalcInLock.Name = "mnuCalcInLock";
            mnuCalcInLock.Size = new System.Drawing.Size(227, 22);
            mnuCalcInLock.Tag = IOContextMenuItems.Lock;
            mnuCalcInLock.Text = "Lock";
            mnuCalcInLock.Click += IoMnuBlock_Clicked;
            // 
            // lalaToolStripMenuItem
            // 
            lalaToolStripMenuItem.Name = "lalaToolStripMenuItem";
            lalaToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            lalaToolStripMenuItem.Text = "lala";
            // 
            // mnuPressPlus
            // 
            mnuPressPlus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    tsmiPressPlusAddFunction,
                                    tsmiPressPlusInsFunction,
                                    mnuIoRemoveAllKav,
                                    toolStripMenuItem5,
                                    mnuPressPlusLock});
            mnuPressPlus.Name = "mnuIO";
            mnuPressPlus.Size = new System.Drawing.Size(196, 98);
            // 
            // tsmiPressPlusAddFunction
            // 
            tsmiPressPlusAddFunction.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuKavAddPressMbar,
                                    mnuKavAddPressCbar,
                                    mnuKavAddPressDbar,
                                    mnuKavAddPressPascal,
                                    mnuKavAddLevel,
                                    mnuKavAddConductivity,
                                    mnuKavAddCurrent,
                                    mnuKavAddPercentage,
                                    mnuKavAddPercentage0_01,
                                    mnuKavAddPercentageOSCI,
                                    mnuKavAddTemperature});
            tsmiPressPlusAddFunction.Image = (System.Drawing.Image)resources.GetObject("tsmiPressPlusAddFunction.Image");
            tsmiPressPlusAddFunction.ImageTransparentColor = System.Drawing.SystemColors.Control;
            tsmiPressPlusAddFunction.Name = "tsmiPressPlusAddFunction";
            tsmiPressPlusAddFunction.Size = new System.Drawing.Size(195, 22);
            tsmiPressPlusAddFunction.Tag = IOContextMenuItems.Add;
            tsmiPressPlusAddFunction.Text = "Add Pressure+";
            // 
            // mnuKavAddPressMbar
            // 
            mnuKavAddPressMbar.Image = (System.Drawing.Image)resources.GetObject("mnuKavAddPressMbar.Image");
            mnuKavAddPressMbar.ImageTransparentColor = System.Drawing.Color.White;
            mnuKavAddPressMbar.Name = "mnuKavAddPressMbar";
            mnuKavAddPressMbar.Size = new System.Drawing.Size(175, 22);
            mnuKavAddPressMbar.Text = "Pressure (mBar)";
            // 
            // mnuKavAddPressCbar
            // 
            mnuKavAddPressCbar.Image = (System.Drawing.Image)resources.GetObject("mnuKavAddPressCbar.Image");
            mnuKavAddPressCbar.ImageTransparentColor = System.Drawing.Color.White;
            mnuKavAddPressCbar.Name = "mnuKavAddPressCbar";
            mnuKavAddPressCbar.Size = new System.Drawing.Size(175, 22);
            mnuKavAddPressCbar.Text = "Pressure (cBar)";
            // 
            // mnuKavAddPressDbar
            // 
            mnuKavAddPressDbar.Image = (System.Drawing.Image)resources.GetObject("mnuKavAddPressDbar.Image");
            mnuKavAddPressDbar.ImageTransparentColor = System.Drawing.Color.White;
            mnuKavAddPressDbar.Name = "mnuKavAddPressDbar";
            mnuKavAddPressDbar.Size = new System.Drawing.Size(175, 22);
            mnuKavAddPressDbar.Text = "Pressure (dBar)";
            // 
            // mnuKavAddPressPascal
            // 
            mnuKavAddPressPascal.Image = (System.Drawing.Image)resources.GetObject("mnuKavAddPressPascal.Image");
            mnuKavAddPressPascal.ImageTransparentColor = System.Drawing.Color.White;
            mnuKavAddPressPascal.Name = "mnuKavAddPressPascal";
            mnuKavAddPressPascal.Size = new System.Drawing.Size(175, 22);
            mnuKavAddPressPascal.Text = "Pressure (Pa)";
            // 
            // mnuKavAddLevel
            // 
            mnuKavAddLevel.Image = (System.Drawing.Image)resources.GetObject("mnuKavAddLevel.Image");
            mnuKavAddLevel.ImageTransparentColor = System.Drawing.Color.White;
            mnuKavAddLevel.Name = "mnuKavAddLevel";
            mnuKavAddLevel.Size = new System.Drawing.Size(175, 22);
            mnuKavAddLevel.Text = "Level";
            // 
            // mnuKavAddConductivity
            // 
            mnuKavAddConductivity.Image = (System.Drawing.Image)resources.GetObject("mnuKavAddConductivity.Image");
            mnuKavAddConductivity.ImageTransparentColor = System.Drawing.Color.White;
            mnuKavAddConductivity.Name = "mnuKavAddConductivity";
            mnuKavAddConductivity.Size = new System.Drawing.Size(175, 22);
            mnuKavAddConductivity.Text = "Conductivity";
            // 
            // mnuKavAddCurrent
            // 
            mnuKavAddCurrent.Image = (System.Drawing.Image)resources.GetObject("mnuKavAddCurrent.Image");
            mnuKavAddCurrent.ImageTransparentColor = System.Drawing.Color.White;
            mnuKavAddCurrent.Name = "mnuKavAddCurrent";
            mnuKavAddCurrent.Size = new System.Drawing.Size(175, 22);
            mnuKavAddCurrent.Text = "Current";
            // 
            // mnuKavAddPercentage
            // 
            mnuKavAddPercentage.Image = (System.Drawing.Image)resources.GetObject("mnuKavAddPercentage.Image");
            mnuKavAddPercentage.ImageTransparentColor = System.Drawing.Color.White;
            mnuKavAddPercentage.Name = "mnuKavAddPercentage";
            mnuKavAddPercentage.Size = new System.Drawing.Size(175, 22);
            mnuKavAddPercentage.Text = "Percentage (%)";
            // 
            // mnuKavAddPercentage0_01
            // 
            mnuKavAddPercentage0_01.Image = global::Common.Properties.Resources.Percentage;
            mnuKavAddPercentage0_01.ImageTransparentColor = System.Drawing.Color.White;
            mnuKavAddPercentage0_01.Name = "mnuKavAddPercentage0_01";
            mnuKavAddPercentage0_01.Size = new System.Drawing.Size(175, 22);
            mnuKavAddPercentage0_01.Text = "Percentage (0.01%)";
            // 
            // mnuKavAddPercentageOSCI
            // 
            mnuKavAddPercentageOSCI.Image = (System.Drawing.Image)resources.GetObject("mnuKavAddPercentageOSCI.Image");
            mnuKavAddPercentageOSCI.ImageTransparentColor = System.Drawing.Color.White;
            mnuKavAddPercentageOSCI.Name = "mnuKavAddPercentageOSCI";
            mnuKavAddPercentageOSCI.Size = new System.Drawing.Size(175, 22);
            mnuKavAddPercentageOSCI.Text = "Percentage OSCI";
            // 
            // mnuKavAddTemperature
            // 
            mnuKavAddTemperature.Image = (System.Drawing.Image)resources.GetObject("mnuKavAddTemperature.Image");
            mnuKavAddTemperature.ImageTransparentColor = System.Drawing.Color.White;
            mnuKavAddTemperature.Name = "mnuKavAddTemperature";
            mnuKavAddTemperature.Size = new System.Drawing.Size(175, 22);
            mnuKavAddTemperature.Text = "Temperature";
            // 
            // tsmiPressPlusInsFunction
            // 
            tsmiPressPlusInsFunction.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuKavInsPressMbar,
                                    mnuKavInsPressCbar,
                                    mnuKavInsPressDbar,
                                    mnuKavInsPressPascal,
                                    mnuKavInsLevel,
                                    mnuKavInsConductivity,
                                    mnuKavInsCurrent,
                                    mnuKavInsPercentage,
                                    mnuKavInsPercentage0_01,
                                    mnuKavInsPercentageOSCI,
                                    mnuKavInsTemperature});
            tsmiPressPlusInsFunction.Image = (System.Drawing.Image)resources.GetObject("tsmiPressPlusInsFunction.Image");
            tsmiPressPlusInsFunction.ImageTransparentColor = System.Drawing.SystemColors.Control;
            tsmiPressPlusInsFunction.Name = "tsmiPressPlusInsFunction";
            tsmiPressPlusInsFunction.Size = new System.Drawing.Size(195, 22);
            tsmiPressPlusInsFunction.Tag = IOContextMenuItems.Add;
            tsmiPressPlusInsFunction.Text = "Add existing Pressure+";
            tsmiPressPlusInsFunction.Visible = false;
            // 
            // mnuKavInsPressMbar
            // 
            mnuKavInsPressMbar.Image = (System.Drawing.Image)resources.GetObject("mnuKavInsPressMbar.Image");
            mnuKavInsPressMbar.ImageTransparentColor = System.Drawing.Color.White;
            mnuKavInsPressMbar.Name = "mnuKavInsPressMbar";
            mnuKavInsPressMbar.Size = new System.Drawing.Size(175, 22);
            mnuKavInsPressMbar.Text = "Pressure (mBar)";
            // 
            // mnuKavInsPressCbar
            // 
            mnuKavInsPressCbar.Image = (System.Drawing.Image)resources.GetObject("mnuKavInsPressCbar.Image");
            mnuKavInsPressCbar.ImageTransparentColor = System.Drawing.Color.White;
            mnuKavInsPressCbar.Name = "mnuKavInsPressCbar";
            mnuKavInsPressCbar.Size = new System.Drawing.Size(175, 22);
            mnuKavInsPressCbar.Text = "Pressure (cBar)";
            // 
            // mnuKavInsPressDbar
            // 
            mnuKavInsPressDbar.Image = (System.Drawing.Image)resources.GetObject("mnuKavInsPressDbar.Image");
            mnuKavInsPressDbar.Name = "mnuKavInsPressDbar";
            mnuKavInsPressDbar.Size = new System.Drawing.Size(175, 22);
            mnuKavInsPressDbar.Text = "Pressure (dBar)";
            // 
            // mnuKavInsPressPascal
            // 
            mnuKavInsPressPascal.Image = (System.Drawing.Image)resources.GetObject("mnuKavInsPressPascal.Image");
            mnuKavInsPressPascal.ImageTransparentColor = System.Drawing.Color.White;
            mnuKavInsPressPascal.Name = "mnuKavInsPressPascal";
            mnuKavInsPressPascal.Size = new System.Drawing.Size(175, 22);
            mnuKavInsPressPascal.Text = "Pressure (Pa)";
            // 
            // mnuKavInsLevel
            // 
            mnuKavInsLevel.Image = (System.Drawing.Image)resources.GetObject("mnuKavInsLevel.Image");
            mnuKavInsLevel.ImageTransparentColor = System.Drawing.Color.White;
            mnuKavInsLevel.Name = "mnuKavInsLevel";
            mnuKavInsLevel.Size = new System.Drawing.Size(175, 22);
            mnuKavInsLevel.Text = "Level";
            // 
            // mnuKavInsConductivity
            // 
            mnuKavInsConductivity.Image = (System.Drawing.Image)resources.GetObject("mnuKavInsConductivity.Image");
            mnuKavInsConductivity.ImageTransparentColor = System.Drawing.Color.White;
            mnuKavInsConductivity.Name = "mnuKavInsConductivity";
            mnuKavInsConductivity.Size = new System.Drawing.Size(175, 22);
            mnuKavInsConductivity.Text = "Conductivity";
            // 
            // mnuKavInsCurrent
            // 
            mnuKavInsCurrent.Image = (System.Drawing.Image)resources.GetObject("mnuKavInsCurrent.Image");
            mnuKavInsCurrent.ImageTransparentColor = System.Drawing.Color.White;
            mnuKavInsCurrent.Name = "mnuKavInsCurrent";
            mnuKavInsCurrent.Size = new System.Drawing.Size(175, 22);
            mnuKavInsCurrent.Text = "Current";
            // 
            // mnuKavInsPercentage
            // 
            mnuKavInsPercentage.Image = (System.Drawing.Image)resources.GetObject("mnuKavInsPercentage.Image");
            mnuKavInsPercentage.ImageTransparentColor = System.Drawing.Color.White;
            mnuKavInsPercentage.Name = "mnuKavInsPercentage";
            mnuKavInsPercentage.Size = new System.Drawing.Size(175, 22);
            mnuKavInsPercentage.Text = "Percentage (%)";
            // 
            // mnuKavInsPercentage0_01
            // 
            mnuKavInsPercentage0_01.Image = global::Common.Properties.Resources.Percentage;
            mnuKavInsPercentage0_01.ImageTransparentColor = System.Drawing.Color.White;
            mnuKavInsPercentage0_01.Name = "mnuKavInsPercentage0_01";
            mnuKavInsPercentage0_01.Size = new System.Drawing.Size(175, 22);
            mnuKavInsPercentage0_01.Text = "Percentage (0.01%)";
            // 
            // mnuKavInsPercentageOSCI
            // 
            mnuKavInsPercentageOSCI.Image = (System.Drawing.Image)resources.GetObject("mnuKavInsPercentageOSCI.Image");
            mnuKavInsPercentageOSCI.ImageTransparentColor = System.Drawing.Color.White;
            mnuKavInsPercentageOSCI.Name = "mnuKavInsPercentageOSCI";
            mnuKavInsPercentageOSCI.Size = new System.Drawing.Size(175, 22);
            mnuKavInsPercentageOSCI.Text = "Percentage OSCI";
            // 
            // mnuKavInsTemperature
            // 
            mnuKavInsTemperature.Image = (System.Drawing.Image)resources.GetObject("mnuKavInsTemperature.Image");
            mnuKavInsTemperature.ImageTransparentColor = System.Drawing.Color.White;
            mnuKavInsTemperature.Name = "mnuKavInsTemperature";
            mnuKavInsTemperature.Size = new System.Drawing.Size(175, 22);
            mnuKavInsTemperature.Text = "Temperature";
            // 
            // mnuIoRemoveAllKav
            // 
            mnuIoRemoveAllKav.Image = (System.Drawing.Image)resources.GetObject("mnuIoRemoveAllKav.Image");
            mnuIoRemoveAllKav.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            mnuIoRemoveAllKav.Name = "mnuIoRemoveAllKav";
            mnuIoRemoveAllKav.Size = new System.Drawing.Size(195, 22);
            mnuIoRemoveAllKav.Tag = IOContextMenuItems.Remove;
            mnuIoRemoveAllKav.Text = "Remove all Pressure+";
            mnuIoRemoveAllKav.Click += mnuIoRemoveAllBaseFunctions_Click;
            // 
            // toolStripMenuItem5
            // 
            toolStripMenuItem5.Name = "toolStripMenuItem5";
            toolStripMenuItem5.Size = new System.Drawing.Size(192, 6);
            // 
            // mnuPressPlusLock
            // 
            mnuPressPlusLock.Image = (System.Drawing.Image)resources.GetObject("mnuPressPlusLock.Image");
            mnuPressPlusLock.Name = "mnuPressPlusLock";
            mnuPressPlusLock.Size = new System.Drawing.Size(195, 22);
            mnuPressPlusLock.Tag = IOContextMenuItems.Lock;
            mnuPressPlusLock.Text = "Lock";
            mnuPressPlusLock.Click += IoMnuBlock_Clicked;
            // 
            // mnuTransmitterIn
            // 
            mnuTransmitterIn.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    tsmiTIAddFunction,
                                    tsmiTIInsFunction,
                                    mnuIoRemoveAllFunctionsTI,
                                    toolStripMenuItem11,
                                    mnuTransmitterInLock});
            mnuTransmitterIn.Name = "mnuIO";
            mnuTransmitterIn.Size = new System.Drawing.Size(234, 98);
            // 
            // tsmiTIAddFunction
            // 
            tsmiTIAddFunction.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuTransInPressure_mBar,
                                    mnuTransInPressure_cBar,
                                    mnuTransInPressure_dBar,
                                    mnuTransInPressure_Pa,
                                    mnuTransInTemperature,
                                    mnuTransInVibration,
                                    mnuTransInHighVib,
                                    mnuTransInLevel,
                                    mnuTransInConductivity,
                                    mnuTransInFlow,
                                    mnuTransInFlow_0_1lm,
                                    mnuTransInHighFlow,
                                    mnuTransInFlow_m3h,
                                    mnuTransInFlow_0_0001m3h,
                                    mnuTransInCurrent_A,
                                    mnuTransInCurrent,
                                    mnuTransInSpeed,
                                    mnuTransInHighSpeed,
                                    mnuTransInVelocity,
                                    mnuTransInPercentage,
                                    mnuTransInPercentage_0_01,
                                    mnuTransInConcentration_ppm,
                                    mnuTransInConcentration_001ppm,
                                    mnuTransInPercentageOSCI,
                                    mnuTransInPower,
                                    mnuTransInNoUnit});
            tsmiTIAddFunction.Image = (System.Drawing.Image)resources.GetObject("tsmiTIAddFunction.Image");
            tsmiTIAddFunction.ImageTransparentColor = System.Drawing.SystemColors.Control;
            tsmiTIAddFunction.Name = "tsmiTIAddFunction";
            tsmiTIAddFunction.Size = new System.Drawing.Size(233, 22);
            tsmiTIAddFunction.Tag = IOContextMenuItems.Add;
            tsmiTIAddFunction.Text = "Add Transmitter Input";
            // 
            // mnuTransInPressure_mBar
            // 
            mnuTransInPressure_mBar.Image = (System.Drawing.Image)resources.GetObject("mnuTransInPressure_mBar.Image");
            mnuTransInPressure_mBar.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInPressure_mBar.Name = "mnuTransInPressure_mBar";
            mnuTransInPressure_mBar.Size = new System.Drawing.Size(210, 22);
            mnuTransInPressure_mBar.Text = "Pressure (mBar)";
            // 
            // mnuTransInPressure_cBar
            // 
            mnuTransInPressure_cBar.Image = (System.Drawing.Image)resources.GetObject("mnuTransInPressure_cBar.Image");
            mnuTransInPressure_cBar.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInPressure_cBar.Name = "mnuTransInPressure_cBar";
            mnuTransInPressure_cBar.Size = new System.Drawing.Size(210, 22);
            mnuTransInPressure_cBar.Text = "Pressure (cBar)";
            // 
            // mnuTransInPressure_dBar
            // 
            mnuTransInPressure_dBar.Image = (System.Drawing.Image)resources.GetObject("mnuTransInPressure_dBar.Image");
            mnuTransInPressure_dBar.Name = "mnuTransInPressure_dBar";
            mnuTransInPressure_dBar.Size = new System.Drawing.Size(210, 22);
            mnuTransInPressure_dBar.Text = "Pressure (dBar)";
            // 
            // mnuTransInPressure_Pa
            // 
            mnuTransInPressure_Pa.Image = (System.Drawing.Image)resources.GetObject("mnuTransInPressure_Pa.Image");
            mnuTransInPressure_Pa.Name = "mnuTransInPressure_Pa";
            mnuTransInPressure_Pa.Size = new System.Drawing.Size(210, 22);
            mnuTransInPressure_Pa.Text = "Pressure (Pa)";
            // 
            // mnuTransInTemperature
            // 
            mnuTransInTemperature.Image = (System.Drawing.Image)resources.GetObject("mnuTransInTemperature.Image");
            mnuTransInTemperature.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInTemperature.Name = "mnuTransInTemperature";
            mnuTransInTemperature.Size = new System.Drawing.Size(210, 22);
            mnuTransInTemperature.Text = "Temperature";
            // 
            // mnuTransInVibration
            // 
            mnuTransInVibration.Image = (System.Drawing.Image)resources.GetObject("mnuTransInVibration.Image");
            mnuTransInVibration.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInVibration.Name = "mnuTransInVibration";
            mnuTransInVibration.Size = new System.Drawing.Size(210, 22);
            mnuTransInVibration.Text = "Vibration (0.01 Micron)";
            // 
            // mnuTransInHighVib
            // 
            mnuTransInHighVib.Image = (System.Drawing.Image)resources.GetObject("mnuTransInHighVib.Image");
            mnuTransInHighVib.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInHighVib.Name = "mnuTransInHighVib";
            mnuTransInHighVib.Size = new System.Drawing.Size(210, 22);
            mnuTransInHighVib.Text = "Vibration (10 Micron)";
            // 
            // mnuTransInLevel
            // 
            mnuTransInLevel.Image = (System.Drawing.Image)resources.GetObject("mnuTransInLevel.Image");
            mnuTransInLevel.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInLevel.Name = "mnuTransInLevel";
            mnuTransInLevel.Size = new System.Drawing.Size(210, 22);
            mnuTransInLevel.Text = "Level";
            // 
            // mnuTransInConductivity
            // 
            mnuTransInConductivity.Image = (System.Drawing.Image)resources.GetObject("mnuTransInConductivity.Image");
            mnuTransInConductivity.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInConductivity.Name = "mnuTransInConductivity";
            mnuTransInConductivity.Size = new System.Drawing.Size(210, 22);
            mnuTransInConductivity.Text = "Conductivity";
            // 
            // mnuTransInFlow
            // 
            mnuTransInFlow.Image = (System.Drawing.Image)resources.GetObject("mnuTransInFlow.Image");
            mnuTransInFlow.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInFlow.Name = "mnuTransInFlow";
            mnuTransInFlow.Size = new System.Drawing.Size(210, 22);
            mnuTransInFlow.Text = "Flow";
            // 
            // mnuTransInFlow_0_1lm
            // 
            mnuTransInFlow_0_1lm.Image = (System.Drawing.Image)resources.GetObject("mnuTransInFlow_0_1lm.Image");
            mnuTransInFlow_0_1lm.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInFlow_0_1lm.Name = "mnuTransInFlow_0_1lm";
            mnuTransInFlow_0_1lm.Size = new System.Drawing.Size(210, 22);
            mnuTransInFlow_0_1lm.Text = "Flow (0.1l/min)";
            // 
            // mnuTransInHighFlow
            // 
            mnuTransInHighFlow.Image = (System.Drawing.Image)resources.GetObject("mnuTransInHighFlow.Image");
            mnuTransInHighFlow.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInHighFlow.Name = "mnuTransInHighFlow";
            mnuTransInHighFlow.Size = new System.Drawing.Size(210, 22);
            mnuTransInHighFlow.Text = "Flow (l/m)";
            // 
            // mnuTransInFlow_m3h
            // 
            mnuTransInFlow_m3h.Image = (System.Drawing.Image)resources.GetObject("mnuTransInFlow_m3h.Image");
            mnuTransInFlow_m3h.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInFlow_m3h.Name = "mnuTransInFlow_m3h";
            mnuTransInFlow_m3h.Size = new System.Drawing.Size(210, 22);
            mnuTransInFlow_m3h.Text = "Flow (0.1 m³/h)";
            // 
            // mnuTransInFlow_0_0001m3h
            // 
            mnuTransInFlow_0_0001m3h.Image = (System.Drawing.Image)resources.GetObject("mnuTransInFlow_0_0001m3h.Image");
            mnuTransInFlow_0_0001m3h.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInFlow_0_0001m3h.Name = "mnuTransInFlow_0_0001m3h";
            mnuTransInFlow_0_0001m3h.Size = new System.Drawing.Size(210, 22);
            mnuTransInFlow_0_0001m3h.Text = "Flow (0.0001 m³/h)";
            // 
            // mnuTransInCurrent_A
            // 
            mnuTransInCurrent_A.Image = (System.Drawing.Image)resources.GetObject("mnuTransInCurrent_A.Image");
            mnuTransInCurrent_A.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInCurrent_A.Name = "mnuTransInCurrent_A";
            mnuTransInCurrent_A.Size = new System.Drawing.Size(210, 22);
            mnuTransInCurrent_A.Text = "Current (A)";
            // 
            // mnuTransInCurrent
            // 
            mnuTransInCurrent.Image = (System.Drawing.Image)resources.GetObject("mnuTransInCurrent.Image");
            mnuTransInCurrent.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInCurrent.Name = "mnuTransInCurrent";
            mnuTransInCurrent.Size = new System.Drawing.Size(210, 22);
            mnuTransInCurrent.Text = "Current (0.1 A)";
            // 
            // mnuTransInSpeed
            // 
            mnuTransInSpeed.Image = (System.Drawing.Image)resources.GetObject("mnuTransInSpeed.Image");
            mnuTransInSpeed.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInSpeed.Name = "mnuTransInSpeed";
            mnuTransInSpeed.Size = new System.Drawing.Size(210, 22);
            mnuTransInSpeed.Text = "Speed (rpm)";
            // 
            // mnuTransInHighSpeed
            // 
            mnuTransInHighSpeed.Image = (System.Drawing.Image)resources.GetObject("mnuTransInHighSpeed.Image");
            mnuTransInHighSpeed.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInHighSpeed.Name = "mnuTransInHighSpeed";
            mnuTransInHighSpeed.Size = new System.Drawing.Size(210, 22);
            mnuTransInHighSpeed.Text = "Speed (10 rpm)";
            // 
            // mnuTransInVelocity
            // 
            mnuTransInVelocity.Image = (System.Drawing.Image)resources.GetObject("mnuTransInVelocity.Image");
            mnuTransInVelocity.Name = "mnuTransInVelocity";
            mnuTransInVelocity.Size = new System.Drawing.Size(210, 22);
            mnuTransInVelocity.Text = "Velocity";
            // 
            // mnuTransInPercentage
            // 
            mnuTransInPercentage.Image = (System.Drawing.Image)resources.GetObject("mnuTransInPercentage.Image");
            mnuTransInPercentage.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInPercentage.Name = "mnuTransInPercentage";
            mnuTransInPercentage.Size = new System.Drawing.Size(210, 22);
            mnuTransInPercentage.Text = "Percentage (%)";
            // 
            // mnuTransInPercentage_0_01
            // 
            mnuTransInPercentage_0_01.Image = (System.Drawing.Image)resources.GetObject("mnuTransInPercentage_0_01.Image");
            mnuTransInPercentage_0_01.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInPercentage_0_01.Name = "mnuTransInPercentage_0_01";
            mnuTransInPercentage_0_01.Size = new System.Drawing.Size(210, 22);
            mnuTransInPercentage_0_01.Text = "Percentage (0.01 %)";
            // 
            // mnuTransInConcentration_ppm
            // 
            mnuTransInConcentration_ppm.Image = (System.Drawing.Image)resources.GetObject("mnuTransInConcentration_ppm.Image");
            mnuTransInConcentration_ppm.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInConcentration_ppm.Name = "mnuTransInConcentration_ppm";
            mnuTransInConcentration_ppm.Size = new System.Drawing.Size(210, 22);
            mnuTransInConcentration_ppm.Text = "Concentration (ppm)";
            // 
            // mnuTransInConcentration_001ppm
            // 
            mnuTransInConcentration_001ppm.Image = (System.Drawing.Image)resources.GetObject("mnuTransInConcentration_001ppm.Image");
            mnuTransInConcentration_001ppm.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInConcentration_001ppm.Name = "mnuTransInConcentration_001ppm";
            mnuTransInConcentration_001ppm.Size = new System.Drawing.Size(210, 22);
            mnuTransInConcentration_001ppm.Text = "Concentration (0.01 ppm)";
            // 
            // mnuTransInPercentageOSCI
            // 
            mnuTransInPercentageOSCI.Image = (System.Drawing.Image)resources.GetObject("mnuTransInPercentageOSCI.Image");
            mnuTransInPercentageOSCI.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInPercentageOSCI.Name = "mnuTransInPercentageOSCI";
            mnuTransInPercentageOSCI.Size = new System.Drawing.Size(210, 22);
            mnuTransInPercentageOSCI.Text = "Percentage OSCI";
            // 
            // mnuTransInPower
            // 
            mnuTransInPower.Image = (System.Drawing.Image)resources.GetObject("mnuTransInPower.Image");
            mnuTransInPower.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInPower.Name = "mnuTransInPower";
            mnuTransInPower.Size = new System.Drawing.Size(210, 22);
            mnuTransInPower.Text = "Power";
            // 
            // mnuTransInNoUnit
            // 
            mnuTransInNoUnit.Image = (System.Drawing.Image)resources.GetObject("mnuTransInNoUnit.Image");
            mnuTransInNoUnit.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInNoUnit.Name = "mnuTransInNoUnit";
            mnuTransInNoUnit.Size = new System.Drawing.Size(210, 22);
            mnuTransInNoUnit.Text = "No Unit";
            // 
            // tsmiTIInsFunction
            // 
            tsmiTIInsFunction.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    mnuTransInInsPressure_mBar,
                                    mnuTransInInsPressure_cBar,
                                    mnuTransInInsPressure_dBar,
                                    mnuTransInInsPressure_Pa,
                                    mnuTransInInsTemperature,
                                    mnuTransInInsVibration,
                                    mnuTransInInsHighVibration,
                                    mnuTransInInsLevel,
                                    mnuTransInInsConductivity,
                                    mnuTransInInsFlow,
                                    mnuTransInInsFlow_0_1lm,
                                    mnuTransInInsHighFlow,
                                    mnuTransInInsFlow_m3h,
                                    mnuTransInInsFlow_0_0001m3h,
                                    mnuTransInInsCurrent_A,
                                    mnuTransInInsCurrent,
                                    mnuTransInInsSpeed,
                                    mnuTransInInsHighSpeed,
                                    mnuTransInInsVelocity,
                                    mnuTransInInsPercentage,
                                    mnuTransInInsPercentage_0_01,
                                    mnuTransInInsConcentration_ppm,
                                    mnuTransInInsConcentration_001ppm,
                                    mnuTransInInsPercentageOSCI,
                                    mnuTransInInsPower,
                                    mnuTransInInsNoUnit});
            tsmiTIInsFunction.Image = (System.Drawing.Image)resources.GetObject("tsmiTIInsFunction.Image");
            tsmiTIInsFunction.ImageTransparentColor = System.Drawing.SystemColors.Control;
            tsmiTIInsFunction.Name = "tsmiTIInsFunction";
            tsmiTIInsFunction.Size = new System.Drawing.Size(233, 22);
            tsmiTIInsFunction.Tag = IOContextMenuItems.Add;
            tsmiTIInsFunction.Text = "Add existing Transmitter Input";
            tsmiTIInsFunction.Visible = false;
            // 
            // mnuTransInInsPressure_mBar
            // 
            mnuTransInInsPressure_mBar.Image = (System.Drawing.Image)resources.GetObject("mnuTransInInsPressure_mBar.Image");
            mnuTransInInsPressure_mBar.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInInsPressure_mBar.Name = "mnuTransInInsPressure_mBar";
            mnuTransInInsPressure_mBar.Size = new System.Drawing.Size(210, 22);
            mnuTransInInsPressure_mBar.Text = "Pressure (mBar)";
            // 
            // mnuTransInInsPressure_cBar
            // 
            mnuTransInInsPressure_cBar.Image = (System.Drawing.Image)resources.GetObject("mnuTransInInsPressure_cBar.Image");
            mnuTransInInsPressure_cBar.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInInsPressure_cBar.Name = "mnuTransInInsPressure_cBar";
            mnuTransInInsPressure_cBar.Size = new System.Drawing.Size(210, 22);
            mnuTransInInsPressure_cBar.Text = "Pressure (cBar)";
            // 
            // mnuTransInInsPressure_dBar
            // 
            mnuTransInInsPressure_dBar.Image = (System.Drawing.Image)resources.GetObject("mnuTransInInsPressure_dBar.Image");
            mnuTransInInsPressure_dBar.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInInsPressure_dBar.Name = "mnuTransInInsPressure_dBar";
            mnuTransInInsPressure_dBar.Size = new System.Drawing.Size(210, 22);
            mnuTransInInsPressure_dBar.Text = "Pressure (dBar)";
            // 
            // mnuTransInInsPressure_Pa
            // 
            mnuTransInInsPressure_Pa.Image = (System.Drawing.Image)resources.GetObject("mnuTransInInsPressure_Pa.Image");
            mnuTransInInsPressure_Pa.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInInsPressure_Pa.Name = "mnuTransInInsPressure_Pa";
            mnuTransInInsPressure_Pa.Size = new System.Drawing.Size(210, 22);
            mnuTransInInsPressure_Pa.Text = "Pressure (Pa)";
            // 
            // mnuTransInInsTemperature
            // 
            mnuTransInInsTemperature.Image = (System.Drawing.Image)resources.GetObject("mnuTransInInsTemperature.Image");
            mnuTransInInsTemperature.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInInsTemperature.Name = "mnuTransInInsTemperature";
            mnuTransInInsTemperature.Size = new System.Drawing.Size(210, 22);
            mnuTransInInsTemperature.Text = "Temperature";
            // 
            // mnuTransInInsVibration
            // 
            mnuTransInInsVibration.Image = (System.Drawing.Image)resources.GetObject("mnuTransInInsVibration.Image");
            mnuTransInInsVibration.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInInsVibration.Name = "mnuTransInInsVibration";
            mnuTransInInsVibration.Size = new System.Drawing.Size(210, 22);
            mnuTransInInsVibration.Text = "Vibration (0.01 Micron)";
            // 
            // mnuTransInInsHighVibration
            // 
            mnuTransInInsHighVibration.Image = (System.Drawing.Image)resources.GetObject("mnuTransInInsHighVibration.Image");
            mnuTransInInsHighVibration.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInInsHighVibration.Name = "mnuTransInInsHighVibration";
            mnuTransInInsHighVibration.Size = new System.Drawing.Size(210, 22);
            mnuTransInInsHighVibration.Text = "Vibration (10 Micron)";
            // 
            // mnuTransInInsLevel
            // 
            mnuTransInInsLevel.Image = (System.Drawing.Image)resources.GetObject("mnuTransInInsLevel.Image");
            mnuTransInInsLevel.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInInsLevel.Name = "mnuTransInInsLevel";
            mnuTransInInsLevel.Size = new System.Drawing.Size(210, 22);
            mnuTransInInsLevel.Text = "Level";
            // 
            // mnuTransInInsConductivity
            // 
            mnuTransInInsConductivity.Image = (System.Drawing.Image)resources.GetObject("mnuTransInInsConductivity.Image");
            mnuTransInInsConductivity.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInInsConductivity.Name = "mnuTransInInsConductivity";
            mnuTransInInsConductivity.Size = new System.Drawing.Size(210, 22);
            mnuTransInInsConductivity.Text = "Conductivity";
            // 
            // mnuTransInInsFlow
            // 
            mnuTransInInsFlow.Image = (System.Drawing.Image)resources.GetObject("mnuTransInInsFlow.Image");
            mnuTransInInsFlow.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInInsFlow.Name = "mnuTransInInsFlow";
            mnuTransInInsFlow.Size = new System.Drawing.Size(210, 22);
            mnuTransInInsFlow.Text = "Flow";
            // 
            // mnuTransInInsFlow_0_1lm
            // 
            mnuTransInInsFlow_0_1lm.Image = (System.Drawing.Image)resources.GetObject("mnuTransInInsFlow_0_1lm.Image");
            mnuTransInInsFlow_0_1lm.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInInsFlow_0_1lm.Name = "mnuTransInInsFlow_0_1lm";
            mnuTransInInsFlow_0_1lm.Size = new System.Drawing.Size(210, 22);
            mnuTransInInsFlow_0_1lm.Text = "Flow (0.1l/min)";
            // 
            // mnuTransInInsHighFlow
            // 
            mnuTransInInsHighFlow.Image = (System.Drawing.Image)resources.GetObject("mnuTransInInsHighFlow.Image");
            mnuTransInInsHighFlow.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInInsHighFlow.Name = "mnuTransInInsHighFlow";
            mnuTransInInsHighFlow.Size = new System.Drawing.Size(210, 22);
            mnuTransInInsHighFlow.Text = "Flow (l/m)";
            // 
            // mnuTransInInsFlow_m3h
            // 
            mnuTransInInsFlow_m3h.Image = (System.Drawing.Image)resources.GetObject("mnuTransInInsFlow_m3h.Image");
            mnuTransInInsFlow_m3h.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInInsFlow_m3h.Name = "mnuTransInInsFlow_m3h";
            mnuTransInInsFlow_m3h.Size = new System.Drawing.Size(210, 22);
            mnuTransInInsFlow_m3h.Text = "Flow (0.1 m³/h)";
            // 
            // mnuTransInInsFlow_0_0001m3h
            // 
            mnuTransInInsFlow_0_0001m3h.Image = (System.Drawing.Image)resources.GetObject("mnuTransInInsFlow_0_0001m3h.Image");
            mnuTransInInsFlow_0_0001m3h.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInInsFlow_0_0001m3h.Name = "mnuTransInInsFlow_0_0001m3h";
            mnuTransInInsFlow_0_0001m3h.Size = new System.Drawing.Size(210, 22);
            mnuTransInInsFlow_0_0001m3h.Text = "Flow (0.0001 m³/h)";
            // 
            // mnuTransInInsCurrent_A
            // 
            mnuTransInInsCurrent_A.Image = (System.Drawing.Image)resources.GetObject("mnuTransInInsCurrent_A.Image");
            mnuTransInInsCurrent_A.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInInsCurrent_A.Name = "mnuTransInInsCurrent_A";
            mnuTransInInsCurrent_A.Size = new System.Drawing.Size(210, 22);
            mnuTransInInsCurrent_A.Text = "Current (A)";
            // 
            // mnuTransInInsCurrent
            // 
            mnuTransInInsCurrent.Image = (System.Drawing.Image)resources.GetObject("mnuTransInInsCurrent.Image");
            mnuTransInInsCurrent.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInInsCurrent.Name = "mnuTransInInsCurrent";
            mnuTransInInsCurrent.Size = new System.Drawing.Size(210, 22);
            mnuTransInInsCurrent.Text = "Current (0.1 A)";
            // 
            // mnuTransInInsSpeed
            // 
            mnuTransInInsSpeed.Image = (System.Drawing.Image)resources.GetObject("mnuTransInInsSpeed.Image");
            mnuTransInInsSpeed.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInInsSpeed.Name = "mnuTransInInsSpeed";
            mnuTransInInsSpeed.Size = new System.Drawing.Size(210, 22);
            mnuTransInInsSpeed.Text = "Speed (rpm)";
            // 
            // mnuTransInInsHighSpeed
            // 
            mnuTransInInsHighSpeed.Image = (System.Drawing.Image)resources.GetObject("mnuTransInInsHighSpeed.Image");
            mnuTransInInsHighSpeed.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInInsHighSpeed.Name = "mnuTransInInsHighSpeed";
            mnuTransInInsHighSpeed.Size = new System.Drawing.Size(210, 22);
            mnuTransInInsHighSpeed.Text = "Speed (10 rpm)";
            // 
            // mnuTransInInsVelocity
            // 
            mnuTransInInsVelocity.Image = (System.Drawing.Image)resources.GetObject("mnuTransInInsVelocity.Image");
            mnuTransInInsVelocity.Name = "mnuTransInInsVelocity";
            mnuTransInInsVelocity.Size = new System.Drawing.Size(210, 22);
            mnuTransInInsVelocity.Text = "Velocity";
            // 
            // mnuTransInInsPercentage
            // 
            mnuTransInInsPercentage.Image = (System.Drawing.Image)resources.GetObject("mnuTransInInsPercentage.Image");
            mnuTransInInsPercentage.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInInsPercentage.Name = "mnuTransInInsPercentage";
            mnuTransInInsPercentage.Size = new System.Drawing.Size(210, 22);
            mnuTransInInsPercentage.Text = "Percentage (%)";
            // 
            // mnuTransInInsPercentage_0_01
            // 
            mnuTransInInsPercentage_0_01.Image = (System.Drawing.Image)resources.GetObject("mnuTransInInsPercentage_0_01.Image");
            mnuTransInInsPercentage_0_01.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInInsPercentage_0_01.Name = "mnuTransInInsPercentage_0_01";
            mnuTransInInsPercentage_0_01.Size = new System.Drawing.Size(210, 22);
            mnuTransInInsPercentage_0_01.Text = "Percentage (0.01%)";
            // 
            // mnuTransInInsConcentration_ppm
            // 
            mnuTransInInsConcentration_ppm.Image = (System.Drawing.Image)resources.GetObject("mnuTransInInsConcentration_ppm.Image");
            mnuTransInInsConcentration_ppm.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInInsConcentration_ppm.Name = "mnuTransInInsConcentration_ppm";
            mnuTransInInsConcentration_ppm.Size = new System.Drawing.Size(210, 22);
            mnuTransInInsConcentration_ppm.Text = "Concentration (ppm)";
            // 
            // mnuTransInInsConcentration_001ppm
            // 
            mnuTransInInsConcentration_001ppm.Image = (System.Drawing.Image)resources.GetObject("mnuTransInInsConcentration_001ppm.Image");
            mnuTransInInsConcentration_001ppm.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInInsConcentration_001ppm.Name = "mnuTransInInsConcentration_001ppm";
            mnuTransInInsConcentration_001ppm.Size = new System.Drawing.Size(210, 22);
            mnuTransInInsConcentration_001ppm.Text = "Concentration (0.01 ppm)";
            // 
            // mnuTransInInsPercentageOSCI
            // 
            mnuTransInInsPercentageOSCI.Image = (System.Drawing.Image)resources.GetObject("mnuTransInInsPercentageOSCI.Image");
            mnuTransInInsPercentageOSCI.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInInsPercentageOSCI.Name = "mnuTransInInsPercentageOSCI";
            mnuTransInInsPercentageOSCI.Size = new System.Drawing.Size(210, 22);
            mnuTransInInsPercentageOSCI.Text = "Percentage OSCI";
            // 
            // mnuTransInInsPower
            // 
            mnuTransInInsPower.Image = (System.Drawing.Image)resources.GetObject("mnuTransInInsPower.Image");
            mnuTransInInsPower.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInInsPower.Name = "mnuTransInInsPower";
            mnuTransInInsPower.Size = new System.Drawing.Size(210, 22);
            mnuTransInInsPower.Text = "Power";
            // 
            // mnuTransInInsNoUnit
            // 
            mnuTransInInsNoUnit.Image = (System.Drawing.Image)resources.GetObject("mnuTransInInsNoUnit.Image");
            mnuTransInInsNoUnit.ImageTransparentColor = System.Drawing.Color.White;
            mnuTransInInsNoUnit.Name = "mnuTransInInsNoUnit";
            mnuTransInInsNoUnit.Size = new System.Drawing.Size(210, 22);
            mnuTransInInsNoUnit.Text = "No Unit";
            // 
            // mnuIoRemoveAllFunctionsTI
            // 
            mnuIoRemoveAllFunctionsTI.Image = (System.Drawing.Image)resources.GetObject("mnuIoRemoveAllFunctionsTI.Image");
            mnuIoRemoveAllFunctionsTI.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            mnuIoRemoveAllFunctionsTI.Name = "mnuIoRemoveAllFunctionsTI";
            mnuIoRemoveAllFunctionsTI.Size = new System.Drawing.Size(233, 22);
            mnuIoRemoveAllFunctionsTI.Tag = IOContextMenuItems.Remove;
            mnuIoRemoveAllFunctionsTI.Text = "Remove all Transmitter Inputs";
            mnuIoRemoveAllFunctionsTI.Click += mnuIoRemoveAllBaseFunctions_Click;
            // 
            // toolStripMenuItem11
            // 
            toolStripMenuItem11.Name = "toolStripMenuItem11";
            toolStripMenuItem11.Size = new System.Drawing.Size(230, 6);
            // 
            // mnuTransmitterInLock
            // 
            mnuTransmitterInLock.Image = (System.Drawing.Image)resources.GetObject("mnuTransmitterInLock.Image");
            mnuTransmitterInLock.Name = "mnuTransmitterInLock";
            mnuTransmitterInLock.Size = new System.Drawing.Size(233, 22);
            mnuTransmitterInLock.Tag = IOContextMenuItems.Lock;
            mnuTransmitterInLock.Text = "Lock";
            mnuTransmitterInLock.Click += IoMnuBlock_Clicked;
            // 
            // mnuTemperature
            // 
            mnuTemperature.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    tsmiTemperatureAdd,
                                    tsmiTemperatureIns,
                                    mnuIoRemoveAllTemp,
                                    toolStripMenuItem16,
                                    mnuTemperatureLock});
            mnuTemperature.Name = "mnuIO";
            mnuTemperature.Size = new System.Drawing.Size(210, 98);
            // 
            // tsmiTemperatureAdd
            // 
            tsmiTemperatureAdd.Image = (System.Drawing.Image)resources.GetObject("tsmiTemperatureAdd.Image");
            tsmiTemperatureAdd.ImageTransparentColor = System.Drawing.SystemColors.Control;
            tsmiTemperatureAdd.Name = "tsmiTemperatureAdd";
            tsmiTemperatureAdd.Size = new System.Drawing.Size(209, 22);
            tsmiTemperatureAdd.Tag = IOContextMenuItems.Add;
            tsmiTemperatureAdd.Text = "Add Temperature";
            // 
            // tsmiTemperatureIns
            // 
            tsmiTemperatureIns.Image = (System.Drawing.Image)resources.GetObject("tsmiTemperatureIns.Image");
            tsmiTemperatureIns.ImageTransparentColor = System.Drawing.SystemColors.Control;
            tsmiTemperatureIns.Name = "tsmiTemperatureIns";
            tsmiTemperatureIns.Size = new System.Drawing.Size(209, 22);
            tsmiTemperatureIns.Tag = IOContextMenuItems.Add;
            tsmiTemperatureIns.Text = "Add existing Temperature";
            tsmiTemperatureIns.Visible = false;
            // 
            // mnuIoRemoveAllTemp
            // 
            mnuIoRemoveAllTemp.Image = (System.Drawing.Image)resources.GetObject("mnuIoRemoveAllTemp.Image");
            mnuIoRemoveAllTemp.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            mnuIoRemoveAllTemp.Name = "mnuIoRemoveAllTemp";
            mnuIoRemoveAllTemp.Size = new System.Drawing.Size(209, 22);
            mnuIoRemoveAllTemp.Tag = IOContextMenuItems.Remove;
            mnuIoRemoveAllTemp.Text = "Remove all Temperatures";
            mnuIoRemoveAllTemp.Click += mnuIoRemoveAllBaseFunctions_Click;
            // 
            // toolStripMenuItem16
            // 
            toolStripMenuItem16.Name = "toolStripMenuItem16";
            toolStripMenuItem16.Size = new System.Drawing.Size(206, 6);
            // 
            // mnuTemperatureLock
            // 
            mnuTemperatureLock.Image = (System.Drawing.Image)resources.GetObject("mnuTemperatureLock.Image");
            mnuTemperatureLock.Name = "mnuTemperatureLock";
            mnuTemperatureLock.Size = new System.Drawing.Size(209, 22);
            mnuTemperatureLock.Tag = IOContextMenuItems.Lock;
            mnuTemperatureLock.Text = "Lock";
            mnuTemperatureLock.Click += IoMnuBlock_Clicked;
            // 
            // mnuCANIn
            // 
            mnuCANIn.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    tsmiCANAddFunction,
                                    tsmiCANInsFunction,
                                    tsmiCANRemoveAllFunctions,
                                    tssCANMenu,
                                    tsmiCANLockFunction});
            mnuCANIn.Name = "mnuIO";
            mnuCANIn.Size = new System.Drawing.Size(200, 98);
            // 
            // tsmiCANAddFunction
            // 
            tsmiCANAddFunction.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    tsmiCANInPressure_mBar,
                                    tsmiCANInTemperature,
                                    tsmiCANInFlow,
                                    tsmiCANInFlow_0_1lm,
                                    tsmiCANInHighFlow,
                                    tsmiCANInFlow_m3h,
                                    tsmiCANInNoUnit,
                                    tsmiCANInPercentage,
                                    tsmiCANInPercentage_0_1,
                                    tsmiCANInPercentage_0_01,
                                    tsmiCANInSpeed});
            tsmiCANAddFunction.Image = (System.Drawing.Image)resources.GetObject("tsmiCANAddFunction.Image");
            tsmiCANAddFunction.ImageTransparentColor = System.Drawing.SystemColors.Control;
            tsmiCANAddFunction.Name = "tsmiCANAddFunction";
            tsmiCANAddFunction.Size = new System.Drawing.Size(199, 22);
            tsmiCANAddFunction.Tag = IOContextMenuItems.Add;
            tsmiCANAddFunction.Text = "Add CAN Input";
            // 
            // tsmiCANInPressure_mBar
            // 
            tsmiCANInPressure_mBar.Image = (System.Drawing.Image)resources.GetObject("tsmiCANInPressure_mBar.Image");
            tsmiCANInPressure_mBar.ImageTransparentColor = System.Drawing.Color.White;
            tsmiCANInPressure_mBar.Name = "tsmiCANInPressure_mBar";
            tsmiCANInPressure_mBar.Size = new System.Drawing.Size(178, 22);
            tsmiCANInPressure_mBar.Text = "Pressure (mBar)";
            // 
            // tsmiCANInTemperature
            // 
            tsmiCANInTemperature.Image = (System.Drawing.Image)resources.GetObject("tsmiCANInTemperature.Image");
            tsmiCANInTemperature.ImageTransparentColor = System.Drawing.Color.White;
            tsmiCANInTemperature.Name = "tsmiCANInTemperature";
            tsmiCANInTemperature.Size = new System.Drawing.Size(178, 22);
            tsmiCANInTemperature.Text = "Temperature";
            // 
            // tsmiCANInFlow
            // 
            tsmiCANInFlow.Image = global::Common.Properties.Resources.Flow;
            tsmiCANInFlow.Name = "tsmiCANInFlow";
            tsmiCANInFlow.Size = new System.Drawing.Size(178, 22);
            tsmiCANInFlow.Text = "Flow";
            // 
            // tsmiCANInFlow_0_1lm
            // 
            tsmiCANInFlow_0_1lm.Image = (System.Drawing.Image)resources.GetObject("tsmiCANInFlow_0_1lm.Image");
            tsmiCANInFlow_0_1lm.Name = "tsmiCANInFlow_0_1lm";
            tsmiCANInFlow_0_1lm.Size = new System.Drawing.Size(180, 22);
            tsmiCANInFlow_0_1lm.Text = "Flow (0.1l/m)";
            // 
            // tsmiCANInHighFlow
            // 
            tsmiCANInHighFlow.Image = global::Common.Properties.Resources.Flow;
            tsmiCANInHighFlow.Name = "tsmiCANInHighFlow";
            tsmiCANInHighFlow.Size = new System.Drawing.Size(178, 22);
            tsmiCANInHighFlow.Text = "High Flow (l/m)";
            // 
            // tsmiCANInFlow_m3h
            // 
            tsmiCANInFlow_m3h.Image = global::Common.Properties.Resources.Flow;
            tsmiCANInFlow_m3h.Name = "tsmiCANInFlow_m3h";
            tsmiCANInFlow_m3h.Size = new System.Drawing.Size(178, 22);
            tsmiCANInFlow_m3h.Text = "Flow (m³/h)";
            // 
            // tsmiCANInNoUnit
            // 
            tsmiCANInNoUnit.Image = global::Common.Properties.Resources.NoUnit;
            tsmiCANInNoUnit.Name = "tsmiCANInNoUnit";
            tsmiCANInNoUnit.Size = new System.Drawing.Size(178, 22);
            tsmiCANInNoUnit.Text = "No Unit";
            // 
            // tsmiCANInPercentage
            // 
            tsmiCANInPercentage.Image = global::Common.Properties.Resources.Percentage;
            tsmiCANInPercentage.Name = "tsmiCANInPercentage";
            tsmiCANInPercentage.Size = new System.Drawing.Size(178, 22);
            tsmiCANInPercentage.Text = "Percentage";
            // 
            // tsmiCANInPercentage_0_1
            // 
            tsmiCANInPercentage_0_1.Image = (System.Drawing.Image)resources.GetObject("tsmiCANInPercentage_0_1.Image");
            tsmiCANInPercentage_0_1.Name = "tsmiCANInPercentage_0_1";
            tsmiCANInPercentage_0_1.Size = new System.Drawing.Size(178, 22);
            tsmiCANInPercentage_0_1.Text = "Percentage (0.1 %)";
            // 
            // tsmiCANInPercentage_0_01
            // 
            tsmiCANInPercentage_0_01.Image = global::Common.Properties.Resources.Percentage;
            tsmiCANInPercentage_0_01.Name = "tsmiCANInPercentage_0_01";
            tsmiCANInPercentage_0_01.Size = new System.Drawing.Size(178, 22);
            tsmiCANInPercentage_0_01.Text = "Percentage (0.01 %)";
            // 
            // tsmiCANInSpeed
            // 
            tsmiCANInSpeed.Image = global::Common.Properties.Resources.Speed;
            tsmiCANInSpeed.Name = "tsmiCANInSpeed";
            tsmiCANInSpeed.Size = new System.Drawing.Size(178, 22);
            tsmiCANInSpeed.Text = "Speed";
            // 
            // tsmiCANInsFunction
            // 
            tsmiCANInsFunction.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    tsmiCANInInsPressure_mBar,
                                    tsmiCANInInsTemperature,
                                    tsmiCANInInsPercentage_0_1});
            tsmiCANInsFunction.Image = (System.Drawing.Image)resources.GetObject("tsmiCANInsFunction.Image");
            tsmiCANInsFunction.ImageTransparentColor = System.Drawing.SystemColors.Control;
            tsmiCANInsFunction.Name = "tsmiCANInsFunction";
            tsmiCANInsFunction.Size = new System.Drawing.Size(199, 22);
            tsmiCANInsFunction.Tag = IOContextMenuItems.Add;
            tsmiCANInsFunction.Text = "Add existing CAN Input";
            tsmiCANInsFunction.Visible = false;
            // 
            // tsmiCANInInsPressure_mBar
            // 
            tsmiCANInInsPressure_mBar.Image = (System.Drawing.Image)resources.GetObject("tsmiCANInInsPressure_mBar.Image");
            tsmiCANInInsPressure_mBar.ImageTransparentColor = System.Drawing.Color.White;
            tsmiCANInInsPressure_mBar.Name = "tsmiCANInInsPressure_mBar";
            tsmiCANInInsPressure_mBar.Size = new System.Drawing.Size(172, 22);
            tsmiCANInInsPressure_mBar.Text = "Pressure (mBar)";
            // 
            // tsmiCANInInsTemperature
            // 
            tsmiCANInInsTemperature.Image = (System.Drawing.Image)resources.GetObject("tsmiCANInInsTemperature.Image");
            tsmiCANInInsTemperature.ImageTransparentColor = System.Drawing.Color.White;
            tsmiCANInInsTemperature.Name = "tsmiCANInInsTemperature";
            tsmiCANInInsTemperature.Size = new System.Drawing.Size(172, 22);
            tsmiCANInInsTemperature.Text = "Temperature";
            // 
            // tsmiCANInInsPercentage_0_1
            // 
            tsmiCANInInsPercentage_0_1.Image = (System.Drawing.Image)resources.GetObject("tsmiCANInInsPercentage_0_1.Image");
            tsmiCANInInsPercentage_0_1.Name = "tsmiCANInInsPercentage_0_1";
            tsmiCANInInsPercentage_0_1.Size = new System.Drawing.Size(172, 22);
            tsmiCANInInsPercentage_0_1.Text = "Percentage (0.1 %)";
            // 
            // tsmiCANRemoveAllFunctions
            // 
            tsmiCANRemoveAllFunctions.Image = (System.Drawing.Image)resources.GetObject("tsmiCANRemoveAllFunctions.Image");
            tsmiCANRemoveAllFunctions.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            tsmiCANRemoveAllFunctions.Name = "tsmiCANRemoveAllFunctions";
            tsmiCANRemoveAllFunctions.Size = new System.Drawing.Size(199, 22);
            tsmiCANRemoveAllFunctions.Tag = IOContextMenuItems.Remove;
            tsmiCANRemoveAllFunctions.Text = "Remove all CAN Inputs";
            tsmiCANRemoveAllFunctions.Click += mnuIoRemoveAllBaseFunctions_Click;
            // 
            // tssCANMenu
            // 
            tssCANMenu.Name = "tssCANMenu";
            tssCANMenu.Size = new System.Drawing.Size(196, 6);
            // 
            // tsmiCANLockFunction
            // 
            tsmiCANLockFunction.Image = (System.Drawing.Image)resources.GetObject("tsmiCANLockFunction.Image");
            tsmiCANLockFunction.Name = "tsmiCANLockFunction";
            tsmiCANLockFunction.Size = new System.Drawing.Size(199, 22);
            tsmiCANLockFunction.Tag = IOContextMenuItems.Lock;
            tsmiCANLockFunction.Text = "Lock";
            tsmiCANLockFunction.Click += IoMnuBlock_Clicked;
            // 
            // mnuDataset
            // 
            mnuDataset.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                    tsmiDatasetCopy,
                                    tsmiRenameDataset,
                                    toolStripMenuItem2,
                                    tsmiRemoveDataset});
            mnuDataset.Name = "mnuIO";
            mnuDataset.Size = new System.Drawing.Size(118, 76);
            // 
            // tsmiDatasetCopy
            // 
            tsmiDatasetCopy.Image = (System.Drawing.Image)resources.GetObject("tsmiDatasetCopy.Image");
            tsmiDatasetCopy.Name = "tsmiDatasetCopy";
            tsmiDatasetCopy.Size = new System.Drawing.Size(117, 22);
            tsmiDatasetCopy.Text = "Copy";
            tsmiDatasetCopy.Visible = false;
            tsmiDatasetCopy.Click += tsmiDatasetCopy_Click;
            // 
            // tsmiRenameDataset
            // 
            tsmiRenameDataset.Image = (System.Drawing.Image)resources.GetObject("tsmiRenameDataset.Image");
            tsmiRenameDataset.Name = "tsmiRenameDataset";
            tsmiRenameDataset.Size = new System.Drawing.Size(117, 22);
            tsmiRenameDataset.Text = "Rename";
            tsmiRenameDataset.Click += mnuRenameThisDataset_Click;
            // 
            // toolStripMenuItem2
            // 
            toolStripMenuItem2.Name = "toolStripMenuItem2";
            toolStripMenuItem2.Size = new System.Drawing.Size(114, 6);
            // 
            // tsmiRemoveDataset
            // 
            tsmiRemoveDataset.Image = (System.Drawing.Image)resources.GetObject("tsmiRemoveDataset.Image");
            tsmiRemoveDataset.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            tsmiRemoveDataset.Name = "tsmiRemoveDataset";
            tsmiRemoveDataset.Size = new System.Drawing.Size(117, 22);
            tsmiRemoveDataset.Text = "Remove";
            tsmiRemoveDataset.Click += mnuRemoveThisDataset_Click;
            // 
            // mnuCalcInCalcFlow_0_1lm
            // 
            mnuCalcInCalcFlow_0_1lm.Image = (System.Drawing.Image)resources.GetObject("mnuCalcInCalcFlow_0_1lm.Image");
            mnuCalcInCalcFlow_0_1lm.ImageTransparentColor = System.Drawing.Color.White;
            mnuCalcInCalcFlow_0_1lm.Name = "mnuCalcInCalcFlow_0_1lm";
            mnuCalcInCalcFlow_0_1lm.Size = new System.Drawing.Size(210, 22);
            mnuCalcInCalcFlow_0_1lm.Text = "Flow (0.1l/m)";
            // 
            // UcModuleBase
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(tabOverviewIO);
            Name = "UcModuleBase";
            Size = new System.Drawing.Size(331, 510);
            tabOverviewIO.ResumeLayout(false);
            tabKavlico.ResumeLayout(false);
            tabPT1000.ResumeLayout(false);
            tabCANInputs.ResumeLayout(false);
            tabDI.ResumeLayout(false);
            tabDO.ResumeLayout(false);
            tabCalcIn.ResumeLayout(false);
            tabTransmitterIn.ResumeLayout(false);
            tabTransmitterOutput.ResumeLayout(false);
            tabSPM.ResumeLayout(false);
            tabFITChannel.ResumeLayout(false);
            tabStepperMotor.ResumeLayout(false);
            tabCANSettings.ResumeLayout(false);
            tabIO2PlusSettings.ResumeLayout(false);
            mnuBaseFunction.ResumeLayout(false);
            mnuCalcIn.ResumeLayout(false);
            mnuPressPlus.ResumeLayout(false);
            mnuTransmitterIn.ResumeLayout(false);
            mnuTemperature.ResumeLayout(false);
            mnuCANIn.ResumeLayout(false);
            mnuDataset.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
