/*
 * Defines concrete block-function types. Each one is a thin subclass that fixes a display name, a
 * unit label, a text category and an image key for either an analog output or a calculated analog
 * input. Every constructor passes its arguments to the base class unchanged and then sets ImageKey
 * and SelectedImageKey to one string. Output classes then overwrite the dataset entry "Type" with
 * a fixed AnalogOutputTypes value in every constructor. Calculated input classes set "Input Type"
 * only in the constructors that take an eCalculation, and they choose it from that value.
 */
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using System;
using System.Collections.Generic;
using System.Xml;

namespace telvedor {

    /// <summary>
    /// Analog output block labelled in microamperes. The four constructors differ only in what they
    /// hand to the base class: an XmlNode and ioName with either a text collection or an aClsResMem
    /// and a ClsFreeCSI list, or the same two pairs without a node. All four end by forcing "Type"
    /// to Current_0_0001.
    /// </summary>
    public class ClsBFCurrentOut : aClsBFAO {

        /// <summary>
        /// The three current output classes differ only here, in SpecialUnit and in the "Type"
        /// value. They share TextType OUTCURR and the "Current" image key.
        /// </summary>
        public override string FunctionName => "Current Out (µA)";

        public override string SpecialUnit => "Current - µA";

        protected internal override eTextTypes TextType => eTextTypes.OUTCURR;

        /// <summary>
        /// The node constructors are internal, so only code in this assembly can build a block from
        /// an XmlNode. The two constructors without a node are public.
        /// </summary>
        internal ClsBFCurrentOut(
            XmlNode node,
            aClsMk5Source mk5Src,
            string ioName,
            ClsTexts<ClsText> texts)
            : base(node, mk5Src, ioName, texts) {
            // The chained assignment stores the string in SelectedImageKey and copies the same
            // string into ImageKey, so both keys always hold the same value.
            ImageKey = SelectedImageKey = "Current";
            // This runs after the base constructor, so whatever the base left in "Type" is
            // replaced by Current_0_0001. The entry therefore never differs between blocks of this
            // class.
            Dataset["Type", true].Value = AnalogOutputTypes.Current_0_0001;
        }

        /// <summary>
        /// This node constructor takes an aClsResMem and a ClsFreeCSI list instead of a text
        /// collection. Its body matches the other three constructors line for line.
        /// </summary>
        internal ClsBFCurrentOut(
            XmlNode node,
            aClsMk5Source mk5Src,
            string ioName,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs)
            : base(node, mk5Src, ioName, resMem, freeCSIs) {
            ImageKey = SelectedImageKey = "Current";
            Dataset["Type", true].Value = AnalogOutputTypes.Current_0_0001;
        }

        /// <summary>
        /// Public constructor without a node. The same two steps run after the base constructor
        /// returns.
        /// </summary>
        public ClsBFCurrentOut(
            aClsMk5Source mk5Src,
            ClsTexts<ClsText> texts)
            : base(mk5Src, texts) {
            ImageKey = SelectedImageKey = "Current";
            Dataset["Type", true].Value = AnalogOutputTypes.Current_0_0001;
        }

        /// <summary>
        /// Public variant with an aClsResMem and a ClsFreeCSI list instead of texts. A change to
        /// the image key or the output type has to be repeated in all four constructors.
        /// </summary>
        public ClsBFCurrentOut(
            aClsMk5Source mk5Src,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs)
            : base(mk5Src, resMem, freeCSIs) {
            ImageKey = SelectedImageKey = "Current";
            Dataset["Type", true].Value = AnalogOutputTypes.Current_0_0001;
        }
    }

    /// <summary>
    /// Milliampere version of the current output block. It has the same layout as the microampere
    /// class, with Current_0_001 as the fixed "Type" and an mA unit label.
    /// </summary>
    public class ClsBFCurrentOut_mA : aClsBFAO {

        public override string FunctionName => "Current Out (mA)";

        public override string SpecialUnit => "Current - mA";

        protected internal override eTextTypes TextType => eTextTypes.OUTCURR;

        internal ClsBFCurrentOut_mA(
            XmlNode node,
            aClsMk5Source mk5Src,
            string ioName,
            ClsTexts<ClsText> texts)
            : base(node, mk5Src, ioName, texts) {
            ImageKey = SelectedImageKey = "Current";
            // Each of the four constructors writes Current_0_001 after its base call, so the value
            // read back from "Type" is the same whichever constructor built the block.
            Dataset["Type", true].Value = AnalogOutputTypes.Current_0_001;
        }

        internal ClsBFCurrentOut_mA(
            XmlNode node,
            aClsMk5Source mk5Src,
            string ioName,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs)
            : base(node, mk5Src, ioName, resMem, freeCSIs) {
            ImageKey = SelectedImageKey = "Current";
            Dataset["Type", true].Value = AnalogOutputTypes.Current_0_001;
        }

        public ClsBFCurrentOut_mA(
            aClsMk5Source mk5Src,
            ClsTexts<ClsText> texts)
            : base(mk5Src, texts) {
            ImageKey = SelectedImageKey = "Current";
            Dataset["Type", true].Value = AnalogOutputTypes.Current_0_001;
        }

        public ClsBFCurrentOut_mA(
            aClsMk5Source mk5Src,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs)
            : base(mk5Src, resMem, freeCSIs) {
            ImageKey = SelectedImageKey = "Current";
            Dataset["Type", true].Value = AnalogOutputTypes.Current_0_001;
        }
    }

    /// <summary>
    /// Ampere version of the current output block. Its fixed "Type" is AnalogOutputTypes.Current;
    /// everything else follows the pattern of the two classes above.
    /// </summary>
    public class ClsBFCurrentOut_A : aClsBFAO {

        public override string FunctionName => "Current Out (A)";

        public override string SpecialUnit => "Current - A";

        protected internal override eTextTypes TextType => eTextTypes.OUTCURR;

        internal ClsBFCurrentOut_A(
            XmlNode node,
            aClsMk5Source mk5Src,
            string ioName,
            ClsTexts<ClsText> texts)
            : base(node, mk5Src, ioName, texts) {
            ImageKey = SelectedImageKey = "Current";
            // Overwrites any "Type" left by the base constructor, as in the sibling classes.
            Dataset["Type", true].Value = AnalogOutputTypes.Current;
        }

        internal ClsBFCurrentOut_A(
            XmlNode node,
            aClsMk5Source mk5Src,
            string ioName,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs)
            : base(node, mk5Src, ioName, resMem, freeCSIs) {
            ImageKey = SelectedImageKey = "Current";
            Dataset["Type", true].Value = AnalogOutputTypes.Current;
        }

        public ClsBFCurrentOut_A(
            aClsMk5Source mk5Src,
            ClsTexts<ClsText> texts)
            : base(mk5Src, texts) {
            ImageKey = SelectedImageKey = "Current";
            Dataset["Type", true].Value = AnalogOutputTypes.Current;
        }

        public ClsBFCurrentOut_A(
            aClsMk5Source mk5Src,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs)
            : base(mk5Src, resMem, freeCSIs) {
            ImageKey = SelectedImageKey = "Current";
            Dataset["Type", true].Value = AnalogOutputTypes.Current;
        }
    }

    /// <summary>
    /// Analog output block for a voltage. On top of "Type", each new block presets the output
    /// range; a loaded block keeps its own.
    /// </summary>
    public class ClsBFVoltageOut : aClsBFAO {


        public override string FunctionName => "Voltage Out";

        /// <summary>
        /// This unit label is in whole volts, while the min and max range entries carry their own
        /// "Voltage - 0.001 V" label, set in every constructor. The block and its range therefore
        /// show different steps.
        /// </summary>
        public override string SpecialUnit => "Voltage - V";

        /// <summary>
        /// Shares OUTCURR with the three current output classes.
        /// </summary>
        protected internal override eTextTypes TextType => eTextTypes.OUTCURR;

        internal ClsBFVoltageOut(
            XmlNode node,
            aClsMk5Source mk5Src,
            string ioName,
            ClsTexts<ClsText> texts)
            : base(node, mk5Src, ioName, texts) {
            ImageKey = SelectedImageKey = "Current";
            Dataset["Type", true].Value = AnalogOutputTypes.Voltage;
            // The range is stored in steps of 0.001 V; the loaded min and max are kept. New blocks
            // start at min 0 and max 10000, which give 0 V to 10 V, since 10000 × 0.001 V = 10 V.
            // UnitOrType is cleared so that the SpecialUnit set next is the only unit source for
            // this entry. Keep these lines together for both min and max.
            Dataset["Range Output Value - min", true].Visual.VisInfoPar.UnitOrType = string.Empty;
            Dataset["Range Output Value - min", true].SpecialUnit = "Voltage - 0.001 V";
            Dataset["Range Output Value - max", true].Visual.VisInfoPar.UnitOrType = string.Empty;
            Dataset["Range Output Value - max", true].SpecialUnit = "Voltage - 0.001 V";

        }

        /// <summary>
        /// Loading constructor. The min and max loaded by the base constructor are kept; only
        /// their units are set here.
        /// </summary>
        internal ClsBFVoltageOut(
            XmlNode node,
            aClsMk5Source mk5Src,
            string ioName,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs)
            : base(node, mk5Src, ioName, resMem, freeCSIs) {
            ImageKey = SelectedImageKey = "Current";
            Dataset["Type", true].Value = AnalogOutputTypes.Voltage;
            Dataset["Range Output Value - min", true].Visual.VisInfoPar.UnitOrType = string.Empty;
            Dataset["Range Output Value - min", true].SpecialUnit = "Voltage - 0.001 V";
            Dataset["Range Output Value - max", true].Visual.VisInfoPar.UnitOrType = string.Empty;
            Dataset["Range Output Value - max", true].SpecialUnit = "Voltage - 0.001 V";
        }

        /// <summary>
        /// Public constructor for a new block. Unlike the two node constructors, it writes the
        /// values of min and max as well as their units.
        /// </summary>
        public ClsBFVoltageOut(
            aClsMk5Source mk5Src,
            ClsTexts<ClsText> texts)
            : base(mk5Src, texts) {
            ImageKey = SelectedImageKey = "Current";
            Dataset["Type", true].Value = AnalogOutputTypes.Voltage;
            // Here min is written before its unit entries are changed, and the same order is used
            // for max below.
            Dataset["Range Output Value - min", true].Value = 0;
            Dataset["Range Output Value - min", true].Visual.VisInfoPar.UnitOrType = string.Empty;
            Dataset["Range Output Value - min", true].SpecialUnit = "Voltage - 0.001 V";
            // The preset max of 10000 is written in both public constructors, so a new default has
            // to be changed in both places.
            Dataset["Range Output Value - max", true].Value = 10000;
            Dataset["Range Output Value - max", true].Visual.VisInfoPar.UnitOrType = string.Empty;
            Dataset["Range Output Value - max", true].SpecialUnit = "Voltage - 0.001 V";
        }

        /// <summary>
        /// Public constructor with an aClsResMem and a ClsFreeCSI list. It applies the same presets
        /// and unit settings as the text-collection constructor above.
        /// </summary>
        public ClsBFVoltageOut(
            aClsMk5Source mk5Src,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs)
            : base(mk5Src, resMem, freeCSIs) {
            ImageKey = SelectedImageKey = "Current";
            Dataset["Type", true].Value = AnalogOutputTypes.Voltage;
            Dataset["Range Output Value - min", true].Value = 0;
            Dataset["Range Output Value - min", true].Visual.VisInfoPar.UnitOrType = string.Empty;
            Dataset["Range Output Value - min", true].SpecialUnit = "Voltage - 0.001 V";
            Dataset["Range Output Value - max", true].Value = 10000;
            Dataset["Range Output Value - max", true].Visual.VisInfoPar.UnitOrType = string.Empty;
            Dataset["Range Output Value - max", true].SpecialUnit = "Voltage - 0.001 V";
        }
    }



    /// <summary>
    /// Pressure output block in mBar. Its fixed "Type" is Pressure_mBar, its texts come from
    /// OUTPRES and its image key is "Pressure".
    /// </summary>
    public class ClsBFPres_mBarOut : aClsBFAO {

        public override string FunctionName => "Pressure Out";

        public override string SpecialUnit => "Pressure - mBar";

        protected internal override eTextTypes TextType => eTextTypes.OUTPRES;

        internal ClsBFPres_mBarOut(
            XmlNode node,
            aClsMk5Source mk5Src,
            string ioName,
            ClsTexts<ClsText> texts)
            : base(node, mk5Src, ioName, texts) {
            ImageKey = SelectedImageKey = "Pressure";
            // As with the other outputs, this assignment runs after the base constructor and
            // replaces any "Type" it left.
            Dataset["Type", true].Value = AnalogOutputTypes.Pressure_mBar;
        }

        internal ClsBFPres_mBarOut(
            XmlNode node,
            aClsMk5Source mk5Src,
            string ioName,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs)
            : base(node, mk5Src, ioName, resMem, freeCSIs) {
            ImageKey = SelectedImageKey = "Pressure";
            Dataset["Type", true].Value = AnalogOutputTypes.Pressure_mBar;
        }

        /// <summary>
        /// The public constructors set only the image key and "Type"; no range presets are written,
        /// unlike in the voltage block.
        /// </summary>
        public ClsBFPres_mBarOut(
            aClsMk5Source mk5Src,
            ClsTexts<ClsText> texts)
            : base(mk5Src, texts) {
            ImageKey = SelectedImageKey = "Pressure";
            Dataset["Type", true].Value = AnalogOutputTypes.Pressure_mBar;
        }

        public ClsBFPres_mBarOut(
            aClsMk5Source mk5Src,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs)
            : base(mk5Src, resMem, freeCSIs) {
            ImageKey = SelectedImageKey = "Pressure";
            Dataset["Type", true].Value = AnalogOutputTypes.Pressure_mBar;
        }
    }

    /// <summary>
    /// Speed output block. It follows the same pattern, with Speed as the fixed "Type", an rpm unit
    /// label and OUTSPEED as text category.
    /// </summary>
    public class ClsBFSpeedOut : aClsBFAO {

        public override string FunctionName => "Speed Out";

        public override string SpecialUnit => "Speed - rpm";

        protected internal override eTextTypes TextType => eTextTypes.OUTSPEED;

        internal ClsBFSpeedOut(
            XmlNode node,
            aClsMk5Source mk5Src,
            string ioName,
            ClsTexts<ClsText> texts)
            : base(node, mk5Src, ioName, texts) {
            ImageKey = SelectedImageKey = "Speed";
            // Every constructor of this class forces Speed, so "Type" cannot be chosen per
            // instance through any constructor here.
            Dataset["Type", true].Value = AnalogOutputTypes.Speed;
        }

        internal ClsBFSpeedOut(
            XmlNode node,
            aClsMk5Source mk5Src,
            string ioName,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs)
            : base(node, mk5Src, ioName, resMem, freeCSIs) {
            ImageKey = SelectedImageKey = "Speed";
            Dataset["Type", true].Value = AnalogOutputTypes.Speed;
        }

        public ClsBFSpeedOut(
            aClsMk5Source mk5Src,
            ClsTexts<ClsText> texts)
            : base(mk5Src, texts) {
            ImageKey = SelectedImageKey = "Speed";
            Dataset["Type", true].Value = AnalogOutputTypes.Speed;
        }

        public ClsBFSpeedOut(
            aClsMk5Source mk5Src,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs)
            : base(mk5Src, resMem, freeCSIs) {
            ImageKey = SelectedImageKey = "Speed";
            Dataset["Type", true].Value = AnalogOutputTypes.Speed;
        }
    }


    /// <summary>
    /// Calculated input block for pressure in mBar. The node constructors set only the image key.
    /// "Input Type" is chosen only in the two constructors that receive an eCalculation, and these
    /// also pass that value to the base class.
    /// </summary>
    public class ClsBFCalcInPress_mBar : aClsBFCAI {

        public override string FunctionName => "Calculated Input Pressure (mBar)";

        /// <summary>
        /// Uses the "P - " prefix, as the cBar and dBar classes do, not the "Pressure - " prefix of
        /// the pressure output block.
        /// </summary>
        public override string SpecialUnit => "P - mBar";

        protected internal override eTextTypes TextType => eTextTypes.CPRES;

        /// <summary>
        /// The node constructors do not touch "Input Type", so it keeps whatever value the base
        /// constructor set.
        /// </summary>
        internal ClsBFCalcInPress_mBar(
            XmlNode node,
            aClsMk5Source mk5Src,
            string ioName,
            ClsTexts<ClsText> texts)
            : base(node, mk5Src, ioName, texts) {
            ImageKey = SelectedImageKey = "Pressure";
        }

        internal ClsBFCalcInPress_mBar(
            XmlNode node,
            aClsMk5Source mk5Src,
            string ioName,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs)
            : base(node, mk5Src, ioName, resMem, freeCSIs) {
            ImageKey = SelectedImageKey = "Pressure";
        }

        /// <summary>
        /// New-block constructor. The calculation kind goes to the base first and then selects the
        /// input type.
        /// </summary>
        public ClsBFCalcInPress_mBar(
            eCalculation calcType,
            aClsMk5Source mk5Src,
            ClsTexts<ClsText> texts)
            : base(calcType, mk5Src, texts) {
            ImageKey = SelectedImageKey = "Pressure";
            // Ratio maps to AnalogInputTypes.Ratio, and every other eCalculation gives
            // Pressure_mBar. For example, Sum or Average yield Pressure_mBar, while Ratio yields
            // Ratio.
            Dataset["Input Type", true].Value = calcType == eCalculation.Ratio ? AnalogInputTypes.Ratio : AnalogInputTypes.Pressure_mBar;
        }

        public ClsBFCalcInPress_mBar(
            eCalculation calcType,
            aClsMk5Source mk5Src,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs)
            : base(calcType, mk5Src, resMem, freeCSIs) {
            ImageKey = SelectedImageKey = "Pressure";
            // Same choice as in the text-collection constructor; the two lines must stay in step.
            Dataset["Input Type", true].Value = calcType == eCalculation.Ratio ? AnalogInputTypes.Ratio : AnalogInputTypes.Pressure_mBar;
        }
    }

    /// <summary>
    /// Calculated temperature input. It derives from aClsBFCalcInTempBase rather than aClsBFCAI,
    /// and it supplies its unit by overriding SpecialUnitImpl instead of SpecialUnit.
    /// </summary>
    public class ClsBFCalcInTemp : aClsBFCalcInTempBase {

        public override string FunctionName => "Calculated Input Temperature";

        /// <summary>
        /// Not an override but a plain property whose text follows CalcType. Difference gives "dT -
        /// 0.1 °C", and Sum, Ratio, Average and any other value give "T - 0.1 °C". It is evaluated
        /// on each read, so the label follows CalcType rather than the constructor argument.
        /// </summary>
        public string SpecialUnit => CalcType == eCalculation.Difference ? @"dT - 0.1 °C" : @"T - 0.1 °C";

        /// <summary>
        /// Forwards to SpecialUnit, so code that reads SpecialUnitImpl through the base type gets
        /// the label that depends on CalcType.
        /// </summary>
        public override string SpecialUnitImpl => SpecialUnit;

        protected internal override eTextTypes TextType => eTextTypes.CTEMP;

        /// <summary>
        /// As in the other calculated inputs, the node constructors set only the image key and
        /// leave "Input Type" to the base.
        /// </summary>
        internal ClsBFCalcInTemp(
            XmlNode node,
            aClsMk5Source mk5Src,
            string ioName,
            ClsTexts<ClsText> texts)
            : base(node, mk5Src, ioName, texts) {
            ImageKey = SelectedImageKey = "PT1000 Input";
        }

        internal ClsBFCalcInTemp(
            XmlNode node,
            aClsMk5Source mk5Src,
            string ioName,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs)
            : base(node, mk5Src, ioName, resMem, freeCSIs) {
            ImageKey = SelectedImageKey = "PT1000 Input";
        }

        /// <summary>
        /// Chooses "Input Type" with a switch instead of the single Ratio test used by the sibling
        /// classes.
        /// </summary>
        public ClsBFCalcInTemp(
            eCalculation calcType,
            aClsMk5Source mk5Src,
            ClsTexts<ClsText> texts)
            : base(calcType, mk5Src, texts) {
            ImageKey = SelectedImageKey = "PT1000 Input";
            // Sum, Ratio and Average give Temperature, while Difference gives
            // Temperature_Difference. Here Ratio selects Temperature, not AnalogInputTypes.Ratio
            // as in the other calculated inputs.
            switch (calcType) {
                case eCalculation.Sum:
                    Dataset["Input Type", true].Value = AnalogInputTypes.Temperature;
                    break;
                case eCalculation.Difference:
                    Dataset["Input Type", true].Value = AnalogInputTypes.Temperature_Difference;
                    break;
                case eCalculation.Ratio:
                    Dataset["Input Type", true].Value = AnalogInputTypes.Temperature;
                    break;
                case eCalculation.Average:
                    Dataset["Input Type", true].Value = AnalogInputTypes.Temperature;
                    break;
                // An eCalculation value without its own case falls here and gets
                // Temperature_Difference.
                default:
                    Dataset["Input Type", true].Value = AnalogInputTypes.Temperature_Difference;
                    break;
            }
        }

        /// <summary>
        /// Same mapping as the constructor above; both switches have to be edited together.
        /// </summary>
        public ClsBFCalcInTemp(
            eCalculation calcType,
            aClsMk5Source mk5Src,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs)
            : base(calcType, mk5Src, resMem, freeCSIs) {
            ImageKey = SelectedImageKey = "PT1000 Input";
            switch (calcType) {
                case eCalculation.Sum:
                    Dataset["Input Type", true].Value = AnalogInputTypes.Temperature;
                    break;
                case eCalculation.Difference:
                    Dataset["Input Type", true].Value = AnalogInputTypes.Temperature_Difference;
                    break;
                case eCalculation.Ratio:
                    Dataset["Input Type", true].Value = AnalogInputTypes.Temperature;
                    break;
                case eCalculation.Average:
                    Dataset["Input Type", true].Value = AnalogInputTypes.Temperature;
                    break;
                default:
                    Dataset["Input Type", true].Value = AnalogInputTypes.Temperature_Difference;
                    break;
            }
        }
    }

    /// <summary>
    /// Calculated level input whose unit label is in steps of 0.1 mm. "Input Type" is Level, or
    /// Ratio when the calculation kind is Ratio.
    /// </summary>
    public class ClsBFCalcInLevel : aClsBFCAI {

        public override string FunctionName => "Calculated Input Level";

        public override string SpecialUnit => "Level - 0.1 mm";

        protected internal override eTextTypes TextType => eTextTypes.CLEVEL;

        internal ClsBFCalcInLevel(
            XmlNode node,
            aClsMk5Source mk5Src,
            string ioName,
            ClsTexts<ClsText> texts)
            : base(node, mk5Src, ioName, texts) {
            ImageKey = SelectedImageKey = "Level";
        }

        internal ClsBFCalcInLevel(
            XmlNode node,
            aClsMk5Source mk5Src,
            string ioName,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs)
            : base(node, mk5Src, ioName, resMem, freeCSIs) {
            ImageKey = SelectedImageKey = "Level";
        }

        public ClsBFCalcInLevel(
            eCalculation calcType,
            aClsMk5Source mk5Src,
            ClsTexts<ClsText> texts)
            : base(calcType, mk5Src, texts) {
            ImageKey = SelectedImageKey = "Level";
            // Only Ratio changes the input type; Sum, Difference and Average all give Level.
            Dataset["Input Type", true].Value = calcType == eCalculation.Ratio ? AnalogInputTypes.Ratio : AnalogInputTypes.Level;
        }

        public ClsBFCalcInLevel(
            eCalculation calcType,
            aClsMk5Source mk5Src,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs)
            : base(calcType, mk5Src, resMem, freeCSIs) {
            ImageKey = SelectedImageKey = "Level";
            Dataset["Input Type", true].Value = calcType == eCalculation.Ratio ? AnalogInputTypes.Ratio : AnalogInputTypes.Level;
        }
    }

    /// <summary>
    /// Calculated conductivity input with a µS/cm unit label, CCOND texts and the "Conductivity"
    /// image key.
    /// </summary>
    public class ClsBFCalcInConductivity : aClsBFCAI {

        public override string FunctionName => "Calculated Input Conductivity";

        public override string SpecialUnit => "Cond - µS/cm";

        protected internal override eTextTypes TextType => eTextTypes.CCOND;

        internal ClsBFCalcInConductivity(
            XmlNode node,
            aClsMk5Source mk5Src,
            string ioName,
            ClsTexts<ClsText> texts)
            : base(node, mk5Src, ioName, texts) {
            ImageKey = SelectedImageKey = "Conductivity";
        }

        internal ClsBFCalcInConductivity(
            XmlNode node,
            aClsMk5Source mk5Src,
            string ioName,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs)
            : base(node, mk5Src, ioName, resMem, freeCSIs) {
            ImageKey = SelectedImageKey = "Conductivity";
        }

        public ClsBFCalcInConductivity(
            eCalculation calcType,
            aClsMk5Source mk5Src,
            ClsTexts<ClsText> texts)
            : base(calcType, mk5Src, texts) {
            ImageKey = SelectedImageKey = "Conductivity";
            // Ratio gives AnalogInputTypes.Ratio, and any other eCalculation gives Conductivity.
            Dataset["Input Type", true].Value = calcType == eCalculation.Ratio ? AnalogInputTypes.Ratio : AnalogInputTypes.Conductivity;
        }

        public ClsBFCalcInConductivity(
            eCalculation calcType,
            aClsMk5Source mk5Src,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs)
            : base(calcType, mk5Src, resMem, freeCSIs) {
            ImageKey = SelectedImageKey = "Conductivity";
            Dataset["Input Type", true].Value = calcType == eCalculation.Ratio ? AnalogInputTypes.Ratio : AnalogInputTypes.Conductivity;
        }
    }

    /// <summary>
    /// Calculated current input whose unit label is in steps of 0.1 A and whose input type is
    /// Current_0_1_A. It shares CCURR and the "Current" image key with the whole-ampere class
    /// below.
    /// </summary>
    public class ClsBFCalcInCurrent : aClsBFCAI {

        public override string FunctionName => "Calculated Input Current";

        public override string SpecialUnit => "Current - 0.1 A";

        protected internal override eTextTypes TextType => eTextTypes.CCURR;

        internal ClsBFCalcInCurrent(
            XmlNode node,
            aClsMk5Source mk5Src,
            string ioName,
            ClsTexts<ClsText> texts)
            : base(node, mk5Src, ioName, texts) {
            ImageKey = SelectedImageKey = "Current";
        }

        internal ClsBFCalcInCurrent(
            XmlNode node,
            aClsMk5Source mk5Src,
            string ioName,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs)
            : base(node, mk5Src, ioName, resMem, freeCSIs) {
            ImageKey = SelectedImageKey = "Current";
        }

        public ClsBFCalcInCurrent(
            eCalculation calcType,
            aClsMk5Source mk5Src,
            ClsTexts<ClsText> texts)
            : base(calcType, mk5Src, texts) {
            ImageKey = SelectedImageKey = "Current";
            // Ratio gives AnalogInputTypes.Ratio, and every other calculation kind gives
            // Current_0_1_A.
            Dataset["Input Type", true].Value = calcType == eCalculation.Ratio ? AnalogInputTypes.Ratio : AnalogInputTypes.Current_0_1_A;
        }

        public ClsBFCalcInCurrent(
            eCalculation calcType,
            aClsMk5Source mk5Src,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs)
            : base(calcType, mk5Src, resMem, freeCSIs) {
            ImageKey = SelectedImageKey = "Current";
            Dataset["Input Type", true].Value = calcType == eCalculation.Ratio ? AnalogInputTypes.Ratio : AnalogInputTypes.Current_0_1_A;
        }
    }

    /// <summary>
    /// Calculated current input in whole amperes. It differs from the class above only in its name,
    /// its unit label and the Current_A input type.
    /// </summary>
    public class ClsBFCalcInCurrent_A : aClsBFCAI {

        public override string FunctionName => "Calculated Input Current (A)";

        public override string SpecialUnit => "Current - A";

        protected internal override eTextTypes TextType => eTextTypes.CCURR;

        internal ClsBFCalcInCurrent_A(
            XmlNode node,
            aClsMk5Source mk5Src,
            string ioName,
            ClsTexts<ClsText> texts)
            : base(node, mk5Src, ioName, texts) {
            ImageKey = SelectedImageKey = "Current";
        }

        internal ClsBFCalcInCurrent_A(
            XmlNode node,
            aClsMk5Source mk5Src,
            string ioName,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs)
            : base(node, mk5Src, ioName, resMem, freeCSIs) {
            ImageKey = SelectedImageKey = "Current";
        }

        public ClsBFCalcInCurrent_A(
            eCalculation calcType,
            aClsMk5Source mk5Src,
            ClsTexts<ClsText> texts)
            : base(calcType, mk5Src, texts) {
            ImageKey = SelectedImageKey = "Current";
            // Ratio gives AnalogInputTypes.Ratio, and any other calculation kind gives Current_A.
            Dataset["Input Type", true].Value = calcType == eCalculation.Ratio ? AnalogInputTypes.Ratio : AnalogInputTypes.Current_A;
        }

        public ClsBFCalcInCurrent_A(
            eCalculation calcType,
            aClsMk5Source mk5Src,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs)
            : base(calcType, mk5Src, resMem, freeCSIs) {
            ImageKey = SelectedImageKey = "Current";
            Dataset["Input Type", true].Value = calcType == eCalculation.Ratio ? AnalogInputTypes.Ratio : AnalogInputTypes.Current_A;
        }
    }

    /// <summary>
    /// Calculated pressure input in cBar. It shares CPRES and the "Pressure" image key with the
    /// mBar and dBar classes.
    /// </summary>
    public class ClsBFCalcInPress_cBar : aClsBFCAI {

        public override string FunctionName => "Calculated Input Pressure (cBar)";

        public override string SpecialUnit => "P - cBar";

        protected internal override eTextTypes TextType => eTextTypes.CPRES;

        internal ClsBFCalcInPress_cBar(
            XmlNode node,
            aClsMk5Source mk5Src,
            string ioName,
            ClsTexts<ClsText> texts)
            : base(node, mk5Src, ioName, texts) {
            ImageKey = SelectedImageKey = "Pressure";
        }

        internal ClsBFCalcInPress_cBar(
            XmlNode node,
            aClsMk5Source mk5Src,
            string ioName,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs)
            : base(node, mk5Src, ioName, resMem, freeCSIs) {
            ImageKey = SelectedImageKey = "Pressure";
        }

        public ClsBFCalcInPress_cBar(
            eCalculation calcType,
            aClsMk5Source mk5Src,
            ClsTexts<ClsText> texts)
            : base(calcType, mk5Src, texts) {
            ImageKey = SelectedImageKey = "Pressure";
            // Ratio gives AnalogInputTypes.Ratio, and any other calculation kind gives
            // Pressure_cBar.
            Dataset["Input Type", true].Value = calcType == eCalculation.Ratio ? AnalogInputTypes.Ratio : AnalogInputTypes.Pressure_cBar;
        }

        public ClsBFCalcInPress_cBar(
            eCalculation calcType,
            aClsMk5Source mk5Src,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs)
            : base(calcType, mk5Src, resMem, freeCSIs) {
            ImageKey = SelectedImageKey = "Pressure";
            Dataset["Input Type", true].Value = calcType == eCalculation.Ratio ? AnalogInputTypes.Ratio : AnalogInputTypes.Pressure_cBar;
        }
    }

    /// <summary>
    /// Calculated pressure input in dBar, built the same way as the cBar class.
    /// </summary>
    public class ClsBFCalcInPress_dBar : aClsBFCAI {

        public override string FunctionName => "Calculated Input Pressure (dBar)";

        public override string SpecialUnit => "P - dBar";

        protected internal override eTextTypes TextType => eTextTypes.CPRES;

        internal ClsBFCalcInPress_dBar(
            XmlNode node,
            aClsMk5Source mk5Src,
            string ioName,
            ClsTexts<ClsText> texts)
            : base(node, mk5Src, ioName, texts) {
            ImageKey = SelectedImageKey = "Pressure";
        }

        internal ClsBFCalcInPress_dBar(
            XmlNode node,
            aClsMk5Source mk5Src,
            string ioName,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs)
            : base(node, mk5Src, ioName, resMem, freeCSIs) {
            ImageKey = SelectedImageKey = "Pressure";
        }

        public ClsBFCalcInPress_dBar(
            eCalculation calcType,
            aClsMk5Source mk5Src,
            ClsTexts<ClsText> texts)
            : base(calcType, mk5Src, texts) {
            ImageKey = SelectedImageKey = "Pressure";
            // Ratio gives AnalogInputTypes.Ratio, and any other calculation kind gives
            // Pressure_dBar.
            Dataset["Input Type", true].Value = calcType == eCalculation.Ratio ? AnalogInputTypes.Ratio : AnalogInputTypes.Pressure_dBar;
        }

        public ClsBFCalcInPress_dBar(
            eCalculation calcType,
            aClsMk5Source mk5Src,
            aClsResMem resMem,
            List<ClsFreeCSI> freeCSIs)
            : base(calcType, mk5Src, resMem, freeCSIs) {
            ImageKey = SelectedImageKey = "Pressure";
            // Must match the choice in the text-collection constructor above.
            Dataset["Input Type", true].Value = calcType == eCalculation.Ratio ? AnalogInputTypes.Ratio : AnalogInputTypes.Pressure_dBar;
        }
    }


}
