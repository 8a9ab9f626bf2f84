/*
 * Defines a block type on top of aClsBFAI for current in 0.1 A steps, with the CURR text type and
 * "Input Type" set to AnalogInputTypes.Current. Its four constructors forward to the matching base
 * overloads: two from an XmlNode plus ioName, and two for a new instance, each with texts or with
 * resMem and freeCSIs. After the base runs, each body sets the same image key and input type, so
 * these values do not depend on the path used.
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
    public class ClsBFCurrent : aClsBFAI
    {
        public override string FunctionName
        {
            get { return "Current"; }
        }

        public override string SpecialUnit
        {
            // With 0.1 A per step, a value of 25 reads as 2.5 A; ClsBFCurrent_A uses whole amperes
            // instead.
            get { return "Current - 0.1 A"; }
        }
        protected internal override eTextTypes TextType
        {
            // CURR is also the text type of ClsBFCurrent_A, which shares this image key as well.
            get { return eTextTypes.CURR; }
        }
        internal ClsBFCurrent(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
        {
            ImageKey = SelectedImageKey = "Current";
            // The body runs after the base call, so this value replaces any input type the base
            // read or set.
            Dataset["Input Type"].Value = AnalogInputTypes.Current;
        }

        internal ClsBFCurrent(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Current";
            Dataset["Input Type"].Value = AnalogInputTypes.Current;
        }

        public ClsBFCurrent(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Current";
            Dataset["Input Type"].Value = AnalogInputTypes.Current;
        }

        public ClsBFCurrent(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Current";
            Dataset["Input Type"].Value = AnalogInputTypes.Current;
        }
    }
}
