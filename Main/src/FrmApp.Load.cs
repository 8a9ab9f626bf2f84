/*
 * Builds the main window and tears it down in one of two exclusive modes, PDP or Speci5, chosen by
 * the constructor's isPdp flag. The constructor loads the settings for that mode, opens a daily
 * trace log, makes sure the temp folder exists and copies timeouts into static FTP and scan
 * fields. The Load handler hides the form behind a splash screen and starts loading the data and
 * text cores. Both core events reach Cores_LoadedCore, which runs Init on the form's thread only
 * once both cores are finished. Init fills the language lists, loads settings and databases, runs
 * the licence boot check and removes the tabs the mode does not use. FormClosed saves settings and
 * closes the databases and the text core.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Main.Properties;
using Main.Commissioning;
using Main.Commissioning.ES;
using Main.Commissioning.Gateway;
using Main.Commissioning.Competitor_Interface;
using Main.Forms;
using System.Threading;


using obritia.be.Mk5LibCom;
using Mk5LibCom.COP;

using telvedor;
using telvedor.sql;
using telvedor.Ixnera;
using telvedor.Common.ServiceFileUploader;
using telvedor.Common.ProductLicence;
using telvedor.Helpers;
using Resources = Main.Properties.Resources;

namespace Main
{
    public partial class FrmApp : Form, IMainForm
    {
        /// <summary>
        /// Databases held by the form. FormClosed closes every entry and skips nulls. Init opens
        /// the options tab in Speci5 mode when this list is still empty after settings and
        /// arguments are loaded.
        /// </summary>
        private readonly List<ClsDs5> databases = new List<ClsDs5>();
        private readonly Mk5UdpSender udpSender = new Mk5UdpSender();
        private int ProdConnGen = -1;
        private readonly ClsFieldControlFactory_WPF FieldControlFactory = new ClsFieldControlFactory_WPF();

        #region MaxSlaves

        /// <summary>
        /// Gives the slave limit for each Mk5 licence. Here the number in the name matches the
        /// count, so ES_16v allows 16 slaves. A licence not listed has no entry.
        /// </summary>
        private readonly Dictionary<Mk5LicenceType, int> MaxSlavesPerMk5Licence =
            new Dictionary<Mk5LicenceType, int>
            {
                { Mk5LicenceType.EQ_2i, 2 },
                { Mk5LicenceType.EQ_4i, 4 },
                { Mk5LicenceType.EQ_6i, 6 },
                { Mk5LicenceType.ES_6d, 6 },
                { Mk5LicenceType.ES_16v, 16 }
            };

        /// <summary>
        /// The number in a CTS licence name is not the slave count: EQ_65 (EQ-ECO 2) allows 2 and
        /// EQ_63 (EQ-ECO 6) allows 6.
        /// </summary>
        private readonly Dictionary<CTSLicenceType, int> MaxSlavesPerCTSLicence =
            new Dictionary<CTSLicenceType, int>
            {
                { CTSLicenceType.EQ_65, 2 },
                { CTSLicenceType.EQ_66, 4 },
                { CTSLicenceType.EQ_63, 6 },
                { CTSLicenceType.ES_82, 6 },
                { CTSLicenceType.EQ_61, 2 },
                { CTSLicenceType.EQ_62, 4 },
                { CTSLicenceType.EQ_64, 6 },
                { CTSLicenceType.EQ_70, 4 },
                { CTSLicenceType.EQ_71, 10 }
            };

        #endregion

        #region properties

        /// <summary>
        /// Assigning null clears the family, program, controller and OS fields and hides the logo.
        /// Any other value refills them from the family's source and the selected model. The setter
        /// reads CurrModel and CurrModelGen.Gen, so a model and a generation must be selected
        /// before a non-null family is assigned.
        /// </summary>
        private aClsFamily Family
        {
            get => m_family;
            set
            {
                m_family = value;
                if (value == null)
                {
                    tbFamily.Text = string.Empty;
                    tbProgram.Text = string.Empty;
                    tbController.Text = string.Empty;
                    lblOperatingSystem.Text = string.Empty;
                    pbBrand.Visible = false;
                    return;
                }

                // m_family is assigned before this line, so Family already returns the new value
                // here.
                tbFamily.Text = Family.Source.Name;

                var currModel = Family.Models[CurrModel.Model, CurrModelGen.Gen];
                // The combination is looked up by application file name and master code. When none
                // exists, the OS label stays empty rather than showing stale text.
                var combination = activeDb.Download_Combinations[m_family.Source.App.FileName, currModel.Master.Code];
                if (combination == null)
                {
                    lblOperatingSystem.Text = string.Empty;
                }
                else
                {
                    lblOperatingSystem.Text = combination.Bs5;
                }

                // The program text is the file name and description followed by the code source.
                // Test applications get yellow text on tomato and a TESTVERSION tag. The else
                // branch resets the colours, so a test family shown earlier does not leave its
                // colouring behind.
                tbProgram.Text =
                    $"{Family.Source.App.FileNameAndDescription} {Family.Source.App.Info.CodeSource}";
                if (Family.Source.App.IsTestApplication)
                {
                    tbProgram.ForeColor = Color.Yellow;
                    tbProgram.BackColor = Color.Tomato;
                    tbProgram.Text += "   | TESTVERSION |";
                }
                else
                {
                    tbProgram.ForeColor = SystemColors.ControlText;
                    tbProgram.BackColor = SystemColors.Control;
                }

                tbController.Text = currModel.Master.Variant;
                try
                {
                    // The brand bytes are decoded as an image. If that fails, for example because
                    // the bytes are null or not an image, the catch draws the brand name in black
                    // on a blank bitmap the size of the box.
                    pbBrand.Image = Image.FromStream(new MemoryStream(currModel.Brand.BrandLogo_gif));
                }
                catch
                {
                    pbBrand.Image = new Bitmap(pbBrand.Width, pbBrand.Height);
                    var g = Graphics.FromImage(pbBrand.Image);
                    g.DrawString(currModel.Brand.Name, Font, Brushes.Black, 0f, 0f);
                }

                // An image 10 pixels wide or less is hidden, so an 8-pixel logo is hidden and a
                // 120-pixel logo is shown. The fallback bitmap takes the box width, so it shows
                // whenever the box is wider than 10.
                pbBrand.Visible = pbBrand.Image.Width > 10;
            }
        }

        /// <summary>
        /// Yields the active expansions whose module type is in Cte.CANModules. The Where is lazy,
        /// so each enumeration filters the current Family again. With no family or no source, the
        /// result is an empty list.
        /// </summary>
        private IEnumerable<ClsExpansion> FamilyCANModules
        {
            get
            {
                if (Family?.Source == null)
                {
                    return new List<ClsExpansion>();
                }

                return Family.Source.Hardware.Expansions
                    .Where(exp => Cte.CANModules.Contains(exp.ModuleType) && exp.IsActive);
            }
        }

        /// <summary>
        /// True only in PDP mode when the retrieve combo text is exactly "File Server". The
        /// comparison is ordinal, so a difference in case or spacing gives false.
        /// </summary>
        private bool IsFileServerDownload => isPdp && cboRetrieveProductDef.Text == "File Server";

        /// <summary>
        /// With no family, the relay test is built without a setting or texts. Otherwise it gets
        /// the general setting at SDO index 0x2435 and the text set chosen below.
        /// </summary>
        private IRelaisTest ManualRelaisTest
        {
            get
            {
                if (Family == null)
                {
                    return new ManualRelaisTest();
                }

                // SingleOrDefault returns null when no setting has that index and throws
                // InvalidOperationException when more than one does.
                var sdo = Family.Source.GenSettings.Nodes.Cast<ClsFuncGenSett>()
                    .ToList()
                    .SingleOrDefault(f => f.GenSettDef.SdoIndexValue == 0x2435);

                // Mk5 applications use the Mk5 texts; the others use the Mk5s texts.
                var textType = Family.Source.App.IsMk5
                    ? eTextType.Mk5
                    : eTextType.Mk5s;

                return new ManualRelaisTest(sdo, tc5.Texts(textType));
            }
        }

        /// <summary>
        /// Casting a null selection gives null, so this is null while no model is selected.
        /// </summary>
        private ClsUsedModelLinking CurrModel => (ClsUsedModelLinking)cbModel.SelectedItem;

        private ClsUsedGeneration CurrModelGen
        {
            get
            {
                // An index of -1 means nothing is selected, and null is returned instead of
                // casting.
                if (cbGeneration.SelectedIndex < 0)
                {
                    return null;
                }

                return (ClsUsedGeneration)cbGeneration.SelectedItem;
            }
        }

        private ClsLanguage TestLanguage
        {
            get
            {
                // With no test language selected, the text core's "EN" language is used, so
                // callers get a language once Cores is loaded.
                if (cboTestLanguage.SelectedIndex < 0)
                {
                    return Cores.Tc5.Languages["EN"];
                }

                return (ClsLanguage)cboTestLanguage.SelectedItem;
            }
        }

        public string ProductName { get; private set; }
        public string ProductVersion { get; private set; }
        public string ProductDescription { get; private set; }

        /// <summary>
        /// Cores_LoadedCore checks this to ignore any core event that arrives while the other core
        /// is still loading.
        /// </summary>
        public bool CoresAreLoaded => Cores.IsDc5LoadingFinished && Cores.IsTc5LoadingFinished;

        /// <summary>
        /// The log folder next to the executable. It holds the daily trace files and, in Speci5
        /// mode, output.log.
        /// </summary>
        private string TraceFolder => Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "log");

        #endregion

        /// <summary>
        /// Creates only the cancellation source. Controls and settings are set up by the other
        /// constructor.
        /// </summary>
        public FrmApp()
        {
            cancellationTokenSource = new CancellationTokenSource();
        }

        /// <summary>
        /// Steps run in this order. Settings are loaded first because the FTP and scan timeouts
        /// below read settingsHandler. If loading them fails, a message is shown and the
        /// application exits. The later block that reads settingsHandler swallows its own error.
        /// </summary>
        public FrmApp(string productName, string productVersion, string productDescription, bool isPdp,
            params string[] databases)
        {
            // isSpeci5 is always the opposite of isPdp, so later branches test one flag or the
            // other and never both modes at once.
            this.isPdp = isPdp;
            isSpeci5 = !isPdp;

            try
            {
                // The COP settings reload is in the same try as the settings handler, so a failure
                // in either shows the message and exits.
                COPVersion.ReloadSettings();

                if (isPdp)
                {
                    settingsHandler = new PdpSettingsHandler();
                }
                else
                {
                    settingsHandler = new Speci5SettingsHandler();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                // After Exit and return, the form never gets its components, because
                // InitializeComponent below is skipped.
                Application.Exit();
                return;
            }

            InitializeComponent();

            ProductName = productName;
            ProductVersion = productVersion;
            ProductDescription = productDescription;
            argumentDatabases = databases;
            richTextBox2.Rtf = Resources.BootToRunInstructionsTouch;
            richTextBox3.Rtf = Resources.BootToRunInstructionsSwipe;
            rtbAutoBootToRun.Rtf = Resources.AutoBootToRun;
            rtbManualBootToRun.Rtf = Resources.ManualBootToRun;
            rtbUpdateCOP.Rtf = Resources.COPUpdate;
            // The Cs5 file list orders its items through lvwColumnSorter, so sort changes go
            // through that object.
            lvwColumnSorter = new Classes.ListViewColumnSorter();
            lvCs5Files.ListViewItemSorter = lvwColumnSorter;

            // Auto-scroll is turned on for every main tab, so pages larger than the window can
            // scroll.
            for (var i = 0; i < tabControlMain.TabPages.Count; i++)
            {
                tabControlMain.TabPages[i].AutoScroll = true;
            }

            Text = ProductName + " " + ProductVersion;
            lblProductName.Text = ProductName;
            lblProductVersion.Text = "Version = " + ProductVersion;
            btnPrepareManualDownload.Visible = isPdp;
            // These checkboxes start visible only if cbDownload is already checked in the designer
            // state at this point.
            cbDownloadOS_P_App_Http.Visible = cbDownload.Checked;
            cbUpdateCOP.Visible = cbDownload.Checked;

            try
            {
                // The log folder is created, files older than ten days are deleted, and today's
                // trace file is added as a listener. A failure only disables logging and startup
                // continues, unlike the temp folder failure below, which exits.
                CreateFolder(TraceFolder);
                CleanUpFolder(TraceFolder, DateTime.Now.AddDays(-10));

                traceListener = CreateTraceListener(TraceFolder);
                Trace.Listeners.Add(traceListener);
            }
            catch (UnauthorizedAccessException)
            {
                MessageBox.Show("Logging is disabled: Unauthorized access.");
            }
            catch (Exception e)
            {
                MessageBox.Show("Logging is disabled: " + e.Message);
            }

            try
            {
                // The temp folder must be writable. If it cannot be created, the application
                // exits.
                if (!Directory.Exists(Cte.TempPath))
                {
                    Directory.CreateDirectory(Cte.TempPath);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message +
                                "\n\nPlease check if you have write access to your temporary folder!");
                Application.Exit();
                return;
            }


            // Every "ES" in these three captions is replaced with GlobalVar.txtES.
            tabEsCompCommissioning.Text = tabEsCompCommissioning.Text.Replace("ES", Classes.GlobalVar.txtES);
            tabEsDryerCommissioning.Text = tabEsDryerCommissioning.Text.Replace("ES", Classes.GlobalVar.txtES);
            ehESCommissioning.Text = ehESCommissioning.Text.Replace("ES", Classes.GlobalVar.txtES);

            try
            {
                // This block comes after InitializeComponent because it reads tbResetTimeout. The
                // values go into static fields of Mk5FtpSender and ScanListener, so they apply to
                // every sender and scan.
                Mk5FtpSender.SocketTimeOut = (int)settingsHandler.ExtraSettings.TcpTimeOut;
                Mk5FtpSender.allowPing = settingsHandler.ExtraSettings.AllowPing;
                Mk5FtpSender.verify = settingsHandler.ExtraSettings.VerifyFTP;
                Mk5FtpSender.numberOf1secLoops = (int)tbResetTimeout.Value;
                ScanListener.BCTimeout = settingsHandler.ExtraSettings.ScanTimeOut;
            }
            catch (Exception)
            {
            }

            cancellationTokenSource = new CancellationTokenSource();

            Core5Funcs.CleanUpTempFolder();
        }

        /// <summary>
        /// A missing folder is created, together with any missing parent folders. An existing
        /// folder is left as it is.
        /// </summary>
        private void CreateFolder(string folder)
        {
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
        }

        /// <summary>
        /// Only files directly in the folder are checked. A file is deleted when its last write
        /// time is strictly before the cutoff: with a cutoff ten days back, an 11-day-old file is
        /// deleted and a 9-day-old file is kept.
        /// </summary>
        private void CleanUpFolder(string folder, DateTime maxLastWriteTime)
        {
            foreach (var file in Directory.GetFiles(folder))
            {
                var fileInfo = new FileInfo(file);
                if (fileInfo.LastWriteTime < maxLastWriteTime)
                {
                    Core5Funcs.DeleteFile(file);
                }
            }
        }

        private TextWriterTraceListener CreateTraceListener(string folder)
        {
            // There is one file per day, named with the yyyy-MM-dd pattern. FileMode.Append
            // creates the file or continues it, so several starts on the same day write to the
            // same file. The stream stays open inside the returned listener.
            var filename = DateTime.Now.ToString("yyyy-MM-dd") + ".txt";
            var path = Path.Combine(folder, filename);

            var stream = new FileStream(path, FileMode.Append);
            return new TextWriterTraceListener(stream);
        }

        private void FrmApp_Load(object sender, EventArgs e)
        {
            // The main form stays hidden while the splash shows. Init makes it visible once setup
            // is done.
            Visible = false;

            ShowSplashForm();

            // Speci5 also writes output.log. FileMode.Create truncates it, so it holds only the
            // current session. Any failure here is ignored.
            if (!isPdp)
            {
                try
                {
                    var logPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "log");
                    if (!Directory.Exists(logPath))
                    {
                        Directory.CreateDirectory(logPath);
                    }

                    var filePath = Path.Combine(logPath, "output.log");
                    var stream = new FileStream(filePath, FileMode.Create);

                    var txtListener = new TextWriterTraceListener(stream);

                    Trace.Listeners.Add(txtListener);
                }
                catch
                {
                }
            }

            formSplash.StatusText = "Loading Core files";
            // Loading starts first, and then both core events and the static loading-item event
            // are hooked up. The loading-item event only updates the splash status.
            Cores = ClsCores.LoadCoresInBackground(false);
            Cores.LoadedData_Core += Cores_LoadedCore;
            Cores.LoadedText_Core += Cores_LoadedCore;
            ClsDc5.eLoadingItem += LoadingItem;

            // The uploader and download tracker are created unless Mk5trukenDoosContains reports
            // "DisableServiceFileUploader". In that case both fields keep their current values.
            if (!Core5Funcs.Mk5trukenDoosContains("DisableServiceFileUploader"))
            {
                _uploadHandler = new ServiceFileUploaderHandler("PDP_Speci5", Classes.GlobalVar.UploadDirectory,
                    Classes.GlobalVar.Endpoint, Classes.GlobalVar.Scope);
                _downloadTracker = new DownloadDataTracker(_uploadHandler);
            }
        }

        private void LoadingItem(string text)
        {
            // Invoke runs the status update on the form's thread and blocks the caller until it is
            // done.
            Invoke(new Action(() => { formSplash.StatusText = text; }));
        }

        /// <summary>
        /// The data-core and text-core events both arrive here.
        /// </summary>
        private void Cores_LoadedCore(object sender, EventArgs e)
        {
            // The loop body always returns, so this acts as an if: the call stops while either
            // core is still loading.
            while (!CoresAreLoaded)
            {
                return;
            }

            // Loading finished but a core is missing. The message is shown, then the splash and
            // this form are closed on the form's thread.
            if (Cores.Dc5 == null || Cores.Tc5 == null)
            {
                MessageBox.Show("No core files installed. Please connect to Aiport so the latest core files can be synchronized");
                Invoke(new MethodInvoker(() =>
                {
                    formSplash.Close();
                    Close();
                }));
                return;
            }

            // Init touches controls, so it is run on the form's thread through Invoke.
            Invoke(new Action(() => { Init(); }));
        }

        private void Init()
        {
            // Each text-core language is added to the test-language combo and the three language
            // combos, and all four show the Name property.
            foreach (ClsLanguage lang in Cores.Tc5.Languages)
            {
                cboTestLanguage.Items.Add(lang);
                cbLanguage1.Items.Add(lang);
                cbLanguage2.Items.Add(lang);
                cbLanguage3.Items.Add(lang);

                cboTestLanguage.DisplayMember = cbLanguage1.DisplayMember =
                    cbLanguage2.DisplayMember = cbLanguage3.DisplayMember = "Name";
            }

            // Shows the data-core version and the text-core edition and revision joined by a dot,
            // so edition 4 with revision 2 reads "4.2".
            lblDc5Tc5.Text =
                $"Data_Core = {Cores.Dc5.History.Version}\n\nText_Core = {Cores.Tc5.Info.Edition}.{Cores.Tc5.Info.Revision}";

            LoadSettings();
            // Databases given as arguments are appended after LoadSettings. The settings are then
            // saved and the program, download and database views are refreshed.
            if (argumentDatabases.Length > 0)
            {
                AppendDatabases(new List<string>(argumentDatabases));
                UpdateSettings();
                RefreshProgramSettings();
                RefreshDownloadSettings();
                RefreshDatabaseLoadedLabel();
            }

            if (isSpeci5 && databases.Count == 0)
            {
                tabControlMain.SelectedTab = tabOptions;
            }

            // These tool-strip items follow the checkbox states that LoadSettings has just
            // restored.
            btnStartUpdateCOP.Enabled = cbUpdateCOP.Checked;
            tsRelaisTest.Visible = cbRelaisTest.Checked;
            tssSensorTest.Visible = cbSensorTest.Checked || cbSensorOneByOneTest.Checked;
            tssAlwaysDownloadOS.Visible = cbDownloadOS_P_App_Http.Checked;

            AddMessage("download always os: " + cbDownloadOS_P_App_Http.Checked);
            AddMessage("Relaistest: " + cbRelaisTest.Checked);
            AddMessage("Sensortest: " + (cbSensorTest.Checked || cbSensorOneByOneTest.Checked));
            AddMessage("Expansiontest: " + cbExpansionTest.Checked);

            // The local reports tab is removed in both modes.
            tabControlMain.TabPages.Remove(tabLocReports);

            if (isSpeci5)
            {
                tabDownload.SelectedTab = tpConfiguration;
                tabDownload.TabPages.Remove(tabAutomatic);
                splitLocReport.Visible = false;

                // Speci5 turns every test off, forces download on and sets the test mode to
                // "Operative", overriding the loaded settings.
                cbExpansionTest.Checked = cbSensorTest.Checked = cbRelaisTest.Checked = cbSensorOneByOneTest.Checked = false;
                cbDownload.Checked = true;
                cboTestMode.Text = "Operative";

                // The boot check receives the text core's last save, the data core's last known
                // date and the build date. If it fails, the form closes and the rest of Init is
                // skipped.
                if (!ClsBootSeq.CheckBoot(true, eCheckLocation.Speci5Start, new DateTime[]
                        { Cores.Tc5.Info.LastSave, Cores.Dc5.History.LastKnownDate, Cte.BuildDate }))
                {
                    Close();
                    return;
                }

                btnGetFromServConnect.Visible = true;
                btnFileMakeMapping.Visible = btnConfigMakeMapping.Visible = true;

                lblProgramLicence.Text = "Licence will expire in " +
                                         ClsBootSeq.BootSectorDagen() + " days";
                RebuildCbHelptext();

                groupInfoText.Visible = true;
                groupUnitSett.Visible = true;
                // The unit settings control gets the data core and the settings stored in
                // Settings.Default.UnitSettings, and is then rebuilt.
                ucUnitSettings1.Dc5 = Cores.Dc5;
                ucUnitSettings1.UnitSettings = new ClsUnitSettings(Settings.Default.UnitSettings, Cores.Dc5, true);
                ucUnitSettings1.Rebuild();
            }


            if (isPdp)
            {
                // PDP mode removes the licence, upload, options and tools tabs and the tool pages
                // inside them.
                tabDownload.TabPages.Remove(tabLicence);
                tabControlMain.TabPages.Remove(tabUpload);
                tabControlMain.TabPages.Remove(tabOptions);
                tabDownload.TabPages.Remove(tabPageFile);
                tabDownload.TabPages.Remove(tabDownloadValues);
                tabControlMain.TabPages.Remove(tabTools);
                tabControlTools.TabPages.Remove(tabRemoteControl);
                tabControlTools.TabPages.Remove(tabSecurity);
                tabControlTools.TabPages.Remove(tabWeekTimers);
                tabControlTools.TabPages.Remove(tabEsCompCommissioning);
                tabControlTools.TabPages.Remove(tabEsDryerCommissioning);
                tabControlTools.TabPages.Remove(tabGwCommissioning);
                tabControlTools.TabPages.Remove(tabCiCommissioning);
                tabControlTools.TabPages.Remove(tabControllerInfo);
                tabDownload.TabPages.Remove(tabUpgrade);
                tabsRepair.TabPages.Remove(tabHardwareTest);

                // The configuration tab is kept only when the PDP extra settings allow a manual
                // download.
                if (!settingsHandler.ExtraSettings.AllowManualDownload)
                {
                    tabDownload.TabPages.Remove(tpConfiguration);
                }

                // The licence check runs unless the "PDP_No_License" marker is present. With the
                // marker, the licence group is hidden instead.
                if (!Core5Funcs.Mk5trukenDoosContains("PDP_No_License"))
                {
                    if (!ClsBootSeq.CheckBoot(true, eCheckLocation.PdpStart, new DateTime[]
                            { Cores.Tc5.Info.LastSave, Cores.Dc5.History.LastKnownDate, Cte.BuildDate }))
                    {
                        Close();
                        return;
                    }

                    lblProgramLicence.Text = "Licence will expire in " +
                                             ClsBootSeq.BootSectorDagen() + " days";
                }
                else
                {
                    groupProgramLicence.Visible = false;
                }

                // The power-user marker adds back the options tab removed above, selects it and
                // disables btChangeProgramSettings.
                if (Core5Funcs.Mk5trukenDoosContains("PDP_Power_User"))
                {
                    tabControlMain.TabPages.Add(tabOptions);
                    tabControlMain.SelectedTab = tabOptions;
                    tabOptions.Show();
                    btChangeProgramSettings.Enabled = false;
                }
            }

            // The download and test checkboxes are shown only in PDP mode. The lines below split
            // the other options between the two modes.
            cbDownload.Visible =
                cbRelaisTest.Visible =
                    cbExpansionTest.Visible =
                        cbSensorTest.Visible = cbSensorOneByOneTest.Visible = isPdp;

            cbDisableDownloadplus.Visible = isSpeci5;
            cbAllowManualDownload.Visible = isPdp;
            cbUseTestUnits.Visible = isPdp;
            cbRetainLss.Visible = isSpeci5;
            pnlSpecialsFolder.Visible = isPdp;
            pnlPnvDownload.Visible = isPdp;
            groupTestSettings.Visible = isPdp;

            // The selected-controller label starts from the default controller IP.
            lbSelectedController.Text = txtDefaultControllerIP.Text;
            var networkAddress = ScanListener.GetIpOfNetworkCard(settingsHandler.ExtraSettings.CardName);
            lblNetworkCardWrongIp.Visible = networkAddress != null &&
                                            !networkAddress.ToString().StartsWith("192.168.100");

            // The splash stays open until the mode setup is done, and IsBlocked counts it as a
            // second open form until then.
            formSplash.Close();

            Visible = true;

            tsEsCompComm.Show();
            tsEsDryerComm.Show();
            tsGwComm.Show();
            tsCiComm.Show();

            CreateCommissioningScreens();

            using (var g = CreateGraphics())
            {
                float dpiX = g.DpiX;
                // 144 DPI is 150% of the 96 DPI default. At that setting, the passport box is
                // resized to fill the split container minus the logo height, and the right panel's
                // width plus 5 pixels.
                if (dpiX == 144)
                {
                    rtbPassport.Height = splitContainer1.Height - pbCs5Brand.Height;
                    rtbPassport.Width = splitContainer1.Width - splitContainer1.Panel2.Width - 5;
                }
            }

            // datasetTestUnits is created from the SDO definition keyed "260B" with the Mk5 texts,
            // and its value is parsed from the test-units text box.
            datasetTestUnits = (ClsSdoAnaInputUnit)dc5.SdoDefs["260B", true]
                .CreateNewSdo(0, null, null, null, tc5.Texts(eTextType.Mk5));
            datasetTestUnits.FromString(tbTestUnits.Text);

            lblDDTest.Text = "";
            lblMachineStatus.Text = "";

            // The Cs5 folder watch, the automatic configuration and the new-databases pipe thread
            // start last, once the UI is complete.
            MonitorCs5Directory(tbCs5Folder.Text);

            AutosetConfiguration();
            StartNewDatabasesPipeThread();
        }

        /// <summary>
        /// The WPF commissioning screens, in a method of their own: Mono compiles a method whole,
        /// and it has no WPF, so Init must not name their types.
        /// </summary>
        private void CreateCommissioningScreens()
        {
            // Each WPF control is set as the Child of its host control on the matching tab.
            ucEsCompComm = new UcEsCompCommissioning();
            ehESCommissioning.Child = ucEsCompComm;
            ucEsDryerComm = new UcEsDryerCommissioning();
            ehESDryerCommissioning.Child = ucEsDryerComm;
            ucGwComm = new UcGwCommissioning();
            ehGwCommissioning.Child = ucGwComm;
            ucCiComm = new UcCiCommissioning();
            ehCiCommissioning.Child = ucCiComm;
        }

        public bool IsBlocked()
        {
            // When called from another thread, the method runs itself again on the form's thread
            // and returns that result.
            if (InvokeRequired)
            {
                return (bool)Invoke(new Func<bool>(() => { return IsBlocked(); }));
            }

            // && binds before ||. The form is blocked when it is visible but cannot take focus, or
            // when any other form is open. For example, while the splash is up there are two open
            // forms, so the result is true.
            return Visible && !CanFocus || Application.OpenForms.Count > 1;
        }

        private void ShowSplashForm()
        {
            // The splash shows the product name, version and description and uses this form's
            // icon.
            formSplash = new FrmSplash(ProductName, ProductVersion, ProductDescription);
            formSplash.Icon = Icon;
            formSplash.Show();
        }

        private void FrmApp_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Settings are saved first, before the databases and the text core are closed. The Tc5
            // core is closed only if it was loaded.
            UpdateSettings();

            foreach (var db in databases)
            {
                db?.Close(true);
            }

            if (Cores != null && Cores.Tc5 != null)
            {
                Cores.Tc5.Close();
            }

            // The event is static: left subscribed, the next core load would call this closed form.
            ClsDc5.eLoadingItem -= LoadingItem;

            // Boot-to-run is stopped by calling its button's click handler directly with this
            // event's arguments.
            btStopBootToRun_Click(sender, e);
        }

        private void tabDownload_DrawItem(object sender, DrawItemEventArgs e)
        {
            // A negative index means there is no tab to draw, so nothing is drawn.
            if (e.Index < 0)
            {
                return;
            }

            var tp = tabDownload.TabPages[e.Index];
            DrawTab(tp, tabDownload.SelectedIndex == e.Index, e);
        }

        private void DrawTab(TabPage tp, bool Selected, DrawItemEventArgs e)
        {
            Brush textBrush;
            if (Selected)
            {
                // The selected tab gets a vertical gradient from dark goldenrod to goldenrod, with
                // white text.
                e.Graphics.FillRectangle(new LinearGradientBrush(e.Bounds, Color.DarkGoldenrod, Color.Goldenrod, 90f),
                    e.Bounds);
                textBrush = Brushes.White;
            }
            else
            {
                // The gradient rectangle starts one pixel above the origin and is one pixel
                // taller. It blends from the page's back colour to the control colour at 270
                // degrees, and the fill still covers e.Bounds.
                var r = new Rectangle(0, -1, e.Bounds.Width, e.Bounds.Height + 1);
                e.Graphics.FillRectangle(new LinearGradientBrush(r, tp.BackColor, SystemColors.Control, 270f),
                    e.Bounds);
                textBrush = Brushes.Black;
            }

            // The icon is looked up by ImageKey. A missing key gives null and no icon is drawn,
            // but the text below is still offset by the image width plus 5, so all tab captions
            // line up.
            var img = imageList1.Images[tp.ImageKey];

            if (img != null)
            {
                e.Graphics.DrawImage(img, e.Bounds.X + 2, e.Bounds.Y + 1);
            }

            //Then Text
            e.Graphics.DrawString(tp.Text, Font, textBrush, e.Bounds.X + imageList1.ImageSize.Width + 5,
                e.Bounds.Y + 3);
        }

        private void tabcontrolTools_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0)
            {
                return;
            }

            var tp = tabControlTools.TabPages[e.Index];
            DrawTab(tp, tabControlTools.SelectedIndex == e.Index, e);
        }

        private bool IsSpecialDownload(string serialNumber)
        {
            // True for a serial starting with "s" or "S" whose second character is a digit, so
            // "S123" is true and "SX12" is false. An empty string fails StartsWith, and the &&
            // stops before the index is read.
            return serialNumber.StartsWith("s", StringComparison.InvariantCultureIgnoreCase) &&
                   char.IsDigit(serialNumber, 1);
        }
    }
}
