/*
 * Builds, from one controller's application and hardware, a tree of loggable items (counters,
 * IDatas, special alarms, grouped IOs, SPM groups and real-time data) and keeps each item both
 * under a tree node and in a typed list. The constructor must run first: every later read walks
 * those lists, asks the controller for the used items over UDP, matches answer records by SDO
 * index and sub index, and appends tab-separated header and row cells in step so both stay
 * column-aligned. A separate question/answer pair fills per-input samples and RTD values until
 * ResetSamples clears them, and the file-name helpers combine the node text with LogNr and
 * LogError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using obritia.be.Mk5msg;
using telvedor;
using telvedor.Ixnera;
using telvedor.PF.Handlers.Sdo.ConverterSetup;
using telvedor.sql;

namespace obritia.be.Mk5LibCom
{
    /// <summary>
    ///     Contains all the necessary for logging a controller <br />
    ///     I/O's, counters, special alarms, idatas, ...
    /// </summary>
    public class ClsLogController : TreeNode
    {
        /// <summary>
        ///     This is needed because we create a socket per controller connected to a diffferent network card.
        /// </summary>
        public string NetworkCardIp;

        /// <summary>
        ///     The controller its IP address
        /// </summary>
        public string IpAddress;

        /// <summary>
        ///     The controller
        /// </summary>
        public aClsController Controller;

        /// <summary>
        /// Built anew on each access; its order (analog inputs, digital inputs, calculated inputs,
        /// digital outputs, analog outputs, stepper motors) fixes the order of questions, samples
        /// and logged columns in every method that walks it.
        /// </summary>
        public ClsLogInputList[] IOs => new ClsLogInputList[]
        {
            AnIns,
            DigIns,
            CalcIns,
            DigOuts,
            AnOuts,
            StepperMotors,
        };

        /// <summary>
        /// RefreshAllPSSAsync reads the PSS lists in this order, and LogAllIOAndPSSAsync appends
        /// PSS columns after each input in this order.
        /// </summary>
        public ClsLogPssList[] PssLists => new ClsLogPssList[] { AnProtServ, DigProtServ, AnStartCheck, DigStartCheck };

        /// <summary>
        /// Set once in the constructor from the controller source; the counter and IData logging
        /// methods look up their definitions in it.
        /// </summary>
        public ClsApp App { get; private set; }
        private ClsUnitDefs2 _unitDefs => Controller?.Source.App.Dc5.UnitDefs;
        /// <summary>
        /// Always added under this node by the constructor, with a tooltip listing each counter
        /// that is not skipped.
        /// </summary>
        public ClsLogCounters LogCounters = new ClsLogCounters();
        /// <summary>
        /// Added to the tree only when the application defines at least one IData.
        /// </summary>
        public ClsLogIDatas LogIDatas = new ClsLogIDatas();
        /// <summary>
        /// Parent node for the special alarms, added only when the hardware enables special alarm
        /// logging.
        /// </summary>
        public ClsLogSpecialAlarms LogSpecialAlarms = new ClsLogSpecialAlarms();
        /// <summary>
        /// Filled by the constructor with the real-time data entries that passed its filters; the
        /// RTD read, question and answer methods only use entries that are Checked and have a
        /// nonzero N_SI.
        /// </summary>
        public List<ClsLogRTD> LogRTDs = new List<ClsLogRTD>();

        /// <summary>
        /// The logging methods send each list's Index as the SDO index of every question for that
        /// list, with each input's IndexOffset + 1 as sub index.
        /// </summary>
        public ClsLogInputList AnIns = new ClsLogInputList(12290);
        public ClsLogInputList DigIns = new ClsLogInputList(12291);
        public ClsLogInputList CalcIns = new ClsLogInputList(12292);
        public ClsLogInputList DigOuts = new ClsLogInputList(12293);
        public ClsLogInputList AnOuts = new ClsLogInputList(12294);
        public ClsLogInputList StepperMotors = new ClsLogInputList(12313);

        /// <summary>
        /// Filled only from active modules with type code 20 through the AddSpm helpers; each SPM
        /// and calculated SPM is read at its SubIndex and at SubIndex + 1.
        /// </summary>
        public ClsLogSPMList SPMs = new ClsLogSPMList(12309);
        public ClsLogCalculatedSPMList CalculatedSPMs = new ClsLogCalculatedSPMList(12310);
        public ClsLogSPMAdditionalInfoList SPMAdditionalInfos = new ClsLogSPMAdditionalInfoList(12314);

        /// <summary>
        /// The four PSS lists are refreshed together by RefreshAllPSSAsync; their entries are
        /// matched to inputs by MPL number when columns are written.
        /// </summary>
        public ClsLogPssList AnProtServ = new ClsLogPssList(12298);
        public ClsLogPssList DigProtServ = new ClsLogPssList(12299);
        public ClsLogPssList AnStartCheck = new ClsLogPssList(12300);
        public ClsLogPssList DigStartCheck = new ClsLogPssList(12301);

        /// <summary>
        /// The constructor puts special alarms with an SDO index from 8960 to 9215 into the first
        /// list and those from 10240 to 10495 into the second, so the order of the two lists is
        /// relied upon.
        /// </summary>
        public List<ClsLogSpecialAlarmList> SpecialAlarmLists = new List<ClsLogSpecialAlarmList>
            { new ClsLogSpecialAlarmList(12302), new ClsLogSpecialAlarmList(12558), };

        public List<string> LogOkFiles = new List<string>();

        /// <summary>
        /// Gets one time per SPM, in the same order as SPMs, when AddSpmNodes creates the SPM
        /// entry.
        /// </summary>
        public List<DateTime> lastSavedDT = new List<DateTime>();
        /// <summary>
        /// LogNr is the number placed in the full file name by GetFullFileName.
        /// </summary>
        public int LogNr, LogNr_ExtraFile;
        /// <summary>
        /// When set, GetFullFileName adds "xx" right after LogNr.
        /// </summary>
        public bool LogError;

        /// <summary>
        /// Reads the controller source once to build the child nodes in a fixed order: counters,
        /// IDatas, special alarms, IO and SPM groups, then real-time data, with the 3001 entry
        /// moved to the front. Modules, inputs and RTDs that are filtered out get no node and no
        /// list entry, so later reads never ask for them. An IO type without a case in the switch
        /// throws NotImplementedException and stops construction.
        /// </summary>
        public ClsLogController(aClsController controller, string ipAddress, string networkCardIp,
            ClsUnitSettings unitSettings)
        {
            // The node caption is the controller source name; GetBasicFileName builds log file
            // names from it.
            Text = controller.Source.Name;
            App = controller.Source.App;
            Controller = controller;
            IpAddress = ipAddress;
            NetworkCardIp = networkCardIp;

            // default value
            string toolTipText = LogCounters.Text + ":";
            // The counter tooltip starts with the node text and a colon and gets one line per
            // counter, each starting with a newline, two spaces and a dash.
            foreach (var counter in controller.Source.App.Counters)
            {
                // Samples string needs to be ignored for logging purposes
                if (ClsSdo.IsInRange(counter.Mpl, "ADA", 6)) { continue; }

                // A found text is listed as is; a null text or any exception during the lookup
                // lists the MPL between asterisks instead, e.g. "  - *** 42 ***", so one bad entry
                // never stops the constructor.
                try
                {
                    ClsText t = controller.Source.AppSettings.Cores.Tc5.Texts(controller.Source.TextType)[
                        controller.Source.AppSettings.EditLanguage, "COUNT",
                        counter.Mpl];

                    // Create the tooltip
                    if (t != null)
                    {
                        toolTipText += $"\n  - {t.Text}";
                    }
                    else
                    {
                        toolTipText += $"\n  - *** {counter.Mpl.ToString()} ***";
                    }
                }
                catch
                {
                    // If we can't find any text for what's so ever reason, add the MPL as text
                    toolTipText += $"\n  - *** {counter.Mpl.ToString()} ***";
                }
            }

            // LogCounters is added even when every counter was skipped, leaving only the heading
            // in its tooltip.
            LogCounters.ToolTipText = toolTipText;
            Nodes.Add(LogCounters);

            // The IData node and its tooltip, built the same way as the counter one, appear only
            // when IDatas exist.
            if (controller.Source.App.IDatas.Count > 0)
            {
                toolTipText = LogIDatas.Text + ":";
                foreach (var iData in controller.Source.App.IDatas)
                {
                    try
                    {
                        var t = controller.Source.AppSettings.Cores.Tc5.Texts(controller.Source.TextType)[
                            controller.Source.AppSettings.EditLanguage,
                            "IDATA", iData.Mpl];

                        // Create the tooltip
                        if (t != null)
                        {
                            toolTipText += $"\n  - {t.Text}";
                        }
                        else
                        {
                            toolTipText += $"\n  - *** {iData.Mpl.ToString()} ***";
                        }
                    }
                    catch
                    {
                        // If we can't find any text for what's so ever reason, add the MPL as text
                        toolTipText += $"\n  - *** {iData.Mpl.ToString()} ***";
                    }
                }

                LogIDatas.ToolTipText = toolTipText;
                Nodes.Add(LogIDatas);
            }

            // Special alarms are grouped only when the hardware's LogSA flag is set.
            if (controller.Source.App.Hardware.LogSA)
            {
                foreach (ClsFuncSpecAlarm sa in controller.Source.SpecialAlarms.Nodes)
                {
                    // SingleOrDefault yields null when the alarm has no dataset and throws when it
                    // has more than one, so only alarms with exactly one dataset go further.
                    ClsSdo sdo = sa.GetAllDatasets().SingleOrDefault();
                    if (sdo != null)
                    {
                        var saIndex = 0;
                        var sdoIndex = sdo.IndexPlusOffset;
                        List<ClsLogSpecialAlarm> currentList = null;

                        // The SDO index picks the list and a 1-based position in it: index 8960
                        // gives position 1 in the first list and 8961 gives 2, while 10240 gives 1
                        // in the second list. Indexes outside both ranges leave currentList null
                        // and the alarm is dropped.
                        if (sdoIndex >= 8960 && sdoIndex < 9216)
                        {
                            saIndex = sdoIndex - 8960 + 1;
                            currentList = SpecialAlarmLists[0];
                        }
                        else if (sdoIndex >= 10240 && sdoIndex < 10496)
                        {
                            currentList = SpecialAlarmLists[1];
                            saIndex = sdoIndex - 10240 + 1;
                        }

                        if (currentList != null)
                        {
                            // The same object is stored in the list used for reading and under
                            // LogSpecialAlarms for display.
                            var newSa = new ClsLogSpecialAlarm(sa.Name, saIndex);
                            currentList.Add(newSa);
                            LogSpecialAlarms.Nodes.Add(newSa);
                        }
                    }
                }

                // Added even if no alarm qualified.
                Nodes.Add(LogSpecialAlarms);
            }

            // Inactive modules are skipped, so their IOs never appear in the tree or in any read.
            foreach (aClsModule mod in controller.Source.Hardware.GetAllModules())
            {
                if (!mod.IsActive)
                {
                    continue;
                }

                // Modules with type code 20 go to the three SPM helpers instead of the IO grouping
                // below; the continue keeps their IOs out of the IO lists.
                if (mod.ModuleTypeCode == 20)
                {
                    AddSpmNodes(mod.IOs);
                    AddCalculatedSpmNodes(mod.IOs);
                    AddSpmAdditionalInfoNodes(mod.IOs);

                    continue;
                }

                foreach (aClsIo io in mod.IOs)
                {
                    // IO channels without any functions are skipped.
                    if (io.Nodes.Count == 0)
                    {
                        continue;
                    }

                    // Variants of one kind share a group: "Digital Input STO" and "Digital CAN
                    // Input" join "Digital Inputs", each listed ampere rating joins "Digital
                    // Outputs", and both PT inputs join "Temperature Inputs"; any other name just
                    // gets an "s" appended.
                    string nodeName = io.NodeName;
                    if (io.NodeName == "Digital Input" || io.NodeName == "Digital Input STO" ||
                        io.NodeName == "Digital CAN Input")
                    {
                        nodeName = "Digital Input";
                    }

                    if (io.NodeName == "1A Digital Output" || io.NodeName == "10A Digital Output" ||
                        io.NodeName == "16A Digital Output" || io.NodeName == "0.7A Digital Output" ||
                        io.NodeName == "2A Digital Output")
                    {
                        nodeName = "Digital Output";
                    }

                    if (io.NodeName == "PT1000 Input" || io.NodeName == "PT100/1000 Input")
                    {
                        nodeName = "Temperature Input";
                    }

                    nodeName += "s";

                    TreeNode mainNode;
                    // The group is found by its Name key; a new group is only added to Nodes after
                    // its first accepted input, so a group whose inputs are all skipped never
                    // shows. Its image comes from the IO that created it.
                    if (Nodes.ContainsKey(nodeName))
                    {
                        mainNode = Nodes[nodeName];
                    }
                    else
                    {
                        mainNode = new TreeNode(nodeName)
                        {
                            Name = nodeName,
                            ImageKey = io.NodeName,
                            SelectedImageKey = io.NodeName,
                        };
                    }

                    foreach (aClsBaseFunction input in io.Nodes)
                    {
                        // Functions with Status 0 are left out of the tree and of every list.
                        if (input.Status == 0)
                        {
                            continue;
                        }

                        // The log input is attached to the group before its type is checked, so
                        // for a fit channel it sits under a group node that may never be shown.
                        var logInput = new ClsLogInput(input);
                        mainNode.Nodes.Add(logInput);

                        // Counts the child functions by kind for the tooltip only, e.g. two
                        // protections and one service give "Name:\n  2 protections\n  1 services\n
                        // 0 start checks".
                        int nProtections = 0, nServices = 0, nStartChecks = 0;
                        foreach (aClsFuncPSS function in input.Nodes)
                        {
                            if (function is ClsFuncProtection)
                            {
                                nProtections++;
                            }
                            else if (function is ClsFuncService)
                            {
                                nServices++;
                            }
                            else if (function is ClsFuncStartCheck)
                            {
                                nStartChecks++;
                            }
                        }

                        logInput.ToolTipText = $"{logInput.Text}:\n  {nProtections} protections\n  {nServices} services\n  {nStartChecks} start checks";

                        // The IO type picks the list the input is read through; when one type
                        // derives from another, the first matching case wins.
                        switch (io)
                        {
                            case aClsIoAI _io:
                                AnIns.Add(logInput);
                                break;
                            case aClsIoDI _io:
                                DigIns.Add(logInput);
                                break;
                            case ClsIoCalcIn _io:
                                CalcIns.Add(logInput);
                                break;
                            case aClsIoDO _io:
                                DigOuts.Add(logInput);
                                break;
                            case aClsIoAO _io:
                                AnOuts.Add(logInput);
                                break;
                            case ClsIoStepperMotor _io:
                                StepperMotors.Add(logInput);
                                break;
                            // The continue leaves the switch and moves on to the next function, so
                            // fit channels never reach a list and do not cause their group to be
                            // added.
                            case ClsIoFitChannel _io:
                                // Not supported
                                continue;
                            default:
                                throw new NotImplementedException($"{io.GetType()} is not supported!");
                        }

                        // Adds the group once; later inputs find it already present.
                        if (!Nodes.Contains(mainNode))
                            Nodes.Add(mainNode);
                    }
                }
            }

            // Only RTDs flagged Log are considered, and of those only ones with at least one
            // loggable parameter, except 3115, which is kept even with none.
            foreach (var rtd in controller.Source.App.RealTimeDatas)
            {
                if (rtd.Log)
                {
                    var add = new ClsLogRTD(controller, rtd);
                    if (add.N_Loggable_Parameters == 0 && add.RTD.SdoIndex != "3115")
                    {
                        continue;
                    }

                    // These three RTDs are kept only if a matching general setting holds converter
                    // setup data with Status 1; with no matching setting rtdIsActive stays false
                    // and the RTD is dropped.
                    if (rtd.SdoIndex == "3021" || rtd.SdoIndex == "3026" || rtd.SdoIndex == "3031")
                    {
                        bool rtdIsActive = false;
                        // find converter setup > active
                        foreach (ClsFuncGenSett genSetting in controller.Source.GenSettings.Nodes)
                        {
                            // The offset picks the setting index: 3021 with offset 15 searches
                            // with 5, every other case with its own offset. The index compared is
                            // 9857 plus that offset in upper-case hex, e.g. offset 5 gives 9862,
                            // text "2686".
                            int searchOffset = rtd.SdoIndex == "3021" && rtd.Offset == 15 ? 5 : rtd.Offset;
                            if (genSetting.Nodes.Count > 0 &&
                                genSetting.GenSettDef.SdoIndexWithOffset == Convert.ToString(9857 + searchOffset, 16).ToUpperInvariant())
                            {
                                // Only the first child of the matching setting is read as the
                                // converter setup, and the RTD's caption takes the setting's
                                // display name.
                                ClsSdo converterSetup = (ClsSdo)genSetting.Nodes[0];
                                telvedor.PF.Handlers.Classes.Sdo.IConverterSetupSdoData csd = new ConvertSetupSdoHandler().GetConverterSetupData(converterSetup);
                                rtdIsActive = csd.Status?.Int64Value == 1;
                                add.Sdo.Text = genSetting.GenSettDef.DispName;
                                break;
                            }
                        }

                        if (!rtdIsActive)
                        {
                            continue;
                        }
                    }

                    // Unit settings are applied and the SDO initialised only for RTDs that passed
                    // every filter.
                    LogRTDs.Add(add);

                    add.Sdo.SetUnitSettings(unitSettings);
                    add.Sdo.Init();

                    // The 3001 RTD is checked and placed first among the child nodes; all others
                    // are appended without changing Checked.
                    if (rtd.SdoIndexWithOffset == "3001")
                    {
                        add.Checked = true;
                        Nodes.Insert(0, add);
                    }
                    else
                    {
                        Nodes.Add(add);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the "SPM" group on first use and adds it at once, so it exists even when every
        /// SPM is skipped. Each SPM with nonzero status is named after its IO and recorded in SPMs
        /// and, with its current time, in lastSavedDT, keeping both in the same order.
        /// </summary>
        private void AddSpmNodes(List<aClsIo> ios)
        {
            foreach (aClsIo io in ios)
            {
                TreeNode main;
                if (Nodes.ContainsKey("SPM"))
                {
                    main = Nodes["SPM"];
                }
                else
                {
                    main = new TreeNode("SPM")
                    {
                        Name = "SPM",
                        ImageKey = io.NodeName,
                        SelectedImageKey = io.NodeName,
                    };

                    Nodes.Add(main);
                }

                foreach (aClsBaseFunction spm in io.Nodes)
                {
                    if (spm.Status == 0)
                    {
                        continue;
                    }

                    var logSpm = new ClsLogSPM(spm) { Name = io.Name };
                    main.Nodes.Add(logSpm);
                    SPMs.Add(logSpm);
                    lastSavedDT.Add(logSpm.GetTime());
                    if (!Nodes.Contains(main))
                    {
                        Nodes.Add(main);
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as AddSpmNodes under a "CalculatedSPM" group, filling CalculatedSPMs and
        /// leaving lastSavedDT untouched.
        /// </summary>
        private void AddCalculatedSpmNodes(List<aClsIo> ios)
        {
            foreach (aClsIo io in ios)
            {
                TreeNode main;
                if (Nodes.ContainsKey("CalculatedSPM"))
                {
                    main = Nodes["CalculatedSPM"];
                }
                else
                {
                    main = new TreeNode("CalculatedSPM")
                    {
                        Name = "CalculatedSPM",
                        ImageKey = io.NodeName,
                        SelectedImageKey = io.NodeName,
                    };

                    Nodes.Add(main);
                }

                foreach (aClsBaseFunction spm in io.Nodes)
                {
                    if (spm.Status == 0)
                    {
                        continue;
                    }

                    var logSpm = new ClsLogCalculatedSPM(spm) { Name = io.Name };
                    main.Nodes.Add(logSpm);
                    CalculatedSPMs.Add(logSpm);
                    if (!Nodes.Contains(main))
                    {
                        Nodes.Add(main);
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as AddSpmNodes under a "SPMAdditionalInfo" group, filling
        /// SPMAdditionalInfos.
        /// </summary>
        private void AddSpmAdditionalInfoNodes(List<aClsIo> ios)
        {
            foreach (aClsIo io in ios)
            {
                TreeNode main;
                if (Nodes.ContainsKey("SPMAdditionalInfo"))
                {
                    main = Nodes["SPMAdditionalInfo"];
                }
                else
                {
                    main = new TreeNode("SPMAdditionalInfo")
                    {
                        Name = "SPMAdditionalInfo",
                        ImageKey = io.NodeName,
                        SelectedImageKey = io.NodeName,
                    };

                    Nodes.Add(main);
                }

                foreach (aClsBaseFunction spm in io.Nodes)
                {
                    if (spm.Status == 0)
                    {
                        continue;
                    }

                    var logSpm = new ClsLogSPMAdditionalInfo(spm) { Name = io.Name };
                    main.Nodes.Add(logSpm);
                    SPMAdditionalInfos.Add(logSpm);
                    if (!Nodes.Contains(main))
                    {
                        Nodes.Add(main);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one read request covering every used input of every IO list (sub index
        /// IndexOffset + 1, so offset 0 asks sub index 1) plus the checked 3021 and 3001 RTDs with
        /// nonzero N_SI. SetIoAndMotorAnswers must be given the answers to this request, since it
        /// looks values up under the same keys.
        /// </summary>
        public ReadSdoQuestions GetIoAndMotorQuestions()
        {
            ReadSdoQuestions result = new ReadSdoQuestions();
            foreach (ClsLogInputList list in IOs)
            {
                foreach (ClsLogInput input in list.UsedInputs)
                {
                    result.AddQuestion(list.Index, (byte)(input.IndexOffset + 1));
                }
            }

            foreach (ClsLogRTD rtd in LogRTDs)
            {
                if (rtd.Checked && rtd.N_SI != 0)
                {
                    var sdoIndex = rtd.Sdo.SdoDef.IndexAsString;
                    if (sdoIndex == "3021" || sdoIndex == "3001")
                    {
                        rtd.AddToQuestion(result);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Looks up each used input's answer with the same key as the request; a missing answer
        /// adds no sample, so the sample lists of different inputs can differ in length.
        /// </summary>
        public void SetIoAndMotorAnswers(ReadSdoAnswers Answers)
        {
            foreach (ClsLogInputList list in IOs)
            {
                foreach (ClsLogInput input in list.UsedInputs)
                {
                    DWORD dwordAnswer = Answers[list.Index, (byte)(input.IndexOffset + 1)];
                    if (dwordAnswer != null)
                    {
                        input.Samples.Add(new ClsSample
                        {
                            Value = dwordAnswer.GetShort(1),
                            State = dwordAnswer.GetUshort(0)
                        });
                    }
                }
            }

            foreach (ClsLogRTD rtd in LogRTDs)
            {
                if (rtd.Checked && rtd.N_SI != 0)
                {
                    // Only 3021 and 3001 were asked for in GetIoAndMotorQuestions, so other RTDs
                    // are skipped here; each answer is interpreted into the SDO, and then one
                    // field of it (AMS or xS) is appended to logValues.
                    switch (rtd.Sdo.SdoDef.IndexAsString)
                    {
                        case "3021":
                            rtd.InterpreteAnswer(Answers);
                            rtd.logValues.Add(rtd.Sdo["AMS", true].Int64Value);
                            break;
                        case "3001":
                            rtd.InterpreteAnswer(Answers);
                            rtd.logValues.Add(rtd.Sdo["xS", true].Int64Value);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the samples of every input in the lists, used or not, and every RTD's logValues,
        /// which starts a new collection round.
        /// </summary>
        public void ResetSamples()
        {
            foreach (ClsLogInputList list in IOs)
            {
                foreach (ClsLogInput input in list)
                {
                    input.Samples.Clear();
                }
            }

            foreach (ClsLogRTD rtd in LogRTDs) { rtd.logValues.Clear(); }
        }

        /// <summary>
        /// Combines the base name, LogNr, "xx" when LogError is set, and the extension: folder
        /// "Logs", text "Unit [1]", LogNr 3, LogError true and ".txt" give "Logs\Unit (1)_3xx.txt".
        /// </summary>
        public string GetFullFileName(string logFolder, string extension)
        {
            return $"{GetBasicFileName(logFolder)}{LogNr}{(LogError ? "xx" : "")}{extension}";
        }

        public string GetBasicFileName(string logFolder)
        {
            // Square brackets in the node text become round ones and an underscore ends the
            // prefix, so all numbered files of one controller share it.
            return $@"{logFolder}\{Text.Replace('[', '(').Replace(']', ')')}_";
        }

        /// <summary>
        ///     Create new socket and loop over all PSS and refresh them
        /// </summary>
        private async Task RefreshAllPSSAsync()
        {
            // Builds its own sender aimed at this controller through its network card instead of
            // taking one from the caller.
            Mk5UdpSender udpSender = new Mk5UdpSender();
            udpSender.ControllerIP = IpAddress;
            udpSender.NetworkCardIP = NetworkCardIp;

            foreach (ClsLogPssList listPSS in PssLists)
            {
                // Empty lists are skipped; each other list is read with one message that asks one
                // sub index per entry.
                if (listPSS.Count == 0) { continue; }
                Mk5UdpMessage msgToSend = new Mk5UdpMessage();
                msgToSend.SetDataHeader(ePsiFunc.Question, udpSender.SequenceNumber++, eACFunc.read, 0,
                    (ushort)listPSS.Count);
                foreach (ClsLogPss logPss in listPSS)
                {
                    // Status is set to 0xFFFF before the read, so an entry with no matching answer
                    // record keeps 0xFFFF instead of an old value.
                    logPss.Status = 0xFFFF;
                    msgToSend.Add(listPSS.SdoIndex, logPss.SubIndex);
                }

                Mk5UdpMessage answer = await udpSender.SendReceiveDataAsync(msgToSend);
                // With no answer at all the loop stops, so this list keeps 0xFFFF and the lists
                // after it keep their earlier statuses.
                if (answer == null)
                {
                    break;
                }

                foreach (ClsLogPss logPss in listPSS)
                {
                    Mk5SDORecord ans =
                        answer.Records?.FirstOrDefault(r => r.wIndex == listPSS.SdoIndex && r.SubIndex == logPss.SubIndex);
                    if (ans != null)
                    {
                        logPss.Status = ans.UInt16Data;
                    }
                }
            }
        }

        /// <summary>
        /// Reads every checked RTD with nonzero N_SI, one after another, through the caller's
        /// sender.
        /// </summary>
        public async Task RefreshAllRTDAsync(Mk5UdpSender udpSender)
        {
            foreach (ClsLogRTD rtd in LogRTDs)
            {
                if (rtd.Checked && rtd.N_SI != 0)
                {
                    await rtd.ReadFromControllerAsync(0, udpSender);
                }
            }
        }

        /// <summary>
        /// Strips a leading scale factor from a unit. The candidates are 0.1, 0.01 and 0.001 as
        /// text, with any comma turned into a dot, tried in that order: "0.1 bar" gives "bar". A
        /// null or empty unit is returned as is, and so is a unit that contains the factor without
        /// a following space, since Replace then finds nothing.
        /// </summary>
        public static string GetBaseUnit(string usedUnit)
        {
            if (!string.IsNullOrEmpty(usedUnit))
            {
                for (var i = 0; i < 3; i++)
                {
                    string units = Convert.ToString(0.1 / Math.Pow(10, i)).Replace(',', '.');
                    if (usedUnit.Contains(units))
                    {
                        return usedUnit.Replace(units + " ", "");
                    }
                }
            }

            return usedUnit;
        }
        
        /// <summary>
        /// Reads two sub indexes per SPM, status first and schedule second, in one message. Each
        /// SPM adds four or five header columns and as many row cells.
        /// </summary>
        public async Task LogSPMAsync(Mk5UdpSender udpSender, StringBuilder header, StringBuilder row, bool logStatus)
        {
            var msgToSend = new Mk5UdpMessage();
            // SequenceNumber is incremented per message so successive requests on one sender carry
            // distinct numbers.
            msgToSend.SetDataHeader(ePsiFunc.Question, udpSender.SequenceNumber++, eACFunc.read, 0, (ushort)(SPMs.UsedSPMs.Count * 2));
            foreach (ClsLogSPM spm in SPMs.UsedSPMs) // In order to get the peak correctly we need to first call the status and then the peak
            {
                msgToSend.Add(SPMs.Index, (byte)spm.SubIndex);
                msgToSend.Add(SPMs.Index, (byte)(spm.SubIndex + 1));
            }
            // A null answer makes every record lookup below null, so each SPM then gets
            // placeholder cells.
            Mk5UdpMessage answer = await udpSender.SendReceiveDataAsync(msgToSend);

            foreach (ClsLogSPM logSPM in SPMs.UsedSPMs) // In order to get the peak correctly we need to first call the status and then the peak
            {
                // Records are matched by SDO index and sub index, not by position, so the order of
                // the answer does not matter.
                Mk5SDORecord record = answer?.Records?.FirstOrDefault(r => r.wIndex == SPMs.Index && r.SubIndex == logSPM.SubIndex);
                Mk5SDORecord schedule = answer?.Records?.FirstOrDefault(r => r.wIndex == SPMs.Index && r.SubIndex == logSPM.SubIndex + 1);

                if (logStatus)
                    header.Append($"{logSPM.Text} - Status\t");
                header.Append($"      - Peak (dBmsv)\t");
                header.Append($"      - Carpet (dBcsv)\t");
                header.Append($"      - Date\t");
                header.Append($"      - Time\t");
                // When either record is missing, one "/" placeholder per header column keeps the
                // row aligned with the header.
                if (record == null || schedule == null)
                {
                    if (logStatus)
                        row.Append("/\t");
                    row.Append($@"/	/	/	/	");
                }
                else
                {
                    // Status is always stored, but carpet (byte 2), peak (byte 3) and time are
                    // updated only when bit 8 (value 256) of the status is set; otherwise the row
                    // repeats the SPM's previously stored peak, carpet and time.
                    logSPM.Status = record.UInt16Data;
                    // Do not set any carpet/peak values when read failure was detected! --> Try again next logging cycle
                    if ((logSPM.Status & (1 << 8)) == (1 << 8))
                    {
                        logSPM.Carpet = record.byteValues[2];
                        logSPM.Peek = record.byteValues[3];
                        logSPM.Time = schedule.UInt32Data;
                    }
                    
                    if (logStatus)
                        row.Append($"{logSPM.GetStatusString()}\t");
                    row.Append($"{logSPM.Peek}\t");
                    row.Append($"{logSPM.Carpet}\t");
                    // Date and time are written as two separate cells, formatted yyyy/MM/dd and
                    // HH:mm:ss.
                    row.Append($@"{logSPM.GetTime().ToString("yyyy/MM/dd")}	");
                    row.Append($@"{logSPM.GetTime().ToString("HH:mm:ss")}	");
                }
            }
        }

        /// <summary>
        /// Reads carpet at SubIndex and peak at SubIndex + 1 in one message, and writes five header
        /// columns per calculated SPM: its text, then carpet, carpet status, peak and peak status.
        /// </summary>
        public async Task LogCalculatedSPMAsync(Mk5UdpSender udpSender, StringBuilder header, StringBuilder row)
        {
            var msgToSend = new Mk5UdpMessage();
            msgToSend.SetDataHeader(ePsiFunc.Question, udpSender.SequenceNumber++, eACFunc.read, 0, (ushort)(CalculatedSPMs.UsedCalculatedSPMs.Count * 2));
            foreach (ClsLogCalculatedSPM spm in CalculatedSPMs.UsedCalculatedSPMs)
            {
                msgToSend.Add(CalculatedSPMs.Index, (byte)spm.SubIndex);
                msgToSend.Add(CalculatedSPMs.Index, (byte)(spm.SubIndex + 1));
            }
            Mk5UdpMessage answer = await udpSender.SendReceiveDataAsync(msgToSend);

            foreach (ClsLogCalculatedSPM logCalculatedSPM in CalculatedSPMs.UsedCalculatedSPMs)
            {
                Mk5SDORecord carpetRecord = answer?.Records?.FirstOrDefault(r => r.wIndex == CalculatedSPMs.Index && r.SubIndex == logCalculatedSPM.SubIndex);
                Mk5SDORecord peakRecord = answer?.Records?.FirstOrDefault(r => r.wIndex == CalculatedSPMs.Index && r.SubIndex == logCalculatedSPM.SubIndex + 1);

                header.Append($"{logCalculatedSPM.Text}\t");
                header.Append($"      - Carpet (dBcsv)\t");
                header.Append($"      - Carpet Status\t");
                header.Append($"      - Peak (dBmsv)\t");
                header.Append($"      - Peak Status\t");
                if (carpetRecord == null || peakRecord == null)
                {
                    row.Append($@"/	/	/	/	/	");
                }
                else
                {
                    // Each value comes from UInt16DataLeft cut to a byte, and each status from
                    // UInt16Data turned into bit names through the "IO Status SPM" bit coding.
                    logCalculatedSPM.Carpet = (byte)carpetRecord.UInt16DataLeft;
                    logCalculatedSPM.CarpetStatus = Controller.Source.App.Dc5.BitCodings["IO Status SPM", 100].GetBitNamesForValue(carpetRecord.UInt16Data);
                    logCalculatedSPM.Peak = (byte)peakRecord.UInt16DataLeft;
                    logCalculatedSPM.PeakStatus = Controller.Source.App.Dc5.BitCodings["IO Status SPM", 100].GetBitNamesForValue(peakRecord.UInt16Data);

                    // The empty first cell sits under the SPM's text column, keeping five cells
                    // per SPM, as in the failure branch.
                    row.Append($"\t");
                    row.Append($"{logCalculatedSPM.Carpet}\t");
                    row.Append($@"{logCalculatedSPM.CarpetStatus}	");
                    row.Append($@"{logCalculatedSPM.Peak}	");
                    row.Append($@"{logCalculatedSPM.PeakStatus}	");
                }
            }
        }

        /// <summary>
        /// Reads one record per used additional-info entry and writes three columns for each: a
        /// name column and the initial carpet and peak values.
        /// </summary>
        public async Task LogSPMAdditionalInfoAsync(Mk5UdpSender udpSender, StringBuilder header, StringBuilder row)
        {
            var msgToSend = new Mk5UdpMessage();
            msgToSend.SetDataHeader(ePsiFunc.Question, udpSender.SequenceNumber++, eACFunc.read, 0, (ushort)SPMAdditionalInfos.Count);
            foreach (ClsLogSPMAdditionalInfo spmAdditionalInfo in SPMAdditionalInfos.UsedSPMAdditionalInfos)
            {
                msgToSend.Add(SPMAdditionalInfos.Index, (byte)spmAdditionalInfo.SubIndex);
            }
            Mk5UdpMessage answer = await udpSender.SendReceiveDataAsync(msgToSend);

            foreach (ClsLogSPMAdditionalInfo logSPMAdditionalInfo in SPMAdditionalInfos.UsedSPMAdditionalInfos)
            {
                Mk5SDORecord record = answer?.Records?.FirstOrDefault(r => r.wIndex == SPMAdditionalInfos.Index && r.SubIndex == logSPMAdditionalInfo.SubIndex);
                header.Append($"{logSPMAdditionalInfo.Text}\t");
                header.Append($"      - Carpet Initial Value (dBcsv)\t");
                header.Append($"      - Peak Initial Value (dBmsv)\t");
                if (record == null)
                {
                    row.Append($@"/	/	/	");
                }
                else
                {
                    // Both values come from one record: carpet from UInt16Data and peak from
                    // UInt16DataLeft, each cut to a byte.
                    logSPMAdditionalInfo.CarpetInitialValue = (byte)record.UInt16Data;
                    logSPMAdditionalInfo.PeakInitialValue = (byte)record.UInt16DataLeft;

                    // Empty cell under the name column, so the row matches the three header
                    // columns.
                    row.Append($"\t");
                    row.Append($"{logSPMAdditionalInfo.CarpetInitialValue}\t");
                    row.Append($"{logSPMAdditionalInfo.PeakInitialValue}\t");
                }
            }
        }

        /// <summary>
        /// Reads two participant counts, each from byte 1 of the first record of a one-sub-index
        /// read at 10016 and at 10032. It then writes one column per participant from the RTD's
        /// visual parameters: the first count takes parameters whose name contains "Compressor",
        /// and the second count takes those containing "Dryer".
        /// </summary>
        public async Task LogESCounters(Mk5UdpSender udpSender, ClsLogRTD logRTD, StringBuilder header, StringBuilder row)
        {
            Mk5SDORecord record = (await udpSender.ReadSubIndexAsync(10016, 1))?.Records?.FirstOrDefault();
            byte? activeParticipants = record?.byteValues[1];

            record = (await udpSender.ReadSubIndexAsync(10032, 1))?.Records?.FirstOrDefault();
            byte? maxParticipants = record?.byteValues[1];

            var allVisPars = logRTD.Sdo.Visuals.GetAllVisPars();

            var busyVisPars = logRTD.Sdo.Visuals.GetAllVisPars()
                .Where(x => x.Name.Contains("Compressor"))
                .ToArray();

            // If a read failed, the count is null, the comparison i < null is false, and no
            // columns are added for it. Each header gets the short unit in brackets when the
            // parameter has a display unit.
            for (var i = 0; i < activeParticipants; i++)
            {
                string append = string.IsNullOrEmpty(busyVisPars[i].GetDispUnit()) ? string.Empty : " (" + ClsUnitDef2.GetShortType(busyVisPars[i].GetDispUnit()) + ")";

                header.Append($"{logRTD.Text} > {busyVisPars[i].Name}{append}\t");
                row.Append($"{busyVisPars[i].GetDispText()}\t");
            }

            var activeCompressors = logRTD.Sdo.Visuals.GetAllVisPars()
                .Where(x => x.Name.Contains("Dryer"))
                .ToArray();

            for (var i = 0; i < maxParticipants; i++)
            {
                string append = string.IsNullOrEmpty(activeCompressors[i].GetDispUnit()) ? string.Empty : " (" + ClsUnitDef2.GetShortType(activeCompressors[i].GetDispUnit()) + ")";

                header.Append($"{logRTD.Text} > {activeCompressors[i].Name}{append}\t");
                row.Append($"{activeCompressors[i].GetDispText()}\t");
            }
        }

        /// <summary>
        /// When logPSS is set, PSS statuses are refreshed first so the PSS cells written after each
        /// input are current. Each used-input list is then read in one message; for each input the
        /// row gets the value, the optional status and the matching PSS statuses, while the header
        /// gets the same columns, so header and row stay aligned.
        /// </summary>
        public async Task LogAllIOAndPSSAsync(Mk5UdpSender udpSender, StringBuilder header, StringBuilder row, 
            bool logPSS, bool logStatus, ClsUnitSettings unitSettings)
        {
            if (logPSS) await RefreshAllPSSAsync();
            foreach (ClsLogInputList logInputList in IOs)
            {
                if (logInputList.UsedInputs.Count == 0)
                {
                    continue;
                }

                var msgToSend = new Mk5UdpMessage();
                msgToSend.SetDataHeader(ePsiFunc.Question, udpSender.SequenceNumber++, eACFunc.read, 0,
                    (ushort)logInputList.UsedInputs.Count);
                foreach (ClsLogInput input in logInputList.UsedInputs)
                {
                    msgToSend.Add(logInputList.Index, (byte)(input.IndexOffset + 1));
                }

                Mk5UdpMessage answer = await udpSender.SendReceiveDataAsync(msgToSend);

                foreach (ClsLogInput logInput in logInputList.UsedInputs)
                {
                    // Find the response
                    Mk5SDORecord response = answer?.Records?.FirstOrDefault(r =>
                        r.wIndex == logInputList.Index && r.SubIndex == logInput.IndexOffset + 1);

                    // The display unit is the unit settings' replacement for the input's base
                    // unit, falling back to the internal unit; digital functions with no unit are
                    // labelled Open/Closed.
                    var displayUnit = unitSettings.GetNewUnit(ClsUnitDef2.GetUnitBase(logInput.InternalUnit));
                    if (string.IsNullOrEmpty(displayUnit))
                    {
                        displayUnit = logInput.InternalUnit;
                    }

                    string unit = "";
                    if (!string.IsNullOrEmpty(displayUnit))
                    {
                        unit = " (" + ClsUnitDef2.GetShortType(displayUnit) + ")";
                    }
                    else if (logInput.BaseFunction is ClsBFDigIn || logInput.BaseFunction is ClsBFDigOut)
                    {
                        unit = " (Open/Closed)";
                    }

                    if (response != null)
                    {
                        // The value uses Int16DataLeft and the status UInt16Data; the value is
                        // converted from the internal unit to the display unit before it is
                        // written.
                        logInput.Value = response.Int16DataLeft;
                        logInput.Status = response.UInt16Data;
                        var convertedValue = logInput.BaseFunction.Dataset.SdoDef.Dc5.UnitDefs.Convert(logInput.InternalUnit, displayUnit, logInput.Value);
                        var status = logInput.Status;
                        row.Append($"{convertedValue}\t{(logStatus ? $"{status}\t" : "")}");
                    }
                    else
                    {
                        // A missing answer still writes empty cells for value and status so the
                        // columns line up.
                        row.Append("\t" + (logStatus ? "\t" : ""));
                    }

                    string name;
                    try
                    {
                        // The header name comes from the dataset's Name_MPL text, or from the
                        // function text if that lookup throws.
                        name = logInput.BaseFunction.Dataset["Name_MPL", false].Visual.GetDispText();
                    }
                    catch (Exception)
                    {
                        name = logInput.BaseFunction.Text;
                    }

                    header.Append($"{name}{unit}\t");
                    if (logStatus)
                        header.Append($"{name} (Status)\t");
                    if (!logPSS)
                    {
                        continue;
                    }

                    // Every PSS in every list whose MPL equals the input's adds one status cell
                    // and one "name > text" header column, in PssLists order.
                    foreach (ClsLogPssList pssList in PssLists)
                    {
                        foreach (ClsLogPss pss in pssList)
                        {
                            if (pss.MplNumber != logInput.BaseFunction.MPLNumber)
                            {
                                continue;
                            }

                            row.Append($"{pss.Status}\t");
                            header.Append($"{name} > {pss.Text}\t");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a list of all used IO's and their values
        /// </summary>
        public async Task<List<ClsLoggedIO>> LogAllIOsAsync(ClsUnitSettings unitSettings, ushort indexOffset = 0, Mk5UdpSender udpSender = null)
        {
            // Without a sender, one is created from this controller's addresses.
            if (udpSender == null)
            {
                udpSender = new Mk5UdpSender();
                udpSender.ControllerIP = IpAddress;
                udpSender.NetworkCardIP = NetworkCardIp;
            }

            var loggedIOs = new List<ClsLoggedIO>();
            foreach (ClsLogInputList logInputList in IOs)
            {
                if (logInputList.UsedInputs.Count == 0)
                {
                    continue;
                }

                var msgToSend = new Mk5UdpMessage();
                msgToSend.SetDataHeader(
                    ePsiFunc.Question, udpSender.SequenceNumber,
                    eACFunc.read, 0, (ushort)logInputList.Count
                );

                foreach (ClsLogInput input in logInputList.UsedInputs)
                {
                    // indexOffset is added to every list index, both in the request and in the
                    // match below, e.g. list index 12290 with offset 16 asks for and matches index
                    // 12306.
                    msgToSend.Add((ushort)(logInputList.Index + indexOffset), (byte)(input.IndexOffset + 1));
                }

                Mk5UdpMessage answer = await udpSender.SendReceiveDataAsync(msgToSend);

                foreach (ClsLogInput logInput in logInputList.UsedInputs)
                {
                    // Find the response
                    Mk5SDORecord response = answer?.Records?.FirstOrDefault(r =>
                        r.wIndex == (ushort)(logInputList.Index + indexOffset) &&
                        r.SubIndex == (byte)(logInput.IndexOffset + 1));

                    // Inputs without an answer are left out of the result, so it can be shorter
                    // than the list of used inputs.
                    if (response != null)
                    {
                        // DispUnit is empty for inputs without an internal unit and the mapped
                        // unit otherwise; if it is still empty, the unit of the "Minimum Range"
                        // visual is tried next.
                        var loggedIO = new ClsLoggedIO()
                        {
                            InternalValue = response.Int16DataLeft,
                            Status = response.UInt16Data,
                            Name = logInput.BaseFunction.Text,
                            InternalUnit = logInput.InternalUnit,
                            DispUnit = string.IsNullOrEmpty(logInput.InternalUnit)
                                ? ""
                                : unitSettings.GetNewUnit(ClsUnitDef2.GetUnitBase(logInput.InternalUnit)),
                            MPLNumber = logInput.BaseFunction.MPLNumber,
                        };

                        if (string.IsNullOrEmpty(loggedIO.DispUnit))
                        {
                            loggedIO.DispUnit = logInput.BaseFunction.Dataset[
                                "Minimum Range", false]?.Visual?.GetDispUnit();
                        }

                        // For digital functions, DispValue is the open text when the raw value is
                        // 0 and the closed text otherwise, and DispUnit becomes "open text /
                        // closed text"; each formatted text stays null when its SDO is missing.
                        if (logInput.BaseFunction is ClsBFDigIn || logInput.BaseFunction is ClsBFDigOut)
                        {
                            // Try and fetch the true or false text, but by default use "on" or "off"
                            var sdoOito = logInput.BaseFunction.Dataset[
                                loggedIO.InternalValue == 0 ? "DIGSN_Seq_Open" : "DIGSN_Seq_Closed", false];

                            var sdoOpenText = logInput.BaseFunction.Dataset["DIGSN_Seq_Open", false];
                            var sdoClosedText = logInput.BaseFunction.Dataset["DIGSN_Seq_Closed", false];

                            if (sdoOito != null) loggedIO.DispValue = sdoOito.Value.ToString();
                            if (sdoOpenText != null) loggedIO.DigOpenText = Convert2.ToCoreFD(sdoOpenText.Value.ToString());
                            if (sdoClosedText != null) loggedIO.DigClosedText = Convert2.ToCoreFD(sdoClosedText.Value.ToString());
                            // Only outputs read "Invert Output"; an Int64Value of 1 marks the
                            // output as inverted.
                            if (logInput.BaseFunction is ClsBFDigOut)
                            {
                                // Get the output are inverted
                                // 0 = Normal
                                // 1 = Inverted
                                var sdoInvert = logInput.BaseFunction.Dataset["Invert Output", true];

                                loggedIO.InvertedOutput = sdoInvert.Int64Value == 1 ? true : false;
                            }

                            loggedIO.DispUnit = $"{loggedIO.DigOpenText} / {loggedIO.DigClosedText}";
                        }
                        else
                        {
                            // Other inputs convert the raw value from the internal unit to
                            // DispUnit.
                            loggedIO.DispValue = logInput.BaseFunction.Dataset.SdoDef.Dc5.UnitDefs.Convert(
                                    logInput.InternalUnit, loggedIO.DispUnit, loggedIO.InternalValue)
                                .ToString();
                        }

                        // The checks run in sequence, so a later matching type overwrites an
                        // earlier one, and a function matching none leaves IOType null.
                        if (logInput.BaseFunction is ClsBFDigIn) loggedIO.IOType = "DigIn";
                        if (logInput.BaseFunction is ClsBFDigOut) loggedIO.IOType = "DigOut";
                        if (logInput.BaseFunction is aClsBFAI) loggedIO.IOType = "AnIn";
                        if (logInput.BaseFunction is aClsBFCAI) loggedIO.IOType = "CAnIn";
                        if (logInput.BaseFunction is aClsBFAO) loggedIO.IOType = "AnOut";
                        if (logInput.BaseFunction is ClsBFStepperMotorPercentage) loggedIO.IOType = "StepperMotorPercentage";

                        loggedIOs.Add(loggedIO);
                    }
                }
            }

            return loggedIOs;
        }

        /// <summary>
        /// Plain result record for one read IO: raw and display value and unit, status, MPL, type
        /// label and, for digital ones, the open and closed texts and output inversion.
        /// </summary>
        public class ClsLoggedIO
        {
            public string Name;
            public string InternalUnit;
            public string DispUnit;
            public short InternalValue;
            public string DispValue;
            public ushort Status;
            public ushort MPLNumber;
            public string IOType;
            public string DigOpenText, DigClosedText;
            public bool InvertedOutput;
        }

        /// <summary>
        /// Reads all counter values in one call, rounds them and appends one column per counter to
        /// the given builders, which are also returned. An empty or missing answer is an error: the
        /// header gets "Counters" and an exception is thrown whose message depends on the
        /// controller's main loop status.
        /// </summary>
        public async Task<(StringBuilder, StringBuilder)> LogAllCountersAsync(Mk5UdpSender udpSender, StringBuilder header, StringBuilder row)
        {
            var answer = await CounterValues.FromControllerAsync(udpSender, App);

            if (answer == null || answer.Count == 0)
            {
                header.Append("Counters\t");

                // This is considered as a serious error so we check the
                // what if machine status and return an appropriate error.

                eMk5MainLoop status = await udpSender.GetStatusAsync();
                if (status == eMk5MainLoop.Operative)
                {
                    throw new Exception("No Counters Found");
                }
                else
                {
                    throw new Exception($"No counters if machine status: {status}");
                }
            }

            answer.RoundCounterValues(Controller.Source.App);
            foreach (KeyValuePair<ushort, CounterValue> c in answer)
            {
                ushort counterMpl = c.Key;

                // Samples string needs to be ignored for logging purposes
                if (ClsSdo.IsInRange(counterMpl, "ADA", 6)) { continue; }

                // Each remaining MPL must be known to App, or an exception stops the logging.
                ClsAppCounter logCounter = App.Counters.GetCounter(counterMpl);
                if (logCounter == null)
                {
                    throw new Exception($"Counter not supported in App!" +
                                        $"\nApp = {App}" +
                                        $"\nMpl = {counterMpl}");
                }

                // Get the name of the counter in order to make an retreivable header
                var name = logCounter.Counter.Name;
                // The name falls back to the counter's own Name when no text is found or the
                // lookup throws.
                try
                {
                    ClsText t = Controller.Source.AppSettings.Cores.Tc5.Texts(Controller.Source.TextType)[
                        Controller.Source.AppSettings.EditLanguage,
                        "COUNT", counterMpl];

                    if (t != null)
                    {
                        name = t.Text;
                    }
                }
                catch { }

                // The value needs to be the counters current value
                object totalValue = logCounter.Counter.GetDispValue(c.Value.Value);
                // Counters in a percentage group log their percentage value as an unsigned integer
                // with a (%) header; all others log the display value with the counter's display
                // unit.
                if (logCounter.PercentageGroup != null)
                {
                    // In case of a percentage value

                    totalValue = (uint)c.Value.PctValue;
                    header.Append($"{name} (%)\t");
                }
                else
                {
                    header.Append($"{name} ({logCounter.Counter.DisplayUnit})\t");
                }

                row.Append($"{totalValue}\t");
            }

            return (header, row);
        }

        /// <summary>
        /// Get the values of all IData variables with SDO 3014
        /// </summary>
        public async Task<(StringBuilder, StringBuilder)> LogAllIDatasAsync(Mk5UdpSender udpSender, StringBuilder header, StringBuilder row)
        {
            // One message asks for sub indexes 1 up to IDatas.Count of this index.
            const ushort rtdIxIData = 0x3014;

            var command = new Mk5UdpMessage();
            command.SetDataHeader(ePsiFunc.Question, udpSender.SequenceNumber, eACFunc.read, 0, 100);
            for (byte i = 1; i <= App.IDatas.Count; i++)
            {
                command.Add(rtdIxIData, i);
            }

            Mk5UdpMessage Answer = await udpSender.SendReceiveDataAsync(command);

            // Records are paired with IDatas by position: idataNr advances on every record of this
            // index, so a record with an error code still uses up its IData and writes no cell,
            // and records beyond IDatas.Count are ignored.
            if (Answer != null && Answer.RecordsAreUsable)
            {
                var idataNr = 0;
                foreach (Mk5SDORecord record in Answer.Records)
                {
                    if (record.sIndex == rtdIxIData.ToString("X2") && idataNr < App.IDatas.Count)
                    {
                        if (record.sErrorCode == "00")
                        {
                            ClsIDataDef idataDef = App.IDatas[idataNr].IData;

                            var name = $"IData {idataDef.Mpl}";
                            try
                            {
                                ClsText t = Controller.Source.AppSettings.Cores.Tc5.Texts(Controller.Source.TextType)[
                                    Controller.Source.AppSettings.EditLanguage, "IDATA", idataDef.Mpl];

                                // A null text gives "Unknown IData", while a lookup exception
                                // keeps the "IData <mpl>" name.
                                name = t == null ? "Unknown IData" : t.Text;
                            }
                            catch { }

                            // Discrete IDatas get no unit in their header.
                            header.Append(name +
                                          (idataDef.Discrete ? "\t" : $" ({idataDef.GetInternalUnitString(idataDef.bInternalUnit)})\t"));
                            // If formatting throws Core5Exception, its message is shown in a
                            // message box and an empty cell keeps the row aligned.
                            try
                            {
                                row.Append($"{idataDef.GetDispValue(record.Int32Data)}\t");
                            }
                            catch (Core5Exception ex)
                            {
                                MessageBox.Show(ex.Message);
                                row.Append("\t");
                            }
                        }

                        idataNr++;
                    }
                }
            }

            return (header, row);
        }
        
        /// <summary>
        /// Reads each non-empty special alarm list in one message covering its used alarms and
        /// writes one status column per alarm; a missing answer gives an empty cell. The same
        /// builders are returned.
        /// </summary>
        public async Task<(StringBuilder, StringBuilder)> LogUsedSpecialAlarmsAsync(Mk5UdpSender udpSender, StringBuilder header, StringBuilder row)
        {
            foreach (ClsLogSpecialAlarmList list in SpecialAlarmLists)
            {
                if (list.Count == 0)
                {
                    continue;
                }

                Mk5UdpMessage msgToSend = new Mk5UdpMessage();
                msgToSend.SetDataHeader(ePsiFunc.Question, udpSender.SequenceNumber, eACFunc.read, 0, (ushort)list.UsedSpecialAlarms.Count );

                foreach (ClsLogSpecialAlarm sa in list.UsedSpecialAlarms)
                {
                    msgToSend.Add(list.Index, (byte)sa.SubIndex);
                }

                var answer = await udpSender.SendReceiveDataAsync(msgToSend);

                foreach (ClsLogSpecialAlarm logSpecialAlarm in list.UsedSpecialAlarms)
                {
                    Mk5SDORecord response = answer?.Records?.FirstOrDefault(r =>
                        r.wIndex == list.Index && r.SubIndex == (byte)logSpecialAlarm.SubIndex);

                    if (response != null)
                    {
                        logSpecialAlarm.Status = response.UInt16Data;
                        row.Append($"{logSpecialAlarm.Status}\t");
                    }
                    else
                    {
                        row.Append("\t");
                    }

                    header.Append($"{logSpecialAlarm.Name} (Status)\t");
                }
            }

            return (header, row);
        }

        /// <summary>
        /// Delegates to the application's hardware description.
        /// </summary>
        public bool HasInternalClock()
        {
            return Controller.Source.App.Hardware.HasInternalClock();
        }
    }
}
