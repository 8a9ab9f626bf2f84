/*
 * Holds the shared state of the main application form: constants, mode flags, service and server
 * handles, cached report documents, worker-thread and cancellation objects, and the fields for its
 * controls, all as members of one partial class. Most reference fields have no initializer and
 * stay null until assigned. A few helpers are built by field initializers when the form object is
 * created: the upload handler, the download tracker, the ServiceConnect XML holder, the file
 * download blocks and the Cores container. The dc5 and tc5 accessors and the report folder path
 * are recomputed on every read, so they follow whatever Cores and isPdp hold at that moment.
 */
using obritia.be.Elektronikon;
using obritia.be.Mk5LibCom;
using obritia.be.Mk5LibCom.DHCP;
using telvedor;
using telvedor.Common.ServiceFileUploader;
using telvedor.sql;
using VelvaZo.Com.Network.Servers;
using FlexCell;
using Main.Classes;
using Main.Commissioning;
using Main.Commissioning.ES;
using Main.Commissioning.Gateway;
using Main.Commissioning.Competitor_Interface;
using Main.Forms;
using Main.UserControls;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using static obritia.be.Mk5LibCom.downloadInfo;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.Window;
using System.Windows.Forms.Integration;
using System.Resources;
using System.Drawing.Printing;

namespace Main; 

public partial class FrmApp : Form, IMainForm {

    #region Constants

    /// <summary>
    /// Fixed warning text held as a compile-time constant; it is private, so only members of this
    /// class can refer to it.
    /// </summary>
    private const string ConstDoNotActivate = "Do NOT activate this option!";
    private const string DefPwd = "YOUR_DEFAULT_PASSWORD";
    /// <summary>
    /// Feature identifier kept as one constant, so every comparison in the class uses the same
    /// literal; being const, it can also serve as a switch case label.
    /// </summary>
    private const string FeatureMultiController = "OPTIONCONT";
    #endregion Constants

    /// <summary>
    /// When true, PathLocReport resolves to a folder beside the executable instead of one under the
    /// shared application data folder; it is false when the form is created.
    /// </summary>
    private bool isPdp = false;
    /// <summary>
    /// Second mode flag, false when the form is created.
    /// </summary>
    private bool isSpeci5 = false;

    #region Declaration

    /// <summary>
    /// Built with two null arguments, so the property holds an object from construction on rather
    /// than starting null. Only this class can replace it, through the private setter, and
    /// replacing it changes what dc5 and tc5 return.
    /// </summary>
    public telvedor.sql.ClsCores Cores { get; private set; } = new(null, null);
    /// <summary>
    /// Expression-bodied, so it reads through Cores on every access instead of caching a reference;
    /// after Cores is replaced, this yields the new container's Dc5 with no extra bookkeeping.
    /// </summary>
    private telvedor.Ixnera.ClsDc5 dc5 => Cores.Dc5;
    /// <summary>
    /// Same pass-through as dc5, for the Tc5 member of the current Cores.
    /// </summary>
    private telvedor.sql.ClsTc5 tc5 => Cores.Tc5;

    /// <summary>
    /// Commissioning user controls declared without initializers; each is null until assigned, so
    /// code reaching them before then must check for null.
    /// </summary>
    private Main.Commissioning.ES.UcEsCompCommissioning ucEsCompComm;
    private Main.Commissioning.ES.UcEsDryerCommissioning ucEsDryerComm;
    private Main.Commissioning.Gateway.UcGwCommissioning ucGwComm;
    private UcCiCommissioning ucCiComm;

    /// <summary>
    /// Settings helper with no initializer, null until assigned.
    /// </summary>
    private SettingsHandler settingsHandler;

    /// <summary>
    /// Starts null rather than as an empty array, so readers have to tell apart "never set" from
    /// "set with zero entries".
    /// </summary>
    private string[] argumentDatabases = null;
    /// <summary>
    /// Active dataset reference, null until one is assigned; any member that uses it must handle
    /// that initial null state.
    /// </summary>
    private telvedor.sql.ClsDs5 activeDb = null;
    /// <summary>
    /// Two separate objects of the same unit type, so the regular units and the test units can
    /// differ from each other; both start null.
    /// </summary>
    private telvedor.ClsSdoAnaInputUnit datasetUnits;
    private telvedor.ClsSdoAnaInputUnit datasetTestUnits;

    /// <summary>
    /// C# runs field initializers before any constructor body, so this handler and the download
    /// tracker below already exist when the form's constructor starts.
    /// </summary>
    private ServiceFileUploaderHandler _uploadHandler = new();
    private DownloadDataTracker _downloadTracker = new();

    /// <summary>
    /// Plain bool state flag, false when the form is created.
    /// </summary>
    private bool _flushingOnClose = false;

    /// <summary>
    /// String-keyed lookup left null until filled. Indexing a filled dictionary with an absent key
    /// throws KeyNotFoundException, whereas TryGetValue returns false instead.
    /// </summary>
    private Dictionary<string, string> productOrServiceConnectFFVs = null;


    /// <summary>
    /// Created eagerly with its parameterless constructor, so the field is never null before first
    /// use unless it is reassigned.
    /// </summary>
    private ClsServiceConnectXml ServiceConnectXml = new ClsServiceConnectXml();

    /// <summary>
    /// Also built eagerly, so file-download code finds an object here from the start instead of a
    /// null reference.
    /// </summary>
    private obritia.be.Mk5LibCom.downloadBlocks DlBlocksFromFile = new obritia.be.Mk5LibCom.downloadBlocks();

    /// <summary>
    /// Busy dialog reference, null when no such dialog has been assigned.
    /// </summary>
    private FrmBusy frmSolveAndCreateSectors = null;
    private telvedor.aClsFamily m_family;

    /// <summary>
    /// Bool flag, false when the form is created.
    /// </summary>
    private bool _changingModel = false;
    /// <summary>
    /// Two independent waiting-form references, so one can be held while the other is shown or
    /// replaced; both start null.
    /// </summary>
    private telvedor.FrmWaiting fWait = null;
    private telvedor.FrmWaiting formWaitTest = null;

    /// <summary>
    /// Splash form reference, null until assigned.
    /// </summary>
    private FrmSplash formSplash = null;
    /// <summary>
    /// A TextWriterTraceListener writes Trace and Debug output to its writer. Unless
    /// Trace.AutoFlush is set or the listener is flushed or disposed, buffered output can be lost
    /// when the process ends.
    /// </summary>
    private TextWriterTraceListener traceListener;

    /// <summary>
    /// Comparer for list view sorting; a ListView only uses it after it is assigned to
    /// ListViewItemSorter, and it takes effect on the next Sort call or item change.
    /// </summary>
    private ListViewColumnSorter lvwColumnSorter;

    /// <summary>
    /// A FileSystemWatcher raises its events on thread-pool threads unless SynchronizingObject is
    /// set. Handlers that touch controls must then marshal to the UI thread. The field is null
    /// until a watcher is created.
    /// </summary>
    private FileSystemWatcher cs5FileWatcher = null;

    /// <summary>
    /// A Thread object can be started only once, so running the connection check again after it
    /// ends needs a new Thread instance; the field is null until assigned.
    /// </summary>
    private System.Threading.Thread ThrCheckConn; //Thread that checks the connection state of the controller

    /// <summary>
    /// Bool flag, false when the form is created.
    /// </summary>
    private bool IsMultiControllerDownload = false;

    /// <summary>
    /// DHCP and TFTP server handles with no initializers; both are null until the servers are
    /// created and assigned.
    /// </summary>
    private DHCPServer dhcpServer;
    private TFTPServer tftpServer;

    #endregion Declaration

    #region Functions

    /// <summary>
    /// Recomputed on each read. With isPdp true and the executable at C:\App\Main.exe,
    /// GetDirectoryName gives C:\App, and concatenation yields C:\App\TmpXmlRpt\. With isPdp false,
    /// Path.Combine appends Speci5\TmpXmlRpt\ to the common application data folder, for example
    /// C:\ProgramData\Speci5\TmpXmlRpt\. Both results end in a backslash, so callers can append a
    /// file name directly.
    /// </summary>
    private string PathLocReport => isPdp ?
        Path.GetDirectoryName(Application.ExecutablePath) + @"\TmpXmlRpt\"
        : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Speci5\TmpXmlRpt\");

    /// <summary>
    /// Builds a new array on every read, in the fixed order cbLanguage1, cbLanguage2, cbLanguage3,
    /// so index 0 is always the first language box. If read before the controls exist, the array
    /// holds nulls.
    /// </summary>
    private System.Windows.Forms.ComboBox[] cbLanguageCombos => new System.Windows.Forms.ComboBox[] { cbLanguage1, cbLanguage2, cbLanguage3 };

    /// <summary>
    /// Win32 P/Invoke returning the handle of the window that currently has the foreground; it can
    /// return IntPtr.Zero, for example while activation is changing. Being public static, it is
    /// callable without a form instance.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern IntPtr GetForegroundWindow();


    #region REMOTE CONTROL

    /// <summary>
    /// Remote control helper, null until assigned; this field has no access modifier, so it is
    /// private by C# default.
    /// </summary>
    ClsRemoteControl RC = null;

    /// <summary>
    /// Array of labels with no initializer; it is null until built, and its length and order must
    /// match whatever values are written into it.
    /// </summary>
    private System.Windows.Forms.Label[] lblPasswordValues;


    #endregion REMOTE CONTROL

    #endregion Functions

    #region Security

    /// <summary>
    /// Bool flag, false when the form is created.
    /// </summary>
    private bool securityTabInitialized;
    /// <summary>
    /// Security-related controller and SDO references, both null until assigned.
    /// </summary>
    private telvedor.ClsSpookyController securityController;
    private telvedor.ClsSdo securitySdo2613;

    #endregion Security

    #region Local reports

    /// <summary>
    /// Three XML documents for local report posting, all null until loaded or created.
    /// </summary>
    private XmlDocument DocPostProd;
    private XmlDocument DocPostServ;
    private XmlDocument DocPost;

    #endregion Local reports

    /// <summary>
    /// Separator with a space on each side; joining "A" and "2" with it gives "A gen. 2", and
    /// splitting must use the exact same spaced text to recover the parts.
    /// </summary>
    private const string SeparatorGen = " gen. ";

    #region Hardware test

    /// <summary>
    /// A CancellationTokenSource cannot be reset once cancelled, so each new run needs a fresh
    /// instance; the field is null until one is created.
    /// </summary>
    private CancellationTokenSource cancellationTokenSource;
    /// <summary>
    /// Fixed delay value for the run-in test, shared by every use in this class as a compile-time
    /// constant.
    /// </summary>
    private const int runintestDelay = 2000;

    #endregion Hardware test

    #region Controls

    /// <summary>
    /// Container for non-visual components such as the timers and the tooltip; disposing the
    /// container disposes each component added to it.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.StatusStrip statusStrip1;
    private System.Windows.Forms.ToolStripStatusLabel lbSelectedController;
    /// <summary>
    /// A ToolStripProgressBar throws ArgumentOutOfRangeException when Value is set outside
    /// Minimum..Maximum, which is 0..100 by default.
    /// </summary>
    private System.Windows.Forms.ToolStripProgressBar tspbProgress;
    private System.Windows.Forms.ToolStripStatusLabel lblStatusDbLoaded;
    private System.Windows.Forms.TabControl tabControlMain;
    private System.Windows.Forms.TabPage tabOptions;
    private System.Windows.Forms.TabPage tabPageDownload;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ComboBox cbGeneration;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.ComboBox cbModel;
    /// <summary>
    /// Declared public, unlike most controls here, so code outside the form can reach this serial
    /// number text box directly.
    /// </summary>
    public DevExpress.XtraEditors.TextEdit txtSerialNumberManualDownload;
    private System.Windows.Forms.Label label5;
    private DevExpress.XtraEditors.TextEdit tbGUID;
    private System.Windows.Forms.TabControl tabDownload;
    private System.Windows.Forms.TabPage tabAutomatic;
    private System.Windows.Forms.TabPage tpConfiguration;
    private System.Windows.Forms.TabPage tabPageFile;
    private System.Windows.Forms.Button btnAutomaticDownload;
    private System.Windows.Forms.Label lblSerial;
    private System.Windows.Forms.Button btChangeProgramSettings;
    private System.Windows.Forms.Button btnManualDownload;
    private DevExpress.XtraEditors.TextEdit txtSerialNumberAutomaticDownload;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.GroupBox groupParameters;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.Button btUnits;
    private System.Windows.Forms.ComboBox cbLanguage1;
    private System.Windows.Forms.ComboBox cbLanguage3;
    private System.Windows.Forms.Button btGUID;
    private DevExpress.XtraEditors.TextEdit tbUnits;
    private System.Windows.Forms.TextBox tbController;
    private System.Windows.Forms.TextBox tbFamily;
    private System.Windows.Forms.GroupBox groupBox4;
    private System.Windows.Forms.GroupBox groupBox5;
    private System.Windows.Forms.CheckBox cbDownloadOS_P_App_Http;
    private System.Windows.Forms.TextBox txtDefaultControllerIP;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.TextBox tbCs5Folder;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.CheckBox cbDownload;
    private System.Windows.Forms.CheckBox cbRelaisTest;
    private System.Windows.Forms.CheckBox cbSensorTest;
    private System.Windows.Forms.CheckBox cbSensorOneByOneTest;
    private System.Windows.Forms.ComboBox cboTestMode;
    private System.Windows.Forms.Label label15;
    private System.Windows.Forms.TabPage tabInfo;
    private System.Windows.Forms.ToolStripStatusLabel tsRelaisTest;
    private System.Windows.Forms.ToolStripStatusLabel tssSensorTest;
    private System.Windows.Forms.Label lblProductVersion;
    private System.Windows.Forms.Button btLanguages;
    private System.Windows.Forms.Label label18;
    private System.Windows.Forms.TextBox tbGuaranteedLanguages;
    private System.Windows.Forms.ComboBox cboTestLanguage;
    private System.Windows.Forms.Label label19;
    private System.Windows.Forms.Label label21;
    /// <summary>
    /// NumericUpDown.Value is a decimal and must stay within Minimum..Maximum; setting it outside
    /// that range throws ArgumentOutOfRangeException.
    /// </summary>
    private System.Windows.Forms.NumericUpDown nmrTestTime;
    private System.Windows.Forms.Label label20;
    private System.Windows.Forms.ImageList imageList1;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.TextBox tbTestUnits;
    private System.Windows.Forms.Button btSpecTestUnits;
    private System.Windows.Forms.GroupBox groupTestSettings;
    private System.Windows.Forms.Label label22;
    private System.Windows.Forms.Label label24;
    private System.Windows.Forms.GroupBox groupBox8;
    private System.Windows.Forms.Button btnDownloadToController;
    private System.Windows.Forms.Button btnDownloadToFile;
    /// <summary>
    /// Timeout and maximum serial-length inputs; their decimal Value needs an explicit conversion
    /// wherever an int is required.
    /// </summary>
    private System.Windows.Forms.NumericUpDown tbTCPtimeout;
    private System.Windows.Forms.NumericUpDown tbMaxSNlength;
    private System.Windows.Forms.Button btDownloadCs5;
    /// <summary>
    /// List of files shown with the name and date columns declared below, sorted through
    /// lvwColumnSorter once that comparer is attached.
    /// </summary>
    private System.Windows.Forms.ListView lvCs5Files;
    private System.Windows.Forms.Label label25;
    private System.Windows.Forms.TextBox tbCS5FileComment;
    private System.Windows.Forms.CheckBox cbAllowPing;
    private System.Windows.Forms.SplitContainer splitContainer1;
    private System.Windows.Forms.RichTextBox rtbPassport;
    private System.Windows.Forms.TabPage tabLicence;
    private System.Windows.Forms.Button btDownloadLicence;
    private System.Windows.Forms.ComboBox cbLanguage2;
    private System.Windows.Forms.Label label28;
    private System.Windows.Forms.NumericUpDown tbResetTimeout;
    private System.Windows.Forms.Label label29;
    private System.Windows.Forms.CheckBox cbExpansionTest;
    private System.Windows.Forms.ToolStripStatusLabel tssAlwaysDownloadOS;
    private System.Windows.Forms.CheckBox cbVerifyFTP;
    private System.Windows.Forms.Label lblProductName;
    private System.Windows.Forms.Button btSetTestSettings;
    private System.Windows.Forms.Button btHelp;
    private System.Windows.Forms.Button btBootToRun;
    private System.Windows.Forms.TabPage tabTools;
    private System.Windows.Forms.RichTextBox richTextBox1;
    private System.Windows.Forms.Button btStopBootToRun;
    private System.Windows.Forms.Button btStartBootToRun;
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.ToolStripStatusLabel lblNetworkCardWrongIp;
    private System.Windows.Forms.TabPage tabUpload;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label13;
    private System.Windows.Forms.TextBox tbProgram;
    private System.Windows.Forms.TabPage tabDownloadValues;
    private System.Windows.Forms.Button btnDownloadCounters;
    private System.Windows.Forms.Label label16;
    private System.Windows.Forms.Button btCloseDb;
    private System.Windows.Forms.Button btAddDb;
    private System.Windows.Forms.ToolTip toolTip1;
    private System.Windows.Forms.ProgressBar pBarDbs;
    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.Label lblDc5Tc5;
    private System.Windows.Forms.Button btPostLocalReports;
    private System.Windows.Forms.TabPage tabLocReports;
    private System.Windows.Forms.GroupBox groupBox6;
    private System.Windows.Forms.ListBox lbLocalReports;
    private System.Windows.Forms.SplitContainer splitLocReport;
    private System.Windows.Forms.SplitContainer splitContainer3;
    private System.Windows.Forms.SplitContainer splitContainer4;
    private System.Windows.Forms.RadioButton rbLocReportPostProdProd;
    private System.Windows.Forms.RadioButton rbLocReportPostProdServ;
    private System.Windows.Forms.RadioButton rbLocReportPostProdFile;
    private System.Windows.Forms.RadioButton rbLocReportPostProdDwnlServ;
    private System.Windows.Forms.RadioButton rbLocReportPostProdDwnlFile;
    private System.Windows.Forms.Button btLocReportPost;
    private System.Windows.Forms.GroupBox groupBox9;
    private System.Windows.Forms.GroupBox groupBox7;
    private System.Windows.Forms.Button btLocReportPostAndDelete;
    private System.Windows.Forms.TextBox tbLocReportFileProd;
    private System.Windows.Forms.TextBox tbLocReportFileProdDwnl;
    private System.Windows.Forms.TextBox tbLocReportPostProd;
    private System.Windows.Forms.TextBox tbLocReportPostProdDwnl;
    private System.Windows.Forms.Label label14;
    private System.Windows.Forms.Label label17;
    private System.Windows.Forms.Label label31;
    private System.Windows.Forms.Label label30;
    private System.Windows.Forms.Button btSaveEmptyController;
    private System.Windows.Forms.Button btDownloadEmpty;
    private System.Windows.Forms.GroupBox groupRemoteControl;
    private System.Windows.Forms.Panel panelBootToRun;
    private System.Windows.Forms.TabControl tabControlTools;
    private System.Windows.Forms.TabPage tabRepair;
    private System.Windows.Forms.TabPage tabSecurity;
    private System.Windows.Forms.TabPage tabRemoteControl;
    private System.Windows.Forms.Button btRemContLoadUnload;
    private System.Windows.Forms.Button btRemContStartStop;
    private DevExpress.XtraEditors.TextEdit tbRemContLoadUnload;
    private System.Windows.Forms.Label label33;
    private DevExpress.XtraEditors.TextEdit tbRemContStartStop;
    private System.Windows.Forms.Label label32;
    private System.Windows.Forms.Panel pnlRemoteLoadUnload;
    private System.Windows.Forms.Panel pnlRemoteStartStop;
    private System.Windows.Forms.Button btRemContSendToController;
    private System.Windows.Forms.GroupBox groupProgramLicence;
    private System.Windows.Forms.PictureBox pictureBox2;
    private System.Windows.Forms.Button btProgramLicence;
    private System.Windows.Forms.Label lblProgramLicence;
    private System.Windows.Forms.Panel pnlRemotePresSens;
    private System.Windows.Forms.Button btRemContPresSens;
    private DevExpress.XtraEditors.TextEdit tbRemContPresSens;
    private System.Windows.Forms.Label label34;
    private System.Windows.Forms.Button btDownloadCountersResetModHours;
    private System.Windows.Forms.TextBox tbSpecialsFolder;
    private System.Windows.Forms.Label label26;
    private System.Windows.Forms.Button btSelectSpecialFolder;
    private System.Windows.Forms.Panel pnlSpecialsFolder;
    private System.Windows.Forms.TabPage tabControllerInfo;
    private System.Windows.Forms.Button btnGetFromServConnect;
    private System.Windows.Forms.FlowLayoutPanel flpFeatures;
    private System.Windows.Forms.FlowLayoutPanel flpParameters;
    private System.Windows.Forms.Button btHelpTextMaker;
    private System.Windows.Forms.ComboBox cbInfoText;
    private System.Windows.Forms.GroupBox groupInfoText;
    private System.Windows.Forms.GroupBox groupBox10;
    private System.Windows.Forms.Button btChangeInfoText;
    private System.Windows.Forms.GroupBox groupBox11;
    private System.Windows.Forms.GroupBox groupBox12;
    private System.Windows.Forms.GroupBox groupBox13;
    private System.Windows.Forms.GroupBox groupUnitSett;
    private telvedor.UcUnitSettings ucUnitSettings1;
    private System.Windows.Forms.Button button1;
    private System.Windows.Forms.Button btnControllerReport;
    private System.Windows.Forms.Button btnUploadMakeMapping;
    private System.Windows.Forms.Button btnUploadCounters;
    private System.Windows.Forms.Button btnFileMakeMapping;
    private System.Windows.Forms.CheckBox cbDisableDownloadplus;
    private System.Windows.Forms.Button btDownloadLicenceToSD;
    private System.Windows.Forms.Button btnDbInfo;
    private telvedor.Toolbox.ListBoxLabel lbDatabases;
    private System.Windows.Forms.CheckBox cbUserCanRestartRelaisTest;
    private System.Windows.Forms.TextBox tbCs5Filter;
    private System.Windows.Forms.Label label27;
    private System.Windows.Forms.ColumnHeader colCs5Name;
    private System.Windows.Forms.ColumnHeader colCs5Date;
    /// <summary>
    /// A Windows Forms Timer raises Tick on the UI thread, so its handler can update controls
    /// directly, but a slow handler blocks the form while it runs.
    /// </summary>
    private System.Windows.Forms.Timer tmrCheckConnection;
    private System.Windows.Forms.PictureBox pbBrand;
    private System.Windows.Forms.PictureBox pbCs5Brand;
    /// <summary>
    /// ElementHost places WPF content inside this Windows Forms layout; the WPF element is set as
    /// its Child.
    /// </summary>
    private System.Windows.Forms.Integration.ElementHost ehESCommissioning;
    private System.Windows.Forms.ToolStrip tsEsCompComm;
    private System.Windows.Forms.ToolStripButton tbtEsCommOpenController;
    private System.Windows.Forms.ToolStripButton tbtEsCommSaveController;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripButton tbtEsCommFactorySetts;
    private System.Windows.Forms.ToolStripButton tbtEsCommConnect;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripButton tbtEsCommDownload;
    private System.Windows.Forms.SplitContainer splitEsComm;
    private Main.Commissioning.UcErrorPanel ucEsCompCommErrors;
    private System.Windows.Forms.ToolStripComboBox tcbEsCommSize;
    private System.Windows.Forms.ToolStripLabel toolStripButton1;
    private System.Windows.Forms.ToolStripLabel toolStripLabel1;
    private System.Windows.Forms.ToolStripButton tbtEsCommPrint;
    private System.Windows.Forms.Panel panelResetIP;
    private System.Windows.Forms.Button btResetIPClearOD;
    private System.Windows.Forms.Label label39;
    private System.Windows.Forms.PictureBox pictureBox3;
    private System.Windows.Forms.Label label38;
    private System.Windows.Forms.Label label36;
    private System.Windows.Forms.Label label35;
    private System.Windows.Forms.Label label40;
    private System.Windows.Forms.Label lblOperatingSystem;
    private System.Windows.Forms.Label label43;
    private System.Windows.Forms.ToolStrip tsGwComm;
    private System.Windows.Forms.ToolStripButton tbtGwOpenController;
    private System.Windows.Forms.ToolStripButton tbtGwConnect;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    private System.Windows.Forms.ToolStripButton tbtGwSaveController;
    private System.Windows.Forms.ToolStripButton tbtGwDownload;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
    private System.Windows.Forms.ToolStripButton toolStripButton3;
    private System.Windows.Forms.ToolStripButton toolStripButton4;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
    private System.Windows.Forms.ToolStripButton toolStripButton5;
    private System.Windows.Forms.ToolStripButton toolStripButton6;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
    private System.Windows.Forms.ToolStripButton toolStripButton7;
    private System.Windows.Forms.ToolStripLabel toolStripLabel2;
    private System.Windows.Forms.ToolStripComboBox toolStripComboBox1;
    private System.Windows.Forms.ToolStripLabel toolStripLabel3;
    private System.Windows.Forms.ToolStripButton toolStripButton8;
    private System.Windows.Forms.ToolStripButton toolStripButton9;
    private System.Windows.Forms.SplitContainer splitGwComm;
    private Main.Commissioning.UcErrorPanel ucGwCommErrors;
    /// <summary>
    /// Host for the gateway commissioning WPF content, set up like the ES host.
    /// </summary>
    private System.Windows.Forms.Integration.ElementHost ehGwCommissioning;
    private System.Windows.Forms.TabPage tabEsCompCommissioning;
    private System.Windows.Forms.TabPage tabGwCommissioning;
    private System.Windows.Forms.TabPage tabEsDryerCommissioning;
    private System.Windows.Forms.SplitContainer splitEsDryerComm;
    private System.Windows.Forms.ToolStrip tsEsDryerComm;
    private System.Windows.Forms.ToolStripButton tbtEsDryerCommOpenController;
    private System.Windows.Forms.ToolStripButton tbtEsDryerCommConnect;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
    private System.Windows.Forms.ToolStripButton tbtEsDryerCommSaveController;
    private System.Windows.Forms.ToolStripButton tbtEsDryerCommDownload;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
    private System.Windows.Forms.ToolStripButton tbtEsDryerCommFactorySetts;
    private System.Windows.Forms.ToolStripLabel toolStripLabel4;
    private System.Windows.Forms.ToolStripComboBox tcbEsDryerCommSize;
    private System.Windows.Forms.ToolStripLabel toolStripLabel5;
    private System.Windows.Forms.ToolStripButton tbtEsDryerCommPrint;
    private System.Windows.Forms.Integration.ElementHost ehESDryerCommissioning;
    private Main.Commissioning.UcErrorPanel ucEsDryerCommErrors;
    private System.Windows.Forms.Button btRemoveLicence;
    private System.Windows.Forms.Button btChangeMachineSN;
    private System.Windows.Forms.CheckBox cbAllowManualDownload;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.ComboBox cboRetrieveProductDef;
    private System.Windows.Forms.Button btnFileServerFolder;
    private System.Windows.Forms.TextBox tbFileServerFolder;
    private System.Windows.Forms.Panel pnlFileServerFolder;
    private System.Windows.Forms.Label lblFileServerFolder;
    private System.Windows.Forms.CheckBox cbNoAnalogSensBeforeTest;
    private System.Windows.Forms.Button btDesiccantDryerTest;
    private System.Windows.Forms.Button btAdvanceDDTest;
    private System.Windows.Forms.Button btStopDDTest;
    private System.Windows.Forms.Button btStartDDTest;
    private System.Windows.Forms.Label lblDDTest;
    /// <summary>
    /// Both timers tick on the UI thread like tmrCheckConnection, and neither ticks until Enabled
    /// is set or Start is called.
    /// </summary>
    private System.Windows.Forms.Timer tmrLabelDDTest;
    private System.Windows.Forms.Panel pnDDTest;
    private System.Windows.Forms.Timer tmrGetStatusText;
    private System.Windows.Forms.Label lblMachineStatus;
    private System.Windows.Forms.CheckBox cbUseTestUnits;
    /// <summary>
    /// SaveFileDialog.ShowDialog returns DialogResult.OK only when the user confirms a file name;
    /// FileName is meaningful only in that case.
    /// </summary>
    private System.Windows.Forms.SaveFileDialog saveFileDialog1;
    private System.Windows.Forms.Button btnChangeMk5Clock;
    private System.Windows.Forms.Label label44;
    private System.Windows.Forms.TextBox tbServiceConnectLink;
    private System.Windows.Forms.Button btnServiceConnectLink;
    private System.Windows.Forms.Button btnControllerOperative;
    private System.Windows.Forms.GroupBox groupBox16;
    private System.Windows.Forms.RichTextBox richTextBox2;
    private System.Windows.Forms.GroupBox groupBox15;
    private System.Windows.Forms.PictureBox pictureBox5;
    private System.Windows.Forms.PictureBox pictureBox4;
    private System.Windows.Forms.PictureBox pictureBox6;
    private System.Windows.Forms.GroupBox groupBox17;
    private System.Windows.Forms.GroupBox groupBox18;
    private System.Windows.Forms.Label label41;
    private System.Windows.Forms.TabPage tabCiCommissioning;
    private System.Windows.Forms.SplitContainer splitCiComm;
    private System.Windows.Forms.Integration.ElementHost ehCiCommissioning;
    private Main.Commissioning.UcErrorPanel ucCiCommErrors;
    private System.Windows.Forms.ToolStrip tsCiComm;
    private System.Windows.Forms.ToolStripButton tbtCiOpenController;
    private System.Windows.Forms.ToolStripButton tbtCiConnect;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
    private System.Windows.Forms.ToolStripButton tbtCiSaveController;
    private System.Windows.Forms.ToolStripButton tbtCiDownload;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
    private System.Windows.Forms.TabPage tabWeekTimers;
    private System.Windows.Forms.ToolStrip tsWeekTimers;
    private System.Windows.Forms.ToolStripButton tbtWeekTimersOpenController;
    private System.Windows.Forms.ToolStripButton tbtWeekTimersConnect;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
    private System.Windows.Forms.ToolStripButton tbtWeekTimersSaveController;
    private System.Windows.Forms.ToolStripButton tbtWeekTimersDownload;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
    /// <summary>
    /// Week timer user control from Main.UserControls, hosted directly on its tab rather than
    /// through an ElementHost.
    /// </summary>
    private Main.UserControls.ucWeekTimers ucWeekTimers;
    private System.Windows.Forms.Label label45;
    private System.Windows.Forms.CheckBox cbUpdateTestSettings;
    private System.Windows.Forms.PictureBox pictureBox7;
    private System.Windows.Forms.TabControl tabsRepair;
    private System.Windows.Forms.TabPage tabBootToRun;
    private System.Windows.Forms.TabPage tabResetIP;
    private System.Windows.Forms.GroupBox groupBox19;
    private System.Windows.Forms.RichTextBox richTextBox3;
    private System.Windows.Forms.PictureBox pictureBox8;
    private System.Windows.Forms.GroupBox groupBox20;
    private System.Windows.Forms.PictureBox pictureBox9;
    private System.Windows.Forms.Label label49;
    private System.Windows.Forms.Label label48;
    private System.Windows.Forms.Label label47;
    private System.Windows.Forms.CheckBox cbCheckSerialAndModel;
    private System.Windows.Forms.Panel pnlPnvDownload;
    private System.Windows.Forms.CheckBox cbDoPnvDownload;
    private System.Windows.Forms.Label label37;
    private System.Windows.Forms.Label label23;
    private System.Windows.Forms.TextBox txtPnvOutputFolder;
    private System.Windows.Forms.Button btnPnvOutputFolder;
    private System.Windows.Forms.TextBox txtPnvInputFolder;
    private System.Windows.Forms.Button btnPnvInputFolder;
    private System.Windows.Forms.Button btnAutosetConfiguration;
    private System.Windows.Forms.Button btnManuallySetSerial;
    private System.Windows.Forms.Label label46;
    private System.Windows.Forms.TextBox txtPnvSerialNumberRegex;
    private System.Windows.Forms.TextBox txtPnvMaterialDescriptionRegex;
    private System.Windows.Forms.Label label50;
    private System.Windows.Forms.Button btnRefresh;
    private System.Windows.Forms.Button btnUploadSpm;
    private System.Windows.Forms.Button btnDownloadSpm;
    private System.Windows.Forms.TabPage tabUpdateCOP;
    /// <summary>
    /// Declared internal, so other classes in the same assembly can reach this button, for example
    /// to enable or disable it.
    /// </summary>
    internal System.Windows.Forms.Button btnStartUpdateCOP;
    private System.Windows.Forms.Label label51;
    private System.Windows.Forms.RichTextBox rtbUpdateCOP;
    private System.Windows.Forms.RichTextBox rtbAutoBootToRun;
    private System.Windows.Forms.RichTextBox rtbManualBootToRun;
    private System.Windows.Forms.CheckBox cbUpdateCOP;
    private System.Windows.Forms.GroupBox groupBox14;
    private System.Windows.Forms.Label lblCOPVersionSwipe;
    private System.Windows.Forms.Label lblCOPVersionTouch3GOriginal;
    private System.Windows.Forms.TabPage tabAutoBootToRun;
    private System.Windows.Forms.TabPage tabHardwareTest;
    private System.Windows.Forms.Button btnAutoStartBootToRun;
    private System.Windows.Forms.Label label53;
    private System.Windows.Forms.ToolStripStatusLabel lblBootToRunActive;
    private System.Windows.Forms.Button btnPrepareAutomaticDownload;
    private System.Windows.Forms.Button btnPrepareManualDownload;
    private System.Windows.Forms.Button btnEraseSoftwareLog;
    private System.Windows.Forms.FlowLayoutPanel flpButtons;
    private System.Windows.Forms.Button btnConfigMakeMapping;
    /// <summary>
    /// DevExpress SimpleButton controls for the test program and run-in actions; they raise Click
    /// like standard buttons.
    /// </summary>
    private DevExpress.XtraEditors.SimpleButton btnDownloadTestProgramExpansions;
    private DevExpress.XtraEditors.SimpleButton btnSaveTestReportMain;
    private DevExpress.XtraEditors.SimpleButton btnDownloadTestProgram;
    private System.Windows.Forms.GroupBox gbDownloadTestProgram;
    private System.Windows.Forms.GroupBox gbTestMain;
    private System.Windows.Forms.Button btnChangeMachineGUID;
    private System.Windows.Forms.Label lblCOPVersionTouch3GUpdated;
    private System.Windows.Forms.Label lblCOPVersionTouch4GUpdated;
    private System.Windows.Forms.TabPage tabUpgrade;
    private System.Windows.Forms.Label label54;
    private System.Windows.Forms.Label label55;
    private System.Windows.Forms.Label label68;
    private System.Windows.Forms.Label label69;
    private System.Windows.Forms.Label label70;
    private System.Windows.Forms.Label label71;
    private System.Windows.Forms.Label label72;
    private System.Windows.Forms.Label label73;
    private System.Windows.Forms.GroupBox gbTestExpanions;
    private System.Windows.Forms.GroupBox gbFeedbackMainController;
    private System.Windows.Forms.GroupBox gbFeedbackExpanions;
    private DevExpress.XtraEditors.SimpleButton btnSaveTestReportExpanions;
    private DevExpress.XtraEditors.SimpleButton btnStartRunInTestIO2;
    private DevExpress.XtraEditors.SimpleButton btnStartRunInTestMain;
    private DevExpress.XtraEditors.SimpleButton btnStartAssemblyTest;
    private DevExpress.XtraEditors.SimpleButton btnStopRunInTestMain;
    private DevExpress.XtraEditors.SimpleButton btnStopRunInTestExpanions;
    private System.Windows.Forms.Label label74;
    private System.Windows.Forms.Label label75;
    private System.Windows.Forms.Label label76;
    private System.Windows.Forms.Label label77;
    private System.Windows.Forms.Button btnUpgrade_ShowFilePaspport;
    private System.Windows.Forms.Button btnUpgrade_ShowControllerPaspport;
    private System.Windows.Forms.Button btnUpgradeFile;
    private System.Windows.Forms.Button btnUpgradeController;
    private System.Windows.Forms.Button btnEraseRtxViewLog;
    private DevExpress.XtraEditors.SimpleButton btnAssemblySkipTest;
    /// <summary>
    /// Minimum serial-length input, paired with tbMaxSNlength; the two are separate controls, so
    /// each keeps its own range and value.
    /// </summary>
    private System.Windows.Forms.NumericUpDown tbMinSNlength;
    private System.Windows.Forms.Label label42;
    private System.Windows.Forms.Label label52;
    private System.Windows.Forms.Label lblTestController;
    /// <summary>
    /// DevExpress picture editor used for the test controller image.
    /// </summary>
    private DevExpress.XtraEditors.PictureEdit peTestController;
    private System.Windows.Forms.Label lblWarning;
    /// <summary>
    /// DevExpress hyperlink label for warning text; a click on a link raises its hyperlink event
    /// instead of a plain label click.
    /// </summary>
    private DevExpress.XtraEditors.HyperlinkLabelControl hllblWarningText;
    private System.Windows.Forms.CheckBox cbRetainLss;
    private System.Windows.Forms.Button btnUploadLss;
    private System.Windows.Forms.Button btnDownloadLss;
    private System.Windows.Forms.Label label57;
    private System.Windows.Forms.NumericUpDown tbVSDtimeout;
    private System.Windows.Forms.Label label58;
    private System.Windows.Forms.Label lblCOPVersionTouch4GOriginal;
    /// <summary>
    /// DevExpress file explorer assistant together with the two tree lists and the tree list
    /// extension it works with.
    /// </summary>
    private DevExpress.XtraDialogs.FileExplorerAssistant fileExplorerAssistant1;
    private DevExpress.XtraTreeList.TreeList treeList1;
    private DevExpress.XtraTreeList.TreeList treeList2;
    private DevExpress.XtraDialogs.FileExplorerExtensions.TreeListExtension treeListExtension3;
    private System.Windows.Forms.Label lblSecurityMessage;
    private System.Windows.Forms.GroupBox grpSecurityStatus;
    private System.Windows.Forms.Button btnEnableCyberSecurity;
    private System.Windows.Forms.Button btnDisableCyberSecurity;
    private System.Windows.Forms.Label lblSecurityStatus;
    /// <summary>
    /// Customer password group and the password export button, alongside the security status
    /// controls above.
    /// </summary>
    private System.Windows.Forms.GroupBox grpCustomerPasswords;
    private System.Windows.Forms.Button btnExportPasswords;

    #endregion Controls

}
