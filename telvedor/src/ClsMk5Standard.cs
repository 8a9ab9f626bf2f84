using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using telvedor.Common.CANModule;
using telvedor.Fsp;
using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using telvedor.sql;

namespace telvedor{
    public class ClsMk5Standard : aClsController{
        public override ClsOdFile OdFile { get; protected set; }
        public ClsMk5ResMem ResourceMemory;

        public override aClsResMem ResMem => ResourceMemory;

        #region Constructors
        /// <summary>
        /// Creates a controller object and sets the digital state fields.
        /// </summary>
        /// <param name="app">Provides reference to the model (device description) in Ixnera format.</param>
        /// <param name="controllerName">Description of the controller which is software compiled (containing controller identification included).</param>
        /// <param name="od">The datastream of the object dictionary.</param>
        /// <param name="webAppStream">The datastream of the webapp</param>
        /// <param name="langCodes">Possible language options, given in the webapp</param>
        /// <param name="askLanguageAlways">Language shall always be asked, even when default language is available in webapp.</param>
        /// <param name="sector0Stream">The datastream of the sector 0 (used to go back to the factory settings)</param>
        public ClsMk5Standard(ClsApp app, ClsAppSettings appSettings, List<ClsFreeCSI> freeCSIs, string controllerName, Stream od, Stream webAppStream, Dictionary<string, List<aClsMk5Source.ClsResMem.ClsMplOti>> mplOtiTexttypeMap, List<string> langCodes, bool askLanguageAlways, Stream sector0Stream = null)
            : this(app, appSettings, freeCSIs, controllerName, od, webAppStream, mplOtiTexttypeMap, langCodes, askLanguageAlways, true, sector0Stream){
        }

        /// <summary>
        /// Creates a controller object.
        /// </summary>
        /// <param name="app">Provides reference to the model (device description) in Ixnera format.</param>
        /// <param name="controllerName">Description of the controller which is software compiled (containing controller identification included).</param>
        /// <param name="od">The datastream of the object dictionary.</param>
        /// <param name="webAppStream">The datastream of the webapp</param>
        /// <param name="langCodes">Possible language options, given in the webapp</param>
        /// <param name="askLanguageAlways">Language shall always be asked, even when default language is available in webapp.</param>
        /// <param name="setDigSnFields">When true, the open and closed texts of the digital base functions are set.</param>
        /// <param name="sector0Stream">The datastream of the sector 0 (used to go back to the factory settings)</param>
        public ClsMk5Standard(ClsApp app, ClsAppSettings appSettings, List<ClsFreeCSI> freeCSIs, string controllerName, Stream od, Stream webAppStream, Dictionary<string, List<aClsMk5Source.ClsResMem.ClsMplOti>> mplOtiTexttypeMap, List<string> langCodes, bool askLanguageAlways, bool setDigSnFields, Stream sector0Stream = null)
            : base(app, appSettings, freeCSIs, controllerName, eControllerType.Mk5, eTextType.Mk5, sector0Stream){
            //Check input
            if (mplOtiTexttypeMap == null) throw new ArgumentNullException("mplOtiTexttypeMap");
            if (langCodes == null) throw new ArgumentNullException("langCodes");

            //Change to new format: Text count (used for download verification)
            int textCount = Source.App.Texts.Count;
            try{
                // OdFile is still null at this point in a fresh construction, because it is only
                // assigned further down. So this branch runs only if the base constructor already
                // set it.
                if (OdFile != null){
                    ClsOdSdo textCountSdo = OdFile["2616"];
                    if (textCountSdo != null){
                        // Reads two bytes at offset 6 of the raw OD data as an unsigned 16-bit
                        // value. If the entry is too short or the lookup fails, the catch keeps
                        // the app's own text count. Whichever count results here sizes the
                        // resource memory created below.
                        textCount = BitConverter.ToUInt16(textCountSdo.OdData, 6);
                    }
                }
            } catch{
                //Using text count of app as default value.
            }

            //Resource memory
            ResourceMemory = new ClsMk5ResMem(Source, mplOtiTexttypeMap, textCount, webAppStream, langCodes);

            //Object dictionary
            OdFile = new ClsOdFile(od, Source, ResourceMemory, FreeCSIs);
            // This must run after ResourceMemory and OdFile both exist. The language check and the
            // base-function names below read state that this call fills in.
            OdFile.FillOutMk5Source(ResourceMemory, FreeCSIs);

            //Language compatibility (old modules which support DUTCH but not English for example)
            FrmChooseNewLang.SetLangCompatible(appSettings, ResourceMemory, controllerName, askLanguageAlways);

            //Update states of base functions (now we know the digital switched textids)
            foreach (aClsBaseFunction bf in Source.Hardware.GetAllBaseFunctions()){
                try{
                    // Prefers the name stored in the dataset's "Name_MPL" field. If that field is
                    // missing or not a string, the catch falls back to the dataset's definition
                    // name, so every base function always gets a name.
                    bf.Name = bf.Text = Convert2.ToCoreFD((string) bf.Dataset["Name_MPL", false].Value);
                } catch{
                    bf.Name = bf.Text = bf.Dataset.SdoDef.Name;
                }
            }

            if (setDigSnFields){
                // The open and closed texts can only be set after the object dictionary has filled
                // in the digital state text ids.
                ResMem.SetOpenClosed(Source, 0);
            }
        }
        #endregion

        #region Solving
        /// <summary>
        /// Checks if this model is possible and gives possible warning.
        /// </summary>
        /// <param name="helpText">To context help for this model</param>
        /// <param name="resetCANIds">CAN modules (AKM2 and higher) can be configured to use unique CAN Ids (for every module), to use un-unique CAN Ids (one ID per connector) or to use automatically generated CAN IDs (eliminate conflicts seen during configuration).</param>
        /// <returns>True when all ok. When a message is returned from this function the solving should be aborted. The model name or a warning is returned.</returns>
        public override object Solve(string helpText, string brand, bool resetCANIds = false){
            //initialise
            Source.MPLCollection = new aClsMk5Source.ClsXXXCollection();
            // Both collections and the web text state are rebuilt on every call, so solving again
            // does not pile up entries from an earlier pass.
            Source.CSICollection = new aClsMk5Source.ClsXXXCollection();
            ResourceMemory.ResetWeb();

            //Solve sdo tree with ModuleDefs
            Source.Hardware.Master.Solve(null);
            foreach (ClsExpansion expansion in Source.Hardware.Expansions){
                expansion.Solve(null);
            }

            // The base-function list is fetched again on every pass instead of being cached. Only
            // the child nodes are removed, never the base functions themselves.
            for (int i = 0; i < Source.Hardware.GetAllBaseFunctions().Count; i++){
                aClsBaseFunction bf = Source.Hardware.GetAllBaseFunctions()[i];
                for (int child = 0; child < bf.Nodes.Count; child++){
                    if (bf.Nodes[child].Nodes.Count == 0){
                        // The post-decrement keeps the index on the slot that the next sibling has
                        // just moved into. Without it, two empty children in a row would leave the
                        // second one in place.
                        bf.Nodes.RemoveAt(child--);
                    }
                }
            }

            //Common solving
            object retObj = Source.CommonSolve();
            // Any result other than true (a message or a model name) stops solving and is handed
            // back to the caller unchanged.
            if (!IsSame.Value(retObj, true)) return retObj;

            //Reset CAN IDs
            CANModuleHelper.ResetCANModuleIDs(Source);

            //Solve resources (1e pass solves web texts)
            foreach (ClsWebTextDef wt in Source.App.Dc5.WebTexts){
                // MSTATE texts are skipped here and added from the app texts in the next loop, so
                // each one is registered only once. Text types that contain "@" are never added.
                if (!wt.TextType.Contains("@") && wt.TextType != "MSTATE"){
                    ResourceMemory.AddWebAppText(wt.TextType, wt.Seq);
                }
            }

            foreach (ClsAppDefText appDefText in Source.App.Texts){
                if (appDefText.Type == "MSTATE"){
                    ResourceMemory.AddWebAppText(appDefText.Type, appDefText.Seq);
                }
            }

            AddSpecialAlarmsToWebMplTexts();
            AddCountersToWebMplTexts();
            AddIdatasToWebMplTexts();

            // Lets the UI thread process pending messages before the long resource loop that
            // follows.
            Application.DoEvents();
            //solve resource memory
            foreach (aClsBaseFunction bf in Source.Hardware.GetAllBaseFunctions()){
                if (bf is ClsBFDigOut){
                    UInt16 mpl = bf.MPL.UInt16Value;
                    bool found = false;
                    foreach (ClsFuncGenSett func in Source.GenSettings.Nodes){
                        foreach (ClsSdo genBf in func.Nodes){
                            foreach (aClsField field in genBf.GetFields().Values){
                                FieldMPLink mplLinkField = field as FieldMPLink;
                                // An active digital output has to be referenced by an MP link
                                // field in the general settings or in the special alarms. The
                                // break stops only the innermost loop, so each outer level checks
                                // found again.
                                if (mplLinkField != null && (mplLinkField.UInt16Value == mpl)){
                                    found = true;
                                    break;
                                }
                            }
                            if (found) break;
                        }
                        if (found) break;
                    }

                    // found carries over from the general-settings search. If a match was already
                    // found there, this loop exits on its first check.
                    foreach (ClsFuncSpecAlarm func in Source.SpecialAlarms.Nodes){
                        foreach (ClsSdo specAlarm in func.Nodes){
                            foreach (aClsField field in specAlarm.GetFields().Values){
                                FieldMPLink mplLinkField = field as FieldMPLink;
                                if (mplLinkField != null && (mplLinkField.UInt16Value == mpl)){
                                    found = true;
                                    break;
                                }
                            }
                            if (found) break;
                        }
                        if (found) break;
                    }

                    // Inactive outputs (Status == 0) are allowed to have no reference.
                    if (bf.Status != 0 && !found){
                        Source.ThrowSolveException("No reference in general settings or special alarms for active digital output [" + mpl + ": " + bf.Name + "]");
                        // The digital-output failure returns false, but the calculated-input
                        // failure below returns the base function. The caller gets different
                        // values for these two cases.
                        return false;
                    }
                }
                if (bf is aClsBFCAI){
                    // Only MP links that are both assigned and valid are checked. Every one of
                    // them has to match the MPL of some base function.
                    IEnumerable<FieldMPLink> links = bf.Dataset.GetFields().Where(p => p.Value is FieldMPLink && ((FieldMPLink)p.Value).IsAssigned && ((FieldMPLink)p.Value).IsValid).Select(p => (FieldMPLink)p.Value);
                    List<aClsBaseFunction> baseFunctions = Source.Hardware.GetAllBaseFunctions();
                    foreach (FieldMPLink mplLink in links){
                        if (!baseFunctions.Exists(bf2 => bf2.MPL.UInt16Value == mplLink.UInt16Value)){
                            Source.ThrowSolveException("No basefunction for calculated input " + bf.MPL + ", " + mplLink.Name + " - " + mplLink);
                            return bf;
                        }
                    }
                }

                //Set web app configured OTI id for full text
                bf.Dataset["OTI", true].Value = ResourceMemory.GetTextOTI(bf.TextResBlock, bf.TextType.ToString(), (int) bf.MPLNumber);

                //Configure texts for CSIs
                int mplSeqOpen = 0;
                int mplSeqClosed = 0;
                // mplSeqOpen and mplSeqClosed stay 0 unless the block below sets them. For base
                // functions that are not digital, the web text therefore gets 0 and 0.
                foreach (aClsFuncPSS pss in bf.Nodes){
                    ClsSdo csiDs = (ClsSdo) pss.Nodes[0];
                    // A CSI number of 0 means no CSI, so the OTI is cleared and no web text is
                    // registered.
                    if (pss.CSINumber == 0){
                        csiDs["OTI", true].Value = 0;
                        continue;
                    }
                    // Analog and calculated inputs use the analog CSI text block. All other base
                    // functions use the digital one.
                    eTextResBlock textResBlock = (bf is aClsBFAI || bf is aClsBFCAI) ? eTextResBlock.AnCsiTexts : eTextResBlock.DigCsiTexts;
                    string texttype = textResBlock == eTextResBlock.AnCsiTexts ? "CSIAN" : "CSIDIG";

                    UInt16 csi_oti = ResourceMemory.GetTextOTI(textResBlock, texttype, pss.CSINumber);
                    csiDs["OTI", true].Value = csi_oti;
                    // UInt16.MaxValue from GetTextOTI is treated as "no OTI", and in that case no
                    // web text is registered.
                    if (csi_oti != UInt16.MaxValue){
                        ResourceMemory.AddWebMplText(texttype, pss.CSINumber, 0, 0);
                    }
                }

                if (bf is ClsBFDigOut || bf is ClsBFDigIn){
                    //Add extra (two) references to resource memory
                    mplSeqOpen = ((FieldMPL) bf.Dataset["DIGSN_Seq_Open", false]).UInt16Value;
                    mplSeqClosed = ((FieldMPL) bf.Dataset["DIGSN_Seq_Closed", false]).UInt16Value;

                    //Set web app configured OTI id for open and closed text
                    bf.Dataset["Text open", true].Value = ResourceMemory.GetTextOTI(eTextResBlock.DigStateTexts, "DIGSN", mplSeqOpen);
                    bf.Dataset["Text closed", true].Value = ResourceMemory.GetTextOTI(eTextResBlock.DigStateTexts, "DIGSN", mplSeqClosed);
                }

                //Add texts to web for web OTI configuration
                ResourceMemory.AddWebMplText(bf.TextType.ToString(), bf.MPLNumber, mplSeqOpen, mplSeqClosed);
            }

            //Solve unique languages with Helptext (default english)
            Dictionary<string, aClsResLang> newUniqueLanguages = new Dictionary<string, aClsResLang>();
            // "XX" is the entry for the context help. Its text list holds the first assembled text
            // of every other language, in dictionary order.
            if (!ResourceMemory.UniqueLanguages.ContainsKey("XX")){
                ResourceMemory.UniqueLanguages.Add("XX", new ClsMk5ResLang("XX", false, ResourceMemory));
            }
            ResourceMemory.UniqueLanguages["XX"].Texts = new List<string>();
            foreach (KeyValuePair<string, aClsResLang> resLang in ResourceMemory.UniqueLanguages){
                if (resLang.Key != "XX"){
                    resLang.Value.AssembleTexts(brand);
                    // AssembleTexts has to run before Texts[0] is read. This assumes that each
                    // assembled language produces at least one text.
                    ResourceMemory.UniqueLanguages["XX"].Texts.Add(resLang.Value.Texts[0]);
                    newUniqueLanguages.Add(resLang.Key, resLang.Value);
                }
            }
            //Now add context help
            newUniqueLanguages.Add("XX", ResourceMemory.UniqueLanguages["XX"]);
            // Rebuilding the dictionary puts "XX" last, after all the real languages, no matter
            // where it stood before.
            ResourceMemory.UniqueLanguages = newUniqueLanguages;

            // Masters with module type code 99 skip the help-text step. For all others, every real
            // language has to contain the help text or solving fails.
            if (Source.Hardware.Master.ModuleTypeCode != 99){
                //Set helptext
                foreach (ClsMk5ResLang resLang in ResourceMemory.UniqueLanguages.Values.Cast<ClsMk5ResLang>()){
                    if (resLang.Language.Code == "XX") continue;
                    if (!resLang.SetHelpText(helpText)){
                        Source.ThrowSolveException("The helptext is not defined in the appdeftexts from the resource memory!");
                        return false;
                    }
                }
            }

            //Add Module definition singletons
            Source.ModuleDefs = new List<ClsSdo>();
            Source.ModuleDefs.AddRange(GetModuleDefinitions(ResourceMemory));
            return true;
        }

        private void AddSpecialAlarmsToWebMplTexts(){
            foreach (ClsAppDefSpecAlarm appDefSpecAlarm in Source.App.SpecAlarms){
                ResourceMemory.AddWebMplText("ALARM", Convert.ToInt32(appDefSpecAlarm.SdoDef.GetParamInfo(0).Name) + appDefSpecAlarm.Offset, 0, 0);
            }
        }

        private void AddCountersToWebMplTexts(){
            foreach (ClsAppCounter counter in Source.App.Counters){
                ResourceMemory.AddWebMplText("COUNT", counter.Mpl, 0, 0);
            }
        }

        private void AddIdatasToWebMplTexts(){
            foreach (ClsAppIData iData in Source.App.IDatas){
                ResourceMemory.AddWebMplText("IDATA", iData.Mpl, 0, 0);
            }
        }
        #endregion

        #region Download

        /// <summary>
        /// Gets the data for the controller which can be downloaded via USB
        /// </summary>
        public override MemoryStream GetODData(string brand){
            // The sections are written back to back in a fixed order: module defs, datasets,
            // analog units, GUID, tool info, test settings, multipurpose, and then the remaining
            // raw entries.
            MemoryStream resultStream = new MemoryStream();

            //Module Defs
            DownloadAllModuleDefs(resultStream);

            //Basefunction- and Function datasets
            DownloadAllBasefunctionsFunctionsDatasets(resultStream);

            //AnalogInputUnits
            AnalogInputUnits(resultStream);

            //Guid
            Guid(resultStream);

            //Extra info from tools
            ExtraInfoFromTools(resultStream);

            //Test settings
            TestSettings(resultStream);

            //MultiPurpose
            if (!MultiPurpose(resultStream)) return null;

            //All not interpreted satadresses
            AllNotInterpretedSdos(resultStream);

            return resultStream;
        }

        private void DownloadAllModuleDefs(MemoryStream stream){
            foreach (ClsSdo def in Source.ModuleDefs){
                def.ToStream(stream);
            }
        }

        private void DownloadAllBasefunctionsFunctionsDatasets(MemoryStream stream){
            foreach (IFunctionOrBaseFunction bfOrF in Source.GetFunctions(true, true, true, true, true, true, true, true, false)){
                ClsSdo ds = bfOrF.GetAllDatasets().FirstOrDefault();
                // Only the first dataset of each function or base function is written. Entries
                // that have no dataset are skipped.
                ds?.ToStream(stream);
            }
        }

        private void AnalogInputUnits(MemoryStream stream){
            if (!Source.App.Hardware.AnalInputUnits) return;
            // Assumes entry 260B is present whenever the hardware reports analog input units.
            ClsOdSdo objDictSdo = OdFile["260B"];
            objDictSdo.Sdo.ToStream(stream);
        }

        private void Guid(MemoryStream stream){
            // Entry 2614 is written with no check that it exists.
            ClsOdSdo objDictSdo = OdFile["2614"];
            objDictSdo.Sdo.ToStream(stream);
        }

        private void ExtraInfoFromTools(MemoryStream stream){
            if (OdFile["242C"] == null) return;
            ClsOdSdo objDictSdo = OdFile["242C"];
            objDictSdo.Sdo.ToStream(stream);
        }

        private void TestSettings(MemoryStream stream){
            if (!Source.App.Hardware.TestSettings) return;
            ClsOdSdo objDictSdo = OdFile["2605"];
            objDictSdo.Sdo.ToStream(stream);
        }

        private bool MultiPurpose(MemoryStream stream){
            if (Source.App.Hardware.MultiPurpose){
                // The SDO is written even when the OD has no 2616 entry. In that case its verifier
                // fields keep whatever CreateNewSdo gave them.
                ClsSdo sdo = (ClsSdo) Source.App.Hardware.GetMultiPurpose().CreateNewSdo(0, Source, null, null, ResourceMemory, FreeCSIs);
                ClsOdSdo textCountSdo = OdFile?["2616"];
                if (textCountSdo != null){
                    // Layout of the raw bytes in 2616: bytes 0-1 hold the image count, 2-3 the
                    // text count, 4-5 mobile app compatibility, byte 6 display charts and byte 8
                    // PressurePlus support. Note that the constructor reads OdData at offset 6
                    // instead.
                    int textCountDownloadVerification = BitConverter.ToUInt16(textCountSdo.DataBytes, 2);
                    if (textCountDownloadVerification != Source.App.Texts.Count){
                        if (MessageBox.Show($"{textCountDownloadVerification} app defined texts will be downloaded, although the application defines {Source.App.Texts.Count} texts.\n" +
                                            "This error only appears if multiple versions of an application are released with the same appnumber. (Only permitted for test purposes).\n" +
                                            "Continuing download can cause unexpected damage in controller software!" +
                                            "\n\nAre you sure you want to continue?", "Resource Warning", MessageBoxButtons.YesNo,
                                MessageBoxIcon.Warning) != DialogResult.Yes){
                            return false;
                        }
                    }
                    // The value stored is the count from the OD, not the app's own count, so the
                    // controller checks against the data that is actually downloaded.
                    sdo["Texts Verifier", true].Value = textCountDownloadVerification;
                    int imageCountDownloadVerification = BitConverter.ToUInt16(textCountSdo.DataBytes, 0);
                    if (imageCountDownloadVerification != Source.App.Images.Count){
                        if (MessageBox.Show($"{imageCountDownloadVerification} app defined images will be downloaded, although the application defines {Source.App.Images.Count} images.\n" +
                                            "This error only appears if multiple versions of an application are released with the same appnumber. (Only permitted for test purposes).\n" +
                                            "Continuing download can cause unexpected damage in controller software!" +
                                            "\n\nAre you sure you want to continue?", "Resource Warning", MessageBoxButtons.YesNo,
                                MessageBoxIcon.Warning) != DialogResult.Yes){
                            return false;
                        }
                    }

                    sdo["Images Verifier", true].Value = imageCountDownloadVerification;

                    if (Source.App.Hardware.vMultiPurpose > 0){
                        try{
                            // Short data falls back to defaults: display charts 1 and
                            // compatibility 0 when fewer than 8 bytes are present. The catch keeps
                            // whatever defaults the SDO already had if setting a field fails.
                            sdo["Display Charts", true].Value = textCountSdo.DataBytes.Length < 8 ? 1 : textCountSdo.DataBytes[6];
                            sdo["Mobile App Compatibility", true].Value = textCountSdo.DataBytes.Length < 8 ? 0 : BitConverter.ToUInt16(textCountSdo.DataBytes, 4);
                        } catch{
                            //Default values
                        }
                    }

                    if (Source.App.Hardware.vMultiPurpose > 1){
                        try{
                            // Byte 8 is only read when at least 12 bytes are present. Otherwise
                            // support is set to 0.
                            sdo["PressurePlus Support", true].Value = textCountSdo.DataBytes.Length < 12 ? 0 : textCountSdo.DataBytes[8];
                        } catch{
                            //Default values
                        }
                    }
                }

                sdo.ToStream(stream);
            }

            return true;
        }

        private void AllNotInterpretedSdos(MemoryStream stream){
            foreach (ClsOdSdo odsdo in OdFile.GetAllNotInterpretedSDOs()){
                MemoryStream sdoStream = new MemoryStream();
                // The length is written as a count of 4-byte words, using integer division. For
                // example, 10 data bytes give a length of 2, yet all 10 bytes are still written.
                byte[] lenByteArr = BitConverter.GetBytes((UInt16)(odsdo.DataBytes.Length / 4));
                byte[] srvByteArr = BitConverter.GetBytes(odsdo.IndexWithOffset);
                // Each raw entry is written as a 2-byte length, then a 2-byte index, then the
                // data. The byte order follows the platform's BitConverter.
                sdoStream.Write(lenByteArr, 0, 2);
                sdoStream.Write(srvByteArr, 0, 2);
                sdoStream.Write(odsdo.DataBytes, 0, odsdo.DataBytes.Length);
                sdoStream.WriteTo(stream);
            }
        }

        #endregion
    }
}
