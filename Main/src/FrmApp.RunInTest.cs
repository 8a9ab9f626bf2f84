/*
 * Runs hardware tests on controllers reached over FTP: a run-in test on the selected controller or
 * through the graphic test controller, and an assembly test on the selected controller. It also
 * saves test reports as XML or landscape PDF, enables the automatic download buttons, validates
 * serial number settings and handles the tools folder tree. Each start handler first checks the
 * connection, that the two IP addresses differ, the test program's major version and whether a
 * test already ran, and only then disables other tabs and buttons, starts the test and awaits a
 * status wait capped at 300 seconds before re-enabling them. The fields cancellationTokenSource
 * and formWaitTest are shared between start, stop and CloseWaitingForm, so an abort closes the
 * waiting form and cancels the pending wait. A background thread receives database paths from a
 * pipe, applies each batch on the UI thread and then starts its successor, and form closing is
 * deferred once so the download tracker can flush.
 */
using Main.Classes;
using Main.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using Control = System.Windows.Forms.Control;
using Cursors = System.Windows.Forms.Cursors;
using MethodInvoker = System.Windows.Forms.MethodInvoker;
using obritia.be.Mk5LibCom;
using Mk5LibCom.Controller_Data;
using telvedor;
using telvedor.Common;
using telvedor.Ixnera;
using DevExpress.XtraTreeList.Nodes;

namespace Main
{
    /// <summary>
    /// Main Application Form
    /// </summary>
    public partial class FrmApp : Form, IMainForm
    {
        /// <summary>
        /// Designer components, the download tracker and the upload handler are released only when
        /// disposing is true, but cs5FileWatcher is disposed after base.Dispose on both the
        /// disposing and the finalizer path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();

                if (_downloadTracker != null)
                    _downloadTracker.Dispose();

                if (_uploadHandler != null)
                    _uploadHandler.Dispose();
            }

            base.Dispose(disposing);

            cs5FileWatcher?.Dispose();
        }

        #region ON_RUN-IN_TEST
        /// <summary>
        /// Async void handler. Every check before the controls are disabled returns early with a
        /// message, so those paths leave the UI untouched and need no re-enable.
        /// </summary>
        private async void btnStartRunInTestMain_Click(object sender, EventArgs e)
        {
            if (!TryToConnectFTP())
                return;

            // The main controller and the graphic test controller must be different devices;
            // StartRunInTest repeats this same comparison.
            if (settingsHandler.ExtraSettings.TestControllerIpAddress == lbSelectedController.Text)
            {
                MessageBox.Show($"The IP addresses of the Selected and Graphic Test Controller are the same.", $"Duplicated IP Address {lbSelectedController.Text}", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            (bool, eMasterModule ) masterModule = GetMasterModule();
            // Item1 is false when sector 0 or the controller type could not be read;
            // GetMasterModule has already shown the message.
            if (!masterModule.Item1)
                return;

            // The expected major version is the value mapped to this master module; any other
            // major version is treated as the test program not being on the controller.
            var majorVersionIsValid = await CheckMajorVersion(lbSelectedController.Text, LdrFiles.MasterToMajorVersionTestLdrFile[masterModule.Item2]);
            if (!majorVersionIsValid)
            {
                MessageBox.Show("Test Program is not downloaded to the Main controller", "Missing Test Program", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }


            // CancellationToken.None leaves this query outside the shared 300-second token.
            var testdone = await HardwareTest.IsRunInTestDone(lbSelectedController.Text, CancellationToken.None);
            if (testdone)
            {
                MessageBox.Show("Run-In Test already executed. Restart the Controller to start a new Run-In Test.\n\nThis will remove the previous report results!", "Run-In Test", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            //Disable other tabs
            TabPageHelper.EnableControlsByType(tabControlMain, false, typeof(TabPage), new List<Control> { tabHardwareTest, tabRepair, tabTools });
            //Disable other buttons on current tab
            TabPageHelper.EnableControlsByType(tabHardwareTest, false, typeof(SimpleButton), new List<Control> { btnStopRunInTestMain });

            // Unknown lets StartRunInTest derive the mode from the hardware ID: a swipe or
            // standard controller becomes Slave, any other stays Unknown and skips all test
            // controller steps.
            var succesFul = await StartRunInTest(GraphicTestMode.Unknown, lbSelectedController.Text);
            if (succesFul)
            {
                // Aborting from the waiting form runs StopRunInTestMain, which closes this form
                // and cancels the token, ending the await below early.
                formWaitTest = new FrmWaiting("Run In Test Main Controller", "Running..", true, false);
                formWaitTest.AbortClicked += StopRunInTestMain;
                formWaitTest.Show();

                // Resumes when WaitOnRunInTestDone returns or the token created inside
                // CheckRunInTestStatus is cancelled, by abort or after 300 seconds.
                await CheckRunInTestStatus(lbSelectedController.Text);

                // Closes the waiting form and also cancels the token that has just served its
                // wait.
                CloseWaitingForm();
            }

            //Enable all buttons from current tab
            TabPageHelper.EnableControlsByType(tabHardwareTest, true, typeof(SimpleButton));
            // Every tab page of the main tab control is re-enabled here, as in the expansions
            // handler.
            TabPageHelper.EnableControlsByType(tabControlMain, true, typeof(TabPage));
        }

        /// <summary>
        /// Runs the run-in test through the graphic test controller, connecting with its own
        /// network card name; unlike the main handler it does no master module, major version or
        /// already-done check here.
        /// </summary>
        private async void btnStartRunInTestExpansions_Click(object sender, EventArgs e)
        {
            if (!TryToConnectFTP(settingsHandler.ExtraSettings.TestControllerIpAddress, settingsHandler.ExtraSettings.TestControllerCardName))
                return;

            if (settingsHandler.ExtraSettings.TestControllerIpAddress == lbSelectedController.Text)
            {
                MessageBox.Show($"The IP addresses of the Selected and Graphic Test Controller are the same.", $"Duplicated IP Address {lbSelectedController.Text}", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            //Disable other tabs
            TabPageHelper.EnableControlsByType(tabControlMain, false, typeof(TabPage), new List<Control> { tabHardwareTest, tabRepair, tabTools });
            //Disable other buttons on current tab
            TabPageHelper.EnableControlsByType(tabHardwareTest, false, typeof(SimpleButton), new List<Control> { btnStopRunInTestExpanions });

            // Traced with None and the test controller address: UpdateTestMode keeps None,
            // SetTestMode proceeds because only Unknown skips it, the master wait-mode step is
            // skipped because ip equals the test controller IP, and the reboot block runs because
            // None is not Unknown.
            var succesFul = await StartRunInTest(GraphicTestMode.None, settingsHandler.ExtraSettings.TestControllerIpAddress);
            if (succesFul)
            {
                // Abort here runs StopRunInTestExpansions, which stops the test on the test
                // controller address.
                formWaitTest = new FrmWaiting("Run In Test Expanions", "Running..", true, false);
                formWaitTest.AbortClicked += StopRunInTestExpansions;
                formWaitTest.Show();

                //Check status
                await CheckRunInTestStatus(settingsHandler.ExtraSettings.TestControllerIpAddress);

                CloseWaitingForm();

            }

            //Enable all buttons from current tab
            TabPageHelper.EnableControlsByType(tabHardwareTest, true, typeof(SimpleButton));
            // Re-enables every tab page, undoing the earlier disable.
            TabPageHelper.EnableControlsByType(tabControlMain, true, typeof(TabPage));
        }



        /// <summary>
        /// Returns true only after the start command is sent and false at the first failed step;
        /// most failures show a message, but a controller that is not seen alive after reboot
        /// returns false silently. Sector 0 is read from whichever controller Mk5FtpSender
        /// currently targets.
        /// </summary>
        private async Task<bool> StartRunInTest(GraphicTestMode testMode, string ip)
        {
            // Compares the configured test controller IP with the selected controller label
            // regardless of the ip argument; the message title shows ip.
            if (settingsHandler.ExtraSettings.TestControllerIpAddress == lbSelectedController.Text)
            {
                MessageBox.Show($"The IP addresses used for the Selected and Test Controller (Graphic) are the same.", $"Duplicated IP Address {ip}", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // The hardware ID from sector 0 drives both the test mode choice and the controller
            // type sent with the start command.
            var sectorZero = Mk5FtpSender.GetSector0();
            if (sectorZero == null)
            {
                MessageBox.Show("Sector 0 can't be read.");
                return false;
            }

            //Determine test mode if not set by button
            testMode = UpdateTestMode(testMode, sectorZero.HW_ID);

            //Set testmode on Slave. In internal mode to simulate slave, slave doesn't need to be connected.
            var testmodeSet = await SetTestMode(testMode);
            if (!testmodeSet)
                return false;

            //Enter WAIT_MODE on the Master
            if (ip != settingsHandler.ExtraSettings.TestControllerIpAddress)
            {
                // Only a master that is not itself the test controller gets checker mode, followed
                // by a runintestDelay pause before the next command.
                await HardwareTest.SetHWCheckerMode(ip, true);
                await Task.Delay(runintestDelay);
            }

            // With Unknown the test controller is neither rebooted nor queried.
            if (testMode != GraphicTestMode.Unknown)        //Remark: MK5S software doesn't support going for HW Test mode control between different controllers !
            {
                // After the reboot Mk5FtpSender is pointed at the test controller so the alive
                // check probes it; when no address is found for the card name, the previous card
                // address is kept through the null-coalescing fallback.
                await HardwareTest.RebootController(settingsHandler.ExtraSettings.TestControllerIpAddress);
                Mk5FtpSender.ControllerIPAddress = settingsHandler.ExtraSettings.TestControllerIpAddress;
                Mk5FtpSender.NetworkCardIPAddress = ScanListener.GetIpOfNetworkCard(settingsHandler.ExtraSettings.TestControllerCardName)?.ToString()
                    ?? Mk5FtpSender.NetworkCardIPAddress;

                // On failure the method returns with Mk5FtpSender still pointed at the test
                // controller and its card.
                if (!ScanListener.ControllerAlive(5, 2))
                    return false;

                // Points Mk5FtpSender back at ip with the main card name; in the expansions flow
                // ip is the test controller address, so only the card changes.
                Mk5FtpSender.ControllerIPAddress = ip;
                Mk5FtpSender.NetworkCardIPAddress = ScanListener.GetIpOfNetworkCard(settingsHandler.ExtraSettings.CardName)?.ToString()
                    ?? Mk5FtpSender.NetworkCardIPAddress;

                //Enter WAIT_MODE on the Slave
                await HardwareTest.SetHWCheckerMode(settingsHandler.ExtraSettings.TestControllerIpAddress, true);
                await Task.Delay(runintestDelay);


                //Test connection by retrieving SubType. This is only possible if the Test Controller is running Main Software
                var result = await HardwareTest.GetConnectedSlave(settingsHandler.ExtraSettings.TestControllerIpAddress);
                // The result is compared with the enum name "None"; any other returned string,
                // including other mode names, counts as an expansion being connected.
                if (result == GraphicTestMode.None.ToString())
                {
                    MessageBox.Show("Couldn't start Run In Test. No Expansion found.", "Run In Test", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }

            // The controller type comes from the hardware ID read at the start of this method.
            await HardwareTest.StartRunInTest(ip, HardwareIdValidation.GetControllerType(sectorZero.HW_ID));
            return true;
        }


        /// <summary>
        /// Only Unknown can change, and only to Slave. Examples: Unknown with a swipe hardware ID
        /// gives Slave, Unknown with another ID stays Unknown, and None or Slave are returned
        /// unchanged.
        /// </summary>
        private GraphicTestMode UpdateTestMode(GraphicTestMode testMode,  string hwID)
        {
            if (testMode == GraphicTestMode.Unknown)
            {

                //Swipe controller can also simulate expansion missing in run-in test mode
                if (HardwareIdValidation.IsSwipeController(hwID) || HardwareIdValidation.IsStandard(hwID))
                    return GraphicTestMode.Slave;
            }


            return testMode;
        }

        /// <summary>
        /// Unknown needs nothing from the test controller, so it returns true at once; any other
        /// mode requires the test controller to be reachable and to run major version 8010 before
        /// the mode is sent.
        /// </summary>
        private async Task<bool> SetTestMode(GraphicTestMode testMode)
        {
            if (testMode == GraphicTestMode.Unknown)
                return true;

            if (!TryToConnectFTP(settingsHandler.ExtraSettings.TestControllerIpAddress, settingsHandler.ExtraSettings.TestControllerCardName))
            {
                MessageBox.Show("Please make sure the Graphic Test Controller (" + settingsHandler.ExtraSettings.TestControllerIpAddress + ") is connected ", "Can't find the Graphic Test Controller", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The test controller is checked against the fixed major version 8010, not against the
            // master module map used for the main controller.
            var majorVersionIsValid = await CheckMajorVersion(settingsHandler.ExtraSettings.TestControllerIpAddress, 8010);
            if (!majorVersionIsValid)
            {
                MessageBox.Show("Test Program is not downloaded to the Graphic Test Controller", "Missing Test Program", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            await HardwareTest.SetTestMode(settingsHandler.ExtraSettings.TestControllerIpAddress, testMode);
            return true;
        }

        /// <summary>
        /// Only the Major component is compared: version 8010.3 passes a check for 8010, while
        /// 8009.9 fails it.
        /// </summary>
        private async Task<bool> CheckMajorVersion(string ip, int majorVersion)
        {
            var swversion = await HardwareTest.GetSoftwareVersion(ip);
            //No test program on the controller
            if (swversion.Major != majorVersion)
                return false;

            return true;
        }

        /// <summary>
        /// A new token source is stored in the shared field so CloseWaitingForm and the stop path
        /// can cancel it; CancelAfter also caps the wait at 300 seconds.
        /// </summary>
        private async Task CheckRunInTestStatus(string ip)
        {
            cancellationTokenSource = new CancellationTokenSource();
            // Set the token to get canceled after 5 minutes
            cancellationTokenSource.CancelAfter(TimeSpan.FromSeconds(300));
            await HardwareTest.WaitOnRunInTestDone(ip, cancellationTokenSource.Token);
        }

        /// <summary>
        /// Same pattern as CheckRunInTestStatus, sharing the same field, so cancelling one also
        /// cancels whichever wait is current.
        /// </summary>
        private async Task CheckAssemblyTestStatus(string ip)
        {
            cancellationTokenSource = new CancellationTokenSource();
            // Set the token to get canceled after 5 minutes
            cancellationTokenSource.CancelAfter(TimeSpan.FromSeconds(300));
            await HardwareTest.WaitOnAssemblyTestDone(ip,cancellationTokenSource.Token);
        }


        /// <summary>
        /// The second item is only meaningful when the first is true; success needs a variation for
        /// the hardware ID with a non-null Parent, whose MasterModule is returned.
        /// </summary>
        private (bool,eMasterModule) GetMasterModule()
        {
            eMasterModule type = (eMasterModule)byte.MaxValue;

            //Check if controller is Mk5S
            var dataStandard = Mk5FtpSender.GetSector0();
            if (dataStandard == null)
            {
                MessageBox.Show("Sector 0 can't be read.");
                return (false, type);
            }

            var mmVariation = dc5.MasterModuleTypes.GetVariation(dataStandard.HW_ID);
            if (mmVariation == null || mmVariation.Parent == null)
            {
                MessageBox.Show("Can't retreive controller type!");
                return (false, type); 

            }
            return (true,mmVariation.Parent.MasterModule);
        }

        /// <summary>
        /// Delegates to the same stop path as the waiting form's abort.
        /// </summary>
        private async void btnStopRunInTestMain_Click(object sender, EventArgs e)
        {
            await StopRunInTestMain();
        }

        /// <summary>
        /// Delegates to the same stop path as the expansions waiting form's abort.
        /// </summary>
        private async void btnStopRunInTestExpanions_Click(object sender, EventArgs e)
        {
            await StopRunInTestExpansions();
        }

        /// <summary>
        /// Controls are re-enabled even when StopRunInTest returned early on a failed connection or
        /// unreadable sector 0.
        /// </summary>
        private async Task StopRunInTestMain()
        {
            await StopRunInTest(lbSelectedController.Text,  settingsHandler.ExtraSettings.CardName);
            //Enable all buttons from current tab
            TabPageHelper.EnableControlsByType(tabHardwareTest, true, typeof(SimpleButton));
            TabPageHelper.EnableControlsByType(tabControlMain, true, typeof(TabPage));
        }

        /// <summary>
        /// Uses the test controller address and its card name, mirroring the expansions start.
        /// </summary>
        private async Task StopRunInTestExpansions()
        {
            await StopRunInTest(settingsHandler.ExtraSettings.TestControllerIpAddress, settingsHandler.ExtraSettings.TestControllerCardName);
            //Enable all buttons from current tab
            TabPageHelper.EnableControlsByType(tabHardwareTest, true, typeof(SimpleButton));
            TabPageHelper.EnableControlsByType(tabControlMain, true, typeof(TabPage));

        }

        /// <summary>
        /// Both members are null-checked because stop can run before any waiting form or token
        /// source exists.
        /// </summary>
        private void CloseWaitingForm()
        {
            formWaitTest?.Close();
            cancellationTokenSource?.Cancel();
        }
        /// <summary>
        /// The waiting form is closed and the wait cancelled before connecting, so the abort takes
        /// effect even when the connection then fails.
        /// </summary>
        private async Task StopRunInTest(string ip, string networkCardName)
        {
            CloseWaitingForm();

            if (!TryToConnectFTP(ip, networkCardName))
                return;

            var sectorZero = Mk5FtpSender.GetSector0();
            if (sectorZero == null)
            {
                MessageBox.Show("Sector 0 can't be read.");
                return;
            }

            await HardwareTest.StopRunInTest(ip, HardwareIdValidation.GetControllerType(sectorZero.HW_ID));


        }
        #endregion

        #region ON_ASSEMBLY_TEST

        /// <summary>
        /// Follows the run-in main checks but additionally reads sector 0 for the controller type,
        /// and sends its commands to Mk5FtpSender.ControllerIPAddress rather than to the label
        /// text.
        /// </summary>
        private async void btnStartAssemblyTest_Click(object sender, EventArgs e)
        {
            if (!TryToConnectFTP())
                return;

            if (settingsHandler.ExtraSettings.TestControllerIpAddress == lbSelectedController.Text)
            {
                MessageBox.Show($"The IP addresses of the Selected and Graphic Test Controller are the same.", $"Duplicated IP Address {lbSelectedController.Text}", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            (bool, eMasterModule ) masterModule = GetMasterModule();
            if (!masterModule.Item1)
                return;

            var majorVersionIsValid = await CheckMajorVersion(lbSelectedController.Text, LdrFiles.MasterToMajorVersionTestLdrFile[masterModule.Item2]);
            if (!majorVersionIsValid)
            {
                MessageBox.Show("Test Program is not downloaded to the Main controller", "Missing Test Program", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            var sectorZero = Mk5FtpSender.GetSector0();
            if (sectorZero == null)
            {
                MessageBox.Show("Sector 0 can't be read.");
                return;
            }

            var testdone = await HardwareTest.IsAssemblyTestDone(Mk5FtpSender.ControllerIPAddress);
            if (testdone)
            {
                MessageBox.Show("Assembly Test already executed. Restart the Controller to start a new Assembly Test.\n\nThis will remove the previous report results!", "Assembly Test", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            //Disable other tabs
            TabPageHelper.EnableControlsByType(tabControlMain, false, typeof(TabPage), new List<Control> { tabHardwareTest, tabRepair, tabTools });
            //Disable other buttons on current tab
            TabPageHelper.EnableControlsByType(tabHardwareTest, false, typeof(SimpleButton));
            // All buttons on the tab were just disabled with no exceptions, so the skip button is
            // the only one left usable during the assembly test; it is disabled again at the end.
            btnAssemblySkipTest.Enabled = true;

            // Checker mode is set before the start command, in the same order the run-in start
            // uses for the master.
            await HardwareTest.SetHWCheckerMode(Mk5FtpSender.ControllerIPAddress, true);
            await HardwareTest.StartAssemblyTest(Mk5FtpSender.ControllerIPAddress, HardwareIdValidation.GetControllerType(sectorZero.HW_ID));

            // Waits until the assembly test reports done or the 300-second token is cancelled.
            await CheckAssemblyTestStatus(Mk5FtpSender.ControllerIPAddress);

            // No waiting form is shown by this handler, so this mainly cancels the token just
            // used.
            CloseWaitingForm();

            //Enable all buttons from current tab
            TabPageHelper.EnableControlsByType(tabHardwareTest, true, typeof(SimpleButton));
            TabPageHelper.EnableControlsByType(tabControlMain, true, typeof(TabPage));
            btnAssemblySkipTest.Enabled = false;

        }

        /// <summary>
        /// Sends the skip command to the controller Mk5FtpSender targets after connecting.
        /// </summary>
        private async void btnAssemblySkipTest_Click(object sender, EventArgs e)
        {
            if (!TryToConnectFTP())
                return;
           
            await HardwareTest.SkipAssemblyTest(Mk5FtpSender.ControllerIPAddress);
        }

        #endregion

        #region SAVE_TEST_REPORT
        /// <summary>
        /// Saves the report from the selected controller.
        /// </summary>
        private async void btnSaveTestReportMain_Click(object sender, EventArgs e)
        {
            await SaveTestReport(lbSelectedController.Text);
        }

        /// <summary>
        /// Saves the report from the graphic test controller.
        /// </summary>
        private async void btnSaveTestReportExpanions_Click(object sender, EventArgs e)
        {
            await SaveTestReport(settingsHandler.ExtraSettings.TestControllerIpAddress);
        }

        /// <summary>
        /// The output format follows the chosen file name: ".xml" writes the raw report even when
        /// empty, ".pdf" converts only a non-blank report, and any other ending writes nothing. The
        /// matching is case-sensitive, so a name ending ".PDF" produces no file.
        /// </summary>
        private async Task SaveTestReport(string ip)
        {
            if (!TryToConnectFTP(ip))
                return;

            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Pdf file(*.pdf)|*.pdf|Xml file(*.xml)|*.xml";

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string resultXml;
                resultXml = await HardwareTest.GetTestReport(ip);


                if (dialog.FileName.EndsWith(".xml"))
                    File.WriteAllText(dialog.FileName, resultXml);
                else if (dialog.FileName.EndsWith(".pdf") && !string.IsNullOrWhiteSpace(resultXml))
                {
                    // The XSLT stylesheet from the embedded report resource turns the XML into
                    // HTML written into the StringBuilder; the writer is disposed before ToString
                    // is read, so its output is flushed by then.
                    StringBuilder stringBuilder = new StringBuilder();
                    using (XmlWriter resulthtml = XmlWriter.Create(stringBuilder))
                    {
                        XslCompiledTransform myXslTrans = new XslCompiledTransform();

                        using (StringReader st = new StringReader(Main.Properties.Resources.report))
                        using (XmlReader xslDoc = XmlReader.Create(st))
                        {
                            myXslTrans.Load(xslDoc);
                        }

                        using (StringReader st = new StringReader(resultXml))
                        {
                            XmlReader xmlReport = XmlReader.Create(st);
                            myXslTrans.Transform(xmlReport, null, resulthtml);
                        }
                    }

                    // The HTML is loaded into a rich edit server, every section is set to
                    // landscape with page backgrounds kept for printing, and the result is
                    // exported as PDF to the chosen path.
                    RichEditDocumentServer server = new RichEditDocumentServer();
                    server.HtmlText = stringBuilder.ToString();
                    server.Options.Printing.EnablePageBackgroundOnPrint = true;

                    foreach (Section section in server.Document.Sections)
                    {
                        section.Page.Landscape = true;
                    }

                    server.ExportToPdf(dialog.FileName);
                }
            }
        }
        #endregion

        #region ON_AUTOMATIC_DOWNLOAD

        /// <summary>
        /// Marks the hyperlink as visited and opens its target through Process.Start.
        /// </summary>
        private void hllblCautionText_HyperlinkClick(object sender, DevExpress.Utils.HyperlinkClickEventArgs e)
        {
            hllblWarningText.LinkVisited = true;
            Process.Start(e.Link);
        }


        /// <summary>
        /// The first close while a download tracker exists is cancelled and the flag set; after the
        /// flush progress dialog completes, Close is queued again, and on that second pass the flag
        /// is true so the handler falls through to cleanup instead of looping.
        /// </summary>
        private async void FrmApp_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!_flushingOnClose && _downloadTracker != null)
            {
                e.Cancel = true;
                _flushingOnClose = true;

                using (Mk5Common.UI.Forms.FrmFlushProgress frmProgress = new Mk5Common.UI.Forms.FrmFlushProgress(_downloadTracker))
                    await frmProgress.ShowAndWaitAsync(this);

                // Closed again once this close has ended, so that FormClosed follows.
                this.BeginInvoke(new MethodInvoker(this.Close));

                return;
            }

            // Final pass, also reached directly when there is no download tracker: trace output is
            // flushed, the listener closed and temporary files cleared.
            Trace.Flush();
            traceListener?.Flush();
            traceListener?.Close();
            Cores?.Dc5?.ClearTempFiles();
        }


        /// <summary>
        /// Runs on a background thread; the UI work is marshalled with Invoke, which waits for it
        /// to finish, and the splash form stays open while databases are appended and settings
        /// refreshed. Each thread handles one received batch and then starts the next thread.
        /// </summary>
        private void CheckDatabasesPipe()
        {
            List<string> paths = DatabasesPipe.Receive();

            this.Invoke(new MethodInvoker(() =>
            {
                ShowSplashForm();
                AppendDatabases(paths);
                UpdateSettings();
                RefreshProgramSettings();
                RefreshDownloadSettings();
                RefreshDatabaseLoadedLabel();
                formSplash.Close();
            }));

            StartNewDatabasesPipeThread();
        }


        private void StartNewDatabasesPipeThread()
        {
            // A background thread does not keep the process alive once the form exits.
            new Thread(CheckDatabasesPipe) { Priority = ThreadPriority.Lowest, IsBackground = true }.Start();
        }

        private void txtSerialNumberAutomaticDownload_TextChanged(object sender, EventArgs e)
        {
            UpdateAutomaticDownloadButtons();
        }


        /// <summary>
        /// Both buttons are disabled first, so an empty serial number leaves both off. Examples:
        /// "S123" with no databases enables only download; "A123" with one database enables both;
        /// "s123" does not match the "S" prefix.
        /// </summary>
        private void UpdateAutomaticDownloadButtons()
        {
            string serialNumber = txtSerialNumberAutomaticDownload.Text;

            btnAutomaticDownload.Enabled = btnPrepareAutomaticDownload.Enabled = false;

            if (!string.IsNullOrEmpty(serialNumber))
            {
                // Remark: if S -> allow to start AutomaticDownload/PrepareAutomaticDownload even without database loaded too. Because in normal mode, no download database are necessary.
                btnAutomaticDownload.Enabled = serialNumber.StartsWith("S") || databases.Count > 0;
                btnPrepareAutomaticDownload.Enabled = databases.Count > 0;
            }
        }
        #endregion

        #region ON_PROGRAM_SETTINGS

        /// <summary>
        /// Validate the serial number (text)box on the program settings tab
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtSerialNumber_Validating(object sender, CancelEventArgs e)
        {
            // The checker is built from the current min and max length values on each validation;
            // in multi-controller download any text is accepted.
            SerialNumberRegexChecker SNChecker = new SerialNumberRegexChecker(Convert.ToInt32(tbMinSNlength.Value), Convert.ToInt32(tbMaxSNlength.Value));
            string serialNumber = (sender as TextEdit).Text;
            //validate serialnumber when used in single controller download
            e.Cancel = !IsMultiControllerDownload && !SNChecker.IsMatch(serialNumber);
        }


        /// <summary>
        /// Display correct error message for invalid serial numbers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtSerialNumber_InvalidValue(object sender, DevExpress.XtraEditors.Controls.InvalidValueExceptionEventArgs e)
        {
            // The message comes from a checker built with the same bounds as the one used in
            // validation.
            SerialNumberRegexChecker SNChecker = new SerialNumberRegexChecker(Convert.ToInt32(tbMinSNlength.Value), Convert.ToInt32(tbMaxSNlength.Value));
            e.ErrorText = SNChecker.ErrorMessage;
        }

        private void tbMaxSNlength_ValueChanged(object sender, EventArgs e)
        {
            SerialNumberSettingsUpdated();
        }

        private void tbMinSNlength_ValueChanged(object sender, EventArgs e)
        {
            SerialNumberSettingsUpdated();
        }

        /// <summary>
        /// After saving and refreshing, each length limit bounds the other: with min 8 and max 12,
        /// max's Minimum becomes 8 and min's Maximum becomes 12, so neither can pass the other.
        /// </summary>
        private void SerialNumberSettingsUpdated()
        {
            UpdateSettings();
            RefreshProgramSettings();

            //Prevent min from higher then max
            tbMaxSNlength.Minimum = tbMinSNlength.Value;
            tbMinSNlength.Maximum = tbMaxSNlength.Value;
        }

        /// <summary>
        /// SelectController returns the IP and the card name; an empty card name ends the handler.
        /// </summary>
        private void peTestController_MouseClick(object sender, MouseEventArgs e)
        {
            var result = SelectController();
            //Is handled by settings controller
            if (String.IsNullOrEmpty(result.Item2))
                return;

            // The card name is stored even when CheckIP then rejects the IP.
            settingsHandler.ExtraSettings.TestControllerCardName = result.Item2;

            // The stored IP and the label change together, only when CheckIP accepts the new IP
            // against the selected controller.
            if (CheckIP(result.Item1, lbSelectedController.Text))
                settingsHandler.ExtraSettings.TestControllerIpAddress = lblTestController.Text = result.Item1;
        }

        private void peTestController_MouseHover(object sender, EventArgs e)
        {
            ((PictureEdit)sender).Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Shows select folder dialog
        /// </summary>
        /// <param name="folder"> Initial folder </param>
        /// <param name="textBox"> Textbox, where will be set result </param>
        /// <returns> New folder </returns>
        private string FolderSelector(string folder, TextBox textBox)
        {
            // A missing initial folder shows an error but the dialog still opens; cancel returns
            // the original folder unchanged, while OK updates the textbox, resets its back color
            // and returns the chosen path.
            FolderBrowserDialog folderSelector = new FolderBrowserDialog();
            if (Directory.Exists(folder))
            {
                folderSelector.SelectedPath = folder;
            }
            else
            {
                MessageBox.Show("Could not find Folder!\nPath = " + folder, "Please, select an existing folder", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (folderSelector.ShowDialog() == DialogResult.OK)
            {
                folder = folderSelector.SelectedPath;
                textBox.Text = folderSelector.SelectedPath;
                textBox.BackColor = System.Drawing.SystemColors.Control;

                return folderSelector.SelectedPath;
            }
            return folder;
        }

        private void checkConnection(string url)
        {
            if (!url.Contains("soap?WSDL"))
                url = url.Replace("soap", "soap?WSDL");

            //clean up
            Uri uri = UrlIsValid(url);
            // A null result from UrlIsValid means the text could not form a URL, which is reported
            // without any connection attempt.
            if (uri != null)
            {
                // check a connection
                if (UrlExists(uri))
                    System.Windows.Forms.MessageBox.Show("Connected successfully to " + url, "Service Connect Link", MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    System.Windows.Forms.MessageBox.Show("Cannot connect to " + url + " please, check entered link", "Service Connect Link", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
                System.Windows.Forms.MessageBox.Show(url + " is not a valid link", "Service Connect Link", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        #endregion


        #region ON_TOOLS

        private void treeList2_SelectionChanged(object sender, EventArgs e)
        {
            // The focused node's path is saved to settings before the watcher is pointed at it and
            // the tree is rebuilt.
            TreeListNode focusedCs5Node = (sender as DevExpress.XtraTreeList.TreeList).FocusedNode;
            settingsHandler.ExtraSettings.SelectFilePath = GetFullPath(focusedCs5Node, @"\");
            settingsHandler.SaveSettings();
            tbCs5Folder.Text = settingsHandler.ExtraSettings.SelectFilePath;

            MonitorCs5Directory(settingsHandler.ExtraSettings.SelectFilePath);

            RebuildCs5TreeView();
        }

        /// <summary>
        /// Walks from the node up to the root, prepending the separator and column 0's display
        /// text, then prepends "C:\Users" at the root. Example: root "Public" with child "Docs"
        /// gives "\Docs", then "\Public\Docs", then "C:\Users\Public\Docs"; a null node gives an
        /// empty string.
        /// </summary>
        public string GetFullPath(TreeListNode node, string pathSeparator)
        {
            if (node == null)
                return "";

            string FullName = "";
            for (; node != null; node = node.ParentNode)
            {
                FullName = pathSeparator + node.GetDisplayText(0) + FullName;
                if (node.ParentNode == null)
                    FullName = "C:\\Users" + FullName;
            }

            return FullName;
        }

        #endregion
    }
}
