/*
 * Parses one object-dictionary record from a binary stream and turns it into a configured Sdo
 * attached to the right place in the source's function tree. The constructor reads a 4-byte header
 * holding a word count and an index, followed by the payload. A later call to one of the two
 * CreateAndAddSdo overloads finds a definition for the index through an ordered chain of lookups.
 * It then builds or reuses an Sdo, fills it from the payload and hooks it under its parent
 * function, base function or IO. The overloads differ in building from a text table or from a
 * resource memory with a free-CSI list, and each instance may create its Sdo only once.
 */
using telvedor.Ixnera;
using telvedor.PF.Functions;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace telvedor.Fsp
{
    /// <summary>
    /// Holds one raw record together with the Sdo and definition built from it. Parent gives access
    /// to the source, hardware and application objects used throughout resolution.
    /// </summary>
    public class ClsOdSdo
    {
        /// <summary>
        /// Index taken from the header's second UInt16; all range checks in this class compare
        /// against this numeric value.
        /// </summary>
        internal UInt16 IndexWithOffset { get; private set; }
        /// <summary>
        /// Uppercase hexadecimal text of IndexWithOffset without leading zeros, e.g. 0x27F3 gives
        /// "27F3"; it is the key for string lookups and error messages.
        /// </summary>
        public string sIndexWithOffset { get { return Convert.ToString(IndexWithOffset, 16).ToUpperInvariant(); } }
        /// <summary>
        /// Payload size in 4-byte words, not bytes: Length 3 means 12 payload bytes follow the
        /// header.
        /// </summary>
        internal UInt16 Length { get; private set; }
        /// <summary>
        /// Payload without the header; the Comment case in GetSpecificSdoDef replaces it with an
        /// empty array, so nothing is read into that Sdo.
        /// </summary>
        public byte[] DataBytes { get; set; }
        /// <summary>
        /// Header plus payload exactly as read, Length * 4 + 4 bytes long.
        /// </summary>
        internal byte[] OdData { get; private set; }

        internal ClsOdFile Parent { get; private set; }

        /// <summary>
        /// Reached through Parent, which the constructor sets before anything else, so every lookup
        /// depends on a valid parent source.
        /// </summary>
        private ClsApp App { get { return Parent.Mk5Source.App; } }

        internal aClsMk5Source Mk5Src { get { return Parent.Mk5Source; } }

        /// <summary>
        /// Stays null until a CreateAndAddSdo call assigns it; once it is set, any further
        /// CreateAndAddSdo call throws.
        /// </summary>
        public ClsSdo Sdo { get; private set; }

        /// <summary>
        /// Set during resolution and read by GetPSSFunction and
        /// AddProtectionFunctionToBaseFunction, so those two must run only after it is assigned.
        /// </summary>
        public ClsSdoDef SdoDef { get; private set; }

        /// <summary>
        /// Reads the header and then Length * 4 payload bytes from the stream's current position,
        /// advancing the position by the whole record so consecutive records can be read one after
        /// another.
        /// </summary>
        public ClsOdSdo(ClsOdFile _Parent, System.IO.Stream _OdStream)
        {
            Parent = _Parent;

            // At least 4 bytes must remain for the header; otherwise a message is shown and the
            // constructor returns with Length, DataBytes and OdData unset.
            if (_OdStream.Position + 4 > _OdStream.Length)
            {
                MessageBox.Show("ClsSdoOd.Error 1");
                return;
            }

            byte[] Param = new byte[4];

            // Header layout: bytes 0-1 are the word count and bytes 2-3 the index, both decoded by
            // BitConverter in platform byte order.
            _OdStream.Read(Param, 0, 4);
            Length = BitConverter.ToUInt16(Param, 0);
            IndexWithOffset = BitConverter.ToUInt16(Param, 2);

            // Compares the record size with the length of the whole stream; on failure a message
            // is shown and DataBytes stays null.
            if (Length * 4 + 4 > _OdStream.Length)
            {
                MessageBox.Show("ClsSdoOd.Error 2: Sdo Length error");
                return;
            }

            DataBytes = new byte[Length * 4];

            _OdStream.Read(DataBytes, 0, Length * 4);

            // Rebuilds the complete record, header first and payload after: Length 2 gives a
            // 12-byte array with the payload at offsets 4 to 11.
            OdData = new byte[Length * 4 + 4];
            Buffer.BlockCopy(Param, 0, OdData, 0, 4);
            Buffer.BlockCopy(DataBytes, 0, OdData, 4, Length * 4);

        }
        /// <summary>
        /// Chooses the function object for a protection/service record from the Control Type byte,
        /// whose position in the payload comes from SdoDef. Value 0 yields a new protection
        /// function, 1 a new service function, and any other value throws with the index in the
        /// message.
        /// </summary>
        private IFunctionOrBaseFunction GetPSSFunction()
        {
            byte controlType = DataBytes[SdoDef.ParamInfos["Control Type"].GetDlAddress()];           

            switch (controlType)
            {
                case 0x00: // Protectiondataset
                    {
                        return new ClsFuncProtection("Protection", Mk5Src);
                    }
                case 0x01: // Servicedataset
                    {
                        return new ClsFuncService("Service", Mk5Src);
                    }
                default:
                    throw new Core5Exception(string.Format("{0} is an invalid value for 'Control Type' of Analog Protection/Service\nIndex = {1}", controlType, sIndexWithOffset));
            }
        }
        /// <summary>
        /// Maps the index to a protection/service definition through three ordered ranges: analog,
        /// digital and FIT channel. It returns null when none matches, and the caller then moves on
        /// to the start-check lookup.
        /// </summary>
        private ClsSdoDef GetProtectionSdoDefinition()
        {
            if (ClsSdo.IsInRange(IndexWithOffset, "2170", 0x100))
            {
                return App.Hardware.GetAnaProtServ();
            } // Analog Protection/Service
            else if (ClsSdo.IsInRange(IndexWithOffset, "2270", 0x50))
            {
                return App.Hardware.GetDigiProtServ();
            } // Digital Protection/Service
            else if (ClsSdo.IsInRange(IndexWithOffset, "2970", 0x10))
            {
                return App.Hardware.GetFITChannelProtection();
            } // FIT Channel Protection

            return null;
        }
        /// <summary>
        /// Only protection, service and start-check functions are attached here; null and any other
        /// type pass through without effect. A UInt16 read from the payload near the Input
        /// Reference address is matched against each base function's ReferenceNumber, and the
        /// function node is added under the first match.
        /// </summary>
        private void AddProtectionFunctionToBaseFunction(IFunctionOrBaseFunction functionToAdd)
        {
            if (functionToAdd is ClsFuncProtection || functionToAdd is ClsFuncService || functionToAdd is ClsFuncStartCheck)
            {
                aClsBaseFunction bf = (functionToAdd as aClsFuncPSS).BF;
                bool Found = false;

                int inputReferenceAddress = SdoDef.ParamInfos["Input Reference"].GetDlAddress();

                // Reads two bytes starting one before the parameter's address, e.g. address 5
                // reads bytes 4 and 5.
                UInt16 SearchValue = BitConverter.ToUInt16(DataBytes, inputReferenceAddress - 1);

                foreach (aClsBaseFunction baseFunction in Mk5Src.Hardware.GetAllBaseFunctions())
                {
                    // Found holds the result of the latest comparison; since the loop breaks on a
                    // match, it ends true only when some base function matched.
                    Found = (SearchValue == baseFunction.ReferenceNumber);

                    if (SearchValue == baseFunction.ReferenceNumber)
                    {
                        baseFunction.Nodes.Add(functionToAdd as TreeNode);
                        break;
                    }
                }

                // No match, including an empty base function list, throws instead of leaving the
                // function unattached.
                if (!Found)
                {
                    throw new Core5Exception("Basefunction not found!\nIndex = " + sIndexWithOffset);
                }
            }
        }

        /// <summary>
        /// Get the right Sdo definition if the index is special (not regular)
        /// </summary>
        /// <param name="index">sIndexWithOffset</param>
        /// <returns>
        /// SdoDef -> Definition of the Sdo, using this definition the Sdo is created
        /// FunctionOrBaseFunction -> For some Sdos it's required to find the parent function (for example with weektimers, base functions, ...)
        /// </returns>
        private (ClsSdoDef SdoDef, IFunctionOrBaseFunction FunctionOrBaseFunction) GetSpecificSdoDef(string index)
        {
            // Module Control Sdo
            if (ClsSdo.IsInRange(IndexWithOffset, "2001", 15))
            {
                // Range checks use the numeric IndexWithOffset and run before the string switch
                // below, so an index that falls inside one of these ranges returns here and never
                // reaches the switch. Module control records have no parent, which
                // AddSdoToFunction accepts for 2001.
                return (App.Hardware.GetModuleDef(), null);
            }
            // Weeklytimer
            else if (ClsSdo.IsInRange(IndexWithOffset, "260D", Convert.ToUInt16(App.WeekTimers.SupportedPrograms)))
            {
                // Index - Start of weektimers = index of weektimer
                int stdarind = IndexWithOffset - Convert.ToUInt16("260D", 16);

                // The range width comes from the application's supported program count, but the
                // real limit is the number of weektimers in this source: IndexWithOffset 0x260F
                // gives offset 2 and needs at least 3 weektimers.
                if (stdarind >= Mk5Src.WeekTimers.Count)
                {
                    throw new Core5Exception(string.Format("Found information about a weektimer that can't exist!\nIndex = {0}\n# Weektimers = {1}\nTried to fill out weektimer {2}", IndexWithOffset, Mk5Src.WeekTimers.Count, stdarind + 1));
                }

                // All weektimers share one definition entry; the offset only selects which
                // weektimer object becomes the parent.
                return (App.Dc5.SdoDefs["260D", 0], Mk5Src.WeekTimers[stdarind]);
            }
            // SW Version information Custom module
            else if (ClsSdo.IsInRange(IndexWithOffset, "2990", 3))
            {
                return (App.Hardware.GetSdoVersions(), null);
            }
            // Module Type
            else if (ClsSdo.IsInRange(IndexWithOffset, "2994", 1))
            {
                return (App.Hardware.GetHardwareModuleTypes(), null);
            }
            else
            {
                switch (index)
                {
                    // Service plans
                    case "2602":
                        // Service plans, counters and I-data get a collection object from the
                        // source as parent instead of a single function.
                        return (App.Hardware.GetServicePlan(), Mk5Src.ServicePlans);

                    // Operating Hours (Counters).
                    case "2607":
                        return (App.Dc5.SdoDefs["2607", 0], Mk5Src.Counters);

                    // Number of starts (Counters).
                    case "2605":
                        // Returns the hardware's test settings definition without a parent; 2605
                        // is in AddSdoToFunction's list of parentless indexes.
                        return (App.Hardware.GetTestSettings(), null);

                    // I-data sdo.
                    case "2619":
                        return (App.Dc5.SdoDefs["2619", 0], Mk5Src.IDatas);

                    // Unit sdo.
                    case "260B":
                        return (App.Hardware.GetAnaInputUnits(), null);
                    // CAN Module info sdo
                    case "2930":
                        return (App.Hardware.GetCANModuleInfo(), null);
                    // GUID Sdo
                    case "2614":
                        return (App.Hardware.GetGUID(), null);
                    // MultiPurpose field
                    case "2616":
                        return (App.Hardware.GetMultiPurpose(), null);

                    // Comment
                    case "27F3":
                        {
                            // The Comment record is loaded with its parameter list cleared,
                            // Released set and DataBytes emptied, so FromStream later reads
                            // nothing into it. These changes are made on the object the definition
                            // lookup returned.
                            ClsSdoDef tempSdoDef = App.Dc5.SdoDefs["27F3", 0];
                            tempSdoDef.Released = true;
                            tempSdoDef.ParamInfos.Clear();
                            DataBytes = new byte[] { };
                            return (tempSdoDef, null);
                        }
                        
                        
                    // Sdo definition for the number of sdotypes+version+variant
                    case "2990":
                        {
                            return (App.Hardware.GetSdoVersions(), null);
                        }
                    // Correlation value Digital Fast Sensor.
                    case "242C":
                        {
                            return (App.Dc5.SdoDefs["242C", 0], null);
                        }
                }
            }

            // Returning (null, null) leaves the decision to the later lookups in CreateAndAddSdo.
            return (null, null);
        }


        /// <summary>
        /// Hooks a finished Sdo to its parent. Without a parent only the listed definition indexes
        /// are accepted, and they return at once; any other index throws Core5NoParentException
        /// with the Sdo text and record index.
        /// </summary>
        private void AddSdoToFunction(IFunctionOrBaseFunction functionOrBaseFunction, ClsSdo sdo, string index)
        {
            if (functionOrBaseFunction == null)
            {
                // Switches on the definition's own index string rather than on the record's index,
                // so an offset record is matched by the definition it resolved to.
                switch (sdo.SdoDef.IndexAsString)
                {
                    case "2001": // Module control handled in App
                    case "2605": // Number of starts
                    case "260B": // Units
                    case "2930": // CAN Module info
                    case "2614": // GUID
                    case "2616": // MultiPurpose
                    case "27F3": // Comment sdo
                    case "2990": // Sdo version information of Custom module
                    case "2994": // Module Type
                    case "242C": // Correlation value field
                        // These return before the name check at the end of the method, so the
                        // renaming below does not apply to them.
                        return;
                    default:
                        throw new Core5NoParentException(string.Format("Sdo '{0}' has no parent function\nIndex = {1}", sdo.Text, index));
                }
            }
            else
            {
                // Functions take the Sdo as a dataset through AddDataset with false; head
                // functions take it through Add; any other parent type throws with that type's
                // name.
                switch (functionOrBaseFunction)
                {
                    case aClsFunction function:
                        function.AddDataset(sdo, false);
                        break;
                    case aClsHeadFunction function:
                        function.Add(sdo);
                        break;
                    default:
                        throw new Core5Exception("Wrong Function Type of FunctionToAdd in ClsSdoOd.CreateAndAddSdo()\n" + functionOrBaseFunction.GetType().ToString() + "\nSdo index = " + index);
                }
            }


            // Do not allow empty names, set name back to dataset (Same in om5)
            if (sdo.Text.ToLowerInvariant() == "new dataset") sdo.Name = sdo.Text = "Dataset";
        }

        /// <summary>
        /// Resolves and builds the Sdo for this record using a text table. Lookups run in a fixed
        /// order, each tried only while SdoDef is still null, so the first match wins: specific
        /// indexes, general settings, special alarms, module IO ranges, protection/service, start
        /// checks and module settings. The IO branch returns early with the base function's dataset
        /// as Sdo. Every other path creates a new Sdo from SdoDef, fills it from DataBytes and
        /// attaches it.
        /// </summary>
        internal void CreateAndAddSdo(ClsTexts<ClsText> Texts)
        {
            if (Sdo == null)
            {
                IFunctionOrBaseFunction functionOrBaseFunction = null;

                // Passes the hex string, which GetSpecificSdoDef uses for its exact-match switch;
                // its range checks still use the numeric index.
                var (sdoDef, foundFunctionOrBaseFunction) = GetSpecificSdoDef(sIndexWithOffset);

                SdoDef = sdoDef;
                functionOrBaseFunction = foundFunctionOrBaseFunction;

                // Sdos General settings
                if (SdoDef == null)
                {
                    foreach (ClsFuncGenSett funcGenSett in Mk5Src.GenSettings.Nodes)
                    {
                        // General settings are matched by exact string equality between the stored
                        // offset index and this record's hex text.
                        if (funcGenSett.GenSettDef.SdoIndexWithOffset == sIndexWithOffset)
                        {
                            SdoDef = funcGenSett.GenSettDef.SdoDef;
                            functionOrBaseFunction = funcGenSett;
                            break;
                        }
                    }
                }
                // Special alarms
                if (SdoDef == null)
                {
                    foreach (ClsFuncSpecAlarm funcSpecialAlarm in Mk5Src.SpecialAlarms.Nodes)
                    {
                        // The special alarm whose stored index text equals this record's becomes
                        // the parent, and its definition is used.
                        if (funcSpecialAlarm.SADef.SdoIndexWithOffset == sIndexWithOffset.ToUpperInvariant())
                        {
                            SdoDef = funcSpecialAlarm.SADef.SdoDef;
                            functionOrBaseFunction = funcSpecialAlarm;
                            break;
                        }
                    }
                }
                // Everything below uses the IO's value to lookup anything else
                if (SdoDef == null)
                {
                    // Modules are checked in turn; within one module the range branches are
                    // exclusive. A module whose branch finds no IO or builds no base function is
                    // passed over for the next one.
                    foreach (aClsModule module in Mk5Src.Hardware.GetAllModules())
                    {
                        aClsIo io = null;
                        aClsBaseFunction ProtectedBaseFunction = null;

                        // Analog inputs.
                        if (ClsSdo.IsInRange(IndexWithOffset, module.StartAI, module.CountAI))
                        {
                            // Calculate the analog input number.
                            int aiNumb = IndexWithOffset - module.StartAI;
                            // Find AI object.

                            byte bv = DataBytes[1];

                            // Only analog inputs among the module's IOs are counted, and the
                            // offset picks the n-th one; past the end ElementAtOrDefault gives
                            // null, so no base function is built and the loop continues.
                            aClsIoAI ioAI = module.IOs.Where(item => item is aClsIoAI).ElementAtOrDefault(aiNumb) as aClsIoAI;
                            if (ioAI != null)
                            {
                                // The second payload byte is passed to CreateBF together with the
                                // source and the text table.
                                ProtectedBaseFunction = ioAI.CreateBF(Mk5Src, bv, Texts);
                                io = ioAI;
                            }
                        }
                        // Analog outputs.
                        else if (ClsSdo.IsInRange(IndexWithOffset, module.StartAO, module.CountAO))
                        {
                            // Calculate the analog output number.
                            int aoNumb = IndexWithOffset - module.StartAO;
                            // GetIo looks up the IO of the given type at this offset; the base
                            // function is built either way but is used only if the IO is found.
                            io = module.GetIo(typeof(aClsIoAO), aoNumb);
                            byte bv = DataBytes[1];
                            ProtectedBaseFunction = aClsBFAO.CreateBF(Mk5Src, bv, Texts);
                        }
                        // Digital inputs.
                        else if (ClsSdo.IsInRange(IndexWithOffset, module.StartDI, module.CountDI))
                        {
                            // Calculate the digital input number.
                            int diNumb = IndexWithOffset - module.StartDI;
                            io = module.GetIo(typeof(aClsIoDI), diNumb);
                            // Digital inputs and outputs, speed pulse measurements and FIT
                            // channels use fixed base function types and do not read the payload
                            // at this point.
                            ProtectedBaseFunction = new ClsBFDigIn(Mk5Src, Texts);
                        }
                        // Digital outputs
                        else if (ClsSdo.IsInRange(IndexWithOffset, module.StartDO, module.CountDO))
                        {
                            // Calculate the digital output number.
                            int doNumb = IndexWithOffset - module.StartDO;
                            io = module.GetIo(typeof(aClsIoDO), doNumb);
                            ProtectedBaseFunction = new ClsBFDigOut(Mk5Src, Texts);
                        }
                        // Speed Pulse Measurement
                        else if (ClsSdo.IsInRange(IndexWithOffset, module.StartSPM, module.CountSPM))
                        {
                            // Calculate the PM number.
                            int pmNumb = IndexWithOffset - module.StartSPM;
                            io = module.GetIo(typeof(ClsIoSPM), pmNumb);
                            ProtectedBaseFunction = new ClsBFSpm(Mk5Src, Texts);
                        }
                        // Fit Channel
                        else if (ClsSdo.IsInRange(IndexWithOffset, module.StartFITChannel, module.CountFITChannel))
                        {
                            // Calculate the FIT channel number.
                            int fitNumb = IndexWithOffset - module.StartFITChannel;

                            io = module.GetIo(typeof(ClsIoFitChannel), fitNumb);
                            ProtectedBaseFunction = new ClsBFFITChannel(Mk5Src, Texts);
                        }
                        // Stepper motor output
                        else if (ClsSdo.IsInRange(IndexWithOffset, module.StartStepper, module.CountStepper))
                        {
                            // Calculate the stepper motor number.
                            int counterNumb = IndexWithOffset - module.StartStepper;
                            byte bv = DataBytes[1];

                            io = module.GetIo(typeof(ClsIoStepperMotor), counterNumb);
                            // Stepper motors, like analog inputs and outputs, pass the second
                            // payload byte to their CreateBF.
                            ProtectedBaseFunction = ClsBFStepperMotor.CreateBF(Mk5Src, bv, Texts);
                        }
                        // Calculated inputs (master module only)
                        else if (module is ClsMaster && ClsSdo.IsInRange(IndexWithOffset, "2090", module.CountCAI))
                        {
                            // Calculate the CPL number.
                            int cplNumb = IndexWithOffset - Convert.ToInt32("2090", 16);

                            byte bv = DataBytes[1];

                            // When the second byte is 17 the input type is not in this record and
                            // is taken from the base function the record links to.
                            if (bv == 17)
                            {
                                // Input type "Input Connected to Ratio" detected.
                                // Read the connected (MPL no.) base function.
                                UInt16 linkedMPL = 0;
                                byte Sensor1SensorType = 0;
                                if (DataBytes.Length >= 17)
                                    Sensor1SensorType = DataBytes[18];

                                // Byte 18 selects which word holds the linked MPL number: 0 reads
                                // bytes 12-13, 1 reads bytes 20-21, and any other value keeps
                                // linkedMPL at 0.
                                if (Sensor1SensorType == 0)
                                    linkedMPL = BitConverter.ToUInt16(DataBytes, 12);
                                else if (Sensor1SensorType == 1)
                                    linkedMPL = BitConverter.ToUInt16(DataBytes, 20);

                                // Find the connected base function.
                                aClsBaseFunction tempBF = Mk5Src.Hardware.GetAllBaseFunctions().Find(t => t.MPLNumber == linkedMPL);

                                // Without a base function carrying that MPL number the record
                                // cannot be typed, so loading stops with an exception.
                                if (tempBF == null)
                                {
                                    throw new Core5Exception("Calculated input is ratio and the linked reference can't be found. It's impossible to retreive the input type. Index " + sIndexWithOffset + " is lost!");
                                }
                                // The linked base function's Input Type value replaces bv, so
                                // CreateBF builds an input of the same kind.
                                bv = Convert.ToByte(tempBF.Dataset["Input Type", true].Int64Value);
                            }

                            io = module.GetIo(typeof(ClsIoCalcIn), cplNumb);
                            // Byte 10 of the payload selects the calculation passed to CreateBF.
                            eCalculation calculation = (eCalculation)DataBytes[10];

                            ProtectedBaseFunction = aClsBFCAI.CreateBF(Mk5Src, bv, calculation, Texts);
                        }

                        // Both the IO and the base function must exist for the record to be used
                        // here; otherwise the next module is tried, and if none fits, the later
                        // lookups run.
                        if (io != null && ProtectedBaseFunction != null)
                        {
                            // The payload is parsed into the base function's own dataset, which
                            // then serves as this record's Sdo instead of a separately created
                            // one.
                            ProtectedBaseFunction.Dataset.FromStream(new System.IO.MemoryStream(DataBytes));
                            // Offset relative to the dataset's hex base index, e.g. base "3000"
                            // with index 0x3003 gives 3.
                            ProtectedBaseFunction.Dataset.Indexoffset = IndexWithOffset - Convert.ToUInt16(ProtectedBaseFunction.Dataset.BaseIndex, 16);
                            io.AddBaseFunction(ProtectedBaseFunction);
                            SdoDef = ProtectedBaseFunction.Dataset.SdoDef;
                            Sdo = ProtectedBaseFunction.Dataset;
                            // Returning here skips protection lookup,
                            // AddProtectionFunctionToBaseFunction and AddSdoToFunction for IO
                            // records, since io.AddBaseFunction has already placed the dataset.
                            return;
                        }
                    }
                }
                //Sdo is the sdoDef from ProtectedBaseFunction for analog & digital inputs/outputs, speed/fit
                if (SdoDef == null)
                {
                    // Service/Protection for Digital and Analog inputs
                    SdoDef = GetProtectionSdoDefinition();

                    // GetPSSFunction reads the Control Type position from SdoDef, so it runs only
                    // after a protection definition is found.
                    if (SdoDef != null)
                    {
                        functionOrBaseFunction = GetPSSFunction();
                    }
                }

                // Sdo that belong to analog / digital start check
                if (SdoDef == null)
                {
                    // Start-check ranges create a new start-check function on each record;
                    // AddProtectionFunctionToBaseFunction attaches it to its base function
                    // afterwards.
                    if (ClsSdo.IsInRange(IndexWithOffset, "22C0", 0x20))
                    {
                        SdoDef = App.Hardware.GetAnaStartCheck();
                        functionOrBaseFunction = new ClsFuncStartCheck("Start check", Mk5Src);
                    }
                    else if (ClsSdo.IsInRange(IndexWithOffset, "22E0", 0x20))
                    {
                        SdoDef = App.Hardware.GetDigiStartCheck();
                        functionOrBaseFunction = new ClsFuncStartCheck("Start check", Mk5Src);
                    }
                }

                if (SdoDef == null)
                {
                    ClsFunctionModuleSettings function = null;
                    aClsModule module = null;
                    var ModulesList = Mk5Src.Hardware.GetAllModules();
                    // Each branch takes the first module whose range from start to start + count
                    // holds the index; a count of 0 gives an empty range. Branch order decides
                    // which settings type wins if ranges overlap.
                    if ((module = ModulesList.FirstOrDefault(mod => Enumerable.Contains(Enumerable.Range(mod.StartCANModuleSettings, mod.CountCANModulesSettings), IndexWithOffset))) != null)
                    {
                        function = new ClsFunctionCANModuleSettings("CAN Module Settings", Mk5Src, module);
                    }
                    else if ((module = ModulesList.FirstOrDefault(mod => Enumerable.Contains(Enumerable.Range(mod.StartDrainModuleSettings, mod.CountDrainModulesSettings), IndexWithOffset))) != null)
                    {
                        function = new ClsFunctionDrainModuleSettings("CAN Module Settings", Mk5Src, module);
                    }
                    else if ((module = ModulesList.FirstOrDefault(mod => Enumerable.Contains(Enumerable.Range(mod.StartICSModuleSettings, mod.CountICSModulesSettings), IndexWithOffset))) != null)
                    {
                        function = new ClsFunctionICSModuleSettings("CAN Module Settings", Mk5Src, module);
                    }
                    else if ((module = ModulesList.FirstOrDefault(mod => Enumerable.Contains(Enumerable.Range(mod.StartFITModuleSettings, mod.CountFITModulesSettings), IndexWithOffset))) != null)
                    {
                        function = new ClsFunctionFITBearingSettings("FIT Bearing Settings", Mk5Src, module);
                    }
                    else if ((module = ModulesList.FirstOrDefault(mod => Enumerable.Contains(Enumerable.Range(mod.StartSTCValveSettings, mod.CountSTCValveSettings), IndexWithOffset))) != null)
                    {
                        function = new ClsFunctionSTCValveSettings("STC Valve Settings", Mk5Src, module);
                    }
                    else if ((module = ModulesList.FirstOrDefault(mod => mod.Functions.Any(func => func.GetSdoDef().IndexAsString.Contains(sIndexWithOffset)))) != null)
                    {
                        function = new ClsFunctionIO2PlusSettings("IO2Plus Settings", Mk5Src, module);
                    }
                    else if ((module = ModulesList.FirstOrDefault(mod => Enumerable.Contains(Enumerable.Range(mod.StartCANDeviceSettings, mod.CountCANDeviceSettings), IndexWithOffset))) != null)
                    {
                        function = new ClsFunctionCANDeviceSettings("CAN Module Settings", Mk5Src, module);
                    }
                    if (function != null)
                    {
                        SdoDef = function.SdoDef;
                        // The new settings function is handed to its module through
                        // AddOrReplaceFunction at position 0 and also becomes the Sdo's parent.
                        module?.AddOrReplaceFunction(function, 0);
                        functionOrBaseFunction = function;
                    }
                }

                // Runs on every path that reaches this point; for a null parent or a
                // non-protection function it does nothing.
                AddProtectionFunctionToBaseFunction(functionOrBaseFunction);

                // Sdo wasn't found in the list
                if (SdoDef == null)
                {
                    string extrainfo = "";

                    // Looks the index up in the Dc5 definitions only to add a known name to the
                    // error message.
                    ClsSdoDef tempSdoDef2 = App.Dc5.SdoDefs[sIndexWithOffset, true];
                    if (tempSdoDef2 != null)
                    {
                        extrainfo = " (??? " + tempSdoDef2.Name + " ???)";
                    }
                    throw new Core5Exception("Can't create SdoDef of index " + sIndexWithOffset + extrainfo + " because this Index is not supported by the application!");
                }

                // The offset passed is the record index minus the definition's base Index, e.g.
                // index 0x3002 with base 0x3000 gives 2.
                Sdo = SdoDef.CreateNewSdo(IndexWithOffset - SdoDef.Index, Mk5Src, null, functionOrBaseFunction, Texts);

                // Init runs before the name check and before FromStream, so payload values are
                // loaded into an already initialised Sdo.
                Sdo.Init();

                // Check sdo name
                // If we want to use functions like 'hasName' -> we need to be sure that sdo name is not an empty string, null or whitespace
                if (String.IsNullOrEmpty(Sdo.Text))
                {
                    // Falls back to the definition name so later name-based checks do not see an
                    // empty text.
                    Sdo.Text = SdoDef.Name;
                }

                // Fill the sdo 
                Sdo.FromStream(new System.IO.MemoryStream(DataBytes));

                // Attaching comes last, so the default-name handling in AddSdoToFunction sees the
                // text after loading.
                AddSdoToFunction(functionOrBaseFunction, Sdo, sIndexWithOffset);
            }
            else
            {
                // A record resolves to one Sdo only; calling either overload again throws.
                throw new Core5Exception("Created Sdo " + sIndexWithOffset + " twice");
            }
        }





        /// <summary>
        /// Follows the same resolution order as the text-table overload, but base functions and
        /// Sdos are built from a resource memory and a list of free CSIs. Digital input and output
        /// datasets also get serial-number fields sized by the payload before it is parsed.
        /// </summary>
        internal void CreateAndAddSdo(aClsResMem ResMem, List<ClsFreeCSI> FreeCSIs)
        {
            if (Sdo == null)
            {
                IFunctionOrBaseFunction functionOrBaseFunction = null;

                // Specific indexes come first here as well, with the same weektimer bound and
                // Comment handling.
                var (sdoDef, foundFunctionOrBaseFunction) = GetSpecificSdoDef(sIndexWithOffset);

                SdoDef = sdoDef;
                functionOrBaseFunction = foundFunctionOrBaseFunction;

                // Sdos General settings
                if (SdoDef == null)
                {
                    foreach (ClsFuncGenSett funcGenSett in Mk5Src.GenSettings.Nodes)
                    {
                        // General settings again match by exact string equality of the offset
                        // index.
                        if (funcGenSett.GenSettDef.SdoIndexWithOffset == sIndexWithOffset)
                        {
                            SdoDef = funcGenSett.GenSettDef.SdoDef;
                            functionOrBaseFunction = funcGenSett;
                            break;
                        }
                    }
                }
                // Special alarms
                if (SdoDef == null)
                {
                    foreach (ClsFuncSpecAlarm funcSpecialAlarm in Mk5Src.SpecialAlarms.Nodes)
                    {
                        // The matching special alarm supplies both the definition and the parent.
                        if (funcSpecialAlarm.SADef.SdoIndexWithOffset == sIndexWithOffset.ToUpperInvariant())
                        {
                            SdoDef = funcSpecialAlarm.SADef.SdoDef;
                            functionOrBaseFunction = funcSpecialAlarm;
                            break;
                        }
                    }
                }
                // Everything below uses the IO's value to lookup anything else
                if (SdoDef == null)
                {
                    // Same per-module range search as the other overload; a module that yields no
                    // IO or base function is skipped.
                    foreach (aClsModule module in Mk5Src.Hardware.GetAllModules())
                    {
                        aClsIo io = null;
                        aClsBaseFunction ProtectedBaseFunction = null;

                        // Analog inputs.
                        if (ClsSdo.IsInRange(IndexWithOffset, module.StartAI, module.CountAI))
                        {
                            // Calculate the analog input number.
                            int aiNumb = IndexWithOffset - module.StartAI;
                            // Find AI object.

                            byte bv = DataBytes[1];

                            // The offset picks the n-th analog input among the module's IOs;
                            // ElementAtOrDefault gives null past the end.
                            aClsIoAI ioAI = module.IOs.Where(item => item is aClsIoAI).ElementAtOrDefault(aiNumb) as aClsIoAI;
                            if (ioAI != null)
                            {
                                // CreateBF here takes the resource memory and free-CSI list
                                // instead of the text table.
                                ProtectedBaseFunction = ioAI.CreateBF(Mk5Src, bv, ResMem, FreeCSIs);
                                io = ioAI;
                            }
                        }
                        // Analog outputs.
                        else if (ClsSdo.IsInRange(IndexWithOffset, module.StartAO, module.CountAO))
                        {
                            // Calculate the analog output number.
                            int aoNumb = IndexWithOffset - module.StartAO;
                            io = module.GetIo(typeof(aClsIoAO), aoNumb);
                            byte bv = DataBytes[1];
                            // Analog outputs pass the second payload byte with the resource memory
                            // and free-CSI list.
                            ProtectedBaseFunction = aClsBFAO.CreateBF(Mk5Src, bv, ResMem, FreeCSIs);
                        }
                        // Digital inputs.
                        else if (ClsSdo.IsInRange(IndexWithOffset, module.StartDI, module.CountDI))
                        {
                            // Calculate the digital input number.
                            int diNumb = IndexWithOffset - module.StartDI;
                            io = module.GetIo(typeof(aClsIoDI), diNumb);
                            // Digital inputs and outputs, speed pulse measurements and FIT
                            // channels use fixed base function types built from ResMem and
                            // FreeCSIs.
                            ProtectedBaseFunction = new ClsBFDigIn(Mk5Src, ResMem, FreeCSIs);
                        }
                        // Digital outputs
                        else if (ClsSdo.IsInRange(IndexWithOffset, module.StartDO, module.CountDO))
                        {
                            // Calculate the digital output number.
                            int doNumb = IndexWithOffset - module.StartDO;
                            io = module.GetIo(typeof(aClsIoDO), doNumb);
                            ProtectedBaseFunction = new ClsBFDigOut(Mk5Src, ResMem, FreeCSIs);
                        }
                        // Speed Pulse Measurement
                        else if (ClsSdo.IsInRange(IndexWithOffset, module.StartSPM, module.CountSPM))
                        {
                            // Calculate the PM number.
                            int pmNumb = IndexWithOffset - module.StartSPM;
                            io = module.GetIo(typeof(ClsIoSPM), pmNumb);
                            ProtectedBaseFunction = new ClsBFSpm(Mk5Src, ResMem, FreeCSIs);
                        }
                        // Fit Channel
                        else if (ClsSdo.IsInRange(IndexWithOffset, module.StartFITChannel, module.CountFITChannel))
                        {
                            // Calculate the FIT channel number.
                            int fitNumb = IndexWithOffset - module.StartFITChannel;

                            io = module.GetIo(typeof(ClsIoFitChannel), fitNumb);
                            ProtectedBaseFunction = new ClsBFFITChannel(Mk5Src, ResMem, FreeCSIs);
                        }
                        // Stepper motor output
                        else if (ClsSdo.IsInRange(IndexWithOffset, module.StartStepper, module.CountStepper))
                        {
                            // Calculate the stepper motor number.
                            int counterNumb = IndexWithOffset - module.StartStepper;
                            byte bv = DataBytes[1];

                            io = module.GetIo(typeof(ClsIoStepperMotor), counterNumb);
                            ProtectedBaseFunction = ClsBFStepperMotor.CreateBF(Mk5Src, bv, ResMem, FreeCSIs);
                        }
                        // Calculated inputs (master module only)
                        else if (module is ClsMaster && ClsSdo.IsInRange(IndexWithOffset, "2090", module.CountCAI))
                        {
                            // Calculate the CPL number.
                            int cplNumb = IndexWithOffset - Convert.ToInt32("2090", 16);

                            byte bv = DataBytes[1];

                            // Value 17 again defers the input type to the linked base function
                            // found by MPL number.
                            if (bv == 17)
                            {
                                // Input type "Input Connected to Ratio" detected.
                                // Read the connected (MPL no.) base function.
                                UInt16 linkedMPL = 0;
                                byte Sensor1SensorType = 0;
                                if (DataBytes.Length >= 17)
                                    Sensor1SensorType = DataBytes[18];

                                // Byte 18 selects the word holding the linked MPL number: 0 reads
                                // bytes 12-13, 1 reads bytes 20-21.
                                if (Sensor1SensorType == 0)
                                    linkedMPL = BitConverter.ToUInt16(DataBytes, 12);
                                else if (Sensor1SensorType == 1)
                                    linkedMPL = BitConverter.ToUInt16(DataBytes, 20);

                                // Find the connected base function.
                                aClsBaseFunction tempBF = Mk5Src.Hardware.GetAllBaseFunctions().Find(t => t.MPLNumber == linkedMPL);

                                // A missing linked base function stops loading with an exception
                                // naming the index.
                                if (tempBF == null)
                                {
                                    throw new Core5Exception("Calculated input is ratio and the linked reference can't be found. It's impossible to retreive the input type. Index " + sIndexWithOffset + " is lost!");
                                }
                                bv = Convert.ToByte(tempBF.Dataset["Input Type", true].Int64Value);
                            }

                            io = module.GetIo(typeof(ClsIoCalcIn), cplNumb);
                            // Byte 10 selects the calculation, passed to CreateBF with ResMem and
                            // FreeCSIs.
                            eCalculation calculation = (eCalculation)DataBytes[10];

                            ProtectedBaseFunction = aClsBFCAI.CreateBF(Mk5Src, bv, calculation, ResMem, FreeCSIs);
                        }

                        if (io != null && ProtectedBaseFunction != null)
                        {
                            // Add serial number fields to digital datasets depending on the dataset length
                            int sdoDefLength = DataBytes.Length / 4;

                            // A digital input dataset gets the serial-number fields when the
                            // payload has at least 12 words, a digital output when it has at least
                            // 6. This runs before FromStream so the dataset's layout matches the
                            // bytes it parses.
                            if (ProtectedBaseFunction.Dataset is ClsSdoDI di)
                                di.AddDigSnFields(sdoDefLength >= 12);
                            else if (ProtectedBaseFunction.Dataset is ClsSdoDO dO)
                                dO.AddDigSnFields(sdoDefLength >= 6);

                            // The payload fills the base function's dataset, which becomes this
                            // record's Sdo.
                            ProtectedBaseFunction.Dataset.FromStream(new System.IO.MemoryStream(DataBytes));
                            // Offset relative to the dataset's hex base index, as in the
                            // text-table overload.
                            ProtectedBaseFunction.Dataset.Indexoffset = IndexWithOffset - Convert.ToUInt16(ProtectedBaseFunction.Dataset.BaseIndex, 16);
                            io.AddBaseFunction(ProtectedBaseFunction);
                            SdoDef = ProtectedBaseFunction.Dataset.SdoDef;
                            Sdo = ProtectedBaseFunction.Dataset;
                            // Returns early with the base function already attached to its IO,
                            // skipping the later lookups.
                            return;
                        }
                    }
                }
                //Sdo is the sdoDef from ProtectedBaseFunction for analog & digital inputs/outputs, speed/fit
                if (SdoDef == null)
                {
                    // Service/Protection for Digital and Analog inputs
                    SdoDef = GetProtectionSdoDefinition();

                    if (SdoDef != null)
                    {
                        // Protection or service function chosen from the Control Type byte once
                        // SdoDef is known.
                        functionOrBaseFunction = GetPSSFunction();
                    }
                }

                // Sdo that belong to analog / digital start check
                if (SdoDef == null)
                {
                    // Start-check ranges get a new start-check function as parent.
                    if (ClsSdo.IsInRange(IndexWithOffset, "22C0", 0x20))
                    {
                        SdoDef = App.Hardware.GetAnaStartCheck();
                        functionOrBaseFunction = new ClsFuncStartCheck("Start check", Mk5Src);
                    }
                    else if (ClsSdo.IsInRange(IndexWithOffset, "22E0", 0x20))
                    {
                        SdoDef = App.Hardware.GetDigiStartCheck();
                        functionOrBaseFunction = new ClsFuncStartCheck("Start check", Mk5Src);
                    }
                }

                if (SdoDef == null)
                {
                    ClsFunctionModuleSettings function = null;
                    aClsModule module = null;
                    var ModulesList = Mk5Src.Hardware.GetAllModules();
                    // First module whose settings range contains the index wins; branches are
                    // tried in this order.
                    if ((module = ModulesList.FirstOrDefault(mod => Enumerable.Contains(Enumerable.Range(mod.StartCANModuleSettings, mod.CountCANModulesSettings), IndexWithOffset))) != null)
                    {
                        function = new ClsFunctionCANModuleSettings("CAN Module Settings", Mk5Src, module);
                    }
                    else if ((module = ModulesList.FirstOrDefault(mod => Enumerable.Contains(Enumerable.Range(mod.StartDrainModuleSettings, mod.CountDrainModulesSettings), IndexWithOffset))) != null)
                    {
                        function = new ClsFunctionDrainModuleSettings("CAN Module Settings", Mk5Src, module);
                    }
                    else if ((module = ModulesList.FirstOrDefault(mod => Enumerable.Contains(Enumerable.Range(mod.StartICSModuleSettings, mod.CountICSModulesSettings), IndexWithOffset))) != null)
                    {
                        function = new ClsFunctionICSModuleSettings("CAN Module Settings", Mk5Src, module);
                    }
                    else if ((module = ModulesList.FirstOrDefault(mod => Enumerable.Contains(Enumerable.Range(mod.StartFITModuleSettings, mod.CountFITModulesSettings), IndexWithOffset))) != null)
                    {
                        function = new ClsFunctionFITBearingSettings("FIT Bearing Settings", Mk5Src, module);
                    }
                    else if ((module = ModulesList.FirstOrDefault(mod => Enumerable.Contains(Enumerable.Range(mod.StartSTCValveSettings, mod.CountSTCValveSettings), IndexWithOffset))) != null)
                    {
                        function = new ClsFunctionSTCValveSettings("STC Valve Settings", Mk5Src, module);
                    }
                    else if ((module = ModulesList.FirstOrDefault(mod => mod.Functions.Any(func => func.GetSdoDef().IndexAsString.Contains(sIndexWithOffset)))) != null)
                    {
                        function = new ClsFunctionIO2PlusSettings("IO2Plus Settings", Mk5Src, module);
                    }
                    else if ((module = ModulesList.FirstOrDefault(mod => Enumerable.Contains(Enumerable.Range(mod.StartCANDeviceSettings, mod.CountCANDeviceSettings), IndexWithOffset))) != null)
                    {
                        function = new ClsFunctionCANDeviceSettings("CAN Module Settings", Mk5Src, module);
                    }
                    if (function != null)
                    {
                        SdoDef = function.SdoDef;
                        // The settings function goes to its module at position 0 and becomes the
                        // parent.
                        module?.AddOrReplaceFunction(function, 0);
                        functionOrBaseFunction = function;
                    }
                }

                // Attaches protection, service or start-check functions to their base function;
                // does nothing for other parents.
                AddProtectionFunctionToBaseFunction(functionOrBaseFunction);

                // Sdo wasn't found in the list
                if (SdoDef == null)
                {
                    string extrainfo = "";

                    // Used only to add a known name to the error message.
                    ClsSdoDef tempSdoDef2 = App.Dc5.SdoDefs[sIndexWithOffset, true];
                    if (tempSdoDef2 != null)
                    {
                        extrainfo = " (??? " + tempSdoDef2.Name + " ???)";
                    }
                    throw new Core5Exception("Can't create SdoDef of index " + sIndexWithOffset + extrainfo + " because this Index is not supported by the application!");
                }

                // Offset is the record index minus the definition's base Index; the Sdo is built
                // with ResMem and FreeCSIs.
                Sdo = SdoDef.CreateNewSdo(IndexWithOffset - SdoDef.Index, Mk5Src, null, functionOrBaseFunction, ResMem, FreeCSIs);

                // Initialised before naming and loading, in the same order as the other overload.
                Sdo.Init();

                // Check sdo name
                // If we want to use functions like 'hasName' -> we need to be sure that sdo name is not an empty string, null or whitespace
                if (String.IsNullOrEmpty(Sdo.Text))
                {
                    // Empty text falls back to the definition name.
                    Sdo.Text = SdoDef.Name;
                }

                // Fill the sdo 
                Sdo.FromStream(new System.IO.MemoryStream(DataBytes));

                // Attached last, after the payload is loaded.
                AddSdoToFunction(functionOrBaseFunction, Sdo, sIndexWithOffset);
            }
            else
            {
                // A second call on the same record throws.
                throw new Core5Exception("Created Sdo " + sIndexWithOffset + " twice");
            }
        }

    }
}
