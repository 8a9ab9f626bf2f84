/*
 * Builds a PNV product record for the connected controller, writes it as XML into the configured
 * output folder and posts it over HTTP to whichever of two configured servers answers a ping; a
 * failed upload then sets the controller inoperative. It also creates and downloads a product
 * licence keyed on the controller's MAC address. It updates the COP by copying an OS sector into
 * an ldr file and running boot-to-run, and it downloads hardware test programs by swapping ldr
 * files for a while. Most steps report a success flag and a message instead of throwing, and
 * callers show the message only when it is non-empty. The COP and test-program paths share the ldr
 * folder and its backups, and AutoBootToRun needs a memory map, the boot-to-run listener and an
 * FTP connection, in that order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;
using obritia.be.Mk5LibCom;
using telvedor;
using telvedor.Common;
using telvedor.Common.ProductLicence;
using telvedor.Ixnera;
using Main.Classes;
using Main.UserControls;
using Main.Forms;
using System.Drawing.Drawing2D;
using NPOI.SS.Formula.Functions;
using System.Reflection.Emit;
using System.Net.Http.Headers;
using ServiceFileUploader.Contracts;

namespace Main
{
    public partial class FrmApp : Form, IMainForm
    {
        /// <summary>
        /// Copies the header fields and one item per input component, then appends the logic
        /// controller as a last item whose properties come from the passport and sector 0. Any
        /// exception, such as a null components array or material description, comes back as a
        /// false result carrying the partly filled product and the exception text.
        /// </summary>
        private (bool Success, ProductOut Out, String Message) CreateNewPnvProduct(ProductIn PnvProductIn)
        {
            ProductOut PnvProduct = new ProductOut();

            try
            {
                Mk5Passport passport = Mk5FtpSender.GetPassportWithIncompleteTestIOs();
                Sector0 sector0 = Mk5FtpSender.GetSector0();
                // Both controller reads must succeed, and the check comes before any field is set,
                // so on this path the returned product is still empty.
                if (passport is null || sector0 is null)
                    return (false, PnvProduct, "Unable to retrieve controller passport.");
                PnvProduct.VendorCode = 75517;
                PnvProduct.VendorName = "Example Controls Ltd";
                PnvProduct.Description = PnvProductIn.name;
                PnvProduct.Version = PnvProductIn.version;
                // The timestamp is local time at the moment the record is built.
                PnvProduct.DateAndTime = DateTime.Now;
                PnvProduct.SerialNumber = PnvProductIn.serialnumber;
                // The item number is the run of leading digits of the material description, so
                // "12345 Panel" gives "12345"; a description that does not start with a digit
                // matches nothing and gives an empty item number.
                PnvProduct.ItemNumber = Regex.Match(PnvProductIn.materialdescription, "^\\d+").ToString();

                List<ProductOutItem> ProductItems = new List<ProductOutItem>();

                // Components keep their input order, and the controller item is added after the
                // loop, so it is always the last element of Components.
                for (int i = 0; i < PnvProductIn.components.Length; i++)
                {
                    ProductOutItem PnvProductItem = new ProductOutItem();
                    PnvProductItem.ItemNumber = PnvProductIn.components[i].ac;
                    PnvProductItem.ItemDescription = PnvProductIn.components[i].name;
                    PnvProductItem.SerialNumber = PnvProductIn.components[i].sn;
                    ProductItems.Add(PnvProductItem);
                }

                // Logic Controller as Item

                ProductOutItem LogicControllerItem = new ProductOutItem();

                // Only the file name of the passport's database path is kept, so "C:\db\plant.db"
                // becomes "plant.db".
                LogicControllerItem.ItemNumber = Path.GetFileName(passport.DbFileName);
                LogicControllerItem.ItemDescription = $"{passport.Dbname} Ed: {passport.DbEdition} Rev: {passport.DbRevision}";
                LogicControllerItem.Properties = new ProductOutItemProperty[]
                {
                    new ProductOutItemProperty {name = ProductOutItemPropertyName.MAC, Value = sector0.MAC_address},
                    new ProductOutItemProperty {name = ProductOutItemPropertyName.Model, Value = passport.Modelname},
                    new ProductOutItemProperty {name = ProductOutItemPropertyName.Generation, Value = passport.Generation},
                    new ProductOutItemProperty {name = ProductOutItemPropertyName.DownloadDate, Value = passport.DownloadDate.ToString()},
                    new ProductOutItemProperty {name = ProductOutItemPropertyName.OSVersion, Value = passport.Osnumber},
                    new ProductOutItemProperty {name = ProductOutItemPropertyName.Application, Value = passport.Appnumber},
                    new ProductOutItemProperty {name = ProductOutItemPropertyName.WebApplication, Value = passport.Webappnumber}
                };
                ProductItems.Add(LogicControllerItem);

                PnvProduct.Components = ProductItems.ToArray();
                return (true, PnvProduct, "");

            }
            catch (Exception ex)
            {
                return (false, PnvProduct, ex.Message);
            }
        }

        /// <summary>
        /// Checks that the output folder is set and exists and that a serial number has been typed,
        /// then serializes the product to "&lt;serial&gt;.xml" in that folder. The file name comes
        /// from the manual-download serial text box, not from the product's SerialNumber, and
        /// FileMode.Create overwrites an existing file of the same name.
        /// </summary>
        private (bool Success, string FileName, String Message) CreateNewPnvFile(ProductOut PnvProduct)
        {
            try
            {
                if (string.IsNullOrEmpty(settingsHandler.ExtraSettings.PnvOutputFolder))
                {
                    return (false, "", "PNV Output Folder is not set. Please check the Program Settings.");
                }

                if (!Directory.Exists(settingsHandler.ExtraSettings.PnvOutputFolder))
                {
                    return (false, "", "PNV Output Folder does not exist: " + settingsHandler.ExtraSettings.PnvOutputFolder);
                }

                if (string.IsNullOrEmpty(txtSerialNumberManualDownload.Text))
                {
                    return (false, "", "Serial Number is missing. Please fill in a valid Serial Number.");
                }

                // With folder D:\pnv and serial 1234 the path is D:\pnv\1234.xml; the text is used
                // as typed, so characters that are not allowed in file names end in the catch
                // below.
                string FilePath = Path.Combine(settingsHandler.ExtraSettings.PnvOutputFolder, $"{txtSerialNumberManualDownload.Text}.xml");

                // Create XML serializer and serialize the class.
                XmlSerializer Serializer = new XmlSerializer(typeof(ProductOut));

                using (FileStream Stream = new FileStream(FilePath, FileMode.Create))
                {
                    Serializer.Serialize(Stream, PnvProduct);

                    // Returning inside the using block still disposes the stream, so the file is
                    // closed before the caller gets its path.
                    return (true, FilePath, "PNV file created successfully");
                }
            }
            catch (Exception ex)
            {
                return (false, "", ex.Message);
            }
        }

        /// <summary>
        /// Returns true once the request body has been written and the response has been requested
        /// asynchronously, so true says nothing about the server's answer; that answer reaches the
        /// callback later, on a thread-pool thread. False means no server answered a ping or an
        /// exception was thrown while the request was built or sent, with the reason in message.
        /// </summary>
        private bool UploadPnvFile(string path, Action<HttpWebResponse> callback, out string message)
        {
            message = string.Empty;
            try
            {
                // The ping check picks the target server and fills message when neither server
                // answers.
                if (GetMontovaServerIP(out IPAddress ip, out message))
                {
                    string csn = "CLIENT_SERIAL_NUMBER";
                    string category = "TestEqualizer";

                    // untill a solution is found, we have to pass the username and password as empty strings
                    string UserName = "";
                    string Password = "";

                    string WebMethod = "http://" + ip.ToString() + "/HTTP?" + "csn=" + csn + "&category=" + category + "&filename=" + path;
                    HttpWebRequest WebRequest = (HttpWebRequest)System.Net.WebRequest.Create(WebMethod);
                    WebRequest.Method = "POST";
                    WebRequest.ContentType = "text/xml";

                    WebRequest.Credentials = new NetworkCredential(UserName, Password);

                    FileInfo fileInformation = new FileInfo(path);
                    // ContentLength is set from the file size before the body is written, and the
                    // number of bytes written must match it, so the file must not change between
                    // these steps.
                    WebRequest.ContentLength = fileInformation.Length;

                    using (Stream requestStream = WebRequest.GetRequestStream())
                    {
                        byte[] bdata = File.ReadAllBytes(path);
                        requestStream.Write(bdata, 0, bdata.Length);
                    }

                    // The completion handler turns every outcome into exactly one callback call: a
                    // normal response, the response carried by a WebException, or null when there
                    // is none.
                    WebRequest.BeginGetResponse((Result) =>
                    {
                        // The response (null when no answer came) is disposed right after the
                        // callback returns, so the callback must not keep it.
                        HttpWebResponse response;
                        try
                        {
                            response = (HttpWebResponse)WebRequest.EndGetResponse(Result);
                        }
                        catch (WebException ex) when (ex.Response is HttpWebResponse)
                        {
                            response = (HttpWebResponse)ex.Response;
                        }
                        catch (Exception)
                        {
                            response = null;
                        }
                        using (response)
                        {
                            callback?.Invoke(response);
                        }

                    }, null);

                    message = "Http POST sent successful";
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Counts only status 200 as success. Any other status, or a null response, shows a warning
        /// and then tries to set the controller inoperative, and a failure of that attempt is
        /// reported too. Only the status code is read, so nothing here keeps the response beyond
        /// the call.
        /// </summary>
        private async Task UploadPnvFileCallbackAsync(HttpWebResponse Response)
        {
            if (Response?.StatusCode == HttpStatusCode.OK)
            {
                MessageBox.Show("PNV file successfully uploaded.", "Upload PNV File", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show("PNV file upload failed.", "Upload PNV File", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                (bool Success, String Message) = await this.SetControllerInoperativeAsync();
                if (!Success)
                {
                    MessageBox.Show("Could not set controller inoperative: " + Message, "Set Controller inoperative", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        private bool GetMontovaServerIP(out IPAddress IP, out string message)
        {
            IP = new IPAddress(new byte[4]);
            message = string.Empty;

            // Parsing happens outside the try, so a malformed server setting throws to the caller
            // instead of giving false; in UploadPnvFile that exception lands in its own catch.
            IPAddress Host1 = IPAddress.Parse(Properties.Settings.Default.PnvServer1);
            IPAddress Host2 = IPAddress.Parse(Properties.Settings.Default.PnvServer2);
            try
            {
                Ping ping1 = new Ping();
                // Send blocks the calling thread until a reply or a timeout, so two silent servers
                // hold it for both waits.
                PingReply reply1 = ping1.Send(Host1);

                if (reply1.Status == IPStatus.Success)
                {
                    IP = Host1;

                    return true;
                }
                else
                {
                    Ping ping2 = new Ping();
                    PingReply reply2 = ping2.Send(Host2);

                    if (reply2.Status == IPStatus.Success)
                    {
                        IP = Host2;

                        return true;
                    }
                    else
                    {
                        message = "Could not ping the Montova servers.";

                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                message = "Could not ping the Montova servers: " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Maps the product number to one of three licence classes and casts licenceType to that
        /// product's own licence-type enum. Each licence gets a new GUID, the given serial, the
        /// current time and the same fixed user. Any other product number throws, and
        /// DownloadPnvProductLicenceAsync turns that into a failure message.
        /// </summary>
        private IProductLicence CreateProductLicence(int product, int licenceType, String serial)
        {
            ProductUser user;
            switch ((Product)product)
            {
                case Product.AirConnect:
                    user = new ProductUser("PDP5", "PDP5", 0, Product.AirConnect);
                    return new AirConnectLicence(user, Guid.NewGuid().ToString(), serial, (AirConnectLicenceType)licenceType, DateTime.Now, false, 0);
                case Product.Mk5:
                    user = new ProductUser("PDP5", "PDP5", 0, Product.Mk5);
                    return new Mk5Licence(user, Guid.NewGuid().ToString(), serial, (Mk5LicenceType)licenceType, DateTime.Now, false, 0);
                case Product.CTS:
                    user = new ProductUser("PDP5", "PDP5", 0, Product.CTS);
                    return new CTSLicence(user, Guid.NewGuid().ToString(), serial, (CTSLicenceType)licenceType, DateTime.Now, false, 0);
                default:
                    throw new Exception(String.Format("Unable to create licence: Product type {0} is unknown.", product));
            }
        }

        /// <summary>
        /// Needs both sector 0 and the passport; it then sets the controller inoperative, builds
        /// the licence from the definition chosen by the material description, downloads it and
        /// makes the controller operative again. Every failure is thrown inside the try and
        /// returned as false with the "Unable to download licence: " prefix.
        /// </summary>
        private async Task<(bool Success, String Message)> DownloadPnvProductLicenceAsync(String ipAddress, ProductIn pnvProductIn)
        {
            try
            {
                Sector0 sector0 = Mk5FtpSender.GetSector0();
                Mk5Passport passport = Mk5FtpSender.GetPassportWithIncompleteTestIOs();
                if (sector0 is not null && passport is not null)
                {
                    (bool Success, String Message) = await SetControllerInoperativeAsync();
                    if (Success)
                    {
                        PnvProductLicenseDefinitions PnvProductLicenseDefinitions = new PnvProductLicenseDefinitions();
                        // The same leading-digit match as in CreateNewPnvProduct selects the
                        // definition, so "12345 Panel" looks up "12345".
                        PnvProductLicenseDefinition PnvProductLicenseDefinition = PnvProductLicenseDefinitions.GetPnvProductLicenseDefinition(Regex.Match(pnvProductIn.materialdescription, "^\\d+").ToString());
                        // The MAC address read from sector 0 becomes the licence serial.
                        IProductLicence ProductLicence = CreateProductLicence(PnvProductLicenseDefinition.Product, PnvProductLicenseDefinition.LicenceType, sector0.MAC_address);
                        DownloadProductLicence(ipAddress, ProductLicence, passport);
                        // Only a true reply counts; false is turned into an exception so it
                        // reaches the same failure message as the other steps.
                        bool success = await udpSender.MakeOperativeAsync(true);
                        if (success)
                            return (true, "");
                        else
                            throw new Exception("Controller refused to go operative.");
                    }
                    else
                    {
                        throw new Exception(Message);
                    }
                }
                else
                    throw new Exception("Could not retrieve passport.");
            }
            catch (Exception ex)
            {
                return (false, "Unable to download licence: " + ex.Message);
            }
        }
        /// <summary>
        /// Reads the COP version from the selected controller through the configured network card,
        /// maps its major number to an ldr file in the ldr folder and adds ".bu" for the backup
        /// path. A failed version read returns false with an empty message, while a major number
        /// with no mapping gives "incorrect COP Version".
        /// </summary>
        private (bool Success, String LdrFile, String LdrFileBackup, String Message) GetLdrFilePaths()
        {
            IPAddress ip = ScanListener.GetIpOfNetworkCard(settingsHandler.ExtraSettings.CardName);
            (bool success, Version copVersion, Mk5LibCom.COP.COPUpdate copUpdate, String message) = Mk5LibCom.COP.COPVersion.GetCOPVersionFromController(this, lbSelectedController.Text, ip.ToString());
            if (!success)
            {
                return (false, "", "", "");
            }

            if (!Mk5LibCom.COP.COPVersion.COPFileNameToLdrFile.ContainsKey(copVersion.Major))
            {
                return (false, "", "", "incorrect COP Version");
            }

            string LdrFilePath = Path.Combine(ldrFolderPath, Mk5LibCom.COP.COPVersion.COPFileNameToLdrFile[copVersion.Major]);
            // For C:\ldr\x.ldr the backup path is C:\ldr\x.ldr.bu, next to the file itself.
            string ldrFileMemoryMapBackup = LdrFilePath + ".bu";

            return (true, LdrFilePath, ldrFileMemoryMapBackup, "");
        }

        /// <summary>
        /// Works out the paths again from the controller's COP version, so the controller must
        /// still answer; false means the read or the mapping failed and nothing was restored.
        /// </summary>
        private bool RestoreLdrFile()
        {
            (bool Success, String LdrFile, String LdrFileBackup, _) = GetLdrFilePaths();
            if (!Success)
                return false;

            Classes.LdrFiles.RestoreFile(LdrFile, LdrFileBackup);
            return true;
        }

        /// <summary>
        /// Reads the OS sector block named by the memory map into files in the ldr folder and
        /// copies the first resulting file over ldrFile. Only a first file that exists and is
        /// non-empty is accepted; a missing or empty file and a failed copy each return a message
        /// asking the user to retry.
        /// </summary>
        private (bool Success, String Message) CopySectorFile(String ldrFile, ClsMemoryMap memMap)
        {
            ClsSectorBlock currentFileSectorBlock = memMap.GetSectorBlock(eSectorBlockType.os);
            // The count of 1 asks for a single sector from the start of the OS block; the
            // discarded out values are not needed here.
            int sectorCount = Mk5FtpSender.CreateAndMergeFilesFromSectors(ldrFolderPath, memMap, currentFileSectorBlock.StartPos, 1, true, out var _, out var filepaths, out var _);
            // The sector count is tested first, so filepaths[0] is only read once at least one
            // sector was produced.
            if (sectorCount > 0 && File.Exists(filepaths[0]) && new FileInfo(filepaths[0]).Length > 0)
            {
                try
                {
                    File.Copy(filepaths[0], ldrFile, true);
                }
                catch (Exception)
                {
                    return (false, "Can't copy sector file\n\rPlease try again");
                }
            }
            else
            {
                return (false, "Can't create sector file\n\rPlease try again");
            }

            return (true, "");
        }

        /// <summary>
        /// Chooses a fixed memory map by COP major version, with two majors sharing one map; any
        /// other major throws MemoryMapNotFoundException.
        /// </summary>
        private ClsMemoryMap GetFixedMemoryMap(Version copVersion)
        {
            switch (copVersion.Major)
            {
                case 16007:
                    return dc5.MemoryMaps["1900524504"];

                case 15067:
                case 21113:
                    return dc5.MemoryMaps["1900524505"];

                default:
                    throw new MemoryMapNotFoundException("Could not retrieve memory map");
            }
        }
        /// <summary>
        /// Resolves the ldr paths, gets a memory map by FTP or from the master module, checks the
        /// ldr file size, and copies the OS sector into the ldr file unless an interrupted update
        /// is being repaired. It then runs boot-to-run, reconnects, makes the controller operative
        /// and restores all ldr backups. It writes to fWait's label, so the wait form must exist
        /// before this is called, and each failing step returns at once with its own message, which
        /// may be empty.
        /// </summary>
        private async Task<(bool Success, String Message)> UpdateCOPVersionAsync(Version copVersion)
        {
            (bool Success, String LdrFile, String LdrFileBackup, String Message) = GetLdrFilePaths();
            if (!Success)
            {
                return (false, Message);
            }

            bool copStart = true;
            // A null map from FTP falls back to the map for the master module; if the master
            // module cannot be found, the update stops with an empty message.
            ClsMemoryMap memMap = GetMemoryMapByFtp();
            eMasterModule masterModule;
            if (memMap is null)
            {
                (Success, masterModule) = GetMasterModule();
                if (!Success)
                {
                    return (false, "");
                }
                memMap = dc5.MemoryMaps.GetMemoryMap(masterModule);
            }

            FileInfo fileInfo = new FileInfo(LdrFile);
            // An empty ldr file cannot be used, so the backup is restored and the user is asked to
            // retry.
            if (fileInfo.Length == 0)
            {
                RestoreLdrFile();
                return (false, "Ldr file is empty\n\rPlease try again");
            }

            // Math.Pow(2, 16) is 65536, so a file of 65536 bytes or less counts as left over from
            // an earlier update that stopped. Yes keeps that file and skips the sector copy, No
            // restores the backup and copies the sector again, and Cancel stops with an empty
            // message.
            if (fileInfo.Length <= Math.Pow(2, 16))
            {
                DialogResult answer = MessageBox.Show("Something went wrong with the previous COP update.\n\rMake sure the same controller is connected before repairing the COP!", "Repair Previous COP Update?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                switch (answer)
                {
                    case DialogResult.Yes:
                        copStart = false;
                        break;
                    case DialogResult.No:
                        RestoreLdrFile();
                        copStart = true;
                        break;
                    case DialogResult.Cancel:
                        return (false, "");
                }
            }

            // copStart is false only after Yes in the repair dialog.
            if (copStart)
            {
                (Success, Message) = CopySectorFile(LdrFile, memMap);
                if (!Success)
                {
                    return (false, Message);
                }
            }

            fWait.lblWaitingFor.Text = "Writing the COP to the controller";
            (Success, Message) = AutoBootToRun(memMap);
            if (!Success)
            {
                return (false, Message);
            }

            fWait.lblWaitingFor.Text = "Waiting for the controller to come alive";
            // The controller must answer over UDP after the reboot before it can be told to go
            // operative; both failures give the same message.
            if (!TryToConnectUDP())
            {
                return (false, "Can't set the controller operative!");
            }

            if (!await udpSender.MakeOperativeAsync(true))
            {
                return (false, "Can't set the controller operative!");
            }
            // Backups are restored only on this success path; each earlier return leaves the ldr
            // folder as it is.
            Classes.LdrFiles.RestoreAllFiles(ldrFolderPath, ldrFolderBuPath);
            MessageBox.Show("COP succesfully updated to version " + copVersion?.ToString(), "COP Update", MessageBoxButtons.OK, MessageBoxIcon.Information);
            AddMessage("COP Version Updated");
            return (true, "");
        }

        /// <summary>
        /// Disables the button while UpdateCOPAsync runs so a second update cannot start, and shows
        /// the returned message only when there is one; the success and restart flags are not used
        /// here.
        /// </summary>
        private async void BtnStartUpdateCOP_Click(object sender, EventArgs e)
        {
            btnStartUpdateCOP.Enabled = false;
            (bool success, bool requireRestart, string message) = await UpdateCOPAsync(true);
            if (!String.IsNullOrEmpty(message))
            {
                MessageBox.Show(message);
            }

            btnStartUpdateCOP.Enabled = true;
        }

        /// <summary>
        /// Refreshes the COP version labels from the library's version constants each time the tab
        /// is entered.
        /// </summary>
        private void TabUpdateCOP_Enter(object sender, EventArgs e)
        {
            lblCOPVersionSwipe.Text = $"Swipe: {Mk5LibCom.COP.COPVersion.SwipeCopVersion}";
            lblCOPVersionTouch3GOriginal.Text = $"Touch 3G (Original COP): {Mk5LibCom.COP.COPVersion.Touch3GCopVersion}";
            lblCOPVersionTouch3GUpdated.Text = $"Touch 3G (Updated COP): {Mk5LibCom.COP.COPVersion.Touch3GUpdateCopVersion_Touch4G}";
            lblCOPVersionTouch4GOriginal.Text = $"Touch 4G (Original COP): {Mk5LibCom.COP.COPVersion.Touch4GCopVersion}";
            lblCOPVersionTouch4GUpdated.Text = $"Touch 4G (Updated COP): {Mk5LibCom.COP.COPVersion.Touch3GUpdateCopVersion_Touch4G}";
        }
        /// <summary>
        /// Uses the controller selected in the list and the network card from the settings.
        /// </summary>
        private (bool Success, String Message) AutoBootToRun(ClsMemoryMap memMap)
        {
            return AutoBootToRun(memMap, lbSelectedController.Text, settingsHandler.ExtraSettings.CardName);
        }
        /// <summary>
        /// Restarts the boot-to-run listener, erases the OS sector named by the memory map,
        /// connects by FTP and sends a sector 0 reset. It then waits for the controller to come
        /// alive and stops the listener. Failure to start the listener or to see the controller
        /// return gives an empty message; the other failures carry text for the user.
        /// </summary>
        private (bool Success, String Message) AutoBootToRun(ClsMemoryMap memMap, String ip, String networkCard)
        {
            // Stopping first clears any listener still running before a new one is started.
            StopBootToRun();
            if (!StartBootToRun(networkCard))
            {
                return (false, "");
            }

            try
            {
                ClsSectorBlock currentSectorFileSectorBlock = memMap.GetSectorBlock(eSectorBlockType.os);
                Mk5FtpSender.EraseSectors(currentSectorFileSectorBlock.StartPos, 1);
            }
            catch (Exception)
            {
                return (false, "Can't erase sector file\n\rPlease try again");
            }

            try
            {
                if (!TryToConnectFTP(ip, networkCard))
                {
                    AddMessage("FTP connection failed");
                    return (false, "Can't connect with the controller\n\rPlease try again or check connection");
                }
                Mk5FtpSender.SendReset();
                AddMessage("Reset sector 0");
            }
            catch (Exception)
            {
                AddMessage("Can't reboot Controller");
                btnAutoStartBootToRun.Enabled = true;
                return (false, "Can't reboot the controller\n\rPlease try again or check connection");
            }

            if (!WaitAfterBootToRun())
            {
                return (false, "");
            }

            // The listener is stopped here only on success; failed paths leave it to the
            // StopBootToRun at the start of the next call.
            StopBootToRun();

            return (true, "");
        }

        /// <summary>
        /// When the "No_Power_Switched_Off" entry is absent, connects over UDP and shows the
        /// power-off or power-cycle dialog that resetType asks for. A failed connection or Abort in
        /// either dialog returns false. When the entry is present, or for any other resetType,
        /// nothing more is done and true is returned.
        /// </summary>
        private bool ResetAfterDownload(PowerResetType resetType)
        {
            //with all the old controllers, the only sollution is to simulate a power-off-on
            bool oldieboariebataba = Core5Funcs.Mk5trukenDoosContains("No_Power_Switched_Off");
            if (!oldieboariebataba)
            {
                if (!TryToConnectUDP())
                    return false;
                switch (resetType)
                {
                    case PowerResetType.PowerOff:
                        // The using block disposes the dialog even on the early return for Abort.
                        using (FrmSwitchPowerDown frm = new FrmSwitchPowerDown(settingsHandler.ExtraSettings.CardName, udpSender.ControllerIP))
                        {
                            var dr = frm.ShowDialog();
                            if (dr == DialogResult.Abort)
                                return false;
                        }
                        break;
                    case PowerResetType.PowerCycle:
                        using (FrmPowerCycleController frm = new FrmPowerCycleController(settingsHandler.ExtraSettings.CardName, udpSender.ControllerIP))
                        {
                            var dr = frm.ShowDialog();
                            if (dr == DialogResult.Abort)
                                return false;
                        }
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks the FTP connection, restores all ldr backups and runs boot-to-run for the
        /// selected controller. Any exception becomes a fixed message, and a failed FTP check ends
        /// with no message. The button stays disabled until the end so the run cannot be started
        /// twice.
        /// </summary>
        private void btnAutoStartBootToRun_Click(object sender, EventArgs e)
        {
            btnAutoStartBootToRun.Enabled = false;

            String message = "";
            // The form is created before the try so that finally can close it on every path, shown
            // or not.
            FrmWaiting frm = new("Auto Boot to Run Active", "Waiting for the controller to come alive", false, true);
            try
            {
                if (TryToConnectFTP())
                {
                    frm.Show(this);
                    Classes.LdrFiles.RestoreAllFiles(ldrFolderPath, ldrFolderBuPath);
                    ClsMemoryMap memMap = GetMemoryMapByFtp();
                    (_, String Message) = AutoBootToRun(memMap);
                    message = Message;
                }
            }
            catch (MemoryMapNotFoundException)
            {
                message = "Can't retrieve Memory Map\n\rPlease try again or check connection";
            }
            catch (Exception)
            {
                message = "Can't start Auto Boot to Run";
            }
            finally
            {
                frm.Close();
            }

            if (!String.IsNullOrEmpty(message))
            {
                MessageBox.Show(message);
            }

            btnAutoStartBootToRun.Enabled = true;
        }

        /// <summary>
        /// Points the UDP sender at the selected controller and the card's address, then reports
        /// whether ControllerAlive sees the controller within the limits passed to it.
        /// </summary>
        private bool WaitAfterBootToRun()
        {
            udpSender.ControllerIP = lbSelectedController.Text;
            udpSender.NetworkCardIP = ScanListener.GetIpOfNetworkCard(settingsHandler.ExtraSettings.CardName)?.ToString();
            return ScanListener.ControllerAlive(120, 10);
        }

        /// <summary>
        /// Clicking the boot-to-run indicator opens the Repair tab under Tools.
        /// </summary>
        private void lblBootToRunActive_Click(object sender, EventArgs e)
        {
            tabControlMain.SelectedTab = tabTools;
            tabControlTools.SelectedTab = tabRepair;
        }

        /// <summary>
        /// Replaces the controller's regular ldr file for a while with the single hardware test ldr
        /// file whose name starts with ldrFileHardwareTestName, runs boot-to-run and then restores
        /// the regular file from its backup. Before the copy it needs exactly one matching test
        /// file, the regular file and a non-empty backup in the backup folder; otherwise it shows a
        /// message and returns.
        /// </summary>
        private void DownwloadHardwareTestProgram(String ip, String networkCard, String ldrFileName, String ldrFileHardwareTestName, eMasterModule masterModule)
        {
            string ldrFilePath = Path.Combine(ldrFolderPath, ldrFileName);
            string ldrFileBackupPath = Path.Combine(ldrFolderBuPath, ldrFileName + ".bu");
            string ldrPathHardwareTest = Path.Combine(ldrFolderPath, "HardwareTest");
            // Matches files in the HardwareTest subfolder, so the name "abc" matches both abc.ldr
            // and abc_v2.ldr.
            FileInfo[] files = new DirectoryInfo(ldrPathHardwareTest).GetFiles($"{ldrFileHardwareTestName}*.ldr");
            // All backups are restored before the swap, so the copy starts from the regular files.
            Classes.LdrFiles.RestoreAllFiles(ldrFolderPath, ldrFolderBuPath);

            try
            {
                if (files.Count() > 1)
                {
                    MessageBox.Show("Too many hardware test loader files found!");
                    return;
                }
                if (!File.Exists(ldrFilePath) || files.Count() == 0)
                {
                    MessageBox.Show("Can't find ldr file!");
                    return;
                }
                // The backup must exist and be non-empty because the final RestoreFile puts the
                // regular file back from it.
                if (!File.Exists(ldrFileBackupPath) || new FileInfo(ldrFileBackupPath).Length == 0)
                {
                    MessageBox.Show("Backup of ldr file doens't exsist!");
                    return;
                }
                // The count checks above leave exactly one file, so SingleOrDefault returns that
                // file.
                File.Copy(files.SingleOrDefault()?.FullName, ldrFilePath, true);
            }
            catch (Exception)
            {
                MessageBox.Show("Can't copy ldr file\n\rPlease try again");
            }

            ClsMemoryMap memMap = GetMemoryMapByFtp();
            if (memMap is null)
            {
                memMap = dc5.MemoryMaps.GetMemoryMap(masterModule);
            }
            (bool success, String message) = AutoBootToRun(memMap, ip, networkCard);
            if (!success)
            {
                MessageBox.Show(message);
            }
            // The restore runs whether boot-to-run succeeded or not, putting the regular file back
            // in the ldr folder.
            Classes.LdrFiles.RestoreFile(ldrFilePath, ldrFileBackupPath);
        }

        /// <summary>
        /// Creates the shared wait form, then needs UDP and FTP connections and a known master
        /// module, which selects both the regular and the hardware test ldr file. After the
        /// download the controller is switched into hardware checker mode before the wait form
        /// closes.
        /// </summary>
        private async void btnDownloadTestProgram_Click(object sender, EventArgs e)
        {
            fWait = new("Main Controller Test Program", "Downloading..", false, true);

            if (!(TryToConnectUDP() && TryToConnectFTP()))
            {
                return;
            }

            (bool success, eMasterModule masterModule) = GetMasterModule();
            if (!success)
            {
                return;
            }
            fWait.Show(this);
            DownwloadHardwareTestProgram(lbSelectedController.Text, settingsHandler.ExtraSettings.CardName, Classes.LdrFiles.MasterToLdrFile[masterModule], Classes.LdrFiles.MasterToHardwareTestLdrFile[masterModule], masterModule);
            await Classes.HardwareTest.SetHWCheckerMode(lbSelectedController.Text, true);
            fWait.Close();
        }

        /// <summary>
        /// Follows the same flow for the test controller set in the settings. It first reads sector
        /// 0 and accepts only a controller whose hardware id is Graphic, then swaps the Graphic
        /// master's ldr file with the test file whose name starts with "807_8010".
        /// </summary>
        private async void btnDownloadTestProgramExpansion_Click(object sender, EventArgs e)
        {
            fWait = new("Graphic Test Program", "Downloading..", false, true);

            if (!(TryToConnectUDP(settingsHandler.ExtraSettings.TestControllerIpAddress, settingsHandler.ExtraSettings.TestControllerCardName) && TryToConnectFTP(settingsHandler.ExtraSettings.TestControllerIpAddress, settingsHandler.ExtraSettings.TestControllerCardName)))
            {
                return;
            }

            Sector0 sector0 = Mk5FtpSender.GetSector0();
            if (sector0 is null)
            {
                MessageBox.Show("Sector 0 can't be read. Probably you'll need to awake the controller by a 'boot to run' command");
                return;
            }
            if (!HardwareIdValidation.IsGraphic(sector0.HW_ID))
            {
                MessageBox.Show("The ldr file can only be downloaded in a Graphic controller!");
                return;
            }
            // The button is disabled only after all checks pass and is enabled again once checker
            // mode has been set.
            btnDownloadTestProgramExpansions.Enabled = false;
            fWait.Show(this);
            DownwloadHardwareTestProgram(settingsHandler.ExtraSettings.TestControllerIpAddress, settingsHandler.ExtraSettings.TestControllerCardName, Classes.LdrFiles.MasterToLdrFile[eMasterModule.Mk5_Graphic], "807_8010", eMasterModule.Mk5_Graphic);
            await Classes.HardwareTest.SetHWCheckerMode(settingsHandler.ExtraSettings.TestControllerIpAddress, true);
            fWait.Close();
            btnDownloadTestProgramExpansions.Enabled = true;
        }

    }
}
