/*
 * Tracks one sensor input during a sensor test. Each new reading is written through SensorValue,
 * which decides whether the reading counts as changed and rebuilds the caption of its
 * ListViewItem. The caption and the pass verdict depend on the input type (Analog, Digital, Spm or
 * Fit), combining the stored reading with the Status bit field that callers set directly. Status
 * should therefore be assigned before SensorValue, because the setter turns Status into text at
 * once.
 */
using System;
using telvedor;
using telvedor.PF;
using Mk5_Source = telvedor.PF.Mk5_Source;

namespace obritia.be.Mk5LibCom
{
    class ClsSensorInTest
    {
        /// <summary>
        /// Must be non-null before any member below runs, since every one of them switches on
        /// TestInput.Type.
        /// </summary>
        public ClsTestInput TestInput= null;
        public int SensorValue
        {
            get { return m_Value; }
            set
            {
                // A jump of 4 or more from the last flagged value counts as a change for any input
                // type. For example, with PrevSensorValue 10, a reading of 13 leaves Changed
                // false, and a later 14 sets it true and moves PrevSensorValue to 14.
                if((Math.Abs(value-PrevSensorValue) >= 4))// Analog signal not stable -> keep on measuring and signal changed value.   
                {                       
                    PrevSensorValue = value;
                    Changed = true;
                }
                else if ((TestInput.Type== eTestInputType.Digital) && (value != PrevSensorValue)) // already changed status
                {                    
                    PrevSensorValue = value;
                    Changed = true;             
                }
                else // Stable and no further need for updates
                {
                    // PrevSensorValue is not moved here, so small steps keep being measured
                    // against the last flagged value rather than the previous reading.
                    Changed = false;                    
                }                
                m_Value = value;
                // Types outside the four cases leave the caption empty, so SensorValueString's
                // exception is never reached from this setter.
                string Info=string.Empty;
                switch (TestInput.Type)
                {
                    case eTestInputType.Analog:
                        if(TestInput.TextType == Mk5_Source.eTextTypes.PRES.ToString())
                            Info += "P "; 
                        if (TestInput.TextType == Mk5_Source.eTextTypes.TEMP.ToString())
                            Info +="T ";                        
                        Info += $"{TestInput.Name} ({SensorValueString})";
                        break;
                    case eTestInputType.Digital:
                        Info += $"D {TestInput.Name} ({SensorValueString})";
                        break;
                    case eTestInputType.Spm:
                        Info += $"S {TestInput.Name} ({SensorValueString})";
                        break;
                    case eTestInputType.Fit:
                        Info += $"F {TestInput.Name} ({SensorValueString})";
                        break;
                }
                // Assigns only when the text differs, so an unchanged reading leaves the list item
                // untouched.
                if (Lvi.Text !=Info)
                    Lvi.Text = Info;
            }
        }
        public string SensorValueString
        {
            get
            {
                switch (TestInput.Type)
                {
                    case eTestInputType.Analog:
                        // A sensor error hides the reading entirely.
                        if(!SensorError)
                            return ($"(Sensor Value: {m_Value})");
                        else
                            return $"Sensor error";
                    case eTestInputType.Digital:
                        if (SensorValue == 0)
                            return $"Open";
                        else
                             return $"Closed";
                    case eTestInputType.Spm:
                        if (!ValueOk)
                        {
                            // Not valid while the BrakeActive bit is set means SensorError caused
                            // it. Without that bit, the input is reported as not yet updated.
                            if ((Status & (UInt16)clsPF.eBrakeStatus.BrakeActive)!=0)
                                return "Sensor error";
                            else
                                return "Sensor not yet updated";
                        }
                        return "Valid";
                    case eTestInputType.Fit:
                        if (!ValueOk)
                        {
                            return GetFitStatusInfoText();
                        }
                        return "Valid";
                    default:
                        throw new NotImplementedException($"{TestInput.Type} is not supported in the sensortest!!!");
                }

            }
        }
        public bool Changed { get; set; }
        public bool ValueOk
        {
            get
            {
                switch (TestInput.Type)
                {
                    case eTestInputType.Analog:
                        // The range check is inclusive at both ends. For example, a minimum of 5
                        // and a maximum of 20 pass a reading of 20 and fail a reading of 21.
                        return (!SensorError && (SensorValue>=TestInput.TestMinimum && SensorValue<= TestInput.TestMaximum));
                    case eTestInputType.Digital:
                        //when the measurement does not have to be taken into account return true!
                        if (TestInput.TestState == eTestState.Always_Valid)
                            return true;
                        // Passes only when the raw reading equals the numeric value of the
                        // expected TestState.
                        return (((UInt16)TestInput.TestState) == SensorValue);
                    case eTestInputType.Spm:
                        return (!SensorError && (Status & (UInt16)clsPF.eBrakeStatus.BrakeActive)!=0);
                    case eTestInputType.Fit:
                        return !SensorError;
                    default:
                        throw new NotImplementedException($"{TestInput.Type} is not supported in the sensortest!!!");
                }
            }
        }
        public bool SensorError
        {
            get
            {
                switch (TestInput.Type)
                {
                    case eTestInputType.Analog:
                    case eTestInputType.Spm:
                        // True only when every bit of the SensorError flag is set in Status.
                        return (Status & (UInt16)clsPF.eBrakeStatus.SensorError) == (UInt16)clsPF.eBrakeStatus.SensorError;
                    case eTestInputType.Fit:
                        return (Status & (UInt16)clsPF.eFITDigiStatus.MovingShortCircuit) == (UInt16)clsPF.eFITDigiStatus.MovingShortCircuit;
                    default:
                        return false;
                }
            }
        }


        /// <summary>
        /// Bit field written by callers. SensorError, ValueOk and the caption text all read it.
        /// </summary>
        public int Status;
        public int PrevSensorValue;
        public System.Windows.Forms.ListViewItem Lvi;
        private int m_Value;
        /// <summary>
        /// TestInput and Lvi are assigned before SensorValue = 0, because that setter reads
        /// TestInput.Type and writes Lvi.Text. Reversing the order would dereference null.
        /// </summary>
        public ClsSensorInTest(telvedor.ClsTestInput _TestInput)
        {
            TestInput = _TestInput;

            Lvi = new System.Windows.Forms.ListViewItem();
            SensorValue = 0;
        }
        /// <summary>
        /// The checks run in order and the first match wins, so a status matching an earlier mask
        /// never reaches the later ones. Anything unmatched falls back to "Sensor Not OK".
        /// </summary>
        private string GetFitStatusInfoText()
        {
            //status & 240
            if ((Status & (UInt16)(clsPF.eFITDigiStatus.MeasuredMask)) == (UInt16)clsPF.eFITDigiStatus.OK)
                return "Sensor OK";
            if ((Status & (UInt16)(clsPF.eFITDigiStatus.MeasuredMask)) == (UInt16)clsPF.eFITDigiStatus.NotMeasured)
                return $"Not Measured";
            if ((Status & 48) == 48)
                return $"Open Circuit";
            if ((Status & 80) == 80)
                return $"Short Circuit";
            if ((Status & 144) == 144)
                return $"Check Cable";
            return $"Sensor Not OK";
        }
    }
}
