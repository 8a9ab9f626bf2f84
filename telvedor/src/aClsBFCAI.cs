/*
 * Base for calculated analog inputs, which pair an input type with a calculation type. CreateBF
 * maps an input-type byte to a concrete subclass and passes the calculation type through. New
 * instances store that type both in CalcType and in the dataset's Calculation Type field;
 * instances rebuilt from XML read it from the CalcType attribute that ToXml writes. Every
 * constructor then runs Init, which picks the unit for the Range Minimum and Range Maximum fields
 * from CalcType, the Input Type field and the subclass's SpecialUnit.
 */
namespace telvedor;

using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

public abstract class aClsBFCAI : aClsBaseFunction
{
    /// <summary>
    /// Calculation types
    /// </summary>
    public eCalculation CalcType;

    public abstract override String FunctionName { get; }

    /// <summary>
    /// Unit for the range fields unless Init overrides it. It is read during base construction, so
    /// subclasses must not base it on state that their own constructor sets.
    /// </summary>
    public abstract String SpecialUnit { get; }

    /// <summary>
    /// Recomputed on each access from the hardware description, using the calculated-analog-input
    /// definition.
    /// </summary>
    protected override ClsSdoDef SdoDef => mk5Source.App.Hardware.GetCalcAnaIn();

    public override eTextResBlock TextResBlock 
        => eTextResBlock.CalcAnInTexts;
    
    /// <summary>
    /// Writing the calculation type to the dataset before Init keeps the field and CalcType equal
    /// for new instances. The field holds the enum's Int32 value.
    /// </summary>
    internal aClsBFCAI(eCalculation calcType, aClsMk5Source mk5Src, ClsTexts<ClsText> texts)
    : base(mk5Src, texts)
    {
        CalcType = calcType;
        Dataset["Calculation Type"].Value = (Int32)calcType;

        Init();
    }

    internal aClsBFCAI(eCalculation calcType, aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
    : base(mk5Src, resMem, freeCSIs)
    {
        CalcType = calcType;
        Dataset["Calculation Type"].Value = (Int32)calcType;

        Init();
    }

    internal aClsBFCAI(XmlNode node, aClsMk5Source mk5Src, String ioName, ClsTexts<ClsText> texts)
    : base (node, mk5Src, ioName, texts)
    {
        // Enum.Parse accepts the name that ToXml writes. A missing CalcType attribute or an
        // unknown name throws, so no instance is built. These XML constructors set only the
        // CalcType field and do not write the dataset value.
        CalcType = (eCalculation)Enum.Parse(typeof(eCalculation), node.Attributes["CalcType"].Value);

        Init();
    }

    internal aClsBFCAI(XmlNode node, aClsMk5Source mk5Src, String ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
    : base (node, mk5Src, ioName, resMem, freeCSIs)
    {
        CalcType = (eCalculation)Enum.Parse(typeof(eCalculation), node.Attributes["CalcType"].Value);
        Init();
    }

    /// <summary>
    /// Picks one unit and writes it to both range fields. Presence is checked with Contains, so a
    /// dataset without those fields is left unchanged.
    /// </summary>
    private void Init()
    {
        // Ratio forces "0.001" regardless of the subclass unit; every other calculation type takes
        // SpecialUnit.
        String calcInputSpecialUnit = CalcType == eCalculation.Ratio ? "0.001" : SpecialUnit;

        // R424536: special SpecialUnit for Calculated Inputs with input type Temperature and calculation method subtraction
        if ((Dataset["Input Type"].Int64Value == 1) && ((Int32)CalcType == 0))
        {
            // This check runs after the Ratio choice. So when the Input Type value is 1 and the
            // calculation type's integer value is 0, this text replaces whatever was picked above.
            calcInputSpecialUnit = "dT - 0.1 °C";
        }
        if (Dataset.Contains("Range Minimum"))
        {
            Dataset["Range Minimum"].SpecialUnit = calcInputSpecialUnit;
        }
        if (Dataset.Contains("Range Maximum"))
        {
            Dataset["Range Maximum"].SpecialUnit = calcInputSpecialUnit;
        }
    }

    /// <summary>
    /// Both Temperature and Temperature_Difference produce ClsBFCalcInTemp. Flow_0_1_l_min has no
    /// case here, so it throws Core5Exception like any other unmatched byte. calculationType is
    /// passed to the subclass without checks.
    /// </summary>
    internal static aClsBFCAI CreateBF(aClsMk5Source mk5Source, Byte inputType, eCalculation calculationType, ClsTexts<ClsText> texts)
    {
        switch ((AnalogInputTypes)inputType)
        {
            case AnalogInputTypes.Pressure_dBar:
                return new ClsBFCalcInPress_dBar(calculationType, mk5Source, texts);

            case AnalogInputTypes.Flow_0_1_m3h:
                return new ClsBFCalcInFlow_m3h(calculationType, mk5Source, texts);

            case AnalogInputTypes.Flow_0_0001_m3h:
                return new ClsBFCalcInFlow_0_0001m3h(calculationType, mk5Source, texts);

            case AnalogInputTypes.NoUnit:
                return new ClsBFCalcInNoUnit(calculationType, mk5Source, texts);

            case AnalogInputTypes.Pressure_Pa:
                return new ClsBFCalcInPress_Pascal(calculationType, mk5Source, texts);

            case AnalogInputTypes.Flow_l_min:
                return new ClsBFCalcInHighFlow(calculationType, mk5Source, texts);

            case AnalogInputTypes.HighVibration:
                return new ClsBFCalcInHighVibration(calculationType, mk5Source, texts);

            case AnalogInputTypes.Percentage_0_01:
                return new ClsBFCalcInPercentage_0_01(calculationType, mk5Source, texts);

            case AnalogInputTypes.Power:
                return new ClsBFCalcInPower(calculationType, mk5Source, texts);

            case AnalogInputTypes.Temperature_Difference:
                return new ClsBFCalcInTemp(calculationType, mk5Source, texts);

            case AnalogInputTypes.Percentage_OSCI:
                return new ClsBFCalcInPercentageOSCI(calculationType, mk5Source, texts);

            case AnalogInputTypes.Concentration_0_001:
                return new ClsBFCalcInConcentration_001ppm(calculationType, mk5Source, texts);

            case AnalogInputTypes.Concentration:
                return new ClsBFCalcInConcentration_ppm(calculationType, mk5Source, texts);

            case AnalogInputTypes.HighSpeed:
                return new ClsBFCalcInHighSpeed(calculationType, mk5Source, texts);

            case AnalogInputTypes.Velocity:
                return new ClsBFCalcInVelocity(calculationType, mk5Source, texts);

            case AnalogInputTypes.Percentage:
                return new ClsBFCalcInPercentage(calculationType, mk5Source, texts);

            case AnalogInputTypes.Pressure_cBar:
                return new ClsBFCalcInPress_cBar(calculationType, mk5Source, texts);

            case AnalogInputTypes.Speed:
                return new ClsBFCalcInSpeed(calculationType, mk5Source, texts);

            case AnalogInputTypes.Current:
                return new ClsBFCalcInCurrent(calculationType, mk5Source, texts);

            case AnalogInputTypes.Current_A:
                return new ClsBFCalcInCurrent_A(calculationType, mk5Source, texts);

            case AnalogInputTypes.Flow_l_sec:
                return new ClsBFCalcInFlow(calculationType, mk5Source, texts);

            case AnalogInputTypes.Conductivity:
                return new ClsBFCalcInConductivity(calculationType, mk5Source, texts);

            case AnalogInputTypes.Level:
                return new ClsBFCalcInLevel(calculationType, mk5Source, texts);

            case AnalogInputTypes.Vibration:
                return new ClsBFCalcInVibration(calculationType, mk5Source, texts);

            case AnalogInputTypes.Temperature:
                return new ClsBFCalcInTemp(calculationType, mk5Source, texts);

            case AnalogInputTypes.Pressure_mBar:
                return new ClsBFCalcInPress_mBar(calculationType, mk5Source, texts);

            default:
                throw new Core5Exception($"Calculated Input has wrong InputType!\nInput Type = {inputType}");
        }
    }

    /// <summary>
    /// Mirrors the texts overload case for case, but constructs through the resourceMemory/freeCSIs
    /// constructors. A new input type has to be added to both switches.
    /// </summary>
    internal static aClsBFCAI CreateBF(aClsMk5Source mk5Source, Byte inputType, eCalculation calculationType, aClsResMem resourceMemory, List<ClsFreeCSI> freeCSIs)
    {
        switch ((AnalogInputTypes)inputType)
        {
            case AnalogInputTypes.Pressure_dBar:
                return new ClsBFCalcInPress_dBar(calculationType, mk5Source, resourceMemory, freeCSIs);

            case AnalogInputTypes.Flow_0_1_m3h:
                return new ClsBFCalcInFlow_m3h(calculationType, mk5Source, resourceMemory, freeCSIs);

            case AnalogInputTypes.Flow_0_0001_m3h:
                return new ClsBFCalcInFlow_0_0001m3h(calculationType, mk5Source, resourceMemory, freeCSIs);

            case AnalogInputTypes.NoUnit:
                return new ClsBFCalcInNoUnit(calculationType, mk5Source, resourceMemory, freeCSIs);

            case AnalogInputTypes.Pressure_Pa:
                return new ClsBFCalcInPress_Pascal(calculationType, mk5Source, resourceMemory, freeCSIs);

            case AnalogInputTypes.Flow_l_min:
                return new ClsBFCalcInHighFlow(calculationType, mk5Source, resourceMemory, freeCSIs);

            case AnalogInputTypes.HighVibration:
                return new ClsBFCalcInHighVibration(calculationType, mk5Source, resourceMemory, freeCSIs);

            case AnalogInputTypes.Percentage_0_01:
                return new ClsBFCalcInPercentage_0_01(calculationType, mk5Source, resourceMemory, freeCSIs);

            case AnalogInputTypes.Power:
                return new ClsBFCalcInPower(calculationType, mk5Source, resourceMemory, freeCSIs);

            case AnalogInputTypes.Temperature_Difference:
                return new ClsBFCalcInTemp(calculationType, mk5Source, resourceMemory, freeCSIs);

            case AnalogInputTypes.Percentage_OSCI:
                return new ClsBFCalcInPercentageOSCI(calculationType, mk5Source, resourceMemory, freeCSIs);

            case AnalogInputTypes.Concentration_0_001:
                return new ClsBFCalcInConcentration_001ppm(calculationType, mk5Source, resourceMemory, freeCSIs);

            case AnalogInputTypes.Concentration:
                return new ClsBFCalcInConcentration_ppm(calculationType, mk5Source, resourceMemory, freeCSIs);

            case AnalogInputTypes.HighSpeed:
                return new ClsBFCalcInHighSpeed(calculationType, mk5Source, resourceMemory, freeCSIs);

            case AnalogInputTypes.Velocity:
                return new ClsBFCalcInVelocity(calculationType, mk5Source, resourceMemory, freeCSIs);

            case AnalogInputTypes.Percentage:
                return new ClsBFCalcInPercentage(calculationType, mk5Source, resourceMemory, freeCSIs);

            case AnalogInputTypes.Pressure_cBar:
                return new ClsBFCalcInPress_cBar(calculationType, mk5Source, resourceMemory, freeCSIs);

            case AnalogInputTypes.Speed:
                return new ClsBFCalcInSpeed(calculationType, mk5Source, resourceMemory, freeCSIs);

            case AnalogInputTypes.Current:
                return new ClsBFCalcInCurrent(calculationType, mk5Source, resourceMemory, freeCSIs);

            case AnalogInputTypes.Current_A:
                return new ClsBFCalcInCurrent_A(calculationType, mk5Source, resourceMemory, freeCSIs);

            case AnalogInputTypes.Flow_l_sec:
                return new ClsBFCalcInFlow(calculationType, mk5Source, resourceMemory, freeCSIs);

            case AnalogInputTypes.Conductivity:
                return new ClsBFCalcInConductivity(calculationType, mk5Source, resourceMemory, freeCSIs);

            case AnalogInputTypes.Level:
                return new ClsBFCalcInLevel(calculationType, mk5Source, resourceMemory, freeCSIs);

            case AnalogInputTypes.Vibration:
                return new ClsBFCalcInVibration(calculationType, mk5Source, resourceMemory, freeCSIs);

            case AnalogInputTypes.Temperature:
                return new ClsBFCalcInTemp(calculationType, mk5Source, resourceMemory, freeCSIs);

            case AnalogInputTypes.Pressure_mBar:
                return new ClsBFCalcInPress_mBar(calculationType, mk5Source, resourceMemory, freeCSIs);

            default:
                throw new Core5Exception($"Calculated Input has wrong InputType!\nInput Type = {inputType}");
        }
    }

    /// <summary>
    /// Extends the base XML with a CalcType attribute holding the enum name, which the XML
    /// constructors parse back. A null document is rejected before the base serializer runs.
    /// </summary>
    public override XmlNode ToXml(XmlDocument doc, eXmlExcludes excludes)
    {
        if (doc == null)
        {
            throw new ArgumentNullException(nameof(doc));
        }

        var newNode = base.ToXml(doc, excludes);

        var calcTypeAttribut = doc.CreateAttribute("CalcType");
        calcTypeAttribut.Value = CalcType.ToString();
        newNode.Attributes.Append(calcTypeAttribut);
     
        return newNode;
    }
}
