/*
 * Defines a block type on top of aClsBFAI for flow in steps of 0.1 m³/h, with the FLOW text type
 * and "Input Type" set to AnalogInputTypes.Flow_0_1_m3h. It shares the "Flow" image key and text
 * type with the other flow classes. Each of the four constructors passes its arguments to the
 * matching base overload. It then sets the image key and input type, overriding what the base
 * left.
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
    public class ClsBFFlow_m3h : aClsBFAI
    {
        public override string FunctionName
        {
            get { return "Flow (0.1 m³/h)"; }
        }

        /// <summary>
        /// The class name says m3h, but the unit text and input type use 0.1 m³/h steps, so a value
        /// of 35 reads as 3.5 m³/h.
        /// </summary>
        public override string SpecialUnit
        {
            get { return "Flow - 0.1 m³/h"; }
        }
        protected internal override eTextTypes TextType
        {
            get { return eTextTypes.FLOW; }
        }
        internal ClsBFFlow_m3h(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
        {
            ImageKey = SelectedImageKey = "Flow";
            // The enum member includes the 0.1 scale; it is not a plain m³/h type.
            Dataset["Input Type"].Value = AnalogInputTypes.Flow_0_1_m3h;
        }

        internal ClsBFFlow_m3h(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Flow";
            Dataset["Input Type"].Value = AnalogInputTypes.Flow_0_1_m3h;
        }

        public ClsBFFlow_m3h(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Flow";
            Dataset["Input Type"].Value = AnalogInputTypes.Flow_0_1_m3h;
        }

        public ClsBFFlow_m3h(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Flow";
            Dataset["Input Type"].Value = AnalogInputTypes.Flow_0_1_m3h;
        }
    }
}
