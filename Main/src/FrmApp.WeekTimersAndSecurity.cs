/*
 * Adds to the main form the week-timer editing flow, the security actions and several nested
 * helper types for licences, remote control of controller inputs and validation. Week-timer
 * handlers obtain download blocks from a .cs5 file or a live controller and pass them through
 * WeekTimersOpenCont into ucWeekTimers, which then holds the controller and blocks shared by later
 * steps. Saving and downloading both go through WeekTimersUpdateDlBlocks, which solves the edited
 * configuration and writes it back into those blocks. The save and download buttons are only made
 * visible after a controller has been opened, so opening comes first. The security handlers switch
 * cyber-security mode on the selected controller and export the shown passwords.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using obritia.be.Mk5LibCom;
using telvedor;
using telvedor.Ixnera;
using Main.Forms;

namespace Main
{
    public partial class FrmApp : Form, IMainForm
    {
        /// <summary>
        /// Labels for the exported password lines; the export reads lblPasswordValues by the same
        /// index, so that collection needs at least as many entries as this array.
        /// </summary>
        private static readonly string[] PasswordNames = new string[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J" };
        /// <summary>
        /// A "MkV" folder beside the running assembly; the null-forgiving operator assumes the
        /// assembly location has a directory part.
        /// </summary>
        private static readonly string ldrFolderPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)!, "MkV");
        private static readonly string ldrFolderBuPath = Path.Combine(ldrFolderPath, "BackUp");
        public enum eInterfaceProtocol
        {
            Modbus = 1,
            Profibus,
        }

        private enum eCANProfile
        {
            Mk4 = 0,
            Mk5,
        }

        /// <summary>
        /// Reads the serial number from a licence XML file at construction; any failure surfaces as
        /// an exception, so a created instance always has Mac set.
        /// </summary>
        private class ClsLicence
        {
            public ClsLicence(string _FileName)
            {
                XmlDocument Doc = new XmlDocument();
                // XmlDocument.Load throws if the file is missing or is not well-formed XML, before
                // the tag checks below run.
                Doc.Load(_FileName);
                var Nodes = Doc.GetElementsByTagName("licence");
                if (Nodes.Count == 0)
                    throw new Exception("Licence file has invalid xml structure!\n'licence' tag not found!");
                // Only the first "licence" element is used; any later ones are ignored.
                var Node = Nodes[0];
                var licenceAttr = Node.Attributes?["serialnr"];
                if (licenceAttr == null)
                    throw new Exception("No mac address defined in the licence file!");
                this.Mac = licenceAttr.Value;
            }

            public string Mac { get; private set; }
        }

        /// <summary>
        /// Reads and writes the remote start/stop, load/unload and pressure-sensing inputs of the
        /// connected controller by pairing each digital input's Status field with the settings link
        /// that points at it.
        /// </summary>
        private class ClsRemoteControl
        {
            /// <summary>
            /// Stays null if the constructor returns early, and so do all the field references
            /// below.
            /// </summary>
            public ClsSpookyController SpookyRemoteController;
            public FieldU8sl? DigInRemoteStartStopStatus;
            public FieldU8sl? DigInRemoteLoadUnloadStatus;
            public FieldU8sl? DigInRemotePresSensStatus;
            public FieldMPLink? RemoteStartStopLink;
            public FieldMPLink? RemoteLoadUnloadLink;
            public FieldMPLink? ESiStartStopLink;
            public FieldMPLink? CcmChangePresSensLink;
            public FieldU16sl? CcmChangeSource;
            public bool ControllerAppSupportsESi;

            /// <summary>
            /// True only when every field the StartStopActive accessors dereference has been found,
            /// so those accessors can use the null-forgiving operator.
            /// </summary>
            public bool StartStopExists
            {
                // When the application supports ESi, the ESi link is also required, because the
                // setter writes it too.
                get { return DigInRemoteStartStopStatus != null && RemoteStartStopLink != null && (!ControllerAppSupportsESi || ESiStartStopLink != null); }
            }

            public bool LoadUnloadExists
            {
                get { return DigInRemoteLoadUnloadStatus != null && RemoteLoadUnloadLink != null; }
            }

            public bool PresSensExists
            {
                get { return DigInRemotePresSensStatus != null && CcmChangePresSensLink != null; }
            }

            public bool StartStopActive
            {
                get
                {
                    if (!StartStopExists)
                        return false;

                    // MKV
                    if ((byte)DigInRemoteStartStopStatus!.Value == 1 && RemoteStartStopLink!.UInt16Value == 2101)
                    {
                        // ESI
                        if (!ControllerAppSupportsESi)
                            return true;

                        // With ESi support both links must hold 2101; a matching main link alone
                        // returns false.
                        if (ESiStartStopLink!.UInt16Value == 2101)
                            return true;
                    }

                    return false;
                }

                set
                {
                    if (!StartStopExists)
                        return;

                    // Writes Status, the main link and, when supported, the ESi link together, so
                    // that the getter reads true after setting true and false after setting false.
                    DigInRemoteStartStopStatus!.Value = value ? 1 : 0;

                    // MKV
                    RemoteStartStopLink!.Value = value ? (ushort)2101 : (ushort)0;

                    // ESI
                    if (ControllerAppSupportsESi)
                        ESiStartStopLink!.Value = value ? (ushort)2101 : (ushort)0;
                }
            }

            public bool LoadUnloadActive
            {
                get
                {
                    if (!LoadUnloadExists)
                        return false;
                    // Same pattern as start/stop, with 2102 as both the matched MPL number and the
                    // expected link value.
                    return (byte)DigInRemoteLoadUnloadStatus!.Value == 1 && RemoteLoadUnloadLink!.UInt16Value == 2102;
                }

                set
                {
                    if (!LoadUnloadExists)
                        return;
                    DigInRemoteLoadUnloadStatus!.Value = value ? 1 : 0;
                    RemoteLoadUnloadLink!.Value = value ? (ushort)2102 : (ushort)0;
                }
            }

            public bool PresSensActive
            {
                get
                {
                    if (!PresSensExists)
                        return false;
                    return (byte)DigInRemotePresSensStatus!.Value == 1 && CcmChangePresSensLink!.UInt16Value == 2103;
                }

                set
                {
                    if (!PresSensExists)
                        return;

                    // Unlike the other setters this one also adjusts CcmChangeSource by one per
                    // call: starting from 0, setting true gives 1 and setting false brings it back
                    // to 0. Setting true twice in a row adds two.
                    DigInRemotePresSensStatus!.Value = value ? 1 : 0;

                    if (value)
                    {
                        CcmChangePresSensLink!.Value = (ushort)2103;
                        CcmChangeSource!.Value = (ushort)CcmChangeSource.Value + 1;
                    }
                    else
                    {
                        CcmChangePresSensLink!.Value = (ushort)0;
                        CcmChangeSource!.Value = (ushort)CcmChangeSource.Value - 1;
                    }
                }
            }

            /// <summary>
            /// Any early return leaves ControllerAppSupportsESi false and all fields null, so every
            /// Exists property is false, the getters return false and the setters do nothing.
            /// </summary>
            public ClsRemoteControl(ClsAppSettings AppSett, ClsDc5 Dc5)
            {
                ControllerAppSupportsESi = false;

                // The passport supplies the application number, the memory-map code and the
                // controller type used in the steps below.
                Mk5Passport quasiPassport = Mk5FtpSender.GetPassport(AppSett.Cores.Tc5);
                if (quasiPassport == null)
                {
                    MessageBox.Show("Can't read controller passport!\nRemote status change is not available for the moment.");
                    return;
                }

                ClsApp SpookyControllerApp = Dc5.LoadApplication(quasiPassport.Appnumber);
                if (SpookyControllerApp == null)
                {
                    MessageBox.Show(
                        "Controller application is not yet supported!\nRemote status change is not available for the moment.");
                    return;
                }

                var od = Mk5FtpSender.GetOdFromController(Dc5.MemoryMaps[quasiPassport.Memorymapcode]);
                MemoryStream od_xml = od.GetStream();
                telvedor.sql.eTextType? txtType = null;
                // Only Mk5 and Mk5s controllers have a text type here; any other type shows a
                // message and stops before the controller is built.
                switch (quasiPassport.ControllerType)
                {
                    case eControllerType.Mk5:
                        txtType = telvedor.sql.eTextType.Mk5;
                        break;
                    case eControllerType.Mk5s:
                        txtType = telvedor.sql.eTextType.Mk5s;
                        break;
                    default:
                        MessageBox.Show("Unable to retrieve the Controller Type from Passport.");
                        return;
                }

                SpookyRemoteController = new ClsSpookyController(SpookyControllerApp, AppSett, od_xml,
                    quasiPassport.ControllerType, txtType!.Value, AppSett.Cores.Tc5.Texts(txtType.Value), null);

                // Scans the digital-input base functions and keeps the Status field of each one
                // whose MPL number is 2101, 2102 or 2103; if a number occurs more than once, the
                // last match wins.
                foreach (var bf in SpookyRemoteController.Source.Hardware.GetAllBaseFunctions())
                {
                    if (bf is ClsBFDigIn)
                    {
                        switch (bf.MPLNumber)
                        {
                            case 2101:
                                DigInRemoteStartStopStatus = (FieldU8sl)bf.Dataset["Status", true];
                                break;

                            case 2102:
                                DigInRemoteLoadUnloadStatus = (FieldU8sl)bf.Dataset["Status", true];
                                break;

                            case 2103:
                                DigInRemotePresSensStatus = (FieldU8sl)bf.Dataset["Status", true];
                                break;
                        }
                    }
                }

                foreach (TreeNode node in SpookyRemoteController.Source.GenSettings.Nodes)
                {
                    ClsFuncGenSett fgs = (ClsFuncGenSett)node;
                    // ESi support is flagged by the presence of a "2720" setting even when that
                    // setting has no single SDO child, in which case ESiStartStopLink stays null
                    // and StartStopExists reports false.
                    if (fgs.GenSettDef.SdoIndex == "2720")
                        ControllerAppSupportsESi = true;

                    // Only settings with exactly one child SDO are read, and that child is cast to
                    // ClsSdo.
                    if (fgs.Nodes.Count == 1)
                    {
                        ClsSdo sdo = (ClsSdo)fgs.Nodes[0];
                        switch (fgs.GenSettDef.SdoIndex)
                        {
                            case "24C1":
                                RemoteStartStopLink = (FieldMPLink)sdo["Remote Start/Stop Digital Input", false];
                                break;

                            case "2720":
                                ESiStartStopLink = (FieldMPLink)sdo["Remote Start/Stop Digital Input", false];
                                break;

                            case "24C2":
                                RemoteLoadUnloadLink = (FieldMPLink)sdo["Remote Load/Unload Digital Input", false];
                                break;

                            case "2606":
                                CcmChangePresSensLink =
                                    (FieldMPLink)sdo["Remote/Local Pressure Sensing Digital Input", false];
                                CcmChangeSource = (FieldU16sl)sdo["CCM Change Source", false];
                                break;
                        }
                    }
                }
            }
        }

        #region Week Timers

        /// <summary>
        /// Returns false and leaves the editor unchanged when the blocks are null, the controller
        /// cannot be created or the passport brand is neither "obritia" nor "no brand", compared
        /// case-insensitively.
        /// </summary>
        private bool WeekTimersOpenCont(downloadBlocks DlBlocks)
        {
            if (DlBlocks == null) { return false; }
            // The controller type follows the passport's IsMk5s flag, and the controller is
            // created before the brand check.
            aClsController cont = DlBlocks.CreateController(GetAppSettings(), false, DlBlocks.passport.IsMk5s ? eControllerType.Mk5s : eControllerType.Mk5);
            if (cont == null) { return false; }

            if (!string.Equals(DlBlocks.passport.BrandName, "obritia", StringComparison.OrdinalIgnoreCase) && !string.Equals(DlBlocks.passport.BrandName, "no brand", StringComparison.OrdinalIgnoreCase))
            {
                MessageBox.Show("You are not allowed to edit other brand machines!", "Restricted", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // The save and download buttons are hidden while the editor loads; if StartWeekTimers
            // throws they stay hidden.
            tbtWeekTimersDownload.Visible = tbtWeekTimersSaveController.Visible = false;
            ucWeekTimers.StartWeekTimers(Cores, cont, DlBlocks);
            tbtWeekTimersDownload.Visible = tbtWeekTimersSaveController.Visible = true;
            return true;
        }

        /// <summary>Solves the edited configuration and puts it in the sector streams, with a passport log entry.</summary>
        private bool WeekTimersUpdateDlBlocks(out bool DownloadResources)
        {
            // Set first because an out parameter must be assigned on every return path; Update
            // only overwrites it once Solve has succeeded.
            DownloadResources = false;
            aClsController cont = ucWeekTimers.Controller;
            if (cont == null) { return false; }

            // Solve receives the passport's info text and brand name, and its result must equal
            // true for the update to go ahead.
            if (IsSame.Value(cont.Solve(ucWeekTimers.DlBlocks.passport.InfoText, ucWeekTimers.DlBlocks.passport.BrandName), true))
            {
                // The log entry is added before Update runs, so a failed sector-stream update
                // still leaves it in the passport.
                ucWeekTimers.DlBlocks.passport.AddLog(new Mk5PassportLog()
                {
                    Program = ePasspProgram.Speci5,
                    ProgramVersion = Application.ProductVersion,
                    Dc5Version = Cores.Dc5.History.Version,
                    Tc5Edition = (ushort)Cores.Tc5.Info.Edition,
                    Tc5Revision = (ushort)Cores.Tc5.Info.Revision,
                    Comment = "Week timers"
                });
                if (ucWeekTimers.DlBlocks.Update(cont, out DownloadResources))
                {
                    return true;
                }
                else { MessageBox.Show("Could not update sector streams. File not saved!"); }
            }
            else { MessageBox.Show("Could not compile controller configuration. File not saved!"); }

            return false;
        }

        private void tbtWeekTimersOpenController_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = "Controller structure (*.cs5)|*.cs5";
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The out value from FromFile is discarded; a null result is turned into a
                    // false return by WeekTimersOpenCont.
                    WeekTimersOpenCont(downloadBlocks.FromFile(openFileDialog.FileName, out _));
                }
            }
        }

        private void tbtWeekTimersConnect_Click(object sender, EventArgs e)
        {
            // FTP must connect before UDP is tried, and the handler stops at the first failure.
            if (!TryToConnectFTP()) { return; }
            if (!TryToConnectUDP()) { return; }

            WeekTimersOpenCont(Mk5LibCom.FrmUpload.GetDownloadblocksFromMemoryMapLayout(Cores, false, false, false, false, true, this));
        }

        private void tbtWeekTimersSaveController_Click(object sender, EventArgs e)
        {
            // The file dialog is only shown after the configuration has been solved and written
            // into the blocks; if the user then cancels, the blocks stay updated but nothing is
            // saved.
            if (WeekTimersUpdateDlBlocks(out _))
            {
                SaveFileDialog dlg = new SaveFileDialog() { Filter = "Controller structure (*.cs5)|*.cs5" };
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    ucWeekTimers.DlBlocks.SaveToFile(dlg.FileName, "");
                }
            }
        }

        private async void tbtWeekTimersDownload_Click(object sender, EventArgs e)
        {
            try
            {
                if (!TryToConnectFTP()) { return; }
                if (!TryToConnectUDP()) { return; }

                // Checked before WeekTimersUpdateDlBlocks, so a refused download neither solves
                // the configuration nor adds a passport log entry.
                bool downloadPossible = await CheckIfDownloadPossibleAsync(ucWeekTimers.DlBlocks, GetMemoryMapByFtp().Code);
                if (!downloadPossible) { return; }

                if (WeekTimersUpdateDlBlocks(out bool DownloadResources))
                {
                    // DownloadResources comes from the sector-stream update and tells the download
                    // whether resources must be sent as well.
                    await FrmQuickDownload.DownloadAsync(dc5, udpSender, GetMemoryMapByFtp(), ucWeekTimers.Controller, ucWeekTimers.DlBlocks, DownloadResources, this, ePasspProgram.Speci5, "[DL] WT");
                }
            }
            catch (Exception exc)
            {
                // Because the handler is async void, this catch is where errors from the connect,
                // check, update and download steps are reported to the user.
                MessageBox.Show(exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region Security

        private async void BtnEnableCyberSecurity_Click(object sender, EventArgs e)
        {
            // The status label only changes after the mode change completes without throwing.
            await Classes.HardwareTest.SetCyberSecurityMode(lbSelectedController.Text, true);
            lblSecurityStatus.Text = "Cyber security enabled";
        }

        private async void BtnDisableCyberSecurity_Click(object sender, EventArgs e)
        {
            await Classes.HardwareTest.SetCyberSecurityMode(lbSelectedController.Text, false);
            lblSecurityStatus.Text = "Cyber security temporarily disabled";
        }

        /// <summary>The customer passwords, one "name: value" line each.</summary>
        private void BtnExportPasswords_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog() { Filter = "Text file (*.txt)|*.txt" })
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Writes one line per name, pairing by position, for example "A: " followed by
                    // the text of lblPasswordValues[0].
                    File.WriteAllLines(dlg.FileName, PasswordNames.Select((name, i) => name + ": " + lblPasswordValues[i].Text));
                }
            }
        }

        #endregion

        /// <summary>
        /// A new instance means no error, with empty title and message.
        /// </summary>
        private class ValidationResult
        {
            public enum ValidationStatus
            {
                HasError,
                NoErrorShowForm,
                NoError
            }

            public ValidationStatus Status = ValidationStatus.NoError;
            public string ErrorTitle = string.Empty;
            public string ErrorMessage = string.Empty;

            public ValidationResult()
            {
            }
        }

        /// <summary>
        /// Fixed table of ten kit numbers, each mapped to a product and licence type.
        /// </summary>
        private class PnvProductLicenseDefinitions
        {
            private List<PnvProductLicenseDefinition> definitions = new List<PnvProductLicenseDefinition>();

            public PnvProductLicenseDefinitions()
            {
                definitions.Add(new PnvProductLicenseDefinition { KitNumber = "2230101802", Product = 14, LicenceType = 61 });
                definitions.Add(new PnvProductLicenseDefinition { KitNumber = "2230101804", Product = 14, LicenceType = 62 });
                definitions.Add(new PnvProductLicenseDefinition { KitNumber = "2230101806", Product = 14, LicenceType = 64 });
                definitions.Add(new PnvProductLicenseDefinition { KitNumber = "2230102902", Product = 14, LicenceType = 65 });
                definitions.Add(new PnvProductLicenseDefinition { KitNumber = "2230102904", Product = 14, LicenceType = 66 });
                definitions.Add(new PnvProductLicenseDefinition { KitNumber = "2230102906", Product = 14, LicenceType = 63 });
                definitions.Add(new PnvProductLicenseDefinition { KitNumber = "1837011299", Product = 14, LicenceType = 71 });
                definitions.Add(new PnvProductLicenseDefinition { KitNumber = "1837002102", Product = 6, LicenceType = 17 });
                definitions.Add(new PnvProductLicenseDefinition { KitNumber = "1837002104", Product = 6, LicenceType = 18 });
                definitions.Add(new PnvProductLicenseDefinition { KitNumber = "1837002106", Product = 6, LicenceType = 19 });
            }

            public PnvProductLicenseDefinition GetPnvProductLicenseDefinition(string kitNumber)
            {
                // Single needs exactly one entry whose kit number equals the argument (ordinal,
                // case-sensitive), and throws InvalidOperationException when none or more than one
                // matches.
                return definitions.Single(licence => licence.KitNumber == kitNumber);
            }
        }

        private class PnvProductLicenseDefinition
        {
            public string KitNumber { get; set; }
            public int Product { get; set; }
            public int LicenceType { get; set; }
        }
    }
}
