/*
 * Builds the set of sector blocks and the controller passport for one download, or for saving that
 * download to a file. It clears leftover temp files and solves the configuration. On a live
 * download it checks the connected controller's hardware and operating system. It then maps each
 * memory map block to a download sector and fills the streams for OS, application, CRC, OD,
 * resources and the web app, which it rebuilds with language, brand, machine and config.js data.
 * Each block is marked for download or skipped by comparing it with the passport read from the
 * controller. Callers get a block set with CanBeDownloaded false when solving or service data
 * fails, null after an error or a refusal, and the full set otherwise.
 */
using obritia.be.Mk5LibCom;
using telvedor;
using telvedor.Common;
using telvedor.Common.Trukendoos;
using telvedor.Ixnera;
using telvedor.sql;
using telvedor.Xs5;
using Main.Classes;
using Main.Forms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

namespace Main
{
    public partial class FrmApp : System.Windows.Forms.Form, IMainForm
    {
        #region SolvingAndDownload
        
        //Solve & Create
        private downloadBlocks SolveAndCreateSectors(bool saveToFile, bool automatic, bool download, ProgressBar progressBar, bool continueOnError = false)
        {
            // Set only when the controller's version data holds a full OS name; the OS download
            // decision further down compares it with the OS ID of this family.
            string fillIn = "";

            // Logs the test and forced-download options as they were when the run started.
            AddMessage("Always os download: " + cbDownloadOS_P_App_Http.Checked);
            AddMessage("Relaistest: " + cbRelaisTest.Checked);
            AddMessage("Sensortest: " + (cbSensorTest.Checked || cbSensorOneByOneTest.Checked));
            AddMessage("Expansiontest: " + cbExpansionTest.Checked);

            // Removes leftover .dat, .read and .end files from the temp folder, matching
            // extensions in any case; a file that cannot be deleted is skipped so the run goes on.
            foreach (var file in Directory.GetFiles(telvedor.Cte.TempPath))
                if (Path.GetExtension(file).ToLower() == ".dat" ||
                    Path.GetExtension(file).ToLower() == ".read" ||
                    Path.GetExtension(file).ToLower() == ".end")
                    try
                    {
                        File.Delete(file);
                    }
                    catch
                    {
                    }


            // Created before the try so the early solve failures can return it with
            // CanBeDownloaded false instead of null.
            var blocks = new downloadBlocks();

            try
            {
                // A failed solve returns the empty block set rather than null, so the caller can
                // tell a solve failure from an error or a refusal.
                if (!Solve(out var solution, out var FFvDic, progressBar, continueOnError))
                {
                    blocks.CanBeDownloaded = false;
                    return blocks;
                }

                // Service connect data is filled from the solution and the FFv dictionary produced
                // by Solve, so it must run after Solve.
                if (!FillOutServiceConnect(download, solution, FFvDic))
                {
                    blocks.CanBeDownloaded = false;
                    return blocks;
                }

                // The run only stops here when the CAN module info step fails and isPdp is set; in
                // other program modes a failure is ignored. LSS retention is requested only when
                // its box is checked and isSpeci5 holds.
                if (!FillInCANModuleInfo(txtSerialNumberManualDownload.Text, cbRetainLss.Checked && isSpeci5, saveToFile) && isPdp)
                {
                    blocks.CanBeDownloaded = false;
                    return blocks;
                }

                // checks voor os <-> as
                if (!saveToFile && download)
                {
                    // Only a live download talks to the controller; saving to a file skips the
                    // hardware and OS checks entirely. The three logged values are the codes this
                    // configuration expects.
                    telvedor.Common.Sector0 sec0 = Mk5FtpSender.GetSector0();
                    AddMessage(Family.DLC.MasterModuleCode);
                    AddMessage(Family.Bs5File.ID);
                    AddMessage(Family.DLC.As5);

                    // Unlike the solve failures, a missing sector 0 returns null.
                    if (sec0 == null)
                    {
                        MessageBox.Show("Cannot read sector 0 data !", "Error...", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return null;
                    }

                    // Variation lookups turn raw codes into variant names for the mismatch message
                    // only; when no variation exists the raw code is shown. The check itself uses
                    // the raw codes.
                    var sec0Variation = dc5.MasterModuleTypes.GetVariation(sec0.HW_ID);
                    string controllerHardwareId = sec0Variation != null ? sec0Variation.Variant : sec0.HW_ID;

                    var familyVariation = dc5.MasterModuleTypes.GetVariation(Family.DLC.MasterModuleCode);
                    string familyMasterModuleCode = familyVariation != null ? familyVariation.Variant : Family.DLC.MasterModuleCode;

                    var hardwareIdValidationService = new TrukendoosService();

                    // Refuses the download when the family's master module code cannot be placed
                    // in a controller with the hardware ID from sector 0.
                    if (!HardwareIdValidation.CanDownloadIn(Family.DLC.MasterModuleCode, sec0.HW_ID, hardwareIdValidationService))
                    {
                        MessageBox.Show($"This configuration can only be downloaded in a {familyMasterModuleCode} controller. However, you have connected a {controllerHardwareId} controller!", "Controller mismatch...", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return null;
                    }

                    // check for os changes
                    try
                    {
                        // The version and 4G checks sit in their own try, so an exception here
                        // only shows its message and the run continues with the memory map.
                        var Version = Mk5FtpSender.GetVersion();

                        if (Version == null)
                        {
                            MessageBox.Show("No version file on controller!");
                            return null;
                        }

                        // Fewer than 6 version lines warns without stopping; fillIn then stays
                        // empty.
                        if (Version.lines.Count < 6)
                        {
                            MessageBox.Show("Controller versiondata incomplete!");
                        }
                        else if (Version.FullOsName != null)
                        {
                            AddMessage("OS version current: " + Version.FullOsName);
                            AddMessage("OS version to download: " + Family.Bs5File.ID);
                            // The installed OS number, compared below with the OS ID to decide
                            // whether the OS block is sent.
                            fillIn = Version.OsNr;
                        }
                        else
                        {
                            MessageBox.Show("Controller operating system unknown!");
                        }

                        // The model and download combination are found by indexers on the current
                        // model and generation, and on the application file name and master module
                        // code.
                        ClsModel model = Family.Models[CurrModel.Model, CurrModelGen.Gen];

                        ClsDownloadCombination comb = this.activeDb.Download_Combinations[Family.Source.App.FileName, model.Master.Code];
                        // When the combination's OS is an old one in a 4G controller, the user
                        // must confirm. Yes is the default button, and any other answer returns
                        // null.
                        if (HardwareIdValidation.NeedsWarningOld3GOSin4GController(comb.Bs5, sec0.HW_ID))
                        {
                            var message = new StringBuilder();
                            message.AppendLine($"You try to download software with an old Operating System ({comb.Bs5}) in a new 4G controller");
                            message.AppendLine();
                            message.AppendLine($"Application = {Family.Source.App.FileName}");
                            message.AppendLine($"Database = {Path.GetFileName(this.activeDb.OrigFileName)}");
                            message.AppendLine();
                            message.AppendLine("The controller will control the machine as expected, but the display can give strange behaviour (shifted displays).");
                            message.AppendLine("Please upgrade to the newest software.");
                            message.AppendLine("If not yet available, they will be updated in due time.");
                            message.AppendLine("More info: see ECB CTSC0046 / SB CTSC0047");
                            message.AppendLine();
                            message.AppendLine("Are you sure you want to continue the download?");

                            if (MessageBox.Show(message.ToString(), "Caution!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) != DialogResult.Yes)
                            {
                                return null;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure in the version or combination checks, including a failed
                        // lookup, only shows its message and does not stop the run.
                        MessageBox.Show(ex.Message);
                    }
                }

                // ---------------------------------------------------------------
                // Memory map: which data to put where in the sectors

                ClsMemoryMap memMap = Family.DLC.GetMemMap(dc5);

                // Without a memory map for this application and master module, no sector can be
                // placed, so the run returns null.
                if (memMap == null)
                {
                    MessageBox.Show(string.Format("No memorymap for this as5 defined: {0} in mastermodule {1}!!!", Family.DLC.As5, Family.DLC.MasterModuleCode));
                    return null;
                }

                // Each memory map layout block goes to the download sector of the same type. The
                // sector 0 and boot loader blocks are not placed, and an unknown block type aborts
                // the run through the outer catch.
                foreach (ClsSectorBlock block in memMap.LayOut)
                {
                    if (block != null)
                    {
                        // The cast relies on block types and sector types sharing numeric values.
                        // The switch only overrides the page 0 and boot loader types, which both
                        // become page_0 and are then not placed.
                        sectorTypes Type = (sectorTypes)block.Blocktype;

                        switch (block.Blocktype)
                        {
                            case eSectorBlockType.page_0:
                            case eSectorBlockType.Uboot:
                                Type = sectorTypes.page_0;
                                break;
                            case eSectorBlockType.licenses:
                                // A licenses block is placed like the others and also records its
                                // start sector in the passport; the byte cast keeps only the low 8
                                // bits of a start position above 255.
                                blocks.passport.LicenceSector = (byte)block.StartPos;
                                blocks.passport.LicenceDataLength = (uint)GetLicenceDataLength(memMap);
                                break;
                            case eSectorBlockType.Unknown:
                                // An unknown type throws; the outer catch shows the message and
                                // the method returns null.
                                throw new Exception(block.Blocktype + " was not supported");
                        }
                        if (Type != sectorTypes.page_0)
                        {
                            // Start sector, sector count and download flag come from the layout.
                            // The OS, application, web app and saved data flags can be overridden
                            // further down.
                            downloadSectorObj BlockDL = blocks.block[Type];
                            BlockDL.sector = block.StartPos;
                            BlockDL.maxNumberBlocks = block.Sectors;
                            BlockDL.toDownload = block.Download;
                        }
                    }
                }

                //Master Module type
                blocks.HW_id = Family.DLC.MasterModuleCode;

                //bootloader
                blocks.block[sectorTypes.os].stream = new MemoryStream(Family.Bs5File.Ldr_File.Bin_Data);

                // The passport gets the OS ID and the length of the loader data just placed in the
                // OS block.
                blocks.passport.Osnumber = Family.Bs5File.ID;
                blocks.passport.osdatalength = (uint)blocks.block[sectorTypes.os].stream.Length;

                // Stays null when saving to a file, so every "null or saving" test below then
                // forces its block to download.
                Mk5Passport statedPassport = null;

                if (!saveToFile)
                {
                    statedPassport = Mk5FtpSender.GetPassport(tc5);
                }

                // The OS is sent when no passport was read, when saving to a file, when the
                // installed OS number differs from the OS ID, when a full download is forced, or
                // when the installed number starts with "0". Example: a passport was read and the
                // installed number equals the ID, so the OS block is skipped and logged.
                if (statedPassport == null ||
                    saveToFile ||
                    fillIn != Family.Bs5File.ID || cbDownloadOS_P_App_Http.Checked ||
                    fillIn.StartsWith("0"))

                {
                    blocks.block[sectorTypes.os].toDownload = true;
                }
                else
                {
                    AddMessage("OS is already downloaded in the controller: " + fillIn);
                    blocks.block[sectorTypes.os].toDownload = false;
                }

                // application
                blocks.passport.Appnumber = Family.DLC.As5;

                // The application binary for the application block, whose length goes into the
                // passport.
                blocks.block[sectorTypes.iec_app].stream = new MemoryStream(Family.As5File.App_File.Bin_Data);

                blocks.passport.AppDataLength = (uint)(blocks.block[sectorTypes.iec_app].stream.Length);

                // The application is skipped only when the controller passport's description text
                // contains this As5 number, no full download is forced, and the stored application
                // number does not start with "0".
                if (statedPassport == null ||
                    saveToFile ||
                    !statedPassport.AppDescriptionAndVersion.Contains(Family.DLC.As5) || cbDownloadOS_P_App_Http.Checked ||
                    statedPassport.Appnumber.StartsWith("0"))
                {
                    blocks.block[sectorTypes.iec_app].toDownload = true;
                }
                else
                {
                    blocks.block[sectorTypes.iec_app].toDownload = false;
                }

                
                // appendices

                blocks.block[sectorTypes.iec_crc].stream = new MemoryStream(Family.As5File.CRC_File.Bin_Data);
                // From Dc5 format 14 on, the saved data sector is erased on the controller during
                // a live download and its block is never downloaded.
                blocks.passport.CRCDataLength = (uint)blocks.block[sectorTypes.iec_crc].stream.Length;

                // OD data from the family, placed in two blocks.
                MemoryStream OD_Stream = Family.GetODData();

                // The same OD stream object backs both the od2000 and the od2000_backup blocks,
                // so its position is shared between them.
                blocks.block[sectorTypes.od2000].stream = OD_Stream;
                blocks.block[sectorTypes.od2000_backup].stream = OD_Stream;

                // Dc5 format 14 and later handle the saved data region specially.
                if (dc5.Dc5_Format >= 14)
                {
                    if (!saveToFile && download)
                    {
                        Mk5FtpSender.EraseSectorBlock(memMap, eSectorBlockType.saved_data);
                    }

                    // The guard leaves the flag alone when the block dictionary holds no
                    // saved_data entry.
                    if (blocks.block.ContainsKey(sectorTypes.saved_data))
                    {
                        blocks.block[sectorTypes.saved_data].toDownload = false;
                    }
                }

                // resources
                blocks.block[sectorTypes.resources].stream = Family.ResMem.RawData;

                // Resource length in the passport is taken from the raw resource stream placed in
                // the resources block.
                blocks.passport.ResourcesDataLength = (uint)blocks.block[sectorTypes.resources].stream.Length;

                // web app
                MemoryStream stream = new MemoryStream();
                ((MemoryStream)Family.Ws5File.bin_DataStream).WriteTo(stream);

                // config.js is looked up in the web app archive copy; finding it marks the archive
                // as an X5 web app, which enables the properties copies and the config.js and
                // style.css rewrites below.
                MemoryStream jsStream = HTMLsplit.GetFile(@"\js\config.js", stream);
                Dictionary<string, string> hiddenColors = new Dictionary<string, string>();

                // Default URL block with its begin and end markers. It replaces the url marker
                // block in config.js and is changed only when the brand has its own URL on an X5
                // web app.
                string hiddenUrl = "/*url_begin*/\nvar brand_url = \"http://www.google.com\";\n/*url_end*/\n";

                bool isX5 = jsStream != null;

                foreach (telvedor.PF.Mk5_Source.aClsResLang lang in Family.ResMem.UniqueLanguages.Values)
                {
                    // Languages with code "XX" are left out of both the web text files and the
                    // language list.
                    if (lang.Language.Code != "XX")
                    {
                        string filename = lang.WebFile + ".txt";

                        List<string> texts = lang.WebTexts;

                        MemoryStream languageFileStream = new MemoryStream();
                        // Each text is zipped and appended to the web archive inside the writer's
                        // scope, because disposing the writer also closes languageFileStream.
                        using (StreamWriter writer = new StreamWriter(languageFileStream))
                        {
                            foreach (string text in texts)
                            {
                                // Each web text becomes one line of the language's .txt file.
                                writer.WriteLine(text);
                            }

                            // The flush moves buffered text into languageFileStream before ToArray
                            // reads it; without it the zipped file could be short or empty.
                            writer.Flush();

                            // Each zipped entry is appended to the end of the archive stream; the
                            // directory is written once at the end by FinishStream.
                            byte[] zippedFile = HTMLsplit.ZipFile(@"\languages\" + lang.WebFile + ".txt", languageFileStream.ToArray());

                            stream.Write(zippedFile, 0, zippedFile.Length);
                        }
                    }
                }

                // LangList.xml has a list root with one language element per included language,
                // giving its local and English names.
                MemoryStream langStream = new MemoryStream();
                using (XmlWriter langWriter = XmlWriter.Create(langStream))
                {
                    langWriter.WriteStartDocument();
                    langWriter.WriteStartElement("list");

                    blocks.passport.NumberOfDownloadedLanguages = (byte)Family.ResMem.UniqueLanguages.Values.Count;

                    foreach (telvedor.PF.Mk5_Source.aClsResLang lang in Family.ResMem.UniqueLanguages.Values)
                    {
                        if (lang.Language.Code != "XX")
                        {
                            langWriter.WriteStartElement("language");
                            langWriter.WriteAttributeString("local", lang.WebLocal);
                            langWriter.WriteAttributeString("english", lang.WebFile);
                            langWriter.WriteEndElement();

                            // Registers each included language code in the passport as well.
                            blocks.passport.AddLanguage(lang.Language.Code);
                        }
                    }
                    langWriter.WriteEndElement();

                    langWriter.WriteEndDocument();
                    // Flushes the XML writer so langStream holds the whole document before
                    // ToArray.
                    langWriter.Flush();

                    byte[] zippedFile = HTMLsplit.ZipFile(@"\languages\LangList.xml", langStream.ToArray());

                    stream.Write(zippedFile, 0, zippedFile.Length);
                }

                ClsBrand brand = Family.SolvedModel.Brand;

                // Remove the index.htp for CE
                if (!brand.Website)
                {
                    // RemoveFile hands back a stream, so each removal reassigns stream before more
                    // entries are written.
                    stream = HTMLsplit.RemoveFile(@"\Index.htm", stream);
                }

                // With a brand colour scheme, Colors.txt is replaced by the brand's copy; an X5
                // app also gets a properties copy.
                if (Family.Ws5File.BrandColorScheme)
                {
                    stream = HTMLsplit.RemoveFile(@"\Colors.txt", stream);

                    var bytes = HTMLsplit.ZipFile(@"\Colors.txt", dc5.Brands[brand.Name].Colors_txt);
                    stream.Write(bytes, 0, bytes.Length);

                    if (isX5)
                    {
                        stream = HTMLsplit.RemoveFile(@"\properties\Colors.txt", stream);
                        var propertiesBytes = HTMLsplit.ZipFile(@"\properties\Colors.txt", dc5.Brands[brand.Name].Colors_txt);
                        stream.Write(propertiesBytes, 0, propertiesBytes.Length);

                        using (TextReader reader = new StreamReader(new MemoryStream(dc5.Brands[brand.Name].Colors_txt)))
                        {
                            string line = reader.ReadLine();

                            while (line != null)
                            {
                                // Each line is split at its first '='; for example "main=#123456"
                                // gives key "main" and value "#123456". A line without '=' or a
                                // repeated key throws, and the outer catch then returns null.
                                hiddenColors.Add(line.Substring(0, line.IndexOf('=')), line.Substring(line.IndexOf('=') + 1));

                                line = reader.ReadLine();
                            }
                        }
                    }
                }

                // The brand URL file replaces Url.txt the same way the colours do.
                if (Family.Ws5File.BrandUrl)
                {
                    stream = HTMLsplit.RemoveFile(@"\Url.txt", stream);
                    var bytes = HTMLsplit.ZipFile(@"\Url.txt", dc5.Brands[brand.Name].Url_txt);
                    stream.Write(bytes, 0, bytes.Length);

                    if (isX5)
                    {
                        stream = HTMLsplit.RemoveFile(@"\properties\Url.txt", stream);
                        var propertiesBytes = HTMLsplit.ZipFile(@"\properties\Url.txt", dc5.Brands[brand.Name].Url_txt);
                        stream.Write(propertiesBytes, 0, propertiesBytes.Length);

                        // On an X5 app the brand URL, read as UTF-8 text, also goes into the URL
                        // block written into config.js.
                        hiddenUrl = hiddenUrl.Replace("http://www.google.com", Encoding.UTF8.GetString(dc5.Brands[brand.Name].Url_txt));
                    }
                }

                // The brand logo replaces the web app's Brandlogo.gif.
                if (Family.Ws5File.BrandLogo)
                {
                    stream = HTMLsplit.RemoveFile(@"\images\Brandlogo.gif", stream);
                    var bytes = HTMLsplit.ZipFile(@"\images\Brandlogo.gif", dc5.Brands[brand.Name].BrandLogo_gif);
                    stream.Write(bytes, 0, bytes.Length);
                }

                // Machine regulation Type
                int regType = 0;

                // The regulation type stays 0 when there is no general settings entry with key
                // "2601". When the entry exists but lacks the Regulation Type field, the run
                // returns null.
                ClsFuncGenSett fgs = Family.Source.GenSettings.GetGenSettIx("2601");

                if (fgs != null)
                {
                    Dictionary<string, aClsField> fields =
                        ((telvedor.ClsSdo) fgs.Nodes[0]).GetFields();

                    if (fields.ContainsKey("Regulation Type"))
                    {
                        regType = Convert.ToInt32(fields["Regulation Type"].Value);
                    }
                    else
                    {
                        MessageBox.Show("Machine definition does not contain Regulation Type parameter !", "DataCore error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return null;
                    }
                }

                // The machine file and the string for config.js are built from the same model,
                // generation, serial number, component IDs and regulation type.
                MemoryStream machineStream = HTMLsplit.CreateMachineStream(cbModel.Text, CurrModelGen.Gen.ToString(),
                    txtSerialNumberManualDownload.Text, Family.DLC.Bs5, Family.DLC.As5, Family.DLC.Ws5, regType);

                // compact viewer needs xbrowser machine compatible string
                string xbMachine = HTMLsplit.MakeXBMachine(cbModel.Text, CurrModelGen.Gen.ToString(),
                    txtSerialNumberManualDownload.Text, Family.DLC.Bs5, Family.DLC.As5, Family.DLC.Ws5, regType);

                // The machine file is added at the archive root, and an X5 app also gets a copy in
                // properties.
                var machineBytes = HTMLsplit.ZipFile(@"\\machine.txt", machineStream.ToArray());
                stream.Write(machineBytes, 0, machineBytes.Length);

                if (isX5)
                {
                    var propertiesMachineBytes = HTMLsplit.ZipFile(@"\\properties\machine.txt", machineStream.ToArray());
                    stream.Write(propertiesMachineBytes, 0, propertiesMachineBytes.Length);
                }

                if (isX5)
                {
                    // Each marker pattern matches lazily from its begin marker to the nearest end
                    // marker across line breaks, and the markers themselves are replaced. Missing
                    // markers only warn, and that part of config.js stays unchanged.
                    string jsContents = Encoding.UTF8.GetString(jsStream.ToArray());

                    string pattern = @"/\*machine_begin\*/[\s\S]*?/\*machine_end\*/";

                    if (Regex.IsMatch(jsContents, pattern))
                    {
                        jsContents = Regex.Replace(jsContents, pattern, xbMachine);
                    }
                    else
                    {
                        MessageBox.Show("Error :\n\nMachine replace markers not found in config.js !");
                    }

                    pattern = @"/\*languages_begin\*/[\s\S]*?/\*languages_end\*/";

                    if (Regex.IsMatch(jsContents, pattern))
                    {
                        jsContents = Regex.Replace(jsContents, pattern, Family.ResMem.XBLanguages);
                    }
                    else
                    {
                        MessageBox.Show("Error :\n\nLanguages replace markers not found in config.js !");
                    }

                    pattern = @"/\*url_begin\*/[\s\S]*?/\*url_end\*/";

                    if (Regex.IsMatch(jsContents, pattern))
                    {
                        jsContents = Regex.Replace(jsContents, pattern, hiddenUrl);
                    }
                    else
                    {
                        MessageBox.Show("Error :\n\nURL replace markers not found in config.js !");
                    }

                    // The old config.js is removed before the rewritten one is appended, so the
                    // archive keeps a single copy.
                    stream = HTMLsplit.RemoveFile(@"\js\config.js", stream);

                    var configJsBytes = HTMLsplit.ZipFile(@"\js\config.js", Encoding.UTF8.GetBytes(jsContents));
                    stream.Write(configJsBytes, 0, configJsBytes.Length);

                    // style.css is read from the updated archive so its brand colours can be
                    // filled in.
                    MemoryStream styleCssStream = HTMLsplit.GetFile(@"\css\style.css", stream);

                    if (styleCssStream == null)
                    {
                        MessageBox.Show("Error :\n\nX-browser webapp does not contain style.css !");
                    }
                    else
                    {
                        string css = Encoding.UTF8.GetString(styleCssStream.ToArray());

                        foreach (string key in hiddenColors.Keys)
                        {
                            pattern = string.Format(@"/\*{0}\*/.*", key);

                            css = Regex.Replace(css, pattern, string.Format("/*{0}*/{1};", key, hiddenColors[key]));
                        }

                        stream = HTMLsplit.RemoveFile(@"\css\style.css", stream);

                        var styleCssBytes = HTMLsplit.ZipFile(@"\css\style.css", Encoding.UTF8.GetBytes(css));
                        stream.Write(styleCssBytes, 0, styleCssBytes.Length);
                    }
                }

                // complete the stream with the compressed directory info at the end
                HTMLsplit.FinishStream(stream);

                // The web app length is taken after FinishStream, so it includes the directory
                // appended at the end.
                blocks.passport.Webappnumber = Family.DLC.Ws5;
                blocks.passport.WebAppDataLength = (uint)stream.Length;

                blocks.block[sectorTypes.http_source].stream = stream;

                // The web app is sent under the same conditions as the application, plus always
                // for a test application.
                if (statedPassport == null ||
                    saveToFile ||
                    !statedPassport.Webappnumber.Equals(Family.DLC.Ws5) ||
                    cbDownloadOS_P_App_Http.Checked ||
                    statedPassport.Webappnumber.StartsWith("0") ||
                    Family.Source.App.IsTestApplication)
                {
                    blocks.block[sectorTypes.http_source].toDownload = true;
                }
                else
                {
                    blocks.block[sectorTypes.http_source].toDownload = false;
                }

                // ---------------------------------------------------------------
                // Other inits:

                stream = null;

                // get the hw the application supports
                blocks.requiredHW = Family.Source.GetHardwareTypeList();
                // Hardware test inputs for the passport, with the argument false passed to
                // GetTestInputs.
                blocks.passport.TestIOs = Family.Source.Hardware.GetTestInputs(false);

                blocks.passport.Modelname = cbModel.Text;
                blocks.passport.Generation = CurrModelGen.Gen.ToString();
                // Model, generation and serial number come from the form, the same values used for
                // the machine file.
                blocks.passport.Serialnumber = txtSerialNumberManualDownload.Text;

                blocks.passport.FFvDic = FFvDic;

                blocks.passport.BrandName = Family.SolvedModel.Brand.Name;

                blocks.passport.Memorymapcode = memMap.Code;

                // Database name, edition and revision come from the active database info.
                blocks.passport.Dbname = activeDb.Info.Name;
                blocks.passport.DbEdition = (uint)activeDb.Info.Edition;
                blocks.passport.DbRevision = (uint)activeDb.Info.Revision;
                // When reading the original file name fails, the passport records "Unknown"
                // instead of stopping the run.
                try
                {
                    blocks.passport.DbFileName = activeDb.OrigFileName;
                }
                catch
                {
                    blocks.passport.DbFileName = "Unknown";
                }

                // Download time, program name and version, and the data core and text core
                // versions are stamped into the passport.
                blocks.passport.DownloadDate = DateTime.Now;
                blocks.passport.DownloadProgram = string.Format("{0} {1}", Application.ProductName, Application.ProductVersion);
                blocks.passport.Data_Core = "Version " + dc5.History.Version.ToString();
                blocks.passport.Text_Core = string.Format("Version {0}.{1} ({2})",
                        tc5.Info.Edition, tc5.Info.Revision, tc5.Info.LastSave.ToLongDateString());

                // save the Info text
                if (m_family.Source.App.Hardware.MasterModule != eMasterModule.Mk5_DIN &&
                    m_family.Source.App.Hardware.MasterModule != eMasterModule.Mk5_Gateway)
                {
                    // The project info text is stored only when the master module is neither
                    // Mk5_DIN nor Mk5_Gateway.
                    blocks.passport.InfoText = settingsHandler.ProjectSettings.InfoText;
                }

                // dp launched
                Mk5PassportLog DownloadedBy = new Mk5PassportLog
                {
                    Dc5Version = dc5.History.Version,
                    Tc5Edition = (ushort)tc5.Info.Edition,
                    Tc5Revision = (ushort)tc5.Info.Revision,
                    ProgramVersion = Application.ProductVersion,
                    Comment = string.Format("{0}dl]{1}",
                    automatic ? "[auto " : "[",
                    saveToFile ? " to File" : ""),
                    Program = isPdp ? ePasspProgram.PDP : ePasspProgram.Speci5
                };
                // The log comment reads "[dl]" for a manual live download, "[auto dl]" for an
                // automatic one, and "[auto dl] to File" for an automatic save to file.
                blocks.passport.AddLog(DownloadedBy);

                blocks.passport.IoLocker = Family.Source.Hardware.IoLocker;

                //Bundel map 
                blocks.passport.MplOtiTextTypeMap = Family.ResMem.GetMplOtiTexttypeMap();

                //Copy free csi's from database
                blocks.passport.FreeCSIs = new List<ClsFreeCSI>();
                // The passport gets its own list holding each free CSI of the active database.
                foreach (ClsFreeCSI FreeCSI in activeDb.FreeCSIs)
                {
                    blocks.passport.FreeCSIs.Add(FreeCSI);
                }

                // ---------------------------------------------------------------
                // Stream the passport

                
                switch (Family.FamilyType)
                {
                    // Only Mk5 and Mk5s families map to a controller type; any other family type
                    // throws, and the run returns null.
                    case eFamilyType.Mk5:
                        blocks.passport.ControllerType = eControllerType.Mk5;
                        break;
                    case eFamilyType.Mk5s:
                        blocks.passport.ControllerType = eControllerType.Mk5s;
                        break;
                    default:
                        throw new Exception("Could not create passport: Unknown Family Type");
                }

                // Empty when there is no application. This is the text the application download
                // check searches for the As5 number in the controller's passport.
                blocks.passport.AppDescriptionAndVersion = m_family.Source.App != null ? string.Format("{0} {1}", m_family.Source.App.FileNameAndDescription, m_family.Source.App.Info.CodeSource) : string.Empty;

                //Prepare a second stream for the passport
                blocks.block[sectorTypes.passport].stream = blocks.passport.ToStream();
            }
            catch (Exception v)
            {
                // Any error in the build shows its message, or the full exception text when the
                // message is empty, and the method returns null.
                if (string.IsNullOrEmpty(v.Message))
                {
                    MessageBox.Show(v.ToString());
                }
                else
                {
                    MessageBox.Show(v.Message);
                }

                return null; //stop here
            }
            // Reached only when every step succeeded; each placed block has its stream and
            // download flag set, and the passport block holds the serialized passport.
            return blocks;
        }

        #endregion ///  SOLVING AND DOWNLOAD  ///
    }
}
