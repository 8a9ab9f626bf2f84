/*
 * Defines a block type on top of aClsBFAI for flow in steps of 0.1 l/min, with the FLOW text type
 * and "Input Type" set to AnalogInputTypes.Flow_0_1_l_min. It shares the "Flow" image key and FLOW
 * text type with the other flow classes. Its four constructors forward to the base overloads for
 * XML-loaded or new instances. Each then sets the same image key and input type.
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
    public class ClsBFFlow_0_1lmin : aClsBFAI
    {
        public override string FunctionName
        {
            get { return "Flow (0.1l/min)"; }
        }

        /// <summary>
        /// The unit text is the same string as FunctionName, unlike the "Kind - unit" form the
        /// other classes use.
        /// </summary>
        public override string SpecialUnit
        {
            // At 0.1 l/min per step, a value of 155 reads as 15.5 l/min.
            get { return "Flow (0.1l/min)"; }
        }
        protected internal override eTextTypes TextType
        {
            get { return eTextTypes.FLOW; }
        }
        internal ClsBFFlow_0_1lmin(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
        {
            ImageKey = SelectedImageKey = "Flow";
            // Set after the base constructor, so loaded and new blocks alike end with
            // Flow_0_1_l_min.
            Dataset["Input Type"].Value = AnalogInputTypes.Flow_0_1_l_min;
        }

        internal ClsBFFlow_0_1lmin(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Flow";
            Dataset["Input Type"].Value = AnalogInputTypes.Flow_0_1_l_min;
        }

        public ClsBFFlow_0_1lmin(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Flow";
            Dataset["Input Type"].Value = AnalogInputTypes.Flow_0_1_l_min;
        }

        public ClsBFFlow_0_1lmin(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Flow";
            Dataset["Input Type"].Value = AnalogInputTypes.Flow_0_1_l_min;
        }
    }
}
