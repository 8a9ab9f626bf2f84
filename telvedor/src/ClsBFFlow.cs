/*
 * Defines a block type on top of aClsBFAI for flow in litres per second, with the FLOW text type
 * and "Input Type" set to AnalogInputTypes.Flow_l_sec. The five flow classes all use FLOW and the
 * image key "Flow": this one, ClsBFFlow_0_0001m3h, ClsBFFlow_0_1lmin, ClsBFFlow_m3h and
 * ClsBFHighFlow. Only the unit text and the input type tell them apart. Every constructor sets its
 * values after the base has run.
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
    public class ClsBFFlow : aClsBFAI
    {
        public override string FunctionName
        {
            get { return "Flow"; }
        }

        public override string SpecialUnit
        {
            // Litres per second, while ClsBFHighFlow, despite its name, is in litres per minute.
            get { return "Flow - l/s"; }
        }
        protected internal override eTextTypes TextType
        {
            get { return eTextTypes.FLOW; }
        }
        /// <summary>
        /// For a block loaded from XML, the body overrides the loaded input type with Flow_l_sec.
        /// </summary>
        internal ClsBFFlow(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
        {
            ImageKey = SelectedImageKey = "Flow";
            // A flow variant that set a different enum member here but kept this unit text would
            // show a unit that does not match its type.
            Dataset["Input Type"].Value = AnalogInputTypes.Flow_l_sec;
        }

        internal ClsBFFlow(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Flow";
            Dataset["Input Type"].Value = AnalogInputTypes.Flow_l_sec;
        }

        public ClsBFFlow(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Flow";
            Dataset["Input Type"].Value = AnalogInputTypes.Flow_l_sec;
        }

        public ClsBFFlow(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Flow";
            Dataset["Input Type"].Value = AnalogInputTypes.Flow_l_sec;
        }
    }
}
