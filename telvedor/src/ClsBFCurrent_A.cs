/*
 * Defines a block type on top of aClsBFAI for current in whole amperes, with the CURR text type
 * and "Input Type" set to AnalogInputTypes.Current_A. It differs from ClsBFCurrent only in its
 * name, unit text and input type. The image key "Current" is shared. The four constructors pass
 * their arguments straight to the base, then set the image key and input type. Because the bodies
 * run last, these values override anything the base constructor assigned.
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
    public class ClsBFCurrent_A : aClsBFAI
    {
        public override string FunctionName
        {
            get { return "Current (A)"; }
        }

        public override string SpecialUnit
        {
            // Whole amperes, so a value of 25 reads as 25 A, ten times the reading of the same
            // value in ClsBFCurrent.
            get { return "Current - A"; }
        }
        protected internal override eTextTypes TextType
        {
            get { return eTextTypes.CURR; }
        }
        /// <summary>
        /// Loading from XML with ioName still ends with Current_A as the input type, whatever the
        /// node held.
        /// </summary>
        internal ClsBFCurrent_A(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
        {
            ImageKey = SelectedImageKey = "Current";
            // If the input type were set to plain Current, the block would keep this class's unit
            // text but carry ClsBFCurrent's input type.
            Dataset["Input Type"].Value = AnalogInputTypes.Current_A;
        }

        internal ClsBFCurrent_A(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Current";
            Dataset["Input Type"].Value = AnalogInputTypes.Current_A;
        }

        public ClsBFCurrent_A(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Current";
            Dataset["Input Type"].Value = AnalogInputTypes.Current_A;
        }

        public ClsBFCurrent_A(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Current";
            Dataset["Input Type"].Value = AnalogInputTypes.Current_A;
        }
    }
}
