/*
 * Solves an Mk5 product family against a customer solution and builds its resource memory for
 * download. The Solve overload with the continueOnError flag first checks the family state and
 * every used feature answer. It then resolves the model and its download combination, loads the
 * As5, Bs5 and optional Ws5 records, and solves the hardware and the source sections in a fixed
 * order. Next it registers texts, web texts and images in a new ClsMk5ResMem, writes text indices
 * into base function datasets, and compiles the texts for each requested language. Failures either
 * stop the solve at once or are only recorded, so that the method returns false at the end.
 */
using telvedor.PF;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using telvedor.Xs5;
using FileHelpers;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace telvedor
{
    /// <summary>
    /// Class family specific for an Mk5
    /// </summary>
    public class ClsMk5Family : aClsFamily
    {
        /// <summary>
        /// Stays null until Solve reaches the point where a new resource memory is created, and is
        /// replaced on every later solve.
        /// </summary>
        public ClsMk5ResMem ResourceMemory;
        public override aClsResMem ResMem
        {
            // Exposes the Mk5-specific resource memory through the base type, so callers see null
            // before the first solve.
            get { return ResourceMemory; }
        }
        // Constructor voor niet lege familie's
        public ClsMk5Family(Ixnera.ClsApp _App, ClsAppSettings _AppSettings, string _Name)
            : base(_App, _AppSettings, _Name, eFamilyType.Mk5, eTextType.Mk5)
        { }

        // Constructor voor XMLnode 
        public ClsMk5Family(Ixnera.ClsApp _App, ClsAppSettings _AppSettings, XmlNode Node)
            : base(_App, _AppSettings, Node, eFamilyType.Mk5, eTextType.Mk5)
        { }

        /// <summary>
        /// Strict variant: the first failed check makes the solve throw or return false.
        /// </summary>
        public override bool Solve(ClsSolution solution, ProgressBar progressBar)
        {
            return Solve(solution, progressBar, false);
        }
        /// <summary>
        /// With continueOnError set, each failed check sets returnErrorPointer and the solve runs
        /// on, so the family can still end in the solved state while the method returns false.
        /// Without it, a failure throws through ThrowSolveException or Core5Exception, or returns
        /// false. Each check is done in the order of the steps below.
        /// </summary>
        public override bool Solve(ClsSolution _Solution, ProgressBar pBar, bool continueOnError)
        {
            bool returnErrorPointer = false;
            solution = _Solution;
            // A solve may only start from ready_for_dl; any other state is a failure.
            if (Source.State != eFamilyState.ready_for_dl)
            {
                if (continueOnError)
                    returnErrorPointer = true;
                else
                {
                    Source.ThrowSolveException(string.Format("This family can't be downloaded, because it's state is set to {0}", Source.State));
                    return false;
                }
            }
            // The state is set before the remaining checks, so an early return of false leaves the
            // family in solving.
            Source.State = eFamilyState.solving;
            // Lets the form process pending messages so it can repaint before the long solve.
            Application.DoEvents();
            // In test-settings mode a test language is needed, because it is compiled as an extra
            // language further down.
            if (Source.App.Hardware.TestSettings && _Solution.TestLanguage == null)
            {
                if (continueOnError)
                    returnErrorPointer = true;
                else
                {
                    Source.ThrowSolveException("Testlanguage is not set !");
                    return false;
                }
            }

            // Checks each used feature and option against its allowed values. MODEL and GENERATION
            // are skipped because this method writes their answers itself after the loop.
            foreach (ClsUsedFO FO in GetAllUsedFOs().FOs.Values)
            {
                if (FO.FO == "MODEL" || FO.FO == "GENERATION")
                    continue;

                string answer = _Solution.GetAnswer(FO.FO);
                if (_Solution.GetAnswer(FO.FO) == null)
                {
                    //It's ok if an option was not answered -> asume '?????'
                    if (FO.FType == eFeatOpt.Option)
                        continue;
                    if (continueOnError)
                        returnErrorPointer = true;
                    else
                    {
                        Source.ThrowSolveException("No answer for feature '" + FO.FO + "'");
                        return false;
                    }
                }
                // An option answered with "?????" is accepted without a matching value; any other
                // answer must equal one of the FeatureValues.
                bool isOk = (FO.FType == eFeatOpt.Option) && (answer == "?????");
                foreach (ClsDsetFV fv in FO.FeatureValues)
                {
                    if (fv.FV == answer)
                    {
                        isOk = true;
                        break;
                    }
                }
                if (!isOk)
                {
                    if (continueOnError)
                        returnErrorPointer = true;
                    else
                    {
                        Source.ThrowSolveException(string.Format("Wrong featurevalue returned for {0}.\n{1} = {2}\nValue = {3}", FO.FType, FO.FType, FO.FO, answer));
                        return false;
                    }
                }
            }
            //single itsystem which will hold the answer to the projects Model FO.
            SolvedModel = _Solution.GetModel(this);
            // When the model has a base model, its name and generation are published instead of
            // the model's own.
            _Solution.AddAnswer("MODEL", SolvedModel.BaseInfluModel == null ? SolvedModel.ModelName : SolvedModel.BaseInfluModel.ModelName);
            _Solution.AddAnswer("GENERATION", (SolvedModel.BaseInfluModel == null ? SolvedModel.Generation : SolvedModel.BaseInfluModel.Generation).ToString());

            // The download combination is keyed by the application file name and the master module
            // code of the solved model.
            DLC = Source.AppSettings.Ds5.Download_Combinations[Source.App.FileName, SolvedModel.Master.Code];
            if (DLC == null)
            {
                if (continueOnError)
                    returnErrorPointer = true;
                else
                {
                    // The variation is only looked up to make the error message readable; the code
                    // alone is shown when none is found.
                    Ixnera.ClsMMVariation mmv = Source.AppSettings.Cores.Dc5.MasterModuleTypes.GetVariation(SolvedModel.Master.Code);
                    Source.ThrowSolveException(
                        "The following combination is not supported in the database :\n"
                        + "\n - Application = " + Source.App.FileName
                        + "\n - Master = " + (mmv != null ? mmv.Variant + " [" + SolvedModel.Master.Code + "]" : SolvedModel.Master.Code)
                        + "\n"
                        + "\nPlease contact your database administrator !");
                    return false;
                }
            }
            // Under continueOnError with no combination, As5 and Bs5 stay null and are reported as
            // missing below.
            ClsAs5 As5 = DLC == null ? null : Source.AppSettings.Ds5.Applications[DLC.As5];
            ClsBs5 Bs5 = DLC == null ? null : Source.AppSettings.Ds5.OperatingSystems[DLC.Bs5];
            ClsWs5 Ws5 = null;
            // A Ws5 record is only needed when the combination has one.
            if (DLC != null && !DLC.HasNoWs5)
            {
                Ws5 = Source.AppSettings.Ds5.WebApps[DLC.Ws5];
                if (Ws5 == null)
                {
                    if (continueOnError)
                        returnErrorPointer = true;
                    else
                        throw new telvedor.Core5Exception("Ws5 " + DLC.Ws5 + " is not present in the database, while it is required for this model");
                }
                // The xSkipXs5Files flag leaves the Ws5, As5 and Bs5 files unparsed while their
                // database records are still checked.
                if (!_Solution.xSkipXs5Files && Ws5 != null)
                    Ws5File = Xs5.ClsWs5File.FromBytes(Ws5.File);
            }
            if (As5 == null)
            {
                if (continueOnError)
                    returnErrorPointer = true;
                else
                    throw new telvedor.Core5Exception("As5 " + DLC.As5 + " is not present in the database, while it is required for this model");
            }
            if (Bs5 == null)
            {
                if (continueOnError)
                    returnErrorPointer = true;
                else
                    throw new telvedor.Core5Exception("Bs5 " + DLC.Bs5 + " is not present in the database, while it is required for this model");
            }
            if (!_Solution.xSkipXs5Files)
            {
                if (As5 != null)
                    As5File = Xs5.ClsAs5File.FromBytes(As5.File);
                if (Bs5 != null)
                    Bs5File = Xs5.ClsBs5File.FromBytes(Bs5.File);
            }

            // A new resource memory is created on every solve; the section solves and all text
            // steps below fill it.
            ResourceMemory = new ClsMk5ResMem(Xs5.eResMemFormat.v1, Source.App.Hardware.TextResformat, Source.AppSettings.Cores);

            // The master is solved before the expansions, and the hardware before the general
            // settings, special alarms, counters, service plans, week timers and global IDatas.
            Source.Hardware.Master.Solve(_Solution);
            foreach (ClsExpansion x in Source.Hardware.Expansions)
                x.Solve(_Solution);


            //General Settings
            Source.GenSettings.Solve(_Solution);

            //specialAlarms y3 y2 y1
            Source.SpecialAlarms.Solve(_Solution);

            //Counters
            Source.Counters.Solve(_Solution);

            //Service Plans
            Source.ServicePlans.Solve(_Solution);

            //WeekTimers
            Source.WeekTimers.Solve(_Solution);

            //Global IDatas
            Source.IDatas.Solve(_Solution);

            //Base System Check
            if (!IsSame.Value(Source.CommonSolve(), true))
            {
                // CommonSolve must give true; anything else, null included, counts as a failure.
                if (continueOnError)
                    returnErrorPointer = true;
                else
                    return false;
            }
            // The module definitions list is rebuilt from scratch so a repeated solve adds no
            // duplicates.
            Source.ModuleDefs = new List<ClsSdo>();
            Source.ModuleDefs.AddRange(GetModuleDefinitions());

            //Fill in machine Definition GenSett
            ClsFuncGenSett fgs = Source.GenSettings.GetGenSettIx("2601");
            if (fgs != null)
            {
                // The machine definition function must have exactly one node; under
                // continueOnError the first node is used, or no fields when there is none.
                if (fgs.Nodes.Count != 1)
                {
                    if (continueOnError)
                        returnErrorPointer = true;
                    else
                    {
                        Source.ThrowSolveException("Function 'Machine Definition' is not defined!");
                        return false;
                    }
                }
                // The fields are only written when the dataset defines them, checked by AppNr_1
                // and SN char 1.
                Dictionary<string, aClsField> fields = fgs.Nodes.Count > 0 ? ((ClsSdo)fgs.Nodes[0]).GetFields() : new Dictionary<string, aClsField>();
                // Each pair of characters of the application file name becomes one AppNr byte, so
                // a name starting "0102030405" gives the bytes 1, 2, 3, 4 and 5.
                if (fields.ContainsKey("AppNr_1"))
                    for (int k = 0; k < 5; k++)
                        fields[string.Format("AppNr_{0}", (k + 1))].Value = Convert.ToByte(Source.App.FileName.Substring(k * 2, 2));
                if (fields.ContainsKey("SN char 1"))
                {
                    byte[] sn = new byte[16];
                    Array.Clear(sn, 0, sn.Length);
                    // Each ASCII byte of the serial number goes into its own SN field, so "AB12"
                    // fills SN char 1 to 4 with 65, 66, 49 and 50.
                    sn = Encoding.ASCII.GetBytes(_Solution.SerialNumber);
                    for (int k = 0; k < sn.Length; k++)
                        fields[string.Format("SN char {0}", k + 1)].Value = sn[k];
                }
            }
            //webtexts 
            foreach (Ixnera.ClsWebTextDef wt in Source.App.Dc5.WebTexts)
                if (!wt.TextType.Contains("@") && wt.TextType != "MSTATE")
                    ResourceMemory.AddWebAppText(wt.TextType, wt.Seq);

            //appdeftexts
            foreach (Ixnera.ClsAppDefText at in Source.App.Texts)
            {
                // A brand-specific replacement moves an app definition text to another type and
                // sequence for this brand.
                Ixnera.ClsTextReplacer tr = SolvedModel.Brand.SpecificMk5Texts.GetReplaceText(at.Type, at.Seq);
                string resType = tr == null ? at.Type : tr.DestType;
                int resSeq = tr == null ? at.Seq : tr.DestSeq;

                // The replaced type and sequence are the ones stored in the resource memory.
                ResourceMemory.AddText(eTextResBlock.AppDefTexts, resType, resSeq, at.FontSize);
                if (at.Type == "MSTATE")//GUI texts that support a variable for the module state need to be added to the webmpltexts
                    ResourceMemory.AddWebAppText(resType, resSeq);
            }
            //special Alarms
            AddSpecialAlarmsToWebMplTexts();

            //counters
            AddCountersToWebMplTexts();

            //idata
            AddIdatasToWebMplTexts();

            //images
            foreach (Ixnera.ClsAppDefImage img in Source.App.Images)
            {
                // Brand-specific images replace the default image id in the same way as the texts.
                Ixnera.ClsImgReplacer ir = SolvedModel.Brand.SpecificImages.GetReplaceImg(img.Id);
                if (ir == null) ResourceMemory.AddImage(img.Id);
                else ResourceMemory.AddImage(ir.DestID);
            }
            // Gives the form another chance to process messages before the DIGSN texts are added.
            Application.DoEvents();
            if (!_Solution.xSkipTexts)
                ResourceMemory.AddAll_DIGSN_Texts();

            //bfs
            foreach (aClsBaseFunction ibf in Source.Hardware.GetAllBaseFunctions())
            {
                // The base function's own text goes through the brand replacement, and the index
                // returned by AddText is stored in its OTI field.
                Ixnera.ClsTextReplacer tr = SolvedModel.Brand.SpecificMk5Texts.GetReplaceText(ibf.TextType.ToString(), ibf.MPLNumber);
                if (tr == null)
                    ibf.Dataset["OTI", true].Value = ResourceMemory.AddText(ibf.TextResBlock, ibf.TextType.ToString(), ibf.MPLNumber, 1);
                else
                    ibf.Dataset["OTI", true].Value = ResourceMemory.AddText(ibf.TextResBlock, tr.DestType, tr.DestSeq, 1);
                // Both stay 0 unless this is a digital input or output with DIGSN sequence fields,
                // and they are passed on to the web MPL text below.
                ushort digsnOpen = 0, digsnClosed = 0;
                foreach (aClsFuncPSS ifs in ibf.Nodes)
                {
                    // Only the first node of each PSS function gets a CSI text index.
                    ClsSdo sdo = (ClsSdo)ifs.Nodes[0];
                    // A CSI number of 0 means no CSI text, so OTI is set to 0.
                    if (ifs.CSINumber == 0)
                    {
                        sdo["OTI", true].Value = 0;
                        continue;
                    }
                    // Analog inputs, aClsBFAI or aClsBFCAI, use the analog CSI block and the CSIAN
                    // type; all other base functions use the digital ones.
                    eTextResBlock block = ibf is aClsBFAI || ibf is aClsBFCAI ? eTextResBlock.AnCsiTexts : eTextResBlock.DigCsiTexts;
                    string textType = block == eTextResBlock.AnCsiTexts ? eTextTypes.CSIAN.ToString() : eTextTypes.CSIDIG.ToString();
                    ClsText t = Source.AppSettings.Cores.Tc5.Texts(TextType)["EN", textType, ifs.CSINumber, 1, true];
                    // When no English text exists for the CSI number, OTI gets 65535 and no text
                    // or web MPL text is added.
                    sdo["OTI", true].Value = t == null ? 65535 : ResourceMemory.AddText(block, textType, ifs.CSINumber, 1);
                    if (t != null)
                        ResourceMemory.AddWebMplText(textType, ifs.CSINumber, 0, 0);
                }
                if (ibf is ClsBFDigOut || ibf is ClsBFDigIn)
                {
                    FieldMPL open = (FieldMPL)ibf.Dataset["DIGSN_Seq_Open", false];
                    FieldMPL closed = (FieldMPL)ibf.Dataset["DIGSN_Seq_Closed", false];
                    if (open != null) digsnOpen = open.UInt16Value;
                    if (closed != null) digsnClosed = closed.UInt16Value;
                    // A missing DIGSN sequence field leaves its sequence at 0, so text 0 is used
                    // for that state.
                    ibf.Dataset["Text open", true].Value = ResourceMemory.AddText(eTextResBlock.DigStateTexts, eTextTypes.DIGSN.ToString(), digsnOpen, 1);
                    ibf.Dataset["Text closed", true].Value = ResourceMemory.AddText(eTextResBlock.DigStateTexts, eTextTypes.DIGSN.ToString(), digsnClosed, 1);
                }
                // The web MPL text uses the same replaced type and sequence as the OTI text above.
                if (tr == null)
                    ResourceMemory.AddWebMplText(ibf.TextType.ToString(), ibf.MPLNumber, digsnOpen, digsnClosed);
                else
                    ResourceMemory.AddWebMplText(tr.DestType, tr.DestSeq, digsnOpen, digsnClosed);
            }

            // Skipping texts ends the solve as solved at once, before the brand type is filled and
            // before languages are compiled. Failures recorded under continueOnError up to here
            // still make it return false.
            if (_Solution.xSkipTexts)
            {
                Source.State = eFamilyState.solved;
                return !returnErrorPointer;
            }

            //Fill in BrandType GenSett - MUST be after calling AddWebApTexts
            if (fgs != null)
            {

                // The same single-node rule as for the machine definition is checked again here.
                if (fgs.Nodes.Count != 1)
                {
                    if (continueOnError)
                        returnErrorPointer = true;
                    else
                    {

                        Source.ThrowSolveException("Function 'Machine Definition' is not defined!");
                        return false;
                    }
                }
                Dictionary<string, aClsField> fields = fgs.Nodes.Count > 0 ? ((ClsSdo)fgs.Nodes[0]).GetFields() : new Dictionary<string, aClsField>();
                // Brand Type gets the position of the solved model's brand in the application's
                // brand list.
                if (fields.ContainsKey("Brand Type"))
                    fields["Brand Type"].Value = Source.App.Dc5.Brands.IndexOf(Source.App.Dc5.Brands[SolvedModel.Brand.Name]);
            }
            //compile
            foreach (string l in _Solution.DLangs)
                ResourceMemory.AddLanguage(l, false);
            // The test language is flagged true in AddLanguage to mark it apart from the requested
            // languages.
            if (Source.App.Hardware.TestSettings && _Solution.TestLanguage != null)
                ResourceMemory.AddLanguage(_Solution.TestLanguage.Code, true);

            // XX is added last; it is not compiled itself but gets the first text of each compiled
            // language.
            ResourceMemory.AddLanguage("XX", false);

            List<string> assembledLang = new List<string>();
            pBar.Style = ProgressBarStyle.Continuous;
            pBar.Value = 0;
            // The progress maximum counts every unique language, XX included.
            pBar.Maximum = ResourceMemory.UniqueLanguages.Values.Count;
            foreach (aClsResLang lang in ResourceMemory.UniqueLanguages.Values)
            {
                if (lang.Language.Code != "XX")
                {
                    if (CompilingLanguageDelegate != null)
                        CompilingLanguageDelegate("Compiling " + lang.Language.Name + "...");
                    // AssembleTexts builds the language's text list for the solved brand; a false
                    // result is a solve failure.
                    if (!lang.AssembleTexts(SolvedModel.Brand.Name))
                    {
                        if (continueOnError)
                            returnErrorPointer = true;
                        else
                            return false;
                    }
                    // Texts[0] is collected only from languages listed before XX, because XX
                    // copies the list when it is reached.
                    assembledLang.Add(lang.Texts[0]);
                    pBar.Value++;
                    pBar.Refresh();
                }
                else
                {
                    // The XX language gets a new list, so it shares no list with the other
                    // languages.
                    lang.Texts = new List<string>();
                    lang.Texts.AddRange(assembledLang);//possibly uses in some of the xs5 files -> Need to be set to value.
                }
            }
            // A help text from the solution overwrites the HELP 1 text in every compiled language.
            if (_Solution.HelpText != null)
            {
                Ixnera.ClsAppDefText at = Source.App.Texts["HELP", 1, 1];
                if (at == null)
                {
                    if (continueOnError)
                        returnErrorPointer = true;
                    else
                    {
                        Source.ThrowSolveException("HELP_1 is not defined in the appdeftexts!");
                        return false;
                    }
                }
                else
                {
                    // The position of HELP 1 in the application texts is used as the index into
                    // each language's Texts list.
                    int pos = Source.App.Texts.IndexOf(at);
                    foreach (aClsResLang lang in ResourceMemory.UniqueLanguages.Values)
                        if (lang.Language.Code != "XX")
                            lang.Texts[pos] = _Solution.HelpText;
                }
            }
            // Reaching the end marks the family solved even when continueOnError recorded
            // failures; the return value reports them.
            Source.State = eFamilyState.solved;
            return !returnErrorPointer;
        }

        /// <summary>
        /// The ALARM sequence is the first parameter name of the alarm's SDO definition read as a
        /// number plus the offset, so a name of "100" with offset 2 gives 102.
        /// </summary>
        private void AddSpecialAlarmsToWebMplTexts()
        {
            foreach (Ixnera.ClsAppDefSpecAlarm sa in Source.App.SpecAlarms)
                ResourceMemory.AddWebMplText("ALARM", Convert.ToInt32(sa.SdoDef.GetParamInfo(0).Name) + sa.Offset, 0, 0);
        }
        /// <summary>
        /// Each application counter adds a COUNT web MPL text under its MPL number, with no DIGSN
        /// states.
        /// </summary>
        private void AddCountersToWebMplTexts()
        {
            foreach (Ixnera.ClsAppCounter c in Source.App.Counters)
                ResourceMemory.AddWebMplText("COUNT", c.Mpl, 0, 0);
        }
        /// <summary>
        /// Each application IData adds an IDATA web MPL text under its MPL number, with no DIGSN
        /// states.
        /// </summary>
        private void AddIdatasToWebMplTexts()
        {
            foreach (Ixnera.ClsAppIData c in Source.App.IDatas)
                ResourceMemory.AddWebMplText("IDATA", c.Mpl, 0, 0);
        }

    }
}
