/*
 * Models the master module of an Mk5 source and builds its list of I/O objects for one module
 * type. The constructor reads the per-type input and output counts from GetIoCounts and sets fixed
 * start values for each I/O and settings group. Activate then adds the I/O objects through AddIo
 * and AddAnalogRelais, following the module type and the hardware flags in Mk5Src.App.Hardware.
 * Construct the object before calling Activate, because the touch branch reads the CountDI set in
 * the constructor. The counts come from the table alone, so CountAI stays 4 on Mk5_Standard even
 * when AnalInputs is off and no analog objects are added.
 */
namespace telvedor
{
    public class ClsMaster : aClsModule
    {

        /// <summary>
        /// Set once in the constructor, it selects the branch in Activate and forms the ToString
        /// text.
        /// </summary>
        readonly Ixnera.eMasterModule moduleType;


        #region CONSTRUCTOR
        /// <summary>
        /// The base receives a description such as "Master module: Mk5_DIN", built before the null
        /// check below runs.
        /// </summary>
        public ClsMaster(aClsMk5Source mk5Source, Ixnera.eMasterModule masterModuleType) : base(mk5Source, string.Format("Master module: {0}", masterModuleType))
        {
            if (mk5Source == null)
                throw new System.ArgumentNullException(nameof(mk5Source));

            this.moduleType = masterModuleType;
            // Stores the enum's underlying value, narrowed to a byte.
            this.ModuleTypeCode = (byte)moduleType;

            // Any type that is not listed in GetIoCounts throws Core5Exception here, so
            // construction fails and Activate is never reached for that type.
            GetIoCounts(moduleType, out ushort countAI, out ushort countAO, out ushort countDI, out ushort countDO);
            this.CountAI = countAI;
            this.CountAO = countAO;
            // A DigitalInputsAmount of -1 keeps the table count, and any other value replaces it.
            // For example, 6 on Mk5s_Touch gives CountDI 6 instead of 10.
            this.CountDI = mk5Source.App.Hardware.DigitalInputsAmount == -1 ? countDI : (ushort)mk5Source.App.Hardware.DigitalInputsAmount;
            this.CountDO = countDO;
            this.CountSPM = 0;
            this.CountStepper = 0;
            // Convert.ToUInt16 throws OverflowException when the amount is negative or above
            // 65535.
            this.CountCAI = System.Convert.ToUInt16(mk5Source.App.Hardware.CalculatedInputsAmount);


            // These start values are constants and are the same for every module type.
            this.StartAI = 8208;
            this.StartAO = 8528;
            this.StartDI = 8368;
            this.StartDO = 8448;
            this.StartSPM = 9568;
            this.StartFITChannel = 9540;
            this.StartStepper = 10176;
            this.StartCANModuleSettings = 10545;
            this.StartCANDeviceSettings = 10600;
            this.StartDrainModuleSettings = 10570;
            this.StartICSModuleSettings = 10576;
            this.StartFITModuleSettings = 9538;
            this.StartSTCValveSettings = 10584;
            this.StartIO2PlusSettings = 9713;
        }
        #endregion

        /// <summary>
        /// Adds one set of I/O objects per call, then appends the calculated inputs when AnalInputs
        /// is set, one for each CalculatedInputsAmount. In AddIo, the second argument restarts at 1
        /// for each I/O class, while the third runs on across the analog classes. On Mk5_Standard,
        /// for example, the pressure input gets index 0 and the Pt1000 inputs get numbers 1 to 3
        /// with indices 1 to 3.
        /// </summary>
        public void Activate()
        {

            // There is no default branch, but the constructor has already rejected any unlisted
            // type.
            switch (moduleType)
            {
                case Ixnera.eMasterModule.Mk5_Standard:  // v766 Single board for large panels
                    #region Mk5_Standard
                    // AnalInputs gates every analog input and DigiInputs gates the digital inputs,
                    // but the relays are added in every case.
                    if (this.Mk5Src.App.Hardware.AnalInputs)
                    {
                        for (int i = 0; i < 1; i++)
                            AddIo(new ClsIoPressPlusIn(this.Mk5Src), i + 1, i);

                        for (int i = 0; i < 3; i++)
                            AddIo(new ClsIoPt1000In(this.Mk5Src), i + 1, i + 1);
                    }

                    if (this.Mk5Src.App.Hardware.DigiInputs)
                        for (int i = 0; i < 4; i++)
                            AddIo(new ClsIoDI(this.Mk5Src), i + 1, i);

                    // Six relays with number i+1, index i and a third argument i+1, which matches
                    // countDO 6.
                    for (int i = 0; i < 6; i++)
                        AddAnalogRelais(new ClsIoDO10A(this.Mk5Src), i + 1, i, i + 1);
                    #endregion
                    break;


                case Ixnera.eMasterModule.Mk5_StandardPlus: // v766 Plus - l'offset dello zero può essere regolato su display remoto
                    #region Mk5_StandardPlus
                    if (this.Mk5Src.App.Hardware.AnalInputs)
                    {
                        for (int i = 0; i < 1; i++)
                            AddIo(new ClsIoPressPlusIn(this.Mk5Src), i + 1, i);

                        for (int i = 0; i < 3; i++)
                            AddIo(new ClsIoPt1000In(this.Mk5Src), i + 1, i + 1);
                    }

                    if (this.Mk5Src.App.Hardware.DigiInputs)
                        for (int i = 0; i < 4; i++)
                            AddIo(new ClsIoDI(this.Mk5Src), i + 1, i);

                    for (int i = 0; i < 6; i++)
                        AddAnalogRelais(new ClsIoDO10A(this.Mk5Src), i + 1, i, i + 1);

                    // The single transmitter output matches countAO 1 and is added only when
                    // AnalOutputs is set.
                    if (this.Mk5Src.App.Hardware.AnalOutputs)
                        AddIo(new ClsIoTransmitterOut(this.Mk5Src), 1, 0);
                    #endregion
                    break;

                case Ixnera.eMasterModule.Mk5_Graphic: // v780 Large panels
                    #region Mk5_Graphic

                    // Two pressure inputs at indices 0 and 1, plus five Pt1000 inputs at indices 2
                    // to 6, give the table's 7 analog inputs.
                    if (this.Mk5Src.App.Hardware.AnalInputs)
                    {
                        for (int i = 0; i < 2; i++)
                            AddIo(new ClsIoPressPlusIn(this.Mk5Src), i + 1, i);

                        for (int i = 0; i < 5; i++)
                            AddIo(new ClsIoPt1000In(this.Mk5Src), i + 1, i + 2);
                    }

                    if (this.Mk5Src.App.Hardware.DigiInputs)
                        for (int i = 0; i < 10; i++)
                            AddIo(new ClsIoDI(this.Mk5Src), i + 1, i);

                    // Both paths give 9 relays. With SSR support, relays 7 to 9 (indices 6 to 8)
                    // use the class that can be set as a relay or an SSR.
                    if (this.Mk5Src.SupportsSSR() == false)
                    {
                        for (int i = 0; i < 9; i++)
                            AddAnalogRelais(new ClsIoDO10A(this.Mk5Src), i + 1, i, i + 1);
                    }
                    else // v870 hw supports SSRs K7 K8 K9
                    {
                        for (int i = 0; i < 6; i++)
                            AddAnalogRelais(new ClsIoDO10A(this.Mk5Src), i + 1, i, i + 1);

                        for (int i = 0; i < 3; i++)
                            AddAnalogRelais(new ClsIoDO10AorSSR(this.Mk5Src), i + 7, i + 6, i + 7); // can be configured as MECH10 or SSR

                    }

                    #endregion
                    break;

                case Ixnera.eMasterModule.Mk5_DIN: // v780 Compact panels
                    #region Mk5_DIN

                    if (this.Mk5Src.App.Hardware.AnalInputs)
                    {
                        for (int i = 0; i < 2; i++)
                            AddIo(new ClsIoPressPlusIn(this.Mk5Src), i + 1, i);

                        for (int i = 0; i < 1; i++)
                            AddIo(new ClsIoPt1000In(this.Mk5Src), i + 1, i + 2);

                        // Two pressure inputs, one Pt1000 input and four transmitter inputs fill
                        // indices 0 to 6, giving the table's 7.
                        for (int i = 0; i < 4; i++)
                            AddIo(new ClsIoTransmitterIn(this.Mk5Src), i + 1, i + 3);
                    }

                    if (this.Mk5Src.App.Hardware.DigiInputs)
                        for (int i = 0; i < 10; i++)
                            AddIo(new ClsIoDI(this.Mk5Src), i + 1, i);

                    for (int i = 0; i < 7; i++)
                        AddAnalogRelais(new ClsIoDO10A(this.Mk5Src), i + 1, i, i + 1);

                    #endregion
                    break;

                // Both touch types share one branch, so whether SSR relays are used depends on
                // SupportsSSR() and not on which of these two enum values is set.
                case Ixnera.eMasterModule.Mk5s_Touch: // v785 - v790 Large + Compact panels
                case Ixnera.eMasterModule.Mk5s_TouchSSR: // v871 hw supports SSRs K7 K8 K9

                    #region Mk5s_Touch
                    if (this.Mk5Src.App.Hardware.AnalInputs)
                    {
                        for (int i = 0; i < 2; i++)
                            AddIo(new ClsIoPressPlusIn(this.Mk5Src), i + 1, i);

                        for (int i = 0; i < 5; i++)
                            AddIo(new ClsIoPt1000In(this.Mk5Src), i + 1, i + 2);

                        // The internal sensor gets number 0 and index 7, which brings the analog
                        // total to the table's 8.
                        AddIo(new ClsIoPtInternalIn(this.Mk5Src), 0, 7);
                    }

                    if (this.Mk5Src.App.Hardware.DigiInputs)
                        for (int i = 0; i < CountDI; i++)
                            AddIo(new ClsIoDI(this.Mk5Src), i + 1, i);

                    if (this.Mk5Src.SupportsSSR() == false)
                    {
                        for (int i = 0; i < 9; i++)
                            AddAnalogRelais(new ClsIoDO10A(this.Mk5Src), i + 1, i, i + 1);
                    }
                    else // v871 hw supports SSRs K7 K8 K9
                    {
                        for (int i = 0; i < 6; i++)
                            AddAnalogRelais(new ClsIoDO10A(this.Mk5Src), i + 1, i, i + 1);

                        for (int i = 0; i < 3; i++)
                            AddAnalogRelais(new ClsIoDO10AorSSR(this.Mk5Src), i + 7, i + 6, i + 7); // can be configured as MECH10 or SSR
                    }
                    #endregion
                    break;

                case Ixnera.eMasterModule.Mk5s_TouchNoIO: // v783 - v785 Touch + No IO
                    #region Mk5s_TouchNoIO
                    // Only the internal sensor is added, at index 0, matching countAI 1, and no
                    // relays are created.
                    if (this.Mk5Src.App.Hardware.AnalInputs)
                        AddIo(new ClsIoPtInternalIn(this.Mk5Src), 0, 0);
                    #endregion
                    break;

                case Ixnera.eMasterModule.Mk5s_Swipe:
                    #region Mk5s_Swipe
                    if (this.Mk5Src.App.Hardware.AnalInputs)
                    {
                        for (int i = 0; i < 1; i++)
                            AddIo(new ClsIoPressPlusIn(this.Mk5Src), i + 1, i);

                        for (int i = 0; i < 3; i++)
                            AddIo(new ClsIoPt1000In(this.Mk5Src), i + 1, i + 1);

                        // The internal sensor follows the pressure input (index 0) and the Pt1000
                        // inputs (indices 1 to 3) at index 4, for a total of 5.
                        AddIo(new ClsIoPtInternalIn(this.Mk5Src), 0, 4);
                    }

                    if (this.Mk5Src.App.Hardware.DigiInputs)
                        for (int i = 0; i < 4; i++)
                            AddIo(new ClsIoDI(this.Mk5Src), i + 1, i);

                    for (int i = 0; i < 6; i++)
                        AddAnalogRelais(new ClsIoDO10A(this.Mk5Src), i + 1, i, i + 1);

                    #endregion
                    break;

                case Ixnera.eMasterModule.Mk5s_SwipePlus: // hw v768
                    #region Mk5s_SwipePlus
                    if (this.Mk5Src.App.Hardware.AnalInputs)
                    {
                        for (int i = 0; i < 1; i++)
                            AddIo(new ClsIoPressPlusIn(this.Mk5Src), i + 1, i);

                        for (int i = 0; i < 3; i++)
                            AddIo(new ClsIoPt1000In(this.Mk5Src), i + 1, i + 1);

                        AddIo(new ClsIoPtInternalIn(this.Mk5Src), 0, 4);
                    }

                    if (this.Mk5Src.App.Hardware.DigiInputs)
                        for (int i = 0; i < 4; i++)
                            AddIo(new ClsIoDI(this.Mk5Src), i + 1, i);

                    for (int i = 0; i < 6; i++)
                        AddAnalogRelais(new ClsIoDO10A(this.Mk5Src), i + 1, i, i + 1);

                    // The same transmitter output as StandardPlus, matching countAO 1 in the
                    // table.
                    if (this.Mk5Src.App.Hardware.AnalOutputs)
                        AddIo(new ClsIoTransmitterOut(this.Mk5Src), 1, 0);
                    #endregion
                    break;

                // This type and Mk5_Gateway add no hardware I/O, and their table counts are all
                // zero; only calculated inputs can follow.
                case Ixnera.eMasterModule.Mk5_GraphicPlus:  // not supported in v768
                    #region Mk5_GraphicPlus
                    #endregion
                    break;

                case Ixnera.eMasterModule.Mk5_Gateway:     // not supported in v768
                    #region Ixnera.eMasterModule
                    #endregion
                    break;
            }

            //...  calculated inputs

            if (this.Mk5Src.App.Hardware.AnalInputs)
                for (int i = 0; i < Mk5Src.App.Hardware.CalculatedInputsAmount; i++)
                    AddIo(new ClsIoCalcIn(this.Mk5Src), i + 1, i);
        }

        /// <summary>
        /// Every out value is set to zero first, so a type that sets only some counts, or none,
        /// reports zero for the rest. Because the method is static, callers can query counts
        /// without building a module, and unlisted types throw.
        /// </summary>
        public static void GetIoCounts(Ixnera.eMasterModule moduleType, out ushort countAI, out ushort countAO, out ushort countDI, out ushort countDO)
        {
            countAI = 0;
            countAO = 0;
            countDI = 0;
            countDO = 0;

            switch (moduleType)
            {
                case Ixnera.eMasterModule.Mk5_Standard:      // done
                    countAI = 4;
                    countDI = 4;
                    countDO = 6;
                    break;
                case Ixnera.eMasterModule.Mk5_StandardPlus:  // done
                    countAI = 4;
                    countAO = 1;
                    countDI = 4;
                    countDO = 6;
                    break;
                case Ixnera.eMasterModule.Mk5_Graphic:       // done
                    countAI = 7;
                    countDI = 10;
                    countDO = 9;
                    break;
                case Ixnera.eMasterModule.Mk5_DIN:           // done
                    countAI = 7;
                    countDI = 10;
                    countDO = 7;
                    break;
                case Ixnera.eMasterModule.Mk5s_Touch:        // done
                case Ixnera.eMasterModule.Mk5s_TouchSSR:     // done
                    countAI = 8;
                    countDI = 10;
                    countDO = 9;
                    break;
                case Ixnera.eMasterModule.Mk5s_TouchNoIO:    // done
                    countAI = 1;  // internal pt1000 only cannot be DI
                    break;
                case Ixnera.eMasterModule.Mk5s_Swipe:        // done
                    countAI = 5;
                    countDI = 4;
                    countDO = 6;
                    break;
                case Ixnera.eMasterModule.Mk5s_SwipePlus:
                    countAI = 5;
                    countAO = 1;
                    countDI = 4;
                    countDO = 6;
                    break;
                case Ixnera.eMasterModule.Mk5_GraphicPlus:   // not supported in HO
                    break;
                case Ixnera.eMasterModule.Mk5_Gateway:       // not supported in HO
                    break;
                default:
                    throw new Core5Exception("Not supported type of master module opened: " + moduleType.ToString());
            }
        }
        /// <summary>
        /// Produces text such as "Master Mk5_DIN".
        /// </summary>
        public override string ToString()
        {
            return "Master " + moduleType.ToString();
        }
    }
}
