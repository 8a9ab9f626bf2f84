using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using telvedor.Common.CANModule;
using telvedor.Fsp;
using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using telvedor.Xs5;
using telvedor;

namespace telvedor
{
    /// <summary>
    /// Graphic-display controller: reads OD and resource memory, solves references and text OTIs,
    /// builds download data, and packs or unpacks images in resource memory.
    /// </summary>
    public class ClsMk5Graphic : aClsController
    {
        public ClsMk5ResMem ResourceMemory;
        /// <summary>
        /// Offset of the image header in controller memory, computed by GetUsedImages and then used
        /// by SetUsedImages to write pointers, so reading must happen before saving.
        /// </summary>
        private int ImageHeaderStart;
        public override ClsOdFile OdFile { get; protected set; }

        //Used for downloading
        public override aClsResMem ResMem
        {
            get { return ResourceMemory; }
        }

        /// <summary>
        /// Shortcut overload that always sets the DigSN open/closed fields to 0.
        /// </summary>
        public ClsMk5Graphic(ClsApp app, ClsAppSettings appSettings, List<ClsFreeCSI> freeCSIs, string controllerName,
            Stream od, Stream resMem, Dictionary<string, List<aClsMk5Source.ClsResMem.ClsMplOti>> mplOtiTexttypeMap, ClsIoLocker ioLocker, bool askLanguageAlways,
            Stream sector0Stream = null)
            : this(app, appSettings, freeCSIs, controllerName, od, resMem, mplOtiTexttypeMap, ioLocker, askLanguageAlways, true, sector0Stream)
        {
        }

        /// <summary>
        /// Constructor to read a controller from an ODP file and matching Resource Memory.
        /// </summary>
        /// <param name="app">The ClsApp instance which is linked to this controller.</param>
        /// <param name="appSettings">ApplicationSettings</param>
        /// <param name="freeCSIs">All Free CSI's</param>
        /// <param name="controllerName">The name for the new controller.</param>
        /// <param name="od">The OD data as stream.</param>
        /// <param name="resMem">The ResourceMemory as stream.</param>
        /// <param name="mplOtiTexttypeMap">A dictionary containing the OTI numbers for each MPL reference. This is needed because previous format did not have the information.</param>
        /// <param name="ioLocker">This IoLocker is for fitchannel.</param>
        /// <param name="setDigSnFields">if true then the DigSN Open/Close fields are set to 0</param>
        public ClsMk5Graphic(ClsApp app, ClsAppSettings appSettings, List<ClsFreeCSI> freeCSIs, string controllerName,
            Stream od, Stream resMem, Dictionary<string, List<aClsMk5Source.ClsResMem.ClsMplOti>> mplOtiTexttypeMap, ClsIoLocker ioLocker, bool askLanguageAlways,
            bool setDigSnFields,
            Stream sector0Stream = null)
            : 
            base(app, appSettings, freeCSIs, controllerName, eControllerType.Mk5, eTextType.Mk5, sector0Stream)
        {
            // The settings are used for the empty resource memory and for the language check, and
            // the map is needed to read a resource memory stream.
            if (appSettings == null) throw new ArgumentNullException("appSettings");
            if (mplOtiTexttypeMap == null) throw new ArgumentNullException("mplOtiTexttypeMap");


            // With no resource memory stream, an empty v1 resource memory is created for the
            // configured cores.
            if (resMem == null)
                ResourceMemory = new ClsMk5ResMem(eResMemFormat.v1, eTextResFormat.TRF_00, appSettings.Cores);
            else
            {
                //our actual file type is no problem because it will read in the default type file version.
                int numOfAppDefTexts = Source.App.Texts.Count;         //default
                // Failures reading the text count are ignored and the application's own text count
                // is kept. OdFile is not yet assigned here, so this normally keeps the default.
                try
                {
                    if (OdFile != null )
                    {
                        ClsOdSdo v = OdFile["2616"];
                        if (v != null)
                            numOfAppDefTexts = BitConverter.ToUInt16(v.OdData, 6);
                    }
                }
                catch {}

                // Resource memory has to exist before the OD file is parsed, because the OD file
                // resolves texts and CSIs through it.
                ResourceMemory = new ClsMk5ResMem(Source, mplOtiTexttypeMap, numOfAppDefTexts, resMem);
            }
            OdFile = new ClsOdFile(od, Source, ResourceMemory, FreeCSIs);
            // Fills the source only after both the OD and the resource memory are loaded.
            OdFile.FillOutMk5Source(ResourceMemory, FreeCSIs);

            FrmChooseNewLang.SetLangCompatible(appSettings, ResourceMemory, Source.Name, askLanguageAlways);


            foreach (aClsBaseFunction bf in Source.Hardware.GetAllBaseFunctions())
            {
                try
                {
                    // The base function name comes from its MPL name field; if that field is
                    // missing or unconvertible, the definition name is used.
                    bf.Name = bf.Text = Convert2.ToCoreFD((string)bf.Dataset["Name_MPL", false].Value);
                }
                catch (Exception )
                {
                    //the name will be grabbed from the bf dataset
                    bf.Name = bf.Text = bf.Dataset.SdoDef.Name;
                }
            }
            
            // With a locker given, every IO icon is rebuilt so it shows the lock state.
            if(ioLocker != null)
            {
                Source.Hardware.IoLocker = ioLocker;
                foreach (var io in Source.Hardware.GetAllIo())
                    io.RebuildIcon();
            }
            if (setDigSnFields)
                ResMem.SetOpenClosed(Source, 0);
        }


        /// <summary>
        /// Solves all numbers and checks for errors.
        /// </summary>
        /// <param name="helpText"></param>
        /// <param name="brand"></param>
        /// <param name="resetCANIds"></param>
        /// <returns>True if everything has been successfully solved, otherwise false. If false then there is at least one error.</returns>
        public override object Solve(string helpText, string brand, bool resetCANIds = false)
        {
            //Clear the MPL- and CSICollections, because no matter if solve has success, there will be something added.
            Source.MPLCollection = new aClsMk5Source.ClsXXXCollection();
            // Both collections are replaced on every solve, even when it fails, because solving
            // adds entries to them.
            Source.CSICollection = new aClsMk5Source.ClsXXXCollection();

            //reset stuff
            ResourceMemory.ResetWeb();

            // Master and expansions are solved first so that references exist before empty nodes
            // are removed and the common checks run.
            Source.Hardware.Master.Solve(null);
            foreach (var ex in Source.Hardware.Expansions)
                 ex.Solve(null);

            //Delete continuing nodes if they are empty
            foreach (var bf in Source.Hardware.GetAllBaseFunctions())
            {
                for (int i = 0; i < bf.Nodes.Count; i++)
                {
                    if (bf.Nodes[i].Nodes.Count == 0)
                    {
                        // Index is decremented after removal so the element that shifts into slot
                        // i is still checked.
                        bf.Nodes.RemoveAt(i--);
                    }
                }
            }

            object value = Source.CommonSolve();
            // Any result other than true is an error object and is passed back to the caller
            // unchanged.
            if (!((bool)IsSame.Value(value, true))) return value;



            //CAN module special stuff !!!
           CANModuleHelper.ResetCANModuleIDs(Source);

            // Text types containing "@" are skipped, and MSTATE is skipped here because it is
            // added from the app texts below.
            foreach (ClsWebTextDef text in Source.App.Dc5.WebTexts)
                if (!(text.TextType.Contains("@") || text.TextType == "MSTATE"))
                    ResourceMemory.AddWebAppText(text.TextType, text.Seq);
            foreach (ClsAppDefText appText in Source.App.Texts)           // add MSTATE texts which should always be active
                if (appText.Type == "MSTATE")
                    ResourceMemory.AddWebAppText(appText.Type, appText.Seq);

            AddSpecialAlarmsToWebMplTexts();
            AddCountersToWebMplTexts();
            AddIdatasToWebMplTexts();

            // Keeps the UI responsive while the long per-base-function pass below runs.
            System.Windows.Forms.Application.DoEvents();

            //Update all MPL/CSI/TextOTI fields
            foreach (aClsBaseFunction bf in Source.Hardware.GetAllBaseFunctions())
            {
                // An active digital output must be referenced by some MPL link in the general
                // settings or special alarms, or the solve fails.
                if (bf is ClsBFDigOut)
                {
                    ushort mplout = bf.MPL.UInt16Value;
                    bool hasref = false;
                    // The nested breaks stop at the first match, and the special-alarm loop is
                    // skipped once hasref is already set.
                    foreach (ClsFuncGenSett o in Source.GenSettings.Nodes)
                    {
                        foreach (ClsSdo s in o.Nodes)
                        {
                            foreach (aClsField f in s.GetFields().Values)
                            {
                                if (f is FieldMPLink && ((FieldMPLink)f).UInt16Value == mplout)
                                {
                                    hasref = true;
                                    break;
                                }
                            }
                            if (hasref) break;
                        }
                        if (hasref) break;
                    }
                    foreach (ClsFuncSpecAlarm o in Source.SpecialAlarms.Nodes)
                    {
                        foreach (ClsSdo s in o.Nodes)
                        {
                            foreach (aClsField f in s.GetFields().Values)
                            {
                                if (f is FieldMPLink && ((FieldMPLink)f).UInt16Value == mplout)
                                {
                                    hasref = true;
                                    break;
                                }
                            }
                            if (hasref) break;
                        }
                        if (hasref) break;
                    }

                    // Outputs with no status are allowed to be unreferenced.
                    if (bf.Status != (byte)enCalcStatus.NoStatus && !hasref)
                    {
                        Source.ThrowSolveException(string.Format("No reference in general settings or special alarms for active digital output [{0}: {1}]", mplout, bf.Name));
                        return false;
                    }
                }

                // Every assigned, valid MPL link of a calculated input must point to an existing
                // base function.
                if (bf is aClsBFCAI)
                {
                    IEnumerable<FieldMPLink> r = bf.Dataset.GetFields().Where(p => p.Value is FieldMPLink && ((FieldMPLink)p.Value).IsAssigned && ((FieldMPLink)p.Value).IsValid).Select(p => (FieldMPLink)p.Value);
                    List<aClsBaseFunction> bfs = Source.Hardware.GetAllBaseFunctions();
                    foreach (FieldMPLink mplLink in r)
                    {
                        if (!bfs.Exists(delegate(aClsBaseFunction bf1) { return bf1.MPL.UInt16Value == mplLink.UInt16Value; }))
                        {
                            Source.ThrowSolveException(string.Format("No basefunction for calculated input {0}, {1} - {2}", bf.MPL, mplLink.Name, mplLink));
                            // Here the failing base function is returned instead of false, so
                            // callers get a non-true object.
                            return bf;
                        }
                    }
                }

                // The text OTI has to be resolved for the base function before its functions' CSI
                // texts are looked up.
                bf.Dataset["OTI"].Value = ResourceMemory.GetTextOTI(bf.TextResBlock, bf.TextType.ToString(), (int)bf.MPLNumber);
                int openrefnum = 0;
                int closedrefnum = 0;
                foreach (aClsFuncPSS func in bf.Nodes)
                {
                    // Each function's first child node is taken as its parameter object and
                    // receives the CSI text OTI.
                    ClsSdo sdo = (ClsSdo)func.Nodes[0];
                    // CSI number 0 means no CSI text, so OTI 0 is written.
                    if (func.CSINumber == 0)
                        sdo["OTI"].Value = 0;
                    else
                    {
                        // Analog and calculated inputs use analog CSI texts, and every other base
                        // function uses digital ones.
                        eTextResBlock resBlock = eTextResBlock.DigCsiTexts; //lowvalue = 7
                        //analog input and calculated input have analog csis's, all other basefunctions have digital csis's.
                        if (bf is aClsBFAI || bf is aClsBFCAI)
                            resBlock = eTextResBlock.AnCsiTexts;   //highvalue = 4
                        string type1 = (resBlock == eTextResBlock.AnCsiTexts) ? "CSIAN" : "CSIDIG";
                        ushort oti = ResourceMemory.GetTextOTI(resBlock, type1, (int)func.CSINumber);
                        sdo["OTI"].Value = oti;
                        // UInt16.MaxValue means the text was not found, so no web text is
                        // registered for it.
                        if (oti != UInt16.MaxValue)
                            ResourceMemory.AddWebMplText(type1, func.CSINumber, 0, 0);
                    }
                }

                // Only digital inputs and outputs have open/closed state texts; for other base
                // functions both reference numbers stay 0.
                if (bf is ClsBFDigOut || bf is ClsBFDigIn)
                {
                    openrefnum = ((FieldMPL)bf.Dataset["DIGSN_Seq_Open"]).UInt16Value;
                    closedrefnum = ((FieldMPL)bf.Dataset["DIGSN_Seq_Closed"]).UInt16Value;
                    bf.Dataset["Text open"].Value = ResourceMemory.GetTextOTI(eTextResBlock.DigStateTexts, "DIGSN", openrefnum);
                    bf.Dataset["Text closed"].Value = ResourceMemory.GetTextOTI(eTextResBlock.DigStateTexts, "DIGSN", closedrefnum);
                }

                // Registered last so that the open/closed reference numbers found above are
                // included.
                ResourceMemory.AddWebMplText(bf.TextType.ToString(), bf.MPLNumber, openrefnum, closedrefnum);
            }

            // A new dictionary rebuilds the language order so that "XX" is always the last entry.
            Dictionary<string, aClsResLang> newLanguages = new Dictionary<string, aClsResLang>();
            //we will always assemble XX.. just need to test the correct text at runtime on ccd0
            if (!ResourceMemory.UniqueLanguages.ContainsKey("XX"))
            {
                // "XX" is always assembled, even when no real language uses it.
                ResourceMemory.UniqueLanguages.Add("XX", new ClsMk5ResLang("XX", false, ResourceMemory));
            }


            // "XX" collects the first assembled text of each real language, in dictionary order.
            ResourceMemory.UniqueLanguages["XX"].Texts = new List<string>();
            foreach (var lang in ResourceMemory.UniqueLanguages)
                if (lang.Key != "XX")
                {
                    lang.Value.AssembleTexts(brand);
                    // Assumes AssembleTexts leaves at least one text; an empty list throws here.
                    ResourceMemory.UniqueLanguages["XX"].Texts.Add(lang.Value.Texts[0]);
                    newLanguages.Add(lang.Key, lang.Value);
                }
            newLanguages.Add("XX", ResourceMemory.UniqueLanguages["XX"]);
            ResourceMemory.UniqueLanguages = newLanguages;

            // Module type 99 skips the help text check.
            if (Source.Hardware.Master.ModuleTypeCode != 99)
            {
                foreach (ClsMk5ResLang l in ResourceMemory.UniqueLanguages.Values.Cast<ClsMk5ResLang>())
                {
                    if(l.Language.Code == "XX")
                        continue;

                    // Every real language must contain the help text, or the solve fails.
                    if(! l.SetHelpText(helpText))
                    {
                        Source.ThrowSolveException("The helptext is not defined in the appdeftexts from the resource memory!");
                        return false;    
                    }
                }
            }

            // Create module definition Sdo's
            Source.ModuleDefs = new List<ClsSdo>();
            // Module definitions are rebuilt from the final resource memory and are the first
            // thing GetODData writes.
            Source.ModuleDefs.AddRange(GetModuleDefinitions(ResourceMemory));
            return true;
        }

        /// <summary>
        /// This method add the webtext definitions for all special alarms which are defined at Application level.
        /// </summary>
        private void AddSpecialAlarmsToWebMplTexts()
        {
            // MPL = numeric name of the first parameter plus the alarm offset, e.g. name "500"
            // with offset 3 gives 503. A non-numeric name throws.
            foreach (ClsAppDefSpecAlarm Alarm in Source.App.SpecAlarms)
                ResourceMemory.AddWebMplText("ALARM", Convert.ToInt32(Alarm.SdoDef.GetParamInfo(0).Name) + Alarm.Offset, 0, 0);
        }

        /// <summary>
        /// This method add the webtext definitions for all counters which are defined at Application level.
        /// </summary>
        private void AddCountersToWebMplTexts()
        {
            foreach (ClsAppCounter Counter in Source.App.Counters)
                    ResourceMemory.AddWebMplText("COUNT", Counter.Mpl, 0, 0);
        }

        /// <summary>
        /// This method add the webtext definitions for all iDatas which are defined at Application level.
        /// </summary>
        private void AddIdatasToWebMplTexts()
        {
            foreach (ClsAppIData IData in Source.App.IDatas)
                ResourceMemory.AddWebMplText("IDATA", IData.Mpl, 0, 0);
            
        }
        /// <summary>
        /// Returns a stream containing the OD-data, or null if the download is cancelled by the user.
        /// </summary>
        /// <returns>The odFile as stream.</returns>
        public override MemoryStream GetODData(string brand)
        {
            // Blocks are written in a fixed order; MultiPurpose may cancel the download, and then
            // null is returned after earlier blocks were written.
            var stream = new MemoryStream();
            DownloadAllModuleDefs(stream);
            DownloadAllBasefunctionsFunctionsDatasets(stream);
            AnalogInputUnits(stream);
            Guid(stream);
            ExtraInfoFromTools(stream);
            TestSettings(stream);
            if(!MultiPurpose(stream))
                return null;
            AllNotInterpretedSdos(stream);
            return stream;
        }

        private void DownloadAllModuleDefs(MemoryStream stream)
        {
            foreach (var sdo in Source.ModuleDefs)
                sdo.ToStream(stream);
        }

        private void DownloadAllBasefunctionsFunctionsDatasets(MemoryStream stream)
        {
            // The first dataset of each function found by the flags is streamed, and functions
            // with no dataset are skipped.
            var functions = Source.GetFunctions(true, true, true, true, true, true, true, true, false);
            foreach (var f in functions)
            {
                var dataset = f.GetAllDatasets().FirstOrDefault();
                if(dataset != null)
                    dataset.ToStream(stream);
            }
        }

        private void AnalogInputUnits(MemoryStream stream)
        {
            // OD 260B is required when the hardware flags analog input units, or this throws.
            if (Source.App.Hardware.AnalInputUnits)
                OdFile["260B"].Sdo.ToStream(stream);
        }

        private void Guid(MemoryStream stream)
        {
            // OD 2614 is always written and must exist in the OD file.
            OdFile["2614"].Sdo.ToStream(stream);
        }

        private void ExtraInfoFromTools(MemoryStream stream)
        {
            // OD 242C is optional and is skipped when it is not present.
            if (OdFile["242C"] == null)
                return;
            OdFile["242C"].Sdo.ToStream(stream);
        }

        private void TestSettings(MemoryStream stream)
        {
            if (Source.App.Hardware.TestSettings)
                OdFile["2605"].Sdo.ToStream(stream);
        }

        private bool MultiPurpose(MemoryStream stream)
        {
            if (Source.App.Hardware.MultiPurpose)
            {
                var multipurpose = Source.App.Hardware.GetMultiPurpose().CreateNewSdo(0, Source, null, null,
                                                                                      ResourceMemory, FreeCSIs);
                // Layout of OD 2616 as read here: images at byte 0, texts at byte 2, mobile app
                // compatibility at byte 4, display charts at byte 6, PressurePlus at byte 8.
                var txtDat = OdFile?["2616"];
                if (txtDat != null)
                {
                    //verify number of texts..
                    int downloadedTexts = BitConverter.ToUInt16(txtDat.DataBytes, 2);
                    // A text count different from the application's asks the user, and anything
                    // but Yes cancels the download.
                    if (downloadedTexts != Source.App.Texts.Count)
                    {
                        if (
                            System.Windows.Forms.MessageBox.Show(
                                string.Format(
                                    "{0} app defined texts will be downloaded, although the application defines {1} texts.\n",
                                    downloadedTexts, Source.App.Texts.Count) +
                                    "This error only appears if multiple versions of an application are released with the same appnumber. (Only permitted for test purposes).\n" +
                                    "Continuing download can cause unexpected damage in controller software!\n\n" +
                                    "Are you sure you want to continue?",
                                "Resource Warning", System.Windows.Forms.MessageBoxButtons.YesNo,
                                System.Windows.Forms.MessageBoxIcon.Warning) !=
                            System.Windows.Forms.DialogResult.Yes)
                        {
                            return false; //cancel
                        }
                    }
                    // The verifier always carries the downloaded count, including when the user
                    // accepted a mismatch.
                    multipurpose["Texts Verifier"].Value = downloadedTexts;

                    //same for images.. although this is not really needed.
                    //verify number of images
                    int downloadedImages = BitConverter.ToUInt16(txtDat.DataBytes, 0);
                    if (downloadedImages != Source.App.Images.Count)
                    {
                        if (
                            System.Windows.Forms.MessageBox.Show(
                                string.Format(
                                    "{0} app defined images will be downloaded, although the application defines {1} images.\n",
                                    downloadedImages, Source.App.Images.Count) +
                                    "This error only appears if multiple versions of an application are released with the same appnumber. (Only permitted for test purposes).\n" +
                                    "Continuing download can cause unexpected damage in controller software!\n\n" +
                                    "Are you sure you want to continue?",
                                "Resource Warning", System.Windows.Forms.MessageBoxButtons.YesNo,
                                System.Windows.Forms.MessageBoxIcon.Warning) !=
                            System.Windows.Forms.DialogResult.Yes)
                        {
                            return false; //cancel
                        }
                    }
                    multipurpose["Images Verifier"].Value = downloadedImages;

                    // Short data falls back to defaults: under 8 bytes gives charts 1 and
                    // compatibility 0, and under 12 bytes gives PressurePlus 0. Other failures are
                    // ignored.
                    if (Source.App.Hardware.vMultiPurpose > 0)
                    {
                        try
                        {
                            //try catch to be able to read out 'previous' odp files.
                            multipurpose["Display Charts"].Value = (txtDat.DataBytes.Length < 8) ? 1 : txtDat.DataBytes[6];
                            multipurpose["Mobile App Compatibility"].Value = (txtDat.DataBytes.Length < 8)
                                                                                 ? 0
                                                                                 : BitConverter.ToUInt16(txtDat.DataBytes, 4);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    if (Source.App.Hardware.vMultiPurpose > 1)
                    { //set PressurePlus support
                        try
                        {
                            multipurpose["PressurePlus Support"].Value = (txtDat.DataBytes.Length < 12)
                                                                                 ? 0
                                                                                 : txtDat.DataBytes[8];
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                // Without OD 2616 the object is written with its defaults, and no verifier is set.
                multipurpose.ToStream(stream);
            }
            return true;
        }

        private void AllNotInterpretedSdos(MemoryStream stream)
        {
            foreach (var notInterpretedSdo in OdFile.GetAllNotInterpretedSDOs())
            {
                var tmpStream = new MemoryStream();
                // The word count is the length divided by 4, so 10 bytes count as 2 words. It is
                // followed by the 2-byte index and the raw data.
                var tmpbytes = BitConverter.GetBytes((ushort)(notInterpretedSdo.DataBytes.Length / 4));
                var tmpbytesIdx = BitConverter.GetBytes(notInterpretedSdo.IndexWithOffset);
                tmpStream.Write(tmpbytes, 0, 2);
                tmpStream.Write(tmpbytesIdx, 0, 2);
                tmpStream.Write(notInterpretedSdo.DataBytes, 0, notInterpretedSdo.DataBytes.Length);
                tmpStream.WriteTo(stream);
            }
        }



        /// <summary>
        /// Gets all images from the resource memory. Images are not influenced by language!
        /// Does NOT work with controllers which are not read from a generated od-file!
        /// </summary>
        /// <returns>New, not linked ClsImagesDefList.</returns>
        public ClsImageDefList GetUsedImages()
        {
            if (ResourceMemory == null)
                throw new Core5Exception("The controller has no resource memory!");

            if (ResourceMemory.bsImages == null)
                throw new Core5Exception("The controller doesn't contain images!!!");


            ClsImageDefList list = new ClsImageDefList();

            var bs = ResourceMemory.bsImages;
            // form header in ram bytes unkn + size
            BitConverter.ToUInt16(bs, 0);
            // n is the image count and byte 0 is read but not used. With n equal to 0 the header
            // start is not recomputed.
            UInt16 n = BitConverter.ToUInt16(bs, 2);    //now SVT has hardcoded 4, otherwise should use that as total header length

            if (n == 0)
                return list;

            // Pointers are absolute controller addresses. The first image follows 4 header bytes
            // plus 4 per pointer, e.g. pointer 0x1010 with n=3 gives a header start of 0x1000.
            ImageHeaderStart = BitConverter.ToInt32(bs, 4) - 4 - 4 * n;
            for (int i = 0; i < n; i++)
            {
                // Image record: type (4 bytes), length+4 (4 bytes), width (2), height (2), then
                // data. Only type 1 is accepted.
                int imageOffset = BitConverter.ToInt32(bs, 4 + 4 * i) - ImageHeaderStart;
                int type = BitConverter.ToInt32(bs, imageOffset);  // type of extra information which tool to use when
                //this SVT pc program will always handle this file as a mk5 fixed resource
                if (type != 1)
                {
                    throw new Core5Exception(string.Format("Unsupported fixed resource type {0} detected!!!", type));
                }

                // The stored length counts 4 bytes of width and height, so 4 is removed to get the
                // data length.
                int imgLength = BitConverter.ToInt32(bs, imageOffset + 4) - 4;
                var iDef = new ClsImageDef();
                iDef.W = (int)BitConverter.ToUInt16(bs, imageOffset + 8);  // img width (uint-16)
                iDef.H = (int)BitConverter.ToUInt16(bs, imageOffset + 10);  // img height (uint-16)
                iDef.Data = new byte[imgLength];
                iDef.Id = "Image " + (i+1);
                Buffer.BlockCopy(bs, imageOffset + 12, iDef.Data, 0, imgLength);  // store the data.
                list.Add(iDef);
            }
            return list;
        }

        /// <summary>
        /// Saves images into the mk5/graphic ResourceMemory.
        /// </summary>
        /// <param name="images"></param>
        public void SetUsedImages(ClsImageDefList images)
        {
            if (images == null) throw new ArgumentNullException("images");

            var memStream = new MemoryStream();
            try
            {
                // Convert.ToUInt16 throws above 16382 images, and the message box below reports
                // it.
                ushort resLen = Convert.ToUInt16(4 + images.Count * 4);
                //totalheader size version 1 = checksum(2) + 2 (size from pointers) + 4 per image.
                memStream.Write(BitConverter.GetBytes(resLen + ImageHeaderStart), 0, 2);
                memStream.Write(BitConverter.GetBytes(images.Count), 0, 2);
                // Reserves the pointer table so the first image record starts right after it.
                memStream.SetLength(resLen);

                // bitmap res_type is #1.
                // The size of a fixedres header is four bytes. It does not have a length field or a
                // language map, which means all fixed resources are language independent.

                int ix = 0;
                foreach (var img in images)
                {
                    memStream.Position = 4 + 4 * ix;
                    // Each pointer gets the current end of the stream as the record start, the
                    // same form GetUsedImages subtracts from.
                    memStream.Write(BitConverter.GetBytes((uint)(memStream.Length + ImageHeaderStart)), 0, 4);

                    memStream.Position = memStream.Length;
                    memStream.Write(BitConverter.GetBytes(1), 0, 4); //type of fixed resource? Image
                    // Length is the data length plus 4 for width and height, because no end marker
                    // is used.
                    memStream.Write(BitConverter.GetBytes(img.Data.Length + 4), 0, 4); // wordaround how to know byte image length because no stop sequence is used, used same as in bitmap resource
                    //image data 4 bytes before data: width and heigth! only added because loading code ignores it after load!
                    memStream.Write(BitConverter.GetBytes((UInt16)img.W), 0, 2); // width not really used in our case should be unsigned but negative will never exist since we replaced it before reaching here.
                    memStream.Write(BitConverter.GetBytes((UInt16)img.H), 0, 2); // height not really used in our case should be unsigned but negative will never exist since we replaced it before reaching here.
                    memStream.Write(img.Data, 0, img.Data.Length);

                    ++ix;
                }
                memStream.Flush();
                ResourceMemory.bsImages = memStream.ToArray();
            }
            catch (Exception ex)
            {
                // On failure the error is only shown, and the previous image bytes stay in place.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            finally
            {
                memStream.Dispose();
            }
        }
    }
}
