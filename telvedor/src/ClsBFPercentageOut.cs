/*
 * Defines a block type on top of aClsBFAO, not aClsBFAI, for a percentage output in 0.01 % steps,
 * with the OUTPERCT text type. Its constructors write AnalogOutputTypes.Percentage_0_01 into the
 * Dataset key "Type" rather than "Input Type". Unlike ClsBFPercentageOutVoltage, it leaves the
 * output range entries as the base set them. Each of the four constructors sets the image key and
 * type after its base call.
 */
using telvedor.PF;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace telvedor
{
    public class ClsBFPercentageOut : aClsBFAO
    {
        public override string FunctionName
        {
            get { return "Percentage Out"; }
        }

        public override string SpecialUnit
        {
            // At 0.01 % per step, a value of 10000 reads as 100.00 % and 2550 reads as 25.50 %.
            get { return "Pct - 0.01 %"; }
        }
        protected internal override eTextTypes TextType
        {
            // ClsBFPercentageOutVoltage shares this text type, unit text and image key; only the
            // output type and its range settings differ.
            get { return eTextTypes.OUTPERCT; }
        }
        internal ClsBFPercentageOut(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
        {
            ImageKey = SelectedImageKey = "Percentage Out";
            // The output block keys its type under "Type", so the input key "Input Type" used by
            // the aClsBFAI classes would not apply here.
            Dataset["Type"].Value = AnalogOutputTypes.Percentage_0_01;
        }

        internal ClsBFPercentageOut(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Percentage Out";
            Dataset["Type"].Value = AnalogOutputTypes.Percentage_0_01;
        }

        /// <summary>
        /// A new block gets only the output type here. No range values are set, so the base
        /// constructor's defaults stay in place.
        /// </summary>
        public ClsBFPercentageOut(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Percentage Out";
            Dataset["Type"].Value = AnalogOutputTypes.Percentage_0_01;
        }

        public ClsBFPercentageOut(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Percentage Out";
            Dataset["Type"].Value = AnalogOutputTypes.Percentage_0_01;
        }
    }
}
