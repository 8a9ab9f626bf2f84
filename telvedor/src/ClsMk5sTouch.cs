/*
 * Wires a controller of type Mk5s to its resource memory and object dictionary, checks the
 * project, then serialises it into one binary stream. The constructor loads or creates the
 * resource memory, builds the object dictionary file from the incoming stream, and names base
 * functions and IO icons from the source hardware. Solve needs that state. It rebuilds the web
 * text tables, checks that digital outputs, calculated inputs, counters and IData have their
 * references and texts, writes OTI values into datasets, and assembles texts per language.
 * GetODData then writes the module definitions that Solve collected, followed by settings,
 * datasets and several object dictionary entries, into one MemoryStream in a fixed order.
 */
using telvedor.Fsp;
using telvedor.Ixnera;
using telvedor.Xs5;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace telvedor
{
    /// <summary>
    /// Resource memory and object dictionary file are set once in the constructor; Solve and
    /// GetODData read them afterwards.
    /// </summary>
    public class ClsMk5sTouch : aClsController
    {
        /// <summary>
        /// Concrete resource memory; the ResMem override below returns this same instance typed as
        /// the base class.
        /// </summary>
        public telvedor.PF.Mk5_Source.ClsMk5sResMem ResourceMemory;

        /// <summary>
        /// Created in the constructor from the OD stream; GetODData looks up entries in it by hex
        /// index strings.
        /// </summary>
        public override ClsOdFile OdFile { get; protected set; }

        public override telvedor.PF.Mk5_Source.aClsResMem ResMem
        {
            get { return this.ResourceMemory; }
        }

        /// <summary>
        /// Convenience overload that forwards every argument and passes true for setDigSnFields, so
        /// the DIGSN open/closed defaults are always applied.
        /// </summary>
        public ClsMk5sTouch(
            ClsApp app,
            ClsAppSettings appSettings,
            List<telvedor.sql.ClsFreeCSI> freeCSIs,
            string controllerName,
            Stream od,
            Stream resourceMemory,
            Dictionary<string, List<aClsMk5Source.ClsResMem.ClsMplOti>> mplOtiTexttypeMap,
            ClsIoLocker ioLocker,
            bool askLanguageAlways,
            string brand,
            Stream sector0Stream = null
            ) :
            this(app, appSettings, freeCSIs, controllerName, od, resourceMemory, mplOtiTexttypeMap, ioLocker, askLanguageAlways, brand, true, sector0Stream)
        {
        }

        /// <summary>
        /// The order of steps matters: resource memory must exist before the OD file is built from
        /// it, and base function names are set only after FillOutMk5Source has populated the
        /// source.
        /// </summary>
        public ClsMk5sTouch(
            ClsApp app,
            ClsAppSettings appSettings,
            List<telvedor.sql.ClsFreeCSI> freeCSIs,
            string controllerName,
            Stream odStream,
            Stream resourceMemory,
            Dictionary<string, List<aClsMk5Source.ClsResMem.ClsMplOti>> mplOtiTexttypeMap,
            ClsIoLocker ioLocker,
            bool askLanguageAlways,
            string brand,
            bool setDigSnFields,
            Stream sector0Stream = null
            ) :
            base(app, appSettings, freeCSIs, controllerName, eControllerType.Mk5s, telvedor.sql.eTextType.Mk5s, sector0Stream)
        {
            // Both arguments are used unconditionally below, so null is rejected up front instead
            // of failing midway through construction.
            if (appSettings == null) { throw new ArgumentNullException("appSettings"); }
            if (mplOtiTexttypeMap == null) { throw new ArgumentNullException("mplOtiTexttypeMap"); }
            // A null resource stream is allowed and yields an empty memory in format v1 with text
            // format TRF_00; otherwise the memory is parsed from the stream using the brand and
            // the text type map.
            if (resourceMemory == null)
            {
                // Create empty resource memory
                this.ResourceMemory = new telvedor.PF.Mk5_Source.ClsMk5sResMem(
                    telvedor.Xs5.eResMemFormat.v1,
                    telvedor.PF.Mk5_Source.eTextResFormat.TRF_00,
                    appSettings.Cores);
            }
            else
            {
                // Read resource memory from stream
                this.ResourceMemory = new telvedor.PF.Mk5_Source.ClsMk5sResMem(
                    this.Source,
                    mplOtiTexttypeMap,
                    brand,
                    resourceMemory);
            }

            // The OD file takes the resource memory and free CSI list so that it can resolve
            // references while reading odStream.
            this.OdFile = new ClsOdFile(
                odStream,
                this.Source,
                this.ResourceMemory,
                this.FreeCSIs);

            // Copies what the OD file read into the Mk5 source; everything below reads hardware
            // and base functions from that source.
            this.OdFile.FillOutMk5Source(
                this.ResourceMemory,
                this.FreeCSIs);

            // Runs language compatibility against the freshly loaded resource memory;
            // askLanguageAlways is passed through unchanged.
            FrmChooseNewLang.SetLangCompatible(
                appSettings,
                this.ResourceMemory,
                this.Source.Name,
                askLanguageAlways );

            // baseFunctions have for Mk5s names reference to MPL Number 
            foreach (aClsBaseFunction baseFunction in
                this.Source.Hardware.GetAllBaseFunctions())
            {
                // Name and Text are both set from the dataset field "Name_MPL" after
                // Convert2.ToCoreFD.
                try
                {
                    // The string cast and the field lookup can fail, for example when the field is
                    // missing or holds a non-string value; any such exception falls through to the
                    // catch.
                    baseFunction.Name =
                        baseFunction.Text =
                        Convert2.ToCoreFD(
                            (string)baseFunction.Dataset["Name_MPL", false].Value); ;
                }
                catch
                {
                    // Fallback: the SDO definition name is used as both the name and the text, so
                    // every base function ends up named even without an MPL name.
                    baseFunction.Name =
                        baseFunction.Text =
                        baseFunction.Dataset.SdoDef.Name;
                }
            }

            // add iolocker
            if (ioLocker != null)
            {
                // Icons depend on the locker, so each IO's icon is rebuilt only after a locker is
                // attached; with a null locker the hardware keeps its existing one and no icons
                // are rebuilt.
                this.Source.Hardware.IoLocker = ioLocker;
                // recalculate io icons
                foreach (aClsIo io in this.Source.Hardware.GetAllIo())
                {
                    // Runs for every IO returned by GetAllIo, not only the locked ones.
                    io.RebuildIcon();
                }
            }

            if (setDigSnFields)
            {
                // Applies open/closed defaults with the value 50 through the ResMem view of the
                // same resource memory.
                ResMem.SetOpenClosed(this.Source, 50);
            }
        }

        /// <summary>
        /// Returns true on success. On failure it returns a non-true object: the CommonSolve
        /// result, false, the failing base function or the failing language set, depending on which
        /// check stopped it.
        /// </summary>
        public override object Solve(
            string helpText, 
            string brand,
            bool resetCANIds = false)
        {
            // Fresh MPL and CSI collections are assigned before any solving, so entries from an
            // earlier Solve run do not carry over.
            base.Source.MPLCollection = new aClsMk5Source.ClsXXXCollection();
            base.Source.CSICollection = new aClsMk5Source.ClsXXXCollection();

            // Web tables are reset before texts are added below; without this, repeated Solve
            // calls would accumulate entries.
            this.ResourceMemory.ResetWeb();
            // The master is solved first, then each expansion in list order.
            base.Source.Hardware.Master.Solve(null);
            foreach (ClsExpansion expansion in base.Source.Hardware.Expansions)
            {
                expansion.Solve(null);
            }
            // remove unused BaseFunctions in PSS-Function
            foreach (aClsBaseFunction bafu in this.Source.Hardware.GetAllBaseFunctions())
            {
                // Removes PSS nodes that have no settings of their own.
                for (int i = 0; i < bafu.Nodes.Count; i++)
                {
                    if (bafu.Nodes[i].Nodes.Count == 0)
                    { // no setting -> delete
                        // The post-decrement keeps the index on the element that slid into the
                        // removed slot. Example: nodes [empty A, B] at i=0 removes A, i becomes
                        // -1, the loop increments to 0, and B is checked next.
                        bafu.Nodes.RemoveAt(i--);
                    }
                }
            }
            // Only the exact value true counts as success; any other result is handed back to the
            // caller unchanged.
            object result = base.Source.CommonSolve();
            if (IsSame.Value(result, true) != true)
            {
                return result;
            }

            // CAN module IDs are reset only after CommonSolve has succeeded.
            if (resetCANIds)
            {
                telvedor.Common.CANModule.CANModuleHelper.ResetCANModuleIDs(base.Source);
            }

            #region Pre-start tasks to add needed texts
            // Web texts whose type contains "@" are skipped, and so is MSTATE; MSTATE is added
            // only from the Mk5s basic text definitions in the next loop.
            foreach (ClsWebTextDef webText in base.Source.App.Dc5.WebTexts)
            {
                if (!webText.TextType.Contains("@") && webText.TextType != "MSTATE")
                    {
                        this.ResourceMemory.AddWebAppText(webText.TextType, webText.Seq);
                    }
            }
            foreach (ClsMk5sTextDef smp in base.Source.AppSettings.Cores.Dc5.Mk5sTexts)
            {
                if (smp.IsBasicText && smp.Type == "MSTATE")
                {
                    this.ResourceMemory.AddWebAppText(smp.Type, smp.Seq);
                }
            }

            // Alarm, counter and IData texts go into the web MPL tables after the web app texts.
            this.AddSpecialAlarmsToWebMplTexts();
            this.AddCountersToWebMplTexts();
            this.AddIdatasToWebMplTexts();
            #endregion
            // Processes pending Windows Forms messages so the UI stays responsive during a long
            // solve.
            System.Windows.Forms.Application.DoEvents();
            #region if digital out are active: Find calc input that use such out, else throw error
            // For every base function: checks digital outputs and calculated inputs, then writes
            // its text OTI.
            foreach (aClsBaseFunction baFu in base.Source.Hardware.GetAllBaseFunctions())
            {
                if (baFu is ClsBFDigOut)
                {
                    // A digital output counts as referenced when any FieldMPLink in general
                    // settings, or failing that in special alarms, holds its MPL value.
                    ushort mpl = baFu.MPL.UInt16Value;
                    // Check digital output setting for references
                    bool found = false;
                    // The found flag plus a break at each level ends all three nested loops at the
                    // first match.
                    foreach (var genSettfuncNode in base.Source.GenSettings.Nodes)
                    { foreach (ClsSdo digOutSetting in ((ClsFuncGenSett)genSettfuncNode).Nodes)
                        { foreach (aClsField field in ((ClsSdo)digOutSetting).GetFields().Values)
                            {
                                FieldMPLink f = field as FieldMPLink;
                                if ((f != null) && f.UInt16Value == mpl)
                                { found = true;
                                break; }
                            }
                        if (found)
                            break;
                        }
                    if (found)
                        break;
                    }
                    if (found == false)
                    {
                        // Special alarms are searched only when general settings held no
                        // reference.
                        foreach (var sAlarm in base.Source.SpecialAlarms.Nodes)
                        {   foreach (ClsSdo digOutSetting in ((ClsFuncSpecAlarm)sAlarm).Nodes)
                            {   foreach (aClsField field in ((ClsSdo)digOutSetting).GetFields().Values)
                                {
                                    FieldMPLink f = field as FieldMPLink;
                                    if ((f != null) && f.UInt16Value == mpl)
                                    { found = true;
                                    break; }
                                }
                            if (found) break;
                            }
                        if (found)
                            break;
                        }
                    }
                    // An unreferenced output is accepted only while its status is Unassigned;
                    // otherwise a solve exception is raised and false is returned.
                    if (baFu.Status != (byte)eStatus.Unassigned && found == false)
                    {
                        base.Source.ThrowSolveException(
                            string.Format(
                            @"No reference in general settings or special alarms for active digital output [{0}: {1}]",
                            mpl,
                            baFu.Name
                            )
                            );
                        return false;
                    }
                }
                // Each assigned and valid MPL link of a calculated input must match the MPL of an
                // existing base function.
                if (baFu is aClsBFCAI)
                {
                    // Keeps only FieldMPLink values that are assigned and valid; the query is lazy
                    // and runs in the loop below.
                    var inputLinks = baFu.Dataset.GetFields()
                        .Where(p =>
                        {
                            FieldMPLink link = p.Value as FieldMPLink;
                            return link != null && link.IsAssigned && link.IsValid;
                        })
                        .Select(p => (FieldMPLink)p.Value);
                    List<aClsBaseFunction> allBaseFunctions = base.Source.Hardware.GetAllBaseFunctions();
                    foreach (FieldMPLink mplLink in inputLinks)
                    {
                        // Base functions without an MPL are skipped in the comparison rather than
                        // causing a null dereference.
                        if (!allBaseFunctions.Exists(
                            baseFu => (baseFu.MPL != null) && (baseFu.MPL.UInt16Value == mplLink.UInt16Value)))
                        {
                            base.Source.ThrowSolveException(
                                string.Format(
                                @"No basefunction for calculated input {0}, {1} - {2}",
                                baFu.MPL,
                                mplLink.Name,
                                mplLink.ToString()
                                ));
                            return baFu;
                        }
                    }
                }
                // The OTI is the looked-up text OTI plus 50, capped at 65535. Example: 120 gives
                // 170; 0xFFFF gives 65585 and is stored as 65535.
                baFu.Dataset["OTI", true].Value =
                    Math.Min(65535, this.ResourceMemory.GetTextOTI(
                    (telvedor.PF.Mk5_Source.eTextResBlock)baFu.TextResBlock,
                    baFu.TextType.ToString(),
                    (int)baFu.MPLNumber) + 50);
            }
            #endregion

            #region Add Texts to Webtable
            foreach (aClsBaseFunction bafu in
                base.Source.Hardware.GetAllBaseFunctions())
            {
                // Stay 0 for base functions other than digital in/out, and are passed as 0 to
                // AddWebMplText.
                int digsn_seq_open = 0;
                int digsn_seq_closed = 0;
                if (bafu is ClsBFDigOut ||
                    bafu is ClsBFDigIn)
                {
                    // Both DIGSN sequence fields are cast to FieldMPL, so digital base functions
                    // must carry them.
                    digsn_seq_open = ((FieldMPL)bafu.Dataset["DIGSN_Seq_Open", false]).UInt16Value;
                    digsn_seq_closed = ((FieldMPL)bafu.Dataset["DIGSN_Seq_Closed", false]).UInt16Value;

                    // The open and closed state texts are looked up in the DigStateTexts block
                    // under type DIGSN, with the same +50 and 65535 cap as the OTI above.
                    bafu.Dataset["Text open", true].Value =
                        Math.Min(65535, this.ResourceMemory.GetTextOTI(
                        telvedor.PF.Mk5_Source.eTextResBlock.DigStateTexts,
                        "DIGSN",
                        digsn_seq_open) + 50);

                    bafu.Dataset["Text closed", true].Value =
                        Math.Min(65535, this.ResourceMemory.GetTextOTI(
                        telvedor.PF.Mk5_Source.eTextResBlock.DigStateTexts,
                        "DIGSN",
                        digsn_seq_closed) + 50);
                }
                // Every base function gets a web MPL text entry, whether or not it is digital.
                this.ResourceMemory.AddWebMplText
                    (bafu.TextType.ToString(),
                    bafu.MPLNumber,
                    digsn_seq_open,
                    digsn_seq_closed);
            }
            #endregion

            #region CSIs -> texts from baseFunction
            //cross reference mpl - csi number
            foreach (aClsBaseFunction baFu in base.Source.Hardware.GetAllBaseFunctions())
                foreach (aClsFuncPSS pss in baFu.Nodes)
                {
                    // Each PSS node's first child is taken as its SDO, so a PSS node here must
                    // have at least one child.
                    ClsSdo sdo = (ClsSdo)pss.Nodes[0];
                    // CSI number 0 means no CSI, and the OTI is set to 0 instead of being looked
                    // up.
                    if (pss.CSINumber == 0)
                    {
                        sdo["OTI", true].Value = 0;
                    }
                    else
                    {
                        // Analog and calculated analog inputs use the AnCsiTexts block with type
                        // CSIAN; every other base function uses DigCsiTexts with CSIDIG.
                        telvedor.PF.Mk5_Source.eTextResBlock resourceType =
                            ((baFu is aClsBFAI) || (baFu is aClsBFCAI)) ?
                            telvedor.PF.Mk5_Source.eTextResBlock.AnCsiTexts :
                            telvedor.PF.Mk5_Source.eTextResBlock.DigCsiTexts;
                        string textType =
                            resourceType == telvedor.PF.Mk5_Source.eTextResBlock.AnCsiTexts ?
                            "CSIAN" :
                            "CSIDIG";
                        ushort oti = this.ResourceMemory.GetTextOTI(
                            resourceType,
                            textType,
                            (int)pss.CSINumber);
                        sdo["OTI", true].Value =
                            Math.Min(65535, oti + 50);
                        // A web MPL text is added only when the lookup did not return 0xFFFF,
                        // although the capped OTI is written in both cases.
                        if (oti != 0xFFFF)
                        {
                            this.ResourceMemory.AddWebMplText(textType, pss.CSINumber, 0, 0);
                        }
                    }
                }
            #endregion

            #region check if counter texts are defined
            // Every app counter needs a COUNT text definition whose Seq equals its Mpl.
            foreach (ClsAppCounter counter in base.Source.App.Counters)
            {
                if (base.Source.AppSettings.Cores.Dc5.Mk5sTexts.Find(
                    x => x.Type == "COUNT" &&
                    x.Seq == counter.Mpl) == null)
                {
                    // Switches error handling to ThrowErrors before reporting the missing text.
                    base.Source.SolveErrorHandling =
                        aClsMk5Source.eSolveErrorHandling.ThrowErrors;
                    base.Source.ThrowSolveException(
                        string.Format(
                            @"Counter {0} is not defined in Text Definitions!",
                            counter.ToString()
                            ));
                }
            }
            #endregion

            #region check if IData texts are defined
            // Same check as for counters, with type IDATA for each IData.
            foreach (ClsAppIData iData in base.Source.App.IDatas)
            {
                if (base.Source.AppSettings.Cores.Dc5.Mk5sTexts.Find(
                    x => x.Type == "IDATA" &&
                    x.Seq == iData.Mpl) == null)
                {
                    base.Source.SolveErrorHandling =
                    aClsMk5Source.eSolveErrorHandling.ThrowErrors;
                    base.Source.ThrowSolveException(
                        string.Format(
                            @"IData {0} is not defined in Text Definitions!",
                            iData.ToString()
                            ));
                }
            }
            #endregion
            System.Windows.Forms.Application.DoEvents();
            #region Assemble touch tables separately for each language set
            // Collects only the languages that assembled successfully; it then replaces
            // UniqueLanguages.
            System.Collections.Generic.Dictionary<string, telvedor.PF.Mk5_Source.aClsResLang> foundLanguages =
                new System.Collections.Generic.Dictionary<string, telvedor.PF.Mk5_Source.aClsResLang>();
            foreach (var langSet in this.ResourceMemory.UniqueLanguages)
            {
                // The XX language set is left out of assembly and is also dropped from the rebuilt
                // dictionary.
                if (langSet.Key != "XX")
                {
                    // Help text is written as HELP entry 1 in each language, except when the
                    // master module type code is 99 or helpText is null.
                    if (helpText != null && this.Source.Hardware.Master.ModuleTypeCode != 99)
                    {
                        this.ResMem.UpdateTc5Text(
                            langSet.Value.Language.Code, "HELP", 1, helpText);
                    }
                    // Stops at the first language that fails to assemble and returns it, leaving
                    // UniqueLanguages unchanged.
                    if (!langSet.Value.AssembleTexts(brand))
                    {
                        return langSet.Value;
                    }
                    foundLanguages.Add(langSet.Key, langSet.Value);
                }
            }
            this.ResourceMemory.UniqueLanguages = foundLanguages;
            // Module definitions are rebuilt from the resource memory on every successful solve;
            // GetODData writes these out.
            base.Source.ModuleDefs = new List<ClsSdo>();
            base.Source.ModuleDefs.AddRange(
                base.GetModuleDefinitions(this.ResourceMemory));
            #endregion
            return true;
        }

        /// <summary>
        /// Each alarm's MPL is the name of the definition's first parameter, parsed as an integer,
        /// plus the alarm's offset. Example: name "300" with offset 2 gives 302. A non-numeric name
        /// throws FormatException.
        /// </summary>
        private void AddSpecialAlarmsToWebMplTexts()
        {
            foreach (ClsAppDefSpecAlarm specAlarm in base.Source.App.SpecAlarms)
            {
                this.ResourceMemory.AddWebMplText(
                    "ALARM",
                    Convert.ToInt32(specAlarm.SdoDef.GetParamInfo(0).Name) + specAlarm.Offset,
                    0,
                    0);
            }
        }

        /// <summary>
        /// Registers a COUNT web text at each counter's Mpl; Solve later checks these against the
        /// text definitions.
        /// </summary>
        private void AddCountersToWebMplTexts()
        {
            foreach (ClsAppCounter counter in base.Source.App.Counters)
            {
                this.ResourceMemory.AddWebMplText("COUNT", counter.Mpl, 0, 0);
            }
        }


        /// <summary>
        /// Registers an IDATA web text at each IData's Mpl.
        /// </summary>
        private void AddIdatasToWebMplTexts()
        {
            foreach (ClsAppIData iData in base.Source.App.IDatas)
            {
                this.ResourceMemory.AddWebMplText("IDATA", iData.Mpl, 0, 0);
            }
        }

        /// <summary>
        /// The write order fixes the layout of the returned stream. The stream is returned with its
        /// position after the last write, so a reader has to seek back to the start first.
        /// </summary>
        public override MemoryStream GetODData(string brand)
        {
            MemoryStream data = new MemoryStream();
            Helpers.ODHelper odHelper = new Helpers.ODHelper(this.Source);
            odHelper.DownloadAllModuleDefs(data);
            odHelper.DownloadAllModuleSettings(data);
            odHelper.DownloadAllBasefunctionsFunctionsDatasets(data);
            odHelper.SDOVersions(data);
            odHelper.HardwareModuleTypes(data);
            this.AnalogInputUnits(data);
            this.Guid(data);
            this.ExtraInfoFromTools(data);
            this.TestSettings(data);
            this.MultiPurpose(data);
            this.CanModuleInfo(data);
            this.BrandColors(brand, data);
            this.AllNotInterpretedSdos(data);
            return data;
        }

        /// <summary>
        /// Writes every module definition SDO in list order; the list is filled by Solve.
        /// </summary>
        private void DownloadAllModuleDefs(MemoryStream stream)
        {
            foreach (ClsSdo sdo in this.Source.ModuleDefs)
            {
                sdo.ToStream(stream);
            }
        }

        /// <summary>
        /// Null entries in the module settings are skipped by the null-conditional call.
        /// </summary>
        private void DownloadAllModuleSettings(MemoryStream stream)
        {
            foreach (var item in this.Source.GetModuleSettings())
            {
                item?.ToStream(stream);
            }
        }

        /// <summary>
        /// Writes only the first dataset of each function or base function, and skips those that
        /// have none.
        /// </summary>
        private void DownloadAllBasefunctionsFunctionsDatasets(MemoryStream stream)
        {
            foreach (IFunctionOrBaseFunction fBfu in
                this.Source.GetFunctions(true, true, true, true, true, true, true, true, false))
            {
                ClsSdo s = fBfu.GetAllDatasets().FirstOrDefault();
                if (s != null)
                {
                    s.ToStream(stream);
                }
            }
        }

        /// <summary>
        /// The 260B entry is written only when the hardware flag is set; it is then expected to
        /// exist in the OD file.
        /// </summary>
        private void AnalogInputUnits(MemoryStream stream)
        {
            if (this.Source.App.Hardware.AnalInputUnits)
            {
                this.OdFile["260B"].Sdo.ToStream(stream);
            }
        }

        /// <summary>
        /// The 2614 entry is written unconditionally and must be present.
        /// </summary>
        private void Guid(MemoryStream stream)
        {
            this.OdFile["2614"].Sdo.ToStream(stream);
        }

        /// <summary>
        /// The 242C entry is optional; when it is missing, nothing is written.
        /// </summary>
        private void ExtraInfoFromTools(MemoryStream stream)
        {
            if (this.OdFile["242C"] == null)
            {
                return;
            }
            this.OdFile["242C"].Sdo.ToStream(stream);
        }

        private void TestSettings(MemoryStream stream)
        {
            if (this.Source.App.Hardware.TestSettings)
            {
                this.OdFile["2605"].Sdo.ToStream(stream);
            }
        }

        /// <summary>
        /// A new multi-purpose SDO is built and, where present, takes values from entry 2616 of the
        /// OD file before it is written.
        /// </summary>
        private void MultiPurpose(MemoryStream stream)
        {
            if (this.Source.App.Hardware.MultiPurpose)
            {
                ClsSdo mpSdo = this.Source.App.Hardware.GetMultiPurpose().
                    CreateNewSdo(0, this.Source, null, null, this.ResourceMemory, this.FreeCSIs);

                var odsdo = this.OdFile?["2616"];

                if (odsdo != null)
                {
                    // Reads two 16-bit counts from offsets 2 and 0 with BitConverter, which needs
                    // at least four data bytes.
                    var textCount = BitConverter.ToUInt16(odsdo.DataBytes, 2);
                    var imgCount = BitConverter.ToUInt16(odsdo.DataBytes, 0);

                    // Display chart and app compatibility values are read only for multi-purpose
                    // version 1 or higher. Data shorter than 8 bytes falls back to Classic and
                    // Nothing; otherwise byte 6 and the 16-bit value at offset 4 are used.
                    if (this.Source.App.Hardware.vMultiPurpose > 0)
                    {
                        // Any exception while setting these two fields is swallowed, leaving the
                        // SDO's default values in place.
                        try
                        {
                            mpSdo["Display Charts", true].Value =
                                (odsdo.DataBytes.Length < 8) ? // old version
                                (int)eDisplayChartsMobile.Classic :
                                odsdo.DataBytes[6];
                            mpSdo["Mobile App Compatibility", true].Value =
                                (odsdo.DataBytes.Length < 8) ? // old version
                                (int)eMobileAppCompatibility.Nothing :
                                BitConverter.ToUInt16(odsdo.DataBytes, 4);
                        }
                        catch // for any unforseen error scenario
                        {
                        }
                    }
                    // The field is looked up without forcing it, so the value is applied only when
                    // the field exists with a non-null value and the version is above 1. Data
                    // shorter than 12 bytes gives No; otherwise byte 8 is used.
                    var ppSupport = mpSdo["PressurePlus Support", false];
                    if (this.Source.App.Hardware.vMultiPurpose > 1 && ppSupport?.Value != null)
                    {
                        ppSupport.Value =
                        (odsdo.DataBytes.Length < 12) ? // old version
                        (int)ePressurePlusSupport.No :
                        odsdo.DataBytes[8];
                    }
                }
                mpSdo.ToStream(stream);
            }
        }

        /// <summary>
        /// The 2930 entry is written only when the CAN module info flag is true.
        /// </summary>
        private void CanModuleInfo(MemoryStream stream)
        {
            if (this.Source.App.Hardware.CANModInfo == true)
            {
                this.OdFile["2930"].Sdo.ToStream(stream);
            }
        }

        private void BrandColors(string brand, MemoryStream stream)
        {
            // Colours are written only when the brand exists and has at least one Mk5s colour
            // scheme.
            ClsBrand clsBrand = this.Source.App.Dc5.Brands[brand];
            if (clsBrand != null && clsBrand.SpecificMk5sColorSchemes.Count > 0)
            {
                // Marks definition 27F3 as released and clears its parameters, so the SDO created
                // from it holds only the fields added below.
                ClsSdoDef sDef = this.Source.App.Dc5.SdoDefs["27F3", 0];
                sDef.Released = true;
                sDef.ParamInfos.Clear();

                ClsSdo brand_settings = sDef.CreateNewSdo(0, this.Source, null, null, this.ResourceMemory, this.FreeCSIs);
                // Adds four byte fields per scheme in the order Opacity, Blue, Green, Red.
                // Example: a scheme named Header yields Header_Opacity, Header_Blue, Header_Green
                // and Header_Red.
                for (int i = 0; i < clsBrand.SpecificMk5sColorSchemes.Count; i++)
                {
                    brand_settings.AddField(
                        clsBrand.SpecificMk5sColorSchemes[i].Name + "_Opacity",
                        new FieldU8() { Value = clsBrand.SpecificMk5sColorSchemes[i].Opacity });
                    brand_settings.AddField(
                        clsBrand.SpecificMk5sColorSchemes[i].Name + "_Blue",
                        new FieldU8() { Value = clsBrand.SpecificMk5sColorSchemes[i].Blue });
                    brand_settings.AddField(
                        clsBrand.SpecificMk5sColorSchemes[i].Name + "_Green",
                        new FieldU8() { Value = clsBrand.SpecificMk5sColorSchemes[i].Green });
                    brand_settings.AddField(
                        clsBrand.SpecificMk5sColorSchemes[i].Name + "_Red",
                        new FieldU8() { Value = clsBrand.SpecificMk5sColorSchemes[i].Red });
                }
                brand_settings.ToStream(stream);
            }
        }

        /// <summary>
        /// Writes each uninterpreted OD entry as a record: a 2-byte size, a 2-byte index, then the
        /// raw data.
        /// </summary>
        private void AllNotInterpretedSdos(MemoryStream stream)
        {
            foreach (ClsOdSdo odSdo in this.OdFile.GetAllNotInterpretedSDOs())
            {
                MemoryStream icmdSdoStream = new MemoryStream();
                // Write size
                byte[] sizeBytes = BitConverter.GetBytes((ushort)(odSdo.DataBytes.Length / 4));
                // Only the first two bytes of the index value are written.
                byte[] indexBytes = BitConverter.GetBytes(odSdo.IndexWithOffset);

                icmdSdoStream.Write(sizeBytes, 0, 2);
                icmdSdoStream.Write(indexBytes, 0, 2);
                icmdSdoStream.Write(odSdo.DataBytes, 0, odSdo.DataBytes.Length);
                // Copies the record's whole buffer onto the output stream.
                icmdSdoStream.WriteTo(stream);
            }
        }
    }
}
