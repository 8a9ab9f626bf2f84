/*
 * Runs the form's commissioning workflows: a gateway wizard, a competitor-interface wizard, and
 * two ES wizards (compressor and dryer) that share one set of helpers. There is also a separate
 * path that changes the info text on a connected controller. Each wizard first gets
 * downloadBlocks, either from a .cs5 file or from the controller over FTP and UDP. It then builds
 * an aClsController from them, checks the brand and the hardware and setting rules, and hands both
 * to a wizard control, which keeps them until save or download. Save and download each check for
 * errors, call Solve, append a passport log entry and rebuild the sector streams with
 * DlBlocks.Update. Only then is the result written to a file or sent through
 * FrmQuickDownload.DownloadAsync, so opening a controller must come before either.
 */
using obritia.be.Mk5LibCom;
using Main.Commissioning;
using Main.Commissioning.Competitor_Interface;
using Main.Commissioning.ES;
using Main.Commissioning.Gateway;
using Main.Forms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Xml.Serialization;
using static Main.Classes.GlobalVar;
using MessageBox = System.Windows.Forms.MessageBox;

namespace Main
{
    using telvedor;
    using telvedor.Ixnera;
    using telvedor.sql;

    public partial class FrmApp : Form, IMainForm

    {
        /// <summary>
        /// Asks for confirmation, then replaces the od2000 sector stream with a copy of the
        /// od2000_backup stream and logs the reset in the passport. It returns true only when the
        /// reset was done. Callers then reopen the wizard on the same DlBlocks, so the controller
        /// is rebuilt from the restored data. If the user answers No, or anything throws, it
        /// returns false. An exception, such as the backup stream not being a MemoryStream, shows
        /// its message first.
        /// </summary>
        private bool EsCommFactorySettings(aUcEsCommissioning ucEsComm)
        {
            try
            {
                if (MessageBox.Show("Do you really want to reset to factory settings?\n\nAll changes will be lost!", "Reset factory settings",
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    // WriteTo copies the whole backup buffer into a new MemoryStream, so od2000
                    // gets its own stream and later edits to it leave the backup as it was.
                    MemoryStream strm = new MemoryStream();
                    ((MemoryStream)ucEsComm.DlBlocks.block[sectorTypes.od2000_backup].stream).WriteTo(strm);
                    ucEsComm.DlBlocks.block[sectorTypes.od2000].stream = strm;

                    // The log entry records the data-core and tc5 versions and the program version
                    // alongside the reset comment. Convert.ToUInt16 throws if the edition or
                    // revision does not fit 0..65535, and the catch below shows that as a message.
                    ucEsComm.DlBlocks.passport.AddLog(new Mk5PassportLog()
                    {
                        Comment = "Reset to factory settings",
                        Dc5Version = Cores.Dc5.History.Version,
                        Tc5Edition = Convert.ToUInt16(Cores.Tc5.Info.Edition),
                        Tc5Revision = Convert.ToUInt16(Cores.Tc5.Info.Revision),
                        Program = ePasspProgram.Speci5,
                        ProgramVersion = System.Windows.Forms.Application.ProductVersion
                    });

                    return true;
                }
            }
            catch (Exception exc) { MessageBox.Show(exc.Message); }
            return false;
        }

        /// <summary>
        /// Returns true when saving or downloading must stop, and false when the configuration has
        /// no unsatisfied relations. It also shows or hides the error pane to match.
        /// </summary>
        private bool EsCommCheckErrors(aUcEsCommissioning ucEsComm)
        {
            // With no error panel there is nowhere to show errors, and the result is still true,
            // so callers stop.
            if (ucEsComm.ErrorPanel == null) { return true; }
            // Before a controller or its general-settings SDO exists, any old errors are cleared
            // and true is returned. This blocks save and download until a wizard has been opened.
            if ((ucEsComm.Controller == null) || (ucEsComm.SdoEsGenSetts == null))
            {
                ucEsComm.ErrorPanel.ClearErrors();
                return true;
            }

            // Unsatisfied relations from the general settings and from every slave SDO are pooled
            // into one list. For example, two failing relations in the general settings plus one
            // in a slave give three entries shown together.
            List<aClsRelation> coll = ucEsComm.SdoEsGenSetts.GetUnsatisfiedRelations();
            foreach (ClsSdo sdo in ucEsComm.Slaves) { coll.AddRange(sdo.GetUnsatisfiedRelations()); }

            if (coll.Count > 0)
            {
                ucEsComm.ErrorPanel.ShowErrors(coll);
                // Expanding Panel2 of the host split container reveals the error panel. Collapsing
                // it again when the list is empty hides the panel.
                ucEsComm.Host.Panel2Collapsed = false;
                return true;
            }
            else
            {
                ucEsComm.Host.Panel2Collapsed = true;
                ucEsComm.ErrorPanel.ClearErrors();
                return false;
            }
        }

        /// <summary>
        /// Shared save/download step for both ES wizards. It gives true only when the controller
        /// exists, has no errors, solves to true and DlBlocks.Update succeeds. Every failure path
        /// except a missing controller shows a message. DownloadResources passes on Update's flag
        /// telling the caller whether resources must also be sent.
        /// </summary>
        private bool EsCommissUpdateDlBlocks(aUcEsCommissioning ucEsComm, out bool DownloadResources, out aClsController BUCont)
        {
            BUCont = null;
            DownloadResources = false;
            if (ucEsComm.Controller == null) { return false; }

            // BUCont receives the controller as soon as one exists, even when the method later
            // returns false for errors or a failed solve.
            BUCont = ucEsComm.Controller;
            aClsController cont = ucEsComm.Controller;
            if (EsCommCheckErrors(ucEsComm)) { MessageBox.Show("Please solve all errors first!"); return false; }

            // Solve takes the passport's info text and brand name. Only a result equal to true,
            // checked through IsSame.Value, counts as success.
            object tst = cont.Solve(ucEsComm.DlBlocks.passport.InfoText, ucEsComm.DlBlocks.passport.BrandName);

            if (IsSame.Value(tst, true))
            {
                Mk5Passport passp = ucEsComm.DlBlocks.passport;
                Mk5PassportLog log = new Mk5PassportLog();
                log.Program = ePasspProgram.Speci5;
                log.ProgramVersion = System.Windows.Forms.Application.ProductVersion;
                log.Dc5Version = Cores.Dc5.History.Version;
                log.Tc5Edition = (ushort)Cores.Tc5.Info.Edition;
                log.Tc5Revision = (ushort)Cores.Tc5.Info.Revision;
                // The comment is picked by the wizard's concrete type: UcEsCompCommissioning gives
                // the compressor text, and any other aUcEsCommissioning gives the dryer text.
                log.Comment = ucEsComm is UcEsCompCommissioning ? txtES + " compressor commissioning" : txtES + " dryer commissioning";
                // The log entry is added before Update. Each successful solve therefore appends
                // one more entry, and saving twice in one session leaves two.
                passp.AddLog(log);

                if (ucEsComm.DlBlocks.Update(cont, out DownloadResources))
                {
                    return true;
                }
                else { MessageBox.Show("Could not update sector streams. File not saved!"); }
            }
            else { MessageBox.Show("Could not compile controller configuration. File not saved!"); }

            return false;
        }

        /// <summary>
        /// Validates downloaded or loaded blocks for the gateway wizard and starts it. The
        /// controller type follows the passport's IsMk5s flag. The brand must be one of the two
        /// accepted names. The master module must be Mk5_Gateway, the regulation type 77, and the
        /// machine type 0 or 42. It returns true only when the wizard has started.
        /// </summary>
        private bool GwOpenCont(downloadBlocks DlBlocks)
        {
            aClsController cont = DlBlocks.CreateController(GetAppSettings(), false, DlBlocks.passport.IsMk5s ? eControllerType.Mk5s : eControllerType.Mk5);
            if (cont == null) { return false; }

            // The brand comparison ignores case, so "No Brand" passes like "no brand". Any other
            // name is rejected after the controller has already been built.
            if (!((string.Equals(DlBlocks.passport.BrandName, "atlas brabetra", StringComparison.OrdinalIgnoreCase))
                || (string.Equals(DlBlocks.passport.BrandName, "no brand", StringComparison.OrdinalIgnoreCase))))
            {
                MessageBox.Show("You are not allowed to configure other brand machines!", "Restricted",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // The regulation and machine type fields are read from the first node of the
            // general-settings group with index "2601". GenSettIx and the cast assume that group
            // and node exist.
            ClsFuncGenSett GenSet = cont.Source.GenSettings.GetGenSettIx("2601");
            ClsSdo sdo = (ClsSdo)GenSet.Nodes[0];
            aClsField fRegType = sdo["Regulation Type", true];
            aClsField fMType = sdo["Machine Type", true];

            if (cont.Source.App.Hardware.MasterModule != eMasterModule.Mk5_Gateway)
            {
                MessageBox.Show("Gateway Commissioning not allowed for " + cont.Source.App.Hardware.MasterModule, "Error...");
                return false;
            }

            if (fRegType.Int64Value != 77)
            {
                MessageBox.Show("Gateway Commissioning not allowed for " + fRegType, "Error...");
                return false;
            }

            // Machine type 0 is also the value that GwCommissCheckErrors treats as Modbus. Any
            // other admitted value means RS485 there.
            if ((fMType.Int64Value != 0) && (fMType.Int64Value != 42))
            {
                MessageBox.Show("Gateway Commissioning not allowed for " + fMType, "Error...");
                return false;
            }

            try
            {
                // Save and download stay hidden while the wizard starts. If
                // StartCommisioningWizard throws, they are never shown again, so a failed start
                // leaves nothing to save or send.
                tbtGwDownload.Visible = tbtGwSaveController.Visible = false;
                ucGwComm.StartCommisioningWizard(cont, DlBlocks, FieldControlFactory);
                ehGwCommissioning.Visible = true;
                ehGwCommissioning.Update();
                tbtGwDownload.Visible = tbtGwSaveController.Visible = true;

                // LastChange is stamped only after a successful start.
                FieldControlFactory.LastChange = DateTime.Now;
                return true;
            }
            catch (CommissioningNotPossibleException e)
            {
                MessageBox.Show("This configuration is not compatible with the wizard!" + "\n\n" + e.Message);
            }
            catch (Exception exc)
            {
                // An unexpected exception is shown with its stack trace, and the method falls
                // through to return false.
                MessageBox.Show("Unexpected error: " + exc.Message + "\n\n\n" + exc.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// Loads a .cs5 file into the gateway wizard. The extension is checked again,
        /// case-insensitively, after the dialog closes, so ".CS5" passes and any other extension
        /// stops before loading.
        /// </summary>
        private void tbtGwOpenController_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = "Controller structure (*.cs5)|*.cs5";
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    string file = openFileDialog.FileName;
                    FileInfo fInfo = new FileInfo(file);
                    if (!fInfo.Extension.Equals(".cs5", StringComparison.OrdinalIgnoreCase))
                    {
                        MessageBox.Show("Invalid file type. Please select a.cs5 file.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    string exceptions;
                    // The exceptions text from FromFile is not used. The blocks go straight to
                    // GwOpenCont.
                    downloadBlocks DlBlocks = downloadBlocks.FromFile(file, out exceptions);
                    GwOpenCont(DlBlocks);
                }
            }
        }

        /// <summary>
        /// Reads the gateway configuration from the connected controller. FTP and then UDP must
        /// both connect before the memory map layout is read. A null result, such as a cancelled
        /// read, ends the handler quietly.
        /// </summary>
        private void tbtGwConnect_Click(object sender, EventArgs e)
        {
            if (!TryToConnectFTP()) { return; }
            if (!TryToConnectUDP()) { return; }

            downloadBlocks DlBlocks = Mk5LibCom.FrmUpload.GetDownloadblocksFromMemoryMapLayout(Cores, false, false, false, false, true, this);
            if (DlBlocks == null) { return; }

            GwOpenCont(DlBlocks);
        }

        /// <summary>
        /// Gateway counterpart of EsCommCheckErrors. It also returns true to stop save/download. It
        /// gathers unsatisfied relations from the three gateway SDOs and adds a duplicate-node
        /// check across the address map grid.
        /// </summary>
        private bool GwCommissCheckErrors()
        {
            // Until all three SDOs and the controller exist, the panel is cleared and true is
            // returned, so nothing can be saved.
            if ((ucGwComm.Controller == null) || (ucGwComm.SdoGwCommParam == null) || (ucGwComm.SdoGwAddressMap == null) || (ucGwComm.SdoGwCANPrios == null))
            {
                ucGwCommErrors.ClearErrors();
                return true;
            }

            List<aClsRelation> coll = ucGwComm.SdoGwCommParam.GetUnsatisfiedRelations();
            coll.AddRange(ucGwComm.SdoGwAddressMap.GetUnsatisfiedRelations());
            coll.AddRange(ucGwComm.SdoGwCANPrios.GetUnsatisfiedRelations());

            ClsFuncGenSett cf = ucGwComm.Controller.Source.GenSettings.GetGenSettIx("2601");
            ClsSdo sdo = (ClsSdo)cf.Nodes[0];
            aClsField fMType = sdo["Machine Type", true];
            // Machine type 0 selects the Modbus node check. Any other value selects the RS485 node
            // check.
            bool isModbus = (fMType.Int64Value == 0);


            /* for only 'modbus node' fields, check unicity */
            Dictionary<int, List<aClsField>> dic = new Dictionary<int, List<aClsField>>();
            // Only field containers whose parameter name contains "Modbus Node" or "RS485 Node",
            // whichever matches the mode, are grouped by the selected index of their list box.
            foreach (UcFieldContainer ucfc in UcGwCommissioning.GetFieldContainers(ucGwComm.grdGwAddressMap))
            {
                if (ucfc.ParamName.Contains(isModbus ? "Modbus Node" : "RS485 Node"))
                {
                    UcFieldListing ucfl = ucfc.Content as UcFieldListing;
                    if (ucfl != null)
                    {
                        // In Modbus mode, selected index 0 is left out, so any number of fields
                        // may share it. In RS485 mode, index 0 counts like any other.
                        if (isModbus && (ucfl.cbolisting.SelectedIndex == 0)) { continue; }
                        if (dic.ContainsKey(ucfl.cbolisting.SelectedIndex))
                        {
                            dic[ucfl.cbolisting.SelectedIndex].Add((aClsField)ucfc.Field);
                        }
                        else
                        {
                            dic.Add(ucfl.cbolisting.SelectedIndex, new List<aClsField> { (aClsField)ucfc.Field });
                        }
                    }
                }
            }
            // Each index chosen by two or more fields produces one ClsRelFake naming the clashing
            // fields. Modbus reports the index as is: two fields on index 5 give "Modbus node 5
            // not unique !". RS485 adds one: two fields on index 2 give "RS-485 node 3 not unique
            // !".
            foreach (int k in dic.Keys)
            {
                if (dic[k].Count > 1)
                {
                    coll.Add(new ClsRelFake(ucGwComm.SdoGwAddressMap, (isModbus ? "Modbus" : "RS-485") + " node " + (isModbus ? k : k + 1) + " not unique !", dic[k].ToArray()));
                }
            }


            // Duplicate-node entries and relation failures share the one list, so either kind
            // blocks save and download.
            if (coll.Count > 0)
            {
                ucGwCommErrors.ShowErrors(coll);
                splitGwComm.Panel2Collapsed = false;
                return true;
            }
            else
            {
                splitGwComm.Panel2Collapsed = true;
                ucGwCommErrors.ClearErrors();
                return false;
            }
        }

        /// <summary>
        /// Gateway save/download step. It has the same order as the ES version: check errors,
        /// solve, log, then Update. It returns true only when all succeed. Each successful call
        /// adds another passport log entry.
        /// </summary>
        private bool GwCommissUpdateDlBlocks(out bool DownloadResources)
        {
            DownloadResources = false;
            if (ucGwComm.Controller == null) { return false; }

            aClsController cont = ucGwComm.Controller;

            if (GwCommissCheckErrors()) { MessageBox.Show("Please solve all errors first!"); return false; }

            object tst = cont.Solve(ucGwComm.DlBlocks.passport.InfoText, ucGwComm.DlBlocks.passport.BrandName);

            if (IsSame.Value(tst, true))
            {
                ucGwComm.DlBlocks.passport.AddLog(new Mk5PassportLog()
                {
                    Program = ePasspProgram.Speci5,
                    ProgramVersion = System.Windows.Forms.Application.ProductVersion,
                    Dc5Version = Cores.Dc5.History.Version,
                    Tc5Edition = (ushort)Cores.Tc5.Info.Edition,
                    Tc5Revision = (ushort)Cores.Tc5.Info.Revision,
                    Comment = "Gateway commissioning"
                });
                if (ucGwComm.DlBlocks.Update(cont, out DownloadResources))
                {
                    return true;
                }
                else { MessageBox.Show("Could not update sector streams. File not saved!"); }
            }
            else { MessageBox.Show("Could not compile controller configuration. File not saved!"); }

            return false;
        }

        /// <summary>
        /// Rebuilds the gateway sector streams and, if that worked, lets the user choose where to
        /// write the .cs5 file. The DownloadResources flag is not needed for saving. Cancelling the
        /// dialog still leaves the log entry and updated streams in memory.
        /// </summary>
        private void tbtGwSaveController_Click(object sender, EventArgs e)
        {
            bool DownloadResources;
            if (GwCommissUpdateDlBlocks(out DownloadResources))
            {
                SaveFileDialog dlg = new SaveFileDialog() { Filter = "Controller structure (*.cs5)|*.cs5" };

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    ucGwComm.DlBlocks.SaveToFile(dlg.FileName, "");
                }
            }
        }

        /// <summary>
        /// Sends the gateway configuration to the connected controller. The compatibility check
        /// runs before GwCommissUpdateDlBlocks, so a refused download adds no log entry. As an
        /// async void handler, it catches everything itself and shows it, because nothing above it
        /// could observe the exception.
        /// </summary>
        private async void tbtGwDownload_Click(object sender, EventArgs e)
        {

            try
            {
                if (!TryToConnectFTP()) { return; }
                if (!TryToConnectUDP()) { return; }


                // The memory map code comes from the controller over FTP, and the map is fetched
                // again for the download itself.
                bool downloadPossible = await CheckIfDownloadPossibleAsync(ucGwComm.DlBlocks, GetMemoryMapByFtp().Code);
                if (!downloadPossible) { return; }

                bool DownloadResources;
                if (GwCommissUpdateDlBlocks(out DownloadResources))
                {
                    await FrmQuickDownload.DownloadAsync(dc5, udpSender, GetMemoryMapByFtp(), ucGwComm.Controller, ucGwComm.DlBlocks, DownloadResources, this, ePasspProgram.Speci5, "[DL] GWC");
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Validates blocks for the competitor-interface wizard and starts it. Unlike the gateway
        /// path, the controller type comes straight from the passport, and a missing passport or an
        /// Unknown type is reported. It requires an Mk5_DIN master module, a regulation type of 1,
        /// 11, 12 or 13, and a machine type of 0 or 47. It returns true only when the wizard has
        /// started.
        /// </summary>
        private bool CiOpenCont(downloadBlocks DlBlocks)
        {
            if (DlBlocks.passport != null)
            {
                if (DlBlocks.passport.ControllerType != eControllerType.Unknown)
                {
                    aClsController cont = DlBlocks.CreateController(GetAppSettings(), false, DlBlocks.passport.ControllerType);
                    if (cont == null) { return false; }
                    if (!((string.Equals(DlBlocks.passport.BrandName, "atlas brabetra", StringComparison.OrdinalIgnoreCase))
                        || (string.Equals(DlBlocks.passport.BrandName, "no brand", StringComparison.OrdinalIgnoreCase))))
                    {
                        MessageBox.Show("You are not allowed to configure other brand machines!", "Restricted",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }

                    ClsFuncGenSett GenSet = cont.Source.GenSettings.GetGenSettIx("2601");
                    ClsSdo sdo = (ClsSdo)GenSet.Nodes[0];
                    aClsField fRegType = sdo["Regulation Type", true];
                    aClsField fMType = sdo["Machine Type", true];

                    if (cont.Source.App.Hardware.MasterModule != eMasterModule.Mk5_DIN)
                    {
                        MessageBox.Show("Competitor Interface Commissioning not allowed for " + cont.Source.App.Hardware.MasterModule, "Error...");
                        return false;
                    }

                    if (!(new long[] { 1, 11, 12, 13 }).Contains(fRegType.Int64Value))
                    {
                        MessageBox.Show("Competitor Interface Commissioning not allowed for " + fRegType, "Error...");
                        return false;
                    }

                    if ((fMType.Int64Value != 0) && (fMType.Int64Value != 47))
                    {
                        MessageBox.Show("Competitor Interface Commissioning not allowed for " + fMType, "Error...");
                        return false;
                    }

                    try
                    {
                        // Save and download are hidden during start-up and shown again only if the
                        // wizard starts without throwing.
                        tbtCiDownload.Visible = tbtCiSaveController.Visible = false;
                        ucCiComm.StartCommissioningWizard(cont, DlBlocks, FieldControlFactory);
                        ehCiCommissioning.Visible = true;
                        ehCiCommissioning.Update();
                        tbtCiDownload.Visible = tbtCiSaveController.Visible = true;

                        FieldControlFactory.LastChange = DateTime.Now;
                        return true;
                    }
                    catch (CommissioningNotPossibleException e)
                    {
                        MessageBox.Show("This configuration is not compatible with the wizard!" + "\n\n" + e.Message);
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(string.Format("Unexpected error: {0}\n\n\n{1}", exc.Message, exc.StackTrace));
                    }
                }
                else
                {
                    MessageBox.Show("Unknown Controller Type", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else MessageBox.Show("Unknown Passport", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            return false;
        }

        /// <summary>
        /// Loads a .cs5 file into the competitor-interface wizard. It uses the same
        /// case-insensitive extension check as the gateway opener.
        /// </summary>
        private void tbtCiOpenController_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {

                openFileDialog.Filter = "Controller structure (*.cs5)|*.cs5";
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    string file = openFileDialog.FileName;
                    FileInfo fInfo = new FileInfo(file);
                    if (!fInfo.Extension.Equals(".cs5", StringComparison.OrdinalIgnoreCase))
                    {
                        MessageBox.Show("Invalid file type. Please select a.cs5 file.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    string exceptions;
                    downloadBlocks DlBlocks = downloadBlocks.FromFile(file, out exceptions);
                    CiOpenCont(DlBlocks);
                }
            }
        }

        /// <summary>
        /// Reads the competitor-interface configuration from the connected controller once FTP and
        /// UDP are both up.
        /// </summary>
        private void tbtCiConnect_Click(object sender, EventArgs e)
        {
            if (!TryToConnectFTP()) { return; }
            if (!TryToConnectUDP()) { return; }

            downloadBlocks DlBlocks = Mk5LibCom.FrmUpload.GetDownloadblocksFromMemoryMapLayout(Cores, false, false, false, false, true, this);
            if (DlBlocks == null) { return; }
            CiOpenCont(DlBlocks);
        }

        /// <summary>
        /// Collapses and clears the competitor-interface error pane and always reports no errors.
        /// CiCommissUpdateDlBlocks therefore goes straight on to Solve.
        /// </summary>
        private bool CiCommissHasErrors()
        {
            splitCiComm.Panel2Collapsed = true;
            ucCiCommErrors.ClearErrors();
            return false;
        }

        /// <summary>
        /// Competitor-interface save/download step: solve, log and Update. It returns true only if
        /// both Solve and Update succeed. A missing controller returns false with no message.
        /// </summary>
        private bool CiCommissUpdateDlBlocks(out bool DownloadResources)
        {
            DownloadResources = false;
            if (ucCiComm.Controller == null) { return false; }

            if (CiCommissHasErrors()) { MessageBox.Show("Please solve all errors first!"); return false; }

            aClsController cont = ucCiComm.Controller;
            object tst = cont.Solve(ucCiComm.DlBlocks.passport.InfoText, ucCiComm.DlBlocks.passport.BrandName);

            if (IsSame.Value(tst, true))
            {
                ucCiComm.DlBlocks.passport.AddLog(new Mk5PassportLog()
                {
                    Program = ePasspProgram.Speci5,
                    ProgramVersion = System.Windows.Forms.Application.ProductVersion,
                    Dc5Version = Cores.Dc5.History.Version,
                    Tc5Edition = (ushort)Cores.Tc5.Info.Edition,
                    Tc5Revision = (ushort)Cores.Tc5.Info.Revision,
                    Comment = "Competitor Interface Commissioning"
                });
                if (ucCiComm.DlBlocks.Update(cont, out DownloadResources))
                {
                    return true;
                }
                else { MessageBox.Show("Could not update sector streams. File not saved!"); }
            }
            else { MessageBox.Show("Could not compile controller configuration. File not saved!"); }

            return false;
        }

        /// <summary>
        /// Rebuilds the competitor-interface streams and writes them to a user-chosen .cs5 file
        /// with an empty second argument, as the other save paths do.
        /// </summary>
        private void tbtCiSaveController_Click(object sender, EventArgs e)
        {
            bool DownloadResources;
            if (CiCommissUpdateDlBlocks(out DownloadResources))
            {
                SaveFileDialog dlg = new SaveFileDialog()
                {
                    Filter = "Controller Structure (*.cs5)|*.cs5"
                };

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    ucCiComm.DlBlocks.SaveToFile(dlg.FileName, string.Empty);
                }
            }
        }

        /// <summary>
        /// Sends the competitor-interface configuration to the controller. The connection checks
        /// sit before the try block, so only later failures reach the error box.
        /// </summary>
        private async void tbtCiDownload_Click(object sender, EventArgs e)
        {
            if (!TryToConnectFTP()) { return; }
            if (!TryToConnectUDP()) { return; }
            try
            {
                // Here the memory map comes from the passport of the loaded blocks rather than
                // from the controller over FTP, and the same map is used for the check and the
                // download.
                ClsMemoryMap MemMap = GetMemoryMap(ucCiComm.DlBlocks.passport);
                bool downloadPossible = await CheckIfDownloadPossibleAsync(ucCiComm.DlBlocks, MemMap.Code);
                if (!downloadPossible) { return; }

                bool DownloadResources;
                if (CiCommissUpdateDlBlocks(out DownloadResources))
                {
                    await FrmQuickDownload.DownloadAsync(dc5, udpSender, MemMap, ucCiComm.Controller,
                        ucCiComm.DlBlocks, DownloadResources, this, ePasspProgram.Speci5, "[DL] CIC");
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Changes only the info text of the connected controller. The steps run in this order:
        /// card check, FTP and UDP connect, status and downloadable checks, reading the blocks,
        /// brand and hardware checks, choosing the text, Solve, switching to inoperative, writing
        /// resources and passport over FTP, and switching back to operative. Each early step ends
        /// with a message and leaves the machine untouched. Only the last steps change its state.
        /// </summary>
        private async Task ChangeInfoTextAsync()
        {
            //First scan taskcard   
            if (!ScanListener.CheckControllerOnCard(lbSelectedController.Text, settingsHandler.ExtraSettings.CardName)) { return; }
            if (!TryToConnectFTP()) { return; }
            if (!TryToConnectUDP())
            {
                MessageBox.Show("The machine state is unclear.\nThe Info text can't be set!");
                return;
            }

            // The loop count is lowered to 1 for the status and downloadable queries and set back
            // to 10 once both pass.
            udpSender.NumberOf1secLoops = 1;

            eMk5MainLoop stat = await udpSender.GetStatusAsync();
            // StatusUnavailable means no answer came within the shortened wait.
            if (stat == eMk5MainLoop.StatusUnavailable)
            {
                MessageBox.Show("The machine does not respond.\nThe Info text can't be set!");
                this.tabControlMain.Enabled = true;
                return;
            }

            bool downloadable = await udpSender.IsControllerDownloadableAsync();
            if (!downloadable)
            {
                MessageBox.Show("The Info text can't be set because machine is in a wrong state!\nThis error occurs for example if the machine is 'running'.");
                this.tabControlMain.Enabled = true;
                return;
            }

            udpSender.NumberOf1secLoops = 10; //Reset to default value;

            // The blocks are read straight from the controller, and the two true flags are passed
            // through to FromController.
            downloadBlocks DlBlocks = downloadBlocks.FromController(Cores, true, true);
            if (DlBlocks == null)
            {
                MessageBox.Show("The machine data cannot be read.\nThe Info text can't be set!");
                return;
            }

            if (!((string.Equals(DlBlocks.passport.BrandName, "atlas brabetra", StringComparison.OrdinalIgnoreCase))
                || (string.Equals(DlBlocks.passport.BrandName, "no brand", StringComparison.OrdinalIgnoreCase))))
            {
                MessageBox.Show("You are not allowed to edit other brand machines!", "Restricted",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            ClsAppSettings set = GetAppSettings();
            // The passport's first language code becomes the edit language. It is used below to
            // fetch the current HELP text.
            set.EditLanguage = DlBlocks.passport.Langcodes[0];

            // The application number stored in the passport must be known to the data core. Its
            // hardware decides whether the info text may be set.
            var app = dc5.LoadApplication(DlBlocks.passport.Appnumber);
            if (app == null)
            {
                MessageBox.Show("Controller application " + DlBlocks.passport.Appnumber + " is not defined in the DataCore.\nThe Info text can't be set!");
                return;
            }

            // Standard, StandardPlus, DIN and Gateway master modules are each refused with their
            // own message. Any other module goes on.
            if (app.Hardware.MasterModule == eMasterModule.Mk5_Standard)
            {
                MessageBox.Show("The info text can't be set on a Standard controller application!", "Error...", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (app.Hardware.MasterModule == eMasterModule.Mk5_StandardPlus)
            {
                MessageBox.Show("The info text can't be set on a StandardPlus controller application!", "Error...", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (app.Hardware.MasterModule == eMasterModule.Mk5_DIN)
            {
                MessageBox.Show("The info text can't be set on a DIN controller application!", "Error...", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (app.Hardware.MasterModule == eMasterModule.Mk5_Gateway)
            {
                MessageBox.Show("The info text can't be set on a Gateway controller application!", "Error...", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            aClsController Cont = DlBlocks.CreateController(set, false, DlBlocks.passport.IsMk5s ? eControllerType.Mk5s : eControllerType.Mk5);
            if (Cont == null) { return; }
            // The chooser receives the current HELP text in the edit language. Through its out
            // argument, it also writes the passport's InfoText field directly. A null return means
            // no text was chosen, and the method stops.
            string InfoText = telvedor.Tc5.FrmChooseInfoText.getInfoText(tc5, Cont.Source.TextType,
                                                             Cont.ResMem.GetTextFromResLang("HELP", set.EditLanguage, 1, false, false),
                                                             out DlBlocks.passport.InfoText);
            if (InfoText == null) { MessageBox.Show("The Info Text is empty", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error); return; }

            // For a ClsMk5sTouch controller, an empty choice is turned into a single space. Other
            // controllers keep the empty string.
            InfoText = (InfoText == string.Empty) && (Cont is ClsMk5sTouch) ? " " : InfoText;

            DlBlocks.passport.AddLog(new Mk5PassportLog()
            {
                Comment = "ci",
                Dc5Version = dc5.History.Version,
                Program = ePasspProgram.Speci5,
                ProgramVersion = System.Windows.Forms.Application.ProductVersion,
                Tc5Edition = (ushort)tc5.Info.Edition,
                Tc5Revision = (ushort)tc5.Info.Revision,
            });

            // The controller is solved with the chosen text and the passport's brand name. This
            // rebuilds ResMem before its raw data is written below.
            Cont.Solve(InfoText, DlBlocks.passport.BrandName);

            // The command waits for the Inoperative state. Any other result means the controller
            // did not switch, so nothing is written.
            eMk5MainLoop inoperativeStatus = await udpSender.SendCommandAndWaitOnAsync(eMk5Cmd.MakeInOp, eMk5MainLoop.Inoperative);
            if (inoperativeStatus != eMk5MainLoop.Inoperative)
            {
                MessageBox.Show("The machine refuses to go inoperative!");
                return;
            }

            // The memory map is looked up in the data core by the code stored in the passport.
            ClsMemoryMap MemMap = dc5.MemoryMaps[DlBlocks.passport.Memorymapcode];
            FrmBusy fBusy = new FrmBusy("Change Infotext", "Downloading resources");

            try
            {
                fBusy.Show();
                Mk5FtpSender.pbar = fBusy.progressBar1;
                fBusy.progressBar1.Style = ProgressBarStyle.Continuous;
                // Erase-on-write is set through a static member of the FTP sender, so it stays set
                // for later writes by any caller.
                Mk5FtpSender.eraseOnwrite = true;
                MemoryStream resources = Cont.ResMem.RawData;
                // The resource length is stored in the passport before the passport is written.
                // The passport written second therefore records the size of the resources just
                // sent.
                DlBlocks.passport.ResourcesDataLength = (uint)resources.Length;
                Mk5FtpSender.WriteStreamToSectorBlock(resources, MemMap, eSectorBlockType.resources);
                Mk5FtpSender.WriteStreamToSectorBlock(DlBlocks.passport.ToStream(), MemMap, eSectorBlockType.passport);

                fBusy.progressBar1.Style = ProgressBarStyle.Marquee;
                fBusy.lblText.Text = "Setting machine operative...";
                // The busy dialog switches to a marquee bar while the controller is asked to
                // become operative again.
                bool ready = await udpSender.MakeOperativeAsync(true);
                if (!ready)
                {
                    this.tabControlMain.Enabled = true;
                    fBusy.Close();
                    Mk5FtpSender.pbar = null;
                    MessageBox.Show("Controller failed to go operative after download of resources", "Change Infotext");
                    return;
                }
                this.tabControlMain.Enabled = true;
                fBusy.Close();
                MessageBox.Show("Download of Infotext successful!", "Download Infotext", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // After any failure during writing, the controller is still asked to become
                // operative, so it is not left inoperative.
                MessageBox.Show("Unexpected error while changing Infotext:\n\n" + ex.Message);
                await udpSender.MakeOperativeAsync(true);
            }

            // This cleanup runs after both the success path and the catch. It re-enables the tab
            // control, closes the busy form and detaches the progress bar from the FTP sender.
            this.tabControlMain.Enabled = true;
            fBusy.Close();
            Mk5FtpSender.pbar = null;
        }
    

        /// <summary>
        /// Opens blocks in either ES wizard. Each caller passes its own wizard, split container,
        /// error panel, element host and toolbar items, so one method serves both the compressor
        /// and the dryer tabs. Null blocks return false with no message, which covers a cancelled
        /// file dialog or a failed read.
        /// </summary>
        private bool EsOpenCont(aUcEsCommissioning ucEsComm, downloadBlocks DlBlocks, SplitContainer host, UcErrorPanel errorPanel,
            ElementHost eh, params ToolStripItem[] tools)
        {
            if (DlBlocks == null) { return false; }
            // The controller type follows the passport's IsMk5s flag, as in the gateway path. No
            // hardware or setting-type checks are made here.
            aClsController cont = DlBlocks.CreateController(GetAppSettings(), false, DlBlocks.passport.IsMk5s ? eControllerType.Mk5s : eControllerType.Mk5);
            if (cont == null) { return false; }

            if (!((string.Equals(DlBlocks.passport.BrandName, "atlas brabetra", StringComparison.OrdinalIgnoreCase))
                || (string.Equals(DlBlocks.passport.BrandName, "no brand", StringComparison.OrdinalIgnoreCase))))
            {
                MessageBox.Show("You are not allowed to configure other brand machines!", "Restricted",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            try
            {
                // The passed toolbar items stay hidden if the wizard fails to start, and reappear
                // only on success.
                foreach (ToolStripItem tool in tools) { tool.Visible = false; }
                // One running-hours entry per possible slave, entered by the user on the slave panels.
                ucEsComm.StartCommissioningWizard(cont, DlBlocks, FieldControlFactory, new uint[10], host, errorPanel);
                eh.Visible = true;
                eh.Update();
                foreach (ToolStripItem tool in tools) { tool.Visible = true; }

                FieldControlFactory.LastChange = DateTime.Now;
                return true;
            }
            catch (CommissioningNotPossibleException e)
            {
                MessageBox.Show("This configuration is not compatible with the wizard!" + "\n\n" + e.Message);
            }
            catch (Exception exc)
            {
                MessageBox.Show("Unexpected error: " + exc.Message + "\n\n\n" + exc.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// Returns the blocks from a chosen .cs5 file. It returns null when the dialog is cancelled
        /// or the extension is not .cs5, in any case. The exceptions text from FromFile is
        /// discarded.
        /// </summary>
        private downloadBlocks EsFromFile()
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = "Controller structure (*.cs5)|*.cs5";
                if (openFileDialog.ShowDialog() != DialogResult.OK) { return null; }
                if (!new FileInfo(openFileDialog.FileName).Extension.Equals(".cs5", StringComparison.OrdinalIgnoreCase))
                {
                    MessageBox.Show("Invalid file type. Please select a.cs5 file.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
                return downloadBlocks.FromFile(openFileDialog.FileName, out _);
            }
        }

        /// <summary>
        /// Returns the controller's blocks, or null when the FTP or UDP connection fails or the
        /// read yields none.
        /// </summary>
        private downloadBlocks EsFromController()
        {
            if (!TryToConnectFTP()) { return null; }
            if (!TryToConnectUDP()) { return null; }
            return Mk5LibCom.FrmUpload.GetDownloadblocksFromMemoryMapLayout(Cores, false, false, false, false, true, this);
        }

        /// <summary>
        /// Saves an ES wizard's configuration to file. It stops quietly if errors are shown.
        /// Otherwise it rebuilds the streams, which checks errors again and shows a message on
        /// failure, and then asks for a file name.
        /// </summary>
        private void EsSaveController(aUcEsCommissioning ucEsComm)
        {
            if (EsCommCheckErrors(ucEsComm)) { return; }
            if (EsCommissUpdateDlBlocks(ucEsComm, out _, out _))
            {
                SaveFileDialog dlg = new SaveFileDialog() { Filter = "Controller structure (*.cs5)|*.cs5" };
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    ucEsComm.DlBlocks.SaveToFile(dlg.FileName, "");
                }
            }
        }

        /// <summary>
        /// Shared ES download. It runs the connect, error, compatibility, update and download steps
        /// in that order, and any failure ends it. The comment string labels the download, so the
        /// compressor and dryer can be told apart. Exceptions are caught here because the callers
        /// are async void handlers.
        /// </summary>
        private async Task EsDownloadAsync(aUcEsCommissioning ucEsComm, string comment)
        {
            try
            {
                if (!TryToConnectFTP()) { return; }
                if (!TryToConnectUDP()) { return; }
                if (EsCommCheckErrors(ucEsComm)) { return; }

                // The compatibility check runs before EsCommissUpdateDlBlocks, so a refused
                // download adds no passport log entry.
                bool downloadPossible = await CheckIfDownloadPossibleAsync(ucEsComm.DlBlocks, GetMemoryMapByFtp().Code);
                if (!downloadPossible) { return; }

                if (EsCommissUpdateDlBlocks(ucEsComm, out bool DownloadResources, out _))
                {
                    await FrmQuickDownload.DownloadAsync(dc5, udpSender, GetMemoryMapByFtp(), ucEsComm.Controller, ucEsComm.DlBlocks, DownloadResources, this, ePasspProgram.Speci5, comment);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>The wizard drawn at the chosen percentage of its size.</summary>
        private static void EsScale(aUcEsCommissioning ucEsComm, ToolStripComboBox size)
        {
            // The selected item is converted to a number and divided by 100. Choosing 150 gives a
            // scale of 1.5 on both axes, and 75 gives 0.75.
            double scale = Convert.ToDouble(size.SelectedItem) / 100;
            ucEsComm.LayoutTransform = new System.Windows.Media.ScaleTransform(scale, scale);
        }

        /// <summary>
        /// Prints the ES wizard through a WPF print dialog and shows a preview at the wizard's
        /// current scale and actual height.
        /// </summary>
        private static void EsPrint(aUcEsCommissioning ucEsComm)
        {
            System.Windows.Controls.PrintDialog printDialog = new System.Windows.Controls.PrintDialog();
            if (printDialog.ShowDialog() == true)
            {
                // The scale is read back from the layout transform. If no ScaleTransform has been
                // set by a size choice, 1 is used.
                double scale = ucEsComm.LayoutTransform is System.Windows.Media.ScaleTransform st ? st.ScaleX : 1;
                PrintHelper.ShowPrintPreview(PrintHelper.GetFixedDocument(ucEsComm, printDialog, scale, ucEsComm.ActualHeight));
            }
        }

        /// <summary>
        /// Compressor tab: loads the blocks from file. EsFromFile runs first, and a null result
        /// makes EsOpenCont return false at once.
        /// </summary>
        private void tbtEsCommOpenController_Click(object sender, EventArgs e)
        {
            EsOpenCont(ucEsCompComm, EsFromFile(), splitEsComm, ucEsCompCommErrors, ehESCommissioning, tbtEsCommSaveController, tbtEsCommDownload, tbtEsCommPrint);
        }

        /// <summary>
        /// Compressor tab: reads the blocks from the connected controller and opens them in the
        /// wizard.
        /// </summary>
        private void tbtEsCommConnect_Click(object sender, EventArgs e)
        {
            EsOpenCont(ucEsCompComm, EsFromController(), splitEsComm, ucEsCompCommErrors, ehESCommissioning, tbtEsCommSaveController, tbtEsCommDownload, tbtEsCommPrint);
        }

        /// <summary>
        /// Compressor tab: saves the current wizard configuration to a .cs5 file.
        /// </summary>
        private void tbtEsCommSaveController_Click(object sender, EventArgs e)
        {
            EsSaveController(ucEsCompComm);
        }

        /// <summary>
        /// Compressor tab: downloads the wizard configuration with the "[DL] ESC" label.
        /// </summary>
        private async void tbtEsCommDownload_Click(object sender, EventArgs e)
        {
            await EsDownloadAsync(ucEsCompComm, "[DL] ESC");
        }

        /// <summary>
        /// Compressor tab: after a confirmed factory reset, the wizard is reopened on its own
        /// DlBlocks, so it shows the restored od2000 data.
        /// </summary>
        private void tbtEsCommFactorySetts_Click(object sender, EventArgs e)
        {
            if (EsCommFactorySettings(ucEsCompComm))
            {
                EsOpenCont(ucEsCompComm, ucEsCompComm.DlBlocks, splitEsComm, ucEsCompCommErrors, ehESCommissioning, tbtEsCommSaveController, tbtEsCommDownload, tbtEsCommPrint);
            }
        }

        /// <summary>
        /// Compressor tab: applies the chosen size percentage to the wizard.
        /// </summary>
        private void tcbEsCommSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            EsScale(ucEsCompComm, tcbEsCommSize);
        }

        /// <summary>
        /// Compressor tab: prints the wizard at its current scale.
        /// </summary>
        private void tbtEsCommPrint_Click(object sender, EventArgs e)
        {
            EsPrint(ucEsCompComm);
        }

        /// <summary>
        /// Dryer tab: same as the compressor opener, with the dryer wizard, error panel, host and
        /// toolbar items.
        /// </summary>
        private void tbtEsDryerCommOpenController_Click(object sender, EventArgs e)
        {
            EsOpenCont(ucEsDryerComm, EsFromFile(), splitEsDryerComm, ucEsDryerCommErrors, ehESDryerCommissioning, tbtEsDryerCommSaveController, tbtEsDryerCommDownload, tbtEsDryerCommPrint);
        }

        /// <summary>
        /// Dryer tab: reads the blocks from the connected controller and opens them in the dryer
        /// wizard.
        /// </summary>
        private void tbtEsDryerCommConnect_Click(object sender, EventArgs e)
        {
            EsOpenCont(ucEsDryerComm, EsFromController(), splitEsDryerComm, ucEsDryerCommErrors, ehESDryerCommissioning, tbtEsDryerCommSaveController, tbtEsDryerCommDownload, tbtEsDryerCommPrint);
        }

        /// <summary>
        /// Dryer tab: saves the dryer wizard configuration to a .cs5 file.
        /// </summary>
        private void tbtEsDryerCommSaveController_Click(object sender, EventArgs e)
        {
            EsSaveController(ucEsDryerComm);
        }

        /// <summary>
        /// Dryer tab: downloads with the "[DL] ESD" label.
        /// </summary>
        private async void tbtEsDryerCommDownload_Click(object sender, EventArgs e)
        {
            await EsDownloadAsync(ucEsDryerComm, "[DL] ESD");
        }

        /// <summary>
        /// Dryer tab: after a confirmed factory reset, the dryer wizard is reopened on its restored
        /// blocks.
        /// </summary>
        private void tbtEsDryerCommFactorySetts_Click(object sender, EventArgs e)
        {
            if (EsCommFactorySettings(ucEsDryerComm))
            {
                EsOpenCont(ucEsDryerComm, ucEsDryerComm.DlBlocks, splitEsDryerComm, ucEsDryerCommErrors, ehESDryerCommissioning, tbtEsDryerCommSaveController, tbtEsDryerCommDownload, tbtEsDryerCommPrint);
            }
        }

        /// <summary>
        /// Dryer tab: applies the chosen size percentage to the dryer wizard.
        /// </summary>
        private void tcbEsDryerCommSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            EsScale(ucEsDryerComm, tcbEsDryerCommSize);
        }

        /// <summary>
        /// Dryer tab: prints the dryer wizard at its current scale.
        /// </summary>
        private void tbtEsDryerCommPrint_Click(object sender, EventArgs e)
        {
            EsPrint(ucEsDryerComm);
        }
    }
}
