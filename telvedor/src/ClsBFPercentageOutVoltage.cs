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
    /// Percentage output driven as a voltage. Besides the output type, a new block sets the output
    /// range to 0 to 10000 in steps of 0.001 V, which is 0 to 10 V; a loaded block keeps its own.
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
            // A loaded block keeps its stored min and max; only their units are set here.
            // The unit-or-type text is cleared so the special unit set next is the one shown for
            // this field.
            Dataset["Range Output Value - min"].Visual.VisInfoPar.UnitOrType = string.Empty;
            Dataset["Range Output Value - min"].SpecialUnit = "Voltage - 0.001 V";
            Dataset["Range Output Value - max"].Visual.VisInfoPar.UnitOrType = string.Empty;
            Dataset["Range Output Value - max"].SpecialUnit = "Voltage - 0.001 V";
        }

        internal ClsBFPercentageOutVoltage(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Percentage Out";
            Dataset["Type"].Value = AnalogOutputTypes.Percentage_0_01_Voltage;
            // The same range units as the first constructor.
            Dataset["Range Output Value - min"].Visual.VisInfoPar.UnitOrType = string.Empty;
            Dataset["Range Output Value - min"].SpecialUnit = "Voltage - 0.001 V";
            Dataset["Range Output Value - max"].Visual.VisInfoPar.UnitOrType = string.Empty;
            Dataset["Range Output Value - max"].SpecialUnit = "Voltage - 0.001 V";
        }

        public ClsBFPercentageOutVoltage(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Percentage Out";
            Dataset["Type"].Value = AnalogOutputTypes.Percentage_0_01_Voltage;
            // New blocks start at 0 to 10 V: at 0.001 V per step, 10000 is the 10 V full-scale end.
            // Keep both new-block overloads identical if the range changes.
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
