/*
 * Runs the upgrade of a saved .cs5 configuration against the loaded database. btnUpgradeFile_Click
 * calls the steps in a fixed order: open and check the file, push its model, generation, languages
 * and feature values into the form, validate them, re-solve the family into a new passport, show
 * both passports side by side, then compare and hand the result to Upgrade_DownloadToFile. The
 * steps share state through the form: the combo boxes, CurrModel, CurrModelGen, Family and
 * activeDb are set by one step and read by the next, so they must run in this order. Any step that
 * returns false ends the chain, and the handler re-enables tabControlMain and clears the wait
 * cursor. Two more handlers only display a passport read from the controller or from a file. An
 * async helper uploads from a connected controller and checks its brand, license, application and
 * counters.
 */
using obritia.be.Mk5LibCom;
using telvedor;
using telvedor.Ixnera;
using telvedor.sql;
using Main.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Main
{
    /// <summary>
    /// Upgrade
    /// </summary>
    public partial class FrmApp : Form
    {
        /// <summary>
        /// Only the database check runs before the form is locked, so that abort needs no restore;
        /// every later abort restores tabControlMain and the cursor itself before returning.
        /// Mk_FamilyPassport is used only for the side-by-side view, and originalDlBlocks from
        /// Upgrade_Compare is what gets written.
        /// </summary>
        private void btnUpgradeFile_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Upgrade_CheckDatabases()) { return; }
                tabControlMain.Enabled = false;
                UseWaitCursor = true;

                if (!Upgrade_UploadFile(out downloadBlocks dlBlocks)) { tabControlMain.Enabled = true; UseWaitCursor = false; return; }
                if (!Upgrade_FillOutFamily(true, dlBlocks)) { tabControlMain.Enabled = true; UseWaitCursor = false; return; }
                if (!Upgrade_GetFamilyPassport(true, out Mk5Passport Mk_FamilyPassport)) { tabControlMain.Enabled = true; UseWaitCursor = false; return; }
                if (!Upgrade_ShowPassports(dlBlocks.passport, Mk_FamilyPassport)) { tabControlMain.Enabled = true; UseWaitCursor = false; return; }
                // Upgrade_Compare produces originalDlBlocks from the file's dlBlocks; both sets
                // are passed to the summary, and only originalDlBlocks goes on to be written.
                if (!Upgrade_Compare(true, dlBlocks, out downloadBlocks originalDlBlocks)) { tabControlMain.Enabled = true; UseWaitCursor = false; return; }
                Upgrade_ShowCompareSummary(dlBlocks, originalDlBlocks);
                string upgradeComment = "";
                // A compared result that cannot be downloaded does not stop the upgrade; it is
                // written with the comment "CONTAINS ERRORS" instead of an empty one.
                if (!originalDlBlocks.CanBeDownloaded) { upgradeComment = "CONTAINS ERRORS"; }
                if (!Upgrade_DownloadToFile(originalDlBlocks, upgradeComment)) { tabControlMain.Enabled = true; UseWaitCursor = false; return; }
            }
            catch (Exception ex)
            {
                // The catch does not return, so the restore below also runs after an exception
                // from any step.
                MessageBox.Show("Failed to upgrade:\n" + ex.Message);
            }


            // Reached after success or after an exception; the abort paths above have already
            // restored the UI and returned.
            tabControlMain.Enabled = true;
            UseWaitCursor = false;
        }
        /// <summary>
        /// Uploads from the connected controller and shows only its passport in a frmShowPassports
        /// window. The boolean flags given to FromController are not the same as those used by
        /// Upgrade_UploadControllerAsync.
        /// </summary>
        private void btnUpgrade_ShowControllerPaspport_Click(object sender, EventArgs e)
        {
            try
            {
                tabControlMain.Enabled = false;
                UseWaitCursor = true;

                // Because of ||, UDP is not tried when the FTP connection fails, and failure of
                // either one ends the handler.
                if (!TryToConnectFTP() || !TryToConnectUDP())
                {
                    MessageBox.Show("Could not connect to controller.");
                    tabControlMain.Enabled = true;
                    UseWaitCursor = false;
                    return;
                }

                var dlBlocks = downloadBlocks.FromController(Cores, true, true, false, false, true);

                if (dlBlocks == null)
                {
                    MessageBox.Show("Could not upload controller!");
                    tabControlMain.Enabled = true;
                    UseWaitCursor = false;
                    return;
                }

                List<Mk5Passport> newPassports = new List<Mk5Passport>();
                newPassports.Add(dlBlocks.passport);

                // ShowDialog blocks, so the UI is unlocked only after the user closes the passport
                // window.
                new frmShowPassports("Controller Passport", newPassports, dc5, false).ShowDialog();

                tabControlMain.Enabled = true;
                UseWaitCursor = false;
            }
            catch
            {
                // Any exception, including one from the upload or the dialog, ends here with the
                // UI restored.
                MessageBox.Show("Could not retrieve the controller passport.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                tabControlMain.Enabled = true;
                UseWaitCursor = false;
            }
        }
        /// <summary>
        /// Reads a .cs5 file chosen by the user and shows its passport. The dialog starts in
        /// Settings.Default.DefaultCS5Folder when that setting is non-empty. Every exit path,
        /// including cancel, restores tabControlMain and the cursor.
        /// </summary>
        private void btnUpgrade_ShowFilePaspport_Click(object sender, EventArgs e)
        {
            try
            {
                tabControlMain.Enabled = false;
                UseWaitCursor = true;


                var ofd = new OpenFileDialog { Filter = "Cs5 file (*.cs5)|*.cs5" };
                if (!string.IsNullOrEmpty(Settings.Default.DefaultCS5Folder))
                {
                    ofd.InitialDirectory = Settings.Default.DefaultCS5Folder;
                }

                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    string errMsg = "";
                    // A chosen name that no longer exists on disk is reported instead of being
                    // passed to FromFile.
                    if (System.IO.File.Exists(ofd.FileName))
                    {
                        downloadBlocks dlBlocks = downloadBlocks.FromFile(ofd.FileName, out errMsg);

                        // FromFile returns null when the file cannot be loaded, and this path ends
                        // with a message.
                        if (dlBlocks == null)
                        {
                            MessageBox.Show("Could not open the file!");
                            tabControlMain.Enabled = true;
                            UseWaitCursor = false;
                            return;
                        }

                        List<Mk5Passport> newPassports = new List<Mk5Passport>();
                        newPassports.Add(dlBlocks.passport);

                        new frmShowPassports("File Passport", newPassports, dc5, false).ShowDialog();

                        tabControlMain.Enabled = true;
                        UseWaitCursor = false;
                    }
                    else
                    {
                        MessageBox.Show(ofd.FileName + " does not exist.");
                        tabControlMain.Enabled = true;
                        UseWaitCursor = false;
                    }
                }
                else
                {
                    tabControlMain.Enabled = true;
                    UseWaitCursor = false;
                }
            }
            catch
            {
                MessageBox.Show("Could not retrieve the controller passport.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                tabControlMain.Enabled = true;
                UseWaitCursor = false;
            }
        }

        /// <summary>
        /// With an empty databases collection the model search in Upgrade_FillOutFamily would have
        /// nothing to find, so the user is sent to the settings before anything is locked.
        /// </summary>
        private bool Upgrade_CheckDatabases()
        {
            if (databases.Count == 0)
            {
                MessageBox.Show("No database is loaded. Please fix this in the program settings!");
                return false;
            }
            return true;

        }
        /// <summary>
        /// Uploads the controller configuration and returns a tuple of a success flag and the
        /// uploaded blocks. The blocks can be non-null even when the flag is false, for example
        /// after a brand or license refusal. Each failure shows its own message box, so a caller
        /// need not report it again.
        /// </summary>
        private async Task<(bool, downloadBlocks)> Upgrade_UploadControllerAsync()
        {
            {
                downloadBlocks dlBlocks = null;
                try
                {
                    if (!TryToConnectFTP() || !TryToConnectUDP())
                    {
                        MessageBox.Show("Could not connect to controller.");
                        return (false, dlBlocks);
                    }

                    // FromController returns null on a failed upload; that is reported and the
                    // flag is false.
                    dlBlocks = downloadBlocks.FromController(Cores, false, false, false, false, true);
                    if (dlBlocks == null)
                    {
                        MessageBox.Show("Could not upload controller!");
                        return (false, dlBlocks);
                    }

                    //Check the brand
                    if (!string.Equals(dlBlocks.passport.BrandName, "obritia", StringComparison.OrdinalIgnoreCase) &&
                        !string.Equals(dlBlocks.passport.BrandName, "no brand", StringComparison.OrdinalIgnoreCase))
                    {
                        MessageBox.Show("You can not upgrade an other brand machine!", "Restricted", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        return (false, dlBlocks);
                    }
                    // The license is checked with location eCheckLocation.Speci5ULCont before
                    // anything else is asked of the user.
                    if (!dlBlocks.passport.CanBeServiced(eCheckLocation.Speci5ULCont)) { MessageBox.Show("License is expired!"); return (false, dlBlocks); }
                    // The application loaded here is needed later to read the counter values; a
                    // null result means dc5 does not know the passport's Appnumber.
                    var app = dc5.LoadApplication(dlBlocks.passport.Appnumber);
                    //Check the Application#
                    if (app == null)
                    {
                        MessageBox.Show("Application '" + dlBlocks.passport.Appnumber + "' is not defined in the Data_Core. You need to update your Data_Core to read this machine!");
                        return (false, dlBlocks);
                    }

                    if (MessageBox.Show("Do you want to save the controller configuration as backup file?", "Backup", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // The default backup name is model, serial number and a local time stamp
                        // in yyyyMMdd_HHmmss. The invariant culture keeps the stamp's digits
                        // independent of the user's locale.
                        var fileName = dlBlocks.passport.Modelname + " - " + dlBlocks.passport.Serialnumber + " - " + DateTime.Now.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture);
                        var sfd = new SaveFileDialog { Filter = "Cs5 file (*.cs5)|*.cs5", FileName = fileName + ".cs5" };
                        if (!string.IsNullOrEmpty(Settings.Default.DefaultCS5Folder))
                        {
                            sfd.InitialDirectory = Settings.Default.DefaultCS5Folder;
                        }

                        if (sfd.ShowDialog(this) == DialogResult.OK)
                        {
                            // A non-null answer replaces fileName, which from here on is only the
                            // second argument to SaveToFile; the path on disk is always
                            // sfd.FileName.
                            var comment = FrmInputbox.AskString("Please enter the comment.", "Comment");
                            if (comment != null) { fileName = comment; }
                            // The log entry records the dc5 and tc5 versions, the program version
                            // and "[UL] " plus the chosen file name. It is added before
                            // SaveToFile, so it is part of the saved backup.
                            dlBlocks.passport.AddLog(new Mk5PassportLog { Dc5Version = dc5.History.Version, Tc5Edition = (ushort)tc5.Info.Edition, Tc5Revision = (ushort)tc5.Info.Revision, Program = ePasspProgram.Speci5, ProgramVersion = Application.ProductVersion, Comment = "[UL] " + Path.GetFileName(sfd.FileName) });
                            dlBlocks.SaveToFile(sfd.FileName, fileName);
                            MessageBox.Show("Controller file saved successfully!");
                        }
                    }

                    // Counter values are read over udpSender for the loaded application.
                    CounterValues counterValues = await CounterValues.FromControllerAsync(udpSender, app, 0);
                    // The question is asked only when counterValues is null: Yes continues with
                    // success, and No reports failure and returns false.
                    if (counterValues == null && MessageBox.Show("Unable to upload the counter values. You must set them manually!\nDo you wish to continue?", "Counters", MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        MessageBox.Show("Failed to upgrade.");
                        return (false, dlBlocks);
                    }
                    return (true, dlBlocks);
                }
                catch (Exception ex)
                {
                    // An exception from any step above is shown, and the blocks uploaded so far
                    // are still returned with false.
                    MessageBox.Show("Failed to upgrade:\n" + ex.Message);
                    return (false, dlBlocks);
                }
            }
        }        
        /// <summary>
        /// Lets the user pick a .cs5 file and loads it into dlBlocks. It returns true only when the
        /// file exists, loads, has one of the two accepted brand names (case-insensitive), has a
        /// non-null HW_id and CanBeDownloaded. dlBlocks stays null on cancel or a missing file, but
        /// holds the loaded blocks when a later check fails. Cancelling the dialog returns false
        /// without a message.
        /// </summary>
        private bool Upgrade_UploadFile(out downloadBlocks dlBlocks)
        {
            dlBlocks = null;
            var ofd = new OpenFileDialog { Filter = "Cs5 file (*.cs5)|*.cs5" };
            if (!string.IsNullOrEmpty(Settings.Default.DefaultCS5Folder))
            {
                ofd.InitialDirectory = Settings.Default.DefaultCS5Folder;
            }

            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                string errMsg = "";
                if (File.Exists(ofd.FileName))
                {
                    dlBlocks = downloadBlocks.FromFile(ofd.FileName, out errMsg);

                    if (dlBlocks == null)
                    {
                        MessageBox.Show("Could not open the file!");
                        return false;
                    }

                    //Check the brand
                    if (!string.Equals(dlBlocks.passport.BrandName, "obritia", StringComparison.OrdinalIgnoreCase) &&
                        !string.Equals(dlBlocks.passport.BrandName, "no brand", StringComparison.OrdinalIgnoreCase))
                    {
                        // The brand check accepts only the two names compared above, ignoring
                        // case; any other brand stops the upgrade.
                        MessageBox.Show("You can not upgrade an other brand machine!", "Restricted", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        return false;
                    }

                    // A null HW_id ends the upgrade here.
                    if (dlBlocks.HW_id == null) { MessageBox.Show("Hardware ID in cs5 file is empty!"); return false; }
                    // Unlike the compared result in btnUpgradeFile_Click, which is still written
                    // with a marker comment, a source file with configuration errors cannot start
                    // an upgrade.
                    if (!dlBlocks.CanBeDownloaded) { MessageBox.Show(ofd.FileName + " contains errors in the configuration!"); return false; }

                    return true;
                }
                else
                {
                    MessageBox.Show(ofd.FileName + " does not exist.");
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Puts the loaded configuration into the form and checks it. It selects the model by exact
        /// name and the generation whose Gen text equals the passport's Generation. It then sets
        /// the logo, serial number, a new GUID, languages and feature values. The passport's values
        /// are validated against the model's parameters and the family's features and options. Any
        /// HasError result aborts with all messages joined, and any NoErrorShowForm result opens
        /// FrmSelectFeatureValues so the user can supply values.
        /// </summary>
        private bool Upgrade_FillOutFamily(bool toFile, downloadBlocks dlBlocks)
        {
            //loading screen
            using (FrmBusy fbusy = new FrmBusy("Prepare Upgrade", "Searching " + dlBlocks.passport.Modelname + " in the database(s)..."))
            {
                fbusy.Show(this);
                fbusy.TopMost = false;
                //Select the model
                int modelIndex = cbModel.FindStringExact(dlBlocks.passport.Modelname);
                if (modelIndex >= 0)
                {
                    cbModel.SelectedIndex = modelIndex;
                    // ModelChanged runs after the index is set, and the form is locked again
                    // afterwards, so the upgrade keeps the UI locked whatever that handler did to
                    // it.
                    ModelChanged();
                    tabControlMain.Enabled = false;
                    UseWaitCursor = true;
                }
                else
                {
                    MessageBox.Show("Upgrade is not possible: Could not find the right model in the database(s).");
                    // Returning inside the using block disposes fbusy, so the busy window goes
                    // away on every abort path.
                    return false;
                }

                //Select the generation
                bool gensSelectSuccess = false;
                foreach (ClsUsedGeneration gen in cbGeneration.Items)
                {
                    // The match is on text: a Gen of 3 matches a passport Generation of "3", but
                    // not "03".
                    if (gen.Gen.ToString() == dlBlocks.passport.Generation)
                    {
                        // The generation is selected by setting Text to "Gen - Info"; success is
                        // judged only by cbGeneration.Text being non-empty afterwards.
                        cbGeneration.Text = gen.Gen.ToString() + " - " + gen.Info;
                        GenerationChanged();
                        tabControlMain.Enabled = false;
                        UseWaitCursor = true;
                        gensSelectSuccess = !string.IsNullOrEmpty(cbGeneration.Text);
                        break;
                    }
                }
                if (!gensSelectSuccess)
                {
                    MessageBox.Show("Upgrade is not possible: Could not find the right generation for this model.");
                    return false;
                }

                //image
                pbBrand.Image = dlBlocks.GetBrandLogo();
                txtSerialNumberManualDownload.Text = dlBlocks.passport.Serialnumber;
                // Each upgrade gets a new random GUID instead of one taken from the file.
                tbGUID.Text = (Guid.NewGuid()).ToString();
                //languages
                Upgrade_FillOutLanguages(dlBlocks);

                // The pairs are applied in reverse order: if FFvDic enumerates A, B, C, the values
                // are set C, B, A.
                Upgrade_FillOutFeatureValues(dlBlocks.passport.FFvDic.Reverse());

                //Get the right parameters and features
                var usedParams = activeDb.ModelLinkings.GetMLUsedFeatOpts(CurrModel.Model, CurrModelGen.Gen);
                var usedFOs = Family.GetAllUsedFOs();

                //Check if someting is wrong
                var validateParameters = Upgrade_ValidateParameters(dlBlocks.passport, usedParams);
                var validateFeatures = Upgrade_ValidateFeatures(dlBlocks.passport, usedFOs);
                var validateOptions = Upgrade_ValidateOptions(dlBlocks.passport, usedFOs);

                // Only HasError rows count here; the NoError rows that every validator also adds
                // are ignored.
                var errors = validateParameters.Concat(validateFeatures).Concat(validateOptions).Where(r => r.Status == ValidationResult.ValidationStatus.HasError);
                if (errors.Any())
                {
                    MessageBox.Show(string.Join(Environment.NewLine, errors.Select(r => r.ErrorTitle + ": " + r.ErrorMessage)), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                //Ask how to set the feature values when needed
                if ((validateParameters.Concat(validateFeatures).Concat(validateOptions)).Any(r => r.Status == ValidationResult.ValidationStatus.NoErrorShowForm))
                {
                    // The user's choices are applied again in reverse order; cancelling the form
                    // aborts the upgrade.
                    using (var FrmSelectFeatureValue = new FrmSelectFeatureValues(dlBlocks.passport, usedFOs, usedParams, Family.GenFeatOpts, activeDb.ProdConn.Features))
                    {
                        if (FrmSelectFeatureValue.ShowDialog() == DialogResult.OK)
                        {
                            Upgrade_FillOutFeatureValues(FrmSelectFeatureValue.SelectedFeatureValues.Reverse());
                        }
                        else { return false; }
                    }
                }
                // tabControlMain is enabled only while fbusy closes and is locked again right
                // after, so the form is still locked when this returns true.
                tabControlMain.Enabled = true;
                fbusy.Close();
                tabControlMain.Enabled = false;
            }
            return true;
        }
        /// <summary>
        /// Maps the first three resolved languages onto cbLanguage1 to cbLanguage3, in order. A
        /// language missing from its combo leaves that combo and its project setting unchanged. All
        /// resolved languages are listed in tbGuaranteedLanguages, not just three.
        /// </summary>
        private void Upgrade_FillOutLanguages(downloadBlocks dlBlocks)
        {
            List<ClsLanguage> confLangs = Upgrade_GetUsedLanguages(dlBlocks);

            if (confLangs.Count > 0)
            {
                if (cbLanguage1.Items.Contains(confLangs[0]))
                {
                    cbLanguage1.SelectedItem = confLangs[0];
                    settingsHandler.ProjectSettings.Language1 = cbLanguage1.Text;
                }
            }

            if (confLangs.Count > 1)
            {
                if (cbLanguage2.Items.Contains(confLangs[1]))
                {
                    cbLanguage2.SelectedItem = confLangs[1];
                    settingsHandler.ProjectSettings.Language2 = cbLanguage2.Text;
                }
            }

            if (confLangs.Count > 2)
            {
                if (cbLanguage3.Items.Contains(confLangs[2]))
                {
                    cbLanguage3.SelectedItem = confLangs[2];
                    settingsHandler.ProjectSettings.Language3 = cbLanguage3.Text;
                }
            }

            // For languages named A and B the text is "A; B". TrimEnd strips any trailing
            // semicolons or spaces, and an empty list gives an empty string.
            tbGuaranteedLanguages.Text = string.Join("; ", confLangs.Select(lang => lang.Name)).TrimEnd(';', ' ');

            // Runs after the project settings have been set above, so it sees the new language
            // selections.
            UpdateSettings();
        }
        /// <summary>
        /// Resolves each passport language code through Cores.Tc5.Languages, keeping the Langcodes
        /// order and dropping codes that resolve to null.
        /// </summary>
        private List<ClsLanguage> Upgrade_GetUsedLanguages(downloadBlocks dlBlocks)
        {
            List<ClsLanguage> retVal = new List<ClsLanguage>();

            foreach (string langCode in dlBlocks.passport.Langcodes)
            {
                telvedor.sql.ClsLanguage confLang = Cores.Tc5.Languages[langCode];
                if (confLang != null)
                {
                    retVal.Add(confLang);
                }
            }

            return retVal;
        }
        /// <summary>
        /// Applies each pair to the form, skipping the key MODEL in any case and values that begin
        /// with "?????". Key "X1" with value "2" selects the item with Key "2" in the combo named
        /// cbParamX1, and likewise in cbFfamX1; one key can set both. SingleOrDefault throws if two
        /// controls share a name or two items share a Key. A later pair for the same combo
        /// overrides an earlier one.
        /// </summary>
        private void Upgrade_FillOutFeatureValues(IEnumerable<KeyValuePair<string, string>> featureValueDic)
        {
            foreach (var kvp in featureValueDic)
            {
                if (kvp.Key.ToUpper() != "MODEL")
                {
                    if (!kvp.Value.StartsWith("?????"))
                    {
                        ComboBox tmpControlParams = flpParameters.Controls.OfType<ComboBox>().SingleOrDefault(x => x.Name == "cbParam" + kvp.Key);
                        if (tmpControlParams != null)
                        {
                            MyComboItem tmpMyComboItem = tmpControlParams.Items.OfType<MyComboItem>().SingleOrDefault(x => x.Key == kvp.Value);
                            if (tmpMyComboItem != null)
                            {
                                tmpControlParams.SelectedItem = tmpMyComboItem;
                                // The parameter change logic runs after every single parameter
                                // selection, not once at the end.
                                ParameterChange(false);
                            }
                        }

                        ComboBox tmpControlFeatures = flpFeatures.Controls.OfType<ComboBox>().SingleOrDefault(x => x.Name == "cbFfam" + kvp.Key);
                        if (tmpControlFeatures != null)
                        {
                            MyComboItem tmpMyComboItem = tmpControlFeatures.Items.OfType<MyComboItem>().SingleOrDefault(x => x.Key == kvp.Value);
                            if (tmpMyComboItem != null)
                            {
                                tmpControlFeatures.SelectedItem = tmpMyComboItem;
                                UpdateButtons(true);
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Checks each used parameter whose FType is Feature. A key missing from FFvDic is an
        /// error, and a key whose value GetFV cannot resolve is a mismatch error. Every checked
        /// entry also gets a NoError row, which callers ignore because they only look for HasError
        /// and NoErrorShowForm.
        /// </summary>
        private List<ValidationResult> Upgrade_ValidateParameters(Mk5Passport controllerPassport, ClsUsedFOs usedParams)
        {
            List<ValidationResult> resultRows = new List<ValidationResult>();

            foreach(var usdParam in usedParams.FOs)
            {
                if(usdParam.Value.FType == eFeatOpt.Feature)
                {
                    if(!controllerPassport.FFvDic.ContainsKey(usdParam.Key))
                    {
                        resultRows.Add(new ValidationResult() { Status = ValidationResult.ValidationStatus.HasError, ErrorTitle = "Missing Parameter", ErrorMessage = "Parameter " + usdParam.Key + " is found in the database, but not in the controller." });
                    }
                    // The ContainsKey test guards the FFvDic indexer, which would throw for a
                    // missing key.
                    if (controllerPassport.FFvDic.ContainsKey(usdParam.Key) && usdParam.Value.GetFV(controllerPassport.FFvDic[usdParam.Key]) == null)
                    {
                        resultRows.Add(new ValidationResult() { Status = ValidationResult.ValidationStatus.HasError, ErrorTitle = "Parameter Values Mismatch", ErrorMessage = "Parameter Value " + controllerPassport.FFvDic[usdParam.Key] + " is found in the controller, but not in the database." });
                    }
                    resultRows.Add(new ValidationResult() { Status = ValidationResult.ValidationStatus.NoError });
                }
            }
            return resultRows;
        }
        /// <summary>
        /// Same checks as for parameters, but a feature missing from the controller only asks the
        /// user for a value (NoErrorShowForm); only a value that GetFV cannot resolve is a
        /// HasError.
        /// </summary>
        private List<ValidationResult> Upgrade_ValidateFeatures(Mk5Passport controllerPassport, ClsUsedFOs usedFOs)
        {
            List<ValidationResult> resultRows = new List<ValidationResult>();

            foreach (var usdFeature in usedFOs.FOs)
            {
                if (usdFeature.Value.FType == eFeatOpt.Feature)
                {
                    if (!controllerPassport.FFvDic.ContainsKey(usdFeature.Key))
                    {
                        resultRows.Add(new ValidationResult() { Status = ValidationResult.ValidationStatus.NoErrorShowForm });
                    }
                    if (controllerPassport.FFvDic.ContainsKey(usdFeature.Key) && usdFeature.Value.GetFV(controllerPassport.FFvDic[usdFeature.Key]) == null)
                    {
                        resultRows.Add(new ValidationResult() { Status = ValidationResult.ValidationStatus.HasError, ErrorTitle = "Feature Values Mismatch", ErrorMessage = "Feature Value " + controllerPassport.FFvDic[usdFeature.Key] + " is found in the controller, but not in the database." });
                    }
                    resultRows.Add(new ValidationResult() { Status = ValidationResult.ValidationStatus.NoError });
                }
            }
            return resultRows;
        }
        /// <summary>
        /// Options never produce HasError. A missing key, an unresolvable value, or a value
        /// beginning with "?????" each adds a NoErrorShowForm row, so the user is asked to choose
        /// instead of the upgrade failing.
        /// </summary>
        private List<ValidationResult> Upgrade_ValidateOptions(Mk5Passport controllerPassport, ClsUsedFOs usedFOs)
        {
            List<ValidationResult> resultRows = new List<ValidationResult>();

            foreach (var usdFeature in usedFOs.FOs)
            {
                if (usdFeature.Value.FType == eFeatOpt.Option)
                {
                    if (!controllerPassport.FFvDic.ContainsKey(usdFeature.Key))
                    {
                        resultRows.Add(new ValidationResult() { Status = ValidationResult.ValidationStatus.NoErrorShowForm });
                    }
                    if (controllerPassport.FFvDic.ContainsKey(usdFeature.Key))
                    {                        
                        if (usdFeature.Value.GetFV(controllerPassport.FFvDic[usdFeature.Key]) == null ||
                            controllerPassport.FFvDic[usdFeature.Key].StartsWith("?????"))
                        {
                            resultRows.Add(new ValidationResult() { Status = ValidationResult.ValidationStatus.NoErrorShowForm });
                        }
                    }
                    resultRows.Add(new ValidationResult() { Status = ValidationResult.ValidationStatus.NoError });
                }
            }
            return resultRows;
        }

        /// <summary>
        /// Rebuilds the family from the current parameter selections and solves it into new
        /// download blocks. The passport comes out only when the result is non-null and
        /// CanBeDownloaded; otherwise it returns false with a null passport. toFile is passed
        /// through to SolveAndCreateSectors, together with a new ProgressBar that is not placed on
        /// the form.
        /// </summary>
        private bool Upgrade_GetFamilyPassport(bool toFile, out Mk5Passport mk5Passport)
        {
            mk5Passport = null;
            downloadBlocks dlBlocks = null;

            using(FrmBusy fbusy = new FrmBusy("Passport", "Retrieving passport..."))
            {
                fbusy.Show(this);
                fbusy.TopMost = false;

                //Create the download (dlblocks)
                ResetFamily(GetCurrParamDic(true));
                // ResetFamily with GetCurrParamDic(true) runs first, so the solve uses the values
                // selected in Upgrade_FillOutFamily.
                dlBlocks = SolveAndCreateSectors(toFile, true, false, new ProgressBar(), false); 
                tabControlMain.Enabled = true;
                fbusy.Close();
                tabControlMain.Enabled = false;
            }


            if (dlBlocks != null && dlBlocks.CanBeDownloaded)
            {
                mk5Passport = dlBlocks.passport;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Shows the file's passport beside the newly solved one. Continue returns true. Any other
        /// result asks for confirmation: answering No (do not cancel) still continues, and Yes
        /// returns false. If either passport is null the view is skipped and the upgrade continues.
        /// </summary>
        private bool Upgrade_ShowPassports(Mk5Passport Mk5Passport_Old, Mk5Passport Mk5Passport_New)
        {
            if (Mk5Passport_Old != null && Mk5Passport_New != null)
            {
                var passports = new List<Mk5Passport>();
                passports.Add(Mk5Passport_Old);
                passports.Add(Mk5Passport_New);        

                var names = new List<string>();
                names.Add("Controller Passport:");
                names.Add("Database Passport:");

                frmShowPassports frm = new frmShowPassports("Controller Passport vs Database Passport", passports, names, dc5, true, "Cancel", "Continue");
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    return true;
                }
                else
                {
                    return MessageBox.Show("Are you sure you want to cancel the Upgrade?", "Cancel", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No;
                }


            }
            return true;
        }
    }
}
