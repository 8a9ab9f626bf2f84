namespace telvedor.Ixnera
{
    /// <summary>
    /// Types for Machine Profile links
    /// </summary>
    public enum eMPLinkType
    {
        /// <summary> Default Pressure MP Link </summary>
        Pres, 
        /// <summary> Default Temperature MP Link </summary>
        Temp, 
        /// <summary> Custom Pressure MP Link </summary>
        CPres, 
        /// <summary> CustomTemperature MP Link </summary>
        CTemp,
        /// <summary> CustomDefaultDigitalInput MP Link </summary>
        DigIn,
        /// <summary> CustomDefaultDigitalOutput MP Link </summary>
        DigOut, 
        /// <summary> DefaultSpeed MP Link </summary>
        Speed, 
        /// <summary> DefaultVibration MP Link </summary>
        Vibra, 
        /// <summary> DefaultLevel MP Link </summary>
        Level, 
        /// <summary> DefaultCondition MP Link </summary>
        Cond, 
        /// <summary> DefaultFlow MP Link </summary>
        Flow,
        /// <summary> DefaultCurrent MP Link </summary>
        Curr, 
        /// <summary> DefaultPercentage MP Link </summary>
        Perct, 
        /// <summary> DefaultConductivity MP Link </summary>
        Conc, 
        /// <summary> DefaultOutputPercentage MP Link </summary>
        OutPerct, 
        /// <summary> DefaultOutputCurrent MP Link </summary>
        OutCurr, 
        /// <summary> DefaultSPMValue MP Link </summary>
        SPM, 
        /// <summary> DefaultStepperMotorOutput MP Link </summary>
        StepperOutput,
        /// <summary> DefaultPreviousScreenComment MP Link </summary>
        Prev_SL_Comment,
        /// <summary> DefaultPower MP Link </summary>
        Power,
        /// <summary> DefaultOutputPressure MP Link </summary>
        OutPres,
        /// <summary> DefaultOutputSpeed MP Link </summary>
        OutSpeed
    }
}
