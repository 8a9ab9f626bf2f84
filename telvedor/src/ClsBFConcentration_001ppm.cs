/*
 * Defines a block type on top of aClsBFAI that fixes its display name, unit text and text type,
 * and sets the "Input Type" entry to AnalogInputTypes.Concentration_0_001. The four constructors
 * mirror the base ones. Two build from an XmlNode with an ioName, and two build a new instance.
 * Each pair takes either texts or a resMem with a freeCSIs list. Every body runs only after its
 * base constructor has finished, so the image key and input type set here replace anything the
 * base left in those places.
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
    public class ClsBFConcentration_001ppm : aClsBFAI
    {
        public override string FunctionName
        {
            get { return "Concentration 0.01 ppm"; }
        }

        /// <summary>
        /// The unit text reads in steps of 0.01 ppm, so a value of 250 reads as 2.50 ppm.
        /// </summary>
        public override string SpecialUnit
        {
            get { return "Conc - 0.01 ppm"; }
        }
        /// <summary>
        /// ClsBFConcentration_ppm reports CONC too, so the text type alone does not separate the
        /// two; the unit text and the input type do.
        /// </summary>
        protected internal override eTextTypes TextType
        {
            get { return eTextTypes.CONC; }
        }
        internal ClsBFConcentration_001ppm(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
        {
            ImageKey = SelectedImageKey = "Concentration";
            // This assumes the base constructor has already created a Dataset entry under the
            // exact key "Input Type".
            Dataset["Input Type"].Value = AnalogInputTypes.Concentration_0_001;
        }

        internal ClsBFConcentration_001ppm(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Concentration";
            Dataset["Input Type"].Value = AnalogInputTypes.Concentration_0_001;
        }

        public ClsBFConcentration_001ppm(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Concentration";
            Dataset["Input Type"].Value = AnalogInputTypes.Concentration_0_001;
        }

        public ClsBFConcentration_001ppm(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Concentration";
            Dataset["Input Type"].Value = AnalogInputTypes.Concentration_0_001;
        }
    }
}
