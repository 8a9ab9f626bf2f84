/*
 * Handles upgrading controller configurations and moving data between the PC and a controller. It
 * picks the dataset that fits an old passport's feature values, compares old and new
 * configurations, and downloads to the controller or to a .cs5 file. It also saves counter, SPM
 * and LSS values to files, erases controller flash while keeping the OS, validates the service
 * link, and runs the PNV-driven download chain. Each upload handler works in the same order:
 * connect over FTP and UDP and wait until the controller is Operative, read the passport over FTP,
 * check it, resolve the application or controller, then read values over UDP. The shared form
 * state (udpSender, tc5, dc5, settingsHandler and the Mk5FtpSender settings eraseOnwrite and pbar)
 * must be set up before these steps run.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using obritia.be.Mk5LibCom;
using telvedor;
using telvedor.Ixnera;
using telvedor.sql;
using Main.Properties;
using Screen = System.Windows.Forms.Screen;

#endregion
namespace Main
{
    public partial class FrmApp : Form, Forms.IMainForm
    {
        #region Methods
        #region Task

        /// <summary>
        /// Picks the dataset of Function that fits the old passport. A dataset without
        /// feature-value lines counts as a match at once. Otherwise it matches when one of its
        /// lines agrees at every position i, comparing line[i].FV with the old value for
        /// Function.FeatAndOptions[i]. The outer loop never stops early, so a later matching
        /// dataset replaces an earlier one. Null means no dataset matched.
        /// </summary>
        private ClsSdo GetDataSet(IFunctionOrBaseFunction Function, obritia.be.Mk5LibCom.downloadBlocks dlBlocks_Old)
        {
            ClsSdo dataset = null;

            foreach (ClsSdo ds in Function.GetAllDatasets())
            {
                if (ds.FVLines.Lines.Count == 0)
                    dataset = ds;
                else
                {
                    foreach (ClsDsetFVLine line in ds.FVLines.Lines)
                    {
                        bool lineFound = true;

                        // A line with no entries leaves lineFound true and so matches.
                        for (int i = 0; i < line.Count; i++)
                        {
                            string featureValue = line[i].FV;
                            string oldFeatureValue = string.Empty;

                            // For GENERATION and MODEL, the old passport may hold both values in
                            // MODEL, joined by SeparatorGen. Then the split value decides: a
                            // mismatch rejects the line. When the old syntax is absent, the normal
                            // lookup below runs instead.
                            if ((Function.FeatAndOptions[i] == "GENERATION" && GetGenerationValueOldSyntax(dlBlocks_Old.passport.FFvDic, out oldFeatureValue)) ||
                                (Function.FeatAndOptions[i] == "MODEL" && GetModelValueOldSyntax(dlBlocks_Old.passport.FFvDic, out oldFeatureValue)))
                            {
                                if (featureValue != oldFeatureValue)
                                {
                                    lineFound = false;
                                    break;
                                }
                            }
                            else
                            {
                                // A feature that is missing from the old passport rejects the line
                                // rather than being skipped.
                                if (dlBlocks_Old.passport.FFvDic.TryGetValue(Function.FeatAndOptions[i], out oldFeatureValue))
                                {
                                    if (featureValue != oldFeatureValue)
                                    {
                                        lineFound = false;
                                        break;
                                    }
                                }
                                else
                                {
                                    lineFound = false;
                                    break;
                                }
                            }
                        }
                        // The first matching line is enough; this break leaves only the line loop,
                        // not the dataset loop.
                        if (lineFound)
                        {
                            dataset = ds;
                            break;
                        }
                    }
                }
            }

            return dataset;
        }

        /// <summary>
        /// In the old syntax, the MODEL value holds model and generation joined by SeparatorGen.
        /// For "M{sep}G", this returns "M" and GetGenerationValueOldSyntax returns "G". Because
        /// empty entries are removed, "M{sep}" yields one part and returns false with an empty
        /// value. Three parts also return false.
        /// </summary>
        public bool GetModelValueOldSyntax(System.Collections.Generic.Dictionary<string, string> featureValues, out string value)
        {
            if (featureValues.TryGetValue("MODEL", out value) && value.Contains(SeparatorGen))
            {
                string[] parts = value.Split(new[] { SeparatorGen }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 2)
                {
                    value = parts[0];
                    return true;
                }
            }
            value = string.Empty;
            return false;
        }

        /// <summary>
        /// Reads the MODEL key as well, not GENERATION, because the generation is the second part
        /// of the combined old MODEL value.
        /// </summary>
        public bool GetGenerationValueOldSyntax(System.Collections.Generic.Dictionary<string, string> featureValues, out string value)
        {
            if (featureValues.TryGetValue("MODEL", out value) && value.Contains(SeparatorGen))
            {
                string[] parts = value.Split(new[] { SeparatorGen }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 2)
                {
                    value = parts[1];
                    return true;
                }
            }
            value = string.Empty;
            return false;
        }


        /// <summary>
        /// Builds one controller for each block set, then diffs the two with CompareHandler and
        /// shows the text in a report dialog. Each controller gets its settings' edit language from
        /// its passport's first language code; with no codes, the value from GetAppSettings is
        /// kept. The controller type is Mk5s or Mk5 according to the passport flag.
        /// </summary>
        private void Upgrade_ShowCompareSummary(obritia.be.Mk5LibCom.downloadBlocks dlBlocks_Old, obritia.be.Mk5LibCom.downloadBlocks dlBlocks_New)
        {
            ClsAppSettings settingsForPreviousConfig = GetAppSettings();
            if (dlBlocks_Old.passport.Langcodes.Count > 0)
            {
                settingsForPreviousConfig.EditLanguage = dlBlocks_Old.passport.Langcodes[0];
            }
            aClsController controller_Old = dlBlocks_Old.CreateController(settingsForPreviousConfig, false, dlBlocks_Old.passport.IsMk5s ? eControllerType.Mk5s : eControllerType.Mk5);

            ClsAppSettings settingsForNewConfig = GetAppSettings();
            if (dlBlocks_New.passport.Langcodes.Count > 0)
            {
                settingsForNewConfig.EditLanguage = dlBlocks_New.passport.Langcodes[0];
            }
            aClsController controller_New = dlBlocks_New.CreateController(settingsForNewConfig, false, dlBlocks_New.passport.IsMk5s ? eControllerType.Mk5s : eControllerType.Mk5);

            var compareResult = new core.Handlers.CompareHandler().CompareControllers(controller_Old, controller_New, true);
            // An empty or null diff is replaced by a fixed sentence, so the report is never blank.
            if (string.IsNullOrEmpty(compareResult))
            {
                compareResult = "No parameter changes were found between the previous Controller/File configuration and the new selected configuration.";
            }

            // Bare "\n" breaks are turned into Windows "\r\n" line endings before display.
            FrmReport.ShowDialog("Difference summary between previous Controller/File configuration and new selected configuration.", compareResult.Replace("\n", "\r\n"));
        }

        /// <summary>
        /// Asks for confirmation, then hands the blocks to OpenFrmDownloadAsync and reports the
        /// outcome in a message box. The return value tells whether the download happened. A No
        /// answer returns false without contacting the controller.
        /// </summary>
        private async Task<bool> Upgrade_DownloadToControllerAsync(obritia.be.Mk5LibCom.downloadBlocks dlBlocks)
        {
            if (MessageBox.Show("Are you sure you want to download the new configuration?", "Download",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                using (FrmBusy fBusy = new FrmBusy("Preparing Download", "Resetting Family"))
                {
                    fBusy.Show(this);
                    fBusy.TopMost = false; // Only in this way, it will be behind the next form (FrmBusy will not stay on the highest position)
                    tabControlMain.Enabled = true;
                    fBusy.Close();
                    // tabControlMain ends disabled before the download form opens.
                    tabControlMain.Enabled = false;

                    bool downloaded = await OpenFrmDownloadAsync(dlBlocks, true);
                    if (!downloaded)
                    {
                        MessageBox.Show("Upgrade canceled.");
                        return false;
                    }
                    else
                    {
                        MessageBox.Show("Upgrade done!");
                        return true;
                    }
                }
            }
            else
            {
                MessageBox.Show("Upgrade canceled.");
                return false;
            }
        }

        /// <summary>
        /// Writes the blocks to a .cs5 file. The default name is "Model - Serial -
        /// yyyyMMdd_HHmmss", formatted in the invariant culture, plus " - addendum" when one is
        /// given, for example "Model - Serial - &lt;stamp&gt; - addendum.cs5".
        /// </summary>
        private bool Upgrade_DownloadToFile(obritia.be.Mk5LibCom.downloadBlocks dlBlocks, string fileNameAddendum)
        {

            string comment = dlBlocks.passport.Modelname + " - " + dlBlocks.passport.Serialnumber + " - " + DateTime.Now.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture);
            if(!string.IsNullOrWhiteSpace(fileNameAddendum))
            {
                comment += " - " + fileNameAddendum;
            }


            // A configured default folder becomes the dialog's start directory; an empty setting
            // leaves the dialog's own default.
            SaveFileDialog dlg = new SaveFileDialog { Filter = "Cs5 file (*.cs5)|*.cs5", FileName = comment + ".cs5" };
            if (!string.IsNullOrEmpty(Settings.Default.DefaultCS5Folder))
                dlg.InitialDirectory = Settings.Default.DefaultCS5Folder;

            // Cancelling the save dialog asks whether to cancel the upgrade; answering No reopens
            // the dialog, so the loop only ends with a save attempt or a confirmed cancel.
            do
            {

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    string enteredComment = FrmInputbox.AskString("Please enter the comment.", "Comment");
                    // A null answer keeps the generated name text as the file comment.
                    if (enteredComment != null)
                        comment = enteredComment;
                    // The log entry is added to the passport before saving, so the file carries
                    // it. It stays on the in-memory passport even if the save throws.
                    dlBlocks.passport.AddLog(new Mk5PassportLog()
                    {
                        Dc5Version = dc5.History.Version,
                        Tc5Edition = (ushort)tc5.Info.Edition,
                        Tc5Revision = (ushort)tc5.Info.Revision,
                        Program = ePasspProgram.Speci5,
                        ProgramVersion = Application.ProductVersion,
                        Comment = "[UL] " + Path.GetFileName(dlg.FileName)
                    });

                    // A save failure ends the method with false and does not reopen the dialog.
                    try
                    {
                        dlBlocks.SaveToFile(dlg.FileName, comment);

                        MessageBox.Show("Upgraded file saved successfully!");
                        return true;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(@"Failed to upgrade:" + "\n" + ex.Message);
                        return false;
                    }
                }
            }
            while (MessageBox.Show("Do you want to cancel the upgrade?", "Cancel", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes);

            MessageBox.Show("Upgrade canceled.");
            return false;
        }

        /// <summary>
        /// Connects over FTP and then UDP, and waits until the controller reports Operative. An FTP
        /// failure returns false without a message here; a UDP failure shows the caller's text. If
        /// the first status is already Operative, the wait form is never shown.
        /// </summary>
        private async Task<bool> ConnectToControllerAsync(string connectionFailedMessage = "Can not connect to the controller!\nReason: Udp communication failed.")
        {
            if (!TryToConnectFTP()) return false;
            if (!TryToConnectUDP())
            {
                MessageBox.Show(connectionFailedMessage);
                return false;
            }

            var fWait = new FrmWaiting("Connecting", "Waiting for the controller to come alive");
            eMk5MainLoop status = await udpSender.GetStatusAsync();
            if (status == eMk5MainLoop.Operative)
            {
                return true;
            }

            fWait.Show(this);
            // Each pass reads the status, sends MakeOp, pauses 100 ms and shows the status read at
            // the top of that pass. The loop ends on Operative, on StartupFailed or LoadODFailed
            // (with a message), or when the user sets Abort on the wait form.
            while (status != eMk5MainLoop.Operative)
            {
                status = await udpSender.GetStatusAsync();
                await udpSender.SendCommandAsync(eMk5Cmd.MakeOp);
                await Task.Delay(100);
                fWait.lblWaitingFor.Text = @"Waiting for the controller to come alive" +
                                           "\nCurrent status = " + status;

                if (status == eMk5MainLoop.StartupFailed || status == eMk5MainLoop.LoadODFailed)
                {
                    fWait.Close();
                    MessageBox.Show(@"The machine is not alive!" + "\n" + @"Status = " + status);
                    return false;
                }
                if (fWait.Abort)
                {
                    fWait.Close();
                    return false;
                }
            }
            fWait.Close();

            return true;
        }

        /// <summary>
        /// Accepts a passport only if it exists, its brand matches one of two accepted names
        /// ignoring case, and CanBeServiced allows the Speci5ULCount location. Every caller in this
        /// file uses that same location.
        /// </summary>
        private bool CheckPassPort(Mk5Passport passPort)
        {

            if (passPort == null)
            {
                MessageBox.Show("No passport found");
                return false;
            }

            if (!string.Equals(passPort.BrandName, "atlas brabetra", StringComparison.OrdinalIgnoreCase)
            && !string.Equals(passPort.BrandName, "no brand", StringComparison.OrdinalIgnoreCase))
            {
                MessageBox.Show("You can not upload counters of an other brand machine!", "Restricted", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return false;
            }

            if (!passPort.CanBeServiced(eCheckLocation.Speci5ULCount)) // controleer in de passport of deze bewerking mogelijk is
            {
                // On this failure no message is shown here; the tabs are re-enabled and the
                // progress bar is hidden.
                tabControlMain.Enabled = true;
                tspbProgress.Visible = false;
                return false;
            }


            return true;
        }

        /// <summary>
        /// Looks up the application named by the passport in dc5. When it is unknown, the user is
        /// told to update the Data_Core and null is returned, which callers must check.
        /// </summary>
        private ClsApp GetApp(Mk5Passport passPort)
        {

            ClsApp app = dc5.LoadApplication(passPort.Appnumber);

            if (app == null)
            {
                MessageBox.Show("Application \'" + passPort.Appnumber + "\' is not defined in the Data_Core. You need to update your Data_Core to read this machine!");

            }

            return app;
        }
        /// <summary>
        /// Adds a log entry with comment "uc", then writes the whole passport back to the
        /// controller's passport sector block over FTP. When the memory map or block is null, the
        /// entry stays only on the in-memory passport.
        /// </summary>
        private void UpdatePassPortLog(Mk5Passport passPort)
        {
            passPort.AddLog(new Mk5PassportLog()
            {
                Comment = "uc",
                Dc5Version = dc5.History.Version,
                Program = ePasspProgram.Speci5,
                ProgramVersion = Application.ProductVersion,
                Tc5Edition = (ushort)tc5.Info.Edition,
                Tc5Revision = (ushort)tc5.Info.Revision
            });

            // get the memory map to use
            ClsMemoryMap memoryMap = dc5.MemoryMaps[passPort.Memorymapcode];
            if (memoryMap != null)
            {
                ClsSectorBlock sb = memoryMap.GetSectorBlock(eSectorBlockType.passport);
                if (sb != null)
                {
                    // eraseOnwrite is set first so the sector block is erased before the new
                    // passport stream is written.
                    Mk5FtpSender.eraseOnwrite = true;
                    Mk5FtpSender.WriteStreamToSectorBlock(passPort.ToStream(), memoryMap, eSectorBlockType.passport);
                }

            }
        }

        /// <summary>
        /// Saves the controller's counter values to a .cnt file. The try/finally restores the
        /// cursor on every exit, including the early returns after a failed connection, passport
        /// check or application lookup.
        /// </summary>
        private async void btUploadCounters_Click(object sender, EventArgs e)
        {
            UseWaitCursor = true;
            try
            {
                bool connectionSucceeded = await ConnectToControllerAsync("Can not read the Counter values of the controller!" + "\n" + "Reason: UDP communication failed.");
                if (!connectionSucceeded) return;
                Mk5Passport passPort = Mk5FtpSender.GetPassport(tc5);

                if (!CheckPassPort(passPort)) return;

                ClsApp app = GetApp(passPort);
                if (app == null) return;

                // Counters are read over UDP using the application loaded from the passport; the
                // third argument is passed as 0.
                CounterValues cVAs = await CounterValues.FromControllerAsync(udpSender, app, 0);

                try
                {
                    using (SaveFileDialog sfd = new SaveFileDialog
                    {
                        Filter = "Counter Values (*.cnt)|*.cnt",
                        Title = "Save controller Counter values"
                    })
                    {
                        // Cancelling the save dialog drops the values without a message; only
                        // errors while saving are reported.
                        if (sfd.ShowDialog() == DialogResult.OK)
                        {
                            cVAs.Save(sfd.FileName);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Failed to save Counter values: " + ex.Message,
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
            finally
            {
                UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Same flow as the counter upload, but it resolves the controller through GetController
        /// instead of the application. The SPM additional info is read over UDP from
        /// controller.Source and saved as .spm.
        /// </summary>
        private async void btnUploadSpm_Click(object sender, EventArgs e) // spm toolbutton stuff
        {
            UseWaitCursor = true;
            try
            {
                bool connectionSucceeded = await ConnectToControllerAsync("Can not read the SPM values of the controller!" + "\n" + "Reason: UDP communication failed.");
                if (!connectionSucceeded) return;
                Mk5Passport passPort = Mk5FtpSender.GetPassport(tc5);

                if (!CheckPassPort(passPort)) return;

                aClsController controller = GetController(false, false);
                if (controller == null) return;

                SPMAdditionalInfoValues sPMAddVAs = await SPMAdditionalInfoValues.FromControllerAsync(udpSender, controller.Source);

                try
                {
                    using (SaveFileDialog sfd = new SaveFileDialog
                    {
                        Filter = "SPM Values (*.spm)|*.spm",
                        Title = "Save controller SPM values"
                    })
                    {
                        if (sfd.ShowDialog() == DialogResult.OK)
                        {
                            sPMAddVAs.Save(sfd.FileName);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Failed to save SPM values: " + ex.Message,
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
            finally
            {
                UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Saves CAN module data as XML in a .lss file after the same connect and passport steps.
        /// </summary>
        private async void btnUploadLss_Click(object sender, EventArgs e)
        {
            UseWaitCursor = true;
            try
            {
                bool connectionSucceeded = await ConnectToControllerAsync("Cannot read the LSS values of the controller!\nReason: UDP communication failed.");
                if (!connectionSucceeded) return;

                Mk5Passport passPort = Mk5FtpSender.GetPassport(tc5);
                // A null passport returns here without the message CheckPassPort would show.
                if (passPort == null) return;
                if (!CheckPassPort(passPort)) return;

                aClsController controller = GetController(false, false);
                if (controller == null) return;

                // The module list comes from controller.Source; nothing more is read from the
                // controller for this step.
                var canModules = telvedor.Common.CANModule.CANModuleHelper.GetCANModules(controller.Source);

                try
                {
                    using (SaveFileDialog sfd = new SaveFileDialog
                    {
                        Filter = "LSS Values (*.lss)|*.lss",
                        Title = "Save controller LSS values"
                    })
                    {
                        if (sfd.ShowDialog() == DialogResult.OK)
                        {
                            // StreamWriter creates or overwrites the chosen file, and the list is
                            // serialized with the List<CANModule> type as its root.
                            using (System.IO.TextWriter writer = new System.IO.StreamWriter(sfd.FileName))
                            {
                                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(System.Collections.Generic.List<telvedor.Common.CANModule.CANModule>));
                                serializer.Serialize(writer, canModules);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Failed to save LSS values: " + ex.Message,
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Loads an .osdmp image into the OS sector block, resets the controller, waits for it to
        /// reconnect, then erases every sector from the http_source block to the end of the map
        /// except the OS range. Any exception along the way is shown in the outer catch.
        /// </summary>
        private void btDownloadEmpty_Click(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog ofd = new OpenFileDialog())
                {
                    ofd.Filter = "osdmp|*.osdmp";
                    if (ofd.ShowDialog() == DialogResult.OK)
                    {
                        using (FrmBusy fBusy = new FrmBusy("Emptying", "Replacing OS..."))
                        {
                            fBusy.Show();
                            fBusy.progressBar1.Style = ProgressBarStyle.Continuous;

                            if (!TryToConnectFTP())
                            {
                                tabControlMain.Enabled = true;
                                return;
                            }

                            // The memory map comes from the passport read over FTP, so it must be
                            // fetched before anything is written.
                            ClsMemoryMap memoryMap = GetMemoryMapByFtp();

                            // Routing pbar to the busy form makes the FTP writer report progress
                            // there. It is cleared after the reset so later transfers do not touch
                            // this form.
                            Mk5FtpSender.pbar = fBusy.progressBar1;
                            Mk5FtpSender.eraseOnwrite = true;
                            File.Copy(ofd.FileName, Cte.TempPath + "os.os", true);
                            Mk5FtpSender.WriteMergedFileToSectorBlock(Path.Combine(Cte.TempPath, "os.os"), memoryMap, eSectorBlockType.os);

                            fBusy.lblText.Text = "Reset...";
                            // Work runs on the UI thread, so DoEvents lets the new label text
                            // repaint before the blocking call.
                            Application.DoEvents();
                            obritia.be.Mk5LibCom.Mk5FtpSender.SendReset();
                            Mk5FtpSender.pbar = null;

                            fBusy.lblText.Text = "Erasing all evil...";
                            Application.DoEvents();

                            // The reconnect check uses the selected controller text and this PC's
                            // address on the network card named in the settings.
                            IPAddress computerIpAdr = ScanListener.GetIpOfNetworkCard(settingsHandler.ExtraSettings.CardName);
                            if (!FrmConnectingController.CheckConnection(this, lbSelectedController.Text, computerIpAdr.ToString()))
                            {
                                tabControlMain.Enabled = true;
                                return;
                            }
                            // Collects the index of each sector whose erase failed, one per line.
                            string sErrSect = "";

                            // The progress value is set to each sector index, so the maximum
                            // follows the number of sectors in the map.
                            fBusy.progressBar1.Maximum = Math.Max(255, memoryMap.Sectors);

                            File.Copy(ofd.FileName, Cte.TempPath + Path.GetFileName(ofd.FileName), true);
                            // Erasing starts at the http_source block, so sectors below its start
                            // position are never touched.
                            int codeStart = memoryMap.GetSectorBlock(eSectorBlockType.http_source).StartPos;
                            int osStart = memoryMap.GetSectorBlock(eSectorBlockType.os).StartPos;
                            int osLength = memoryMap.GetSectorBlock(eSectorBlockType.os).Sectors;

                            for (int i = codeStart; i < memoryMap.Sectors; i++)
                            {
                                // Sectors from osStart up to but not including osStart +
                                // osLength hold the OS and are kept. For example, start 40 and
                                // length 8 keep sectors 40 to 47.
                                if ((i >= osStart) && (i < (osStart + osLength))) continue; // overslaan indien OS

                                try
                                {
                                    // Value is always i, which stays below memoryMap.Sectors and
                                    // therefore within the Maximum set above.
                                    fBusy.progressBar1.Value = i;
                                    Mk5FtpSender.EraseSectors(i, 1);
                                }
                                catch
                                {
                                    // A failed erase does not stop the loop. Failures at 50 and 51
                                    // give "   - 50\n   - 51\n" in the final report.
                                    sErrSect = sErrSect + "   - " + i + "\n";
                                }
                            }
                            if (sErrSect.Length > 0) MessageBox.Show("Errors in following sectors:\n" + sErrSect);
                            fBusy.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Ctrl+Shift+A switches the tab captions, several button captions and the icon to the "nl"
        /// strings of the Main.Lang.Res resources. Nothing here switches them back.
        /// </summary>
        private void tabControlMain_onKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control == true && e.Shift == true && e.KeyCode == Keys.A)
            {
                // Dutch
                CultureInfo ci = new CultureInfo("nl");

                var assembly = System.Reflection.Assembly.Load("Main");
                var resmgr = new System.Resources.ResourceManager("Main.Lang.Res", assembly);
                tabUpload.Text = resmgr.GetString("tabUpload_Text", ci);
                // The download tab and the download-to-controller button share one resource
                // string.
                tabPageDownload.Text = btnDownloadToController.Text = resmgr.GetString("tabLoad_Text", ci);
                tabOptions.Text = resmgr.GetString("tabOptions_Text", ci);
                tabTools.Text = resmgr.GetString("tabTools_Text", ci);
                tabInfo.Text = resmgr.GetString("tabInfo_Text", ci);
                btnDownloadToFile.Text = resmgr.GetString("btDownloadToFile_Text", ci);
                btnConfigMakeMapping.Text = resmgr.GetString("btnConfigMakeMapping_Text", ci);
                btnConfigMakeMapping.AutoSize = true;
                tpConfiguration.Text = resmgr.GetString("tpConfiguration_Text", ci);
                tabPageFile.Text = resmgr.GetString("tabPageFile_Text", ci);
                tabLicence.Text = resmgr.GetString("tabLicence_Text", ci);
                tabDownloadValues.Text = resmgr.GetString("tabDownloadCounters_Text", ci);
                Icon = (Icon)resmgr.GetObject("rafcimg", ci);
            }
        }

        /// <summary>
        /// Revalidates on every edit, after trimming trailing spaces. A valid link enables the
        /// button, turns the box white and stores AbsoluteUri in the settings. An invalid one
        /// disables the button and turns the box pink, keeping the last stored link.
        /// </summary>
        private void tbServiceConnectLinkTextChanged(object sender, EventArgs e)
        {
            var result = UrlIsValid(tbServiceConnectLink.Text.TrimEnd(' '));
            if (result != null)
            {
                btnServiceConnectLink.Enabled = true;
                tbServiceConnectLink.BackColor = Color.White;
                settingsHandler.ExtraSettings.ServiceConnectLink = result.AbsoluteUri;
            }
            else
            {
                btnServiceConnectLink.Enabled = false;
                tbServiceConnectLink.BackColor = Color.Pink;
            }
        }
        private static Uri UrlIsValid(string testUrl)
        {
            try
            {
                // Add the scheme https if not present
                if (!testUrl.StartsWith("http://") && !testUrl.StartsWith("https://"))
                {
                    testUrl = "https://" + testUrl;
                }

                if (Uri.IsWellFormedUriString(testUrl, UriKind.RelativeOrAbsolute))
                {
                    return new Uri(testUrl);
                }
                else
                {
                    throw new UriFormatException();
                }
            }
            catch (UriFormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Sends a request and reports whether a response came back. Any exception, including the
        /// WebException thrown for error status codes, gives false.
        /// </summary>
        private static bool UrlExists(Uri validUri)
        {
            try
            {
                using (var response = System.Net.WebRequest.CreateHttp(validUri).GetResponse())
                {
                    response.Close();
                }
                return (true);
            }
            catch
            {
                return (false);
            }
        }
        /// <summary>
        /// Checks the stored ServiceConnectLink, which holds the last valid value typed, not
        /// necessarily the current text.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            checkConnection(settingsHandler.ExtraSettings.ServiceConnectLink);
        }
        /// <summary>
        /// Finds the memory map named by the passport read over FTP. It returns null when no
        /// passport is read, and any exception is rethrown as MemoryMapNotFoundException carrying
        /// only the message.
        /// </summary>
        private ClsMemoryMap GetMemoryMapByFtp()
        {
            try
            {
                var PassPort = Mk5FtpSender.GetPassport(tc5);

                if (PassPort == null) return null;

                return dc5.MemoryMaps[PassPort.Memorymapcode];
            }
            catch (Exception ex)
            {
                throw new MemoryMapNotFoundException("Could not retrieve memory map: " + ex.Message);
            }
        }
        /// <summary>
        /// A null passport throws, and the catch wraps every error again, so the caller sees "Could
        /// not retrieve memory map: Unknown Passport".
        /// </summary>
        private ClsMemoryMap GetMemoryMap(obritia.be.Mk5LibCom.Mk5Passport PassPort)
        {
            try
            {
                if (PassPort != null)
                {
                    return dc5.MemoryMaps[PassPort.Memorymapcode];
                }
                else
                {
                    throw new Exception("Unknown Passport");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Could not retrieve memory map: " + ex.Message);
            }
        }

        /// <summary>
        /// The steps run in order, and each stops the chain on failure: read the PNV file, validate
        /// it, download, write the licence, then build, save and post the new PNV product. An empty
        /// message means the download step has already informed the user.
        /// </summary>
        private async Task<(bool Success, string Message)> DoPnvDownloadAsync(bool automatic)
        {
            // read PNV file
            var readResult = ReadPnvFile();
            if (readResult.Success == false)
                return (false, readResult.Message);

            // validate PNV Product
            var validateResult = ValidatePnvProduct(readResult.Product);
            if (validateResult.Success == false)
                return (false, validateResult.validationResult);

            // do download
            bool downloadSuccess = await DoDownloadAsync(automatic, true);
            if (!downloadSuccess)
                return (false, string.Empty); // We don't show the message, because the message is handled in DoDownloadAsync

            // download licence
            var downloadLicenceResult = await DownloadPnvProductLicenceAsync(lbSelectedController.Text, readResult.Product);
            if (downloadLicenceResult.Success == false)
                return (false, downloadLicenceResult.Message);

            // create new PNV Product
            var createProductResult = CreateNewPnvProduct(readResult.Product);
            if (createProductResult.Success == false)
                return (false, createProductResult.Message);

            // create new PNV file
            var createFileResult = CreateNewPnvFile(createProductResult.Out);
            if (createFileResult.Success == false)
                return (false, createFileResult.Message);

            // post the PNV file; the server's answer is handled on the UI thread
            bool posted = UploadPnvFile(createFileResult.FileName, response => Invoke(new Func<Task>(() => UploadPnvFileCallbackAsync(response))), out string postMessage);
            return (posted, postMessage);
        }

        /// <summary>
        /// Finds the PNV input file for the typed serial number. It needs an existing input folder
        /// and a non-empty serial, and returns the first file whose name without extension contains
        /// the serial. The match is a case-sensitive substring test, so serial "12" also matches
        /// "A123". Each failure throws, and ReadPnvFile turns the throw into a message.
        /// </summary>
        private string GetPnvFilePath()
        {
            if (Directory.Exists(settingsHandler.ExtraSettings.PnvInputFolder))
            {
                if (!string.IsNullOrEmpty(txtSerialNumberManualDownload.Text))
                {
                    foreach (string file in Directory.GetFiles(settingsHandler.ExtraSettings.PnvInputFolder))
                    {
                        if (Path.GetFileNameWithoutExtension(file).Contains(txtSerialNumberManualDownload.Text))
                        {
                            return file;
                        }
                    }
                    throw new FileNotFoundException("Input file.\nProbably a data scanning failure occurred.");
                }
                else
                {
                    throw new Exception("Serial number is missing.\nPlease fill in a valid serial number.");
                }
            }
            else
            {
                throw new DirectoryNotFoundException(settingsHandler.ExtraSettings.PnvInputFolder +  "\nPlease check the Program Settings.");
            }
        }

        /// <summary>
        /// Deserializes the PNV file into ProductIn with "product" as the XML root element.
        /// Missing-file and missing-folder errors get a prefix; any other error returns its bare
        /// message with a null product.
        /// </summary>
        private (bool Success, ProductIn Product, string Message) ReadPnvFile()
        {
            ProductIn PnvProduct = null;
            string message;
            try
            {
                using (var fileStream = new FileStream(GetPnvFilePath(), FileMode.Open, FileAccess.Read))
                {
                    System.Xml.Serialization.XmlRootAttribute root = new System.Xml.Serialization.XmlRootAttribute();
                    root.ElementName = "product";
                    root.IsNullable = true;
                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(ProductIn), root);
                    PnvProduct = (ProductIn)serializer.Deserialize(fileStream);
                    message = "PNV file read successfully";
                    return (true, PnvProduct, message);
                }
            }
            catch (FileNotFoundException exf)
            {
                message = "PNV file not found: " + exf.Message;
                return (false, PnvProduct, message);
            }
            catch (DirectoryNotFoundException exd)
            {
                message = "PNV directory not found: " + exd.Message;
                return (false, PnvProduct, message);
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return (false, PnvProduct, message);
            }
        }

        /// <summary>
        /// The material description must be the configured regex, then an optional "-digits", then
        /// whitespace and any text. With a setting of "ABC", "ABC-2 pump" and "ABC pump" pass while
        /// "ABC-2pump" fails. The serial must be the configured regex, "-" and one or more digits,
        /// as in "ABC-0042". A null field or null component array throws, and the exception message
        /// becomes the result.
        /// </summary>
        private (bool Success, string validationResult) ValidatePnvProduct(ProductIn PnvProduct)
        {
            string validationResult = string.Empty;
            try
            {
                bool PnvProductValidated = true;
                PnvProductValidated = PnvProductValidated && System.Text.RegularExpressions.Regex.IsMatch(PnvProduct.materialdescription, "^" + settingsHandler.ExtraSettings.PnvMaterialDescriptionRegex + @"(-\d+|)\s.*$");
                PnvProductValidated = PnvProductValidated && System.Text.RegularExpressions.Regex.IsMatch(PnvProduct.serialnumber, "^" + settingsHandler.ExtraSettings.PnvSerialNumberRegex + @"-[\d]+$");
                var PnvProductComponentsList = new System.Collections.Generic.List<ProductInComponent>();
                PnvProductComponentsList.AddRange(PnvProduct.components);
                // An empty component list passes, since All is true for no elements.
                PnvProductValidated = PnvProductValidated && PnvProductComponentsList.All(Component => IsValid(Component));

                validationResult = PnvProductValidated ? "PNV Validation successful" : "PNV Validation failed";
                return (PnvProductValidated, validationResult);
            }
            catch (Exception ex)
            {
                validationResult = (ex.Message);
                return (false, validationResult);
            }
        }

        /// <summary>
        /// Components other than ACPLC2 and ACPLC3 always pass. Those two need an sn starting with
        /// "SRS" and an ac of exactly ten digits, optionally led by "P". "P0123456789" and
        /// "0123456789" pass; "P123" fails.
        /// </summary>
        private bool IsValid(ProductInComponent Component)
        {
            return ((Component.name != "ACPLC2") && (Component.name != "ACPLC3"))
                   || (System.Text.RegularExpressions.Regex.IsMatch(Component.sn, @"^SRS.*$") && System.Text.RegularExpressions.Regex.IsMatch(Component.ac, @"^(P|)\d{10,10}$"));
        }
        #endregion
        #endregion
    }
}
