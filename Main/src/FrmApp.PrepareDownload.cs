/*
 * Drives three jobs on the main form: preparing a download for a serial number, pushing special
 * test settings to a controller, and building the Configuration tab's parameter and feature combo
 * boxes. StartAutomaticPrepareDownload validates the serial, writes a "prepare-download" entry
 * into StatusData for each outcome, fills family data through FillOutFamilyByServiceConnect, then
 * hands off to StartPrepareDownload and PrepareDownload. The test-settings button makes the
 * controller inoperative over UDP, can rewrite the od2000 sector over FTP through
 * UpdateTestSettings, then brings the controller back operative and starts the special test
 * sequence. ModelChanged fills the generation list and picks activeDb, GenerationChanged adds
 * parameter rows through AddParameter, and ParameterChange passes the chosen values from
 * GetCurrParamDic to SetFFV. These steps share activeDb, Family, _changingModel and
 * productOrServiceConnectFFVs, so the order of calls matters.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Text.Json;
using obritia.be;
using obritia.be.Mk5LibCom;
using telvedor;
using telvedor.sql;
using telvedor.Ixnera;
using Main.Classes;
using Main.Forms;
using Main.Properties;

namespace Main
{
    public partial class FrmApp : Form ,Main.Forms.IMainForm
    {
        /// <summary>
        /// Entry point for an automatic preparation, callable from any thread. Every path that gets
        /// past validation writes a "prepare-download" status. When the family has no CAN modules,
        /// the status stays at InProgress and no start time is recorded.
        /// </summary>
        public void StartAutomaticPrepareDownload(string serialNumber)
        {
            if (InvokeRequired)
            {
                // Invoke blocks until the UI thread has run the same call, and the return keeps
                // the calling thread from doing the work a second time.
                Invoke(new Action(() => StartAutomaticPrepareDownload(serialNumber)));
                return;
            }

            // Both init calls must come before the Statuses and StartTimes indexer writes below,
            // which look up the dictionaries kept for this serial.
            StatusData.InitStatuses(serialNumber);
            StatusData.InitStartTimes(serialNumber);
            
            // Needed for validation
            txtSerialNumberAutomaticDownload.IsModified = true;
            
            // On a failed validation the method returns before the box is cleared at the end, so
            // the rejected serial stays visible.
            if (!txtSerialNumberAutomaticDownload.DoValidate())
            {
                StatusData.Statuses[serialNumber]["prepare-download"] = ActionStatus.FailedInvalidSerialNumber;
                return;
            }
            // Special downloads skip the database check, so an empty database list blocks only
            // regular downloads.
            if (databases.Count == 0 && IsSpecialDownload(serialNumber) == false)
            {
                StatusData.Statuses[serialNumber]["prepare-download"] = ActionStatus.FailedNoDatabase;
                MessageBox.Show("No database is loaded. Please fix this in the program settings!");
            }
            else
            {
                StatusData.Statuses[serialNumber]["prepare-download"] = ActionStatus.InProgress;

                bool AccessProblem;
                // A false result is split by AccessProblem: true selects the connection message,
                // false selects the message that the data could not be applied for this serial.
                if (!FillOutFamilyByServiceConnect(serialNumber, out AccessProblem))
                {
                    StatusData.Statuses[serialNumber]["prepare-download"] = ActionStatus.Failed;
                    if (AccessProblem == true)
                    {
                        MessageBox.Show("Could not connect to the weblink.");
                    }
                    else
                    {
                        MessageBox.Show(("Weblink data cannot be applied for " + serialNumber + "."), "Weblink", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                else
                {
                    // The preparation runs only when FamilyCANModules has at least one entry.
                    if (FamilyCANModules.Any())
                    {
                        // The start time is stamped right before StartPrepareDownload, so the
                        // timing covers only the preparation itself.
                        StatusData.StartTimes[serialNumber]["prepare-download"] = DateTime.Now;

                        StatusData.Statuses[serialNumber]["prepare-download"] = StartPrepareDownload(serialNumber) ? 
                            ActionStatus.Success : 
                            ActionStatus.Failed;
                    }
                }
            }
            
            // Reached on every path except the invalid-serial return, leaving the box empty and
            // focused for the next serial.
            txtSerialNumberAutomaticDownload.Text = "";
            txtSerialNumberAutomaticDownload.Focus();
        }

        /// <summary>
        /// Returns false only when PrepareDownload fails. A special or file-server download only
        /// shows a notice and still returns true, so the caller records Success. Invoke returns
        /// object, hence the cast to bool on the worker-thread path.
        /// </summary>
        public bool StartPrepareDownload(string sn)
        {
            if (InvokeRequired)
            {
                return (bool)Invoke(new Func<bool>(() => StartPrepareDownload(sn)));
            }
            if (IsSpecialDownload(sn) || IsFileServerDownload)
            {
                MessageBox.Show("CAN module info could not be prepared for special or file server downloads.", "Preparation Not Allowed!",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else if (!PrepareDownload(automatic: true, serialNumber: sn))
            {
                MessageBox.Show("CAN module info could not be send to Service Connect.", "Preparation Failed!",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Marshals to the UI thread the same way as StartAutomaticPrepareDownload before it writes
        /// the text box.
        /// </summary>
        public void UpdateSerialNumberText(string serialNumber)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => UpdateSerialNumberText(serialNumber)));
                return;
            }

            txtSerialNumberAutomaticDownload.Text = serialNumber;
        }
        
        
        /// <summary>
        /// Async click handler that runs these steps in order: FTP connect, UDP connect,
        /// inoperative, optional OD rewrite, operative, special test. tabControlMain is disabled
        /// while it runs, and a busy form shows the current step.
        /// </summary>
        private async void btSetTestSettings_Click(object sender, EventArgs e)
        {
            // Passed out of UpdateTestSettings and checked before the special test command is
            // sent. The && at that check skips the command when the flag is false.
            var setSpecialTest = true;
            tabControlMain.Enabled = false;
            AddMessage(string.Empty);
            AddMessage("--- Start Set Special Test: " + DateTime.Now.ToString("yyyy-MM-dd   hh:mm:ss ---"));
            // FTP must connect first. UDP sender creation can throw, so it is wrapped to log the
            // full exception and show its message.
            if (!TryToConnectFTP())
            {
                tabControlMain.Enabled = true;
                return;
            }
            try
            {
                if (!TryToConnectUDP()) 
                    return;
            }
            catch (Exception ex)
            {
                AddMessage(ex.ToString());
                MessageBox.Show("UDP sender creation failed.\n" + ex.Message);
                tabControlMain.Enabled = true;
                return;
            }

            // Shown modeless with this form as owner. Each step updates lblText, and every handled
            // failure after this point closes it.
            FrmBusy fBusy= new FrmBusy("Set machine in test", "Setting controller inoperative");
            // The controller has to report the Inoperative main loop state before the OD sector
            // may be erased and rewritten. Any other returned state aborts the sequence.
            fBusy.Show(this);
            //Put controller inoperative
            if (await udpSender.SendCommandAndWaitOnAsync(eMk5Cmd.MakeInOp, eMk5MainLoop.Inoperative) != eMk5MainLoop.Inoperative)
            {
                MessageBox.Show("Can't set the machine inoperative!");
                tabControlMain.Enabled = true;
                fBusy.Close();
                return;
            }
            // When the box is unchecked, the controller's OD is left as it is and the controller
            // is only cycled back to operative and into the special test.
            if(cbUpdateTestSettings.Checked)
            {
                fBusy.lblText.Text = "downloading test settings to controller";
                if(!UpdateTestSettings(out setSpecialTest))
                {
                    tabControlMain.Enabled = true;
                    fBusy.Close();
                    return;
                }
            }
            AddMessage("set test mode: " + cboTestMode.Text);
            fBusy.lblText.Text = "Setting controller operative";
            // The controller is made operative again before SpecialTestSeq is sent. SpecialTestSeq
            // is then expected to leave it in the Operative state.
            await udpSender.MakeOperativeAsync(true);

            fBusy.lblText.Text = "Setting controller in special test";
            if (setSpecialTest &&
                await udpSender.SendCommandAndWaitOnAsync(eMk5Cmd.SpecialTestSeq, eMk5MainLoop.Operative) != eMk5MainLoop.Operative)
            {
                MessageBox.Show("Can't set controller to special test!");
                tabControlMain.Enabled = true;
                fBusy.Close();
                return;
            }

            AddMessage("--- End Set Special Test ---");
            tabControlMain.Enabled = true;
            fBusy.Close();
        }

        /// <summary>
        /// Index of the special test object. It is used as an integer key into the OD indexes and,
        /// formatted as "X4" (here "2605"), as the key into dc5.SdoDefs.
        /// </summary>
        const UInt16 TESTOD = 0x2605;
        /// <summary>
        /// Reads the memory map and OD over FTP, drops any existing test object, builds a new one
        /// from the form settings, and writes the OD back by erasing and then writing the od2000
        /// block. It returns false when the memory map cannot be read or the write stage fails. The
        /// other early exits show a message and return true, so the caller still makes the
        /// controller operative.
        /// </summary>
        private bool UpdateTestSettings(out bool setSpecialTest)
        {
            setSpecialTest = true;
            // Round-trips the constant through hex text: 0x2605 becomes "2605" and is parsed in
            // base 16 back to 0x2605, so TestSettingsNr equals TESTOD.
            var TestSettingsNr = Convert.ToUInt16(TESTOD.ToString("X4"), 16);
            Mk5FtpSender.SectorStruct sectorOd = null;
            ClsMemoryMap memoryMap = null;
            try
            {
                memoryMap = GetMemoryMapByFtp();
            }
            catch (Exception)
            {
                MessageBox.Show("Can't retrieve Memory Map" + "\n\r" + "Please try again or check connection");
                AddMessage("Can't retrieve Memory Map");
                return false;
            }
            try
            {
                //get the od from the controller
                sectorOd = Mk5FtpSender.GetOdFromController(memoryMap);
                // Index 0x2000 serves as a sanity check. Without it the OD is treated as corrupt
                // and nothing is written.
                if (!sectorOd.indexes.ContainsKey(Convert.ToUInt16("2000", 16)))
                {
                    MessageBox.Show("OD Data retreived from controller is corrupt! Please try again or re-download the controller");
                    return true;
                }
                AddMessage("OD received from Controller");
                //remove the special test object from the od
                if (sectorOd.indexes.ContainsKey(TestSettingsNr))
                {
                    sectorOd.indexes.Remove(TestSettingsNr);
                    AddMessage("Removed Test settings from received OD file");
                }
                
            }
            catch (Exception)
            {
                MessageBox.Show("Can't retrieve OD Data from controller" + "\n\r" + "Please try again or check connection");
                AddMessage("Can't retrieve OD from Controller");
                return true;
            }
            // The passport read through tc5 must exist and must list the selected test language,
            // or the OD is left untouched.
            var passport = Mk5FtpSender.GetPassport(tc5);
            if (passport == null)
            {
                MessageBox.Show("No passport found");
                return true;
            }
            if(!passport.Langcodes.Contains(TestLanguage.Code))
            {
                MessageBox.Show("Selected Test Language is not present in the controller!","Missing Test Language");
                return true;
            }
            var TestSettings = new ClsSolution();
            TestSettings.SetTestLanguage(TestLanguage);
            TestSettings.SetTestTime((UInt16)nmrTestTime.Value);
            TestSettings.SetAnalUnitsTest(datasetTestUnits);
            // Mk5s controllers get the Mk5s text set; every other controller type gets Mk5 texts.
            var textType = passport.ControllerType == eControllerType.Mk5s ? eTextType.Mk5s : eTextType.Mk5;
            // Takes the latest SdoDefs entry for "2605" and creates a fresh SDO at index offset 0
            // with the controller's texts. FillInTestSettings then fills it with the language,
            // test time and units set on the ClsSolution.
            var specialTestObject = dc5.SdoDefs[TESTOD.ToString("X4"), latestVersion: true]
                .CreateNewSdo(
                    indexoffset: 0, 
                    null, 
                    textType: null, 
                    parentFunction: null, 
                    texts: tc5.Texts(textType));
            //fill in the test settings
            TestSettings.FillInTestSettings(specialTestObject);

            // Cte.TempPath is joined by plain concatenation, so it must already end with a
            // directory separator.
            var tempOdFile = Cte.TempPath + @"od2000.od";
            var tempOdFileBackup = Cte.TempPath + @"od2000backup.od";
            // The backup is written from the stream before the test object is added. It holds the
            // controller's OD without the old test object and is used to restore the controller if
            // the write fails.
            using (var mem = sectorOd.GetStream())
            {
                File.WriteAllBytes(tempOdFileBackup, mem.ToArray());
                // A zero-length backup means no OD bytes arrived, so the method stops before the
                // stream is changed.
                if(new FileInfo(tempOdFileBackup).Length == 0)
                {
                    MessageBox.Show("Can't retrieve OD Data Backup from controller to computer" + "\n\r" + "Please try again or check connection");
                    AddMessage("Can't retrieve OD Backup from Controller");
                    return true;
                }
                AddMessage("OD backup received from Controller");
                //add the test settings sdo and save the resulting od file
                try
                {
                    // Writes the new test object into the same stream. mem.ToArray() afterwards is
                    // the modified OD that is checked and saved.
                    specialTestObject.ToStream(mem);
                    var odSector=memoryMap.GetSectorBlock(eSectorBlockType.od2000);
                    // The block capacity is Sectors × SectorSize × 1024 bytes, so SectorSize is
                    // taken in KiB. For example, 2 sectors of 64 give 131072 bytes, and a larger
                    // stream is refused before anything is erased.
                    if (mem.Length > odSector.Sectors * memoryMap.SectorSize*1024)
                    {
                        MessageBox.Show("modified od2000 file is too big" + "\n\r" + "Please try again or check connection");
                        AddMessage($"\t[ERROR] od2000 file is too big. Not enough memory in the controller!\r\n      File = {mem.Length} Bytes\r\n      Max Size = {odSector.Sectors *memoryMap.SectorSize}");
                        return true;
                    }
                    File.WriteAllBytes(tempOdFile, mem.ToArray());
                }
                catch (Exception)
                {
                    MessageBox.Show("saving od2000 to file failed" + "\n\r" + "Please try again or check connection");
                    AddMessage("saving  OD Data failed");
                    return true;
                }
            }
            try
            {
                // The erase must report exactly as many sectors as the od2000 block holds.
                // Otherwise the write is not attempted.
                if (new FileInfo(tempOdFile).Length != 0)
                {
                    if (Mk5FtpSender.EraseSectorBlock(memoryMap, eSectorBlockType.od2000) !=
                        memoryMap.GetSectorBlock(eSectorBlockType.od2000).Sectors)
                    {
                        MessageBox.Show("Can't erase OD Data from controller to computer" + "\n\r" + "Please try again or check connection");
                        AddMessage("Can't erase OD from Controller");
                        return true;
                    }
                    AddMessage("Erased OD from Controller");

                    // A return of -1 signals a failed write. The backup is then written so the
                    // controller keeps a usable OD without test settings, and the method returns
                    // false whether the restore succeeds or not.
                    if (Mk5FtpSender.WriteMergedFileToSectorBlock(tempOdFile, memoryMap, eSectorBlockType.od2000) == -1)
                    {
                        MessageBox.Show("Can't send OD Data to controller to computer" + "\n\r" + "Please try again or check connection");
                        AddMessage("Can't send OD to Controller");
                        if (Mk5FtpSender.WriteMergedFileToSectorBlock(tempOdFileBackup, memoryMap, eSectorBlockType.od2000) == -1)
                        {
                            MessageBox.Show("Can't send OD Data BU to controller to computer" + "\n\r" + "Please re-download the controller", "OD failure",
                                MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            AddMessage("Can't send OD Backup to Controller");
                            return false;
                        }
                        setSpecialTest = false;
                        AddMessage("Send OD Backup to Controller");
                        return false;
                    }
                    AddMessage("Send OD to Controller");
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Can't send OD Data to controller" + "\n\r" + "Please try again or check connection");
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Needs a chosen Family for its text type. After the modal text dialog closes,
        /// RebuildCbHelptext reloads the help-text combo.
        /// </summary>
        private void btHelpTextMaker_Click(object sender, EventArgs e)
        {
            if (Family != null)
            {
                telvedor.Tc5.FrmInfoCore Tc5Info = new telvedor.Tc5.FrmInfoCore(Cores.Tc5, Family.TextType);
                Tc5Info.ShowDialog();
                RebuildCbHelptext();
            }
            else
            {
                MessageBox.Show("Please choose a Model first.");
            }
        }
        
        /// <summary>
        /// The button to fetch from Service Connect is enabled only while the manual-download
        /// serial box holds text.
        /// </summary>
        private void tbSerialNumber_TextChanged(object sender, EventArgs e)
        {
            btnGetFromServConnect.Enabled = !string.IsNullOrEmpty(txtSerialNumberManualDownload.Text);
        }
        
        private void cbHelpText_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A SelectedIndex of -1 means no entry is chosen, so the saved InfoText setting is
            // left unchanged.
            if (cbInfoText.SelectedIndex < 0) return;
            Settings.Default.InfoText = cbInfoText.Text;
        }

        #region Tab Programmer
        /// <summary>
        /// An empty generation text is not saved as the default, but GenerationChanged runs in
        /// every case.
        /// </summary>
        private void cbGeneration_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(cbGeneration.Text))
            {
                Settings.Default.defGeneration = cbGeneration.Text;
            }

            GenerationChanged();
        }
        #endregion
        #region Tab Configuration
        private void cbFV_SelectionChangeCommitted(object sender, EventArgs e)
        {
            UpdateButtons(true);
        }

        /// <summary>
        /// Only GroupBox children of the configuration tab are toggled. The parameters group itself
        /// stays enabled while each control in its two flow panels is switched, and
        /// UpdateButtons(false) runs whatever EnableState is.
        /// </summary>
        private void Download_SetConfigurationObjectsEnabled(bool EnableState)
        {
            foreach (Control c in tpConfiguration.Controls)
            {
                if (c is GroupBox)
                {
                    if (c.Name == "groupParameters")
                    {
                        foreach (Control p in flpParameters.Controls)
                        {
                            p.Enabled = EnableState;
                        }
                        foreach (Control f in flpFeatures.Controls)
                        {
                            f.Enabled = EnableState;
                        }
                    }
                    else
                    {
                        c.Enabled = EnableState;
                    }
                }
            }
            UpdateButtons(false);
            cbModel.Enabled = EnableState;
            cbGeneration.Enabled = EnableState;
            
        }
        
        /// <summary>
        /// Resets activeDb and rebuilds the generation list from every loaded database holding the
        /// selected model. With no model, it only clears the form. _changingModel is set while
        /// generations are added so GenerationChanged keeps the activeDb chosen here instead of
        /// searching again. Setting SelectedIndex from code does not raise
        /// SelectionChangeCommitted, so GenerationChanged is called explicitly.
        /// </summary>
        private void ModelChanged()
        {
            activeDb = null;
            lblStatusDbLoaded.Text = "";
            ClsUsedModelLinking usedModel = CurrModel;

            if (usedModel == null)
            {
                cbGeneration.Items.Clear();
                flpParameters.Controls.Clear();
                flpFeatures.Controls.Clear();
                txtSerialNumberManualDownload.Text = "";
                tbGUID.Text = "";
                tbFamily.Text = "";
                tbProgram.Text = "";
                tbController.Text = "";
                lblOperatingSystem.Text = "";
                pbBrand.Visible = false;
                return;
            }
            tabControlMain.Enabled = false;
            cbGeneration.Items.Clear();
            flpParameters.Controls.Clear();
            flpFeatures.Controls.Clear();
            Family = null;

            ClsDs5 FirstDb = null; // bestemd voor het geval een generatie bestaat in meerdere databases (ipv geen wat evenzeer een probleem is)
            // FirstDb is the database of the first generation added, which is item 0, so the
            // fallback below pairs index 0 with the right database.
            foreach (ClsDs5 db in databases)
            {
                foreach (ClsUsedModelLinking u in db.ModelLinkings.GetUniqueModelList())
                {
                    if (usedModel.Model == u.Model && u.Generations != null)
                    {
                        _changingModel = true;
                        foreach (ClsUsedGeneration gen in u.Generations)
                        {
                            if (FirstDb == null)
                            {
                                FirstDb = db;
                            }

                            cbGeneration.Items.Add(gen);
                            // A generation is preselected when it equals ProdConnGen or matches
                            // the saved default text. Each later match selects again, so the last
                            // match wins.
                            if (gen.Gen == ProdConnGen || (!string.IsNullOrEmpty(Settings.Default.defGeneration)  && gen.ToString() == Settings.Default.defGeneration))
                            {
                                cbGeneration.SelectedIndex = cbGeneration.Items.Count - 1;
                                activeDb = db;
                                lblStatusDbLoaded.Text = string.Format("{0} V{1}.{2}           ", activeDb.Info.Name, activeDb.Info.Edition, activeDb.Info.Revision);
                                GenerationChanged();
                            }
                        }
                        _changingModel = false;
                    }
                }
            }
            // No preferred generation found: the first one is used with its database, still under
            // _changingModel.
            if (cbGeneration.SelectedIndex == -1 && cbGeneration.Items.Count > 0)
            {
                _changingModel = true;
                cbGeneration.SelectedIndex = 0;
                activeDb = FirstDb;
                lblStatusDbLoaded.Text = string.Format("{0} V{1}.{2}           ", activeDb.Info.Name, activeDb.Info.Edition, activeDb.Info.Revision);
                GenerationChanged();
                _changingModel = false;
            }
            // activeDb is null here only when no generation was found, because the fallback above
            // always sets it when items exist.
            if (activeDb == null)
            {
                MessageBox.Show("Not one database contains this model and generation!");
            }

            // The lighter back color marks the combo when there is a real choice between
            // generations.
            if (cbGeneration.Items.Count > 1)
            {
                cbGeneration.BackColor = SystemColors.ControlLightLight;
            }
            else
            {
                cbGeneration.BackColor = SystemColors.Control;
            }

            // Needed for feature options
            productOrServiceConnectFFVs = null;

            tabControlMain.Enabled = true;
        }
        
        /// <summary>
        /// Rebuilds the parameter rows for the current model and generation. Unless ModelChanged is
        /// running, it first finds the database whose linkings hold this generation, breaking out
        /// of all three loops at the first match. Each feature option becomes a parameter row, and
        /// the feature area is then filled through ParameterChange, or through SetFFV(null) when
        /// there are no parameters.
        /// </summary>
        void GenerationChanged()
        {
            if (CurrModelGen == null) { return; }
            flpParameters.Controls.Clear();
            flpFeatures.Controls.Clear();

            if (cbModel.SelectedItem == null)
            {
                return;
            }
            tabControlMain.Enabled = false;
            Family = null;

            if (!_changingModel)
            {
                activeDb = null;
                foreach (ClsDs5 db in databases)
                {
                    foreach (ClsUsedModelLinking ul in db.ModelLinkings.GetUniqueModelList())
                    {
                        if (CurrModel.Model == ul.Model)
                        {
                            foreach (ClsUsedGeneration generation in ul.Generations)
                            {
                                if (generation == CurrModelGen)
                                {
                                    activeDb = db;
                                    lblStatusDbLoaded.Text = string.Format("{0} V{1}.{2}           ", activeDb.Info.Name, activeDb.Info.Edition, activeDb.Info.Revision);
                                    break;
                                }
                            }
                        }

                        if (activeDb != null)
                            break;
                    }

                    if (activeDb != null)
                        break;
                }
            }
            var usedFeatOpts = activeDb.ModelLinkings.GetMLUsedFeatOpts(CurrModel.Model, CurrModelGen.Gen);

            // The parameters panel is hidden when the model and generation use no feature options.
            flpParameters.Visible = usedFeatOpts.FOs.Keys.Count != 0;

            foreach (string param in usedFeatOpts.FOs.Keys)
            {
                // A false return means the user cancelled the multi-controller dialog. The
                // remaining parameters are not added and the feature area is not built.
                bool ParamAdded = AddParameter(param, usedFeatOpts.FOs[param].FeatureValues);
                if (!ParamAdded)
                {
                    //Stop adding parameters to screen.  User should not touch system at this point
                    tabControlMain.Enabled = true;
                    return;
                }
            }

            if (usedFeatOpts.FOs.Count > 0)
            {
                // Errors are shown only when isPdp is set and presets exist. `?.Any() == true`
                // treats a null preset dictionary as false.
                ParameterChange(isPdp && productOrServiceConnectFFVs?.Any() == true);
            }
            else
            {
                SetFFV(null);
            }

            tabControlMain.Enabled = true;

        }

        /// <summary>
        /// Adds a label and, when values exist, a drop-down for one parameter, preselecting the
        /// value found for this key in productOrServiceConnectFFVs. Returns false only when the
        /// multi-controller dialog is cancelled. With no values only the label is added.
        /// </summary>
        private bool AddParameter(string ParamKey, List<ClsDsetFV> parameterKeys)
        {
            ClsFeature Param = activeDb.ProdConn.Features[ParamKey, eSearchF.QDB];
            Label lblParameter = new Label();
            lblParameter.Name = "lbF" + ParamKey;
            lblParameter.Text = Param.ToCboString();
            lblParameter.TextAlign = ContentAlignment.MiddleRight;
            lblParameter.AutoSize = false;
            lblParameter.Width = 355;
            // Overrides the fixed 355 width so the label fills the space up to the GUID box, less
            // a 10 pixel gap.
            lblParameter.Width = tbGUID.Left - flpParameters.Left - lblParameter.Left - 10;
            flpParameters.Controls.Add(lblParameter);

            if (parameterKeys.Count > 0)
            {
                string presVal = "";
                if (productOrServiceConnectFFVs != null)
                {
                    if (productOrServiceConnectFFVs.ContainsKey(ParamKey))
                    {
                        presVal = productOrServiceConnectFFVs[ParamKey];
                    }
                }

                ComboBox cbParam = new ComboBox();
                cbParam.Name = "cbParam" + ParamKey;
                cbParam.Tag = ParamKey;
                cbParam.DropDownStyle = ComboBoxStyle.DropDownList;
                cbParam.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left);
                cbParam.Width = 400;
                    
                    
                   
                flpParameters.Controls.Add(cbParam);
                flpParameters.SetFlowBreak(cbParam, true);

                // Values starting with "???" are not listed. Each one inserts a "?????"
                // placeholder mapped to ConstDoNotActivate at index 0.
                foreach (ClsDsetFV cbitm in parameterKeys)
                {
                    if (!cbitm.FV.StartsWith("???"))
                    {
                        int i = cbParam.Items.Add(new MyComboItem(cbitm.FV, cbitm.CboString));
                        if (cbitm.FV == presVal)
                        {
                            cbParam.SelectedIndex = i;
                        }
                    }
                    else
                    {
                        // Inserting at 0 shifts every item down by one, so selindex + 1 keeps the
                        // same item selected. With no selection, -1 + 1 = 0 selects the
                        // placeholder.
                        int selindex = cbParam.SelectedIndex;
                        cbParam.Items.Insert(0, new MyComboItem("?????", ConstDoNotActivate));
                        cbParam.SelectedIndex = selindex + 1;

                    }
                }

                // A single value is always selected, even if it is the placeholder.
                if (parameterKeys.Count == 1)
                {
                    cbParam.SelectedIndex = 0;
                }

                // The dialog offers the item Values. The chosen item is selected in the combo, and
                // the single character after "MULTICTRL" is read. For "xMULTICTRLB" this gives
                // "B", so serial "123" becomes "123B" in both serial boxes, while "A" leaves the
                // serials as they are.
                if (IsMultiControllerParameter(ParamKey, parameterKeys))
                {
                    using (var multiControllerSelection = new FrmComboBox<string>(
                               cbParam.Items.Cast<MyComboItem>()
                               .Select((item) => item.Value).ToArray(), null))
                    {
                        if (multiControllerSelection.ShowDialog(this) == DialogResult.OK)
                        {
                            string selectedController = multiControllerSelection.SelectedItem;
                            cbParam.SelectedItem =
                                cbParam.Items.Cast<MyComboItem>().First((item) =>
                                    item.Value == selectedController);
                            var letter = selectedController.Substring(
                                selectedController.IndexOf("MULTICTRL", StringComparison.OrdinalIgnoreCase) + "MULTICTRL".Length,
                                1);
                            if (!letter.Equals("A"))
                            {
                                txtSerialNumberManualDownload.Text += letter;
                                txtSerialNumberAutomaticDownload.Text += letter;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                    
                // The handler is attached last. It only runs on user commits, which then rebuild
                // the feature area through ParameterChange.
                cbParam.SelectionChangeCommitted += new EventHandler(cbParameters_SelectionChangeCommitted);
            }

            return true;
        }

        /// <summary>
        /// Sets IsMultiControllerDownload as a side effect on every call. It is true only for the
        /// FeatureMultiController parameter when the preset for that key is "Y" and the parameter
        /// has values.
        /// </summary>
        bool IsMultiControllerParameter(string paramKey, List<ClsDsetFV> parameterKeys)
        {
            IsMultiControllerDownload = productOrServiceConnectFFVs != null &&
                                        productOrServiceConnectFFVs.ContainsKey(FeatureMultiController) &&
                                        productOrServiceConnectFFVs[FeatureMultiController].Equals("Y") &&
                                        paramKey == FeatureMultiController && parameterKeys.Count > 0;

            return IsMultiControllerDownload;
        }

        private void cbParameters_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ParameterChange();
        }
        
        private void tlpParameters_Resize(object sender, EventArgs e)
        {
            // Keeps the features panel 10 pixels below the parameters panel and stretches it to 15
            // pixels above the bottom of the group.
            flpFeatures.Top = flpParameters.Bottom + 10;
            flpFeatures.Height = groupParameters.Height - flpFeatures.Top - 15;
        }

        /// <summary>
        /// SetFFV runs only when every parameter combo has a usable selection. The panels are shown
        /// and the buttons updated either way.
        /// </summary>
        void ParameterChange(bool showError = false)
        {
            flpFeatures.Controls.Clear();
            Dictionary<string, string> ParamDic = GetCurrParamDic(showError);
            if (ParamDic != null)
            {
                SetFFV(ParamDic);
            }

            flpParameters.Visible = true;
            flpFeatures.Visible = true;
            UpdateButtons(true);
        }

        /// <summary>
        /// Builds a map from each parameter combo's Tag (its parameter key) to the selected item's
        /// Key. Labels are skipped. It returns null at the first combo with no selection or an
        /// empty Value, and a repeated Tag would make Add throw.
        /// </summary>
        Dictionary<string, string> GetCurrParamDic(bool showError)
        {
            Dictionary<string, string> resultDic = new Dictionary<string, string>();
            foreach (Control c in flpParameters.Controls)
            {
                if (c is ComboBox)
                {
                    ComboBox cb = (ComboBox)c;
                    string cT = cb.Tag as string ?? "";

                    MyComboItem currItem = cb.SelectedItem as MyComboItem;
                    if (currItem == null)
                    {
                        if (showError)
                        {
                            MessageBox.Show("Missing parameter: " + cT);
                        }
                        return null; 
                    }
                    if (string.IsNullOrEmpty(currItem.Value))
                    {
                        if (showError)
                        {
                            MessageBox.Show("Missing value for parameter: " + cT);
                        }
                        return null;
                    }
                    resultDic.Add(cT, currItem.Key);
                }
            }

            return resultDic;
        }
        
        /// <summary>
        /// Creates the feature as an Option when it is missing and adds the value only when
        /// dic.Exists reports it absent, so repeated calls add nothing twice.
        /// </summary>
        void AddOptionToDic(ClsUsedFOs dic, string F, string _FV, string _FVDescription)
        {
            if (!dic.FOs.ContainsKey(F))
            {
                dic.FOs.Add(F, new ClsUsedFO(F) { FType = eFeatOpt.Option });
            }
            if (!dic.Exists(F, _FV))
            {
                ClsDsetFV fv = new ClsDsetFV();
                fv.SetFV(_FV, _FVDescription);
                dic.FOs[F].FeatureValues.Add(fv);
            }
        }

        /// <summary>
        /// Builds one label and drop-down for each of the family's used feature options that is not
        /// already shown as a parameter. For isPdp, options backed by hardware licence flags are
        /// first added when missing, then the collection is sorted. Presets from
        /// productOrServiceConnectFFVs decide the starting selection.
        /// </summary>
        void AddFFVcontrols(aClsFamily fam, Dictionary<string, string> ParamDic)
        {
            ClsUsedFOs currFfv = fam.GetAllUsedFOs();
            flpFeatures.SuspendLayout();

            if(isPdp) 
            {
                bool isObriTia = fam.Models[CurrModel.Model, CurrModelGen.Gen].Brand.Name.ToLower() == "obritia";
            

                if (fam.Source.App.Hardware.LicEq2i)
                { 
                    if (!currFfv.FOs.ContainsKey("EQ2I"))
                    {
                        AddOptionToDic(currFfv, "EQ2I", "Y", "Yes");
                    }
                }

                if (fam.Source.App.Hardware.LicEs4i || fam.Source.App.Hardware.LicEq4i)
                {
                    if (!currFfv.FOs.ContainsKey("EQ4I"))
                    {
                        AddOptionToDic(currFfv, "EQ4I", "Y", "Yes");
                    }
                    if (!currFfv.FOs.ContainsKey("ES4I"))
                    {
                        AddOptionToDic(currFfv, "ES4I", "Y", "Yes");
                    }
                    
                    if (!currFfv.FOs.ContainsKey("ECONTROL4I"))
                    {
                        AddOptionToDic(currFfv, "ECONTROL4I", "Y", "Yes");
                    }
                }

                //Powerlink-S6i hardware
                if (fam.Source.App.Hardware.LicEs6i || fam.Source.App.Hardware.LicEq6i)
                {
                    if (!currFfv.FOs.ContainsKey("EQ6I"))
                    {
                        AddOptionToDic(currFfv, "EQ6I", "Y", "Yes");
                    }

                    if (!currFfv.FOs.ContainsKey("ES6I"))
                    {
                        AddOptionToDic(currFfv, "ES6I", "Y", "Yes");
                    }

                    if (!currFfv.FOs.ContainsKey("ECONTROL6I"))
                    {
                        AddOptionToDic(currFfv, "ECONTROL6I", "Y", "Yes");
                    }
                }

                // ES6 is skipped with a message when ES4i or ES6i is also licensed. Otherwise,
                // when missing, it gets two values if a GenSetting with SdoIndex "2730" exists,
                // else a single "Y".
                if (fam.Source.App.Hardware.LicEs6)
                {
                    if (fam.Source.App.Hardware.LicEs4i || fam.Source.App.Hardware.LicEs6i)
                    {
                        MessageBox.Show("Unexpected application definition : supports both ES4i/ES6i as ES6");
                    }
                    else if (!currFfv.FOs.ContainsKey("ES6"))
                    {
                        if (fam.Source.App.GenSettings.Exists(x => x.SdoIndex == "2730"))
                        {
                            AddOptionToDic(currFfv, "ES6", "Y", "Yes - Compressor only");
                            AddOptionToDic(currFfv, "ES6", "YCD", "Yes - Compressors and dryers");
                        }
                        else
                        {
                            AddOptionToDic(currFfv, "ES6", "Y", "Yes");
                        }
                    }
                }

                if (fam.Source.App.Hardware.LicEs16v && !currFfv.FOs.ContainsKey("ES16V"))
                {
                    AddOptionToDic(currFfv, "ES16V", "Y", "Yes - Vacuum Pumps only");
                }

                currFfv.Sort();
            }


            if (currFfv.FOs.Keys.Count == 0)
            {
                Label lblFeature = new Label();
                lblFeature.Text = "No Features or options available for this family";
                lblFeature.AutoSize = true;
                lblFeature.TextAlign = ContentAlignment.MiddleRight;
                flpFeatures.Controls.Add(lblFeature);
            }
            foreach (KeyValuePair<string, ClsUsedFO> f in currFfv.FOs)
            {
                // Features present in ParamDic already have a combo in the parameters panel, so
                // they are not repeated here.
                if (ParamDic == null || !ParamDic.ContainsKey(f.Key))
                {
                    string presVal;

                    string FkeyName = "";
                    // The label text comes from the ProdConn feature if found, else from the
                    // family's GenFeatOpts CboString, else it is the raw key.
                    var feat = activeDb.ProdConn.Features[f.Key, eSearchF.QDB];
                    if (feat != null)
                    {
                        FkeyName = feat.ToCboString();
                    }
                    else
                    {
                        var featOpt = fam.GenFeatOpts[f.Key];
                        FkeyName = featOpt == null
                            ? f.Key
                            : fam.GenFeatOpts[f.Key].CboString;
                    }

                    Label lblFeature = new Label();
                    lblFeature.Name = "lbFfam" + f.Key;
                    lblFeature.Text = FkeyName;
                    lblFeature.AutoSize = false;
                    lblFeature.TextAlign = ContentAlignment.MiddleRight;
                    flpFeatures.Controls.Add(lblFeature);
                    lblFeature.Width = tbGUID.Left - flpParameters.Left - lblFeature.Left - 10;

                    ComboBox cbFeature = new ComboBox();
                    cbFeature.DropDownStyle = ComboBoxStyle.DropDownList;
                    cbFeature.Width = 400;
                    cbFeature.Name = "cbFfam" + f.Key;
                    cbFeature.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left);
                    cbFeature.BeginUpdate();
                    flpFeatures.Controls.Add(cbFeature);
                    flpFeatures.SetFlowBreak(cbFeature, true);
                    cbFeature.SelectionChangeCommitted += new EventHandler(cbFV_SelectionChangeCommitted);

                    if (f.Value.FType == eFeatOpt.Option)
                    {
                        // Add returns the new index 0, so Option features start with the "?????"
                        // placeholder selected.
                        cbFeature.SelectedIndex = cbFeature.Items.Add(new MyComboItem("?????", ConstDoNotActivate));
                    }
                   
                    if (productOrServiceConnectFFVs != null)
                    {
                        if (productOrServiceConnectFFVs.ContainsKey(f.Key))
                        {
                            presVal = productOrServiceConnectFFVs[f.Key];
                        }
                        else
                        {
                            presVal = "";
                        }
                    }
                    else
                    {
                        presVal = "";
                    }

                    bool cboFillOutFound = false;
                    // Values starting with "???" are left out. A value equal to the preset becomes
                    // the selection.
                    foreach (ClsDsetFV fv in f.Value.FeatureValues)
                    {
                        if (!fv.FV.StartsWith("???"))
                        {
                            int i = cbFeature.Items.Add(new MyComboItem(fv.FV, fv.CboString));
                            if (presVal == fv.FV)
                            {
                                cbFeature.SelectedIndex = i;
                                cboFillOutFound = true;
                            }
                        }
                    }
                    // A preset that matches no listed value selects the placeholder when it is
                    // "?????" on an Option. Any other unmatched preset clears the selection, so
                    // the user must pick a value. For example, preset "X" with values "Y" and "N"
                    // gives index -1.
                    if (presVal != "" && !cboFillOutFound)
                    {
                        if ((presVal == "?????") && f.Value.FType == eFeatOpt.Option)
                        {
                            cbFeature.SelectedIndex = 0;
                        }
                        else
                        {
                            cbFeature.SelectedIndex = -1;
                        }
                    }

                    cbFeature.EndUpdate();
                }
            }
            flpFeatures.ResumeLayout();
            UpdateButtons(true);
        }

        /// <summary>
        /// Returns false without a Family or when any feature combo has no selection or an empty
        /// Value. Labels are ignored, so a family with no feature combos counts as filled out.
        /// </summary>
        private bool AllFeaturesFilledOut()
        {
            if (Family == null) { return false; }

            int countFFV = 0;
            foreach (Control c in flpFeatures.Controls)
            {
                if (c is ComboBox)
                {
                    MyComboItem mci = (MyComboItem)((ComboBox)c).SelectedItem;
                    if (mci != null && !mci.Value.Equals(""))
                    {
                        countFFV += 1;
                    }
                    else
                        return false;
                }
            }
            return true;
        }
        #endregion
    }

}
