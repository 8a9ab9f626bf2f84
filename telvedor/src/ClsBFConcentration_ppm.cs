/*
 * Defines a block type on top of aClsBFAI that fixes its display name, unit text and text type,
 * and sets the "Input Type" entry to AnalogInputTypes.Concentration. Its four constructors follow
 * the four base overloads: two load from an XmlNode with an ioName, and two create a new instance,
 * each with texts or with a resMem and freeCSIs. Each body runs after the base call returns. So
 * the image key and input type set here always win over values the base constructor may have set.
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
    public class ClsBFConcentration_ppm : aClsBFAI
    {
        public override string FunctionName
        {
            get { return "Concentration ppm"; }
        }

        public override string SpecialUnit
        {
            get { return "Conc - ppm"; }
        }

        /// <summary>
        /// This is the same CONC text type as ClsBFConcentration_001ppm; only the unit text and the
        /// input type differ.
        /// </summary>
        protected internal override eTextTypes TextType
        {
            get { return eTextTypes.CONC; }
        }

        /// <summary>
        /// The XML overloads also reset the input type. A loaded block therefore cannot keep a
        /// different "Input Type" value under this class.
        /// </summary>
        internal ClsBFConcentration_ppm(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
        {
            ImageKey = SelectedImageKey = "Concentration";
            // The Dataset is indexed by the literal key "Input Type", and every constructor here
            // must use that same key.
            Dataset["Input Type"].Value = AnalogInputTypes.Concentration;
        }

        internal ClsBFConcentration_ppm(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Concentration";
            Dataset["Input Type"].Value = AnalogInputTypes.Concentration;
        }

        public ClsBFConcentration_ppm(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Concentration";
            Dataset["Input Type"].Value = AnalogInputTypes.Concentration;
        }

        public ClsBFConcentration_ppm(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Concentration";
            Dataset["Input Type"].Value = AnalogInputTypes.Concentration;
        }
    }
}
