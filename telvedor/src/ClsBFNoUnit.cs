/*
 * Defines a block type on top of aClsBFAI for a plain count, with unit text "NoUnit - #", the
 * NOUNIT text type, and "Input Type" set to AnalogInputTypes.NoUnit. Its image key is "NoUnit",
 * not "No Unit" as in FunctionName. The four constructors follow the base overloads for loaded and
 * new blocks. Each sets the image key and input type after the base has run.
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
    public class ClsBFNoUnit : aClsBFAI
    {
        public override string FunctionName
        {
            get { return "No Unit"; }
        }

        public override string SpecialUnit
        {
            // The "#" marks a bare count with no scale, so a value of 42 reads as 42.
            get { return "NoUnit - #"; }
        }
        protected internal override eTextTypes TextType
        {
            get { return eTextTypes.NOUNIT; }
        }
        internal ClsBFNoUnit(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
        {
            // The image key is written without a space and has to match that exact key wherever
            // the images are registered.
            ImageKey = SelectedImageKey = "NoUnit";
            // Set after the base constructor, so this value replaces any input type read from a
            // loaded node.
            Dataset["Input Type"].Value = AnalogInputTypes.NoUnit;
        }

        internal ClsBFNoUnit(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "NoUnit";
            Dataset["Input Type"].Value = AnalogInputTypes.NoUnit;
        }

        public ClsBFNoUnit(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "NoUnit";
            Dataset["Input Type"].Value = AnalogInputTypes.NoUnit;
        }

        public ClsBFNoUnit(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "NoUnit";
            Dataset["Input Type"].Value = AnalogInputTypes.NoUnit;
        }
    }
}
