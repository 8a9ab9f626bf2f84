using telvedor;
using Main.Commissioning;
using Main.UserControls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Main
{
    public partial class FrmApp : Form, Main.Forms.IMainForm
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmApp));
            this.tabEsCompCommissioning = new System.Windows.Forms.TabPage();
            this.splitEsComm = new System.Windows.Forms.SplitContainer();
            this.ehESCommissioning = new System.Windows.Forms.Integration.ElementHost();
            this.ucEsCompCommErrors = new Main.Commissioning.UcErrorPanel();
            this.tsEsCompComm = new System.Windows.Forms.ToolStrip();
            this.tbtEsCommOpenController = new System.Windows.Forms.ToolStripButton();
            this.tbtEsCommConnect = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tbtEsCommSaveController = new System.Windows.Forms.ToolStripButton();
            this.tbtEsCommDownload = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tbtEsCommFactorySetts = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.tcbEsCommSize = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripLabel();
            this.tbtEsCommPrint = new System.Windows.Forms.ToolStripButton();
            this.tabGwCommissioning = new System.Windows.Forms.TabPage();
            this.splitGwComm = new System.Windows.Forms.SplitContainer();
            this.ehGwCommissioning = new System.Windows.Forms.Integration.ElementHost();
            this.ucGwCommErrors = new Main.Commissioning.UcErrorPanel();
            this.tsGwComm = new System.Windows.Forms.ToolStrip();
            this.tbtGwOpenController = new System.Windows.Forms.ToolStripButton();
            this.tbtGwConnect = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tbtGwSaveController = new System.Windows.Forms.ToolStripButton();
            this.tbtGwDownload = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lbSelectedController = new System.Windows.Forms.ToolStripStatusLabel();
            this.tspbProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.lblStatusDbLoaded = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsRelaisTest = new System.Windows.Forms.ToolStripStatusLabel();
            this.tssSensorTest = new System.Windows.Forms.ToolStripStatusLabel();
            this.tssAlwaysDownloadOS = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblNetworkCardWrongIp = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblBootToRunActive = new System.Windows.Forms.ToolStripStatusLabel();
            this.tabControlMain = new System.Windows.Forms.TabControl();
            this.tabPageDownload = new System.Windows.Forms.TabPage();
            this.tabDownload = new System.Windows.Forms.TabControl();
            this.tabAutomatic = new System.Windows.Forms.TabPage();
            this.btnPrepareAutomaticDownload = new System.Windows.Forms.Button();
            this.pnDDTest = new System.Windows.Forms.Panel();
            this.lblMachineStatus = new System.Windows.Forms.Label();
            this.btStartDDTest = new System.Windows.Forms.Button();
            this.btAdvanceDDTest = new System.Windows.Forms.Button();
            this.btStopDDTest = new System.Windows.Forms.Button();
            this.lblDDTest = new System.Windows.Forms.Label();
            this.btDesiccantDryerTest = new System.Windows.Forms.Button();
            this.btPostLocalReports = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.btBootToRun = new System.Windows.Forms.Button();
            this.btSetTestSettings = new System.Windows.Forms.Button();
            this.txtSerialNumberAutomaticDownload = new DevExpress.XtraEditors.TextEdit();
            this.btChangeProgramSettings = new System.Windows.Forms.Button();
            this.btnManualDownload = new System.Windows.Forms.Button();
            this.lblSerial = new System.Windows.Forms.Label();
            this.btnAutomaticDownload = new System.Windows.Forms.Button();

            // tpConfiguration
            this.tpConfiguration = new System.Windows.Forms.TabPage();
            this.btnConfigMakeMapping = new System.Windows.Forms.Button();
            this.flpButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.btnDownloadToController = new System.Windows.Forms.Button();
            this.btnDownloadToFile = new System.Windows.Forms.Button();
            this.btnPrepareManualDownload = new System.Windows.Forms.Button();
            this.groupParameters = new System.Windows.Forms.GroupBox();
            this.flpParameters = new System.Windows.Forms.FlowLayoutPanel();
            this.flpFeatures = new System.Windows.Forms.FlowLayoutPanel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupInfoText = new System.Windows.Forms.GroupBox();
            this.btHelpTextMaker = new System.Windows.Forms.Button();
            this.cbInfoText = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tbUnits = new DevExpress.XtraEditors.TextEdit();
            this.btUnits = new System.Windows.Forms.Button();
            this.cbLanguage1 = new System.Windows.Forms.ComboBox();
            this.cbLanguage3 = new System.Windows.Forms.ComboBox();
            this.cbLanguage2 = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnManuallySetSerial = new System.Windows.Forms.Button();
            this.btnAutosetConfiguration = new System.Windows.Forms.Button();
            this.lblOperatingSystem = new System.Windows.Forms.Label();
            this.pbBrand = new System.Windows.Forms.PictureBox();
            this.tbProgram = new System.Windows.Forms.TextBox();
            this.tbController = new System.Windows.Forms.TextBox();
            this.btnGetFromServConnect = new System.Windows.Forms.Button();
            this.btGUID = new System.Windows.Forms.Button();
            this.tbGUID = new DevExpress.XtraEditors.TextEdit();
            this.cbModel = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbGeneration = new System.Windows.Forms.ComboBox();
            this.txtSerialNumberManualDownload = new DevExpress.XtraEditors.TextEdit();
            this.label13 = new System.Windows.Forms.Label();
            this.label43 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.tbFamily = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();

            // tabPageFile
            this.tabPageFile = new System.Windows.Forms.TabPage();
            this.label27 = new System.Windows.Forms.Label();
            this.tbCs5Filter = new System.Windows.Forms.TextBox();
            this.tbCS5FileComment = new System.Windows.Forms.TextBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.pbCs5Brand = new System.Windows.Forms.PictureBox();
            this.rtbPassport = new System.Windows.Forms.RichTextBox();
            this.lvCs5Files = new System.Windows.Forms.ListView();
            this.colCs5Name = new System.Windows.Forms.ColumnHeader();
            this.colCs5Date = new System.Windows.Forms.ColumnHeader();
            this.btDownloadEmpty = new System.Windows.Forms.Button();
            this.label12 = new System.Windows.Forms.Label();
            this.tbCs5Folder = new System.Windows.Forms.TextBox();
            this.btnFileMakeMapping = new System.Windows.Forms.Button();
            this.btDownloadCs5 = new System.Windows.Forms.Button();
            this.treeList2 = new DevExpress.XtraTreeList.TreeList();

            // tabUpgrade
            this.tabUpgrade = new System.Windows.Forms.TabPage();
            this.label54 = new System.Windows.Forms.Label();
            this.label55 = new System.Windows.Forms.Label();
            this.label68 = new System.Windows.Forms.Label();
            this.label69 = new System.Windows.Forms.Label();
            this.label70 = new System.Windows.Forms.Label();
            this.label71 = new System.Windows.Forms.Label();
            this.label72 = new System.Windows.Forms.Label();
            this.label73 = new System.Windows.Forms.Label();
            this.label74 = new System.Windows.Forms.Label();
            this.label75 = new System.Windows.Forms.Label();
            this.label76 = new System.Windows.Forms.Label();
            this.label77 = new System.Windows.Forms.Label();
            this.btnUpgrade_ShowFilePaspport = new System.Windows.Forms.Button();
            this.btnUpgrade_ShowControllerPaspport = new System.Windows.Forms.Button();
            this.btnUpgradeFile = new System.Windows.Forms.Button();
            this.btnUpgradeController = new System.Windows.Forms.Button();

            // tabLicence
            this.tabLicence = new System.Windows.Forms.TabPage();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.btRemoveLicence = new System.Windows.Forms.Button();
            this.btDownloadLicenceToSD = new System.Windows.Forms.Button();
            this.btDownloadLicence = new System.Windows.Forms.Button();

            // tabDownloadValues
            this.tabDownloadValues = new System.Windows.Forms.TabPage();
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this.btnDownloadLss = new System.Windows.Forms.Button();
            this.btnDownloadSpm = new System.Windows.Forms.Button();
            this.btDownloadCountersResetModHours = new System.Windows.Forms.Button();
            this.btnDownloadCounters = new System.Windows.Forms.Button();

            // tabUpload
            this.tabUpload = new System.Windows.Forms.TabPage();
            this.groupBox13 = new System.Windows.Forms.GroupBox();
            this.btnUploadLss = new System.Windows.Forms.Button();
            this.btnUploadSpm = new System.Windows.Forms.Button();
            this.btnControllerReport = new System.Windows.Forms.Button();
            this.btnUploadCounters = new System.Windows.Forms.Button();
            this.btnUploadMakeMapping = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.btSaveEmptyController = new System.Windows.Forms.Button();

            // tabOptions
            this.tabOptions = new System.Windows.Forms.TabPage();
            this.groupUnitSett = new System.Windows.Forms.GroupBox();
            this.ucUnitSettings1 = new telvedor.UcUnitSettings();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.cbRetainLss = new System.Windows.Forms.CheckBox();
            this.cbUpdateCOP = new System.Windows.Forms.CheckBox();
            this.pnlPnvDownload = new System.Windows.Forms.Panel();
            this.label50 = new System.Windows.Forms.Label();
            this.label46 = new System.Windows.Forms.Label();
            this.txtPnvSerialNumberRegex = new System.Windows.Forms.TextBox();
            this.txtPnvMaterialDescriptionRegex = new System.Windows.Forms.TextBox();
            this.cbDoPnvDownload = new System.Windows.Forms.CheckBox();
            this.label37 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.txtPnvOutputFolder = new System.Windows.Forms.TextBox();
            this.btnPnvOutputFolder = new System.Windows.Forms.Button();
            this.txtPnvInputFolder = new System.Windows.Forms.TextBox();
            this.btnPnvInputFolder = new System.Windows.Forms.Button();
            this.cbCheckSerialAndModel = new System.Windows.Forms.CheckBox();
            this.cbUseTestUnits = new System.Windows.Forms.CheckBox();
            this.cbNoAnalogSensBeforeTest = new System.Windows.Forms.CheckBox();
            this.cbAllowManualDownload = new System.Windows.Forms.CheckBox();
            this.cbUserCanRestartRelaisTest = new System.Windows.Forms.CheckBox();
            this.cbDisableDownloadplus = new System.Windows.Forms.CheckBox();
            this.pnlSpecialsFolder = new System.Windows.Forms.Panel();
            this.tbSpecialsFolder = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.btSelectSpecialFolder = new System.Windows.Forms.Button();
            this.cbExpansionTest = new System.Windows.Forms.CheckBox();
            this.cbRelaisTest = new System.Windows.Forms.CheckBox();
            this.cbSensorTest = new System.Windows.Forms.CheckBox();
            this.cbSensorOneByOneTest = new System.Windows.Forms.CheckBox();
            this.cbDownload = new System.Windows.Forms.CheckBox();
            this.cbDownloadOS_P_App_Http = new System.Windows.Forms.CheckBox();
            this.label18 = new System.Windows.Forms.Label();
            this.tbGuaranteedLanguages = new System.Windows.Forms.TextBox();
            this.btLanguages = new System.Windows.Forms.Button();
            this.pnlFileServerFolder = new System.Windows.Forms.Panel();
            this.btnServiceConnectLink = new System.Windows.Forms.Button();
            this.tbServiceConnectLink = new System.Windows.Forms.TextBox();
            this.lblFileServerFolder = new System.Windows.Forms.Label();
            this.label44 = new System.Windows.Forms.Label();
            this.cboRetrieveProductDef = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.btnFileServerFolder = new System.Windows.Forms.Button();
            this.tbFileServerFolder = new System.Windows.Forms.TextBox();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.label52 = new System.Windows.Forms.Label();
            this.tbMinSNlength = new System.Windows.Forms.NumericUpDown();
            this.label42 = new System.Windows.Forms.Label();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnDbInfo = new System.Windows.Forms.Button();
            this.pBarDbs = new System.Windows.Forms.ProgressBar();
            this.tbMaxSNlength = new System.Windows.Forms.NumericUpDown();
            this.label16 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.btCloseDb = new System.Windows.Forms.Button();
            this.btAddDb = new System.Windows.Forms.Button();
            this.lbDatabases = new telvedor.Toolbox.ListBoxLabel();
            this.groupTestSettings = new System.Windows.Forms.GroupBox();
            this.label45 = new System.Windows.Forms.Label();
            this.cbUpdateTestSettings = new System.Windows.Forms.CheckBox();
            this.label15 = new System.Windows.Forms.Label();
            this.cboTestMode = new System.Windows.Forms.ComboBox();
            this.label21 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.nmrTestTime = new System.Windows.Forms.NumericUpDown();
            this.btSpecTestUnits = new System.Windows.Forms.Button();
            this.cboTestLanguage = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbTestUnits = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.tbVSDtimeout = new System.Windows.Forms.NumericUpDown();
            this.label58 = new System.Windows.Forms.Label();
            this.label57 = new System.Windows.Forms.Label();
            this.cbVerifyFTP = new System.Windows.Forms.CheckBox();
            this.label28 = new System.Windows.Forms.Label();
            this.tbResetTimeout = new System.Windows.Forms.NumericUpDown();
            this.label29 = new System.Windows.Forms.Label();
            this.cbAllowPing = new System.Windows.Forms.CheckBox();
            this.label25 = new System.Windows.Forms.Label();
            this.tbTCPtimeout = new System.Windows.Forms.NumericUpDown();
            this.label22 = new System.Windows.Forms.Label();
            this.txtDefaultControllerIP = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();

            // tabTools
            this.tabTools = new System.Windows.Forms.TabPage();
            this.tabControlTools = new System.Windows.Forms.TabControl();
            this.tabRepair = new System.Windows.Forms.TabPage();
            this.tabsRepair = new System.Windows.Forms.TabControl();
            this.tabAutoBootToRun = new System.Windows.Forms.TabPage();
            this.rtbAutoBootToRun = new System.Windows.Forms.RichTextBox();
            this.label53 = new System.Windows.Forms.Label();
            this.btnAutoStartBootToRun = new System.Windows.Forms.Button();
            this.tabBootToRun = new System.Windows.Forms.TabPage();
            this.panelBootToRun = new System.Windows.Forms.Panel();
            this.rtbManualBootToRun = new System.Windows.Forms.RichTextBox();
            this.groupBox19 = new System.Windows.Forms.GroupBox();
            this.pictureBox8 = new System.Windows.Forms.PictureBox();
            this.richTextBox3 = new System.Windows.Forms.RichTextBox();
            this.groupBox16 = new System.Windows.Forms.GroupBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.richTextBox2 = new System.Windows.Forms.RichTextBox();
            this.groupBox15 = new System.Windows.Forms.GroupBox();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.btStartBootToRun = new System.Windows.Forms.Button();
            this.btStopBootToRun = new System.Windows.Forms.Button();
            this.label40 = new System.Windows.Forms.Label();
            this.tabResetIP = new System.Windows.Forms.TabPage();
            this.panelResetIP = new System.Windows.Forms.Panel();
            this.groupBox20 = new System.Windows.Forms.GroupBox();
            this.pictureBox9 = new System.Windows.Forms.PictureBox();
            this.label49 = new System.Windows.Forms.Label();
            this.label48 = new System.Windows.Forms.Label();
            this.groupBox17 = new System.Windows.Forms.GroupBox();
            this.label39 = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.label38 = new System.Windows.Forms.Label();
            this.btResetIPClearOD = new System.Windows.Forms.Button();
            this.label36 = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.groupBox18 = new System.Windows.Forms.GroupBox();
            this.label47 = new System.Windows.Forms.Label();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.label41 = new System.Windows.Forms.Label();
            this.tabUpdateCOP = new System.Windows.Forms.TabPage();
            this.groupBox14 = new System.Windows.Forms.GroupBox();
            this.lblCOPVersionTouch4GOriginal = new System.Windows.Forms.Label();
            this.lblCOPVersionTouch4GUpdated = new System.Windows.Forms.Label();
            this.lblCOPVersionTouch3GUpdated = new System.Windows.Forms.Label();
            this.lblCOPVersionTouch3GOriginal = new System.Windows.Forms.Label();
            this.lblCOPVersionSwipe = new System.Windows.Forms.Label();
            this.rtbUpdateCOP = new System.Windows.Forms.RichTextBox();
            this.label51 = new System.Windows.Forms.Label();
            this.btnStartUpdateCOP = new System.Windows.Forms.Button();
            this.tabHardwareTest = new System.Windows.Forms.TabPage();
            this.lblWarning = new System.Windows.Forms.Label();
            this.hllblWarningText = new DevExpress.XtraEditors.HyperlinkLabelControl();
            this.gbFeedbackMainController = new System.Windows.Forms.GroupBox();
            this.btnSaveTestReportMain = new DevExpress.XtraEditors.SimpleButton();
            this.gbFeedbackExpanions = new System.Windows.Forms.GroupBox();
            this.btnSaveTestReportExpanions = new DevExpress.XtraEditors.SimpleButton();
            this.gbTestExpanions = new System.Windows.Forms.GroupBox();
            this.btnStopRunInTestExpanions = new DevExpress.XtraEditors.SimpleButton();
            this.btnStartRunInTestIO2 = new DevExpress.XtraEditors.SimpleButton();
            this.gbTestMain = new System.Windows.Forms.GroupBox();
            this.btnAssemblySkipTest = new DevExpress.XtraEditors.SimpleButton();
            this.btnStartRunInTestMain = new DevExpress.XtraEditors.SimpleButton();
            this.btnStartAssemblyTest = new DevExpress.XtraEditors.SimpleButton();
            this.btnStopRunInTestMain = new DevExpress.XtraEditors.SimpleButton();
            this.gbDownloadTestProgram = new System.Windows.Forms.GroupBox();
            this.peTestController = new DevExpress.XtraEditors.PictureEdit();
            this.lblTestController = new System.Windows.Forms.Label();
            this.btnDownloadTestProgram = new DevExpress.XtraEditors.SimpleButton();
            this.btnDownloadTestProgramExpansions = new DevExpress.XtraEditors.SimpleButton();
            this.tabSecurity = new System.Windows.Forms.TabPage();
            this.lblSecurityMessage = new System.Windows.Forms.Label();
            this.grpSecurityStatus = new System.Windows.Forms.GroupBox();
            this.btnEnableCyberSecurity = new System.Windows.Forms.Button();
            this.btnDisableCyberSecurity = new System.Windows.Forms.Button();
            this.lblSecurityStatus = new System.Windows.Forms.Label();
            this.grpCustomerPasswords = new System.Windows.Forms.GroupBox();
            this.btnExportPasswords = new System.Windows.Forms.Button();
            this.tabRemoteControl = new System.Windows.Forms.TabPage();
            this.groupRemoteControl = new System.Windows.Forms.GroupBox();
            this.pnlRemotePresSens = new System.Windows.Forms.Panel();
            this.btRemContPresSens = new System.Windows.Forms.Button();
            this.tbRemContPresSens = new DevExpress.XtraEditors.TextEdit();
            this.label34 = new System.Windows.Forms.Label();
            this.btRemContSendToController = new System.Windows.Forms.Button();
            this.pnlRemoteLoadUnload = new System.Windows.Forms.Panel();
            this.btRemContLoadUnload = new System.Windows.Forms.Button();
            this.tbRemContLoadUnload = new DevExpress.XtraEditors.TextEdit();
            this.label33 = new System.Windows.Forms.Label();
            this.pnlRemoteStartStop = new System.Windows.Forms.Panel();
            this.btRemContStartStop = new System.Windows.Forms.Button();
            this.label32 = new System.Windows.Forms.Label();
            this.tbRemContStartStop = new DevExpress.XtraEditors.TextEdit();
            this.tabWeekTimers = new System.Windows.Forms.TabPage();
            this.ucWeekTimers = new Main.UserControls.ucWeekTimers();
            this.tsWeekTimers = new System.Windows.Forms.ToolStrip();
            this.tbtWeekTimersOpenController = new System.Windows.Forms.ToolStripButton();
            this.tbtWeekTimersConnect = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.tbtWeekTimersSaveController = new System.Windows.Forms.ToolStripButton();
            this.tbtWeekTimersDownload = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.tabCiCommissioning = new System.Windows.Forms.TabPage();
            this.splitCiComm = new System.Windows.Forms.SplitContainer();
            this.ehCiCommissioning = new System.Windows.Forms.Integration.ElementHost();
            this.tsCiComm = new System.Windows.Forms.ToolStrip();
            this.tbtCiOpenController = new System.Windows.Forms.ToolStripButton();
            this.tbtCiConnect = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.tbtCiSaveController = new System.Windows.Forms.ToolStripButton();
            this.tbtCiDownload = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.ucCiCommErrors = new Main.Commissioning.UcErrorPanel();
            this.tabControllerInfo = new System.Windows.Forms.TabPage();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.btnEraseRtxViewLog = new System.Windows.Forms.Button();
            this.btnChangeMachineGUID = new System.Windows.Forms.Button();
            this.btnEraseSoftwareLog = new System.Windows.Forms.Button();
            this.btnControllerOperative = new System.Windows.Forms.Button();
            this.btnChangeMk5Clock = new System.Windows.Forms.Button();
            this.btChangeMachineSN = new System.Windows.Forms.Button();
            this.btChangeInfoText = new System.Windows.Forms.Button();
            this.tabInfo = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupProgramLicence = new System.Windows.Forms.GroupBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.btProgramLicence = new System.Windows.Forms.Button();
            this.lblProgramLicence = new System.Windows.Forms.Label();
            this.lblDc5Tc5 = new System.Windows.Forms.Label();
            this.btHelp = new System.Windows.Forms.Button();
            this.lblProductName = new System.Windows.Forms.Label();
            this.lblProductVersion = new System.Windows.Forms.Label();
            this.tabLocReports = new System.Windows.Forms.TabPage();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.splitLocReport = new System.Windows.Forms.SplitContainer();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.label14 = new System.Windows.Forms.Label();
            this.tbLocReportFileProd = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.tbLocReportFileProdDwnl = new System.Windows.Forms.TextBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.btLocReportPostAndDelete = new System.Windows.Forms.Button();
            this.btLocReportPost = new System.Windows.Forms.Button();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.label31 = new System.Windows.Forms.Label();
            this.tbLocReportPostProd = new System.Windows.Forms.TextBox();
            this.rbLocReportPostProdProd = new System.Windows.Forms.RadioButton();
            this.rbLocReportPostProdServ = new System.Windows.Forms.RadioButton();
            this.rbLocReportPostProdFile = new System.Windows.Forms.RadioButton();
            this.label30 = new System.Windows.Forms.Label();
            this.tbLocReportPostProdDwnl = new System.Windows.Forms.TextBox();
            this.rbLocReportPostProdDwnlServ = new System.Windows.Forms.RadioButton();
            this.rbLocReportPostProdDwnlFile = new System.Windows.Forms.RadioButton();
            this.lbLocalReports = new System.Windows.Forms.ListBox();

            // tabEsDryerCommissioning
            this.tabEsDryerCommissioning = new System.Windows.Forms.TabPage();
            this.splitEsDryerComm = new System.Windows.Forms.SplitContainer();
            this.ehESDryerCommissioning = new System.Windows.Forms.Integration.ElementHost();
            this.ucEsDryerCommErrors = new Main.Commissioning.UcErrorPanel();
            this.tsEsDryerComm = new System.Windows.Forms.ToolStrip();
            this.tbtEsDryerCommOpenController = new System.Windows.Forms.ToolStripButton();
            this.tbtEsDryerCommConnect = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tbtEsDryerCommSaveController = new System.Windows.Forms.ToolStripButton();
            this.tbtEsDryerCommDownload = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.tbtEsDryerCommFactorySetts = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel4 = new System.Windows.Forms.ToolStripLabel();
            this.tcbEsDryerCommSize = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel5 = new System.Windows.Forms.ToolStripLabel();
            this.tbtEsDryerCommPrint = new System.Windows.Forms.ToolStripButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tmrCheckConnection = new System.Windows.Forms.Timer(this.components);
            this.tmrLabelDDTest = new System.Windows.Forms.Timer(this.components);
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripComboBox1 = new System.Windows.Forms.ToolStripComboBox();
            this.tmrGetStatusText = new System.Windows.Forms.Timer(this.components);
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton5 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton6 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton7 = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButton8 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton9 = new System.Windows.Forms.ToolStripButton();
            this.fileExplorerAssistant1 = new DevExpress.XtraDialogs.FileExplorerAssistant(this.components);
            this.treeListExtension3 = new DevExpress.XtraDialogs.FileExplorerExtensions.TreeListExtension();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tabEsCompCommissioning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitEsComm)).BeginInit();
            this.splitEsComm.Panel1.SuspendLayout();
            this.splitEsComm.Panel2.SuspendLayout();
            this.splitEsComm.SuspendLayout();
            this.tsEsCompComm.SuspendLayout();
            this.tabGwCommissioning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitGwComm)).BeginInit();
            this.splitGwComm.Panel1.SuspendLayout();
            this.splitGwComm.Panel2.SuspendLayout();
            this.splitGwComm.SuspendLayout();
            this.tsGwComm.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.tabControlMain.SuspendLayout();
            this.tabPageDownload.SuspendLayout();
            this.tabDownload.SuspendLayout();
            this.tabAutomatic.SuspendLayout();
            this.pnDDTest.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtSerialNumberAutomaticDownload.Properties)).BeginInit();
            this.tpConfiguration.SuspendLayout();
            this.flpButtons.SuspendLayout();
            this.groupParameters.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupInfoText.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbUnits.Properties)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbBrand)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbGUID.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSerialNumberManualDownload.Properties)).BeginInit();
            this.tabPageFile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbCs5Brand)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList2)).BeginInit();
            this.tabUpgrade.SuspendLayout();
            this.tabLicence.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.tabDownloadValues.SuspendLayout();
            this.groupBox12.SuspendLayout();
            this.tabUpload.SuspendLayout();
            this.groupBox13.SuspendLayout();
            this.tabOptions.SuspendLayout();
            this.groupUnitSett.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.pnlPnvDownload.SuspendLayout();
            this.pnlSpecialsFolder.SuspendLayout();
            this.pnlFileServerFolder.SuspendLayout();
            this.groupBox8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbMinSNlength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbMaxSNlength)).BeginInit();
            this.groupTestSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nmrTestTime)).BeginInit();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbVSDtimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbResetTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbTCPtimeout)).BeginInit();
            this.tabTools.SuspendLayout();
            this.tabControlTools.SuspendLayout();
            this.tabRepair.SuspendLayout();
            this.tabsRepair.SuspendLayout();
            this.tabAutoBootToRun.SuspendLayout();
            this.tabBootToRun.SuspendLayout();
            this.panelBootToRun.SuspendLayout();
            this.groupBox19.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit();
            this.groupBox16.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            this.groupBox15.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabResetIP.SuspendLayout();
            this.panelResetIP.SuspendLayout();
            this.groupBox20.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).BeginInit();
            this.groupBox17.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.groupBox18.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            this.tabUpdateCOP.SuspendLayout();
            this.groupBox14.SuspendLayout();
            this.tabHardwareTest.SuspendLayout();
            this.gbFeedbackMainController.SuspendLayout();
            this.gbFeedbackExpanions.SuspendLayout();
            this.gbTestExpanions.SuspendLayout();
            this.gbTestMain.SuspendLayout();
            this.gbDownloadTestProgram.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.peTestController.Properties)).BeginInit();
            this.tabRemoteControl.SuspendLayout();
            this.groupRemoteControl.SuspendLayout();
            this.pnlRemotePresSens.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbRemContPresSens.Properties)).BeginInit();
            this.pnlRemoteLoadUnload.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbRemContLoadUnload.Properties)).BeginInit();
            this.pnlRemoteStartStop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbRemContStartStop.Properties)).BeginInit();
            this.tabWeekTimers.SuspendLayout();
            this.tsWeekTimers.SuspendLayout();
            this.tabCiCommissioning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitCiComm)).BeginInit();
            this.splitCiComm.Panel1.SuspendLayout();
            this.splitCiComm.Panel2.SuspendLayout();
            this.splitCiComm.SuspendLayout();
            this.tsCiComm.SuspendLayout();
            this.tabControllerInfo.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.tabInfo.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupProgramLicence.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.tabLocReports.SuspendLayout();
            this.groupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitLocReport)).BeginInit();
            this.splitLocReport.Panel1.SuspendLayout();
            this.splitLocReport.Panel2.SuspendLayout();
            this.splitLocReport.SuspendLayout();
            this.groupBox9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).BeginInit();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            this.groupBox7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.tabEsDryerCommissioning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitEsDryerComm)).BeginInit();
            this.splitEsDryerComm.Panel1.SuspendLayout();
            this.splitEsDryerComm.Panel2.SuspendLayout();
            this.splitEsDryerComm.SuspendLayout();
            this.tsEsDryerComm.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fileExplorerAssistant1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeListExtension3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            this.SuspendLayout();

            // tabEsCompCommissioning
            this.tabEsCompCommissioning.Controls.Add(this.splitEsComm);
            this.tabEsCompCommissioning.Controls.Add(this.tsEsCompComm);
            this.tabEsCompCommissioning.ImageKey = "repair.ico";
            this.tabEsCompCommissioning.Location = new System.Drawing.Point(4, 26);
            this.tabEsCompCommissioning.Name = "tabEsCompCommissioning";
            this.tabEsCompCommissioning.Size = new System.Drawing.Size(1261, 602);
            this.tabEsCompCommissioning.TabIndex = 3;
            this.tabEsCompCommissioning.Text = "ES Compressor Commissioning   ";
            this.tabEsCompCommissioning.UseVisualStyleBackColor = true;
            // 
            // splitEsComm
            // 
            this.splitEsComm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitEsComm.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitEsComm.Location = new System.Drawing.Point(0, 0);
            this.splitEsComm.Name = "splitEsComm";
            this.splitEsComm.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitEsComm.Panel1
            // 
            this.splitEsComm.Panel1.Controls.Add(this.ehESCommissioning);
            // 
            // splitEsComm.Panel2
            // 
            this.splitEsComm.Panel2.Controls.Add(this.ucEsCompCommErrors);
            this.splitEsComm.Size = new System.Drawing.Size(1261, 602);
            this.splitEsComm.SplitterDistance = 506;
            this.splitEsComm.TabIndex = 5;
            // 
            // ehESCommissioning
            // 
            this.ehESCommissioning.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ehESCommissioning.Location = new System.Drawing.Point(0, 0);
            this.ehESCommissioning.Name = "ehESCommissioning";
            this.ehESCommissioning.Size = new System.Drawing.Size(1261, 506);
            this.ehESCommissioning.TabIndex = 0;
            this.ehESCommissioning.Text = "Element Host ES Compressor Commissioning";
            this.ehESCommissioning.Visible = false;
            this.ehESCommissioning.Child = null;
            // 
            // ucEsCompCommErrors
            // 
            this.ucEsCompCommErrors.BackColor = System.Drawing.Color.White;
            this.ucEsCompCommErrors.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ucEsCompCommErrors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucEsCompCommErrors.Location = new System.Drawing.Point(0, 0);
            this.ucEsCompCommErrors.Margin = new System.Windows.Forms.Padding(4);
            this.ucEsCompCommErrors.Name = "ucEsCompCommErrors";
            this.ucEsCompCommErrors.Size = new System.Drawing.Size(1261, 92);
            this.ucEsCompCommErrors.TabIndex = 4;
            // 
            // tsEsCompComm
            // 
            this.tsEsCompComm.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.tsEsCompComm.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbtEsCommOpenController,
            this.tbtEsCommConnect,
            this.toolStripSeparator2,
            this.tbtEsCommSaveController,
            this.tbtEsCommDownload,
            this.toolStripSeparator1,
            this.tbtEsCommFactorySetts,
            this.toolStripLabel1,
            this.tcbEsCommSize,
            this.toolStripButton1,
            this.tbtEsCommPrint});
            this.tsEsCompComm.Location = new System.Drawing.Point(0, 0);
            this.tsEsCompComm.Name = "tsEsCompComm";
            this.tsEsCompComm.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.tsEsCompComm.Size = new System.Drawing.Size(1420, 22);
            this.tsEsCompComm.TabIndex = 3;
            this.tsEsCompComm.Text = "toolStrip1";
            this.tsEsCompComm.Visible = false;
            // 
            // tbtEsCommOpenController
            // 
            this.tbtEsCommOpenController.Image = ((System.Drawing.Image)(resources.GetObject("tbtEsCommOpenController.Image")));
            this.tbtEsCommOpenController.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtEsCommOpenController.Name = "tbtEsCommOpenController";
            this.tbtEsCommOpenController.Size = new System.Drawing.Size(114, 19);
            this.tbtEsCommOpenController.Text = "Open controller";
            this.tbtEsCommOpenController.Click += new System.EventHandler(this.tbtEsCommOpenController_Click);
            // 
            // tbtEsCommConnect
            // 
            this.tbtEsCommConnect.Image = ((System.Drawing.Image)(resources.GetObject("tbtEsCommConnect.Image")));
            this.tbtEsCommConnect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtEsCommConnect.Name = "tbtEsCommConnect";
            this.tbtEsCommConnect.Size = new System.Drawing.Size(76, 19);
            this.tbtEsCommConnect.Text = "Connect";
            this.tbtEsCommConnect.Click += new System.EventHandler(this.tbtEsCommConnect_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 22);
            // 
            // tbtEsCommSaveController
            // 
            this.tbtEsCommSaveController.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.tbtEsCommSaveController.Image = ((System.Drawing.Image)(resources.GetObject("tbtEsCommSaveController.Image")));
            this.tbtEsCommSaveController.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtEsCommSaveController.Name = "tbtEsCommSaveController";
            this.tbtEsCommSaveController.Size = new System.Drawing.Size(109, 19);
            this.tbtEsCommSaveController.Text = "Save controller";
            this.tbtEsCommSaveController.Visible = false;
            this.tbtEsCommSaveController.Click += new System.EventHandler(this.tbtEsCommSaveController_Click);
            // 
            // tbtEsCommDownload
            // 
            this.tbtEsCommDownload.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.tbtEsCommDownload.Image = ((System.Drawing.Image)(resources.GetObject("tbtEsCommDownload.Image")));
            this.tbtEsCommDownload.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtEsCommDownload.Name = "tbtEsCommDownload";
            this.tbtEsCommDownload.Size = new System.Drawing.Size(119, 19);
            this.tbtEsCommDownload.Text = "Quick Download";
            this.tbtEsCommDownload.Visible = false;
            this.tbtEsCommDownload.Click += new System.EventHandler(this.tbtEsCommDownload_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 22);
            // 
            // tbtEsCommFactorySetts
            // 
            this.tbtEsCommFactorySetts.Image = ((System.Drawing.Image)(resources.GetObject("tbtEsCommFactorySetts.Image")));
            this.tbtEsCommFactorySetts.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtEsCommFactorySetts.Name = "tbtEsCommFactorySetts";
            this.tbtEsCommFactorySetts.Size = new System.Drawing.Size(167, 19);
            this.tbtEsCommFactorySetts.Text = " Return to factory settings";
            this.tbtEsCommFactorySetts.Visible = false;
            this.tbtEsCommFactorySetts.Click += new System.EventHandler(this.tbtEsCommFactorySetts_Click);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(17, 19);
            this.toolStripLabel1.Text = "%";
            // 
            // tcbEsCommSize
            // 
            this.tcbEsCommSize.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tcbEsCommSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tcbEsCommSize.Items.AddRange(new object[] {
            "100",
            "90",
            "80",
            "70",
            "60",
            "50"});
            this.tcbEsCommSize.Name = "tcbEsCommSize";
            this.tcbEsCommSize.Size = new System.Drawing.Size(75, 22);
            this.tcbEsCommSize.SelectedIndexChanged += new System.EventHandler(this.tcbEsCommSize_SelectedIndexChanged);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(34, 19);
            this.toolStripButton1.Text = "Scale";
            // 
            // tbtEsCommPrint
            // 
            this.tbtEsCommPrint.Image = ((System.Drawing.Image)(resources.GetObject("tbtEsCommPrint.Image")));
            this.tbtEsCommPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtEsCommPrint.Name = "tbtEsCommPrint";
            this.tbtEsCommPrint.Size = new System.Drawing.Size(56, 19);
            this.tbtEsCommPrint.Text = "Print";
            this.tbtEsCommPrint.Visible = false;
            this.tbtEsCommPrint.Click += new System.EventHandler(this.tbtEsCommPrint_Click);
            // 
            // tabGwCommissioning
            // 
            this.tabGwCommissioning.Controls.Add(this.splitGwComm);
            this.tabGwCommissioning.Controls.Add(this.tsGwComm);
            this.tabGwCommissioning.ImageKey = "repair.ico";
            this.tabGwCommissioning.Location = new System.Drawing.Point(4, 26);
            this.tabGwCommissioning.Name = "tabGwCommissioning";
            this.tabGwCommissioning.Size = new System.Drawing.Size(1261, 602);
            this.tabGwCommissioning.TabIndex = 4;
            this.tabGwCommissioning.Text = "Gateway Commissioning   ";
            this.tabGwCommissioning.UseVisualStyleBackColor = true;
            // 
            // splitGwComm
            // 
            this.splitGwComm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitGwComm.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitGwComm.Location = new System.Drawing.Point(0, 0);
            this.splitGwComm.Name = "splitGwComm";
            this.splitGwComm.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitGwComm.Panel1
            // 
            this.splitGwComm.Panel1.Controls.Add(this.ehGwCommissioning);
            // 
            // splitGwComm.Panel2
            // 
            this.splitGwComm.Panel2.Controls.Add(this.ucGwCommErrors);
            this.splitGwComm.Size = new System.Drawing.Size(1261, 602);
            this.splitGwComm.SplitterDistance = 506;
            this.splitGwComm.TabIndex = 5;
            // 
            // ehGwCommissioning
            // 
            this.ehGwCommissioning.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ehGwCommissioning.Location = new System.Drawing.Point(0, 0);
            this.ehGwCommissioning.Name = "ehGwCommissioning";
            this.ehGwCommissioning.Size = new System.Drawing.Size(1261, 506);
            this.ehGwCommissioning.TabIndex = 0;
            this.ehGwCommissioning.Text = "Element Host Gateway Commissioning";
            this.ehGwCommissioning.Visible = false;
            this.ehGwCommissioning.Child = null;
            // 
            // ucGwCommErrors
            // 
            this.ucGwCommErrors.BackColor = System.Drawing.Color.White;
            this.ucGwCommErrors.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ucGwCommErrors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGwCommErrors.Location = new System.Drawing.Point(0, 0);
            this.ucGwCommErrors.Margin = new System.Windows.Forms.Padding(4);
            this.ucGwCommErrors.Name = "ucGwCommErrors";
            this.ucGwCommErrors.Size = new System.Drawing.Size(1261, 92);
            this.ucGwCommErrors.TabIndex = 0;
            // 
            // tsGwComm
            // 
            this.tsGwComm.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.tsGwComm.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbtGwOpenController,
            this.tbtGwConnect,
            this.toolStripSeparator3,
            this.tbtGwSaveController,
            this.tbtGwDownload,
            this.toolStripSeparator4});
            this.tsGwComm.Location = new System.Drawing.Point(0, 0);
            this.tsGwComm.Name = "tsGwComm";
            this.tsGwComm.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.tsGwComm.Size = new System.Drawing.Size(1269, 25);
            this.tsGwComm.TabIndex = 4;
            this.tsGwComm.Text = "toolStrip1";
            this.tsGwComm.Visible = false;
            // 
            // tbtGwOpenController
            // 
            this.tbtGwOpenController.Image = ((System.Drawing.Image)(resources.GetObject("tbtGwOpenController.Image")));
            this.tbtGwOpenController.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtGwOpenController.Name = "tbtGwOpenController";
            this.tbtGwOpenController.Size = new System.Drawing.Size(114, 22);
            this.tbtGwOpenController.Text = "Open controller";
            this.tbtGwOpenController.Click += new System.EventHandler(this.tbtGwOpenController_Click);
            // 
            // tbtGwConnect
            // 
            this.tbtGwConnect.Image = ((System.Drawing.Image)(resources.GetObject("tbtGwConnect.Image")));
            this.tbtGwConnect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtGwConnect.Name = "tbtGwConnect";
            this.tbtGwConnect.Size = new System.Drawing.Size(76, 22);
            this.tbtGwConnect.Text = "Connect";
            this.tbtGwConnect.Click += new System.EventHandler(this.tbtGwConnect_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // tbtGwSaveController
            // 
            this.tbtGwSaveController.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.tbtGwSaveController.Image = ((System.Drawing.Image)(resources.GetObject("tbtGwSaveController.Image")));
            this.tbtGwSaveController.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtGwSaveController.Name = "tbtGwSaveController";
            this.tbtGwSaveController.Size = new System.Drawing.Size(109, 22);
            this.tbtGwSaveController.Text = "Save controller";
            this.tbtGwSaveController.Visible = false;
            this.tbtGwSaveController.Click += new System.EventHandler(this.tbtGwSaveController_Click);
            // 
            // tbtGwDownload
            // 
            this.tbtGwDownload.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.tbtGwDownload.Image = ((System.Drawing.Image)(resources.GetObject("tbtGwDownload.Image")));
            this.tbtGwDownload.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtGwDownload.Name = "tbtGwDownload";
            this.tbtGwDownload.Size = new System.Drawing.Size(119, 22);
            this.tbtGwDownload.Text = "Quick Download";
            this.tbtGwDownload.Visible = false;
            this.tbtGwDownload.Click += new System.EventHandler(this.tbtGwDownload_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // statusStrip1
            // 
            this.statusStrip1.AutoSize = false;
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lbSelectedController,
            this.tspbProgress,
            this.lblStatusDbLoaded,
            this.tsRelaisTest,
            this.tssSensorTest,
            this.tssAlwaysDownloadOS,
            this.lblNetworkCardWrongIp,
            this.lblBootToRunActive});
            this.statusStrip1.Location = new System.Drawing.Point(0, 748);
            this.statusStrip1.Margin = new System.Windows.Forms.Padding(3);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.ShowItemToolTips = true;
            this.statusStrip1.Size = new System.Drawing.Size(1283, 25);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 0;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lbSelectedController
            // 
            this.lbSelectedController.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.lbSelectedController.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.lbSelectedController.Image = ((System.Drawing.Image)(resources.GetObject("lbSelectedController.Image")));
            this.lbSelectedController.Name = "lbSelectedController";
            this.lbSelectedController.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lbSelectedController.Size = new System.Drawing.Size(109, 20);
            this.lbSelectedController.Text = "no controller";
            this.lbSelectedController.Click += new System.EventHandler(this.lbSelectedController_Click);
            // 
            // tspbProgress
            // 
            this.tspbProgress.Name = "tspbProgress";
            this.tspbProgress.Size = new System.Drawing.Size(100, 19);
            this.tspbProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.tspbProgress.Visible = false;
            // 
            // lblStatusDbLoaded
            // 
            this.lblStatusDbLoaded.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.lblStatusDbLoaded.Name = "lblStatusDbLoaded";
            this.lblStatusDbLoaded.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.lblStatusDbLoaded.Size = new System.Drawing.Size(77, 20);
            this.lblStatusDbLoaded.Text = "no db loaded";
            // 
            // tsRelaisTest
            // 
            this.tsRelaisTest.Image = ((System.Drawing.Image)(resources.GetObject("tsRelaisTest.Image")));
            this.tsRelaisTest.Name = "tsRelaisTest";
            this.tsRelaisTest.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.tsRelaisTest.Size = new System.Drawing.Size(30, 20);
            this.tsRelaisTest.ToolTipText = "Relais Test";
            this.tsRelaisTest.Visible = false;
            // 
            // tssSensorTest
            // 
            this.tssSensorTest.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tssSensorTest.Image = ((System.Drawing.Image)(resources.GetObject("tssSensorTest.Image")));
            this.tssSensorTest.Name = "tssSensorTest";
            this.tssSensorTest.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.tssSensorTest.Size = new System.Drawing.Size(30, 20);
            this.tssSensorTest.ToolTipText = "Sensor Test";
            this.tssSensorTest.Visible = false;
            // 
            // tssAlwaysDownloadOS
            // 
            this.tssAlwaysDownloadOS.ForeColor = System.Drawing.Color.Red;
            this.tssAlwaysDownloadOS.Name = "tssAlwaysDownloadOS";
            this.tssAlwaysDownloadOS.Size = new System.Drawing.Size(79, 20);
            this.tssAlwaysDownloadOS.Text = "Download OS";
            this.tssAlwaysDownloadOS.ToolTipText = "The operating system will be downloaded at each download, even if it\'s already pr" +
    "esent in the machine.";
            this.tssAlwaysDownloadOS.Visible = false;
            // 
            // lblNetworkCardWrongIp
            // 
            this.lblNetworkCardWrongIp.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNetworkCardWrongIp.ForeColor = System.Drawing.Color.Red;
            this.lblNetworkCardWrongIp.Image = ((System.Drawing.Image)(resources.GetObject("lblNetworkCardWrongIp.Image")));
            this.lblNetworkCardWrongIp.Name = "lblNetworkCardWrongIp";
            this.lblNetworkCardWrongIp.Size = new System.Drawing.Size(305, 20);
            this.lblNetworkCardWrongIp.Text = "Networkcard is not in the 192.168.100 segment !!!";
            this.lblNetworkCardWrongIp.ToolTipText = "If the networkcard is not in the same IP segment as the controller, the UDP commu" +
    "nication after download will fail and the controller will not come alive.";
            this.lblNetworkCardWrongIp.Visible = false;
            // 
            // lblBootToRunActive
            // 
            this.lblBootToRunActive.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblBootToRunActive.ForeColor = System.Drawing.Color.Red;
            this.lblBootToRunActive.Name = "lblBootToRunActive";
            this.lblBootToRunActive.Size = new System.Drawing.Size(114, 20);
            this.lblBootToRunActive.Text = "Boot To Run Active";
            this.lblBootToRunActive.Visible = false;
            // 
            // tabControlMain
            // 
            this.tabControlMain.Controls.Add(this.tabPageDownload);
            this.tabControlMain.Controls.Add(this.tabUpload);
            this.tabControlMain.Controls.Add(this.tabOptions);
            this.tabControlMain.Controls.Add(this.tabTools);
            this.tabControlMain.Controls.Add(this.tabInfo);
            this.tabControlMain.Controls.Add(this.tabLocReports);
            this.tabControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlMain.ImageList = this.imageList1;
            this.tabControlMain.Location = new System.Drawing.Point(0, 0);
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.Size = new System.Drawing.Size(1283, 748);
            this.tabControlMain.TabIndex = 0;
            this.tabControlMain.SelectedIndexChanged += new System.EventHandler(this.tabControlMain_SelectedIndexChanged);
            this.tabControlMain.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tabControlMain_onKeyDown);
            // 
            // tabPageDownload
            // 
            this.tabPageDownload.Controls.Add(this.tabDownload);
            this.tabPageDownload.ImageKey = "arrow_down.png";
            this.tabPageDownload.Location = new System.Drawing.Point(4, 23);
            this.tabPageDownload.Name = "tabPageDownload";
            this.tabPageDownload.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageDownload.Size = new System.Drawing.Size(1275, 638);
            this.tabPageDownload.TabIndex = 2;
            this.tabPageDownload.Text = "Download  ";
            this.tabPageDownload.UseVisualStyleBackColor = true;
            this.tabPageDownload.Enter += new System.EventHandler(this.tabPageDownload_Enter);
            // 
            // tabDownload
            // 
            this.tabDownload.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
            this.tabDownload.Controls.Add(this.tabAutomatic);
            this.tabDownload.Controls.Add(this.tpConfiguration);
            this.tabDownload.Controls.Add(this.tabPageFile);
            this.tabDownload.Controls.Add(this.tabUpgrade);
            this.tabDownload.Controls.Add(this.tabLicence);
            this.tabDownload.Controls.Add(this.tabDownloadValues);
            this.tabDownload.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabDownload.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabDownload.ImageList = this.imageList1;
            this.tabDownload.Location = new System.Drawing.Point(3, 3);
            this.tabDownload.Name = "tabDownload";
            this.tabDownload.SelectedIndex = 0;
            this.tabDownload.Size = new System.Drawing.Size(1269, 632);
            this.tabDownload.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
            this.tabDownload.TabIndex = 0;
            this.tabDownload.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabDownload_DrawItem);
            this.tabDownload.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControlDownload_Selecting);
            // 
            // tabAutomatic
            // 
            this.tabAutomatic.Controls.Add(this.btnPrepareAutomaticDownload);
            this.tabAutomatic.Controls.Add(this.pnDDTest);
            this.tabAutomatic.Controls.Add(this.btDesiccantDryerTest);
            this.tabAutomatic.Controls.Add(this.btPostLocalReports);
            this.tabAutomatic.Controls.Add(this.btBootToRun);
            this.tabAutomatic.Controls.Add(this.btSetTestSettings);
            this.tabAutomatic.Controls.Add(this.txtSerialNumberAutomaticDownload);
            this.tabAutomatic.Controls.Add(this.btChangeProgramSettings);
            this.tabAutomatic.Controls.Add(this.btnManualDownload);
            this.tabAutomatic.Controls.Add(this.lblSerial);
            this.tabAutomatic.Controls.Add(this.btnAutomaticDownload);
            this.tabAutomatic.ImageKey = "PublishToWebHS.png";
            this.tabAutomatic.Location = new System.Drawing.Point(4, 26);
            this.tabAutomatic.Name = "tabAutomatic";
            this.tabAutomatic.Padding = new System.Windows.Forms.Padding(3);
            this.tabAutomatic.Size = new System.Drawing.Size(1261, 602);
            this.tabAutomatic.TabIndex = 0;
            this.tabAutomatic.Text = "Automatic  ";
            // 
            // btnPrepareAutomaticDownload
            // 
            this.btnPrepareAutomaticDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.btnPrepareAutomaticDownload.Enabled = false;
            this.btnPrepareAutomaticDownload.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPrepareAutomaticDownload.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPrepareAutomaticDownload.Location = new System.Drawing.Point(817, 150);
            this.btnPrepareAutomaticDownload.Name = "btnPrepareAutomaticDownload";
            this.btnPrepareAutomaticDownload.Size = new System.Drawing.Size(240, 34);
            this.btnPrepareAutomaticDownload.TabIndex = 20;
            this.btnPrepareAutomaticDownload.Text = "Prepare download";
            this.btnPrepareAutomaticDownload.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnPrepareAutomaticDownload, "prepare download for CAN Modules by sending LSS info to Service Connect");
            this.btnPrepareAutomaticDownload.Click += new System.EventHandler(this.btnPrepareAutomaticDownload_Click);
            // 
            // pnDDTest
            // 
            this.pnDDTest.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.pnDDTest.BackColor = System.Drawing.SystemColors.Control;
            this.pnDDTest.Controls.Add(this.lblMachineStatus);
            this.pnDDTest.Controls.Add(this.btStartDDTest);
            this.pnDDTest.Controls.Add(this.btAdvanceDDTest);
            this.pnDDTest.Controls.Add(this.btStopDDTest);
            this.pnDDTest.Controls.Add(this.lblDDTest);
            this.pnDDTest.Location = new System.Drawing.Point(543, 450);
            this.pnDDTest.Name = "pnDDTest";
            this.pnDDTest.Size = new System.Drawing.Size(228, 78);
            this.pnDDTest.TabIndex = 19;
            this.pnDDTest.Visible = false;
            // 
            // lblMachineStatus
            // 
            this.lblMachineStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.lblMachineStatus.BackColor = System.Drawing.SystemColors.Control;
            this.lblMachineStatus.Location = new System.Drawing.Point(5, 31);
            this.lblMachineStatus.Name = "lblMachineStatus";
            this.lblMachineStatus.Size = new System.Drawing.Size(220, 20);
            this.lblMachineStatus.TabIndex = 11;
            this.lblMachineStatus.Text = "lblMachineStatus";
            this.lblMachineStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btStartDDTest
            // 
            this.btStartDDTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.btStartDDTest.BackColor = System.Drawing.SystemColors.Control;
            this.btStartDDTest.Location = new System.Drawing.Point(0, 5);
            this.btStartDDTest.Name = "btStartDDTest";
            this.btStartDDTest.Size = new System.Drawing.Size(74, 25);
            this.btStartDDTest.TabIndex = 8;
            this.btStartDDTest.Text = "Start";
            this.btStartDDTest.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btStartDDTest.UseVisualStyleBackColor = false;
            this.btStartDDTest.Click += new System.EventHandler(this.btStartDDTest_Click);
            // 
            // btAdvanceDDTest
            // 
            this.btAdvanceDDTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.btAdvanceDDTest.BackColor = System.Drawing.SystemColors.Control;
            this.btAdvanceDDTest.Location = new System.Drawing.Point(77, 5);
            this.btAdvanceDDTest.Name = "btAdvanceDDTest";
            this.btAdvanceDDTest.Size = new System.Drawing.Size(74, 25);
            this.btAdvanceDDTest.TabIndex = 9;
            this.btAdvanceDDTest.Text = "Advance";
            this.btAdvanceDDTest.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btAdvanceDDTest.UseVisualStyleBackColor = false;
            this.btAdvanceDDTest.Click += new System.EventHandler(this.btAdvanceDDTest_Click);
            // 
            // btStopDDTest
            // 
            this.btStopDDTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.btStopDDTest.BackColor = System.Drawing.SystemColors.Control;
            this.btStopDDTest.Location = new System.Drawing.Point(154, 5);
            this.InitializeComponentPart2();
            this.InitializeComponentPart3();
            this.InitializeComponentPart4();
            this.InitializeComponentPart5();
            this.InitializeComponentPart6();
        }
    }
}
