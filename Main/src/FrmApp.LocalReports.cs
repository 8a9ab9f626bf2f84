/*
 * Builds the local-report, desiccant dryer test, address map, controller report and controller
 * upgrade features of the main form. For a local report, the user picks a product source and a
 * download source with radio buttons. RebuildLocReport renders each choice as text and keeps the
 * chosen XmlNode in the matching text box's Tag, and PostlocalReport later reads those two Tags
 * back to build the document it sends. The dryer test panel is opened by one button, which checks
 * the controller and locks the rest of the download tabs, and its command buttons talk to the
 * controller over UDP. The address map, controller report and upgrade handlers disable the main
 * tab control while they run and enable it again on every exit path.
 */
using Main;
using Main.Classes;
using System;
using System.Threading.Tasks;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security;
using System.Web;
using System.Windows.Forms;
using NPOI.SS.Formula.Functions;
using NPOI.SS.Formula.Eval;
using NPOI.Util;
using System.Net.Http;
using System.Text;
using System.Runtime.InteropServices;
using Main.Forms;

using obritia.be.Mk5msg;
using Main.UserControls;
using telvedor;
using System.ComponentModel.DataAnnotations;
using obritia.be.Mk5LibCom;
using System.Diagnostics.Eventing.Reader;
namespace Main
{
    public partial class FrmApp : Form, Main.Forms.IMainForm
    {
        /// <summary>
        /// Renders a product node as readable text: the model line, a blank line, the planned
        /// manufacturing date, the features list, then languages and units. A null or empty node
        /// gives a fixed marker instead. ProductDefinition and ElektronikonDefinition children are
        /// required; if either is missing, the loops throw, and RebuildLocReport shows the
        /// exception text.
        /// </summary>
        private string GetProdText(XmlNode ProdNode)
        {
            if (ProdNode == null || ProdNode.InnerXml.Length == 0)
                return "### Does not exist ###";
            XmlNode ManufactNode = ProdNode.SelectSingleNode("ManufacturingDate");

            // Only the manufacturing date is optional here and shows "???" when absent. The model
            // line is built separately and put in front of this text at the end.
            string txt = "Manufacturing planned: " + ((ManufactNode == null) ? "???" : ManufactNode.InnerText) + "\r\n" + "\r\n" + "Features/Options:\r\n";
            string Model = "";
            foreach (XmlNode Node in ProdNode.SelectSingleNode("ProductDefinition").ChildNodes)
            {
                // The MODEL entry becomes the header and is left out of the feature list. For
                // example, FV "X" with Generation Value "3" gives the header "X Gen. 3". With no
                // MODEL entry, the header is an empty line.
                if (Node.Attributes["F"].Value == "MODEL")
                    Model = Node.Attributes["FV"].Value + " Gen. " + ProdNode.SelectSingleNode("ElektronikonDefinition/Generation").Attributes["Value"].Value;
                else
                    txt += "  - " + Node.Attributes["F"].Value + " = " + Node.Attributes["FV"].Value + "\r\n";
            }

            // The header can only be added after the loop, because the MODEL entry may appear
            // anywhere among the children.
            txt = Model + "\r\n" + "\r\n" + txt;

            string LangCodes = "";
            string UnitCodes = "";
            foreach (XmlNode Node in ProdNode.SelectSingleNode("ElektronikonDefinition").ChildNodes)
            {
                // Language codes are turned into display names through tc5.Languages, so a code
                // that is not in that table throws and the whole text becomes an error marker.
                if (Node.Name.StartsWith("ElekLang"))
                {
                    string Code = Node.Attributes["Value"].Value;
                    LangCodes += tc5.Languages[Code].Name + "; ";
                }
                if (Node.Name.StartsWith("UnitCode"))
                    UnitCodes += Node.Attributes["Value"].Value + "; ";
            }

            // TrimEnd removes the trailing separator, so "A; B; " becomes "A; B", and an empty
            // list gives an empty value.
            txt += "\r\nLanguages: " + LangCodes.TrimEnd(' ', ';') + "\r\n";
            txt += "\r\nUnits: " + UnitCodes.TrimEnd(' ', ';') + "\r\n";
            return txt;
        }
        /// <summary>
        /// Same layout as GetProdText, but read from the download-side elements, with a block of
        /// download status values added. Unlike GetProdText, it has no null or empty check, so a
        /// missing node throws and the caller turns that into error text.
        /// </summary>
        private string GetProdDwnlText(XmlNode DwnlNode)
        {
            string txt = "Features/Options:\r\n";
            string Model = "";
            foreach (XmlNode Node in DwnlNode.SelectSingleNode("ProductDefinitionDwnl").ChildNodes)
            {
                if (Node.Attributes["F"].Value == "MODEL")
                    Model = Node.Attributes["FV"].Value + " Gen. " + DwnlNode.SelectSingleNode("ElektronikonDefinitionDwnl/Generation").Attributes["Value"].Value;
                else
                    txt += "  - " + Node.Attributes["F"].Value + " = " + Node.Attributes["FV"].Value + "\r\n";
            }

            txt = Model + "\r\n" + "\r\n" + txt;

            string LangCodes = "";
            string UnitCodes = "";
            foreach (XmlNode Node in DwnlNode.SelectSingleNode("ElektronikonDefinitionDwnl").ChildNodes)
            {
                if (Node.Name.StartsWith("ElekLang"))
                {
                    string Code = Node.Attributes["Value"].Value;
                    LangCodes += tc5.Languages[Code].Name + "; ";
                }
                if (Node.Name.StartsWith("UnitCode"))
                    UnitCodes += Node.Attributes["Value"].Value + "; ";
            }

            // DownloadProgram, Data_Core and Text_Core are optional and fall back to "???".
            // StartTime, DBVersion, FullAutomatic and Success are read without a null check and
            // must exist.
            var nodeDownload = DwnlNode.SelectSingleNode("StatusDwnl/DownloadProgram");
            var nodeData = DwnlNode.SelectSingleNode("StatusDwnl/Data_Core");
            var nodeText = DwnlNode.SelectSingleNode("StatusDwnl/Text_Core");
            txt += "\r\nManufacturing Date: " + DwnlNode.SelectSingleNode("StatusDwnl/StartTime").Attributes["Value"].Value;
            txt += "\r\nProgram: " + (nodeDownload == null ? "???" : nodeDownload.Attributes["Value"].Value);
            txt += "\r\nDatabase version: " + DwnlNode.SelectSingleNode("StatusDwnl/DBVersion").Attributes["Value"].Value;
            txt += "\r\nData_Core: " + (nodeData == null ? "???" : nodeData.Attributes["Value"].Value);
            txt += "\r\nText_Core: " + (nodeText == null ? "???" : nodeText.Attributes["Value"].Value);
            txt += "\r\nFullAutomatic = " + DwnlNode.SelectSingleNode("StatusDwnl/FullAutomatic").Attributes["Value"].Value;
            txt += "\r\nSuccess = " + DwnlNode.SelectSingleNode("StatusDwnl/Success").Attributes["Value"].Value;
            txt += "\r\n\r\nLanguages: " + LangCodes.TrimEnd(' ', ';') + "\r\n";
            txt += "\r\nUnits: " + UnitCodes.TrimEnd(' ', ';') + "\r\n";
            return txt;
        }
        /// <summary>
        /// Refreshes both preview text boxes from the selected radio buttons and stores the
        /// selected XmlNode in each box's Tag, which is the state PostlocalReport later posts.
        /// Every radio button handler below calls this.
        /// </summary>
        private void RebuildLocReport()
        {
            // Each side has its own try block, so a failure rendering the product does not stop
            // the download side from being rebuilt.
            try
            {
                if (rbLocReportPostProdFile.Checked)
                {
                    // The file option copies both Text and Tag from the file text box, which is
                    // filled elsewhere, so its Tag must already hold an XmlNode for posting to be
                    // enabled.
                    tbLocReportPostProd.Text = tbLocReportFileProd.Text;
                    tbLocReportPostProd.Tag = tbLocReportFileProd.Tag;
                }
                else if (rbLocReportPostProdProd.Checked)
                {
                    // The text and the Tag both come from the same XPath, so the preview always
                    // matches the node that would be posted.
                    tbLocReportPostProd.Text = GetProdText(DocPostProd.SelectSingleNode("Elektronikon/Product"));
                    tbLocReportPostProd.Tag = DocPostProd.SelectSingleNode("Elektronikon/Product");
                }
                else if (rbLocReportPostProdServ.Checked)
                {
                    tbLocReportPostProd.Text = GetProdText(DocPostServ.SelectSingleNode("Elektronikon/Product"));
                    tbLocReportPostProd.Tag = DocPostServ.SelectSingleNode("Elektronikon/Product");
                }
                else
                {
                    tbLocReportPostProd.Text = "### Unknown ###";
                    tbLocReportPostProd.Tag = null;
                }
            }
            catch (Exception ex)
            {
                // On failure, the Tag is cleared so the post buttons below are disabled; the error
                // text is shown to the user.
                tbLocReportPostProd.Text = "### Error: " + ex.Message + " ###";
                tbLocReportPostProd.Tag = null;
            }

            try
            {
                if (rbLocReportPostProdDwnlFile.Checked)
                {
                    tbLocReportPostProdDwnl.Text = tbLocReportFileProdDwnl.Text;
                    tbLocReportPostProdDwnl.Tag = tbLocReportFileProdDwnl.Tag;
                }
                else if (rbLocReportPostProdDwnlServ.Checked)
                {
                    // The Tag is set first and then rendered from itself. If rendering throws, the
                    // catch clears it again.
                    tbLocReportPostProdDwnl.Tag = DocPostServ.SelectSingleNode("Elektronikon/ProductDwnl");
                    tbLocReportPostProdDwnl.Text = GetProdDwnlText((XmlNode)tbLocReportPostProdDwnl.Tag);
                }
                else
                {
                    tbLocReportPostProdDwnl.Text = "### Unknown ###";
                    tbLocReportPostProdDwnl.Tag = null;
                }
            }
            catch (Exception ex)
            {
                tbLocReportPostProdDwnl.Text = "### Error: " + ex.Message + " ###";
                tbLocReportPostProdDwnl.Tag = null;
            }

            // Both post buttons are enabled only when both sides hold an XmlNode. Unknown choices
            // and errors set the Tag to null, which disables posting.
            btLocReportPost.Enabled = btLocReportPostAndDelete.Enabled = tbLocReportPostProdDwnl.Tag is XmlNode && tbLocReportPostProd.Tag is XmlNode;
        }
        /// <summary>
        /// Replaces the Product and ProductDwnl children of the report root in DocPost with the two
        /// selected nodes, then sends the document under the report name from lbLocalReports.
        /// Returns false on any exception, including a failed cast when a Tag is null.
        /// </summary>
        private bool PostlocalReport()
        {
            try
            {
                XmlNode ReportNode = DocPost.SelectSingleNode("Elektronikon");

                //Delete all subnodes
                List<XmlNode> ProdsToPreserve = new List<XmlNode>();
                // The nodes to keep are gathered into a list first, because removing children
                // while enumerating ChildNodes would change the collection during the loop.
                foreach (XmlNode Node in ReportNode.ChildNodes)
                    if (Node.Name != "Product" && Node.Name != "ProductDwnl")
                        ProdsToPreserve.Add(Node);

                // RemoveAll clears every child; the kept ones are appended again in their original
                // order. As a result, the new Product and ProductDwnl always end up after them.
                ReportNode.RemoveAll();
                foreach (XmlNode Node in ProdsToPreserve)
                    ReportNode.AppendChild(Node);

                //Add 'Product' and 'ProductDwnl'
                ReportNode.AppendChild(DocPost.ImportNode((XmlNode)tbLocReportPostProd.Tag, true));
                // The selected nodes belong to other documents, so they are imported with deep =
                // true before being appended; DocPost cannot append a node owned by another
                // document.
                ReportNode.AppendChild(DocPost.ImportNode((XmlNode)tbLocReportPostProdDwnl.Tag, true));
                return SendToServiceConnect(lbLocalReports.Text, DocPost);
            }
            catch
            {
                return false;
            }
        }
        private void btLocReportPost_Click(object sender, EventArgs e)
        {
            // Posts only after the user answers Yes; closing the dialog counts as No.
            if (MessageBox.Show("Are you sure to post the XML content to ServiceConnect?", "Post to ServiceConnect", MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            if (PostlocalReport())
                MessageBox.Show("Report posted to service connect!", "Post successfull", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBox.Show("Report could not be posted to service connect!", "Post failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        private void btLocReportPostAndDelete_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure to post the XML content to ServiceConnect and delete the local report on disk?", "Post to ServiceConnect", MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;

            if (PostlocalReport())
            {
                MessageBox.Show("Report posted to ServiceConnect!", "Post successfull", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // The local file is deleted only after a successful post. Its path is
                // PathLocReport plus the selected report name plus ".xml", so PathLocReport must
                // end with a separator.
                File.Delete(PathLocReport + lbLocalReports.Text + ".xml");
                // Re-running the tab's enter handler refreshes the report list after the deletion,
                // and hiding the split hides the details of the deleted report.
                tabLocReports_Enter(sender, e);
                splitLocReport.Visible = false;
            }
            else
                MessageBox.Show("Report could not be posted to ServiceConnect!", "Post failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        private void rbLocReportPostProdFile_CheckedChanged(object sender, EventArgs e)
        {
            RebuildLocReport();
        }
        private void rbLocReportPostProdProd_CheckedChanged(object sender, EventArgs e)
        {
            RebuildLocReport();
        }
        private void rbLocReportPostProdServ_CheckedChanged(object sender, EventArgs e)
        {
            RebuildLocReport();
        }
        private void rbLocReportPostProdDwnlFile_CheckedChanged(object sender, EventArgs e)
        {
            RebuildLocReport();
        }
        private void rbLocReportPostProdDwnlServ_CheckedChanged(object sender, EventArgs e)
        {
            RebuildLocReport();
        }



        /// <summary>
        /// Acts as a toggle. When the panel is hidden, it checks the controller and shows the panel
        /// only for a dryer machine. When the panel is visible, the checks are skipped,
        /// CompressorIsDd stays false, and the code below hides the panel and enables the tabs
        /// again.
        /// </summary>
        private async void btDesiccantDryerTest_Click(object sender, EventArgs e)
        {
            bool CompressorIsDd = false;
            if (pnDDTest.Visible == false)
            {
                // FTP is needed to read the download blocks and UDP to read the status, so either
                // failure stops before anything changes.
                if (!TryToConnectFTP())
                {
                    MessageBox.Show("FTP connection to controller failed!");
                    return;
                }
                if (!TryToConnectUDP())
                {
                    MessageBox.Show("UDP connection to controller failed!");
                    return;
                }
                eMk5MainLoop status = await udpSender.GetStatusAsync();
                if (status != eMk5MainLoop.Operative)
                {
                    MessageBox.Show("The controller has to be operative before you send Desiccant Dryer test commands!");
                    return;
                }
                // The controller settings are rebuilt from the blocks read over FTP. The
                // controller type is Mk5s or Mk5, depending on the passport.
                downloadBlocks downloadBlocks = downloadBlocks.FromController(Cores, true, true, false, false, true);
                if (downloadBlocks == null)
                {
                    MessageBox.Show("Unable to read download blocks from controller");
                    return;
                }
                else
                {
                    aClsController controller = downloadBlocks.CreateController(GetAppSettings(), false, downloadBlocks.passport.IsMk5s ? telvedor.eControllerType.Mk5s : telvedor.eControllerType.Mk5, false);
                    if (controller == null)
                        return;
                    // Reads Regulation Type and Machine Type from the first node of general
                    // settings index "2601".
                    ClsFuncGenSett generalSettings = (ClsFuncGenSett)controller.Source.GenSettings.GetGenSettIx("2601");
                    ClsSdo ActGs = (ClsSdo)generalSettings.Nodes[0];
                    aClsField regtype = ActGs["Regulation Type", true];
                    aClsField typeIndex = ActGs["Machine Type", true];
                    // A dryer is assumed only when the regulation type is DryerAfterCooler and the
                    // machine type is one of the listed values. Every other machine type, and
                    // every other regulation type, leaves CompressorIsDd false.
                    if (regtype.Int64Value == (long)RegulationTypeNumbers.DryerAfterCooler)
                    {
                        switch (typeIndex.Int64Value)
                        {
                            case 5:
                            case 6:
                            case 7:
                            case 9:
                            case 10:
                            case 11:
                            case 14:
                            case 16:
                            case 25:
                            case 26:
                            case 32:
                            case 33:
                            case 34:
                                CompressorIsDd = true; break;
                            case 8:
                            case 12:
                            case 13:
                            case 15:
                                CompressorIsDd = false; break;
                            default:
                                CompressorIsDd = false; break;
                        }
                    }
                    else
                        CompressorIsDd = false;
                    if (CompressorIsDd == false)
                        MessageBox.Show("No Desiccant Dryer Connected!");
                }
            }
            // The same flag drives the panel, the lock on the rest of the download tabs, and the
            // status polling timer, so all three always switch together.
            pnDDTest.Visible = CompressorIsDd;
            foreach (TabPage page in this.tabDownload.TabPages)
            {
                // pnDDTest and btDesiccantDryerTest are passed as exceptions, so the panel and the
                // toggle button stay usable while everything else is disabled.
                EnableControls(page, !CompressorIsDd,
                               new List<Control> { pnDDTest, btDesiccantDryerTest });
            }
            if (CompressorIsDd)
                tmrGetStatusText.Start();
            else
                tmrGetStatusText.Stop();
        }
        /// <summary>
        /// Recursively sets Enabled on the descendants of control; the root control itself is never
        /// changed. An ignored control is skipped along with its whole subtree, so controls inside
        /// pnDDTest keep their own state.
        /// </summary>
        private void EnableControls(Control control, bool enable, IEnumerable<Control> ignoreControls)
        {
            if (ignoreControls.Any(c => c.Equals(control)))
                return;

            foreach (Control childControl in control.Controls)
            {
                if (!ignoreControls.Any(c => c.Equals(childControl)))
                {
                    childControl.Enabled = enable;
                    EnableControls(childControl, enable, ignoreControls);
                }
            }
        }
        /// <summary>
        /// Returns true only when the controller is ready and reports test mode, false when it is
        /// not ready or not in test mode, and null when the read gets no usable answer. Callers go on only
        /// on true, so null and false both block commands.
        /// </summary>
        private async Task<bool?> IsSpecialTestModeAsync()
        {
            // The test mode read is made only when the status is Operative. Any other status sets
            // the red label and returns false without a read.
            Task<Mk5UdpMessage> GetSpecialModeTask;
            Mk5UdpMessage UdpAnswer;
            eMk5MainLoop status = await udpSender.GetStatusAsync();
            if (status == eMk5MainLoop.Operative)
                GetSpecialModeTask = udpSender.ReadSubIndexAsync((ushort)eUDPINDEX.CLL_STATE, (byte)eCLSUBINDEX.ES_I_CL_STATE);
            else
            {
                lblDDTest.ForeColor = Color.Red;
                lblDDTest.Text = "controller status nok or connection failure";
                return false;
            }
            UdpAnswer = await GetSpecialModeTask;
            if (UdpAnswer == null || !UdpAnswer.RecordsAreUsable)
            {
                lblDDTest.ForeColor = Color.Red;
                lblDDTest.Text = "readout of controller status failed";
                return null;
            }
            // Checks the top bit of the second byte of the first record. For byte values, 0x80 to
            // 0xFF shift to 1 and give true, while 0x00 to 0x7F give 0. The message box appears
            // only in that false case.
            if ((UdpAnswer.Records[0].byteValues[1] >> 7) == 1)
                return true;
            else
                MessageBox.Show("No commands can be send! Controller isn't in Production Test Mode");
            return false;
        }
        /// <summary>
        /// Gives the machine state text for the status label. It reads a sub-index of CLL_STATE and
        /// looks up the 16-bit value in tc5.WebTexts under "MSTATE" for the test language. An empty
        /// string is returned when the controller is not Operative or the answer is not usable,
        /// which blanks the label.
        /// </summary>
        private async Task<string> GetMachineStateTextAsync()
        {
            Mk5UdpMessage UdpAnswer = null;
            eMk5MainLoop status = await udpSender.GetStatusAsync();
            if (status == eMk5MainLoop.Operative)
                UdpAnswer = await udpSender.ReadSubIndexAsync((ushort)eUDPINDEX.CLL_STATE, (byte)0x08);
            if (UdpAnswer != null && UdpAnswer.RecordsAreUsable)
                return tc5.WebTexts[TestLanguage.Code, "MSTATE", UdpAnswer.Records[0].UInt16Data].Text;
            else
                return "";
        }
        /// <summary>
        /// Every dryer command handler first checks test mode, and only a true result lets commands
        /// through. Null and false both do nothing further here.
        /// </summary>
        private async void btStartDDTest_Click(object sender, EventArgs e)
        {
            var result = await IsSpecialTestModeAsync();
            if (result == true)
            {
                // Sends the second command only if the first was accepted, after a 350 ms pause,
                // so a failed first write never leaves only half of the sequence sent.
                var response = await SendCommandAsync(0x3000, (byte)eCLSUBINDEX.CSC_I_COMMAND, (uint)eCOMPRESSORCONTR.UPDATE); //Start command acts as update for DD tests
                if (response)
                {
                    await Task.Delay(350);
                    await SendCommandAsync(0x3000, (byte)eCLSUBINDEX.MC_I_COMMAND, (uint)eMASTATUS.MA_MANUAL_CONTR);
                }
            }
        }
        private async void btAdvanceDDTest_Click(object sender, EventArgs e)
        {
            var result = await IsSpecialTestModeAsync();
            if (result == true)
            {
                await SendCommandAsync(0x3000, (byte)eCLSUBINDEX.MC_I_COMMAND, (uint)eMACOMMAND.INC_ALL_TIMERS);
            }
        }
        private async void btStopDDTest_Click(object sender, EventArgs e)
        {
            var result = await IsSpecialTestModeAsync();
            if (result == true)
            {
                // Stop uses the reverse pair of Start: first MA_STOP to the MC command, then,
                // after the same pause, the manual control request to the CSC command. The second
                // command is sent only on success.
                var response = await SendCommandAsync(0x3000, (byte)eCLSUBINDEX.MC_I_COMMAND, (uint)eMASTATUS.MA_STOP);
                if (response)
                {
                    await Task.Delay(350);
                    await SendCommandAsync(0x3000, (byte)eCLSUBINDEX.CSC_I_COMMAND, (uint)eCOMPRESSORCONTR.MANUAL_CONTROL_REQ);
                }
            }
        }
        /// <summary>
        /// Writes one 32-bit value to Index/SubIndex in a single write message and reports success
        /// on the green/red label. It returns true only when a usable answer arrives.
        /// </summary>
        private async Task<bool> SendCommandAsync(ushort Index, byte SubIndex, uint Data)
        {
            // Bytes are passed from [3] down to [0], so on a little-endian machine the value goes
            // most significant byte first. For example, 0x00000102 gives {02,01,00,00} and is sent
            // as 00,00,01,02.
            byte[] ByteValueArray = BitConverter.GetBytes(Data);
            // Stops the label-clearing timer so it does not blank the new result message while the
            // command runs.
            tmrLabelDDTest.Stop();
            Mk5UdpMessage msg = new Mk5UdpMessage();
            msg.SetDataHeader(ePsiFunc.Question, udpSender.SequenceNumber, eACFunc.write, 0, 1, 0);
            msg.Add(Index, SubIndex, 0, ByteValueArray[3], ByteValueArray[2], ByteValueArray[1], ByteValueArray[0]);
            Mk5UdpMessage UdpAnswer = null;
            eMk5MainLoop status = await udpSender.GetStatusAsync();
            // The write is attempted for any status except StatusUnavailable, so it does not
            // require Operative. Test mode was already checked by the callers.
            if (status != eMk5MainLoop.StatusUnavailable)
                UdpAnswer = await udpSender.SendReceiveDataAsync(msg);
            if (UdpAnswer != null && UdpAnswer.RecordsAreUsable)
            {
                lblDDTest.ForeColor = Color.Green;
                lblDDTest.Text = "command send successfully!";
                return true;
            }
            lblDDTest.ForeColor = Color.Red;
            lblDDTest.Text = "command couldn't be send, please try again";
            return false;
        }
        private void tmrLabelDDTest_Tick(object sender, EventArgs e)
        {
            lblDDTest.Text = "";
        }
        /// <summary>
        /// Runs on every tick while the dryer panel is open; the timer is started and stopped only
        /// by the toggle button.
        /// </summary>
        private async void tmrGetStatusText_Tick(object myObject, EventArgs myEventArgs)
        {
            lblMachineStatus.Text = await GetMachineStateTextAsync();
        }
        #region AddressMap

        /// <summary>
        /// Builds an address map from the configuration currently open in the form. It solves the
        /// family, lets the user pick an interface type, fills an Excel workbook, and saves it
        /// where the user chooses.
        /// </summary>
        private void btnConfigMakeMapping_Click(object sender, EventArgs e)
        {
            tabControlMain.Enabled = false;
            FrmBusy frmBusy = new FrmBusy("Address Mapping", "Mapping addresses of current configuration...");
            frmBusy.Show(this);
            try
            {
                // An unsolved family is reset from the current parameters before Solve is called,
                // so the map is always built from a solved configuration.
                if (Family.Source.State != telvedor.eFamilyState.solved)
                    ResetFamily(GetCurrParamDic(false));

                Family.Source.AppSettings.EditLanguage = ((telvedor.sql.ClsLanguage)cbLanguage1.SelectedItem).Code;

                // The progress bar is a fresh one not shown on the form; only the success result
                // of Solve is used.
                if (!Solve(out _, out _, new ProgressBar()))
                {
                    MessageBox.Show("Can't create Address Mapping!\nError: Solve error", "Solve error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The busy form is closed before the interface dialog so the modal dialog is not
                // hidden behind it; the finally block closes it on the other paths.
                frmBusy.Close();

                FrmInterface interfaceConfigurator = new FrmInterface();
                if (interfaceConfigurator.ShowDialog() != DialogResult.OK)
                    return;
                Main.Classes.ExcelHandler excelHandler = new Main.Classes.ExcelHandler();
                // The two "S" types build Modbus maps and the two "P" types build Profibus maps.
                // Combox types use the Mk4 CAN profile and gateway types use Mk5. An IntType
                // outside these four cases fills no map before the save step.
                switch (interfaceConfigurator.IntType)
                {
                    case eInterfaceType.ComboxS:            //Modbus
                        excelHandler.CreateModbusMap(Family.Source, Family.Source.AppSettings, ExcelHandler.eCANProfile.Mk4, cbModel.Text, CurrModelGen.Gen.ToString(), txtSerialNumberManualDownload.Text, dc5, tc5);
                        break;
                    case eInterfaceType.GWModbus:           //Modbus
                        excelHandler.CreateModbusMap(Family.Source, Family.Source.AppSettings, ExcelHandler.eCANProfile.Mk5, cbModel.Text, CurrModelGen.Gen.ToString(), txtSerialNumberManualDownload.Text, dc5, tc5);
                        break;
                    case eInterfaceType.ComboxP:            //Profibus
                        excelHandler.CreateProfibusMap(Family.Source, Family.Source.AppSettings, ExcelHandler.eCANProfile.Mk4, cbModel.Text, CurrModelGen.Gen.ToString(), txtSerialNumberManualDownload.Text, dc5, tc5);
                        break;
                    case eInterfaceType.GWProfibus:         //Profibus
                        excelHandler.CreateProfibusMap(Family.Source, Family.Source.AppSettings, ExcelHandler.eCANProfile.Mk5, cbModel.Text, CurrModelGen.Gen.ToString(), txtSerialNumberManualDownload.Text, dc5, tc5);
                        break;
                }
                using (SaveFileDialog dlgSave = new SaveFileDialog())
                {
                    dlgSave.Filter = "Excel file (*.xlsx)|*.xlsx";
                    // The default file name combines model, generation and serial number, for
                    // example "Address Map M Gen. 2 [123]".
                    dlgSave.FileName = $"Address Map {cbModel.Text} Gen. {CurrModelGen.Gen} [{txtSerialNumberManualDownload.Text}]";
                    if (dlgSave.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                    // File.Create overwrites an existing file at the chosen path.
                    using (FileStream stream = File.Create(dlgSave.FileName))
                    {
                        excelHandler.GetWorkbook().Write(stream);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Address Mapping", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                frmBusy.Close();
                tabControlMain.Enabled = true;
            }
        }

        /// <summary>
        /// Makes an address map from a controller read over FTP, but only for the brand names
        /// accepted below. Without an FTP connection or readable blocks, it returns silently.
        /// </summary>
        private void btnUploadMakeMapping_Click(object sender, EventArgs e)
        {
            lock (this)
            {
                if (!TryToConnectFTP())
                {
                    return;
                }
                downloadBlocks downloadBlocks = downloadBlocks.FromController(Cores, true, true, false, false, true);
                if (downloadBlocks == null)
                {
                    return;
                }
                // The brand check ignores case, so "NO BRAND" passes like "no brand"; any other
                // passport brand is refused with a warning.
                if (!String.Equals(downloadBlocks.passport.BrandName, "obritia", StringComparison.OrdinalIgnoreCase) &&
                    !String.Equals(downloadBlocks.passport.BrandName, "no brand", StringComparison.OrdinalIgnoreCase))
                {
                    MessageBox.Show("You can not create an address mapping for other brand machines!", "Restricted", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                Cs5AddressMap(downloadBlocks);
            }
        }

        /// <summary>
        /// Makes an address map from blocks already loaded from a file; DlBlocksFromFile must be
        /// set first.
        /// </summary>
        private void btnFileMakeMapping_Click(object sender, EventArgs e)
        {
            if (DlBlocksFromFile == null)
            {
                MessageBox.Show("Please select a file first!");
                return;
            }
            Cs5AddressMap(DlBlocksFromFile);
        }

        /// <summary>
        /// Shared by the upload and file paths. It builds settings from the download blocks instead
        /// of the form configuration and takes the model, generation and serial number from the
        /// passport. The interface choice and save steps match btnConfigMakeMapping.
        /// </summary>
        private void Cs5AddressMap(downloadBlocks downloadBlocks)
        {
            tabControlMain.Enabled = false;
            try
            {
                aClsController SettingsController = downloadBlocks.CreateController(GetAppSettings(), true, downloadBlocks.passport.IsMk5s ? telvedor.eControllerType.Mk5s : telvedor.eControllerType.Mk5, false);
                // A null controller ends the method quietly; the finally block still enables the
                // tab control again.
                if (SettingsController == null)
                    return;

                FrmInterface interfaceConfigurator = new FrmInterface();
                if (interfaceConfigurator.ShowDialog() != DialogResult.OK)
                    return;

                Main.Classes.ExcelHandler excelHandler = new Main.Classes.ExcelHandler();
                switch (interfaceConfigurator.IntType)
                {
                    case eInterfaceType.ComboxS:            //CS5-C-Modbus
                        excelHandler.CreateModbusMap(SettingsController.Source, SettingsController.Source.AppSettings, ExcelHandler.eCANProfile.Mk4, downloadBlocks.passport.Modelname, downloadBlocks.passport.Generation, downloadBlocks.passport.Serialnumber, dc5, tc5);
                        break;
                    case eInterfaceType.GWModbus:           //CS5-G-Modbus
                        excelHandler.CreateModbusMap(SettingsController.Source, SettingsController.Source.AppSettings, ExcelHandler.eCANProfile.Mk5, downloadBlocks.passport.Modelname, downloadBlocks.passport.Generation, downloadBlocks.passport.Serialnumber, dc5, tc5);
                        break;
                    case eInterfaceType.ComboxP:            //CS5-C-Profibus
                        excelHandler.CreateProfibusMap(SettingsController.Source, SettingsController.Source.AppSettings, ExcelHandler.eCANProfile.Mk4, downloadBlocks.passport.Modelname, downloadBlocks.passport.Generation, downloadBlocks.passport.Serialnumber, dc5, tc5);
                        break;
                    case eInterfaceType.GWProfibus:         //CS5-G-Profibus
                        excelHandler.CreateProfibusMap(SettingsController.Source, SettingsController.Source.AppSettings, ExcelHandler.eCANProfile.Mk5, downloadBlocks.passport.Modelname, downloadBlocks.passport.Generation, downloadBlocks.passport.Serialnumber, dc5, tc5);
                        break;
                }

                using (SaveFileDialog dlgSave = new SaveFileDialog())
                {
                    dlgSave.Filter = "Excel file (*.xlsx)|*.xlsx";
                    dlgSave.FileName = "Address Map " + downloadBlocks.passport.Modelname + " Gen. " + downloadBlocks.passport.Generation + " [" + downloadBlocks.passport.Serialnumber + "]";
                    if (dlgSave.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                    using (FileStream stream = File.Create(dlgSave.FileName))
                    {
                        excelHandler.GetWorkbook().Write(stream);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Address Mapping", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                tabControlMain.Enabled = true;
            }
        }

        #endregion

        #region CONTROLLER REPORT
        /// <summary>
        /// Reads a full controller report over UDP and saves it to Excel. FTP is used for the
        /// passport and UDP for the live data.
        /// </summary>
        private async void btnControllerReport_Click(object sender, EventArgs e)
        {
            if (!TryToConnectFTP())
            {
                return;
            }
            if (!TryToConnectUDP())
            {
                MessageBox.Show("UDP connection to controller failed!");
                return;
            }
            tabControlMain.Enabled = false;
            ClsContReport controllerReport;
            try
            {
                var passport = Mk5FtpSender.GetPassport(tc5);
                // A missing passport ends the report with no message, but the tab control is
                // enabled again first.
                if (passport is null)
                {
                    tabControlMain.Enabled = true;
                    return;
                }

                eMk5MainLoop status = await udpSender.GetStatusAsync();
                // A controller that is not Operative only triggers a warning; the report is still
                // built, and its counters and I/O may be incomplete.
                if (status != eMk5MainLoop.Operative)
                {
                    MessageBox.Show(this, $"Controller status is {status}!!!\nFollowing data will be incomplete:\n  - Counters\n  - I/O", "Controller Report",
                           MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }

                // The controller type is Mk5s or Mk5, depending on the passport, and the unit
                // settings come from the unit settings control.
                controllerReport = await ClsContReport.CreateAsync(udpSender,
                    GetAppSettings(), ucUnitSettings1.UnitSettings, passport.IsMk5s ? telvedor.eControllerType.Mk5s : telvedor.eControllerType.Mk5, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                tabControlMain.Enabled = true;
                return;
            }

            controllerReport.SaveInExcel();

            tabControlMain.Enabled = true;
        }

        #endregion

        #region UPGRADE CONTROLLER

        /// <summary>
        /// Runs the upgrade as a chain of steps: check databases, upload the controller, fill out
        /// the family, get the family passport, show both passports, compare, and show a summary.
        /// Then it either downloads to the controller or offers to save a file. Any step that
        /// returns false stops the chain, and each stop enables the tab control again and clears
        /// the wait cursor.
        /// </summary>
        private async void btnUpgradeController_Click(object sender, EventArgs e)
        {
            try
            {
                #region Check Databases
                // The database check runs before the form is locked, so a failure there leaves the
                // form unchanged.
                if (!Upgrade_CheckDatabases())
                    return;
                #endregion

                tabControlMain.Enabled = false;
                this.UseWaitCursor = true;

                #region upload controller
                (bool IsOk, downloadBlocks blocks) = await Upgrade_UploadControllerAsync();
                if (!IsOk)
                {
                    tabControlMain.Enabled = true;
                    this.UseWaitCursor = false;
                    return;
                }
                #endregion

                #region General
                if (!Upgrade_FillOutFamily(false, blocks))
                {
                    tabControlMain.Enabled = true;
                    this.UseWaitCursor = false;
                    return;
                }
                if (!Upgrade_GetFamilyPassport(false, out var cModel))
                {
                    tabControlMain.Enabled = true;
                    this.UseWaitCursor = false;
                    return;
                }
                if (!Upgrade_ShowPassports(blocks.passport, cModel))
                {
                    tabControlMain.Enabled = true;
                    this.UseWaitCursor = false;
                    return;
                }

                if (!Upgrade_Compare(false, blocks, out var ArgumentsOut))
                {
                    tabControlMain.Enabled = true;
                    this.UseWaitCursor = false;
                    return;
                }
                Upgrade_ShowCompareSummary(blocks, ArgumentsOut);
                // When the compare result cannot be downloaded, only saving to a file is offered,
                // labelled "CONTAINS ERRORS". No and Cancel both end without saving.
                if (!ArgumentsOut.CanBeDownloaded)
                {
                    if (MessageBox.Show("Upgrade contains errors.\nIt can not be downloaded to a controller.\nDo you want to save it to a file?", "Upgrade contains errors",
                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        if (!Upgrade_DownloadToFile(ArgumentsOut, "CONTAINS ERRORS"))
                        {
                            tabControlMain.Enabled = true;
                            this.UseWaitCursor = false;
                            return;
                        }
                    }
                }
                else
                {
                    if (!await Upgrade_DownloadToControllerAsync(ArgumentsOut))
                    {
                        tabControlMain.Enabled = true;
                        this.UseWaitCursor = false;
                        return;
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // After an exception, control falls through to the lines below, so the form is
                // unlocked on this path too.
                MessageBox.Show("Failed to upgrade:\n" + ex.Message);
            }
            tabControlMain.Enabled = true;
            this.UseWaitCursor = false;
        }
        #endregion
    }
}
