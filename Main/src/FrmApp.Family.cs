/*
 * Resolves the product family for the selected model and generation and builds the feature
 * dropdowns. It also imports a product definition, either from a file or from the ProductConnect
 * and ServiceConnect services, and posts service reports. Imported XML goes through FillOutFamily,
 * which merges the definition nodes with convertNode into feature dictionaries. FillOutFamily then
 * sets the model, language and unit controls and checks every parameter and dropdown feature
 * against the XML. CAN module LSS data comes from the connected controller or from the saved
 * ServiceConnect record and is merged into Family.CanModules. Reports that cannot be posted are
 * saved as XML files in PathLocReport.
 */
using obritia.be.Mk5LibCom;
using telvedor;
using telvedor.Common.CANModule;
using telvedor.sql;
using Main.Classes;
using Main.Forms;
using Main.Properties;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using ServiceFileUploader.Contracts;
using SixLabors.ImageSharp.Formats;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text.Json;
using System.Windows.Forms;
using System.Xml;
using static telvedor.Core5Funcs;
using Main.Interfaces;

namespace Main
{
    public partial class FrmApp : Form, IMainForm
    {
        /// <summary>
        /// Rebuilds the family view from a parameter dictionary. It clears Family so that
        /// ResetFamily always queries the database again, then creates the unit dataset, the
        /// feature controls and the family status colouring from the result.
        /// </summary>
        private void SetFFV(Dictionary<string, string> ParamDic)
        {
            #region collect link params and show FFV list

            try
            {
                // ResetFamily only queries again when Family is null or in a final state, so
                // clearing it here forces a fresh lookup for these parameters.
                Family = null;
                ResetFamily(ParamDic);
                if (Family == null)
                {
                    tbUnits.Text = "";
                    MessageBox.Show("No family defined for this combination of parameters!", "Family not found", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    // The unit dataset is created from the family's hardware definition. Because
                    // of the 'as' cast, it ends up null if the returned object is not a
                    // ClsSdoAnaInputUnit.
                    datasetUnits = (Family.Source.App.Hardware.GetAnaInputUnits().CreateNewSdo(0, Family.Source, null, null, tc5.Texts(Family.Source.TextType))) as ClsSdoAnaInputUnit;
                    // This has to run after datasetUnits is assigned, because UpdateUnits loads
                    // the stored unit settings into that object.
                    UpdateUnits();
                    AddFFVcontrols(Family, ParamDic);

                    // Any state other than ready_for_dl is flagged with red and yellow bold text,
                    // and the state name is appended to the family text.
                    if (Family.Source.State != eFamilyState.ready_for_dl)
                    {
                        tbFamily.BackColor = Color.Red;
                        tbFamily.ForeColor = Color.Yellow;
                        tbFamily.Font = new Font(Font, FontStyle.Bold);
                        tbFamily.Text += " ----> " + Family.Source.State.ToString();
                    }
                    else
                    {
                        // Restores the default look so that a warning from an earlier family does
                        // not stay on screen.
                        tbFamily.BackColor = SystemColors.Control;
                        tbFamily.ForeColor = SystemColors.ControlText;
                        tbFamily.Font = Font;
                    }
                }

            }
            catch (Core5Exception e)
            {
                MessageBox.Show(e.Message);
            }
            #endregion
        }

        /// <summary>
        /// Looks up the family for the current model, generation and parameters. It does nothing
        /// when no model is selected, or when the current family is in a state other than
        /// ready_for_dl or solved.
        /// </summary>
        private void ResetFamily(Dictionary<string, string> ParamDic)
        {
            try
            {
                if (Family == null || Family.Source.State == eFamilyState.ready_for_dl || Family.Source.State == eFamilyState.solved)
                {
                    if (cbModel.SelectedIndex < 0) //exit if MODEL not yet knopwn
                        return;
                    // Family is cleared before the lookup, so a failed or empty lookup leaves it
                    // null and SetFFV then shows the "no family" warning.
                    Family = null;
                    var f = activeDb.ModelLinkings.GetFamily(CurrModel.Model, CurrModelGen.Gen, ParamDic, dc5, GetAppSettings());
                    // A result with no models is treated the same as no family at all.
                    if (f != null && f.Models.Count > 0)
                    {
                        Family = f;
                        // The named Mk5trukenDoosContains flag only adds a warning with the count
                        // of skipped dataset upgrades. The family itself is still accepted.
                        if (Mk5trukenDoosContains("Ik_haat_SDO_Upgrades") && (Family.SdoUpgrades > 0))
                        {
                            MessageBox.Show(string.Format($"{Family.SdoUpgrades} dataset upgrades are skipped and need to be verified at the database, do not release this database !"), "Ignore SDO Upgrades Trick", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0x40000);
                        }
                    }
                }
            }
            catch (Core5Exception e)
            {
                MessageBox.Show($"{e}");
            }
        }

        /// <summary>
        /// Collects the answer of each feature dropdown in flpFeatures, keyed by the control name
        /// without the "cbFFV_" prefix. For example, a combo named "cbFFV_VOLT" gives the key
        /// "VOLT".
        /// </summary>
        private Dictionary<string, string> GetCurrFFVDict(bool GiveErrorAndReturnNull)
        {
            Dictionary<string, string> temp = new Dictionary<string, string>();

            foreach (Control tb in flpFeatures.Controls)
            {
                // Only ComboBox controls are read. Labels and other controls in the panel are
                // skipped.
                if (tb is ComboBox)
                {
                    ComboBox cb = (ComboBox)tb;
                    MyComboItem mci = (MyComboItem)cb.SelectedItem;
                    // An item whose Value is empty counts as unanswered, even though an item is
                    // selected. The stored value is the item's Key, not its Value.
                    if (mci != null && !mci.Value.Equals(""))
                    {
                        temp.Add(cb.Name.Substring("cbFFV_".Length), mci.Key);
                    }
                    else
                    {
                        // In strict mode, the first unanswered feature shows a message and the
                        // whole result is null. Otherwise the feature is kept with a null value.
                        if (GiveErrorAndReturnNull)
                        {
                            MessageBox.Show("Missing answer on feature : " + cb.Name.Substring("cbFFV_".Length));
                            return null;
                        }
                        temp.Add(cb.Name.Substring("cbFFV_".Length), null);
                    }
                }
            }
            return temp;
        }

        /// <summary>
        /// Enables the download buttons only when every feature is filled out. The prepare buttons
        /// also need at least one CAN module in FamilyCANModules.
        /// </summary>
        private void UpdateButtons(bool focusDownloadToController)
        {
            btnDownloadToController.Enabled = btnDownloadToFile.Enabled = btnConfigMakeMapping.Enabled = AllFeaturesFilledOut();
            btnPrepareAutomaticDownload.Enabled = btnPrepareManualDownload.Enabled = AllFeaturesFilledOut() && FamilyCANModules.Any();

            // Focus only moves when asked and when the download button ended up enabled.
            if (focusDownloadToController && btnDownloadToController.Enabled)
            {
                btnDownloadToController.Focus();
            }
        }

        /// <summary>
        /// Switches the form into or out of a busy state. It sets the wait cursor, locks the main
        /// tabs and shows a marquee progress bar, which has no measurable progress.
        /// </summary>
        private void Progressing(bool enabled)
        {
            UseWaitCursor = enabled;
            tabControlMain.Enabled = !enabled;
            tspbProgress.Visible = enabled;
            tspbProgress.Style = ProgressBarStyle.Marquee;
        }

        /// <summary>
        /// Shows and selects the configuration tab. When hiding, the tab is only removed if manual
        /// download is not allowed, and the automatic tab is selected either way.
        /// </summary>
        private void ShowConfigurationTab(bool show)
        {
            if (show)
            {
                // The check stops the same tab page from being added twice.
                if (!tabDownload.TabPages.Contains(tpConfiguration))
                {
                    tabDownload.TabPages.Add(tpConfiguration);
                }
                tabDownload.SelectedTab = tpConfiguration;
            }
            else
            {
                if (!settingsHandler.ExtraSettings.AllowManualDownload)
                {
                    tabDownload.TabPages.Remove(tpConfiguration);
                }
                tabDownload.SelectedTab = tabAutomatic;
            }
        }

        /// <summary>
        /// Generates a GUID for the software load that will be downloaded
        /// </summary>
        private void btGUID_Click(object sender, EventArgs e)
        {
            tbGUID.Text = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Opens the unit editor on the shared datasetUnits object. On OK the new units are saved
        /// to the settings; on cancel the object is restored from the text box.
        /// </summary>
        private void btUnits_Click(object sender, EventArgs e)
        {
            if (Family != null && Family.Source.App.GetAiUnits() != null)
            {
                FrmDisplayUnits u = new FrmDisplayUnits(datasetUnits);
                if (u.ShowDialog(this) == DialogResult.OK)
                {
                    // The dialog edits datasetUnits directly, so its ToString already holds the
                    // new choice.
                    tbUnits.Text = datasetUnits.ToString();
                    string[] UnitsSettings = Settings.Default.DownloadUnits.Split(new[] { ", " }, StringSplitOptions.None);
                    string[] UnitsBGC = tbUnits.Text.Split(new[] { ", " }, StringSplitOptions.None);
                    string combined = tbUnits.Text;
                    // Stored entries beyond the number of shown units are appended again, each
                    // followed by ", ". For example, with 5 stored entries and 3 shown, the loop
                    // runs twice and appends the stored entries at indexes 2 and 3.
                    for (int i = 0; i < UnitsSettings.Length - UnitsBGC.Length; i++)
                        combined += UnitsSettings[UnitsBGC.Length - 1 + i] + ", ";
                    Settings.Default.DownloadUnits = combined;
                    UpdateSettings();
                    UpdateUnits();
                }
                else
                {
                    // Cancelling rolls back any changes the dialog made to the shared object,
                    // using the last confirmed text.
                    datasetUnits.FromString(tbUnits.Text);
                }
            }
            else
            {
                MessageBox.Show("No family selected,  no units selectable.");
            }
        }

        /// <summary>
        /// Loads the saved download units into datasetUnits and shows them. Any failure, including
        /// datasetUnits being null, is shown as a message and the previous text is kept.
        /// </summary>
        private void UpdateUnits()
        {
            try
            {
                datasetUnits.FromString(Settings.Default.DownloadUnits);
                tbUnits.Text = datasetUnits.ToString();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Fills in LSS data for the family's CAN modules before a download. It returns true right
        /// away when the family has no CAN modules, and false when a source is needed but fails.
        /// </summary>
        private bool FillInCANModuleInfo(string serialNumber, bool retainLss, bool isSaveToFile)
        {
            if (!Family.CanModules.Any())
            {
                return true;
            }

            bool isConnectedWithMk5 = false;
            // When saving to a file there is no live controller, so the data can never come from a
            // controller.
            if (!isSaveToFile)
            {
                Mk5Passport activePassport = Mk5FtpSender.GetPassport(tc5);
                // A controller only counts as connected when its passport serial matches the
                // serial being downloaded. A missing passport gives null, so the serials do not
                // match.
                isConnectedWithMk5 = (serialNumber == activePassport?.Serialnumber);
            }

            // LSS data is kept from the controller only when this was asked for and the matching
            // controller is connected. Otherwise the saved ServiceConnect record is used.
            if (retainLss && isConnectedWithMk5)
            {
                aClsController controller = GetController(true, false);
                if (!FillInCANModulesFromController(serialNumber, controller?.Source))
                {
                    MessageBox.Show("Could not retain LSS data stored in current controller", "Error...");
                    return false;
                }

                return true;
            }

            if (!FillInCANModulesFromServiceConnect(serialNumber, out bool isServiceConnectRequestSuccessful))
            {
                // The out value comes from FillInCANModulesFromServiceConnect's websiteFailed
                // flag, so this message appears when the request itself failed.
                if (isServiceConnectRequestSuccessful)
                {
                    MessageBox.Show("Could not connect to ProductConnect data provider : \n\n" + settingsHandler.ExtraSettings.ServiceConnectLink + "\n\nPlease contact CT-IS !", "Error...");
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Imports the product definition for a serial number, either from a file on the file
        /// server or from ProductConnect, and opens the configuration tab. It returns false and
        /// clears the manual serial box if the import fails.
        /// </summary>
        private bool GetElektronikonInfo(bool isAutomatic, bool retrieveFromFileServer, string sn, string path)
        {
            // With no serial number, the message is only shown in automatic mode, but the method
            // returns false in both modes.
            if (sn == "")
            {
                if (isAutomatic)
                {
                    MessageBox.Show("Specify serial number");
                }
                return false;
            }
            else
            {
                // The serial number is copied into the manual field first, because FillOutFamily
                // uses that field in its messages.
                txtSerialNumberManualDownload.Text = sn;
            }

            if (retrieveFromFileServer)
            {
                if (!GetFileServerXml(path))
                {
                    txtSerialNumberManualDownload.Text = "";
                    return false;
                }
            }
            else
            {
                // The ProductConnect lookup reads the automatic download serial box, not the sn
                // argument.
                if (!FillOutFamilyFromProductConnect(txtSerialNumberAutomaticDownload.Text, out bool isServiceConnectRequestSuccessful))
                {
                    // The out flag is set when the request failed, so the connection message is
                    // shown only in that case.
                    if (isServiceConnectRequestSuccessful)
                    {
                        MessageBox.Show("Could not connect to ProductConnect data provider : \n\n" + settingsHandler.ExtraSettings.ServiceConnectLink + "\n\nPlease contact CT-IS !", "Error...");
                    }
                    txtSerialNumberManualDownload.Text = "";
                    return false;
                }
            }

            // Automatic downloads need a resolved generation. Manual mode goes ahead and lets the
            // user finish the configuration.
            if (isAutomatic && CurrModelGen == null)
            {
                MessageBox.Show("No Generation in product definition of " + txtSerialNumberManualDownload.Text);
                return false;
            }

            if (isAutomatic)
            {
                // In automatic mode the configuration controls are locked, so the imported values
                // cannot be changed.
                Download_SetConfigurationObjectsEnabled(false);
            }
            tabDownload.SelectedTab = tpConfiguration;
            UpdateButtons(true);
            // The serial field is locked after a successful import, so it cannot drift away from
            // the loaded definition.
            txtSerialNumberManualDownload.Enabled = false; //changing gets reset
            return true;
        }

        /// <summary>
        /// Builds the service report XML and posts it to ServiceConnect. It returns false when
        /// posting is turned off by the named flag, when sending fails, or when an exception is
        /// logged.
        /// </summary>
        private bool PostToServiceConnect(string serialNumber, bool loadProductConnect, bool loadCanModulesFromMk5Source = false)
        {
            if (Mk5trukenDoosContains("PDP_No_Post"))
            {
                MessageBox.Show("Mk5trukendoos: PDP_No_Post\n\nReport is not posted to serviceconnect!");
                return false;
            }

            // The product XML is only set up once. After ProdConnXml is filled, later calls reuse
            // it without another request.
            if (ServiceConnectXml.ProdConnXml == "")
            {
                // A minimal Elektronikon/Product skeleton is used when no product data can be
                // obtained.
                var emptyProductConnectXml = new XmlDocument();

                emptyProductConnectXml.LoadXml("<?xml version=\"1.0\" ?>\n" +
                    "<Elektronikon>\n" +
                    "<Product></Product>\n" +
                    "</Elektronikon>");

                if (loadProductConnect)
                {
                    (XmlDocument document, bool IsSuccessful, string message) productConnect = ElektronikonServiceLibrary.ProductConnect.GetNewXml(serialNumber, settingsHandler.ExtraSettings.ServiceConnectLink);

                    // Only the unsuccessful branch looks at the returned document. Its content
                    // replaces the skeleton only if it holds an Elektronikon/Product node.
                    if (!productConnect.IsSuccessful)
                    {
                        if (string.IsNullOrEmpty(productConnect.document.InnerXml))
                        {
                            MessageBox.Show("Invalid XML retrieved from productconnect!\n\n" + productConnect.document.InnerXml);
                        }
                        else if (productConnect.document.SelectSingleNode("Elektronikon/Product") != null)
                        {
                            emptyProductConnectXml.LoadXml(productConnect.document.InnerXml);
                        }
                    }
                }

                // The result is cached on ServiceConnectXml, so the report and later posts use the
                // same product data.
                ServiceConnectXml.ProdConnXml = emptyProductConnectXml.OuterXml;
            }

            bool isSuccessful = false;
            try
            {
                // CAN modules are added to the report from the Mk5 source only when the caller
                // asks for it.
                CanModuleXMLHandler canModuleXmlHandler = new CanModuleXMLHandler(loadCanModulesFromMk5Source ? AppendCanModulesFrom.Mk5Source : AppendCanModulesFrom.None,
                    serialNumber, settingsHandler.ExtraSettings.ServiceConnectLink, Family?.Source);
                isSuccessful = SendToServiceConnect(serialNumber, ServiceConnectXml.GetXML(Family?.Source, canModuleXmlHandler));
            }
            catch (Exception e)
            {
                AddMessage(e.Message);
            }

            return isSuccessful;
        }

        /// <summary>
        /// Sends the report and reads the reply. On success it returns true, and every failure
        /// saves the report locally.
        /// </summary>
        private bool SendToServiceConnect(string serialNr, XmlDocument doc)
        {
            // The report folder is created up front, so StoreReportLocal can write to it after a
            // failed send.
            if (!Directory.Exists(PathLocReport))
            {
                Directory.CreateDirectory(PathLocReport);
            }

            try
            {
                XmlDocument response = ElektronikonServiceLibrary.ServiceConnect.SendData(serialNr, settingsHandler.ExtraSettings.ServiceConnectLink, doc).Item1;
                bool testModeToSaveReports = Mk5trukenDoosContains("PDP_Post_Report");

                // A reply without an Elektronikon root is a failure. It is stored with a null
                // node, so the message shows an empty reply.
                XmlNode nElektronikon = response.SelectSingleNode("Elektronikon");
                if (nElektronikon == null){
                    StoreReportLocal(serialNr, doc, nElektronikon, testModeToSaveReports);
                    return false;
                }

                // If there is no Status child, the root's own text is used as the status. Only
                // "ok", compared case-insensitively, counts as success.
                XmlNode nStatus = nElektronikon.SelectSingleNode("Status") ?? nElektronikon;
                bool success = string.Equals(nStatus?.InnerText, "ok", StringComparison.OrdinalIgnoreCase);
                // The named test flag forces a local copy even on success. It also makes the
                // method return true when the reply was not "ok".
                if (!success || testModeToSaveReports)
                {
                    StoreReportLocal(serialNr, doc, nElektronikon, testModeToSaveReports);
                    return (success || testModeToSaveReports);
                }
            }

            catch (Exception)
            {
                // Any exception during the send or while parsing the reply saves the report with
                // no reply details and returns false.
                StoreReportLocal(serialNr, doc);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Saves the report as "&lt;serial&gt;.xml" in PathLocReport, so an earlier file for the
        /// same serial is replaced. It then updates the button that posts stored reports.
        /// </summary>
        private void StoreReportLocal(string serialNr, XmlDocument xmlDocument, XmlNode elektronikonNode = null, bool test = false)
        {
            // The folder and file name are joined directly, so PathLocReport must end with a path
            // separator.
            string path = PathLocReport + serialNr + ".xml";
            string xmlInnerNode = elektronikonNode == null ? "" :
                elektronikonNode.InnerXml;

            try
            {
                xmlDocument.Save(path);
                // The button text shows how many files are now in the report folder, and yellow
                // draws attention to unsent reports.
                btPostLocalReports.Text = "Post local reports [" + Directory.GetFiles(PathLocReport).Length.ToString() + " items]";
                btPostLocalReports.BackColor = Color.Yellow;
                // In test mode the message confirms the post. Otherwise it shows the reply content
                // that caused the local save.
                if (test)
                {
                    MessageBox.Show("Report posted to ServiceConnect and stored local", "Service Report Test", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show("Unexpected reply when posting report to ServiceConnect:\n" + xmlInnerNode + "\nReport stored locally!\n", "ServiceConnect failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
            catch (UnauthorizedAccessException)
            {
                MessageBox.Show("Unexpected reply when posting report to ServiceConnect:\n" + xmlInnerNode + "\nInsufficient access rights to store Report locally!\n", "ServiceConnect failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception)
            {
                MessageBox.Show("Something went wrong when storing the service report locally", "Service Report Storing failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Turns the child elements of a definition node into a name-to-value dictionary. Feature
        /// elements use their F and FV attributes; every other element uses its name and its Value
        /// attribute.
        /// </summary>
        private Dictionary<string, string> convertNode(XmlNode nodeDef)
        {
            IEnumerator ie = nodeDef.GetEnumerator();
            Dictionary<string, string> temp = new Dictionary<string, string>();
            string err = "";
            while (ie.MoveNext())
            {
                XmlNode node = (XmlNode)ie.Current;
                switch (node.Name)
                {
                    case "Feature":
                        {
                            string f = getAttValue(node, "F");
                            string fv = getAttValue(node, "FV");
                            // A duplicate feature does not stop parsing. The last value wins and
                            // an error is collected. For example, F="X" with FV="A" and then
                            // FV="B" leaves X=B and throws once the loop ends.
                            if (temp.ContainsKey(f))
                            {
                                err += "The features applied for " + txtSerialNumberAutomaticDownload.Text +
                                    " are inconsistent!!!\n\n" + "Feature " + f + " is defined twice for this serial number. Once as " +
                                    temp[f] + " and once as " + fv + "\n\n";
                                temp[f] = fv;
                            }
                            else
                            {
                                temp.Add(f, fv);
                            }
                            break;
                        }
                    case "ElekLang1":
                        // These cases store the same thing as the default case. Like the default,
                        // Add throws if the same element name appears twice.
                        temp.Add("ElekLang1", getAttValue(node, "Value"));
                        break;
                    case "ElekLang2":
                        temp.Add("ElekLang2", getAttValue(node, "Value"));
                        break;
                    case "ElekLang3":
                        temp.Add("ElekLang3", getAttValue(node, "Value"));
                        break;
                    default:    // model, prddate, l_fab, ...
                        temp.Add(node.Name, getAttValue(node, "Value"));
                        break;
                }
            }

            // A result with fewer than 12 entries is logged with its raw XML for diagnosis, but it
            // is still returned.
            if (temp.Count < 12)
            {
                AddMessage(nodeDef.InnerXml);
                AddMessage("ffv count : " + temp.Count.ToString());
            }
            // Collected duplicate-feature errors are thrown together as one Core5Exception, after
            // all children have been read.
            if (err.Length > 0)
            {
                throw new Core5Exception(err);
            }
            return temp;
        }

        /// <summary>
        /// Use the parsed profDef (XmlDocument) to determine
        /// - which family;
        /// </summary>
        private bool FillOutFamilyFromProductConnect(string serialnumber, out bool websiteFailed)
        {
            (XmlDocument document, bool IsSuccessful, string message) productConnect = ElektronikonServiceLibrary.ProductConnect.GetNewXml(serialnumber, settingsHandler.ExtraSettings.ServiceConnectLink);

            // websiteFailed ends up true when the ProductConnect request failed. In that case the
            // message is logged and false is returned, before any parsing.
            bool isSuccessful;
            websiteFailed = isSuccessful = !productConnect.IsSuccessful;
            if (isSuccessful)
            {
                AddMessage(productConnect.message);
                return false;
            }

            try
            {
                // ProdConnXml is replaced with the newly retrieved document, so a later
                // PostToServiceConnect uses this product data instead of building a skeleton.
                ServiceConnectXml = new obritia.be.Elektronikon.ClsServiceConnectXml
                {
                    ProdConnXml = productConnect.document.InnerXml
                };
                // GetElementsByTagName(...)[0] gives null when the tag is missing, and
                // FillOutFamily reports that. No download definition or CAN module node is passed
                // here.
                isSuccessful = FillOutFamily(false, productConnect.document.GetElementsByTagName("ProductDefinition")[0], null,
                    productConnect.document.GetElementsByTagName("ElektronikonDefinition")[0], null);
            }
            catch (Core5Exception ex)
            {
                MessageBox.Show(ex.Message);
                isSuccessful = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n\n" + ex);
                isSuccessful = false;
            }
            return isSuccessful;
        }

        /// <summary>
        /// Loads a product definition file and feeds it to FillOutFamily. Load errors are logged,
        /// while parsing and validation errors are shown to the user.
        /// </summary>
        private bool GetFileServerXml(string path)
        {
            XmlDocument prodDef = null;
            try
            {
                prodDef = new XmlDocument();
                prodDef.Load(path);
            }
            catch (Exception ex)
            {
                AddMessage(ex.ToString());
                return false;
            }

            try
            {
                // Unlike the ProductConnect path, this call also passes the ModuleDwnl node from
                // the file.
                return FillOutFamily(false, prodDef.GetElementsByTagName("ProductDefinition")[0], null,
                    prodDef.GetElementsByTagName("ElektronikonDefinition")[0], prodDef.GetElementsByTagName("ModuleDwnl")[0]);
            }
            catch (Core5Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Something unexpected occured: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Use the parsed profDef (XmlDocument) to determine
        /// - which family;
        /// </summary>
        private bool FillOutFamilyByServiceConnect(string serialnumber, out bool websiteFailed)
        {
            (XmlDocument document, bool IsSuccessful, string message) savedXml =
                ElektronikonServiceLibrary.ServiceConnect.GetSavedXml(serialnumber, settingsHandler.ExtraSettings.ServiceConnectLink, -1);

            // websiteFailed is assigned inside the condition. After both requests it reflects only
            // the last one made.
            if (websiteFailed = !savedXml.IsSuccessful)
            {
                AddMessage(savedXml.message);
                return false;
            }

            // Saved data is used only when it has a ProductDefinitionDwnl section and its
            // StatusDwnl/Success element has Value "1". Otherwise a new ProductConnect definition
            // is fetched.
            XmlNodeList prodDefDwnl = savedXml.document.GetElementsByTagName("ProductDefinitionDwnl");
            // The null-conditional steps let a missing StatusDwnl or Success element fall through
            // to the ProductConnect lookup instead of throwing.
            XmlNode successNode = savedXml.document.GetElementsByTagName("StatusDwnl")[0]?["Success"];
            if (prodDefDwnl.Count > 0)
            {
                if (successNode?.Attributes["Value"]?.Value == "1")
                {
                    // xSC is true here, so FillOutFamily lets the saved download definition
                    // override the original product definition.
                    return FillOutFamily(true, savedXml.document.GetElementsByTagName("ProductDefinition")[0],
                        savedXml.document.GetElementsByTagName("ProductDefinitionDwnl")[0],
                        savedXml.document.GetElementsByTagName("ElektronikonDefinitionDwnl")[0],
                        savedXml.document.GetElementsByTagName("ModuleDwnl")[0]);
                }
            }

            //no previous successful login or couldn't get saved xml. Try a new one
            savedXml = ElektronikonServiceLibrary.ProductConnect.GetNewXml(serialnumber, settingsHandler.ExtraSettings.ServiceConnectLink);

            if (websiteFailed = !savedXml.IsSuccessful)
            {
                AddMessage(savedXml.message);
                return false;
            }
            else
            {
                return FillOutFamily(false, savedXml.document.GetElementsByTagName("ProductDefinition")[0], null,
                    savedXml.document.GetElementsByTagName("ElektronikonDefinition")[0], null);
            }
        }

        /// <summary>
        /// Validates the imported definition nodes and applies them to the form: model, generation,
        /// languages and units. It then checks that every parameter and dropdown feature matches
        /// the XML. It returns false after showing a message at the first problem.
        /// </summary>
        private bool FillOutFamily(bool xSC, XmlNode nProdDef, XmlNode nProdDefDwnl, XmlNode nElekDef, XmlNode canModulesNode)
        {
            // Calls from other threads are passed to the UI thread with Invoke, because the method
            // changes controls and shows dialogs.
            if (this.InvokeRequired)
            {
                return (bool)this.Invoke(new Func<bool>(() =>
                {
                    return FillOutFamily(xSC, nProdDef, nProdDefDwnl, nElekDef, canModulesNode);
                }));
            }

            // xSC means saved download data is used, so the download definition is required.
            // Otherwise the plain product definition is required.
            if (xSC)
            {
                if (nProdDefDwnl == null)
                {
                    MessageBox.Show("No ProductDefinitionDwnl in XML!");
                    return false;
                }
            }
            else
            {
                if (nProdDef == null)
                {
                    MessageBox.Show("No ProductDefinition in XML!");
                    return false;
                }
            }
            if (nElekDef == null)
            {
                MessageBox.Show("No ElektronikonDefinition in XML!");
                return false;
            }

            Dictionary<string, string> ffvProdDef = nProdDef == null ? null : convertNode(nProdDef);
            Dictionary<string, string> dwnlFFV = nProdDefDwnl == null ? null : convertNode(nProdDefDwnl);
            Dictionary<string, string> ElekDefDict = nElekDef == null ? null : convertNode(nElekDef);
            List<string> unitCodes;

            Dictionary<string, string> currParamDic, currFFVDict;
            ClsUsedFOs Allfos;
            // Download values override product values key by key. If there is no product
            // definition, a copy of the download values is used instead.
            if (dwnlFFV != null)
            {
                if (ffvProdDef == null)
                {
                    ffvProdDef = new Dictionary<string, string>(dwnlFFV);
                }
                else
                {
                    foreach (string key in dwnlFFV.Keys)
                    {
                        ffvProdDef[key] = dwnlFFV[key];
                    }
                }
            }

            // Get combined FFVs from originalFfvProdDef and DwnlFfv. 
            productOrServiceConnectFFVs = new Dictionary<string, string>();
            // productOrServiceConnectFFVs keeps its own copy of the merged features for other form
            // code to use.
            foreach (var key in ffvProdDef.Keys)
            {
                productOrServiceConnectFFVs[key] = ffvProdDef[key];
            }
            if (productOrServiceConnectFFVs.ContainsKey("REGUL"))
            {
                string regul = productOrServiceConnectFFVs["REGUL"];
                // These regulator values belong to the older controller line. Such serial numbers
                // are rejected here.
                if (regul == "ELEKTRON1" || regul == "ELEKTRON1P"
                    || regul == "ELEKTRON2" || regul == "ELEKTRON3")
                {
                    MessageBox.Show(@"You have entered a serial number for a Mk4 !");
                    return false;
                }
            }

            //model check
            if (!productOrServiceConnectFFVs.ContainsKey("MODEL") || productOrServiceConnectFFVs["MODEL"] == null)
            {
                MessageBox.Show("Serial number XML data does not contain MODEL!", "Incomplete XML", MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtSerialNumberManualDownload.Text = "";
                tbGUID.Text = "";
                cbModel.SelectedIndex = 0;
                ModelChanged();
                return false;
            }
            if (!ElekDefDict.ContainsKey("Generation") || ElekDefDict["Generation"] == null)
            {
                MessageBox.Show("Serial number XML data does not contain generation!", "Incomplete XML", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            AddMessage("generation in xml : " + ElekDefDict["Generation"]);
            // A generation that does not parse leaves ProdConnGen at 0, so the support check below
            // fails.
            int.TryParse(ElekDefDict["Generation"], out ProdConnGen);
            // The combo only shows a value it knows. If it reads back something different, the
            // model is missing from every loaded database.
            this.cbModel.Text = ffvProdDef["MODEL"];
            if (this.cbModel.Text != ffvProdDef["MODEL"])
            {
                MessageBox.Show("XML data for " + txtSerialNumberManualDownload.Text +
                    " contains a " + ffvProdDef["MODEL"] + " configuration.\n" +
                    "This model does not exist in any loaded database!", "XML Data", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // ModelChanged runs while ProdConnGen still holds the XML generation. The generation
            // it picks is then compared with that value before ProdConnGen is reset to -1.
            ModelChanged();
            if (CurrModelGen == null || CurrModelGen.Gen != ProdConnGen)
            {
                if (CurrModel != null)
                {
                    MessageBox.Show(CurrModel.Model + " Gen. " + ProdConnGen.ToString() +
                        " not supported in any loaded database!", "Invalid XML Data");
                }
                return false;
            }
            ProdConnGen = -1;

            //language checks
            foreach (ComboBox cb in cbLanguageCombos)
            {
                // Each language combo is matched to the ElekLang entry with the same digit as the
                // last character of its name. A missing entry makes the dictionary lookup throw.
                string p = ElekDefDict["ElekLang" + cb.Name.Substring(cb.Name.Length - 1)];
                ClsLanguage lang = tc5.Languages[p];
                if (lang == null)
                {
                    MessageBox.Show("ProductConnect XML error\nLanguage " + p + " does not exist in TextCore.");
                    return false;
                }
                cb.Text = lang.Name;
                // A language that exists but cannot be selected only gives a warning and does not
                // stop the import.
                if (cb.Text != lang.Name)
                {
                    MessageBox.Show("Could not set language to " + lang.Name, "ProductConnect error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            //addl. language check
            if (xSC)
            {
                string s = "";
                foreach (string key in ElekDefDict.Keys)
                {
                    if (key.StartsWith("ElekLang"))
                    {
                        int i = Convert.ToInt32(key.Substring("ElekLang".Length));
                        if (i > 3)   // other ElekLang codes
                        {
                            string p = ElekDefDict[key];
                            ClsLanguage lang = tc5.Languages[p];
                            if (lang == null)
                            {
                                MessageBox.Show("ServiceConnect XML error\nLanguage " + p + " does not exist in TextCore.");
                                return false;
                            }
                            else
                            {
                                if (!settingsHandler.ExtraSettings.GuaranteedLanguages.Contains(lang.Name))
                                {
                                    s += "  - [" + p + "] " + lang.Name + "\n";
                                }
                            }
                        }
                    }
                }
                if (s != "")
                {
                    MessageBox.Show("Warning: The controller was originally downloaded with" +
                        " the following guaranteed languages that are not selected in program settings:\n" + s,
                        "Languages will be lost", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            //get units
            unitCodes = new List<string>(8);
            // Unit codes are read from UnitCode1 to UnitCode8 in order, and missing or null
            // entries are skipped.
            for (int i = 1; i < 9; i++)
            {
                if (ElekDefDict.ContainsKey("UnitCode" + i.ToString()) && ElekDefDict["UnitCode" + i.ToString()] != null)
                    unitCodes.Add(ElekDefDict["UnitCode" + i.ToString()]);
            }
            datasetUnits?.FromArray(unitCodes);
            // When test units are turned on, they replace the imported units. datasetUnits then
            // refers to the same object as datasetTestUnits.
            if (cbUseTestUnits.Checked)
            {
                // save test units as current units
                datasetUnits = datasetTestUnits;
            }
            tbUnits.Text = datasetUnits?.ToString(); // set text in settings tab

            // Get used FOs for Gen x and check whether all FOs that are needed for determining the family are present
            currParamDic = GetCurrParamDic(false);
            currFFVDict = GetCurrFFVDict(false);
            Allfos = activeDb.ModelLinkings.GetMLUsedFeatOpts(CurrModel.Model, CurrModelGen.Gen);

            // Family is expected to be set by ModelChanged. Without one, no feature checks can be
            // done.
            if (Family == null)
            {
                return false;
            }
            var UsedFAFOs = Family.GetAllUsedFOs();

            // Check whether all FO's that are required for determining the correct Family are known in the provided xml.
            // So we check here in the program settings tab, who are the required FOs ( F in the database... they redirect to params)
            foreach (string s in currParamDic.Keys)
            {
                if (ffvProdDef.ContainsKey(s))
                {
                    // FeatureMultiController is not part of the value comparison. Any other
                    // parameter that differs from the XML means no family can be found.
                    if (!s.Equals(FeatureMultiController, StringComparison.OrdinalIgnoreCase) && (currParamDic[s] != ffvProdDef[s]))
                    {
                        MessageBox.Show(CurrModel.Model + " Gen. " + CurrModelGen +
                            " :\n\n" + ffvProdDef[s] + " not supported for " + s +
                            "!\nProduct family cannot be determined!", "Invalid XML Data");

                        return false;
                    }
                }
                else
                {
                    //the missing feature may not be relevant
                    
                    if (Allfos.FOs[s].FType != eFeatOpt.Option)    //comp-only feat. may be missing => MULTI_COMP
                    {
                        MessageBox.Show(CurrModel.Model + " Gen. " + CurrModelGen +
                            " :\n\nFeature " + s + " missing in XML data!\nRequired for determining product family!",
                            "XML Data missing");
                        return false;
                    }
                }
            }

            // check feature codes only for feature code dropdowns
            foreach (string s in currFFVDict.Keys)
            {
                if (ffvProdDef.ContainsKey(s))
                {
                    // A dropdown that was left unanswered holds null, so it never equals an XML
                    // value and also stops the import here.
                    if (currFFVDict[s] != ffvProdDef[s])
                    {
                        MessageBox.Show(CurrModel.Model + " Gen. " + CurrModelGen +
                            " :\n\n" + ffvProdDef[s] + " not supported for " + s + "!", "Invalid XML Data");

                        return false;
                    }
                }
                else
                {   //missing feature is OK if dropdown features are not used in the link
                    
                    // Missing dropdown features are checked against the family's own used
                    // features, not the model-wide list used for parameters.
                    if (UsedFAFOs.FOs[s].FType != eFeatOpt.Option)  //comp-only feat. may be missing => MULTI_COMP
                    {
                        MessageBox.Show(CurrModel.Model + " Gen. " + CurrModelGen +
                            " :\n\nFeature " + s + " missing in XML data!",
                            "XML Data missing");
                        return false;
                    }
                    
                }
            }

            return true;
        }

        /// <summary>
        /// Use the parsed retrievedCanModules (XmlDocument) to determine
        /// - which CAN modules are in prod def;
        /// </summary>
        private IEnumerable<CANModule> GetCANModulesFromServiceConnect(string serialnumber, out bool websiteFailed)
        {
            (XmlDocument document, bool IsSuccessful, string message) savedXml =
                ElektronikonServiceLibrary.ServiceConnect.GetSavedXml(serialnumber, settingsHandler.ExtraSettings.ServiceConnectLink, -1);

            //failed to get saved xml from serviceconnect, dont try to retrieve from productconnect
            if (websiteFailed = !savedXml.IsSuccessful)
            {
                AddMessage(savedXml.message);
                return Enumerable.Empty<CANModule>();
            }

            try
            {
                XmlNode nModuleDwnl = savedXml.document.GetElementsByTagName("ModuleDwnl")[0];
                return CANModuleHelper.GetCANModules(nModuleDwnl);
            }
            catch (Exception)
            {
                MessageBox.Show("Could not retreive CAN Modules From ServiceConnect");
            }

            return Enumerable.Empty<CANModule>();
        }

        /// <summary>
        /// Lists CAN modules with no LSS data. When isSpeci5 is set the message is informational,
        /// otherwise it is shown as a failed download.
        /// </summary>
        private void ShowCanModuleWithNoLss(IEnumerable<string> emptyLssModuleNames)
        {
            if (emptyLssModuleNames.Any())
            {
                if (isSpeci5)
                {
                    MessageBox.Show("No LSS info found for following CAN modules:" + 
                        "\n\n" + string.Join("\n", emptyLssModuleNames),
                    "LSS Info Missing", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0x40000);
                }
                else
                {
                    MessageBox.Show("No LSS info found for following CAN modules:" +
                        "\n\n" + string.Join("\n", emptyLssModuleNames),
                    "Download Failed", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0x40000);
                }
            }
        }

        /// <summary>
        /// Copies LSS data read from the connected controller into Family.CanModules. A null source
        /// or a null module list is a failure, and a controller with no modules counts as success.
        /// </summary>
        private bool FillInCANModulesFromController(string serialnumber, aClsMk5Source source)
        {
            if (source == null)
            {
                return false;
            }

            List<CANModule> modulesFromController = CANModuleHelper.GetCANModules(source);
            if (modulesFromController == null)
            {
                return false;
            }
            else if (!modulesFromController.Any())
            {
                return true;
            }

            return FillInCANModules(modulesFromController, Family.CanModules);
        
        }

        /// <summary>
        /// Gets the saved CAN modules from ServiceConnect and merges them into Family.CanModules.
        /// It returns false without merging when the request failed.
        /// </summary>
        private bool FillInCANModulesFromServiceConnect(string serialnumber, out bool websiteFailed)
        {
            websiteFailed = false;

            // The out argument replaces the default set above, so websiteFailed always reflects
            // the ServiceConnect request.
            IEnumerable<CANModule> canModulesModuleDef = GetCANModulesFromServiceConnect(serialnumber, out websiteFailed);
            if (websiteFailed)
            {
                return false;
            }

            return FillInCANModules(canModulesModuleDef, Family.CanModules);
        }
    }
}
