/*
 * Builds and configures the analog-input base functions. The CreateBF factories turn an input-type
 * byte into the matching concrete subclass. Every constructor then runs Init, which adapts the
 * shared dataset fields (units, locks, visibility) to that subclass, using the subclass's
 * SpecialUnit as the unit written to the range and correction fields. After construction, callers
 * can request a range check: the Minimum and Maximum Range values are read from the dataset and
 * handed to one aClsFuncPSS or to all aClsFuncPSS entries in Nodes, and their messages are joined
 * into one string.
 */
namespace telvedor;

using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using System.Xml;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

public abstract class aClsBFAI : aClsBaseFunction
{
    public abstract override String FunctionName { get; }

    /// <summary>
    /// Unit text that Init writes to the range, correction and, for family sources, approval-range
    /// fields. It is read during base construction, so an override must not depend on fields that
    /// the subclass constructor sets.
    /// </summary>
    public abstract String SpecialUnit { get; }

    /// <summary>
    /// Evaluated on every access, so it reflects the hardware description currently held by
    /// mk5Source.App rather than a value captured at construction.
    /// </summary>
    protected override ClsSdoDef SdoDef => mk5Source.App.Hardware.GetAnaIn();

    public override eTextResBlock TextResBlock 
        => eTextResBlock.AnInTexts;
    
    /// <summary>
    /// The four constructors differ only in the base constructor they chain to. Each ends by
    /// calling Init, so the field adjustments apply both to newly created functions and to ones
    /// rebuilt from XML.
    /// </summary>
    internal aClsBFAI(aClsMk5Source mk5Src, ClsTexts<ClsText> texts)
    :base (mk5Src, texts)
    {
        Init();
    }

    internal aClsBFAI(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
    :base (mk5Src, resMem, freeCSIs)
    {
        Init();
    }

    internal aClsBFAI(XmlNode node, aClsMk5Source mk5Src, String ioName, ClsTexts<ClsText> texts)
    : base (node, mk5Src, ioName, texts)
    {
        Init();
    }

    internal aClsBFAI(XmlNode node, aClsMk5Source mk5Src, String ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
    : base (node, mk5Src, ioName, resMem, freeCSIs)
    {
        Init();
    }

    /// <summary>
    /// Each field is looked up with the second argument false and changed only when the lookup
    /// returns non-null, so a dataset without that field is left alone. Because this virtual method
    /// is called from the constructors, an override runs before the subclass's own constructor
    /// body.
    /// </summary>
    protected virtual void Init()
    {
        aClsField temperatureScalingField = Dataset["Temperature Scaling", false];
        // For example, a ClsBFFlow instance ends up with SpecialLocked = true here, while a
        // ClsBFTemperature instance gets false.
        if (temperatureScalingField != null)
        {
            temperatureScalingField.SpecialLocked = !(this is ClsBFTemperature); // only Temperatur inputs the temperature scaling is possible
        }

        aClsField minRange = Dataset["Minimum Range", false];
        if (minRange != null)
        {
            minRange.SpecialUnit = SpecialUnit;
        }

        aClsField maxRange = Dataset["Maximum Range", false];
        if (maxRange != null)
        {
            maxRange.SpecialUnit = SpecialUnit;
        }

        aClsField measurementCorrection = Dataset["Measurement Correction", false];
        if (measurementCorrection != null)
        {
            measurementCorrection.SpecialUnit = SpecialUnit;
        }

        // Both 4-20mA sensor error fields are hidden for every analog-input subclass; no type
        // check is made.
        aClsField error4_20minDataSet = Dataset["4-20mA Minimum Sensor Error", false];
        if (error4_20minDataSet != null)
        {
            error4_20minDataSet.Visible = false;
        }

        aClsField error4_20maxDataSet = Dataset["4-20mA Maximum Sensor Error", false];
        if (error4_20maxDataSet != null)
        {
            error4_20maxDataSet.Visible = false;
        }

        aClsField pressureMeasurementPassOnBehavior = Dataset["Pressure Measurement", false];
        if (pressureMeasurementPassOnBehavior != null)
        {
            // Editable only for the four pressure classes (mBar, cBar, dBar, Pascal).
            // ClsBFPress_Pascal gets false, while ClsBFFlow or ClsBFTemperature gets true.
            pressureMeasurementPassOnBehavior.SpecialLocked = !(this is ClsBFPress_mBar) && !(this is ClsBFPress_cBar) && !(this is ClsBFPress_dBar) && !(this is ClsBFPress_Pascal);
        }

        // The approval-range fields receive the unit only for family sources; for other sources
        // this method does not touch them.
        if (mk5Source.IsFamily)
        {
            aClsField minSensorApprovalDataset = Dataset["Minimum Sensor Approval Range", false];
            if (minSensorApprovalDataset != null)
            {
                minSensorApprovalDataset.SpecialUnit = SpecialUnit;
            }
            aClsField maxSensorApprovalDataset = Dataset["Maximum Sensor Approval Range", false];
            if (maxSensorApprovalDataset != null)
            {
                maxSensorApprovalDataset.SpecialUnit = SpecialUnit;
            }
        }

    }

    /// <summary>
    /// Casts the raw byte to AnalogInputTypes and returns the matching concrete class. Some class
    /// names differ from the enum name: Flow_l_min yields ClsBFHighFlow and Flow_l_sec yields
    /// ClsBFFlow. Any byte without a case throws Core5Exception with the numeric value in the
    /// message. This includes Temperature_Difference, which only the calculated-input factory
    /// accepts.
    /// </summary>
    internal static aClsBFAI CreateBF(aClsMk5Source mk5Src, Byte inputType, ClsTexts<ClsText> texts)
    {
        switch ((AnalogInputTypes)inputType)
        {
            case AnalogInputTypes.Pressure_dBar:
                return new ClsBFPress_dBar(mk5Src, texts);

            case AnalogInputTypes.Flow_0_1_m3h:
                return new ClsBFFlow_m3h(mk5Src, texts);

            case AnalogInputTypes.Flow_0_0001_m3h:
                return new ClsBFFlow_0_0001m3h(mk5Src, texts);

            case AnalogInputTypes.NoUnit:
                return new ClsBFNoUnit(mk5Src, texts);

            case AnalogInputTypes.Pressure_Pa:
                return new ClsBFPress_Pascal(mk5Src, texts);

            case AnalogInputTypes.Flow_l_min:
                return new ClsBFHighFlow(mk5Src, texts);

            case AnalogInputTypes.HighVibration:
                return new ClsBFHighVibration(mk5Src, texts);

            case AnalogInputTypes.Percentage_0_01:
                return new ClsBFPercentage_0_01(mk5Src, texts);

            case AnalogInputTypes.Power:
                return new ClsBFPower(mk5Src, texts);

            case AnalogInputTypes.Percentage_OSCI:
                return new ClsBFPercentageOSCI(mk5Src, texts);

            case AnalogInputTypes.Concentration_0_001:
                return new ClsBFConcentration_001ppm(mk5Src, texts);

            case AnalogInputTypes.Concentration:
                return new ClsBFConcentration_ppm(mk5Src, texts);

            case AnalogInputTypes.HighSpeed:
                 return new ClsBFHighSpeed(mk5Src, texts);

            case AnalogInputTypes.Percentage:
                return new ClsBFPercentage(mk5Src, texts);
                      
            case AnalogInputTypes.Pressure_cBar:
                return new ClsBFPress_cBar(mk5Src, texts);

            case AnalogInputTypes.Speed:
                return new ClsBFSpeed(mk5Src, texts);
                
            case AnalogInputTypes.Velocity:
                return new ClsBFVelocity(mk5Src, texts);

            case AnalogInputTypes.Current:
                return new ClsBFCurrent(mk5Src, texts);

            case AnalogInputTypes.Current_A:
                return new ClsBFCurrent_A(mk5Src, texts);

            case AnalogInputTypes.Flow_l_sec:
                 return new ClsBFFlow(mk5Src, texts);

            case AnalogInputTypes.Flow_0_1_l_min:
                return new ClsBFFlow_0_1lmin(mk5Src, texts);

            case AnalogInputTypes.Conductivity:
                return new ClsBFConductivity(mk5Src, texts);

            case AnalogInputTypes.Level:
                return new ClsBFLevel(mk5Src, texts);

            case AnalogInputTypes.Vibration:
                 return new ClsBFVibration(mk5Src, texts);

            case AnalogInputTypes.Temperature:
                return new ClsBFTemperature(mk5Src, texts);
                
            case AnalogInputTypes.Pressure_mBar:
                return new ClsBFPress_mBar(mk5Src, texts);

            default:
                throw new Core5Exception("BaseFunction has wrong InputType!\nInput Type = " + inputType.ToString());
        }
    }

    /// <summary>
    /// Uses the same type-to-class mapping as the texts overload, case for case, but builds each
    /// instance through the resMem/freeCSIs constructors. A new input type needs a case in both
    /// switches.
    /// </summary>
    internal static aClsBFAI CreateBF(aClsMk5Source mk5Src, Byte inputType, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
    {
        switch ((AnalogInputTypes)inputType)
        {
            case AnalogInputTypes.Pressure_dBar:
                return new ClsBFPress_dBar(mk5Src, resMem, freeCSIs);

            case AnalogInputTypes.Flow_0_1_m3h:
                return new ClsBFFlow_m3h(mk5Src, resMem, freeCSIs);

            case AnalogInputTypes.Flow_0_0001_m3h:
                return new ClsBFFlow_0_0001m3h(mk5Src, resMem, freeCSIs);

            case AnalogInputTypes.NoUnit:
                return new ClsBFNoUnit(mk5Src, resMem, freeCSIs);

            case AnalogInputTypes.Pressure_Pa:
                return new ClsBFPress_Pascal(mk5Src, resMem, freeCSIs);

            case AnalogInputTypes.Flow_l_min:
                return new ClsBFHighFlow(mk5Src, resMem, freeCSIs);

            case AnalogInputTypes.HighVibration:
                return new ClsBFHighVibration(mk5Src, resMem, freeCSIs);

            case AnalogInputTypes.Percentage_0_01:
                return new ClsBFPercentage_0_01(mk5Src, resMem, freeCSIs);

            case AnalogInputTypes.Power:
                return new ClsBFPower(mk5Src, resMem, freeCSIs);

            case AnalogInputTypes.Percentage_OSCI:
                return new ClsBFPercentageOSCI(mk5Src, resMem, freeCSIs);

            case AnalogInputTypes.Concentration_0_001:
                return new ClsBFConcentration_001ppm(mk5Src, resMem, freeCSIs);

            case AnalogInputTypes.Concentration:
                return new ClsBFConcentration_ppm(mk5Src, resMem, freeCSIs);

            case AnalogInputTypes.HighSpeed:
                return new ClsBFHighSpeed(mk5Src, resMem, freeCSIs);

            case AnalogInputTypes.Velocity:
                return new ClsBFVelocity(mk5Src, resMem, freeCSIs);

            case AnalogInputTypes.Percentage:
                return new ClsBFPercentage(mk5Src, resMem, freeCSIs);

            case AnalogInputTypes.Pressure_cBar:
                return new ClsBFPress_cBar(mk5Src, resMem, freeCSIs);

            case AnalogInputTypes.Speed:
                return new ClsBFSpeed(mk5Src, resMem, freeCSIs);

            case AnalogInputTypes.Current:
                return new ClsBFCurrent(mk5Src, resMem, freeCSIs);

            case AnalogInputTypes.Current_A:
                return new ClsBFCurrent_A(mk5Src, resMem, freeCSIs);

            case AnalogInputTypes.Flow_l_sec:
                return new ClsBFFlow(mk5Src, resMem, freeCSIs);

            case AnalogInputTypes.Conductivity:
                return new ClsBFConductivity(mk5Src, resMem, freeCSIs);

            case AnalogInputTypes.Level:
                return new ClsBFLevel(mk5Src, resMem, freeCSIs);

            case AnalogInputTypes.Vibration:
                return new ClsBFVibration(mk5Src, resMem, freeCSIs);

            case AnalogInputTypes.Temperature:
                return new ClsBFTemperature(mk5Src, resMem, freeCSIs);

            case AnalogInputTypes.Pressure_mBar:
                    return new ClsBFPress_mBar(mk5Src, resMem, freeCSIs);

            case AnalogInputTypes.Flow_0_1_l_min:
                return new ClsBFFlow_0_1lmin(mk5Src, resMem, freeCSIs);

            default:
                throw new Core5Exception("BaseFunction has wrong InputType!\nInput Type = " + inputType.ToString());
        }
    }

    /// <summary>
    /// Checks a single function against the current range by wrapping it in a one-element list.
    /// </summary>
    public String CheckRangesForFuncPss(aClsFuncPSS clsFuncPss)
    {
        return CheckRangesForFuncPssList(new List<aClsFuncPSS> { clsFuncPss });
    }

    /// <summary>
    /// Checks every aClsFuncPSS found among this function's Nodes against the current range.
    /// </summary>
    public String CheckRangesForAllFuncPss()
    {
        List<aClsFuncPSS> clsFuncPssList = FlattenNodesToFuncPSSList();
        return CheckRangesForFuncPssList(clsFuncPssList);
    }

    /// <summary>
    /// Returns null when IsRangeCheckNeeded says no or when either range field is missing, so null
    /// means no check ran. Callers must tell that apart from an empty string.
    /// </summary>
    private String CheckRangesForFuncPssList(List<aClsFuncPSS> clsFuncPssList)
    {
        if (!IsRangeCheckNeeded())
        {
            return null;
        }
        Int32 minRange = 0;
        Int32 maxRange = 0;
        try
        {
            // Only ClsFieldNotFoundException is caught below. An exception from Convert.ToInt32,
            // such as one for a value outside the Int32 range, reaches the caller.
            minRange = Convert.ToInt32(Dataset["Minimum Range"].Value);
            maxRange = Convert.ToInt32(Dataset["Maximum Range"].Value);
        }
        catch (ClsFieldNotFoundException)
        {
            // If we cannot find the fields to perform the range check, then we should just return and not perform the range check
            return null;
        }

        String failureMessage = String.Empty;
        // Messages are appended in list order with no separator, and a null result adds nothing.
        // For two functions returning "A" and null the result is "A"; an empty list yields
        // String.Empty.
        clsFuncPssList.ForEach(funcPss => failureMessage += funcPss.CheckRangesForAllDatasets(minRange, maxRange));

        
        return failureMessage;
    }

    /// <summary>
    /// Only the direct entries of Nodes are examined, not their descendants. Entries that are not
    /// aClsFuncPSS are skipped, and the original order is kept.
    /// </summary>
    private List<aClsFuncPSS> FlattenNodesToFuncPSSList()
    {
        List<aClsFuncPSS> resultList = new List<aClsFuncPSS>();
        
        foreach (var node in Nodes)
        {
            var treeNode = node as aClsFuncPSS;
            if (treeNode != null)
            {
                resultList.Add(treeNode);
            }
        }
        return resultList;
    }
}
