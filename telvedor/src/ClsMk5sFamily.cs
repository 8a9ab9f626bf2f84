/*
 * Solves an Mk5s family against a solution, turning its feature and option answers into a chosen
 * model, the needed package files and a resource memory of texts, then writing the texts' offsets
 * back into the datasets. Solve checks the family state, the test language and every used feature
 * answer, resolves the download combination and its application, operating system and web
 * packages, solves the hardware and function groups, fills the machine definition, and registers
 * texts before a second pass reads their OTI values. In continue mode most failed checks only set
 * a local flag, solving carries on, and the method ends by returning false. GetODData appends a
 * colour-scheme SDO for brands that define Mk5s colour schemes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using telvedor.Xs5;

namespace telvedor
{
    /// <summary>
    /// A Mk5s family is very identical as a Mk5 family, although some minor changes had to be made to be able to deal with
    /// the new functions (such as the Counter, Alarm, Iset, etc.)
    /// </summary>
    public partial class ClsMk5sFamily : aClsFamily
    {
        /// <summary>
        /// Rebuilt on every Solve run and exposed through ResMem; it holds no memory until Solve
        /// reaches the point where it is created.
        /// </summary>
        public ClsMk5sResMem ResourceMemory;

        public override aClsResMem ResMem { get { return ResourceMemory; } }

        public ClsMk5sFamily(ClsApp _App, ClsAppSettings _AppSettings, string _Name)
            : base(_App, _AppSettings, _Name, eFamilyType.Mk5s, eTextType.Mk5s)
        {

        }

        public ClsMk5sFamily(ClsApp _App, ClsAppSettings _AppSettings, System.Xml.XmlNode Node)
            : base(_App, _AppSettings, Node, eFamilyType.Mk5s, eTextType.Mk5s)
        {

        }

        /// <summary>
        /// Strict mode: the first failed check stops solving and returns false.
        /// </summary>
        public override bool Solve(ClsSolution solution, ProgressBar progressBar)
        {
            return Solve(solution, progressBar, false);
        }

        public override bool Solve(ClsSolution _Solution, ProgressBar pBar, Boolean continueOnError)
        {
            bool localContinueOnError = false;

            // The solution is stored before any check, so it is kept even when solving stops
            // early.
            solution = _Solution;

            // In strict mode only a family in ready_for_dl state may be solved; in continue mode
            // any other state is noted and solving goes on.
            if (Source.State != eFamilyState.ready_for_dl)
            {
                if (continueOnError)
                {
                    localContinueOnError = true;
                }
                else
                {
                    Source.ThrowSolveException(string.Format("This family can't be downloaded, because it's state is set to {0}", Source.State));
                    return false;
                }
            }

            Source.State = eFamilyState.solving;
            // DoEvents lets the window process pending messages after the state change and before
            // the long solve.
            Application.DoEvents();

            if (Source.App.Hardware.TestSettings && _Solution.TestLanguage == null)
            {
                if (continueOnError)
                {
                    localContinueOnError = true;
                }
                else
                {
                    Source.ThrowSolveException("Testlanguage is not set !");
                    return false;
                }
            }

            // Controleren of alle used feat/opt wel correct zijn beantwoord
            foreach (ClsUsedFO usedFO in this.GetAllUsedFOs().FOs.Values)
            {
                // MODEL and GENERATION are skipped here because Solve adds those answers itself
                // from the solved model further down.
                if ((usedFO.FO == "MODEL") || (usedFO.FO == "GENERATION"))
                    continue;

                string answer = _Solution.GetAnswer(usedFO.FO);

                // A missing answer is allowed for options, which then skip the value check; a
                // missing answer for any other kind is an error.
                if (_Solution.GetAnswer(usedFO.FO) == null)
                {
                    if (usedFO.FType == eFeatOpt.Option)
                    {
                        continue;
                    }
                    else
                    {
                        if (continueOnError)
                        {
                            localContinueOnError = true;
                        }
                        else
                        {
                            Source.ThrowSolveException("No answer for feature '" + usedFO.FO + "'");
                            return false;
                        }
                    }
                }

                // An option answered "?????" counts as correct without matching a value; every
                // other answer must equal one of the used FO's feature values. Example: a feature
                // with values A and B answered C fails.
                bool IsCorrect = (usedFO.FType == eFeatOpt.Option) && (answer == "?????");

                foreach (ClsDsetFV FV in usedFO.FeatureValues)
                {
                    if (FV.FV == answer)
                    {
                        IsCorrect = true;
                        break;
                    }
                }

                if (!IsCorrect)
                {
                    if (continueOnError)
                    {
                        localContinueOnError = true;
                    }
                    else
                    {
                        Source.ThrowSolveException(string.Format("Wrong featurevalue returned for {0}.\n{1} = {2}\nValue = {3}", usedFO.FType, usedFO.FType, usedFO.FO, answer));
                        return false;
                    }
                }
            }

            // The model is chosen only after all answers are checked; MODEL and GENERATION are
            // then taken from the base influence model when one is set, otherwise from the model
            // itself.
            SolvedModel = _Solution.GetModel(this);

            _Solution.AddAnswer("MODEL", SolvedModel.BaseInfluModel == null ? SolvedModel.ModelName : SolvedModel.BaseInfluModel.ModelName);
            _Solution.AddAnswer("GENERATION", (SolvedModel.BaseInfluModel == null ? SolvedModel.Generation : SolvedModel.BaseInfluModel.Generation).ToString());

            // The download combination is looked up by application file name and master module
            // code, and all three package lookups below depend on it.
            DLC = Source.AppSettings.Ds5.Download_Combinations[Source.App.FileName, SolvedModel.Master.Code];

            if (DLC == null)
            {
                // The variant only makes the message readable; when no variant is found the bare
                // master code is shown.
                var mm = Source.AppSettings.Cores.Dc5.MasterModuleTypes.GetVariation(SolvedModel.Master.Code);
                if (continueOnError)
                {
                    localContinueOnError = true;
                }
                else
                {
                    Source.ThrowSolveException(
                        "The following combination is not supported in the database :\\n\\n - Application = " +
                        Source.App.FileName + "\\n - Master = " + (mm == null ? SolvedModel.Master.Code : mm.Variant + "[" + SolvedModel.Master.Code + "]") +
                        "\\n\\nPlease contact your database administrator !");
                    return false;
                }
            }

            // When continueOnError is set and DLC is null, these lookups are skipped and the packages stay null.
            ClsAs5 as5 = DLC == null ? null : Source.AppSettings.Ds5.Applications[DLC.As5];
            ClsBs5 bs5 = DLC == null ? null : Source.AppSettings.Ds5.OperatingSystems[DLC.Bs5];
            ClsWs5 ws5 = null;
            // The web package is needed only when the combination has one; its file is parsed
            // unless xSkipXs5Files is set.
            if (DLC != null && DLC.HasNoWs5 == false)
            {
                ws5 = Source.AppSettings.Ds5.WebApps[DLC.Ws5];

                if (ws5 == null)
                {
                    if (continueOnError)
                    {
                        localContinueOnError = true;
                    }
                    else
                    {
                        // Unlike the earlier checks, the three package checks throw Core5Exception
                        // directly instead of calling ThrowSolveException.
                        throw new Core5Exception("Ws5 " + DLC.Ws5 + " is not present in the database, while it is required for this model");
                    }
                }
                if (_Solution.xSkipXs5Files == false && ws5 != null)
                {
                    Ws5File = ClsWs5File.FromBytes(ws5.File);
                }
            }

            if (as5 == null)
            {
                if (continueOnError)
                {
                    localContinueOnError = true;
                }
                else
                {
                    throw new Core5Exception("As5 " + DLC.As5 + " is not present in the database, while it is required for this model");
                }
            }

            if (bs5 == null)
            {
                if (continueOnError)
                {
                    localContinueOnError = true;
                }
                else
                {
                    throw new Core5Exception("Bs5 " + DLC.Bs5 + " is not present in the database, while it is required for this model");
                }
            }

            // Reached with a null as5 or bs5 only in continue mode, in which case that file is
            // not read.
            if (_Solution.xSkipXs5Files == false)
            {
                if (as5 != null) As5File = ClsAs5File.FromBytes(as5.File);
                if (bs5 != null) Bs5File = ClsBs5File.FromBytes(bs5.File);
            }

            // The text resource format comes from the application's hardware; creating a new
            // memory here drops the texts of any earlier run.
            ResourceMemory = new ClsMk5sResMem(eResMemFormat.v1, Source.App.Hardware.TextResformat, Source.AppSettings.Cores);

            // Master.Solve MOET EERST , omdat opties van master worden gebruikt om te beslissen welke resourcessen er effectief zullen genomen worden
            Source.Hardware.Master.Solve(_Solution);
            // Expansions are solved after the master, and then the function groups, in this fixed
            // order.
            foreach (ClsExpansion exp in Source.Hardware.Expansions)
            {
                exp.Solve(_Solution);
            }

            Source.GenSettings.Solve(_Solution);
            Source.SpecialAlarms.Solve(_Solution);
            Source.Counters.Solve(_Solution);
            Source.ServicePlans.Solve(_Solution);
            Source.WeekTimers.Solve(_Solution);
            Source.IDatas.Solve(_Solution);

            // CommonSolve's result is compared with true through IsSame; a false result ends
            // strict solving without a message from this method.
            if (IsSame.Value(Source.CommonSolve(), true) == false)
            {
                if (continueOnError)
                {
                    localContinueOnError = true;
                }
                else
                {
                    return false;
                }
            }

            // ModuleDefs is replaced rather than added to, so repeated solves do not pile up
            // definitions.
            Source.ModuleDefs = new List<ClsSdo>();
            Source.ModuleDefs.AddRange(GetModuleDefinitions());

            #region Machine Definition
            // When this group is missing, the block is skipped. When it has no nodes, continue
            // mode only notes it, while strict mode reaches the count check below and stops.
            ClsFuncGenSett MachineDef = Source.GenSettings.GetGenSettIx("2601");

            if (MachineDef != null && MachineDef.Nodes.Count == 0 && continueOnError)
            {
                localContinueOnError = true;
            }
            else if (MachineDef != null)
            {
                // Exactly one node is expected; with several nodes in continue mode the first one
                // is used.
                if (MachineDef.Nodes.Count != 1)
                {
                    if (continueOnError)
                    {
                        localContinueOnError = true;
                    }
                    else
                    {
                        Source.ThrowSolveException("Function 'Machine Definition' is not defined!");
                        return false;
                    }
                }

                // Zero nodes never reach this index.
                ClsSdo MD = (ClsSdo)MachineDef.Nodes[0];

                var dict = MD.GetFields();

                // Writes the application file name as five bytes, two characters each:
                // "1234567890" gives 12, 34, 56, 78, 90. The name needs at least ten digit
                // characters, or Substring or Convert throws.
                if (dict.ContainsKey("AppNr_1"))
                {
                    for (int n = 0; n < 5; n++)
                    {
                        dict[$"AppNr_{n + 1}"].Value = Convert.ToByte(Source.App.FileName.Substring(n * 2, 2));
                    }
                }

                // Each ASCII byte of the serial number goes into its own field, starting at "SN
                // char 1": "AB" sets field 1 to 65 and field 2 to 66. A field must exist for every
                // character.
                if (dict.ContainsKey("SN char 1"))
                {
                    byte[] res = new byte[16];
                    Array.Clear(res, 0, res.Length);
                    res = System.Text.Encoding.ASCII.GetBytes(_Solution.SerialNumber);
                    for (int n = 0; n < res.Length; n++)
                    {
                        dict[$"SN char {n + 1}"].Value = res[n];
                    }
                }
            }
            #endregion Machine Definition

            // Web texts whose type contains @ are skipped, and so is MSTATE, which the basic-text
            // loop below registers from the Mk5s text definitions.
            foreach (ClsWebTextDef webTD in Source.App.Dc5.WebTexts)
            {
                if (webTD.TextType.Contains("@"))
                    continue;

                if (webTD.TextType == "MSTATE")
                    continue;

                ResourceMemory.AddWebAppText(webTD.TextType, webTD.Seq);
            }

            // Add all basic functions
            foreach (ClsMk5sTextDef Mk5sTD in Source.AppSettings.Cores.Dc5.Mk5sTexts)
            {
                if (Mk5sTD.IsBasicText)
                {
                    // Basic texts go into the application-definition block with their own font
                    // size.
                    ResourceMemory.AddText(eTextResBlock.AppDefTexts, Mk5sTD.Type, Mk5sTD.Seq, Mk5sTD.FontSize);

                    if (Mk5sTD.Type == "MSTATE")
                        ResourceMemory.AddWebAppText(Mk5sTD.Type, Mk5sTD.Seq);
                }
            }

            // Each special alarm, counter and IDATA entry gets a web MPL text with open and closed
            // sequences of 0.
            AddSpecialAlarmsToWebMplTexts();
            AddCountersToWebMplTexts();
            AddIdatasToWebMplTexts();

            Application.DoEvents();

            if (!_Solution.xSkipTexts)
            {
                // DIGSN texts are added only when texts are not skipped.
                ResourceMemory.AddAll_DIGSN_Texts();
            }

            // Every used texts shouldn't have offset 0
            int OTIoffset = 50;

            // This first pass only registers texts; FIT channel functions are skipped here but
            // still get their OTI in the second pass.
            foreach (aClsBaseFunction baseFunc in Source.Hardware.GetAllBaseFunctions())
            {
                if (baseFunc is ClsBFFITChannel)
                {
                    continue;
                }

                // Add Base Function texts to the specific memory location
                ResourceMemory.AddText(baseFunc.TextResBlock, baseFunc.TextType.ToString(), baseFunc.MPLNumber, 0);
                ushort DIGSN_Seq_Open = 0;
                ushort DIGSN_Seq_Closed = 0;
                // Digital inputs and outputs also register their open and closed state texts; a
                // missing sequence field leaves 0, and that value is added and passed on as well.
                if (baseFunc is ClsBFDigOut || baseFunc is ClsBFDigIn)
                {
                    FieldMPL DIGSN_Seq_Open_MPL = (FieldMPL)baseFunc.Dataset["DIGSN_Seq_Open", false];
                    FieldMPL DIGSN_Seq_Closed_MPL = (FieldMPL)baseFunc.Dataset["DIGSN_Seq_Closed", false];
                    if (DIGSN_Seq_Open_MPL != null)
                    {
                        DIGSN_Seq_Open = DIGSN_Seq_Open_MPL.UInt16Value;
                    }
                    if (DIGSN_Seq_Closed_MPL != null)
                    {
                        DIGSN_Seq_Closed = DIGSN_Seq_Closed_MPL.UInt16Value;
                    }
                    ResourceMemory.AddText(eTextResBlock.DigStateTexts, eTextTypes.DIGSN.ToString(), DIGSN_Seq_Open, 0);
                    ResourceMemory.AddText(eTextResBlock.DigStateTexts, eTextTypes.DIGSN.ToString(), DIGSN_Seq_Closed, 0);
                }
                ResourceMemory.AddWebMplText(baseFunc.TextType.ToString(), baseFunc.MPLNumber, DIGSN_Seq_Open, DIGSN_Seq_Closed);

                // Loop through all connected PSSV objects 
                foreach (aClsFuncPSS PSSV in baseFunc.Nodes)
                {
                    ClsSdo PSSVSdo = (ClsSdo)PSSV.Nodes[0];
                    // A CSI text goes into the analog block for analog inputs and into the digital
                    // block otherwise, and only when an English definition exists for that type
                    // and number; CSINumber 0 adds nothing.
                    if (PSSV.CSINumber != 0)
                    {
                        eTextResBlock targetResBl = (baseFunc is aClsBFAI || baseFunc is aClsBFCAI) ? eTextResBlock.AnCsiTexts : eTextResBlock.DigCsiTexts;
                        string targetTextType = baseFunc is aClsBFAI || baseFunc is aClsBFCAI ? eTextTypes.CSIAN.ToString() : eTextTypes.CSIDIG.ToString();
                        ClsTcTextDef textDef = (ClsTcTextDef)Source.AppSettings.Cores.Tc5.Texts(this.TextType)["EN", targetTextType, PSSV.CSINumber];

                        if (textDef != null)
                        {
                            ResourceMemory.AddText(targetResBl, targetTextType, PSSV.CSINumber, (byte)0);
                            ResourceMemory.AddWebMplText(targetTextType, PSSV.CSINumber, 0, 0);
                        }
                    }
                }
            }

            // After this foreach loop all text will be added and the OTI values will be correct.
            foreach (aClsBaseFunction baseFunc in Source.Hardware.GetAllBaseFunctions())
            {
                // OTI is the text's offset plus 50, capped at 65535: an offset of 120 gives 170,
                // and 65500 gives 65535.
                baseFunc.Dataset["OTI", true].Value = Math.Min(65535, ResourceMemory.GetTextOTI(baseFunc.TextResBlock, baseFunc.TextType.ToString(), baseFunc.MPLNumber) + OTIoffset);

                //set OTI for Text_open and Text_closed based on the DIGSN MPL value
                if (baseFunc is ClsBFDigOut || baseFunc is ClsBFDigIn)
                {
                    ushort DIGSN_Seq_Open;
                    ushort DIGSN_Seq_Closed;
                    // Text open and Text closed are set only when the matching sequence field
                    // exists; otherwise they keep their current values.
                    FieldMPL DIGSN_Seq_Open_MPL = (FieldMPL)baseFunc.Dataset["DIGSN_Seq_Open", false];
                    FieldMPL DIGSN_Seq_Closed_MPL = (FieldMPL)baseFunc.Dataset["DIGSN_Seq_Closed", false];
                    if (DIGSN_Seq_Open_MPL != null)
                    {
                        DIGSN_Seq_Open = DIGSN_Seq_Open_MPL.UInt16Value;
                        baseFunc.Dataset["Text open", true].Value = Math.Min(65535, ResourceMemory.GetTextOTI(eTextResBlock.DigStateTexts, eTextTypes.DIGSN.ToString(), DIGSN_Seq_Open) + OTIoffset);
                    }
                    if (DIGSN_Seq_Closed_MPL != null)
                    {
                        DIGSN_Seq_Closed = DIGSN_Seq_Closed_MPL.UInt16Value;
                        baseFunc.Dataset["Text closed", true].Value = Math.Min(65535, ResourceMemory.GetTextOTI(eTextResBlock.DigStateTexts, eTextTypes.DIGSN.ToString(), DIGSN_Seq_Closed) + OTIoffset);
                    }
                }

                foreach (aClsFuncPSS PSSV in baseFunc.Nodes)
                {
                    ClsSdo PSSVSdo = (ClsSdo)PSSV.Nodes[0];
                    // A PSSV without a CSI number gets OTI 0; any other gets its CSI text offset
                    // plus 50, capped the same way.
                    if (PSSV.CSINumber == 0)
                    {
                        PSSVSdo["OTI", true].Value = 0;
                    }
                    else
                    {
                        eTextResBlock targetResBl = ((baseFunc is aClsBFAI || baseFunc is aClsBFCAI) ? eTextResBlock.AnCsiTexts : eTextResBlock.DigCsiTexts);
                        string targetTextType = (baseFunc is aClsBFAI || baseFunc is aClsBFCAI) ? eTextTypes.CSIAN.ToString() : eTextTypes.CSIDIG.ToString();
                        PSSVSdo["OTI", true].Value = Math.Min(65535, ResourceMemory.GetTextOTI(targetResBl, targetTextType, PSSV.CSINumber) + OTIoffset);
                    }
                }
            }

            // Every application counter, and below every IDATA entry, needs a Mk5s text definition
            // with the same type and sequence.
            foreach (ClsAppCounter Counter in Source.App.Counters)
            {
                ClsMk5sTextDef txtCounter = Source.AppSettings.Cores.Dc5.Mk5sTexts.Find(TD => TD.Type == "COUNT" && TD.Seq == Counter.Mpl);
                if (txtCounter == null)
                {

                    if (continueOnError)
                    {
                        localContinueOnError = true;
                    }
                    else
                    {
                        Source.ThrowSolveException($"Counter {Counter} is not defined in Text Definitions!");
                        return false;
                    }
                }
            }

            foreach (ClsAppIData IData in Source.App.IDatas)
            {
                ClsMk5sTextDef txtIData = Source.AppSettings.Cores.Dc5.Mk5sTexts.Find(TD => TD.Type == "IDATA" && TD.Seq == IData.Mpl);
                if (txtIData == null)
                {
                    if (continueOnError)
                    {
                        localContinueOnError = true;
                    }
                    else
                    {
                        Source.ThrowSolveException($"IData {IData} is not defined in Text Definitions!");
                        return false;
                    }
                }
            }

            // With xSkipTexts set, solving stops before languages are compiled and ends as solved;
            // an error recorded in continue mode still makes it return false.
            if (_Solution.xSkipTexts)
            {
                Source.State = eFamilyState.solved;
                // Dit is de xs5maker
                return !localContinueOnError;
            }

            // This runs only when texts are compiled; Brand Type gets the position of the solved
            // model's brand in the brand list.
            if (MachineDef != null && MachineDef.Nodes.Count > 0)
            {
                // Practical for DEV-Studio -> Displaying brand in machine definition
                if (MachineDef.Nodes.Count != 1)
                {
                    if (continueOnError)
                    {
                        localContinueOnError = true;
                    }
                    else
                    {
                        Source.ThrowSolveException("Function 'Machine Definition' is not defined!");
                        return false;
                    }
                }

                ClsSdo MD = (ClsSdo)MachineDef.Nodes[0];

                var dict = MD.GetFields();

                if (dict.ContainsKey("Brand Type"))
                {
                    dict["Brand Type"].Value = Source.App.Dc5.Brands.IndexOf(Source.App.Dc5.Brands[SolvedModel.Brand.Name]);
                }
            }

            foreach (string _Lang in _Solution.DLangs)
            {
                // Download languages are added without the test flag; the test language is added
                // with it below.
                ResourceMemory.AddLanguage(_Lang, false);
            }

            // Special for DEV studio, test lang has to be added too for the 'last used texts'
            if (Source.App.Hardware.TestSettings && _Solution.TestLanguage != null)
            {
                // TestLanguage was checked above only in strict mode; in continue mode a missing
                // one is skipped here.
                ResourceMemory.AddLanguage(_Solution.TestLanguage.Code, true);
            }

            List<string> baseTexts = new List<string>();
            // The bar's maximum counts every unique language, but only languages other than XX
            // advance it.
            pBar.Style = ProgressBarStyle.Continuous;
            pBar.Value = 0;
            pBar.Maximum = ResourceMemory.UniqueLanguages.Values.Count;
            foreach (aClsResLang resLang in ResourceMemory.UniqueLanguages.Values)
            {
                // XX is not assembled: it receives the first text of each language assembled
                // before it in the dictionary's order, so its content depends on that order.
                if (resLang.Language.Code != "XX")
                {
                    if (CompilingLanguageDelegate != null)
                    {
                        CompilingLanguageDelegate("Compiling " + resLang.Language.Name + "...");
                    }
                    // A failed assembly returns false at once, even in continue mode.
                    if (!resLang.AssembleTexts(SolvedModel.Brand.Name))
                    {
                        return false;
                    }
                    baseTexts.Add(resLang.Texts[0]);
                    pBar.Value += 1;
                    pBar.Refresh();
                }
                else
                {
                    resLang.Texts = new List<string>();
                    resLang.Texts.AddRange(baseTexts);
                }
            }

            // HelpText processing
            if (_Solution.HelpText != null)
            {
                // Help texts are set for every language except XX.
                foreach (ClsMk5sResLang resLang in ResourceMemory.UniqueLanguages.Values)
                {
                    if (resLang.Language.Code == "XX")
                        continue;

                    resLang.SetHelpText(_Solution.HelpText, resLang.Language.Code);
                }
            }
            Source.State = eFamilyState.solved;

            return !localContinueOnError;
        }

        /// <summary>
        /// Every special alarm should get a default WEBMPL text
        /// </summary>
        private void AddSpecialAlarmsToWebMplTexts()
        {
            foreach (var SpecAlarm in Source.App.SpecAlarms)
            {
                // The alarm's MPL is the first parameter name of its SDO definition read as a
                // number, plus the alarm's offset: a name of 100 with offset 3 gives 103.
                ResourceMemory.AddWebMplText("ALARM", Convert.ToInt32(SpecAlarm.SdoDef.GetParamInfo(0).Name) + SpecAlarm.Offset, 0, 0);
            }
        }

        /// <summary>
        /// Every counter should get a default WEBMPL text
        /// </summary>
        private void AddCountersToWebMplTexts()
        {
            foreach (var counter in Source.App.Counters)
            {
                ResourceMemory.AddWebMplText("COUNT", counter.Mpl, 0, 0);
            }
        }

        private void AddIdatasToWebMplTexts()
        {
            foreach (ClsAppIData iData in Source.App.IDatas)
            {
                ResourceMemory.AddWebMplText("IDATA", iData.Mpl, 0, 0);
            }
        }

        public override System.IO.MemoryStream GetODData()
        {
            // Writes the base stream first and appends the colour SDO after it.
            System.IO.MemoryStream O = base.GetODData();

            ClsBrand Brand = Source.App.Dc5.Brands[SolvedModel.Brand.Name];

            // Only brands with Mk5s colour schemes add the extra SDO; its definition's parameter
            // list is cleared before the SDO is created, so the fields come only from the schemes.
            if (Brand != null && Brand.SpecificMk5sColorSchemes.Count > 0)
            {
                // 30/01/2018 lessen 04WEB (par 1.3): Si on a besoin de 27F3, le fait de rajouter la 27F3-0
                // Chercher dans la datacore la MPL 27F3 version 0 passée Released !
                ClsSdoDef sdoDef = Source.App.Dc5.SdoDefs["27F3", 0];
                sdoDef.Released = true;
                sdoDef.ParamInfos.Clear();
                ClsSdo Sdo = sdoDef.CreateNewSdo(0, this.Source, null, null, Source.AppSettings.Cores.Tc5.Texts(eTextType.Mk5s));

                // Each scheme adds four U8 fields in opacity, blue, green, red order, named after
                // the scheme: a scheme Dark gives Dark_Opacity, Dark_Blue, Dark_Green and
                // Dark_Red.
                for (int n = 0; n < Brand.SpecificMk5sColorSchemes.Count; n++)
                {
                    Sdo.AddField(Brand.SpecificMk5sColorSchemes[n].Name + "_Opacity", new FieldU8() { Value = Brand.SpecificMk5sColorSchemes[n].Opacity });
                    Sdo.AddField(Brand.SpecificMk5sColorSchemes[n].Name + "_Blue", new FieldU8() { Value = Brand.SpecificMk5sColorSchemes[n].Blue });
                    Sdo.AddField(Brand.SpecificMk5sColorSchemes[n].Name + "_Green", new FieldU8() { Value = Brand.SpecificMk5sColorSchemes[n].Green });
                    Sdo.AddField(Brand.SpecificMk5sColorSchemes[n].Name + "_Red", new FieldU8() { Value = Brand.SpecificMk5sColorSchemes[n].Red });
                }
                Sdo.ToStream(O);
            }

            return O;
        }
    }
}
