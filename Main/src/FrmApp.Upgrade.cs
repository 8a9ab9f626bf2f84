/*
 * Compares the configuration read back from a connected controller with the configuration loaded
 * from the database and merges the differences into the database model before it is solved into
 * new download blocks. Upgrade_Compare rebuilds a controller from the old download blocks and
 * copies its custom texts into the text stores. It then runs three comparisons in turn, for IO
 * base functions per module, for protection functions per input, and for general functions by
 * path. Wherever datasets differ or are missing, a dialog lets the user pick the dataset to keep,
 * and cancelling any dialog ends the whole upgrade. The merged this.Family model is shared state
 * that every step reads and changes.
 */
namespace Main
{
    using telvedor;
    using telvedor.sql;
    using telvedor.Ixnera;
    using telvedor.PF.Mk5_Source;
    using obritia.be.Mk5LibCom;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public partial class FrmApp : Form, Forms.IMainForm
    {
        /// <summary>
        /// Returns true only when every comparison step finishes without a cancel and the solved
        /// result can be downloaded. dlBlocks_New stays null on the early failure paths, but after
        /// a failed solve it may hold blocks whose CanBeDownloaded is false.
        /// </summary>
        private bool Upgrade_Compare(bool toFile, downloadBlocks dlBlocks_Old, out downloadBlocks dlBlocks_New)
        {
            dlBlocks_New = null;
            // The family is reset from the current parameter dictionary first, so the comparisons
            // below start from the database model and not from earlier edits.
            ResetFamily(GetCurrParamDic(true));
            // The busy form is disposed by the using block even when a step returns early, which
            // closes it on cancel as well.
            using (FrmBusy frmBusy = new FrmBusy("Prepare Upgrade", "Comparing controller and database configurations..."))
            {
                bool loaded = false;
                // The Shown handler is attached before Show, as Shown may be raised inside Show itself.
                frmBusy.Shown += delegate (object o, EventArgs a) {
                    loaded = true;
                };
                frmBusy.Show(this);
                frmBusy.TopMost = false;
                // Pumps window messages until the Shown handler sets loaded, so the busy form is
                // painted before the long, blocking comparison work starts on this thread.
                while (!loaded)
                {
                    Application.DoEvents();
                }
                ClsAppSettings appSettings_Mk5Src = this.GetAppSettings();
                // The controller's first language code becomes the edit language for the rebuilt
                // controller; with no language codes the current setting is kept.
                if (dlBlocks_Old.passport.Langcodes.Count > 0)
                {
                    appSettings_Mk5Src.EditLanguage = dlBlocks_Old.passport.Langcodes[0];
                }
                // The controller type follows the passport of the old blocks, Mk5s when IsMk5s is
                // set and Mk5 otherwise.
                aClsController mk5 = dlBlocks_Old.CreateController(appSettings_Mk5Src, false, dlBlocks_Old.passport.IsMk5s ? eControllerType.Mk5s : eControllerType.Mk5, false);
                if (mk5 == null)
                {
                    MessageBox.Show("Could not create the configuration!");
                    return false;
                }
                // Texts must reach the text stores before the comparison dialogs below, which are
                // given this.tc5 and may show those texts.
                this.Upgrade_CopyCustomTextsToTextCore(mk5, dlBlocks_Old);
                // IO is compared on the master only when both sides report the same module type
                // code; otherwise the user is told and the master IO is left unchanged.
                if (this.Family.Source.Hardware.Master.ModuleTypeCode == mk5.Source.Hardware.Master.ModuleTypeCode)
                {
                    if (!this.Upgrade_CompareAndAddIoFunctions(mk5.Source.Hardware.Master.GetAllBaseFunctions(), this.Family.Source.Hardware.Master.GetAllBaseFunctions(), this.Family.Source.Hardware.Master, dlBlocks_Old))
                    {
                        MessageBox.Show("Upgrade canceled.");
                        return false;
                    }
                }
                else
                {
                    MessageBox.Show("The model in the database uses another master module than the one you are connected with.\nThe IO will not be compared!", "Master Module", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                // Expansions are paired by name. A controller expansion with no database
                // counterpart is reported and skipped, while database expansions with no
                // controller counterpart are not visited.
                foreach (ClsExpansion expansion in mk5.Source.Hardware.Expansions)
                {
                    // Find returns the first expansion with a matching name, so duplicate names in
                    // the database model resolve to the first one.
                    ClsExpansion expansion_New = this.Family.Source.Hardware.Expansions.Find(exp => (exp.Name == expansion.Name));
                    if (expansion_New != null)
                    {
                        if (!this.Upgrade_CompareAndAddIoFunctions(expansion.GetAllBaseFunctions(), expansion_New.GetAllBaseFunctions(), expansion_New, dlBlocks_Old))
                        {
                            MessageBox.Show("Upgrade canceled.");
                            return false;
                        }
                    }
                    else
                    {
                        MessageBox.Show("This expansion could not be found in the database: " + expansion.Name + "\nThe IO will not be compared!", "Expansion Module", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                // The protection and general comparisons both receive the full function lists;
                // each filters the types it handles.
                if (!this.Upgrade_CompareAndAddProtectionFunctions(mk5.Source.GetAllFunctions(), this.Family.Source.GetAllFunctions(), dlBlocks_Old))
                {
                    MessageBox.Show("Upgrade canceled.");
                    return false;
                }
                if (!this.Upgrade_CompareAndAddGeneralFunctions(mk5.Source.GetAllFunctions(), this.Family.Source.GetAllFunctions(), dlBlocks_Old))
                {
                    MessageBox.Show("Upgrade canceled.");
                    return false;
                }
                this.tabControlMain.Enabled = true;
                frmBusy.Close();
                this.tabControlMain.Enabled = false;
            }
            // Solving runs after the busy form is closed and the using block is left, so its
            // progress is not hidden behind the busy form.
            dlBlocks_New = this.SolveAndCreateSectors(toFile, true, true, new ProgressBar(), true);
            // A null result and a result that cannot be downloaded are treated the same way.
            if (!((dlBlocks_New != null) && dlBlocks_New.CanBeDownloaded))
            {
                MessageBox.Show("Could not solve the configuration!");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies controller resource texts whose MPL lies between 6500 and 6599 inclusive
        /// (Enumerable.Range(6500, 100)) into the text stores. For example, an MPL of 6550 is
        /// copied and 6600 is not.
        /// </summary>
        private void Upgrade_CopyCustomTextsToTextCore(aClsController controller, downloadBlocks dlBlocks)
        {
            // The query flattens the passport map into one (text type, entry) pair per listed
            // entry, so a text type with three qualifying entries yields three iterations.
            foreach ((string textType, aClsMk5Source.ClsResMem.ClsMplOti mplOti) in from kvp in dlBlocks.passport.MplOtiTextTypeMap
                                                                                   from value in kvp.Value
                                                                                   where Enumerable.Range(6500, 100).Contains((int)value.MPL)
                                                                                   select (textType: kvp.Key, mplOti: value))
            {
                // The two checks are independent; a controller of any other type copies nothing.
                if (controller.ControllerType == eControllerType.Mk5)
                {
                    this.Upgrade_AddMk5ResourceTextToTextCore(textType, mplOti.MPL, dlBlocks.passport.Langcodes, controller.ResMem);
                }

                if (controller.ControllerType == eControllerType.Mk5s)
                {
                    this.Upgrade_AddMk5sResourceTextToTextCore(textType, mplOti.MPL, dlBlocks.passport.Langcodes, controller.ResMem);
                }
            }
        }

        /// <summary>
        /// Registers a mandatory Mk5s text definition for one text type and sequence, then fills
        /// each controller language with the text read from the controller's resource memory.
        /// </summary>
        private void Upgrade_AddMk5sResourceTextToTextCore(string textType, int textSequence, List<string> languageCodes, aClsResMem resourceMemory)
        {
            // The definition name joins the text type with the sequence padded to four digits,
            // e.g. type "T" and sequence 42 give "T0042".
            ClsMk5sTextDef mk5sTextDef_Mandatory = new ClsMk5sTextDef(false, textType, textSequence, 0, 0, 0, false, false, false, false, textType + textSequence.ToString("0000"), 380, "", "", "", string.Empty, 0, 0);
            this.dc5.Mk5sTexts.Add(mk5sTextDef_Mandatory);
            this.tc5.Mk5sTexts.AddOrUpdate(mk5sTextDef_Mandatory, false);
            // The reload comes before the per-language lookups below; a language whose lookup
            // returns null is skipped.
            this.tc5.ReloadTexts(eTextType.Mk5s);
            foreach (string controllerLanguage in languageCodes)
            {
                // Mk5s texts are looked up with 0 as the last index, matching the value given to
                // the definition above.
                ClsMk5sText mk5sText = this.tc5.Mk5sTexts[controllerLanguage, textType, textSequence, 0];
                if (mk5sText != null)
                {
                    string text = resourceMemory.GetTextFromResLang(textType, controllerLanguage, textSequence, false, false);
                    // An empty or missing resource text leaves whatever text the store already
                    // holds.
                    if (!string.IsNullOrEmpty(text))
                    {
                        mk5sText.Text = text;
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as the Mk5s variant, but with a Mk5 text definition and 1 as the last index in
        /// both the definition and the lookup.
        /// </summary>
        private void Upgrade_AddMk5ResourceTextToTextCore(string textType, int textSequence, List<string> languageCodes, aClsResMem resourceMemory)
        {
            ClsMk5TextDef mk5TextDef_Mandatory = new ClsMk5TextDef(string.Empty, textType, textSequence, 1, "", "");
            this.dc5.Mk5Texts.Add(mk5TextDef_Mandatory);
            this.tc5.Mk5Texts.Add(mk5TextDef_Mandatory, false);
            this.tc5.ReloadTexts(eTextType.Mk5);
            foreach (string controllerLanguage in languageCodes)
            {
                ClsMk5Text mk5Text = this.tc5.Mk5Texts[controllerLanguage, textType, textSequence, 1];
                if (mk5Text != null)
                {
                    string text = resourceMemory.GetTextFromResLang(textType, controllerLanguage, textSequence, false, false);
                    if (!string.IsNullOrEmpty(text))
                    {
                        mk5Text.Text = text;
                    }
                }
            }
        }

        /// <summary>
        /// Walks the controller's IO base functions and matches each to database functions by MPL
        /// number. Returns false as soon as the user cancels a dialog and true after the whole list
        /// has been handled. Module_New is changed in place through its IOs.
        /// </summary>
        private bool Upgrade_CompareAndAddIoFunctions(List<aClsBaseFunction> IoFuncs_Old, List<aClsBaseFunction> IoFuncs_New, aClsModule Module_New, downloadBlocks dlBlocks_Old)
        {
            foreach (aClsBaseFunction IoFunc_Old in IoFuncs_Old)
            {
                // Several database functions can share one MPL number; all are collected and
                // narrowed further down.
                List<aClsBaseFunction> IoFunc_New_Found = IoFuncs_New.FindAll(func => func.MPLNumber == IoFunc_Old.MPLNumber);
                if (IoFunc_New_Found == null || IoFunc_New_Found.Count == 0)
                {
                    string q = "This dataset is not defined in the database configuration.";
                    // No database function carries this MPL number, so the user may pick a base
                    // function to add to the database module instead.
                    FrmSelectBaseFunction frmSelectBaseFunction = new FrmSelectBaseFunction(IoFunc_Old.Path, q, IoFunc_Old, this.Family.Source.Hardware.Master.Mk5Src, this.tc5.Texts(this.Family.TextType))
                    {
                        StartPosition = FormStartPosition.CenterScreen
                    };
                    if (frmSelectBaseFunction.ShowDialog() == DialogResult.OK)
                    {
                        if (frmSelectBaseFunction.BaseFunction != null)
                        {
                            // Adding a function to an expansion also sets it Activated, so the
                            // expansion takes part in the configuration.
                            if (Module_New is ClsExpansion)
                            {
                                (Module_New as ClsExpansion).Activated = true;
                            }
                            // The IO is found by the Text of the IO that held the old function, so
                            // both modules must name their IOs the same way.
                            aClsIo io = Module_New.GetIo(IoFunc_Old.Parent.Text);
                            io.AddBaseFunction(frmSelectBaseFunction.BaseFunction);
                        }
                    }
                    else
                    {
                        return false;
                    }
                    continue;
                }
                (aClsBaseFunction IoFunc_New, ClsSdo dataSet_New) = GetBaseFunctionAndDataSet(IoFunc_New_Found, dlBlocks_Old);
                if (IoFunc_New != null)
                {
                    ClsSdo[] datasets_Old = IoFunc_Old.GetAllDatasets();
                    // Only the first dataset of the old function is compared.
                    if (datasets_Old.Length != 0 && dataSet_New != null)
                    {
                        ClsSdo dataSet_Old = datasets_Old[0];
                        ClsSdo dataSet_New_Local = dataSet_New;
                        int parAdded;
                        int parRemoved;
                        int parChanged;
                        // Compare reports counts of parameters added, removed and changed between
                        // the old and the new dataset; compatibility is passed in as one of its
                        // arguments.
                        ClsSdo.Compare(dataSet_Old, dataSet_New_Local, true, true, true, ClsSdo.IsCompatible(dataSet_Old, dataSet_New_Local), new List<ClsSdo>(), out parAdded, out parRemoved, out parChanged);
                        // Only changed or added parameters trigger a prompt. For example,
                        // parChanged 0, parAdded 0 and parRemoved 2 skips the dialog; parChanged 1
                        // prompts.
                        if (parChanged <= 0 && parAdded <= 0)
                        {
                            continue;
                        }
                        // The message grows in order: version line when the versions are
                        // incompatible, content line, a blank line, then singular or plural count
                        // lines, e.g. parChanged 3 gives "3 parameters are changed."
                        string message = "";
                        if (!ClsSdo.IsCompatible(dataSet_Old, dataSet_New_Local))
                        {
                            message = "The dataset version is changed from v" + dataSet_Old.SdoDef.Version.ToString() + " to v" + dataSet_New_Local.SdoDef.Version.ToString() + Environment.NewLine;
                        }
                        if (parChanged > 0)
                        {
                            message += "The dataset content is changed." + Environment.NewLine;
                        }
                        message += Environment.NewLine;
                        if (parChanged == 1)
                        {
                            message = message + parChanged + " parameter is changed." + Environment.NewLine;
                        }
                        if (parChanged > 1)
                        {
                            message = message + parChanged + " parameters are changed." + Environment.NewLine;
                        }
                        if (parAdded == 1)
                        {
                            message = message + "Controller dataset has " + parAdded + " new parameter." + Environment.NewLine;
                        }
                        if (parAdded > 1)
                        {
                            message = message + "Controller dataset has " + parAdded + " new parameters." + Environment.NewLine;
                        }
                        if (parRemoved == 1)
                        {
                            message = message + "Database dataset has " + parRemoved + " new parameter.";
                        }
                        if (parRemoved > 1)
                        {
                            message = message + "Database dataset has " + parRemoved + " new parameters.";
                        }
                        // This dialog shows the old and the new base function side by side; OK
                        // with a selection replaces the database function.
                        FrmSelectBaseFunction frmSelectBaseFunction = new FrmSelectBaseFunction(IoFunc_Old.Path, message, IoFunc_Old, IoFunc_New)
                        {
                            StartPosition = FormStartPosition.CenterScreen
                        };
                        if (frmSelectBaseFunction.ShowDialog() == DialogResult.OK)
                        {
                            if (frmSelectBaseFunction.BaseFunction != null)
                            {
                                // The chosen function takes over the feature and option list and
                                // the FV lines of the function it replaces before it is swapped in
                                // on the same IO.
                                frmSelectBaseFunction.BaseFunction.FeatAndOptions = IoFunc_New.FeatAndOptions;
                                frmSelectBaseFunction.BaseFunction.Dataset.FVLines = IoFunc_New.Dataset.FVLines;
                                aClsIo io = Module_New.GetIo(IoFunc_New.Parent.Text);
                                io.ReplaceBaseFunction(IoFunc_New, frmSelectBaseFunction.BaseFunction);
                            }
                            continue;
                        }
                        // Any result other than OK cancels the whole IO comparison.
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Matches each protection function of the controller to one in the database by its parent
        /// input and by its position among functions of the same type on that input. Differing
        /// datasets are resolved through a dialog, and missing functions are created on the new
        /// input. Returns false on the first cancel.
        /// </summary>
        private bool Upgrade_CompareAndAddProtectionFunctions(List<IFunctionOrBaseFunction> Funcs_Old, List<IFunctionOrBaseFunction> Funcs_New, downloadBlocks dlBlocks_Old)
        {
            // These three fields carry state across iterations: the previous input and function,
            // and the running ordinal of the current function.
            aClsBaseFunction last_Input_BaseFunction_Old = null;
            IFunctionOrBaseFunction last_Func_Old = null;
            int funcNr_Old = 0;
            foreach (IFunctionOrBaseFunction Func_Old in Funcs_Old)
            {
                ushort Input_Old_Mpl;
                aClsBaseFunction Input_New = null;
                // Only aClsFuncPSS functions are handled here; other types are left to other
                // steps.
                if (!(Func_Old is aClsFuncPSS))
                {
                    continue;
                }
                IFunctionOrBaseFunction Func_New = null;
                bool Input_New_Found = false;
                bool Func_New_Found = false;
                // Functions whose parent is not a base function hit the else branch, whose break
                // stops the loop and ends the whole pass with true.
                if (((aClsFuncPSS)Func_Old).Parent is aClsBaseFunction Input_Old)
                {
                    Input_Old_Mpl = Input_Old.MPLNumber;
                    List<aClsBaseFunction> Inputs_New = new List<aClsBaseFunction>();
                    // Candidate inputs come from the master and from every expansion in the
                    // database model, in that order.
                    Inputs_New.AddRange(this.Family.Source.Hardware.Master.GetAllBaseFunctions());
                    foreach (ClsExpansion exp in this.Family.Source.Hardware.Expansions)
                    {
                        Inputs_New.AddRange(exp.GetAllBaseFunctions());
                    }
                    List<aClsBaseFunction> Inputs_New_Found = Inputs_New.FindAll(func => func.MPLNumber == Input_Old_Mpl);
                    if (Inputs_New_Found.Count > 0)
                    {
                        // The feature and option codes of the first candidate are mapped to their
                        // FFvDic values from the old passport. Codes without an entry there are
                        // dropped.
                        List<string> featOptsList = new List<string>();
                        foreach (string featOpt in Inputs_New_Found[0].FeatAndOptions)
                        {
                            foreach (KeyValuePair<string, string> FFvDic in dlBlocks_Old.passport.FFvDic)
                            {
                                if (FFvDic.Key == featOpt)
                                {
                                    featOptsList.Add(FFvDic.Value);
                                }
                            }
                        }
                        // A candidate without FV lines is taken unconditionally, and one with FV
                        // lines is taken only when some line matches. Later candidates overwrite
                        // earlier ones, so the last qualifying candidate wins.
                        foreach (aClsBaseFunction Input_Found in Inputs_New_Found)
                        {
                            if (Input_Found.Dataset.FVLines.Lines.Count > 0)
                            {
                                foreach (ClsDsetFVLine FVLine in Input_Found.Dataset.FVLines.Lines)
                                {
                                    // Counts the FVs of this line that appear in the list. A line
                                    // matches when the count equals the list size, e.g. list {A,
                                    // B} matches line {A, B, C} (2 of 2) but not line {A} (1 of
                                    // 2). An empty list matches any line.
                                    short countIdentity = 0;
                                    foreach (ClsDsetFV FV in FVLine)
                                    {
                                        if (!string.IsNullOrEmpty(featOptsList.Find(x => x == FV.FV)))
                                        {
                                            countIdentity++;
                                        }
                                    }
                                    // The break only leaves the loop over lines, and the continue
                                    // after it moves on to the next candidate.
                                    if (featOptsList.Count == countIdentity)
                                    {
                                        Input_New = Input_Found;
                                        break;
                                    }
                                }
                                continue;
                            }
                            Input_New = Input_Found;
                        }
                    }
                    Input_New_Found = Input_New != null;
                    // On the first pass last_Input_BaseFunction_Old is null, so the comparison is
                    // true and short-circuits before GetType is called on the null last_Func_Old.
                    // The ordinal restarts at 1 whenever the input or the function type changes,
                    // so three T functions in a row on one input are numbered 1, 2, 3.
                    if ((last_Input_BaseFunction_Old != Input_Old) || !Func_Old.GetType().Equals(last_Func_Old.GetType()))
                    {
                        last_Input_BaseFunction_Old = Input_Old;
                        last_Func_Old = Func_Old;
                        funcNr_Old = 1;
                    }
                    else
                    {
                        funcNr_Old++;
                    }
                    if (Input_New_Found)
                    {
                        int funcNr_New = 0;
                        // The predicate counts matching functions as a side effect and accepts
                        // only the one whose count equals funcNr_Old, so the result holds at most
                        // one function: the n-th function of the same type on the new input.
                        List<IFunctionOrBaseFunction> Funcs_New_Found = Funcs_New.FindAll(func => {
                            if ((func is aClsFuncPSS) && ((aClsFuncPSS)func).Parent is aClsBaseFunction && ((aClsFuncPSS)func).Parent.Equals(Input_New) && Func_Old.GetType().Equals(func.GetType()))
                            {
                                funcNr_New++;
                                if (funcNr_New == funcNr_Old)
                                {
                                    return true;
                                }
                            }
                            return false;
                        });
                        // The same feature and option filter as for the inputs is applied, this
                        // time to the datasets of the found function.
                        if (Funcs_New_Found.Count > 0)
                        {
                            List<string> featOptsList = new List<string>();
                            foreach (string featOpt in Funcs_New_Found[0].FeatAndOptions)
                            {
                                foreach (KeyValuePair<string, string> FFvDic in dlBlocks_Old.passport.FFvDic)
                                {
                                    if (FFvDic.Key == featOpt)
                                    {
                                        featOptsList.Add(FFvDic.Value);
                                    }
                                }
                            }
                            // As for inputs, a dataset without FV lines selects the function at
                            // once, while a dataset with FV lines selects it only when one of its
                            // lines matches.
                            foreach (IFunctionOrBaseFunction Funcs_Found in Funcs_New_Found)
                            {
                                foreach (ClsSdo sdo in Funcs_Found.GetAllDatasets())
                                {
                                    if (sdo.FVLines.Lines.Count > 0)
                                    {
                                        foreach (ClsDsetFVLine FVLine in sdo.FVLines.Lines)
                                        {
                                            short countIdentity = 0;
                                            foreach (ClsDsetFV FV in FVLine)
                                            {
                                                if (!string.IsNullOrEmpty(featOptsList.Find(x => x == FV.FV)))
                                                {
                                                    countIdentity++;
                                                }
                                            }
                                            if (featOptsList.Count == countIdentity)
                                            {
                                                Func_New = Funcs_Found;
                                                break;
                                            }
                                        }
                                        continue;
                                    }
                                    Func_New = Funcs_Found;
                                }
                            }
                        }
                        Func_New_Found = Func_New != null;
                        if (Func_New_Found)
                        {
                            ClsSdo[] datasets_Old = Func_Old.GetAllDatasets();
                            ClsSdo dataSet_New = this.GetDataSet(Func_New, dlBlocks_Old);
                            // When either side has no dataset, nothing is compared and the
                            // function is passed over.
                            if (datasets_Old.Length == 0 || dataSet_New == null)
                            {
                                continue;
                            }
                            ClsSdo dataSet_Old = datasets_Old[0];
                            ClsSdo dataSet_New_Local = dataSet_New;
                            int parAdded;
                            int parRemoved;
                            int parChanged;
                            // Same comparison and message rules as for IO functions, with an empty
                            // alias list.
                            ClsSdo.Compare(dataSet_Old, dataSet_New_Local, true, true, true, ClsSdo.IsCompatible(dataSet_Old, dataSet_New_Local), new List<ClsSdo>(), out parAdded, out parRemoved, out parChanged);
                            if (parChanged <= 0 && parAdded <= 0)
                            {
                                continue;
                            }
                            string message = "";
                            if (!ClsSdo.IsCompatible(dataSet_Old, dataSet_New_Local))
                            {
                                message = "The dataset version is changed from v" + dataSet_Old.SdoDef.Version.ToString() + " to v" + dataSet_New_Local.SdoDef.Version.ToString() + Environment.NewLine;
                            }
                            if (parChanged > 0)
                            {
                                message += "The dataset content is changed." + Environment.NewLine;
                            }
                            message += Environment.NewLine;
                            if (parChanged == 1)
                            {
                                message = message + parChanged + " parameter is changed." + Environment.NewLine;
                            }
                            if (parChanged > 1)
                            {
                                message = message + parChanged + " parameters are changed." + Environment.NewLine;
                            }
                            if (parAdded == 1)
                            {
                                message = message + "Controller dataset has " + parAdded + " new parameter." + Environment.NewLine;
                            }
                            if (parAdded > 1)
                            {
                                message = message + "Controller dataset has " + parAdded + " new parameters." + Environment.NewLine;
                            }
                            if (parRemoved == 1)
                            {
                                message = message + "Database dataset has " + parRemoved + " new parameter.";
                            }
                            if (parRemoved > 1)
                            {
                                message = message + "Database dataset has " + parRemoved + " new parameters.";
                            }
                            // This dialog works on datasets rather than functions; OK with a
                            // selection replaces the dataset inside the database function.
                            FrmSelectSdo frmSelectSdo = new FrmSelectSdo(Func_New.Path, message, dataSet_Old, dataSet_New_Local, this.Family.Source.Hardware.Master.Mk5Src, this.tc5)
                            {
                                StartPosition = FormStartPosition.CenterScreen
                            };
                            if (frmSelectSdo.ShowDialog() == DialogResult.OK)
                            {
                                if (frmSelectSdo.Sdo != null)
                                {
                                    if (Func_New is aClsFuncPSS)
                                    {
                                        // The chosen dataset takes over the FV lines of the
                                        // dataset it replaces before the swap.
                                        frmSelectSdo.Sdo.FVLines = dataSet_New.FVLines;
                                        (Func_New as aClsFuncPSS).Replace(dataSet_New, frmSelectSdo.Sdo);
                                    }
                                }
                                continue;
                            }
                            return false;
                        }
                        // Reached only when no matching database function was selected, since the
                        // branch above ends every path with continue or return.
                        ClsSdo[] datasets = Func_Old.GetAllDatasets();
                        if (datasets.Length != 0)
                        {
                            ClsSdo sdo_Old = datasets[0];
                            string q = "This dataset is not defined in the database configuration.";
                            // An instance of the old function's runtime type is created through
                            // Activator and attached to the new input, then handed to the dialog.
                            Func_New = (aClsFuncPSS)Activator.CreateInstance(Func_Old.GetType(), Func_Old.Text, this.Family.Source.Hardware.Master.Mk5Src);
                            Func_New.Text = Func_Old.Text + " [new]";
                            Input_New.AddFunction(Func_New as aClsFunction);
                            FrmSelectSdo frmSelectSdo = new FrmSelectSdo(Func_Old.Path, q, sdo_Old, Func_New, this.Family.Source.Hardware.Master.Mk5Src, this.tc5)
                            {
                                StartPosition = FormStartPosition.CenterScreen
                            };
                            // On OK with a selection, a further instance of the same type is
                            // created, given the chosen dataset, and added to the new input.
                            if (frmSelectSdo.ShowDialog() == DialogResult.OK)
                            {
                                if (frmSelectSdo.Sdo != null)
                                {
                                    aClsFuncPSS func = (aClsFuncPSS)Activator.CreateInstance(Func_Old.GetType(), Func_Old.Text, this.Family.Source.Hardware.Master.Mk5Src);
                                    func.AddDataset(frmSelectSdo.Sdo, false);
                                    Input_New.AddFunction(func);
                                }
                                continue;
                            }
                            return false;
                        }
                    }
                }
                else
                {
                    // The loop ends here, and every later function in the list is left unvisited.
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// Handles general settings, special alarms, week timers and service plans, matching each
        /// to the database function with the same Path. Differing datasets are replaced through a
        /// dialog, and a dataset missing from the database can be added. Returns false on the first
        /// cancel.
        /// </summary>
        private bool Upgrade_CompareAndAddGeneralFunctions(List<IFunctionOrBaseFunction> Funcs_Old, List<IFunctionOrBaseFunction> Funcs_New, downloadBlocks dlBlocks_Old)
        {
            foreach (IFunctionOrBaseFunction Func_Old in Funcs_Old)
            {
                if (!(Func_Old is ClsFuncGenSett) && !(Func_Old is ClsFuncSpecAlarm) && !(Func_Old is ClsFuncWeekTimer) && !(Func_Old is ClsServicePlans))
                {
                    continue;
                }
                // A controller function with no database function on the same path is skipped
                // without a prompt.
                IFunctionOrBaseFunction func_New = Funcs_New.Find(func => func.Path == Func_Old.Path);
                if (func_New == null)
                {
                    continue;
                }
                ClsSdo[] datasets_Old = Func_Old.GetAllDatasets();
                ClsSdo dataSet_New = this.GetDataSet(func_New, dlBlocks_Old);
                // The old side has a dataset but none is found for the database function, so the
                // user may pick one to add.
                if (datasets_Old.Length != 0 && dataSet_New == null)
                {
                    ClsSdo sdo = datasets_Old[0];
                    string message = "This dataset is not defined in the database configuration.";
                    FrmSelectSdo frmSelectSdo = new FrmSelectSdo(Func_Old.Text, message, sdo, func_New, this.Family.Source.Hardware.Master.Mk5Src, this.tc5)
                    {
                        StartPosition = FormStartPosition.CenterScreen
                    };
                    if (frmSelectSdo.ShowDialog() == DialogResult.OK)
                    {
                        if (frmSelectSdo.Sdo != null)
                        {
                            // Both type checks are independent; a function matching neither
                            // receives no dataset even though OK was chosen.
                            if (func_New is aClsFunction)
                            {
                                (func_New as aClsFunction).AddDataset(frmSelectSdo.Sdo, false);
                            }
                            if (func_New is aClsHeadFunction)
                            {
                                (func_New as aClsHeadFunction).Add(frmSelectSdo.Sdo);
                            }
                        }
                        continue;
                    }
                    return false;
                }
                // With no old dataset, or with none found for the new function, nothing is
                // compared.
                if (datasets_Old.Length == 0 || dataSet_New == null)
                {
                    continue;
                }
                ClsSdo dataSet_Old = datasets_Old[0];
                // Datasets for which IsInRange returns true with "2601" and 1 are not compared
                // here.
                if (ClsSdo.IsInRange(dataSet_New.IndexPlusOffset, "2601", 1))
                {
                    continue;
                }
                List<ClsSdo> aliasSdos = new List<ClsSdo>();
                // For week timers the new dataset itself is passed to Compare in the alias list;
                // the other types pass an empty list.
                if (func_New is ClsFuncWeekTimer)
                {
                    aliasSdos.Add(dataSet_New);
                }
                ClsSdo dataSet_New_Local = dataSet_New;
                // The counts then drive the same prompt rules as above: the dialog opens only when
                // something changed or was added.
                ClsSdo.Compare(dataSet_Old, dataSet_New_Local, true, true, true, ClsSdo.IsCompatible(dataSet_Old, dataSet_New_Local), aliasSdos, out int parAdded, out int parRemoved, out int parChanged);
                if (parChanged <= 0 && parAdded <= 0)
                {
                    continue;
                }
                string compareMessage = "";
                if (!ClsSdo.IsCompatible(dataSet_Old, dataSet_New_Local))
                {
                    compareMessage = "The dataset version is changed from v" + dataSet_Old.SdoDef.Version.ToString() + " to v" + dataSet_New_Local.SdoDef.Version.ToString() + Environment.NewLine;
                }
                if (parChanged > 0)
                {
                    compareMessage += "The dataset content is changed." + Environment.NewLine;
                }
                compareMessage += Environment.NewLine;
                if (parChanged == 1)
                {
                    compareMessage = compareMessage + parChanged + " parameter is changed." + Environment.NewLine;
                }
                if (parChanged > 1)
                {
                    compareMessage = compareMessage + parChanged + " parameters are changed." + Environment.NewLine;
                }
                if (parAdded == 1)
                {
                    compareMessage = compareMessage + "Controller dataset has " + parAdded + " new parameter." + Environment.NewLine;
                }
                if (parAdded > 1)
                {
                    compareMessage = compareMessage + "Controller dataset has " + parAdded + " new parameters." + Environment.NewLine;
                }
                if (parRemoved == 1)
                {
                    compareMessage = compareMessage + "Database dataset has " + parRemoved + " new parameter.";
                }
                if (parRemoved > 1)
                {
                    compareMessage = compareMessage + "Database dataset has " + parRemoved + " new parameters.";
                }
                // The dialog is titled with the database function's Text, while the
                // missing-dataset dialog above uses the old function's Text.
                FrmSelectSdo frmCompareSdo = new FrmSelectSdo(func_New.Text, compareMessage, dataSet_Old, dataSet_New_Local, this.Family.Source.Hardware.Master.Mk5Src, this.tc5)
                {
                    StartPosition = FormStartPosition.CenterScreen
                };
                if (frmCompareSdo.ShowDialog() == DialogResult.OK)
                {
                    if (frmCompareSdo.Sdo != null)
                    {
                        if (func_New is aClsFunction)
                        {
                            // The chosen dataset takes over the FV lines of the dataset it
                            // replaces, for plain and for head functions alike.
                            frmCompareSdo.Sdo.FVLines = dataSet_New.FVLines;
                            (func_New as aClsFunction).Replace(dataSet_New, frmCompareSdo.Sdo);
                        }
                        if (func_New is aClsHeadFunction)
                        {
                            frmCompareSdo.Sdo.FVLines = dataSet_New.FVLines;
                            (func_New as aClsHeadFunction).Replace(dataSet_New, frmCompareSdo.Sdo);
                        }
                    }
                    continue;
                }
                // Cancelling the comparison dialog stops the pass, and the caller then ends the
                // upgrade.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the first base function in list order for which GetDataSet finds a dataset,
        /// paired with that dataset, or two nulls when none has one or the list is empty.
        /// </summary>
        private Tuple<aClsBaseFunction, ClsSdo> GetBaseFunctionAndDataSet(List<aClsBaseFunction> BaseFunctions, downloadBlocks dlBlocks_Old)
        {
            aClsBaseFunction returnValue_baseFunction = null;
            ClsSdo returnValue_dataSet = null;
            foreach (aClsBaseFunction baseFunction in BaseFunctions)
            {
                ClsSdo dataSet = this.GetDataSet(baseFunction, dlBlocks_Old);
                if (dataSet != null)
                {
                    returnValue_baseFunction = baseFunction;
                    returnValue_dataSet = dataSet;
                    break;
                }
            }
            return new Tuple<aClsBaseFunction, ClsSdo>(returnValue_baseFunction, returnValue_dataSet);
        }
    }
}
