using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Mk5Common.Logic.Extensions;
using Mk5LibCom.COP;
using Modi5.Classes;
using Modi5.Forms;
using Modi5.Properties;
using Modi5.UserControls;
using obritia.be.Mk5LibCom;
using telvedor;
using telvedor.Common.ServiceFileUploader;
using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using telvedor.sql;

namespace Modi5
{
    /// <summary>
    /// Main form: loads the cores behind the splash, then opens a controller configuration from a
    /// .cs5 file or from the controller, shows its passport, configuration, text resources, free
    /// CSIs and raw object dictionary, and saves it or downloads it to the controller.
    /// </summary>
    public class FrmModi5 : Form
    {
        private ClsAppSettings appSettings;
        private ClsUnitSettings unitSettings;
        private FrmSplash frmSplash;
        private Timer tmrCores;
        private ServiceFileUploaderHandler uploadHandler;
        private DownloadDataTracker downloadTracker;

        private downloadBlocks dlBlocks;
        private aClsController controller;
        private string fileName;

        private MenuStrip menuStrip1;
        private ToolStripMenuItem mnuFile, mnuOpen, mnuSave, mnuSaveAs, mnuController, mnuReadController, mnuDownload, mnuTexts, mnuSearch;
        private TabControl tabControl1;
        private TabPage tabPassport, tabConfiguration, tabTexts, tabCSIs, tabOD;
        private UcPassport ucPassport;
        private UcControllerEditor ucControllerEditor;
        private UcTextResourcesTags ucTextResourcesTags;
        private UcCSIGrid ucCSIGrid;
        private UcFoefel ucFoefel;

        /// <summary>
        /// The data core and text core, loaded in the background at start.
        /// </summary>
        public ClsCores Cores { get; private set; }

        public FrmModi5()
        {
            InitializeComponent();
            // A new program version starts with the settings of the previous one.
            if (Settings.Default.UpgradeRequired)
            {
                Settings.Default.Upgrade();
                Settings.Default.UpgradeRequired = false;
                Settings.Default.Save();
            }
            // The latest COP versions the connection check compares with stay in the user settings.
            COPVersion.ReloadSettings();
        }

        #region start

        /// <summary>
        /// The form stays hidden behind the splash until both cores are loaded.
        /// </summary>
        private void FrmModi5_Load(object sender, EventArgs e)
        {
            Visible = false;
            frmSplash = new FrmSplash();
            frmSplash.Show();
            Cores = ClsCores.LoadCoresInBackground(false);
            tmrCores.Start();

            if (!Core5Funcs.Mk5trukenDoosContains("DisableServiceFileUploader"))
            {
                uploadHandler = new ServiceFileUploaderHandler(GlobalVar.OwnerName, GlobalVar.UploadDirectory, GlobalVar.Endpoint, GlobalVar.Scope);
                downloadTracker = new DownloadDataTracker(uploadHandler);
            }
        }

        private void tmrCores_Tick(object sender, EventArgs e)
        {
            if (!(Cores.IsDc5LoadingFinished && Cores.IsTc5LoadingFinished)) return;
            tmrCores.Stop();
            frmSplash.Close();
            if (Cores.Dc5 == null || Cores.Tc5 == null)
            {
                MessageBox.Show("No core files installed. Please connect to AirPort so the latest core files can be synchronized.");
                Close();
                return;
            }

            appSettings = new ClsAppSettings(Cores);
            if (!string.IsNullOrEmpty(Settings.Default.AppSettings))
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(Settings.Default.AppSettings);
                appSettings = new ClsAppSettings(Cores, doc.DocumentElement);
            }
            // Modi5 edits the whole configuration: module menus and free CSIs need the top level.
            appSettings.AccessLevel = eAccessLevel.Expert;
            unitSettings = new ClsUnitSettings(Settings.Default.UnitSettings2, Cores.Dc5, true);
            Text = string.Format("Modi5 {0} - Data_Core {1} - Text_Core {2}.{3}", Application.ProductVersion, Cores.Dc5.History.Version, Cores.Tc5.Info.Edition, Cores.Tc5.Info.Revision);
            Visible = true;
        }

        private void FrmModi5_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (appSettings != null)
            {
                Settings.Default.AppSettings = appSettings.ToXml(new XmlDocument()).OuterXml;
                Settings.Default.Save();
            }
            downloadTracker?.Dispose();
            uploadHandler?.Dispose();
            Cores?.Tc5?.Close();
            Cores?.Dc5?.ClearTempFiles();
        }

        #endregion

        #region open, save, controller

        /// <summary>
        /// Opens a controller configuration saved in a .cs5 file.
        /// </summary>
        public bool OpenCs5(string path)
        {
            downloadBlocks blocks = downloadBlocks.FromFile(path, out string comment);
            if (blocks == null)
            {
                MessageBox.Show("Could not open " + path + "\n\n" + comment);
                return false;
            }
            Settings.Default.FilePath = path;
            Settings.Default.Save();
            return ShowBlocks(blocks, path);
        }

        /// <summary>
        /// Compiles the configuration, logs the save in the passport and writes the .cs5 file.
        /// </summary>
        public bool SaveCs5(string path)
        {
            if (!UpdateBlocks("[Save]", out _)) return false;
            dlBlocks.SaveToFile(path, "Modi5 " + Application.ProductVersion);
            fileName = path;
            Settings.Default.FilePath = path;
            Settings.Default.Save();
            Text = "Modi5 - " + path;
            return true;
        }

        /// <summary>
        /// Reads the configuration from the controller at the address the connection dialog gives.
        /// </summary>
        public bool ReadFromController()
        {
            if (!Connect()) return false;
            downloadBlocks blocks = downloadBlocks.FromController(Cores, true, true, false, false, false, this);
            return blocks != null && ShowBlocks(blocks, null);
        }

        /// <summary>
        /// Compiles the configuration and writes its object dictionary, its resources when they
        /// changed, and its passport to the controller, which then restarts.
        /// </summary>
        public bool DownloadToController()
        {
            if (controller == null || !Connect()) return false;
            if (!UpdateBlocks("[DL] Modi5", out bool downloadResources)) return false;
            try
            {
                ClsMemoryMap memoryMap = Cores.Dc5.MemoryMaps[dlBlocks.passport.Memorymapcode];
                Mk5FtpSender.WriteStreamToSectorBlock(dlBlocks.block[sectorTypes.od2000].stream, memoryMap, eSectorBlockType.od2000);
                if (downloadResources)
                {
                    Mk5FtpSender.WriteStreamToSectorBlock(dlBlocks.block[sectorTypes.resources].stream, memoryMap, eSectorBlockType.resources);
                }
                Mk5FtpSender.WriteStreamToSectorBlock(dlBlocks.block[sectorTypes.passport].stream, memoryMap, eSectorBlockType.passport);
                Mk5FtpSender.SendReset();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Download failed:\n\n" + ex.Message, "Download", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            downloadTracker?.RecordDownload(dlBlocks, controller, fileName);
            return true;
        }

        /// <summary>
        /// Asks for the addresses, points the communication at them and, unless the check level is
        /// None, checks the COP version of the controller: Error refuses an outdated one.
        /// </summary>
        private bool Connect()
        {
            using (FrmConnection frmConnection = new FrmConnection())
            {
                if (frmConnection.ShowDialog(this) != DialogResult.OK) return false;
            }
            Mk5FtpSender.ControllerIPAddress = Settings.Default.ContIp;
            if (Settings.Default.COPCheckLevel == COPCheckLevel.None) return true;

            var (update, copVersion, _) = COPVersion.COPVersionUpdatedRequired(this, Settings.Default.ContIp, Settings.Default.NetworkCard);
            if (update != COPUpdate.Required) return true;
            bool refuse = Settings.Default.COPCheckLevel == COPCheckLevel.Error;
            MessageBox.Show("The COP of the controller needs an update to " + copVersion + ".", "COP version", MessageBoxButtons.OK, refuse ? MessageBoxIcon.Error : MessageBoxIcon.Warning);
            return !refuse;
        }

        private bool UpdateBlocks(string comment, out bool downloadResources)
        {
            downloadResources = false;
            if (controller == null) return false;
            if (!IsSame.Value(controller.Solve(dlBlocks.passport.InfoText, dlBlocks.passport.BrandName), true))
            {
                MessageBox.Show("Could not compile the controller configuration!");
                return false;
            }
            dlBlocks.passport.AddLog(new Mk5PassportLog
            {
                Program = ePasspProgram.Modi5,
                ProgramVersion = Application.ProductVersion,
                Dc5Version = Cores.Dc5.History.Version,
                Tc5Edition = (ushort)Cores.Tc5.Info.Edition,
                Tc5Revision = (ushort)Cores.Tc5.Info.Revision,
                Comment = comment
            });
            // The passport keeps how the texts and locked IOs are laid out, to read the blocks back.
            dlBlocks.passport.MplOtiTextTypeMap = controller.ResMem.GetMplOtiTexttypeMap();
            dlBlocks.passport.IoLocker = controller.Source.Hardware.IoLocker;
            return dlBlocks.Update(controller, out downloadResources);
        }

        /// <summary>
        /// Builds the controller of the blocks and puts its screens on the tabs.
        /// </summary>
        private bool ShowBlocks(downloadBlocks blocks, string path)
        {
            aClsController newController = blocks.CreateController(appSettings, false, blocks.passport.IsMk5s ? eControllerType.Mk5s : eControllerType.Mk5);
            if (newController == null) return false;
            dlBlocks = blocks;
            controller = newController;
            fileName = path;
            Text = "Modi5 - " + (path ?? blocks.passport.Serialnumber);

            ucPassport?.Dispose();
            ucPassport = new UcPassport(blocks.passport, Cores.Dc5, Cores.Tc5) { Dock = DockStyle.Fill };
            ucPassport.SetController(controller, blocks);
            tabPassport.Controls.Add(ucPassport);

            ucControllerEditor?.Dispose();
            ucControllerEditor = new UcControllerEditor(controller, unitSettings) { Dock = DockStyle.Fill };
            tabConfiguration.Controls.Add(ucControllerEditor);

            ucTextResourcesTags.Mk5Source = controller.Source;
            ucTextResourcesTags.ResMem = controller.ResMem;
            ucTextResourcesTags.TextResourceBlocks = controller.ResMem.Texts.Values;

            ucCSIGrid.FreeCSIs = controller.FreeCSIs;
            ucCSIGrid.Tc5 = Cores.Tc5;
            ucCSIGrid.AppSettings = appSettings;
            ucCSIGrid.TextType = controller.Source.TextType;
            ucCSIGrid.Rebuild();

            ucFoefel.controller = controller;
            ucFoefel.Rebuild();

            tabControl1.TabPages.Clear();
            foreach (TabPage page in new[] { tabPassport, tabConfiguration, tabTexts, tabCSIs, tabOD })
            {
                tabControl1.TabPages.AddPage(page);
            }
            mnuSave.Enabled = mnuSaveAs.Enabled = mnuDownload.Enabled = mnuTexts.Enabled = mnuSearch.Enabled = true;
            return true;
        }

        #endregion

        #region menu

        private void mnuOpen_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog { Filter = "Cs5 file (*.cs5)|*.cs5" })
            {
                if (File.Exists(Settings.Default.FilePath)) ofd.FileName = Settings.Default.FilePath;
                if (ofd.ShowDialog(this) == DialogResult.OK) OpenCs5(ofd.FileName);
            }
        }

        private void mnuSave_Click(object sender, EventArgs e)
        {
            if (fileName == null) mnuSaveAs_Click(sender, e);
            else SaveCs5(fileName);
        }

        private void mnuSaveAs_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog sfd = new SaveFileDialog { Filter = "Cs5 file (*.cs5)|*.cs5", FileName = fileName ?? dlBlocks.passport.Serialnumber + ".cs5" })
            {
                if (sfd.ShowDialog(this) == DialogResult.OK) SaveCs5(sfd.FileName);
            }
        }

        private void mnuReadController_Click(object sender, EventArgs e) => ReadFromController();

        private void mnuDownload_Click(object sender, EventArgs e)
        {
            if (DownloadToController()) MessageBox.Show("Download finished.", "Download", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void mnuSearch_Click(object sender, EventArgs e) => new FrmFamSearch(controller.Source, ucControllerEditor).Show(this);

        private void mnuViewAll_Click(object sender, EventArgs e)
        {
            using (FrmResMemViewAll frm = new FrmResMemViewAll(controller.ResMem)) frm.ShowDialog(this);
        }

        private void mnuAddLanguage_Click(object sender, EventArgs e)
        {
            if (controller.ResMem is ClsMk5sResMem mk5sResMem)
                FrmResLangAdd.AddNewMk5sLang(controller.Source, Cores.Tc5, dlBlocks.passport.BrandName, mk5sResMem);
            else
                FrmResLangAdd.AddNewMk5Lang(controller.Source, Cores.Tc5, dlBlocks.passport.BrandName, (ClsMk5ResMem)controller.ResMem);
            ucTextResourcesTags.Rebuild();
        }

        private void mnuRemoveLanguage_Click(object sender, EventArgs e)
        {
            using (FrmResLangRemove frm = new FrmResLangRemove(controller.ResMem))
            {
                if (frm.ShowDialog(this) == DialogResult.OK) ucTextResourcesTags.Rebuild();
            }
        }

        private void mnuTextFromTc5_Click(object sender, EventArgs e)
        {
            using (FrmTextFromTc5 frm = new FrmTextFromTc5(controller.ResMem, eTextResBlock.AnInTexts, controller.Source.TextType, controller.ControllerType))
            {
                if (frm.ShowDialog(this) == DialogResult.OK) ucTextResourcesTags.TextResourceBlocks = controller.ResMem.Texts.Values;
            }
        }

        private void mnuImportTags_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog { Filter = "Excel document (*.xlsx)|*.xlsx" })
            {
                if (ofd.ShowDialog(this) == DialogResult.OK) ucTextResourcesTags.ImportTags(ofd.FileName);
            }
        }

        #endregion

        private void InitializeComponent()
        {
            menuStrip1 = new MenuStrip();
            mnuOpen = new ToolStripMenuItem("Open...", null, mnuOpen_Click) { Name = "mnuOpen", ShortcutKeys = Keys.Control | Keys.O };
            mnuSave = new ToolStripMenuItem("Save", null, mnuSave_Click) { Name = "mnuSave", ShortcutKeys = Keys.Control | Keys.S, Enabled = false };
            mnuSaveAs = new ToolStripMenuItem("Save as...", null, mnuSaveAs_Click) { Name = "mnuSaveAs", Enabled = false };
            mnuFile = new ToolStripMenuItem("File", null, mnuOpen, mnuSave, mnuSaveAs, new ToolStripSeparator(), new ToolStripMenuItem("Exit", null, (sender, e) => Close()));
            mnuReadController = new ToolStripMenuItem("Read from controller...", null, mnuReadController_Click) { Name = "mnuReadController" };
            mnuDownload = new ToolStripMenuItem("Download to controller...", null, mnuDownload_Click) { Name = "mnuDownload", Enabled = false };
            mnuController = new ToolStripMenuItem("Controller", null, mnuReadController, mnuDownload);
            mnuTexts = new ToolStripMenuItem("Text resources", null,
                new ToolStripMenuItem("View all...", null, mnuViewAll_Click),
                new ToolStripMenuItem("Add language...", null, mnuAddLanguage_Click),
                new ToolStripMenuItem("Remove language...", null, mnuRemoveLanguage_Click),
                new ToolStripMenuItem("Import texts from Text_Core...", null, mnuTextFromTc5_Click),
                new ToolStripSeparator(),
                new ToolStripMenuItem("Apply tags", null, (sender, e) => ucTextResourcesTags.ApplyTags()),
                new ToolStripMenuItem("Extract tags from texts", null, (sender, e) => ucTextResourcesTags.ExtractTagsFromTexts()),
                new ToolStripMenuItem("Clear tags", null, (sender, e) => ucTextResourcesTags.ClearTags()),
                new ToolStripMenuItem("Reset texts", null, (sender, e) => ucTextResourcesTags.ResetTexts()),
                new ToolStripMenuItem("Export tags to Excel...", null, (sender, e) => ucTextResourcesTags.ExportTags()),
                new ToolStripMenuItem("Import tags from Excel...", null, mnuImportTags_Click)) { Name = "mnuTexts", Enabled = false };
            mnuSearch = new ToolStripMenuItem("Find...", null, mnuSearch_Click) { Name = "mnuSearch", ShortcutKeys = Keys.Control | Keys.F, Enabled = false };
            menuStrip1.Items.AddRange(new ToolStripItem[] { mnuFile, mnuController, mnuTexts, mnuSearch });

            ucTextResourcesTags = new UcTextResourcesTags { Dock = DockStyle.Fill };
            ucCSIGrid = new UcCSIGrid { Dock = DockStyle.Fill };
            ucFoefel = new UcFoefel { Dock = DockStyle.Fill };
            // The tags keep the tab order when AddPage puts the pages in.
            tabPassport = new TabPage("Passport") { Tag = 0 };
            tabConfiguration = new TabPage("Configuration") { Tag = 1 };
            tabTexts = new TabPage("Text resources") { Tag = 2 };
            tabTexts.Controls.Add(ucTextResourcesTags);
            tabCSIs = new TabPage("Free CSIs") { Tag = 3 };
            tabCSIs.Controls.Add(ucCSIGrid);
            tabOD = new TabPage("Object dictionary") { Tag = 4 };
            tabOD.Controls.Add(ucFoefel);
            tabControl1 = new TabControl { Dock = DockStyle.Fill };

            tmrCores = new Timer { Interval = 100 };
            tmrCores.Tick += tmrCores_Tick;

            ClientSize = new Size(1200, 800);
            Controls.Add(tabControl1);
            Controls.Add(menuStrip1);
            MainMenuStrip = menuStrip1;
            Name = "FrmModi5";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Modi5";
            Load += FrmModi5_Load;
            FormClosed += FrmModi5_FormClosed;
        }
    }
}
