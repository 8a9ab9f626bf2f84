/*
 * Handles the main form's download-tab buttons. Each click handler checks its input or connection,
 * runs one controller operation and reports the outcome in a message box. The operations are
 * download, upload or dump to file, counter, SPM and LSS updates, and the module-hour reset.
 * TryToConnectFTP and TryToConnectUDP resolve the IPv4 address of the selected network card and
 * set up the shared udpSender; the async handlers await ConnectToControllerAsync and a passport
 * check before they read or write the controller. StartDownloadAsync chooses one of three download
 * paths and can post the result to Service Connect. For automatic PDP downloads it can also fetch
 * a licence over HTTP and write it to the controller. The shared ServiceConnectXml object is
 * created on demand by PrepareDownload and StartDownloadAsync, and is set back to null when
 * StartDownloadAsync finishes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using obritia.be.Elektronikon;
using obritia.be.Mk5LibCom;
using obritia.be.Mk5msg;
using telvedor;
using telvedor.Common.CANModule;
using telvedor.Common.ProductLicence;
using telvedor.Ixnera;
using telvedor.PF.Modules;
using FlexCell;
using Main.Forms;


namespace Main
{
    public partial class FrmApp : Form, IMainForm
    {
        /// <summary>
        /// Copies the controller's CAN module data into the family expansions, then collects the
        /// names of family modules still empty and shows them. The method returns true only when
        /// that list is empty. Any exception is shown and yields false: a Core5Exception shows only
        /// its message, while any other exception adds the full exception text.
        /// </summary>
        private bool FillInCANModules(IEnumerable<CANModule> canModules, IEnumerable<ClsExpansion> familyCANModules)
        {
            try
            {
                CANModuleHelper.FillInCANModules(canModules, familyCANModules);

                var emptyModuleNames = CANModuleHelper.GetEmptyModuleNames(familyCANModules);
                ShowCanModuleWithNoLss(emptyModuleNames);
                return !emptyModuleNames.Any();
            }
            catch (Core5Exception c5e)
            {
                // This catch must come before the general Exception catch; otherwise the compiler
                // rejects it as unreachable.
                MessageBox.Show(c5e.Message);
                return false;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message + "\n\n" + e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Applies weblink data for the typed serial number. The wait cursor is set first, so every
        /// return path resets it to Default before its message box appears.
        /// </summary>
        private void btnGetFromServConnect_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            if (txtSerialNumberManualDownload.Text == "")
            {
                Cursor = Cursors.Default;
                MessageBox.Show("Please first enter a serial number!");
                return;
            }

            // Clears the saved default generation and model before the lookup. They are not
            // restored if the lookup fails.
            Properties.Settings.Default.defGeneration = "";
            Properties.Settings.Default.defModel = "";

            string serialNum = txtSerialNumberManualDownload.Text;
            if (FillOutFamilyByServiceConnect(serialNum, out bool isSerialNumberFormatValid))
            {
                Cursor = Cursors.Default;
                MessageBox.Show("Weblink data applied successfully.", "Weblink", MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }

            Cursor = Cursors.Default;
            // The out flag separates two failures. A serial number with a valid format that still
            // fails is reported as a connection problem, while a bad format gets the message that
            // names the serial number.
            if (isSerialNumberFormatValid)
            {
                MessageBox.Show("Could not connect to the weblink.");
                return;
            }

            MessageBox.Show(string.Format("Weblink data cannot be applied for {0}.", serialNum), "Weblink",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }


        private async void btnDownloadToController_Click(object sender, EventArgs ea)
        {
            // Marking the box as modified makes DoValidate treat the serial number as edited even
            // if the user never typed in it.
            txtSerialNumberManualDownload.IsModified = true;
            if (!txtSerialNumberManualDownload.DoValidate()) return;

            Progressing(true);
            // This is the manual path, so automatic is false. Posting to Service Connect is
            // requested only for a PDP unit whose product definition source is not "File Server".
            var (success, message) = await StartDownloadAsync(false, isPdp && cboRetrieveProductDef.Text != "File Server", txtSerialNumberManualDownload.Text);
            if (!success)
            {
                MessageBox.Show($@"Download failed! {message}", @"Download", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            Progressing(false);
        }

        /// <summary>
        /// Runs PrepareDownload in manual mode. PrepareDownload returns true when the user declines
        /// to overwrite existing LSS data, so no failure message appears in that case.
        /// </summary>
        private void btnPrepareManualDownload_Click(object sender, EventArgs e)
        {
            txtSerialNumberManualDownload.IsModified = true;
            if (!txtSerialNumberManualDownload.DoValidate()) return;

            if (!PrepareDownload(false, txtSerialNumberManualDownload.Text))
            {
                MessageBox.Show("CAN module info could not be send to Service Connect.", "Preparation Failed!",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// The file download runs synchronously on the UI thread, between the two Progressing
        /// calls.
        /// </summary>
        private void btnDownloadToFile_Click(object sender, EventArgs e)
        {
            txtSerialNumberManualDownload.IsModified = true;
            if (!txtSerialNumberManualDownload.DoValidate()) return;
            Progressing(true);
            DoDownloadToFile();
            Progressing(false);
        }

        /// <summary>
        /// Reads the controller's sector blocks over FTP and saves them to a .cs5 file together
        /// with a user comment. The outer finally re-enables the tab control and clears the wait
        /// cursor on every path, including the early returns below.
        /// </summary>
        private void btUploadToFile_Click(object sender, EventArgs e)
        {
            try
            {
                tabControlMain.Enabled = false;
                if (!TryToConnectFTP())
                {
                    tabControlMain.Enabled = true;
                    return;
                }

                UseWaitCursor = true;
                SaveFileDialog sfDialog = new SaveFileDialog();
                if (!string.IsNullOrEmpty(Properties.Settings.Default.DefaultCS5Folder))
                {
                    sfDialog.InitialDirectory = Properties.Settings.Default.DefaultCS5Folder;
                }

                sfDialog.Filter = "Cs5 file (*.cs5)|*.cs5";
                if (sfDialog.ShowDialog(this) == DialogResult.OK)
                {
                    string comment = FrmInputbox.AskString("Please enter the comment.", "Comment");

                    // A null comment ends the handler without uploading; the finally block still
                    // restores the form.
                    if (comment == null) return;

                    try
                    {
                        downloadBlocks sectorBlockSet =
                            downloadBlocks.FromController(Cores, false, false, false, false, true);
                        // A null block set from FromController is reported as an upload failure.
                        if (sectorBlockSet == null)
                        {
                            MessageBox.Show("Couldn't upload controller!");
                        }
                        else
                        {
                            // Only units whose passport brand is "obritia" or "no brand"
                            // (case-insensitive) may be saved to file.
                            if (!string.Equals(sectorBlockSet.passport.BrandName, "obritia", StringComparison.OrdinalIgnoreCase) && !string.Equals(sectorBlockSet.passport.BrandName, "no brand", StringComparison.OrdinalIgnoreCase))
                            {
                                MessageBox.Show("You can not upload an other brand machine!", "Restricted",
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                            // If the passport refuses servicing at this check location, the
                            // handler returns without saving and without a message of its own.
                            if (!sectorBlockSet.passport.CanBeServiced(eCheckLocation.Speci5ULCont)) return;
                            // The log entry is added before SaveToFile, so the written file
                            // carries the data core version, the tc5 edition and revision, the
                            // program version and the target file name.
                            sectorBlockSet.passport.AddLog(new Mk5PassportLog
                            {
                                Dc5Version = dc5.History.Version,
                                Tc5Edition = (ushort) tc5.Info.Edition,
                                Tc5Revision = (ushort) tc5.Info.Revision,
                                Program = ePasspProgram.Speci5,
                                ProgramVersion = Application.ProductVersion,
                                Comment = $"[UL] {Path.GetFileName(sfDialog.FileName)}"
                            });
                            sectorBlockSet.SaveToFile(sfDialog.FileName, comment);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
            finally
            {
                tabControlMain.Enabled = true;
                UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Dumps the controller's OS sector block over FTP into a .osdmp file while a busy form
        /// shows progress. Mk5FtpSender.pbar is static and shared; it points at the busy form's bar
        /// only for this transfer and is cleared afterwards.
        /// </summary>
        private void btDumpToFile_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dialog = new SaveFileDialog())
                {
                    dialog.Filter = "*.osdmp|*.osdmp";
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        using (var busy = new FrmBusy("Uploading controller", "Uploading..."))
                        {
                            busy.Show();

                            // The connection is checked after the file is chosen and the busy form
                            // is shown. On failure, the using block disposes the busy form.
                            if (!TryToConnectFTP())
                            {
                                tabControlMain.Enabled = true;
                                return;
                            }

                            // Assigning the bar lets the FTP sender report progress while
                            // GetStreamFromSectorBlock reads the memory map.
                            Mk5FtpSender.pbar = busy.progressBar1;
                            busy.progressBar1.Style = ProgressBarStyle.Blocks;
                            MemoryStream streamFromSectorBlock =
                                Mk5FtpSender.GetStreamFromSectorBlock(GetMemoryMapByFtp(),
                                    eSectorBlockType.os);
                            File.WriteAllBytes(dialog.FileName, Convert2.ToByteArray(streamFromSectorBlock));
                            busy.Close();
                            Mk5FtpSender.pbar = null;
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
        /// Runs these steps in order: connect over UDP, read and check the passport, find the
        /// controller's application, read its counters, and let the user edit them in FrmCounters.
        /// Only when that edit reports a change does it log to the passport and save retained data.
        /// Each early exit re-enables the tab control before returning.
        /// </summary>
        private async void btnDownloadCounters_Click(object sender, EventArgs e)
        {
            tabControlMain.Enabled = false;
            bool controllerConnected = await ConnectToControllerAsync("Can not connect to the controller!\nReason: Udp communication failed.");
            if (!controllerConnected)
            {
                tabControlMain.Enabled = true;
                return;
            }

            var passPort = Mk5FtpSender.GetPassport(tc5);
            if (passPort == null || !CheckPassPort(passPort))
            {
                tabControlMain.Enabled = true;
                return;
            }

            var applicationInController = GetApp(passPort);
            if (applicationInController == null)
            {
                tabControlMain.Enabled = true;
                return;
            }

            // A null result means the counters could not be read, and the handler stops before
            // opening the counter editor.
            var counterValues = await CounterValues.FromControllerAsync(udpSender, applicationInController, 0);
            if (counterValues == null)
            {
                MessageBox.Show("Failed to read controller Counter values.");
                tabControlMain.Enabled = true;
                return;
            }

            bool updateCounterResult =
                await FrmCounters.UpdateCountersAsync(udpSender, counterValues, counterValues, applicationInController);
            if (updateCounterResult)
            {
                UpdatePassPortLog(passPort);
                // The application's ResetAfterDownload flag decides whether a reset is attempted
                // when saving retained data fails.
                await SaveRetainDataAsync(applicationInController.Info.ResetAfterDownload, PowerResetType.PowerCycle);
                MessageBox.Show("Counter values are successfully updated", "Update Counter Values",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show("No Counter values updated", "Update Counter Values", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }

            tabControlMain.Enabled = true;
        }

        /// <summary>
        /// Follows the same sequence as the counter handler. It takes the controller through
        /// GetController instead of the application, and it requires an SPM licence before reading
        /// the SPM additional info.
        /// </summary>
        private async void btnDownloadSpm_Click(object sender, EventArgs e)
        {
            tabControlMain.Enabled = false;
            bool controllerConnected = await ConnectToControllerAsync("Can not connect to the controller!\nReason: Udp communication failed.");
            if (!controllerConnected)
            {
                tabControlMain.Enabled = true;
                return;
            }
            var passPort = Mk5FtpSender.GetPassport(tc5);
            if (passPort == null || !CheckPassPort(passPort))
            {
                tabControlMain.Enabled = true;
                return;
            }

            var controller = GetController(false, false);
            if (controller == null)
            {
                tabControlMain.Enabled = true;
                return;
            }

            // The licence check runs before any SPM values are read, so a controller without the
            // licence is never queried for them.
            bool hasSpmLicence = await HasSPMLicenceAsync();
            if (!hasSpmLicence)
            {
                MessageBox.Show("Controller doesn't contain a SPM Licence", "Update SPM Values", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                tabControlMain.Enabled = true;
                return;
            }

            var oldSpmAdditionalInfos = await SPMAdditionalInfoValues.FromControllerAsync(udpSender,
                controller.Source);
            var newSpmAdditionalInfos = oldSpmAdditionalInfos;
            bool updateSpmResult = await FrmSPM.UpdateSPMAsync(udpSender, oldSpmAdditionalInfos,
                newSpmAdditionalInfos, controller.Source);
            if (updateSpmResult)
            {
                UpdatePassPortLog(passPort);
                // The application is looked up again from the passport only to read its
                // ResetAfterDownload flag.
                await SaveRetainDataAsync(GetApp(passPort).Info.ResetAfterDownload, PowerResetType.PowerCycle);
                MessageBox.Show("SPM values are successfully updated", "Update SPM Values", MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show("No SPM values updated", "Update SPM Values", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }

            tabControlMain.Enabled = true;
        }

        /// <summary>
        /// Updates LSS data for the controller's CAN modules. The try/finally re-enables the tab
        /// control on every exit, including thrown exceptions; each failure message goes through
        /// ShowDownloadLssError.
        /// </summary>
        private async void btnDownloadLss_Click(object sender, EventArgs e)
        {
            tabControlMain.Enabled = false;
            try
            {
                var controllerConnected = await ConnectToControllerAsync("Can not connect to the controller!\nReason: Udp communication failed.");
                if (!controllerConnected)
                {
                    ShowDownloadLssError("Cannot connect to the controller");
                    return;
                }

                var passPort = Mk5FtpSender.GetPassport(tc5);
                if (passPort == null || !CheckPassPort(passPort))
                {
                    ShowDownloadLssError("Could not retrieve passport or invalid licence");
                    return;
                }

                var controller = GetController(false, false);
                if (controller == null)
                {
                    ShowDownloadLssError("Failed getting data from the controller");
                    return;
                }

                // The CAN module list read from the controller source is passed to FrmCANModule as
                // both the old and the new list, alongside the controller's own CanModules.
                var newCanModules = CANModuleHelper.GetCANModules(controller.Source);
                var oldCanModules = newCanModules;

                bool updateLssResult =
                    await FrmCANModule.UpdateLSSAsync(udpSender, oldCanModules, newCanModules, controller.CanModules);
                if (updateLssResult)
                {
                    UpdatePassPortLog(passPort);
                    await SaveRetainDataAsync(GetApp(passPort).Info.ResetAfterDownload, PowerResetType.PowerCycle);
                    // After the retained data is saved, an explicit reset command is sent. A
                    // failed reset is reported as an error even though the LSS values were already
                    // written.
                    var resetResult = await udpSender.SendCommandAsync(eMk5Cmd.Reset);
                    if (!resetResult)
                    {
                        ShowDownloadLssError("Failed to reset controller");
                        return;
                    }

                    MessageBox.Show("LSS values are successfully updated", "Download LSS Values", MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show("No LSS values updated", "Download LSS Values", MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                ShowDownloadLssError($"An error occurred: {ex.Message}");
            }
            finally
            {
                tabControlMain.Enabled = true;
            }
        }

        /// <summary>
        /// Also re-enables the tab control, so callers can return right after calling it.
        /// </summary>
        private void ShowDownloadLssError(string message)
        {
            MessageBox.Show(message, "Download LSS Values", MessageBoxButtons.OK, MessageBoxIcon.Error);
            tabControlMain.Enabled = true;
        }

        /// <summary>
        /// Clears the module-hours counter with a raw UDP write. First the controller must be on
        /// the configured card, the user must confirm, FTP and UDP must connect, the main loop must
        /// be operative, a passport must exist, the data core must support the application, and the
        /// passport must allow servicing. "No" is the default button, so pressing Enter in the
        /// confirmation cancels.
        /// </summary>
        private async void btDownloadCountersResetModHours_Click(object sender, EventArgs e)
        {
            if (!ScanListener.CheckControllerOnCard(lbSelectedController.Text, settingsHandler.ExtraSettings.CardName))
            {
                return;
            }

            if (MessageBox.Show("Are you sure to reset the 'module hours' counter?", "Reset module hours",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) ==
                DialogResult.No)
            {
                return;
            }

            tabControlMain.Enabled = false;
            if (!TryToConnectFTP())
            {
                tabControlMain.Enabled = true;
                return;
            }
            if (!TryToConnectUDP())
            {
                tabControlMain.Enabled = true;
                return;
            }

            var mainloopStatus = await udpSender.GetStatusAsync();
            // The write is refused unless the main loop reports Operative.
            if (mainloopStatus != eMk5MainLoop.Operative)
            {
                MessageBox.Show("The controller has to be operative before you can reset the 'module hours' counter!");
                tabControlMain.Enabled = true;
                return;
            }

            var passPort = Mk5FtpSender.GetPassport(tc5);
            if (passPort == null)
            {
                MessageBox.Show("no passport found");
                tabControlMain.Enabled = true;
                return;
            }

            // The counter layout comes from the data core's definition of the application number
            // stored in the passport. A null result means the data core does not know that
            // application.
            var controller = dc5.LoadApplication(passPort.Appnumber);
            if (controller == null)
            {
                MessageBox.Show(
                    "The current controller application is not supported by the current Data_Core! Please update your software first!");
                tabControlMain.Enabled = true;
                return;
            }

            if (!passPort.CanBeServiced(eCheckLocation.Speci5DLCount))
            {
                tabControlMain.Enabled = true;
                // On this path only, the progress item in the status bar is hidden as well.
                tspbProgress.Visible = false;
                return;
            }

            // Gives the position of the module-hours counter in the application's counter table;
            // the message below addresses it as this position plus one.
            int resetModHourOffset = controller.Counters.GetModuleHoursPosition();
            // BitConverter returns the four bytes of a uint zero, so the value written is 0.
            var resetModHourValues = BitConverter.GetBytes((uint) 0);
            var udpMsg = new Mk5UdpMessage();

            udpMsg.SetDataHeader(ePsiFunc.Question, udpSender.SequenceNumber,
                eACFunc.write, (ushort) 0, (ushort) 1, (ushort) 0);
            // The value bytes are added from index 3 down to 0, which puts the most significant
            // byte first on a little-endian machine. With an all-zero value the order does not
            // change the result.
            udpMsg.Add((ushort) 12295, (byte) (resetModHourOffset + 1),
                (byte) 0, resetModHourValues[3], resetModHourValues[2], resetModHourValues[1], resetModHourValues[0]);

            var responseMessage = await udpSender.SendReceiveDataAsync(udpMsg);
            // A null response and a non-zero AC error code are both treated as failure.
            if (responseMessage == null || responseMessage.ACErrorCode != 0)
            {
                MessageBox.Show("The module hours could not be updated!");
            }
            else
            {
                MessageBox.Show("Module hours are cleared now!", "Module hours cleared", MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }

            tabControlMain.Enabled = true;
        }

        /// <summary>
        /// Points udpSender at the selected controller and the configured card, then asks the
        /// controller to save its retained data. The method returns false only when the save fails,
        /// resetAfterDownload is true, and ResetAfterDownload also fails. For example, a failed
        /// save with resetAfterDownload false still returns true.
        /// </summary>
        private async Task<bool> SaveRetainDataAsync(bool resetAfterDownload, PowerResetType manualResetType)
        {
            udpSender.ControllerIP = lbSelectedController.Text;
            udpSender.NetworkCardIP = ScanListener.GetIpOfNetworkCard(settingsHandler.ExtraSettings.CardName)?.ToString();

            // ConfigureAwait(false) lets the code after this await run off the UI thread, so the
            // reset branch below may run on a pool thread.
            var saveRetainResult = await udpSender.SaveRetainControllerAsync().ConfigureAwait(false);
            if (!saveRetainResult)
            {
                if (resetAfterDownload && !ResetAfterDownload(manualResetType)) return false;
            }
            return true;
        }

        /// <summary>
        /// Builds application settings for the current cores, with English as the edit language,
        /// the active database, and an empty ATR path.
        /// </summary>
        private ClsAppSettings GetAppSettings()
        {
            var appSettings = new ClsAppSettings(Cores);
            appSettings.EditLanguage = "EN";
            appSettings.Ds5 = activeDb;
            appSettings.AtrPath = "";
            return appSettings;
        }

        public bool TryToConnectUDP()
        {
            return TryToConnectUDP(lbSelectedController.Text, settingsHandler.ExtraSettings.CardName);
        }

        /// <summary>
        /// Checks the network card and sets up udpSender for the given controller IP. Calls from
        /// another thread are marshalled to the UI thread through Invoke, since the method reads
        /// controls and shows message boxes.
        /// </summary>
        private bool TryToConnectUDP(string ip, string networkCardName)
        {
            if (InvokeRequired) return (bool) Invoke(new Func<bool>(() => TryToConnectUDP(ip, networkCardName)));

            // The timeout loop count and the controller IP are set before the checks, so they stay
            // changed even when this method returns false.
            udpSender.NumberOf1secLoops = (int) tbResetTimeout.Value;
            udpSender.ControllerIP = ip;

            // This check reads the stored card name setting, while the address lookup below uses
            // the networkCardName argument.
            if (settingsHandler.ExtraSettings.CardName == "")
            {
                MessageBox.Show("There is no network card selected in the program settings!");
                return false;
            }

            var ipAddress = ScanListener.GetIpOfNetworkCard(networkCardName);
            if (ipAddress == null)
            {
                MessageBox.Show("The networkcard is not active!\nNetworkcard = '" + networkCardName + "'\n\n" +
                                $"Verify if the controller is connected and the power is on.");
                return false;
            }
            // Only 4-byte (IPv4) addresses are accepted; an IPv6 address has 16 bytes and is
            // rejected here.
            if (ipAddress.GetAddressBytes().Length != 4)
            {
                MessageBox.Show(
                    $"The networkcard is not valid or not properly connected!\nNetworkcard = '{networkCardName}'\nIp of networkcard = '{ipAddress}'");
                return false;
            }

            udpSender.NetworkCardIP = ipAddress.ToString();
            return true;
        }

        public bool TryToConnectFTP()
        {
            return TryToConnectFTP(lbSelectedController.Text, settingsHandler.ExtraSettings.CardName);
        }

        public bool TryToConnectFTP(string ip)
        {
            return TryToConnectFTP(ip, settingsHandler.ExtraSettings.CardName);
        }

        /// <summary>
        /// Runs the same card checks as the UDP variant, without the empty-name check, then opens
        /// the connection check form for the controller IP. It is marshalled to the UI thread the
        /// same way.
        /// </summary>
        public bool TryToConnectFTP(string ip, string networkCardName)
        {
            if (InvokeRequired) return (bool) Invoke(new Func<bool>(() => TryToConnectFTP(ip, networkCardName)));

            var ipAddress = ScanListener.GetIpOfNetworkCard(networkCardName);
            if (ipAddress == null)
            {
                MessageBox.Show("The networkcard is not active!\nNetworkcard = '" + networkCardName + "'\n\n" +
                                $"Verify if the controller is connected and the power is on.");
                return false;
            }
            if (ipAddress.GetAddressBytes().Length != 4)
            {
                MessageBox.Show(
                    $"The networkcard is not valid or not properly connected!\nNetworkcard = '{networkCardName}'\nIp of networkcard = '{ipAddress}'");
                return false;
            }

            // The label turns Linen and Refresh repaints it before the blocking connection check,
            // so the colour is visible while the check waits. Both outcomes restore the control
            // colour.
            lbSelectedController.BackColor = Color.Linen;
            Refresh();

            if (!FrmConnectingController.CheckConnection(this, ip, ipAddress.ToString()))
            {
                lbSelectedController.BackColor = SystemColors.Control;
                return false;
            }

            lbSelectedController.BackColor = SystemColors.Control;
            return true;
        }

        /// <summary>
        /// Solves the current family without downloading any sectors, reads CAN modules for the
        /// serial number from Service Connect, fills the Service Connect data and posts it. It
        /// returns false for a bad serial number format, a failed solve, or a failed fill or post.
        /// </summary>
        private bool PrepareDownload(bool automatic, string serialNumber)
        {
            if (InvokeRequired)
                return (bool) Invoke(new Func<bool>(() =>
                    PrepareDownload(automatic, serialNumber)));

            Progressing(true);
            bool postCanData = false;

            ServiceConnectXml = ServiceConnectXml ?? new ClsServiceConnectXml();
            // The family is reset from the current parameter dictionary before Solve, so the
            // solution reflects the values now entered.
            ResetFamily(GetCurrParamDic(true));
            if (Solve(out var solution, out var archParDict, new FrmBusy("Fake Download", "No sectors will be downloaded").progressBar1,
                    false))
            {
                var canModules = GetCANModulesFromServiceConnect(serialNumber, out bool badSerialNumberFormat);
                if (badSerialNumberFormat)
                {
                    Progressing(false);
                    return false;
                }

                // A module counts as having LSS data when any of its four LSS fields is non-zero;
                // OR-ing the fields gives 0 only when all four are 0. For example, vendor id 1
                // with the rest 0 gives 1, so the warning appears.
                if (canModules.Any(module => (module.LSS.ProductCode | module.LSS.SerialNr | module.LSS.RevisionNr | module.LSS.VendorId) != 0)
                    && MessageBox.Show("LSS data is already defined. New Prepare Download will erase all previous LSS data.",
                        "Prepare Download Again?",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    Progressing(false);
                    // Declining the overwrite returns true, so the caller shows no failure.
                    return true;
                }

                postCanData = FillOutServiceConnect(false, solution, archParDict);
                // Because && binds tighter than ?:, Succes is "2" only when the fill worked and
                // the PDP_Post_Report key is absent; otherwise it is "0".
                ServiceConnectXml.Succes = postCanData && !Core5Funcs.Mk5trukenDoosContains("PDP_Post_Report") ? "2" : "0";
                ServiceConnectXml.fullautomatic = automatic ? "1" : "0";
                // The non-short-circuit &= still calls PostToServiceConnect when the fill failed,
                // but the result stays false in that case.
                postCanData &= PostToServiceConnect(serialNumber, false, true);
            }

            Progressing(false);
            return postCanData;
        }

        /// <summary>
        /// Returns whether the download succeeded, plus a message that only the PNV path fills in.
        /// Exactly one of three paths runs: a solve-and-fill only, a PNV download, or the regular
        /// download. PDP units then get an optional Service Connect post, a possible licence
        /// download, and a reset of the serial box.
        /// </summary>
        private async Task<(bool, string)> StartDownloadAsync(bool automatic, bool postToServiceConnect, string sn)
        {
            var returnMessage = string.Empty;

            ServiceConnectXml = ServiceConnectXml ?? new ClsServiceConnectXml();
            var downloadOk = false;
            // The single & operators evaluate all three operands. This path only solves and fills
            // the Service Connect data; it writes nothing to the controller here.
            if (Core5Funcs.Mk5trukenDoosContains("PDP_Post_Report") & postToServiceConnect &
                automatic)
            {
                ResetFamily(GetCurrParamDic(true));
                if (Solve(out var solution, out var archParDict, new FrmBusy("Fake Download", "No sectors will be downloaded").progressBar1,
                        false))
                {
                    downloadOk = FillOutServiceConnect(false, solution, archParDict);
                }
            }
            else if (isPdp && settingsHandler.ExtraSettings.DoPnvDownload)
            {
                // In the PNV path, a failed download sets the controller inoperative before
                // continuing.
                var (Item1, Item2) = await DoPnvDownloadAsync(automatic); 
                downloadOk = Item1;
                returnMessage = Item2;
                if (!downloadOk)
                    await SetControllerInoperativeAsync();
            }
            else
            {
                // The second argument is true when the download box or any of the four test boxes
                // is ticked.
                downloadOk = await DoDownloadAsync(automatic, cbDownload.Checked || cbRelaisTest.Checked || cbExpansionTest.Checked || cbSensorTest.Checked || cbSensorOneByOneTest.Checked);
            }


            if (isPdp)
            {
                if (postToServiceConnect && cbDownload.Checked)
                {
                    ServiceConnectXml.driveIdentifier = await GetDriveIdentifier();
                    // Unlike PrepareDownload, a successful download is reported here as "1".
                    ServiceConnectXml.Succes = downloadOk && !Core5Funcs.Mk5trukenDoosContains("PDP_Post_Report") ? "1" : "0";
                    ServiceConnectXml.fullautomatic = automatic ? "1" : "0";
                    PostToServiceConnect(sn, true, false);
                }

                // A licence is fetched only for automatic, successful downloads whose product XML
                // enables variable speed or a lifetime licence.
                if (automatic & downloadOk)
                {
                    var productLicenceNrInMessage = string.Empty;
                    var speedControlInMessage = string.Empty;
                    if (!string.IsNullOrEmpty(ServiceConnectXml.ProdConnXml))
                    {
                        var doc = new XmlDocument();
                        // With XmlResolver set to null, external DTDs and entities in the product
                        // XML are not resolved.
                        doc.XmlResolver = null;
                        doc.LoadXml(ServiceConnectXml.ProdConnXml);
                        var licNodeList = doc.SelectSingleNode("//Feature[@F='VSDLIC']");
                        var speedControlNodeList = doc.SelectSingleNode("//Feature[@F='SPEEDCNTRL']");
                        // The value is read from the second attribute of the Feature element, so
                        // at least two attributes are required; the first is the F attribute the
                        // XPath matched on.
                        if (licNodeList != null && licNodeList.Attributes.Count >= 2)
                        {
                            productLicenceNrInMessage = licNodeList.Attributes[1].Value;
                        }

                        if (speedControlNodeList != null && speedControlNodeList.Attributes.Count >= 2)
                        {
                            speedControlInMessage = speedControlNodeList.Attributes[1].Value;
                        }

                        var ffvs = GetCurrFFVDict(true);
                        // Since && binds tighter than ||, this is true when the speed control
                        // value is VARSPEED or the licence value is LIFETIME.
                        if (!string.IsNullOrEmpty(speedControlInMessage) && speedControlInMessage == "VARSPEED" ||
                            !string.IsNullOrEmpty(productLicenceNrInMessage) && productLicenceNrInMessage == "LIFETIME")
                        {
                            var clientId = Properties.Settings.Default.ClientIdRelease;
                            var clientSecret = Properties.Settings.Default.SecretRelease;
                            var scope = "api://" + Properties.Settings.Default.ProductIdRelease + "/.default";
                            var apiKey = Properties.Settings.Default.ApiKeyRelease;
                            var baseUrl = Properties.Settings.Default.BaseUrlRelease;
                            var token = await GetBearerTokenAsync(Properties.Settings.Default.TokenUrlRelease, clientId, clientSecret, scope);
                            var macAddress = LicenseDownloadSector.GetMacAddressFromController();
                            var driveIdentifierBytes =
                                await LicenseDownloadSector.GetDriveIdentifierFromControllerAsync(udpSender,
                                    (int)tbVSDtimeout.Value);
                            // A drive identifier that is all zero bytes counts as not read. This
                            // return skips the serial box reset and the clearing of
                            // ServiceConnectXml done at the end of the method.
                            if (driveIdentifierBytes.All(b => b == 0))
                            {
                                return (false, "Could not retrieve drive identifier. Downloading license failed");
                            }
                            // The raw drive identifier bytes are sent as a Base64 string.
                            var driveSerialNumber = Convert.ToBase64String(driveIdentifierBytes);
                            var unitSerialNumber = sn;
                            var expirationDate = new DateTime(1980, 01, 1).ToString("yyyy/MM/dd");

                            var httpClient = new HttpClient
                            {
                                BaseAddress = new Uri(baseUrl)
                            };

                            httpClient.DefaultRequestHeaders.Clear();
                            httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + token);
                            httpClient.DefaultRequestHeaders.Add("apiKey", apiKey);
                            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                            // The payload carries the fixed part number and family code with the
                            // controller MAC address, drive serial, unit serial number and
                            // expiration date.
                            var jsonPayload = "{ \"partnumber\": \"VSDLicense\", \"famCode\": \"CTS\", \"macAddress\": \"" +
                                   macAddress + "\", \"driveSerialNumber\": \"" +
                                   driveSerialNumber + "\", \"unitSerialNumber\": \"" + unitSerialNumber +
                                   "\", \"expirationDate\": \"" + expirationDate + "\" }";


                            var content = new StringContent(
                                jsonPayload,
                                Encoding.UTF8,
                                "application/json");

                            // The absolute URI passed here is used as is, rather than being
                            // combined with BaseAddress.
                            var dlpResult = await httpClient.PostAsync(baseUrl + "/v1/License/CreateLicenseForPdp", content);

                            if (dlpResult.IsSuccessStatusCode)
                            {
                                // The response body is deserialized as XML into a licence model
                                // whose licence and checksum are then written to the controller
                                // over UDP.
                                var result = await dlpResult.Content.ReadAsStringAsync();
                                var serializer = new XmlSerializer(typeof(SdoLicenceModelBase));
                                var licenceModel = new SdoLicenceModelBase();

                                using (StringReader reader = new StringReader(result))
                                {
                                    licenceModel = serializer.Deserialize(reader) as SdoLicenceModelBase;
                                }
                                await LicenseDownloadSDO.DownloadLicenseAsync(udpSender, licenceModel.Licence, licenceModel.CheckSum);
                            }
                            else
                            {
                                MessageBox.Show("Failed to get license from DLP");
                            }
                        }
                    }
                }

                // Prepares the form for the next unit by enabling and clearing the serial number
                // box and switching to the automatic tab.
                txtSerialNumberManualDownload.Enabled = true;
                txtSerialNumberManualDownload.Text = "";
                tabDownload.SelectedTab = tabAutomatic;
            }

            // Clearing the shared object makes the next download or preparation start from a fresh
            // ServiceConnectXml.
            ServiceConnectXml = null;
            return (downloadOk, returnMessage);
        }
    }
}
