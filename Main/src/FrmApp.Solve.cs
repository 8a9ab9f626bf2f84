/*
 * Builds the data for a controller download and checks it first. GetDriveIdentifier reads an
 * identifier from the controller over FTP and UDP, and GetBearerTokenAsync fetches an OAuth 2.0
 * client-credentials token. CheckMPLOTI and InvalidFOCombinations check the configuration, and
 * Solve fills a ClsSolution from the form controls before handing it to Family.Solve.
 * FillOutServiceConnect then copies that solution, the merged answer dictionary and form state
 * into ServiceConnectXml. Solve should run before FillOutServiceConnect, because Solve may write a
 * new GUID into tbGUID and that box is what the record receives.
 */
using obritia.be.Mk5LibCom;
using telvedor;
using telvedor.Common.ProductLicence;
using telvedor.sql;
using telvedor.Tc5;
using Main.Forms;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using MessageBox = System.Windows.Forms.MessageBox;

namespace Main;

public partial class FrmApp : Form, IMainForm
{
    /// <summary>
    /// Returns an empty string when either connection attempt fails. Because of the short-circuit
    /// &amp;&amp;, UDP is only tried after FTP succeeds.
    /// </summary>
    private async Task<string> GetDriveIdentifier()
    {
        string driveIdentifier = string.Empty;

        if (TryToConnectFTP() && TryToConnectUDP())
        {
            // The reply must hold at least 8 bytes, read as two little-endian 32-bit words.
            byte[] l = await LicenseDownloadSector.GetDriveIdentifierFromControllerAsync(udpSender, (int)tbVSDtimeout.Value);
            var l0 = BitConverter.ToUInt32(l, 0);
            var l1 = BitConverter.ToUInt32(l, 4);

            // Each 32-bit word is split into its low and high 16-bit halves, and each half is
            // byte-swapped, giving four numbers in word order.
            var t = new ushort[] { SwapBytes((ushort)(l0 & 0xFFFF)), SwapBytes((ushort)(l0 >> 16)), SwapBytes((ushort)(l1 & 0xFFFF)), SwapBytes((ushort)(l1 >> 16)) };
            // Example: t = {12, 345, 6789, 7} gives "S001203456789-7". D4 pads to at least four
            // digits, so a value above 9999 widens its field, and the last value is not padded.
            driveIdentifier = $"S{t[0]:D4}{t[1]:D4}{t[2]:D4}-{t[3]}";
        }
        return driveIdentifier;
    }
    // Hulpmethode om bytes om te keren
    private static ushort SwapBytes(ushort value)
    {
        // Exchanges the high and low byte, for example 0x1234 becomes 0x3412. The cast drops the
        // bits shifted past 16.
        return (ushort)((value << 8) | (value >> 8));
    }

    /// <summary>
    /// Sends the client-credentials form post. A non-success status throws HttpRequestException,
    /// and a body without an access_token property returns null.
    /// </summary>
    private async Task<string?> GetBearerTokenAsync(
    string tokenUrl,
    string clientId,
    string clientSecret,
    string? scope = null)
    {
        using var client = new HttpClient();

        var pairs = new List<KeyValuePair<string, string>>
    {
        new("grant_type", "client_credentials"),
        new("client_id", clientId),
        new("client_secret", clientSecret)
    };
        // The scope pair is only sent when a non-empty scope is given.
        if (!string.IsNullOrEmpty(scope))
            pairs.Add(new("scope", scope));

        using var content = new FormUrlEncodedContent(pairs);
        var response = await client.PostAsync(tokenUrl, content);
        response.EnsureSuccessStatusCode();

        var json = await response.Content.ReadAsStringAsync();
        var jObj = Newtonsoft.Json.Linq.JObject.Parse(json);
        return jObj["access_token"]?.ToString();
    }

    /// <summary>
    /// For each digital output, looks for a FieldMPLink whose UInt16Value equals the output's MPL
    /// value. The search covers every SDO field of the general settings first, then of the special
    /// alarms. It stops at the first active output with no match, shows its message and returns
    /// false. On success message is empty.
    /// </summary>
    private bool CheckMPLOTI(out string message)
    {
        foreach (aClsBaseFunction baseFunction in Family.Source.Hardware.GetAllBaseFunctions())
        {
            if (baseFunction is ClsBFDigOut)
            {
                ushort uInt16Value = baseFunction.MPL.UInt16Value;
                bool found = false;
                foreach (ClsFuncGenSett genSetting in Family.Source.GenSettings.Nodes)
                {
                    foreach (ClsSdo sdo in genSetting.Nodes)
                    {
                        foreach (aClsField field in sdo.GetFields().Values)
                        {
                            if (field is FieldMPLink fieldMPLink && fieldMPLink.UInt16Value == uInt16Value)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (found)
                        {
                            break;
                        }
                    }
                    if (found)
                    {
                        break;
                    }
                }
                // This loop also runs when the general settings already matched, but the found
                // checks end it after the first SDO.
                foreach (ClsFuncSpecAlarm specialAlarm in Family.Source.SpecialAlarms.Nodes)
                {
                    foreach (ClsSdo sdo in specialAlarm.Nodes)
                    {
                        foreach (aClsField field in sdo.GetFields().Values)
                        {
                            if (field is FieldMPLink fieldMPLink && fieldMPLink.UInt16Value == uInt16Value)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (found)
                        {
                            break;
                        }
                    }
                    if (found)
                    {
                        break;
                    }
                }
                // Outputs whose status is NotActive are skipped, so they may have no reference at
                // all.
                if (baseFunction.Status != (byte)telvedor.Common.Constants.Listings.Status.NotActive && !found)
                {
                    message = $"No reference in general settings or special alarms for active digital output [{uInt16Value}: {baseFunction.Name}]";
                    MessageBox.Show(message, "Solve Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
        }
        message = string.Empty;
        return true;
    }

    private bool Solve(out ClsSolution solution, out Dictionary<string, string> FFvDic, ProgressBar pBar)
        => Solve(out solution, out FFvDic, pBar, false);

    /// <summary>
    /// Runs the steps in order and returns false at the first failure, usually after showing a
    /// message box. FFvDic stays null if it fails before the dictionaries are built.
    /// </summary>
    private bool Solve(out ClsSolution solution, out Dictionary<string, string> FFvDic, ProgressBar pBar, bool continueOnError)
    {
        solution = new ClsSolution();
        FFvDic = null;

        // No model is selected. The message says whether MODEL is missing from the product data or
        // names a model that no loaded database has.
        if (cbModel.SelectedIndex < 0)
        {
            if (productOrServiceConnectFFVs == null || !productOrServiceConnectFFVs.ContainsKey("MODEL") || productOrServiceConnectFFVs["MODEL"] == null)
            {
                MessageBox.Show("Serial number XML data does not contain MODEL!", "Incomplete XML", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                MessageBox.Show("Model " + productOrServiceConnectFFVs["MODEL"] + " doesn't exist in any loaded database!");
            }
            return false;
        }

        FFvDic = GetCurrFFVDict(true);
        if (FFvDic == null)
        {
            return false;
        }
        Dictionary<string, string> currParamDic = GetCurrParamDic(true);
        if (currParamDic == null)
        {
            return false;
        }
        // The parameter entries are merged into the FFV dictionary, and Dictionary.Add throws if a
        // parameter key already exists there.
        foreach (KeyValuePair<string, string> item in currParamDic)
        {
            FFvDic.Add(item.Key, item.Value);
        }
        // The solution is only filled and solved when the family state is ready_for_dl. Any other
        // state shows the current state and returns false.
        if (Family.Source.State == eFamilyState.ready_for_dl)
        {
            solution.Setmodel(cbModel.Text, CurrModelGen.Gen);
            solution.SetDatabaseVersion(activeDb.Info.Edition, activeDb.Info.Revision);
            solution.SetAnswers(FFvDic);
            // An empty GUID box gets a new GUID written back into it, so later reads of tbGUID,
            // such as in FillOutServiceConnect, see the same value. A non-empty box must hold a
            // parseable GUID, or the Guid constructor throws.
            if (tbGUID.Text.Equals(""))
            {
                solution.DGuid = Guid.NewGuid();
                tbGUID.Text = solution.DGuid.ToString();
            }
            else
            {
                solution.DGuid = new Guid(tbGUID.Text);
            }
            solution.SerialNumber = txtSerialNumberManualDownload.Text;
            // The three language combo boxes always fill the first three slots, in order, even
            // when they repeat.
            solution.DLangs.Clear();
            solution.DLangs.Add(((ClsLanguage)cbLanguage1.SelectedItem).Code);
            solution.DLangs.Add(((ClsLanguage)cbLanguage2.SelectedItem).Code);
            solution.DLangs.Add(((ClsLanguage)cbLanguage3.SelectedItem).Code);
            ClsModel clsModel = Family.Models[CurrModel.Model, CurrModelGen.Gen];
            if (clsModel != null && !clsModel.Master.Code.StartsWith("F"))
            {
                // Guaranteed languages are only added when the model's master code does not start
                // with "F". "; " is normalised to ";" before splitting, so "EN; NL" yields "EN"
                // and "NL". Unknown keys and languages already in the list are skipped.
                foreach (string key in tbGuaranteedLanguages.Text.Replace("; ", ";").Split(';'))
                {
                    ClsLanguage clsLanguage = tc5.Languages.Find(key);
                    if (clsLanguage != null && !solution.DLangs.Contains(clsLanguage.Code))
                    {
                        solution.DLangs.Add(clsLanguage.Code);
                    }
                }
            }
            if (isSpeci5)
            {
                solution.SetTestLanguage(TestLanguage);
            }
            else if (Family.Source.App.Hardware.TestSettings)
            {
                // Falls back to "Dutch" when the chosen test language is not found, and aborts
                // only if that is missing too.
                ClsLanguage testLanguage = tc5.Languages.Find(cboTestLanguage.Text);
                if (testLanguage == null)
                {
                    testLanguage = tc5.Languages.Find("Dutch");
                }
                if (testLanguage == null)
                {
                    MessageBox.Show("Test Language not set in the program options!");
                    return false;
                }
                solution.SetTestLanguage(testLanguage);
                solution.SetTestTime(Convert.ToUInt16(nmrTestTime.Value));
                AddMessage("Testtime = " + nmrTestTime.Value);
                // A zero test time in "Special test" mode only warns. The solve still continues.
                if (nmrTestTime.Value <= 0m && cboTestMode.Text == "Special test")
                {
                    MessageBox.Show("Testsettings is wrong configured:\nSpecial Test\nTest Time = " + nmrTestTime.Value);
                }
            }
            // tbUnits is parsed into datasetUnits first, so SolveUnits returns the current text's
            // units unless test units are enabled.
            datasetUnits.FromString(tbUnits.Text);
            var solveUnits = SolveUnits;
            if (solveUnits != null)
            {
                solution.SetAnalUnits(solveUnits);
            }
            else if (Family.Source.App.Hardware.AnalInputUnits)
            {
                MessageBox.Show("No units selected", "Selection Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            solution.SetAnalUnitsTest(datasetTestUnits);
            if (cbInfoText.SelectedIndex >= 0 && cbInfoText.SelectedItem is ClsHelpText)
            {
                solution.HelpText = ((ClsHelpText)cbInfoText.SelectedItem).Value;
                // For an Mk5s family an empty help text becomes a single space, while other
                // families keep the empty string.
                solution.HelpText = ((solution.HelpText == string.Empty && Family.FamilyType == eFamilyType.Mk5s) ? " " : solution.HelpText);
            }
            string message = "";
            // The forbidden combination check runs on the filled solution before Family.Solve, and
            // its message explains the rejection.
            if (!Family.InvalidFOCombinations.Check(solution, out message))
            {
                MessageBox.Show(message);
                return false;
            }
            if (Family.Solve(solution, pBar, continueOnError))
            {
                AddMessage("Family solved");
            }
            else
            {
                return false;
            }
        }
        else
        {
            MessageBox.Show("Family is not ready for download!\n\nFamily status = " + Family.Source.State, "Wrong Family status", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return false;
        }
        return true;
    }

    /// <summary>
    /// The units a solve uses and the service record names: the test units when they are enabled,
    /// so that the units just parsed from tbUnits are not used; else datasetUnits.
    /// </summary>
    private ClsSdoAnaInputUnit SolveUnits => cbUseTestUnits.Checked && datasetTestUnits != null ? datasetTestUnits : datasetUnits;

    /// <summary>
    /// Copies solution and form data into ServiceConnectXml. It returns true without doing anything
    /// when ServiceConnectXml is null. Any exception shows a message box and returns false, which
    /// can leave the record partly filled.
    /// </summary>
    private bool FillOutServiceConnect(bool download, ClsSolution solution, Dictionary<string, string> ffvDic)
    {
        try
        {
            if (ServiceConnectXml != null)
            {
                ServiceConnectXml.FFvDic = ffvDic;
                ServiceConnectXml.SoftwareFamily = ((Family == null) ? "N/A" : Family.Source.Name);
                ServiceConnectXml.SoftwareProgram = ((Family == null) ? "N/A" : Family.Source.App.FileNameAndDescription);
                // A non-download run is marked by the " Fake Download" suffix on the program name.
                ServiceConnectXml.downloadprogram = Application.ProductName + " v" + Application.ProductVersion + (download ? "" : " Fake Download");
                ServiceConnectXml.Data_Core = dc5.History.Version.ToString();
                ServiceConnectXml.Text_Core = tc5.Info.Edition + "." + tc5.Info.Revision;
                ServiceConnectXml.guid = tbGUID.Text;
                ServiceConnectXml.newGUID = "0";
                ServiceConnectXml.serialnumber = txtSerialNumberManualDownload.Text;
                ServiceConnectXml.shoporder = txtSerialNumberManualDownload.Text;
                ServiceConnectXml.generation = ((CurrModelGen == null) ? "" : CurrModelGen.Gen.ToString());
                ServiceConnectXml.model = cbModel.Text;
                ServiceConnectXml.dbGuid = activeDb.Info.Guid;
                ServiceConnectXml.dbName = activeDb.Info.Name;
                ServiceConnectXml.dbVersion = activeDb.Info.Edition + "." + activeDb.Info.Revision;
                // Only a non-download run sets the start and end times here, both to the current
                // moment.
                if (!download)
                {
                    ServiceConnectXml.startTime = DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString();
                    ServiceConnectXml.endTime = DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString();
                }
                // If reading OrigFileName throws, the file name is recorded as "Unknown" and
                // filling continues.
                try
                {
                    ServiceConnectXml.dbFileName = activeDb.OrigFileName;
                }
                catch
                {
                    ServiceConnectXml.dbFileName = "Unknown";
                }
                ServiceConnectXml.languages = new List<string>();
                // Language codes "XX" are left out of the record, and the other codes keep the
                // solution's order.
                foreach (string dLang in solution.DLangs)
                {
                    if (dLang != "XX")
                    {
                        ServiceConnectXml.languages.Add(dLang);
                    }
                }
                ServiceConnectXml.selectedUnitCodes = SolveUnits.ToProdConnString();
                // Sector 0 of the controller is only read for a real download, otherwise the MAC
                // address is "N/A".
                ServiceConnectXml.MacAddress = (download ? Mk5FtpSender.GetSector0().MAC_address : "N/A");
                Mk5LicenceType requiredMk5LicenceType = GetRequiredMk5LicenceType(Family.Source.App, ffvDic);
                // The licence field is only set when the required licence type is non-zero, so it
                // keeps its earlier value otherwise.
                if (requiredMk5LicenceType != 0)
                {
                    ServiceConnectXml.eqLicence = EnumHelper.GetDescription(requiredMk5LicenceType);
                }
                // The test check boxes are recorded as "1" or "0".
                ServiceConnectXml.relaisTestActive = (cbRelaisTest.Checked ? "1" : "0");
                ServiceConnectXml.expansionTestActive = (cbExpansionTest.Checked ? "1" : "0");
                ServiceConnectXml.sensorTestActive = (cbSensorTest.Checked ? "1" : "0");
                ServiceConnectXml.disconnectAnalogSensorActive = (cbNoAnalogSensBeforeTest.Checked ? "1" : "0");
                ServiceConnectXml.oneByOneSensorTestActive = (cbSensorOneByOneTest.Checked ? "1" : "0");
            }
        }
        catch (Exception ex)
        {
            ffvDic = null;
            MessageBox.Show(ex.Message, "Solve Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return false;
        }
        return true;
    }
}
