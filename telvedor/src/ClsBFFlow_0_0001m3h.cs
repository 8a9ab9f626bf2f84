/*
 * Defines a block type on top of aClsBFAI for flow in steps of 0.0001 m³/h, with the FLOW text
 * type and "Input Type" set to AnalogInputTypes.Flow_0_0001_m3h. It shares the "Flow" image key
 * and text type with the other flow classes. Two constructors build from an XmlNode and ioName,
 * and two build a new instance. Each sets the image key and input type after the base constructor,
 * so these always hold.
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
    public class ClsBFFlow_0_0001m3h : aClsBFAI
    {
        public override string FunctionName
        {
            get { return "Flow (0.0001 m³/h)"; }
        }

        public override string SpecialUnit
        {
            // At 0.0001 m³/h per step, a value of 12345 reads as 1.2345 m³/h, which is a thousand
            // times finer than ClsBFFlow_m3h.
            get { return "Flow - 0.0001 m³/h"; }
        }
        protected internal override eTextTypes TextType
        {
            get { return eTextTypes.FLOW; }
        }
        internal ClsBFFlow_0_0001m3h(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
        {
            ImageKey = SelectedImageKey = "Flow";
            // This assignment is repeated in all four constructors; if the type changes, all four
            // must change together.
            Dataset["Input Type"].Value = AnalogInputTypes.Flow_0_0001_m3h;
        }

        internal ClsBFFlow_0_0001m3h(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Flow";
            Dataset["Input Type"].Value = AnalogInputTypes.Flow_0_0001_m3h;
        }

        public ClsBFFlow_0_0001m3h(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Flow";
            Dataset["Input Type"].Value = AnalogInputTypes.Flow_0_0001_m3h;
        }

        public ClsBFFlow_0_0001m3h(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Flow";
            Dataset["Input Type"].Value = AnalogInputTypes.Flow_0_0001_m3h;
        }
    }
}
