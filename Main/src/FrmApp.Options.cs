/*
 * Reads the connected controller's passport to preselect model, generation, languages and feature
 * or parameter combo boxes, and runs the download tab's manual and automatic downloads and its
 * sensor and relay tests. The controller address comes from the status-bar label and the network
 * card from the settings, and both are written into static Mk5FtpSender properties before FTP
 * calls; option values are copied into further static Mk5FtpSender fields each time the main tab
 * changes. The public entry points record progress per serial number in StatusData, keyed by
 * action names such as "automatic-download": they initialise the dictionaries, mark InProgress
 * with a start time, and then write a final status. A timer pings the controller on a background
 * thread, marshals the result back with Invoke, and runs commissioning error checks while the
 * tools tab is shown.
 */
namespace Main
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using obritia.be.Mk5LibCom;
    using telvedor;
    using telvedor.sql;
    using telvedor.Tc5;
    using DevExpress.XtraEditors;
    using Main.Classes;
    using Main.Commissioning;
    using Main.Properties;
    using Mk5Common;
    using Mk5Common.Logic.Extensions;


    public partial class FrmApp
    {
        /// <summary>
        /// The serial box starts disabled and is re-enabled only when the passport cannot be read.
        /// Model is selected before generation, and ModelChanged runs before the generation lookup
        /// so that the lookup searches whatever generation list ModelChanged leaves. Each selection
        /// step is skipped silently when no match is found, so the earlier selection stays in
        /// place.
        /// </summary>
        private void AutosetConfiguration()
        {
            // Reset the serial number textbox
            this.txtSerialNumberManualDownload.Enabled = false;

            // Try to get the needed config
            if (this.TryGetConfiguration(out string serialNumber, out string model, out string generation, out List<string> languageCodes, out Dictionary<string, string> features))
            {
                // Set the needed values
                this.txtSerialNumberManualDownload.Text = serialNumber;
                
                // Check for multiple used models of the same model
                if (this.cbModel.Items.Cast<ClsUsedModelLinking>().Where(m => m.Model == model).Count() > 1)
                {
                    // The method aborts here, before anything but the serial number is set,
                    // because the SingleOrDefault on the next step would throw when two linked
                    // models share the same name.
                    MessageBox.Show("There are multiple " + model + " in the active DB's.\nThe configuration can't be autoset.\nPlease remove one of the DB's before trying again.");
                    return;
                }

                // At most one match is left at this point; null means the model is in no active
                // DB, and then model and generation stay as they were.
                ClsUsedModelLinking? foundModel = this.cbModel.Items.Cast<ClsUsedModelLinking>().SingleOrDefault(m => m.Model == model);
                if (foundModel != null)
                {
                    this.cbModel.SelectedItem = foundModel;
                    this.ModelChanged();

                    // The match compares Gen.ToString() with the passport's text, so a Gen of 5
                    // matches "5". SingleOrDefault throws if two generations print the same text.
                    ClsUsedGeneration? foundGeneration = this.cbGeneration.Items.Cast<ClsUsedGeneration>().Where(g => g.Gen.ToString() == generation).SingleOrDefault();
                    if (foundGeneration != null)
                    {
                        this.cbGeneration.SelectedItem = foundGeneration;
                        this.GenerationChanged();
                    }
                }

                // Set the languages
                if (languageCodes.Count > 0)
                {
                    // Passport language codes map by position: index 0 goes to cbLanguage1, 1 to
                    // cbLanguage2 and 2 to cbLanguage3. A fourth or later code is ignored, and a
                    // code that is not in the list leaves that combo unchanged.
                    var cb = this.cbLanguage1.Items.Cast<ClsLanguage>().Where(l => l.Code == languageCodes[0]).SingleOrDefault();
                    if (cb != null)
                    {
                        this.cbLanguage1.SelectedItem = cb;
                    }
                }

                if (languageCodes.Count > 1)
                {
                    var cb = this.cbLanguage2.Items.Cast<ClsLanguage>().Where(l => l.Code == languageCodes[1]).SingleOrDefault();
                    if (cb != null)
                    {
                        this.cbLanguage2.SelectedItem = cb;
                    }
                }

                if (languageCodes.Count > 2)
                {
                    var cb = this.cbLanguage3.Items.Cast<ClsLanguage>().Where(l => l.Code == languageCodes[2]).SingleOrDefault();
                    if (cb != null)
                    {
                        this.cbLanguage3.SelectedItem = cb;
                    }
                }

                // Set the features
                foreach (var feature in features.Reverse())
                {
                    // Features are walked in reverse enumeration order. The "model" key is skipped
                    // because the model is handled above, and values starting with "?" are
                    // skipped, so their combos keep their current selection.
                    if (!feature.Key.Equals("model", StringComparison.OrdinalIgnoreCase) && !feature.Value.StartsWith("?"))
                    {
                        // Combos are found by name, "cbFfam" plus the feature key. The same key
                        // and value are also tried against a parameter combo below, so one entry
                        // can set both.
                        var cbFeature = this.flpFeatures.Controls.Cast<Control>().Where(c => c is ComboBox && c.Name == "cbFfam" + feature.Key).Cast<ComboBox>().SingleOrDefault();
                        if (cbFeature != null)
                        {
                            var item = cbFeature.Items.Cast<MyComboItem>().SingleOrDefault(i => i.Key == feature.Value);
                            if (item != null)
                            {
                                cbFeature.SelectedItem = item;
                                // Buttons are refreshed after each feature that is actually
                                // selected, not once at the end.
                                this.UpdateButtons(true);
                            }
                        }

                        var cbParameter = this.flpParameters.Controls.Cast<Control>().Where(c => c is ComboBox && c.Name == "cbParam" + feature.Key).Cast<ComboBox>().SingleOrDefault();
                        if (cbParameter != null)
                        {
                            var item = cbParameter.Items.Cast<MyComboItem>().SingleOrDefault(i => i.Key == feature.Value);
                            if (item != null)
                            {
                                cbParameter.SelectedItem = item;
                                // ParameterChange runs only when a parameter item matched, and is
                                // passed false.
                                this.ParameterChange(false);
                            }
                        }
                    }
                }
            }
            else
            {
                // Enabled only on failure, so the user can type the serial by hand.
                this.txtSerialNumberManualDownload.Enabled = true;
            }
        }

        /// <summary>
        /// All out values are set to empty defaults first, so every false return still hands back
        /// non-null strings and collections. The method returns false when the ping fails, when the
        /// passport read throws, or when it returns null; exceptions are swallowed.
        /// </summary>
        private bool TryGetConfiguration(out string serialNumber, out string model, out string generation, out List<string> languageCodes, out Dictionary<string, string> features)
        {
            serialNumber = "";
            model = "";
            generation = "";
            languageCodes = new();
            features = new();

            Mk5Passport? passport = null;

            Mk5FtpSender.ControllerIPAddress = this.lbSelectedController.Text;
            // When the configured card has no IP, the ?. and ?? operators keep the previous
            // NetworkCardIPAddress instead of clearing it.
            Mk5FtpSender.NetworkCardIPAddress = ScanListener.GetIpOfNetworkCard(this.settingsHandler.ExtraSettings.CardName)?.ToString() ?? Mk5FtpSender.NetworkCardIPAddress;

            var pingResult = Mk5FtpSender.SendPing();
            if (!pingResult)
            {
                return false;
            }

            try
            {
                passport = Mk5FtpSender.GetPassportWithIncompleteTestIOs();
                if (passport == null)
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }

            serialNumber = passport.Serialnumber;
            model = passport.Modelname;
            generation = passport.Generation;
            languageCodes = passport.Langcodes;
            features = passport.FFvDic;

            return true;
        }

        private void btnAutosetConfiguration_Click(object sender, EventArgs e)
        {
            this.AutosetConfiguration();
        }

        /// <summary>
        /// Enables manual serial entry without changing the text already in the box.
        /// </summary>
        private void btnManuallySetSerial_Click(object sender, EventArgs e)
        {
            this.txtSerialNumberManualDownload.Enabled = true;
        }

        /// <summary>
        /// A null reply shows nothing; only a non-null reply that differs from DefPwd shows the
        /// error. On success the options page is added and the button is disabled, so the page
        /// cannot be added a second time.
        /// </summary>
        private void btChangeProgramSettings_Click(object sender, EventArgs e)
        {
            var pwd = FrmInputbox.AskPassword("Please enter the program settings password.", "Password");
            if (pwd != null && pwd.Equals(DefPwd))
            {
                this.tabControlMain.TabPages.Add(this.tabOptions);

                this.tabControlMain.SelectedTab = this.tabOptions;
                this.tabOptions.Show();
                ((Button)sender).Enabled = false;
            }
            else if (pwd != null)
            {
                MessageBox.Show("Wrong password!");
            }
        }
        private void tabControlDownload_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // Switching download tabs is cancelled only when all four conditions hold: no database
            // is loaded, isPdp is set, the serial is not a special, and manual download is not
            // allowed.
            if (this.databases.Count == 0 && this.isPdp && !this.IsSpecialDownload(this.txtSerialNumberAutomaticDownload.Text) && !this.settingsHandler.ExtraSettings.AllowManualDownload)
            {
                e.Cancel = true;
                MessageBox.Show("No database is loaded. Please fix this in the program settings!");
            }
        }

        private void tabControlMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Option values are copied into the static Mk5FtpSender fields on every main-tab
            // change, so edits on the options tab take effect on the next tab switch.
            Mk5FtpSender.SocketTimeOut = (int)this.tbTCPtimeout.Value;
            Mk5FtpSender.allowPing = this.cbAllowPing.Checked;
            Mk5FtpSender.verify = this.cbVerifyFTP.Checked;
            Mk5FtpSender.numberOf1secLoops = (int)this.tbResetTimeout.Value;

            if (this.tabControlMain.SelectedTab == this.tabTools)
            {
                this.SelectedIndexChanged();
            }
        }

        private void tabPageDownload_Enter(object sender, EventArgs e)
        {
            this.UpdateteLocalReportButton();
        }

        /// <summary>
        /// Forwards to the static Mk5FtpSender logger.
        /// </summary>
        private void AddMessage(string msg)
        {
            Mk5FtpSender.LogMessage(msg);
        }

        private void lbSelectedController_Click(object sender, EventArgs e)
        {
            // Either part may come back empty. An empty IP keeps the current label, and an empty
            // card name keeps the stored setting.
            var (ip, cardName) = this.SelectController();
            if (!string.IsNullOrEmpty(ip))
            {
                this.lbSelectedController.Text = ip;
            }

            if (!string.IsNullOrEmpty(cardName))
            {
                this.settingsHandler.ExtraSettings.CardName = cardName;
            }
        }

        /// <summary>
        /// Main tabs are disabled and the wait cursor is shown while the dialog is open; the
        /// finally block restores both even when an exception is shown. The method returns two
        /// empty strings when the dialog returns null or throws.
        /// </summary>
        private (string, string) SelectController()
        {
            string newIp = "";
            string newCardName = "";

            this.tabControlMain.Enabled = false;
            this.UseWaitCursor = true;

            try
            {
                ClsConnSetts? connSetts = FrmSelectControllerAndNIC.AskController(this.settingsHandler.ExtraSettings.CardName, this.lbSelectedController.Text);

                if (connSetts != null)
                {
                    newIp = System.Text.RegularExpressions.Regex.Replace(connSetts.ControllerIp, "0*([0-9]+)", "${1}");
                    newCardName = connSetts.CardName;
                    var cardIp = ScanListener.GetIpOfNetworkCard(newCardName);
                    // The warning shows only when the card has an IP that does not start with
                    // "192.168.100"; a card with no IP hides it.
                    this.lblNetworkCardWrongIp.Visible = cardIp != null && !cardIp.ToString().StartsWith("192.168.100");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                this.tabControlMain.Enabled = true;
                this.UseWaitCursor = false;
            }

            return (newIp, newCardName);
        }

        /// <summary>
        /// Pressing Return starts the same automatic download as the button, using the editor's
        /// current text.
        /// </summary>
        private async void txtSerialNumberAutomaticDownload_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                await this.StartAutomaticDownloadAsync(((TextEdit)sender).Text);
            }
        }

        private void mnuHelp_Click(object sender, EventArgs e)
        {
            var docName = "Mk5 Speci5.pdf";
            // Looks in the Resources subfolder first, then next to the executable; any exception
            // from opening the file is shown in a message box.
            var filename = Path.GetDirectoryName(Application.ExecutablePath) + @"\Resources\" + docName;
            if (!File.Exists(filename))
            {
                filename = Path.GetDirectoryName(Application.ExecutablePath) + @"\" + docName;
            }

            if (File.Exists(filename))
            {
                try
                {
                    System.Diagnostics.Process.Start(filename);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            else
            {
                MessageBox.Show("No help installed!");
            }
        }

        private void btProgramLicence_Click(object sender, EventArgs e)
        {
            // The licence location passed depends on isSpeci5. If the check fails nothing else
            // runs, and the label updates only when EnterBoot succeeds.
            if (!ClsBootSeq.CheckBoot(false, this.isSpeci5 ? eCheckLocation.Speci5LicUpdate : eCheckLocation.PdpLicUpdate))
            {
                return;
            }

            if (ClsBootSeq.EnterBoot(true))
            {
                MessageBox.Show("Licence is updated!", "Licence updated", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.lblProgramLicence.Text = "Licence will expire in " + ClsBootSeq.BootSectorDagen() + " days";
            }
        }

        /// <summary>
        /// Does nothing while the form is hidden. A new ping thread starts only when ThrCheckConn
        /// exists and has finished, so pings never overlap; while ThrCheckConn is null, no ping
        /// starts from here.
        /// </summary>
        private void tmrCheckConnection_Tick(object sender, EventArgs e)
        {
            if (!this.Visible)
            {
                return;
            }

            // Ping only if the thread is done
            if (this.ThrCheckConn != null)
            {
                if (!this.ThrCheckConn.IsAlive)
                {
                    this.ThrCheckConn = new System.Threading.Thread(() =>
                    {
                        try
                        {
                            System.Net.NetworkInformation.Ping ping = new();
                            // The ping uses a 100 ms timeout. Results go through Invoke so the
                            // label changes on the UI thread: success restores the default colour
                            // and clears the tooltip, a failed reply shows LightSalmon, and an
                            // exception shows Tomato with its message.
                            var reply = ping.Send(this.lbSelectedController.Text, 100);
                            this.Invoke((MethodInvoker)delegate
                            {
                                if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
                                {
                                    this.lbSelectedController.ToolTipText = "";
                                    this.lbSelectedController.BackColor = System.Drawing.SystemColors.Control;
                                }
                                else
                                {
                                    this.lbSelectedController.BackColor = System.Drawing.Color.LightSalmon;
                                    this.lbSelectedController.ToolTipText = "Cannot ping to controller!";
                                }
                            });
                        }
                        catch (Exception ex)
                        {
                            this.Invoke((MethodInvoker)delegate
                            {
                                this.lbSelectedController.BackColor = System.Drawing.Color.Tomato;
                                this.lbSelectedController.ToolTipText = ex.Message;
                            });
                        }
                    });
                    // A background thread does not keep the process alive after the form closes.
                    this.ThrCheckConn.IsBackground = true;
                    this.ThrCheckConn.Start();
                }
            }

            // Check for red errors
            if (this.tabControlMain.SelectedTab == this.tabTools)
            {
                // Checks run only once LastChange is more than 1.1 s old. Pushing LastChange 100 s
                // ahead stops repeats: with no later assignment, the next check would wait until
                // about 101.1 s after this one.
                if ((DateTime.Now - this.FieldControlFactory.LastChange).TotalSeconds > 1.1)
                {
                    this.FieldControlFactory.LastChange = DateTime.Now.AddSeconds(100);
                    // Only the check for the currently selected tools tab runs.
                    if (this.tabControlTools.SelectedTab == this.tabEsCompCommissioning)
                    {
                        this.EsCommCheckErrors(this.ucEsCompComm);
                    }

                    if (this.tabControlTools.SelectedTab == this.tabEsDryerCommissioning)
                    {
                        this.EsCommCheckErrors(this.ucEsDryerComm);
                    }

                    if (this.tabControlTools.SelectedTab == this.tabGwCommissioning)
                    {
                        this.GwCommissCheckErrors();
                    }

                    if (this.tabControlTools.SelectedTab == this.tabCiCommissioning)
                    {
                        this.CiCommissHasErrors();
                    }
                }
            }
        }

        /// <summary>
        /// Item 0 is a plain string placeholder, and DisplayMember applies to the ClsHelpText
        /// items. If the saved InfoText matches no item, or LoadDefault returns null, the selection
        /// falls back to index 0.
        /// </summary>
        private void RebuildCbHelptext()
        {
            this.cbInfoText.Items.Clear();
            this.cbInfoText.Items.Add("Default from Text Core");

            this.cbInfoText.DisplayMember = nameof(ClsHelpText.NameFromInfoCore);

            ClsInfoCore? infoCore = ClsInfoCore.LoadDefault();
            if (infoCore != null)
            {
                foreach (ClsHelpText infoText in infoCore.HelpTexts)
                {
                    this.cbInfoText.Items.Add(infoText);
                }
            }

            this.cbInfoText.Text = Settings.Default.InfoText;

            if (this.cbInfoText.SelectedIndex < 0)
            {
                this.cbInfoText.SelectedIndex = 0;
            }
        }

        #region Downloads

        /// <summary>
        /// Needs a loaded database. Main tabs are disabled for the duration and stale
        /// productOrServiceConnectFFVs are cleared. With a serial in the automatic box, the product
        /// info is loaded from the file server or by the default lookup; on failure the manual
        /// serial box is enabled and focus returns to the automatic serial. With an empty box, the
        /// configuration tab opens for manual entry.
        /// </summary>
        private void btnManualDownload_Click(object sender, EventArgs e)
        {
            if (this.databases.Count == 0)
            {
                MessageBox.Show("No database is loaded. Please fix this in the program settings!");
                return;
            }

            this.tabControlMain.Enabled = false;
            this.Download_SetConfigurationObjectsEnabled(true);
            this.productOrServiceConnectFFVs = null;

            if (this.txtSerialNumberAutomaticDownload.Text != string.Empty)
            {
                if (this.IsFileServerDownload)
                {
                    // A backslash is added only when the folder lacks one, so folder "D:\Defs" and
                    // serial "123" give "D:\Defs\123.xml", and "D:\Defs\" gives the same path.
                    var filename = this.settingsHandler.ExtraSettings.FileServerFolder + (this.settingsHandler.ExtraSettings.FileServerFolder.EndsWith(@"\") ? string.Empty : @"\") + this.txtSerialNumberAutomaticDownload.Text + ".xml";
                    if (File.Exists(filename))
                    {
                        // The first argument is false here, whereas AutomaticDownloadAsync passes
                        // true for the same source.
                        if (!this.GetElektronikonInfo(false, true, this.txtSerialNumberAutomaticDownload.Text, filename))
                        {
                            this.txtSerialNumberManualDownload.Enabled = true;
                            this.tabDownload.SelectedTab = this.tabAutomatic;
                            this.txtSerialNumberAutomaticDownload.SelectAll();
                            this.txtSerialNumberAutomaticDownload.Focus();
                        }
                    }
                    else
                    {
                        MessageBox.Show("Could not find this product definition file, in the File Server Folder. Please check your Program Settings.\nPath: " + filename, "Could not find", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else if (!this.GetElektronikonInfo(false, false, this.txtSerialNumberAutomaticDownload.Text, string.Empty))
                {
                    this.txtSerialNumberManualDownload.Enabled = true;
                    this.tabDownload.SelectedTab = this.tabAutomatic;
                    this.txtSerialNumberAutomaticDownload.SelectAll();
                    this.txtSerialNumberAutomaticDownload.Focus();
                }
            }
            else
            {
                this.tabDownload.SelectedTab = this.tpConfiguration;
                this.txtSerialNumberManualDownload.Enabled = true;
                this.ServiceConnectXml = null;
            }

            this.tabControlMain.Enabled = true;
        }

        /// <summary>
        /// When called off the UI thread, the method re-enters through Invoke and returns at once;
        /// the outcome is written to StatusData. Order: serial check against the passport, then
        /// pre-operative mode, an optional analog check, the sensor form, and operative mode only
        /// after success. An unchecked cbSensorTest, or a failed FTP or UDP connection, ends as
        /// Failed.
        /// </summary>
        public async Task StartSensorTestAsync(string serialNumber)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Func<Task>(async () => { await this.StartSensorTestAsync(serialNumber); }));
                return;
            }

            StatusData.InitStatuses(serialNumber);
            StatusData.InitStartTimes(serialNumber);

            if (this.cbSensorTest.Checked)
            {
                StatusData.Statuses[serialNumber]["sensor-test"] = ActionStatus.InProgress;
                StatusData.StartTimes[serialNumber]["sensor-test"] = DateTime.Now;

                // This is the top-left corner of the working area of the screen that holds the
                // main form.
                System.Drawing.Point location = Screen.FromControl(this).WorkingArea.Location;
                bool result = false;
                if (this.TryToConnectFTP() && this.TryToConnectUDP())
                {
                    string? passportSerialNumber = Mk5FtpSender.GetPassportWithIncompleteTestIOs()?.Serialnumber;
                    // The test runs only on the controller whose passport serial equals the
                    // requested one; an empty or different serial returns early with
                    // FailedInvalidSerialNumber.
                    if (string.IsNullOrEmpty(passportSerialNumber) || passportSerialNumber != serialNumber)
                    {
                        StatusData.Statuses[serialNumber]["sensor-test"] = ActionStatus.FailedInvalidSerialNumber;
                        return;
                    }

                    // Set device preoperative
                    var preOperativeResult = await this.SetControllerPreOperativeAsync();
                    if (!preOperativeResult.Item1)
                    {
                        StatusData.Statuses[serialNumber]["sensor-test"] = ActionStatus.Failed;
                        return;
                    }

                    // Do a custom analog sensor test before the sensor test
                    result = true;
                    // The extra analog check runs when this box is checked; its result gates the
                    // sensor form.
                    if (this.cbNoAnalogSensBeforeTest.Checked)
                    {
                        result = await FrmAnalogSensorCheck.DoAnalogInputCheckAsync(this.udpSender, Mk5FtpSender.GetPassport(this.tc5).TestIOs);
                    }

                    // Do the analog sensor test
                    if (result)
                    {
                        FrmSensorTest frmSensorTest = new(this.udpSender, Mk5FtpSender.GetPassport(this.tc5).TestIOs)
                        {
                            Location = location, // Move the position of the form at the same position as the main form
                        };

                        result = await frmSensorTest.StartAsync();
                    }

                    if (result)
                    {
                        await this.SetControllerOperativeAsync();
                    }
                }

                StatusData.Statuses[serialNumber]["sensor-test"] = result ? ActionStatus.Success : ActionStatus.Failed;
            }
            else
            {
                StatusData.Statuses[serialNumber]["sensor-test"] = ActionStatus.Failed;
            }
        }

        /// <summary>
        /// Same status flow as the sensor test but without the pre-operative step. The manual form
        /// is used when ManualRelaisTest is available; otherwise the automatic form gets the
        /// negation of cbUserCanRestartRelaisTest. The form is created and owned before the
        /// connection is checked, and only a DialogResult.OK counts as success.
        /// </summary>
        public async Task StartRelaisTestAsync(string serialNumber)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Func<Task>(async () => { await this.StartRelaisTestAsync(serialNumber); }));
                return;
            }

            StatusData.InitStatuses(serialNumber);
            StatusData.InitStartTimes(serialNumber);

            if (this.cbRelaisTest.Checked)
            {
                StatusData.Statuses[serialNumber]["relais-test"] = ActionStatus.InProgress;
                StatusData.StartTimes[serialNumber]["relais-test"] = DateTime.Now;

                Form frmRelaisTest;

                if (this.ManualRelaisTest.IsAvailable)
                {
                    frmRelaisTest = new FrmRelaisTestManual(this.ManualRelaisTest, this.udpSender);
                }
                else
                {
                    frmRelaisTest =
                        new FrmRelaisTestAutomatic(!this.cbUserCanRestartRelaisTest.Checked, this.udpSender);
                }

                frmRelaisTest.Owner = this;
                bool result = false;
                if (this.TryToConnectFTP() && this.TryToConnectUDP())
                {
                    string? passportSerialNumber = Mk5FtpSender.GetPassportWithIncompleteTestIOs()?.Serialnumber;
                    if (string.IsNullOrEmpty(passportSerialNumber) || passportSerialNumber != serialNumber)
                    {
                        StatusData.Statuses[serialNumber]["relais-test"] = ActionStatus.FailedInvalidSerialNumber;
                        return;
                    }

                    result = frmRelaisTest.ShowDialog() == DialogResult.OK;

                    if (result)
                    {
                        await this.SetControllerOperativeAsync();
                    }
                }

                StatusData.Statuses[serialNumber]["relais-test"] = result ? ActionStatus.Success : ActionStatus.Failed;
            }
            else
            {
                StatusData.Statuses[serialNumber]["relais-test"] = ActionStatus.Failed;
            }
        }

        private async void btAutomaticDownload_Click(object sender, EventArgs e)
        {
            await this.StartAutomaticDownloadAsync(this.txtSerialNumberAutomaticDownload.Text);
        }

        /// <summary>
        /// Validation runs on the automatic serial editor, not on the serialNumber argument, while
        /// statuses are keyed by the argument. An invalid entry returns with
        /// FailedInvalidSerialNumber and keeps the text; every other path clears the box and
        /// refocuses it.
        /// </summary>
        public async Task StartAutomaticDownloadAsync(string serialNumber)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Func<Task>(async () => { await this.StartAutomaticDownloadAsync(serialNumber); }));
                return;
            }

            StatusData.InitStatuses(serialNumber);
            StatusData.InitStartTimes(serialNumber);

            this.txtSerialNumberAutomaticDownload.IsModified = true;
            if (!this.txtSerialNumberAutomaticDownload.DoValidate())
            {
                StatusData.Statuses[serialNumber]["automatic-download"] = ActionStatus.FailedInvalidSerialNumber;
                return;
            }

            // At least one of the five action boxes must be checked, otherwise the status is
            // Failed and nothing runs.
            if (this.cbDownload.Checked || this.cbRelaisTest.Checked || this.cbSensorTest.Checked || this.cbSensorOneByOneTest.Checked || this.cbExpansionTest.Checked)
            {
                this.ShowConfigurationTab(true);
                this.Progressing(true);
                // Specials bypass the database requirement.
                if (this.databases.Count == 0 && !this.IsSpecialDownload(serialNumber))
                {
                    StatusData.Statuses[serialNumber]["automatic-download"] = ActionStatus.FailedNoDatabase;
                    MessageBox.Show("No database is loaded. Please fix this in the program settings!");
                }
                else
                {
                    StatusData.Statuses[serialNumber]["automatic-download"] = ActionStatus.InProgress;
                    StatusData.StartTimes[serialNumber]["automatic-download"] = DateTime.Now;
                    // InProgress stays visible in StatusData until the awaited download finishes
                    // and overwrites it.
                    StatusData.Statuses[serialNumber]["automatic-download"] = await this.AutomaticDownloadAsync(serialNumber) ? ActionStatus.Success : ActionStatus.Failed;
                }

                this.Progressing(false);
                this.ShowConfigurationTab(false);
            }
            else
            {
                StatusData.Statuses[serialNumber]["automatic-download"] = ActionStatus.Failed;
            }

            this.txtSerialNumberAutomaticDownload.Text = string.Empty;
            this.txtSerialNumberAutomaticDownload.Focus();
        }

        /// <summary>
        /// Three sources are tried in order: a special file, a file-server XML definition, then the
        /// default lookup. Each failure shows a message or returns false, and true is returned only
        /// when the end is reached.
        /// </summary>
        public async Task<bool> AutomaticDownloadAsync(string sn)
        {
            {
                if (this.IsSpecialDownload(sn))
                {
                    // Path.Combine joins folder and serial, then ".cs5" is appended, so folder "S"
                    // and serial "X1" give "S\X1.cs5".
                    var filename = Path.Combine(this.settingsHandler.ExtraSettings.SpecialsFolder, sn) + ".cs5";
                    if (File.Exists(filename))
                    {
                        this.DlBlocksFromFile = downloadBlocks.FromFile(filename, out string errorMessage);
                        bool result = await this.DlFromFileAsync();
                        if (!result)
                        {
                            MessageBox.Show("Download failed!");
                            return false;
                        }
                    }
                    else
                    {
                        MessageBox.Show($"Could not find this special!\nPath = {filename}", "Special does not exist", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                    // Only specials are recorded, and only after a successful download with a
                    // tracker, blocks and a passport present.
                    if (this._downloadTracker != null && this.DlBlocksFromFile != null && this.DlBlocksFromFile.passport != null)
                    {
                        this._downloadTracker.RecordDownload(this.DlBlocksFromFile, this.GetController(false, false), filename);
                    }
                }
                else if (this.IsFileServerDownload)
                {
                    var filename = this.settingsHandler.ExtraSettings.FileServerFolder + (this.settingsHandler.ExtraSettings.FileServerFolder.EndsWith(@"\") ? string.Empty : @"\") + sn + ".xml";
                    if (File.Exists(filename))
                    {
                        // When the file exists but GetElektronikonInfo returns false, no download
                        // runs and the method returns false.
                        if (this.GetElektronikonInfo(true, true, sn, filename))
                        {
                            // The second argument is false for file-server downloads and true for
                            // the default lookup below.
                            var resultTuple = await this.StartDownloadAsync(true, false, sn);
                            if (!resultTuple.Item1)
                            {
                                MessageBox.Show("Download failed! " + resultTuple.Item2, "Download", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        MessageBox.Show("Could not find this product definition file, in the File Server Folder. Please check your Program Settings.\nPath: " + filename, "Could not find", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                }
                else if (this.GetElektronikonInfo(true, false, sn, string.Empty))
                {
                    var resultTuple = await this.StartDownloadAsync(true, true, sn);
                    if (!resultTuple.Item1)
                    {
                        MessageBox.Show("Download failed! " + resultTuple.Item2);
                        return false;
                    }
                }
                else
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Passes the automatic serial box text to the prepare routine.
        /// </summary>
        private void btnPrepareAutomaticDownload_Click(object sender, EventArgs e)
        {
            this.StartAutomaticPrepareDownload(this.txtSerialNumberAutomaticDownload.Text);
        }

        #endregion Downloads
    }
}
