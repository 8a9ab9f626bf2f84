using obritia.be.Mk5LibCom;
using obritia.be.Mk5LibCom.DHCP;
using telvedor;
using telvedor.Common;
using telvedor.Common.ProductLicence;
using telvedor.Common.Trukendoos;
using telvedor.Helpers;
using telvedor.Ixnera;
using telvedor.Xs5;
using VelvaZo.Com.Network.Servers;
using Main.Classes;
using Main.Forms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Main;

/// <summary>
/// Hoofdform
/// </summary>
public partial class FrmApp : Form, Main.Forms.IMainForm
    {

        #region ----- Mk4 Download Tab -----

        private async Task<bool> DlFromFileAsync()
        {
            // check of de gebruiker in Trukendoos de pasp mag aanpassen
            if (isSpeci5)
            {
                if (!DlBlocksFromFile.passport.CanBeServiced(eCheckLocation.Speci5DLCont))
                    return false;
            }
            else{
                // Outside Speci5 the passport must pass one of the engineering checks, unless the
                // Trukendoos contains "PDP_No_License", which skips the check.
                if (!telvedor.Core5Funcs.Mk5trukenDoosContains("PDP_No_License") && !DlBlocksFromFile.passport.CanBeServiced(eCheckLocation.PdpDLCont))
                    return false;
            }

            if (!TryToConnectFTP()) 
                return false;

            // UDP openen voor start app
            TryToConnectUDP();

            Sector0 sector0 = Mk5FtpSender.GetSector0();
            if (sector0 == null)
            {
                MessageBox.Show("Sector 0 can't be read. Probably you'll need to awake the controller by a 'boot to run' command");
                return false;
            }
            var variationSource = dc5.MasterModuleTypes.GetVariation(sector0.HW_ID);
            // The variant name is used only for the mismatch message text. The compatibility check
            // itself is done on the raw hardware ids.
            string hwIdOfcontr = variationSource is null
                ? sector0.HW_ID
                : variationSource.Variant;
            var variationPass = dc5.MasterModuleTypes.GetVariation(DlBlocksFromFile.HW_id);
            string hwIDOfPass = variationPass is null
                ? DlBlocksFromFile.HW_id
                : variationPass.Variant;

            if (!HardwareIdValidation.CanDownloadIn(
                    dbHardwareId: DlBlocksFromFile.HW_id, 
                    controllerHardwareId: sector0.HW_ID, 
                    troekendoosService: new TrukendoosService()))
            {
                MessageBox.Show(
                    $"This configuration can only be downloaded in a {hwIDOfPass} controller. However, you have connected a {hwIdOfcontr} controller!",
                    "Controller mismatch...",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
                return false;
            }

            // waarschuwen bij een oud 3G OS in een 4G controller
            if (HardwareIdValidation.NeedsWarningOld3GOSin4GController(DlBlocksFromFile.passport.Osnumber, sector0.HW_ID))
            {
                StringBuilder warning = new StringBuilder();
                warning.AppendLine("You try to download software with an old Operating System (" + DlBlocksFromFile.passport.Osnumber + ") in a new 4G controller");
                warning.AppendLine();
                warning.AppendLine("Application = " + DlBlocksFromFile.passport.Appnumber);
                warning.AppendLine("Database = " + Path.GetFileName(DlBlocksFromFile.passport.DbFileName));
                warning.AppendLine();
                warning.AppendLine("The controller will control the machine as expected, but the display can give strange behaviour (shifted displays).");
                warning.AppendLine("Please upgrade to the newest software.");
                warning.AppendLine("If not yet available, they will be updated in due time.");
                warning.AppendLine("More info: see ECB CTSC0046 / SB CTSC0047");
                warning.AppendLine();
                warning.AppendLine("Are you sure you want to continue the download?");
                if (MessageBox.Show(warning.ToString(), "Caution!", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) != DialogResult.Yes)
                    return false;
            }

            // we maken altijd de mk4 passport op deze manier aan
            Mk5Passport passport = DlBlocksFromFile.passport;
            // The SN length limits are widened to fit the current serial number, so an existing
            // serial that is shorter or longer than the configured range still passes.
            FrmMachineSN frm = new(dc5, tc5, DlBlocksFromFile, ePasspProgram.Speci5, Application.ProductVersion, passport.Serialnumber, Math.Min(passport.Serialnumber.Length, (int)tbMinSNlength.Value), Math.Max(passport.Serialnumber.Length, (int)tbMaxSNlength.Value));
            if (frm.ShowDialog() != DialogResult.OK)
                return false;

            frmChangeMachineGUID frmchange = new frmChangeMachineGUID(DlBlocksFromFile);
            if (frmchange.ShowDialog() != DialogResult.OK)
                return false;

            // The log entry is added before the passport is written to its stream, so it is part
            // of the download.
            DlBlocksFromFile.passport.AddLog(new Mk5PassportLog
            {
                Dc5Version = dc5.History.Version,
                Tc5Edition = (ushort)tc5.Info.Edition,
                Tc5Revision = (ushort)tc5.Info.Revision,
                Program = isPdp ? ePasspProgram.PDP : ePasspProgram.Speci5,
                ProgramVersion = Application.ProductVersion,
                Comment = "File Download"
            });

            // Resources voor mk5 via hardware
            ClsMemoryMap memoryMap = dc5.MemoryMaps[DlBlocksFromFile.passport.Memorymapcode];
            // For a non-standard memory map the passport records the resources length, which must
            // match the resources block that is sent.
            if (!memoryMap.IsStandardController)
                DlBlocksFromFile.passport.ResourcesDataLength =
                    (uint)DlBlocksFromFile.block[sectorTypes.resources].stream.Length;

            ClsApp application = dc5.LoadApplication(DlBlocksFromFile.passport.Appnumber);
            DlBlocksFromFile.passport.AppDescriptionAndVersion = application == null
                ? string.Empty
                : $"{application.FileNameAndDescription} {application.Info.CodeSource}";

            // Check whether we already downloaded SDO versions to the controller and, if not, append this to the application stream and pasp stream.
            AppendSDOVersions(application);

            // maak de loader/security leeg! als open staat dan kan de download mislopen!!
            if (dc5.Dc5_Format >= 14)
            {
                // Per the comment above, an open loader/security block can make the download fail,
                // so it is erased first. This only happens for Dc5_Format 14 and higher.
                Mk5FtpSender.EraseSectorBlock(memoryMap, eSectorBlockType.Uboot);
                if (DlBlocksFromFile.block.ContainsKey(sectorTypes.Uboot))
                {
                    if (DlBlocksFromFile.block[sectorTypes.Uboot].stream == null)
                        DlBlocksFromFile.block[sectorTypes.Uboot].toDownload = false;
                    else
                    {
                        // Only the first byte is checked. The original position is saved and
                        // restored so later readers of the loader stream start where they expect.
                        long pos = DlBlocksFromFile.block[sectorTypes.Uboot].stream.Position;
                        DlBlocksFromFile.block[sectorTypes.Uboot].stream.Position = 0;
                        int b = DlBlocksFromFile.block[sectorTypes.Uboot].stream.ReadByte();
                        DlBlocksFromFile.block[sectorTypes.Uboot].stream.Position = pos;
                        // A first byte of 0xFF counts as an empty loader image, so it is not
                        // downloaded. The loader sector block was erased just above and stays
                        // erased in that case.
                        DlBlocksFromFile.block[sectorTypes.Uboot].toDownload = b != 0xFF;
                    }
                }
            }

            // machine parameters in de web app vervangen door die van het passport
            // --------------------
            MemoryStream header = (MemoryStream)DlBlocksFromFile.block[sectorTypes.http_source].stream;
            // The end bytes are stripped so files can be removed and appended. FinishStream closes
            // the archive again before the stream is stored back.
            MemoryStream myInfo = HTMLsplit.RemoveEndBytes(header);
            int regType = 0;
            MemoryStream mConfigFile = HTMLsplit.GetFile(@"\js\config.js", myInfo);
            bool configFound = mConfigFile != null;

            // first, try to read the regulation type from machine.txt
            MemoryStream mMachineFile = HTMLsplit.GetFile(@"\\machine.txt", myInfo);
            if (mMachineFile != null)
            {
                using (TextReader tr = new StreamReader(mMachineFile))
                {
                    String line = tr.ReadLine();
                    while (line != null)
                    {
                        if (line.Contains("RegulationType"))
                        {
                            // Takes the text after the first '=' and parses it as decimal. A value
                            // that is not a number throws FormatException, and nothing in this
                            // method catches it. If no line matches, regType stays 0.
                            regType = Convert.ToInt32(line.Substring(line.IndexOf('=') + 1), 10);
                            break;
                        }
                        line = tr.ReadLine();
                    }
                }
            }

            // remove machine.txt
            myInfo = HTMLsplit.RemoveFile(@"\machine.txt", myInfo);
            myInfo = HTMLsplit.RemoveFile(@"\\machine.txt", myInfo);

            // create machine stream with updated TMP_Reg  
            MemoryStream mMyMachine = HTMLsplit.CreateMachineStream(
                DlBlocksFromFile.passport.Modelname,
                DlBlocksFromFile.passport.Generation,
                DlBlocksFromFile.passport.Serialnumber,
                DlBlocksFromFile.passport.Osnumber,
                DlBlocksFromFile.passport.Appnumber,
                DlBlocksFromFile.passport.Webappnumber,
                regType);

            // try to update machine parameters in config.js...
            String newMachine = HTMLsplit.MakeXBMachine(
                DlBlocksFromFile.passport.Modelname,
                DlBlocksFromFile.passport.Generation,
                DlBlocksFromFile.passport.Serialnumber,
                DlBlocksFromFile.passport.Osnumber,
                DlBlocksFromFile.passport.Appnumber,
                DlBlocksFromFile.passport.Webappnumber,
                regType);

            // ... and put new machine.txt back in stream
            byte[] mXZipData = HTMLsplit.ZipFile(@"\\machine.txt", mMyMachine.ToArray());
            // The regenerated machine.txt is appended after the removal, so the web app sees
            // exactly one version that matches the passport.
            myInfo.Write(mXZipData, 0, mXZipData.Length);

            // remove properties machine.txt
            if (configFound)
            {
                // The properties copy gets the same content as the root machine.txt, but only when
                // the web app has a config.js.
                myInfo = HTMLsplit.RemoveFile(@"\properties\machine.txt", myInfo);
                myInfo = HTMLsplit.RemoveFile(@"\\properties\machine.txt", myInfo);
                mXZipData = HTMLsplit.ZipFile(@"\\properties\machine.txt", mMyMachine.ToArray());
                myInfo.Write(mXZipData, 0, mXZipData.Length);
            }

            // replace machine paremeters in config.js ...
            if (configFound)
            {
                byte[] ConfigbyteData;
                string sConfigTxt = Encoding.UTF8.GetString(mConfigFile.ToArray());
                // Non-greedy match over any character, including newlines. Only the text between
                // the markers is replaced; the markers must be part of newMachine if later
                // downloads are to find them again.
                string pattern = @"/\*machine_begin\*/[\s\S]*?/\*machine_end\*/";
                // Check if begin/end markers are present in Config.js
                if (Regex.IsMatch(sConfigTxt, pattern))
                {
                    sConfigTxt = Regex.Replace(sConfigTxt, pattern, newMachine);
                }
                else
                {
                    // Without the markers, config.js is still rewritten with its text unchanged;
                    // this is only a warning and the download goes on.
                    MessageBox.Show("Error :\n\nMachine replace markers not found in config.js !");
                }
                // Write the updated Config.Js
                myInfo = HTMLsplit.RemoveFile(@"\js\config.js", myInfo);
                ConfigbyteData = HTMLsplit.ZipFile(@"\js\config.js", Encoding.UTF8.GetBytes(sConfigTxt));
                myInfo.Write(ConfigbyteData, 0, ConfigbyteData.Length);
            }

            // ... and put result in mk4 stream
            HTMLsplit.FinishStream(myInfo);
            DlBlocksFromFile.block[sectorTypes.http_source].stream = myInfo;
            // The length is set after FinishStream so the passport records the final web app size.
            DlBlocksFromFile.passport.WebAppDataLength = (uint)myInfo.Length;
            // --------------------

            // passport updaten met de juiste grootte van de osnmber en appnumber
            DlBlocksFromFile.block[sectorTypes.passport].stream = DlBlocksFromFile.passport.ToStream();

            // wat is de huidige version?
            string currentOSnr = "";
            // A failure to read the version is shown but does not stop the download.
            try
            {
                var data = Mk5FtpSender.GetVersion();
                AddMessage("OS version current: " + data.FullOsName);
                AddMessage("OS version to download: " + DlBlocksFromFile.passport.Osnumber);
                currentOSnr = data.OsNr;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            // stel alle blokken van de 'file veiligheids sectors' in die ZEKER gedownload moeten worden
            DlBlocksFromFile.block[sectorTypes.os].toDownload = true;
            DlBlocksFromFile.block[sectorTypes.iec_app].toDownload = true;
            DlBlocksFromFile.block[sectorTypes.http_source].toDownload = true;
            // stel al de blokken van de 'file veiligheids sectors' in die zeker niet gedownload moeten worden
            Mk5Passport controllerPassp = Mk5FtpSender.GetPassport(tc5);
            if (controllerPassp != null)
            {
                // A version number starting with "0" marks the controller passport as not usable
                // for comparison. All three blocks are then always downloaded, even if their
                // numbers match.
                bool zero = controllerPassp.Osnumber.StartsWith("0") || controllerPassp.Appnumber.StartsWith("0") || controllerPassp.Webappnumber.StartsWith("0");

                if (!cbDownloadOS_P_App_Http.Checked && !zero)
                {

                    // With the force checkbox off, a block is skipped only when the controller
                    // already holds the same version. The application check is a Contains on the
                    // description-and-version text, not an exact match.
                    if (controllerPassp.Osnumber.Equals(DlBlocksFromFile.passport.Osnumber))
                        DlBlocksFromFile.block[sectorTypes.os].toDownload = false;
                    if (controllerPassp.AppDescriptionAndVersion.Contains(DlBlocksFromFile.passport.Appnumber))
                        DlBlocksFromFile.block[sectorTypes.iec_app].toDownload = false;
                    if (controllerPassp.Webappnumber.Equals(DlBlocksFromFile.passport.Webappnumber))
                        DlBlocksFromFile.block[sectorTypes.http_source].toDownload = false;
                }
            }

            // de scherm voor de download TEVOORSCHIJN HALEN
            tspbProgress.Visible = true;
            tspbProgress.Style = ProgressBarStyle.Marquee;

            var success = await this.OpenFrmDownloadAsync(DlBlocksFromFile, false);
            if (!success)
            {
                MessageBox.Show("Download from file failed");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Any error here is only shown to the user, and the download goes on without the SDO
        /// versions.
        /// </summary>
        private void AppendSDOVersions(ClsApp application)
        {
            try
            {
                Mk5FtpSender.SectorStruct odSector = Mk5LibCom.Handlers.ODHandler.GetOdData(DlBlocksFromFile, sectorTypes.od2000);
                // Index 10640 in the object dictionary means the SDO versions are already present;
                // appending them again is skipped.
                bool hasDownloadedVersions = odSector.indexes.ContainsKey(10640);
                if (!hasDownloadedVersions)
                {
                    var helper = new ApplicationHelper(application);
                    var stream = Mk5LibCom.Handlers.ODHandler.GetStream(DlBlocksFromFile, sectorTypes.od2000);
                    helper.SdoVersionsToStream(stream as MemoryStream);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error while checking SDO versions: " + e.Message);
            }
        }

        private void lvCs5Files_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvCs5Files.SelectedItems.Count == 0)
                return;

            foreach (ListViewItem lvi in lvCs5Files.Items)
                lvi.BackColor = lvCs5Files.BackColor;
            lvCs5Files.SelectedItems[0].BackColor = SystemColors.Control;

            string comment = "";

            // file nog niet ingelezen
            string path = lvCs5Files.SelectedItems[0].Tag.ToString();
            if (File.Exists(path))
            {
                DlBlocksFromFile = downloadBlocks.FromFile(path, out comment);
                // A parsed file with no hardware id is treated as not a valid cs5 file.
                if (DlBlocksFromFile.HW_id == null)
                    DlBlocksFromFile = null;
            }

            if(DlBlocksFromFile != null)
            {
                btDownloadCs5.Enabled = btnFileMakeMapping.Enabled = DlBlocksFromFile.CanBeDownloaded;
                tbCS5FileComment.Text = comment;
                // hoe ook de passport inladen
                rtbPassport.Text = $"{lvCs5Files.SelectedItems[0].Text}{Environment.NewLine}{Environment.NewLine}" + (DlBlocksFromFile.CanBeDownloaded ? "" : $"This file can not be downloaded, due to errors in the configuration!!!{Environment.NewLine}{Environment.NewLine}") + DlBlocksFromFile.passport.ToString(dc5, tc5);
                // brand image laden
                Bitmap img = DlBlocksFromFile.GetBrandLogo();
                pbCs5Brand.Visible = img != null;
                if (img != null)
                    pbCs5Brand.Image = img;
            }
            else
            {
                tbCS5FileComment.Text = "Wrong cs5 file contents";
                btDownloadCs5.Enabled = btnFileMakeMapping.Enabled = false;
            }
        }

        /// <summary>
        /// Clicking the active column again flips the order; clicking a new column starts
        /// ascending.
        /// </summary>
        private void lvCs5Files_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (e.Column == lvwColumnSorter.SortColumn)
            {
                if (lvwColumnSorter.Order == SortOrder.Ascending)
                    lvwColumnSorter.Order = SortOrder.Descending;
                else
                    lvwColumnSorter.Order = SortOrder.Ascending;
            }
            else
            {
                // New column selected so use string as default comparison type
                lvwColumnSorter.SortColumn = e.Column;
                lvwColumnSorter.Order = SortOrder.Ascending;
            }
            lvCs5Files.Sort();
        }

        #endregion

        #region ----- File Tab -----

        private void tabPageFile_Enter(object sender, EventArgs e)
        {
            RebuildCs5TreeView();
        }

        #endregion

        #region ----- Licences Tab -----

        private async void btDownloadLicence_Click(object sender, EventArgs e)
        {
            tabControlMain.Enabled = false;
            FrmBusy fBusy = new FrmBusy("Download Licence", "Checking machine...");
            try{
                string licenceFilePath;

                using (OpenFileDialog openFileDialog = new OpenFileDialog())
                {
                    openFileDialog.Filter = "Licence File (*.xlic;*.lic)|*.xlic;*.lic";
                    if (openFileDialog.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }
                    licenceFilePath = openFileDialog.FileName;
                }

                if (!TryToConnectUDP())
                {
                    return;
                }

                LicenseDownloadSector.ConnectionSettings = new ClsConnSetts()
                {
                    CardName = settingsHandler.ExtraSettings.CardName,
                    CardIp = ScanListener.GetIpOfNetworkCard(settingsHandler.ExtraSettings.CardName).ToString(),
                    ControllerIp = lbSelectedController.Text,
                };

                bool connectionConfirmed = FrmConnectingController.CheckConnection(this, LicenseDownloadSector.ConnectionSettings.ControllerIp, LicenseDownloadSector.ConnectionSettings.CardIp);
                if (!connectionConfirmed)
                {
                    return;
                }
                fBusy.Show();

                //Checks if the controller is running normally
                bool isResponsive = await LicenseDownloadSector.IsControllerResponsiveAsync();
                if (!isResponsive)
                {
                    MessageBox.Show(fBusy, "Could not connect the selected controller", "Download License", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                string licenceExtension = Path.GetExtension(licenceFilePath);
                // The controller-downloadable check is needed only for .lic files; .xlic licences
                // are sent over SDO/UDP instead.
                if(licenceExtension == ".lic" && !await LicenseDownloadSector.IsControllerDownloadableAsync())
                {
                    MessageBox.Show(fBusy, GetDownloadNotPossibleText(), "Download License", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                Mk5Passport passport = LicenseDownloadSector.GetPassport();

                // Prevent machines of other brands from changing licences
                if (!string.Equals(passport.BrandName, "atlas brabetra", StringComparison.OrdinalIgnoreCase)
                    && !string.Equals(passport.BrandName, "no brand", StringComparison.OrdinalIgnoreCase))
                {
                    tabControlMain.Enabled = true;
                    fBusy.Close();
                    MessageBox.Show(this, "You are not allowed to edit other brand machines!", "Restricted", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                fBusy.Text = "Download Licence";
                string controllerMacAddress = LicenseDownloadSector.GetMacAddressFromController();

                if (licenceExtension == ".xlic")
                {
                    SdoLicenceModelBase licence = LicenseDownloadSDO.GetLicenceFromFile(licenceFilePath);
                    // The licence is sent only when its MAC address matches the controller's.
                    if (!LicenceDownload.MacAddressesMatch(licence.MacAddressString, controllerMacAddress))
                    {
                        MessageBox.Show(fBusy, "MACAddress of the licence does not match the MACAddress of the controller!");
                        return;
                    }
                    await DownloadLicenseSDOAsync(licence);
                    await Task.Delay(100);
                }
                else if(licenceExtension == ".lic")
                {
                    string licenceMacAddress = LicenseDownloadSector.GetMacAddressFromLicenseFile(licenceFilePath);
                    if (!LicenceDownload.MacAddressesMatch(licenceMacAddress, controllerMacAddress))
                    {
                        MessageBox.Show(fBusy, "MACAddress of the licence does not match the MACAddress of the controller!");
                        return;
                    }
                    await DownloadLicenseAsync(licenceFilePath, Cores.Dc5);
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show($"There was a problem while downloading licence. Error : {ex.Message}");
            }
            finally
            {
                tabControlMain.Enabled = true;
                fBusy.Close();
            }
        }
        /// <summary>
        /// Steps run in order: make the controller inoperative, write the licence, update the
        /// passport, then make it operative again. If an earlier step fails, the later steps are
        /// skipped, including setting the controller operative again.
        /// </summary>
        private async Task DownloadLicenseAsync(string licenceFileName, ClsDc5 datacore)
        {
            bool isSuccess;

            isSuccess = await LicenseDownloadSector.SetControllerInoperativeAsync();
            if (!isSuccess)
            {
                return;
            }

            isSuccess = LicenseDownloadSector.DownloadLicense(licenceFileName, datacore);
            if (!isSuccess)
            {
                return;
            }
            isSuccess = LicenseDownloadSector.UpdatePassport("Licence Downloaded", ePasspProgram.Speci5, Application.ProductVersion, licenceFileName, Cores.Dc5, Cores.Tc5);
            if (!isSuccess)
            {
                return;
            }

            isSuccess = await LicenseDownloadSector.SetControllerOperativeAsync();
        }

        /// <summary>
        /// All three fields must be present before anything is sent; each missing one is reported
        /// on its own.
        /// </summary>
        public async Task DownloadLicenseSDOAsync(SdoLicenceModelBase model)
        {
            if (string.IsNullOrEmpty(model.CheckSumString))
            {
                MessageBox.Show("Licence File does not contain a checksum!");
                return;
            }
            if (string.IsNullOrEmpty(model.LicenceString))
            {
                MessageBox.Show("Licence File does not contain a licence!");
                return;
            }
            if (string.IsNullOrEmpty(model.MacAddressString))
            {
                MessageBox.Show("Licence does not contain a MAC Address!");
                return;
            }

            // Send UDP message
            var result = await LicenseDownloadSDO.DownloadLicenseAsync(udpSender, model.Licence, model.CheckSum);

            if (!result)
            {
                MessageBox.Show("Licence could not be downloaded");
                return;
            }

            MessageBox.Show("Licence downloaded successfully!");
        }

        public void SetControlMainEnabled(bool isEnabled)
        {
            tabControlMain.Enabled = isEnabled;
        }

        public string GetSelectedController => lbSelectedController.Text;


        private async void btRemoveLicence_Click(object sender, EventArgs e)
        {
            LicenceRemover licenceRemover = new(this, settingsHandler, udpSender, Cores, cancellationTokenSource);


            Cursor = Cursors.WaitCursor;

            // The licence remover form is shown only when the licences could be loaded.
            bool connectionSuccess = await licenceRemover.LoadLicencesTreeView();

            if (connectionSuccess)
            {
                Cursor = Cursors.Default;
                licenceRemover.Show();
            }

            Cursor = Cursors.Default;
        }

        private void btDownloadLicenceToSD_Click(object sender, EventArgs e)
        {
            FrmSDLicences frmSD = new FrmSDLicences();
            frmSD.ShowDialog();
        }

        #endregion

        #region ----- Boot to Run Tab -----

        /// <summary>
        /// Starts the DHCP server, then the TFTP server, on the chosen network card. It returns
        /// false if the card is missing or has no IP, or if DHCP fails. A TFTP start failure does
        /// not count as a failure.
        /// </summary>
        private bool StartBootToRun(string networkCard)
        {
            tabControlMain.Enabled = false;
            bool success = true;
            try{
                NICDetail netCard = ScanListener.GetNetworkCard(networkCard);
                if (netCard == null)
                {
                    MessageBox.Show("Can't connect to the networkcard!\nNetworkCard = " + networkCard);
                    tabControlMain.Enabled = true;
                    return success = false;
                }

                if (netCard.IpAddress == null)
                {
                    MessageBox.Show("The controller is not connected!");
                    tabControlMain.Enabled = true;
                    return success = false;
                }
                AddMessage("Try to start DHCP on " + netCard.IpAddress?.ToString());
                dhcpServer = new DHCPServer();
                // The DHCP server uses the card's own MAC and IP; the message shown on failure
                // asks for a fixed IP on the card.
                dhcpServer.thisMacAddress = netCard.MacAddress.GetAddressBytes();
                dhcpServer.ServerIPAddress = netCard.IpAddress.ToString();

                if (dhcpServer.Start())
                {
                    AddMessage("DHCP started on " + dhcpServer.ServerIPAddress);
                    btStartBootToRun.Enabled = false;
                    btStopBootToRun.Enabled = true;


                    // While boot to run is active, every tab page except Tools, Repair and Boot to
                    // Run is disabled; StopBootToRun enables them again.
                    Classes.TabPageHelper.EnableControlsByType(tabControlMain, false, typeof(TabPage), new List<Control> { tabTools, tabRepair, tabBootToRun });


                }
                else
                {
                    MessageBox.Show("Failed to start DHCP server.\nMake sure NW card IP setting is a fixed address.");
                    return success = false;
                }


                tftpServer = new TFTPServer();
                tftpServer.GetFileHandler = TFTP_AsksForOs;
                if (tftpServer.Start())
                {
                    AddMessage("TFTP started");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
                success = false;
            }
            finally{
                tabControlMain.Enabled = true;
            }

            lblBootToRunActive.Visible = success;
            return success;
        }

        private void btStartBootToRun_Click(object sender, EventArgs e)
        {
            // The loader files are restored from the backup folder before the TFTP server can
            // serve them.
            LdrFiles.RestoreAllFiles(ldrFolderPath, ldrFolderBuPath);
            StartBootToRun(settingsHandler.ExtraSettings.CardName);
        }

        private void StopBootToRun()
        {
            if (dhcpServer != null)
            {
                // A server field is cleared only after a successful Stop, so a failed stop keeps
                // its reference and can be tried again.
                if (dhcpServer.Stop())
                {
                    btStartBootToRun.Enabled = true;
                    btStopBootToRun.Enabled = false;

                    Classes.TabPageHelper.EnableControlsByType(tabControlMain, true, typeof(TabPage));

                    AddMessage("DHCP stopped");
                    dhcpServer = null;
                }
            }

            if (tftpServer != null)
            {
                if (tftpServer.Stop())
                {
                    tftpServer = null;
                    AddMessage("TFTP stopped");
                }
            }

            lblBootToRunActive.Visible = false;
        }

        private void btStopBootToRun_Click(object sender, EventArgs e)
        {
            StopBootToRun();
        }

        /// <summary>
        /// TFTP file handler for boot to run: returns a read stream for a file in the executable's
        /// folder, or null when the mode is not octet, the file is missing, or the path leaves that
        /// folder. Errors are logged and never thrown back to the server.
        /// </summary>
        private Stream TFTP_AsksForOs(string filename, string mode)
        {
            try
            {
                string path = Path.GetDirectoryName(Application.ExecutablePath);

                // Only binary ("octet") transfers are served; any other TFTP mode gets null and no
                // file is opened.
                if (mode == "octet")
                {
                    // basePath ends with a separator, so a sibling folder whose name merely starts
                    // with the executable folder's name fails the StartsWith test; a filename such
                    // as "..\x" resolves outside the folder and is rejected the same way.
                    string basePath = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                    // GetFullPath collapses "." and ".." segments before the containment check, so
                    // the check runs on the real target path and not on the text the TFTP client
                    // sent.
                    string fullPath = Path.GetFullPath(Path.Combine(path, filename));
                    if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase) || !File.Exists(fullPath))
                        throw new TFTPException("File " + filename + " doesn't exist on tftp server");

                    return File.OpenRead(fullPath);
                }
                else
                    return null;
            }
            catch (TFTPException ex)
            {
                AddMessage(ex.Message);
            }
            catch (Exception ex)
            {
                AddMessage(ex.ToString());
                Console.WriteLine(ex.ToString());
            }

            return null;
        }

        #endregion

        #region ----- Tools Tab -----

        private void btBootToRun_Click(object sender, EventArgs e)
        {
            if (!tabControlMain.TabPages.Contains(tabTools))
                tabControlMain.TabPages.Add(tabTools);

            tabControlMain.SelectedTab = tabTools;
        }

        private void btResetIPClearOD_Click(object sender, EventArgs e)
        {
            try{
                if (TryToConnectFTP())
                {
                    DialogResult dr = DialogResult.None;
                    // The loop repeats only when the user chooses Retry after a failure.
                    do{
                        // get memory map
                        ClsMemoryMap map = GetMemoryMapByFtp();

                        // The erase counts as a success only when the number of erased sectors
                        // equals the number of sectors in the block.
                        if (map != null && Mk5FtpSender.EraseSectorBlock(map, eSectorBlockType.od2000) == map.GetSectorBlock(eSectorBlockType.od2000).Sectors)
                        {
                            dr = MessageBox.Show("Removing settings from controller succeeded!\nYou can return to the download page and download the controller.", "Succeed", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            // After the network settings are cleared, the target address is set to
                            // this fixed address.
                            lbSelectedController.Text = "192.168.100.100";
                        }
                        else
                        {
                            dr = MessageBox.Show("Removing settings from controller failed!", "Failed", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error);
                        }
                    } while (dr == DialogResult.Retry);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region ----- Remote Control Tab -----

        private void GetRemoteControl()
        {
            groupRemoteControl.Enabled = false;
            Cursor = Cursors.WaitCursor;

            if (!TryToConnectFTP())
            {
                Cursor = Cursors.Arrow;
                return;
            }

            // The remote control state is read from the controller's application settings each
            // time this runs.
            RC = new ClsRemoteControl(GetAppSettings(), dc5);

            RedrawRemoteControl();
            Cursor = Cursors.Arrow;
            groupRemoteControl.Enabled = true;
        }

        private void btRemContStartStop_Click(object sender, EventArgs e)
        {
            RC.StartStopActive = !RC.StartStopActive;
            RedrawRemoteControl();
        }

        private void btRemContLoadUnload_Click(object sender, EventArgs e)
        {
            RC.LoadUnloadActive = !RC.LoadUnloadActive;
            RedrawRemoteControl();
        }

        private void btRemContPresSens_Click(object sender, EventArgs e)
        {
            RC.PresSensActive = !RC.PresSensActive;
            RedrawRemoteControl();
        }

        /// <summary>
        /// Writes the changed settings (the OD2000 sector) while the controller is inoperative, and
        /// makes it operative again.
        /// </summary>
        private async void btRemContSendToController_Click(object sender, EventArgs e)
        {
            if (RC?.SpookyRemoteController == null || !TryToConnectFTP() || !TryToConnectUDP())
                return;

            groupRemoteControl.Enabled = false;
            try
            {
                Mk5Passport passport = Mk5FtpSender.GetPassport(tc5);
                RC.SpookyRemoteController.Solve(passport.InfoText, passport.BrandName);
                if (await udpSender.SendCommandAndWaitOnAsync(eMk5Cmd.MakeInOp, eMk5MainLoop.Inoperative) != eMk5MainLoop.Inoperative)
                {
                    MessageBox.Show("The machine refuses to go inoperative!");
                    return;
                }

                Mk5FtpSender.eraseOnwrite = true;
                Mk5FtpSender.WriteStreamToSectorBlock(RC.SpookyRemoteController.GetODData(passport.BrandName), dc5.MemoryMaps[passport.Memorymapcode], eSectorBlockType.od2000);
                MessageBox.Show(await udpSender.MakeOperativeAsync(true)
                    ? "Remote control settings sent to the controller."
                    : "Controller failed to go operative after sending the remote control settings!", "Remote Control");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Remote Control", MessageBoxButtons.OK, MessageBoxIcon.Error);
                await udpSender.MakeOperativeAsync(true);
            }
            finally
            {
                groupRemoteControl.Enabled = true;
            }
        }

        private void RedrawRemoteControl()
        {
            pnlRemoteStartStop.Visible = RC.StartStopExists;
            pnlRemoteLoadUnload.Visible = RC.LoadUnloadExists;
            pnlRemotePresSens.Visible = RC.PresSensExists;
            bool visible = false;

            if (RC.StartStopExists)
                visible = true;
            if (RC.LoadUnloadExists)
                visible = true;
            if (RC.PresSensExists)
                visible = true;

            // The send button is hidden when the controller has none of the three remote
            // functions.
            if (!visible)
            {
                btRemContSendToController.Visible = false;
                return;
            }
            btRemContSendToController.Visible = true;

            if (RC.StartStopActive)
            {
                btRemContStartStop.Text = "Deactivate";
                tbRemContStartStop.Text = "Activated";
                tbRemContStartStop.BackColor = Color.LightGreen;
            }
            else
            {
                btRemContStartStop.Text = "Activate";
                tbRemContStartStop.Text = "Not Active";
                tbRemContStartStop.BackColor = Color.Silver;
            }

            if (RC.LoadUnloadActive)
            {
                btRemContLoadUnload.Text = "Deactivate";
                tbRemContLoadUnload.Text = "Activated";
                tbRemContLoadUnload.BackColor = Color.LightGreen;
            }
            else
            {
                btRemContLoadUnload.Text = "Activate";
                tbRemContLoadUnload.Text = "Not Active";
                tbRemContLoadUnload.BackColor = Color.Silver;
            }

            if (RC.PresSensActive)
            {
                btRemContPresSens.Text = "Deactivate";
                tbRemContPresSens.Text = "Activated";
                tbRemContPresSens.BackColor = Color.LightGreen;
            }
            else
            {
                btRemContPresSens.Text = "Activate";
                tbRemContPresSens.Text = "Not Active";
                tbRemContPresSens.BackColor = Color.Silver;
            }
        }

        #endregion

    }
