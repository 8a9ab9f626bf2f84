/*
 * Simulates a FIT module whose state machine is driven by the control word the master sends by
 * PDO. The constructor hooks PDODataReceived to every receive-mapped object and a MAC callback to
 * the known-MAC entry. A received desired type is copied into the actual type. A received control
 * word is passed to Proceed, which uses the current FIT type to pick idle, init or measurement
 * handling. ProceedFitState moves from the commanded state to the next one. UpdateFitState writes
 * that state into the low byte of the status word and the FIT state entry. The startNewCycle flag
 * is shared by all of these and marks where a cycle begins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using obritia.be.Mk5LibCom.CanOpen;
using static obritia.be.Mk5LibCom.CanOpen.CanOpenDev;
using static obritia.be.Mk5LibCom.CanOpen.CanOpenDev.ODEntry;

namespace Mk5LibCom.Protocols.CAN.CANDevices
{
  public class CANFITModule : CANBusDevice
    {
        /// <summary>
        /// Say "Yes!" when the status word has changed
        /// </summary>
        public Action<String, String> StatusWordChanged { get; set; }

        /// <summary>
        /// Say "Yes!" when the Known MAC address changed 
        /// </summary>
        public Action<String> KnownMacAddressChanged { get; set; }

        /// <summary>
        /// Say "Yes!" when MacAddress has changed
        /// </summary>
        public Action<String> MacAddressChanged{ get; set; }

        /// <summary>
        /// Say "Yes!" when the device starts (false) or stops (true)
        /// </summary>
        public Action<bool> Started { get; set; }  

        /// <summary>
        /// fitChannelValueOffset in UpdateFITChannelValue picks one of these six base indexes, so
        /// it must be 0 to 5.
        /// </summary>
        private readonly List<ushort> featureSdos = new List<ushort>() { 0x7226, 0x7208, 0x71EA, 0x7230, 0x7212, 0x71F4 };  // HF, MF, LF, then the same with trending



        /// <summary>
        /// These values are compared with the actual FIT type in Proceed.
        /// </summary>
        private struct FITType
        {
            public const byte Idle = 0x00;
            public const byte Mk5Mode = 2;
            public const byte InitMode = 6;
        }

        private struct FITSdos
        {
            public const ushort ActualMacAddress = 0x2024;
            public const ushort KnownMacAddress = 0x2025;
            public const ushort ActualFitType = 0x2065;
            public const ushort DesiredFitType = 0x2066;
            public const ushort FitState = 0x2067;
            public const ushort ControlWord = 0x206E;
            public const ushort StatusWord = 0x2071;
            public const ushort MeasurementQuality = 0x70B4;
            public const ushort FeatureLF = 0x71EA;
            public const ushort FeatureLF_Trending = 0x71F4;
            public const ushort FeatureMF = 0x7208;
            public const ushort FeatureMF_Trending = 0x7212;
            public const ushort FeatureHF = 0x7226;
            public const ushort FeatureHF_Trending = 0x7230;
        }

        /// <summary>
        /// Each value is the low byte of the control word, or of the status word when reported
        /// back.
        /// </summary>
        private enum FITState : byte
        { 
            ReadyToStart = 0,
            WaitForMk5Command = 0x2,
            StoringPriorSpeeds = 0x9,
            StoringPosteriorSpeeds = 0x0A,
            FeatureCalculationIsDone = 0x1F,
            EndOfCycleIsReached = 0x20,
            RequestMACOnMk5 = 0x26,
            PullOffsetDataFromMk5 = 0x27,
            PushInitDataToMk5 = 0x28,
            RequestParametersFromMk5 = 0x29,
            Mk5InitFinished = 0x2A,
            PriorToReboot = 0x2B,
        }

        /// <summary>
        /// In ProceedFitState, a known MAC equal to DefaultMacAddress sends init straight to
        /// pulling offsets, and DefaultKnownMacAddressByMk5 leads to pushing init data;
        /// FactoryReset restores DefaultMacAddress.
        /// </summary>
        const uint DefaultMacAddress = 0xDCBA;
        const uint DefaultKnownMacAddressByMk5 = 0xD000C;

        bool startNewCycle = true; // is false while an init cycle runs, a new cycle starts when the FIT goes to idle.
        public bool IsCommunicationEnabled { get; private set; }

        public CANFITModule(ICanOpenDriver canDriver, byte address) : base(canDriver, address, "FITBearing.eds", false)
        {
            foreach (var item in RXMappedObjects)
            {
                item.Callback += PDODataReceived;
            }

            // The known-MAC callback is only attached when the EDS dictionary holds that index
            // with a first sub-entry.
            if (ObjectDictionary.TryGetValue(FITSdos.KnownMacAddress, out var e))
            {
                if (e?.SubEntry?.ElementAtOrDefault(0) != null)
                {
                    e.SubEntry[0].Callbacks.Add(KnownMacAddressReceived);
                }
            }
        }

        protected override void StartDevice()
        {
            base.StartDevice();
            
            // Each start begins a fresh cycle, so the next control word in init mode restarts at
            // RequestParametersFromMk5.
            startNewCycle = true;
            IsCommunicationEnabled = true;
            Started?.Invoke(false);
        }

        protected override void StopDevice()
        {
            base.StopDevice();

            Started?.Invoke(true);
        }

        public uint KnownMacAddressReceived(CanOpenDev dev, ushort index, byte subIndex)
        {
            // This reports the current dictionary value as at least four hex digits, e.g. 0xDCBA
            // gives "DCBA".
            KnownMacAddressChanged?.Invoke(KnownMacAddress.ToString("X4"));
            return 0;
        }

        public uint PDODataReceived(CanOpenDev dev, ushort index, byte subIndex)
        {
            if (ObjectDictionary.TryGetValue(index, out var e))
            {
                if (e?.SubEntry?.ElementAtOrDefault(0) != null)
                {
                    switch (index)
                    {
                        case FITSdos.DesiredFitType: FitType = DesiredFitType; break;
                        // Bit 9 of the control word (0x0200) forces the FIT type to Idle before
                        // Proceed runs, so Proceed then reports ReadyToStart whatever the low byte
                        // says.
                        case FITSdos.ControlWord: if ((ControlWord & (1 << 9)) != 0) { FitType = FITType.Idle; } Proceed(ControlWord);  break;
                    }
                        
                }
            }
            return 0;
        }

        private void Proceed(ushort controlWord)
        {
            // Only the low byte carries the commanded state, e.g. control word 0x0229 gives state
            // 0x29, RequestParametersFromMk5, with bit 9 set as well.
            FITState state = (FITState)(byte)(controlWord & 0x00FF);

            switch (FitType)
            {
                case FITType.Idle:
                    startNewCycle = true;
                    UpdateFitState(FITState.ReadyToStart);
                    break;

                case FITType.Mk5Mode:
                    // In Mk5 mode startNewCycle is not cleared here; it stays true until an init
                    // cycle clears it, so every control word in this mode first reports
                    // WaitForMk5Command and then applies the commanded state.
                    if (startNewCycle)
                    {
                        UpdateFitState(FITState.WaitForMk5Command);
                    }

                    ProceedFitState(state);
                    break;

                case FITType.InitMode:
                    // The first init-mode control word after a cycle start only reports
                    // RequestParametersFromMk5; the commanded state is acted on from the second
                    // one.
                    if (startNewCycle)
                    {
                        UpdateFitState(FITState.RequestParametersFromMk5);
                        startNewCycle = false;
                    }
                    else
                    {
                        ProceedFitState(state);
                    }
                    break;
            }
        }

        private ushort ControlWord { get { return GetParameter<ushort>(FITSdos.ControlWord); } }
        private byte FitType
        {
            get { return GetParameter<byte>(FITSdos.ActualFitType); }
            set
            {
                ChangeParameter(FITSdos.ActualFitType, 0, value);
            }
        }

        private byte DesiredFitType { get { return GetParameter<byte>(FITSdos.DesiredFitType); } }
        public uint ActualMacAddress
        {
            get
            {
                return GetParameter<uint>(FITSdos.ActualMacAddress); // ACTUAL_MAC_ADDRESS
            }
            private set
            {
                ChangeParameter(FITSdos.ActualMacAddress, 0, value);

                MacAddressChanged?.Invoke(value.ToString("X4"));
            }
        }

        public uint KnownMacAddress 
        { 
            get { return GetParameter<uint>(FITSdos.KnownMacAddress); }  // KNOWN_MAC_ADDRESS
            private set
            {
                ChangeParameter(FITSdos.KnownMacAddress, 0, value);

                KnownMacAddressChanged?.Invoke(value.ToString("X4"));
            }
        }

        private FITState FitState
        {
            get { return (FITState)GetParameter<byte>(FITSdos.FitState); }  // actual FIT State
            set
            {
                ChangeParameter(FITSdos.FitState, 0, (byte)value);
            }
        }

        private void ProceedFitState(FITState fitState)
        {
            switch (fitState)
            {
                case FITState.RequestParametersFromMk5:
                    {
                        // If the known MAC is DefaultMacAddress, the actual MAC is adopted as
                        // known, which also raises KnownMacAddressChanged, and offsets are pulled
                        // next; otherwise the master is asked for its MAC.
                        if (KnownMacAddress == DefaultMacAddress)
                            {
                                KnownMacAddress = ActualMacAddress;
                                UpdateFitState(FITState.PullOffsetDataFromMk5);
                            }
                            else
                            {
                                UpdateFitState(FITState.RequestMACOnMk5);
                            }
                        break;
                    }
                case FITState.PullOffsetDataFromMk5:
                    {
                        UpdateFitState(FITState.Mk5InitFinished);
                        break;
                    }
                case FITState.RequestMACOnMk5:
                    {
                        // There are three outcomes: matching MACs finish init; a known MAC of
                        // DefaultKnownMacAddressByMk5 is replaced by the actual one after
                        // PushInitDataToMk5 is reported; any other MAC leads to PriorToReboot.
                        if (ActualMacAddress == KnownMacAddress)
                        {
                            UpdateFitState(FITState.Mk5InitFinished);
                        }
                        else if (KnownMacAddress == DefaultKnownMacAddressByMk5)
                        {
                            UpdateFitState(FITState.PushInitDataToMk5);
                            KnownMacAddress = ActualMacAddress;
                        }
                        else
                        {
                            UpdateFitState(FITState.PriorToReboot);
                        }
                        break;
                    }

                case FITState.PushInitDataToMk5:
                    {
                        UpdateFitState(FITState.Mk5InitFinished);
                        break;
                    }
                   case FITState.Mk5InitFinished:
                   {
                        startNewCycle = true;
                        // Setting the type to Idle ends init mode, so the next control word is
                        // handled by the Idle case and reports ReadyToStart.
                        FitType = FITType.Idle;
                        break;
                   }
                    case FITState.PriorToReboot:
                    {
                        startNewCycle = true;
                        FactoryReset();
                        break;
                    }

                // The measurement cycle runs WaitForMk5Command, StoringPriorSpeeds,
                // StoringPosteriorSpeeds, FeatureCalculationIsDone, EndOfCycleIsReached, moving
                // one step per control word that names the current step.
                case FITState.WaitForMk5Command:
                    {
                        UpdateFitState(FITState.StoringPriorSpeeds);
                        break;
                        }
                    case FITState.StoringPriorSpeeds:
                    {
                        UpdateFitState(FITState.StoringPosteriorSpeeds);
                        break;
                        }
                    case FITState.StoringPosteriorSpeeds:
                    {
                        UpdateFitState(FITState.FeatureCalculationIsDone);
                        break;
                    }

                case FITState.FeatureCalculationIsDone:
                    {
                        UpdateFitState(FITState.EndOfCycleIsReached);
                        break; 
                    }

                // The end of the cycle reports no new state; it only marks that the next cycle may
                // start.
                case FITState.EndOfCycleIsReached: { startNewCycle = true; break; }
            }
        }

        private void FactoryReset()
        {
            // This returns the module to idle and resets the known MAC, so the next init cycle
            // takes the DefaultMacAddress branch.
            FitType = FITType.Idle;
            KnownMacAddress = DefaultMacAddress;
        }

        public void EnableCommunication(bool enable)
        {
            BlockCommunication = !enable;
        }

        /// <summary>
        /// Returns default(T) when the index or its first sub-entry is missing. The stored value is
        /// unboxed, so it must be boxed as exactly T.
        /// </summary>
        private T GetParameter<T>(ushort sdo) where T: struct
        {
            if (ObjectDictionary.TryGetValue(sdo, out var e))
            {
                if (e?.SubEntry?.ElementAtOrDefault(0) != null)
                {
                    return (T)(e.SubEntry[0].Value ?? 0);
                }
            }
            return default(T);
        }
        
        public virtual void UpdateFITChannelValue(object value, byte fitChannelOffset, byte fitChannelValueOffset)
        {
            // The index is the feature base plus the channel, e.g. value offset 1 (0x7208) and
            // channel 3 give 0x720B.
            ushort index = (ushort)(featureSdos[fitChannelValueOffset] + fitChannelOffset);
            if (index > 0)
            {
                ChangeParameter(index, 0, value);
            }
        }

        public virtual void UpdateMeasurementCheck(bool bitValue, int bitPosition, byte fitChannelOffset)
        {
            // Each channel has its own quality word at 0x70B4 plus the channel offset; only the
            // chosen bit is changed.
            ushort index = (ushort)(FITSdos.MeasurementQuality + fitChannelOffset);
            UpdateBitValue(index,bitValue,bitPosition);
        }

        private void UpdateFitState(FITState fitState)
        {
            if (ObjectDictionary.TryGetValue(FITSdos.StatusWord, out var e))
            {
                if (e?.SubEntry?.ElementAtOrDefault(0) != null)
                {
                    // The high byte of the status word is kept and the low byte replaced, e.g.
                    // status 0x1305 with Mk5InitFinished (0x2A) gives 0x132A, and the event gets
                    // "42" and "Mk5InitFinished".
                    ushort statusWord = (ushort)(e.SubEntry[0].Value ?? 0);
                    statusWord &= 0xFF00; // clear state
                    ushort newstatusword = (ushort)((byte)fitState | statusWord);

                    ChangeParameter(FITSdos.StatusWord, 0, newstatusword);
                    StatusWordChanged?.Invoke(String.Format("{0}", (ushort)(byte)fitState), String.Format("{0}", fitState));
                }
            }

            // The FIT state entry is written even when the status word entry is missing.
            FitState = fitState;
        }

        public virtual void UpdateAlarmBits(bool bitValue, int bitPosition)
        {
            // Alarm bits share the status word with the state byte; bits 0 to 7 are overwritten by
            // the next UpdateFitState, and only bits 8 to 15 are kept.
            UpdateBitValue(FITSdos.StatusWord, bitValue, bitPosition);
        }

        private void UpdateBitValue(ushort index, bool bitValue, int bitPosition)
        {
            if (ObjectDictionary.TryGetValue(index, out var e))
            {
                if (e?.SubEntry?.ElementAtOrDefault(0) != null)
                {
                    ushort alarmBits = (ushort)(e.SubEntry[0].Value ?? 0);
                    // For example, value 0x0004 with bit 1 set becomes 0x0006, and with bit 2
                    // cleared becomes 0x0000.
                    int BITVALUE = 1 << bitPosition;
                    if (bitValue)
                    {
                        alarmBits = (ushort)(alarmBits | BITVALUE);
                    }
                    else
                    {
                        alarmBits &= (ushort)~BITVALUE;
                    }

                    ChangeParameter(index, 0, alarmBits);
                }
            }
        }

        
        

        public void UpdateActualMacAddress(string value)
        {
            // The text is read as hex, so "DCBA" gives 0xDCBA; text that does not parse leaves the
            // address unchanged and raises no event.
            if (uint.TryParse(value, System.Globalization.NumberStyles.HexNumber, null, out var address))
            {
                ActualMacAddress = address;
            }
        }

        /// <summary>
        /// Updates the known MAC address from a hexadecimal string
        /// </summary>
        public void UpdateKnownMacAddress(string obj)
        {
            if (uint.TryParse(obj, System.Globalization.NumberStyles.HexNumber, null, out var macAddress))
            {
                KnownMacAddress = macAddress;
            }
        }
    }
}
