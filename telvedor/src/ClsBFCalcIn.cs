/*
 * Defines two calculated-input function types, one for power and one for unitless values, that
 * differ only in their name, unit label, text type, image and default input type. Each has two
 * constructors that build from an XML node and two that build from a calculation kind, and each of
 * those pairs comes in a text-list form and a resource-memory form. Only the calculation-kind
 * constructors write "Input Type"; the XML constructors leave it as the base class set it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using telvedor.PF.Mk5_Source;
using telvedor.sql;

namespace telvedor
{
    /// <summary>
    /// Calculated input whose unit label is kW and whose text type is CPOWER.
    /// </summary>
    public class ClsBFCalcInPower : aClsBFCAI
    {
        public override String FunctionName => "Calculated Input Power";

        public override String SpecialUnit => "Power - kW";

        protected internal override eTextTypes TextType => eTextTypes.CPOWER;

        /// <summary>
        /// Built from an XML node, this constructor shows the "Flow" image, not the "Power" image
        /// that the calculation-kind constructors use.
        /// </summary>
        internal ClsBFCalcInPower(XmlNode node, aClsMk5Source mk5Src, String ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
        { ImageKey = SelectedImageKey = "Flow"; }
        internal ClsBFCalcInPower(XmlNode node, aClsMk5Source mk5Src, String ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
        { ImageKey = SelectedImageKey = "Flow"; }

        /// <summary>
        /// Builds a new input from a calculation kind and picks the input type from that kind, so
        /// the stored type follows how the value is computed.
        /// </summary>
        public ClsBFCalcInPower(eCalculation calcType, aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(calcType, mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Power";
            // A Ratio calculation stores RatioC and every other kind stores CPower, so Ratio gives
            // RatioC and any other value gives CPower.
            Dataset["Input Type", true].Value =
                calcType == eCalculation.Ratio ? AnalogInputTypes.RatioC : AnalogInputTypes.CPower;
        }

        public ClsBFCalcInPower(eCalculation calcType, aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(calcType, mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Power";
            Dataset["Input Type", true].Value =
                calcType == eCalculation.Ratio ? AnalogInputTypes.RatioC : AnalogInputTypes.CPower;
        }
    }

    /// <summary>
    /// Unitless counterpart of the power input, with the "NoUnit - #" label and the CNOUNIT text
    /// type.
    /// </summary>
    public class ClsBFCalcInNoUnit : aClsBFCAI
    {
        public override String FunctionName => "Calculated Input No Unit";

        public override String SpecialUnit => "NoUnit - #";

        protected internal override eTextTypes TextType => eTextTypes.CNOUNIT;



        internal ClsBFCalcInNoUnit(XmlNode node, aClsMk5Source mk5Src, String ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts) { ImageKey = SelectedImageKey = "Flow"; }
        internal ClsBFCalcInNoUnit(XmlNode node, aClsMk5Source mk5Src, String ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs) { ImageKey = SelectedImageKey = "Flow"; }

        /// <summary>
        /// The same rule as the power input holds here: a Ratio calculation stores RatioC and every
        /// other kind stores CNoUnit.
        /// </summary>
        public ClsBFCalcInNoUnit(eCalculation calcType, aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(calcType, mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "NoUnit";
            Dataset["Input Type", true].Value =
                calcType == eCalculation.Ratio ? AnalogInputTypes.RatioC : AnalogInputTypes.CNoUnit;
        }

        public ClsBFCalcInNoUnit(eCalculation calcType, aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(calcType, mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "NoUnit";
            Dataset["Input Type", true].Value =
                calcType == eCalculation.Ratio ? AnalogInputTypes.RatioC : AnalogInputTypes.CNoUnit;
        }
    }
}
