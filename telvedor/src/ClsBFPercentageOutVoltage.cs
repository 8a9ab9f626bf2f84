using telvedor.PF;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace telvedor
{
    /// <summary>
    /// Percentage output driven as a voltage. Besides the output type, it forces the output range
    /// to 0 to 10000 in steps of 0.001 V, which is 0 to 10 V.
    /// </summary>
    public class ClsBFPercentageOutVoltage : aClsBFAO
    {
        public override string FunctionName
        {
            get { return "Percentage Out Voltage"; }
        }
        public override string SpecialUnit
        {
            get { return "Pct - 0.01 %"; }
        }


        protected internal override eTextTypes TextType
        {
            get { return eTextTypes.OUTPERCT; }
        }
        internal ClsBFPercentageOutVoltage(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
        {
            ImageKey = SelectedImageKey = "Percentage Out";
            // Percentage_0_01_Voltage is what separates this from the plain percentage output,
            // which has the same unit text and icon.
            Dataset["Type"].Value = AnalogOutputTypes.Percentage_0_01_Voltage;
            // The range is reset to its defaults in every constructor, including those loading
            // from an XML node. Any stored min and max are therefore overwritten on load.
            Dataset["Range Output Value - min"].Value = 0;
            // The unit-or-type text is cleared so the special unit set next is the one shown for
            // this field.
            Dataset["Range Output Value - min"].Visual.VisInfoPar.UnitOrType = string.Empty;
            Dataset["Range Output Value - min"].SpecialUnit = "Voltage - 0.001 V";
            // At 0.001 V per step, 10000 is the 10 V full-scale end of the range.
            Dataset["Range Output Value - max"].Value = 10000;
            Dataset["Range Output Value - max"].Visual.VisInfoPar.UnitOrType = string.Empty;
            Dataset["Range Output Value - max"].SpecialUnit = "Voltage - 0.001 V";
        }

        internal ClsBFPercentageOutVoltage(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Percentage Out";
            Dataset["Type"].Value = AnalogOutputTypes.Percentage_0_01_Voltage;
            // The same range defaults as the first constructor. Keep all four overloads identical
            // if the range changes.
            Dataset["Range Output Value - min"].Value = 0;
            Dataset["Range Output Value - min"].Visual.VisInfoPar.UnitOrType = string.Empty;
            Dataset["Range Output Value - min"].SpecialUnit = "Voltage - 0.001 V";
            Dataset["Range Output Value - max"].Value = 10000;
            Dataset["Range Output Value - max"].Visual.VisInfoPar.UnitOrType = string.Empty;
            Dataset["Range Output Value - max"].SpecialUnit = "Voltage - 0.001 V";
        }

        public ClsBFPercentageOutVoltage(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Percentage Out";
            Dataset["Type"].Value = AnalogOutputTypes.Percentage_0_01_Voltage;
            Dataset["Range Output Value - min"].Value = 0;
            Dataset["Range Output Value - min"].Visual.VisInfoPar.UnitOrType = string.Empty;
            Dataset["Range Output Value - min"].SpecialUnit = "Voltage - 0.001 V";
            Dataset["Range Output Value - max"].Value = 10000;
            Dataset["Range Output Value - max"].Visual.VisInfoPar.UnitOrType = string.Empty;
            Dataset["Range Output Value - max"].SpecialUnit = "Voltage - 0.001 V";
        }

        public ClsBFPercentageOutVoltage(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Percentage Out";
            Dataset["Type"].Value = AnalogOutputTypes.Percentage_0_01_Voltage;
            Dataset["Range Output Value - min"].Value = 0;
            Dataset["Range Output Value - min"].Visual.VisInfoPar.UnitOrType = string.Empty;
            Dataset["Range Output Value - min"].SpecialUnit = "Voltage - 0.001 V";
            Dataset["Range Output Value - max"].Value = 10000;
            Dataset["Range Output Value - max"].Visual.VisInfoPar.UnitOrType = string.Empty;
            Dataset["Range Output Value - max"].SpecialUnit = "Voltage - 0.001 V";
        }
    }
}
