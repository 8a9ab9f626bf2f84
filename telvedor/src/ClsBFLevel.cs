/*
 * Defines a block type on top of aClsBFAI for level in steps of 0.1 mm, with the LEVEL text type,
 * the image key "Level", and "Input Type" set to AnalogInputTypes.Level. Two constructors load
 * from an XmlNode with ioName, and two create a new block. Each passes either texts or a resMem
 * with freeCSIs to the base. Each body then runs after the base constructor, so the image key and
 * input type set here take precedence.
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
    public class ClsBFLevel : aClsBFAI
    {
        public override string FunctionName
        {
            get { return "Level"; }
        }

        public override string SpecialUnit
        {
            // At 0.1 mm per step, a value of 1500 reads as 150.0 mm.
            get { return "Level - 0.1 mm"; }
        }
        protected internal override eTextTypes TextType
        {
            get { return eTextTypes.LEVEL; }
        }
        /// <summary>
        /// An XML-loaded level block always ends with the Level input type, whatever the node
        /// stored.
        /// </summary>
        internal ClsBFLevel(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
        {
            ImageKey = SelectedImageKey = "Level";
            // The key "Input Type" must match the Dataset entry the base created; other keys are
            // not touched.
            Dataset["Input Type"].Value = AnalogInputTypes.Level;
        }

        internal ClsBFLevel(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Level";
            Dataset["Input Type"].Value = AnalogInputTypes.Level;
        }

        public ClsBFLevel(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Level";
            Dataset["Input Type"].Value = AnalogInputTypes.Level;
        }

        public ClsBFLevel(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Level";
            Dataset["Input Type"].Value = AnalogInputTypes.Level;
        }
    }
}
