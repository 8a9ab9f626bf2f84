/*
 * Defines a block type on top of aClsBFAI with conductivity settings: display name, unit text in
 * µS/cm, the COND text type, and "Input Type" set to AnalogInputTypes.Conductivity. Two
 * constructors load from an XmlNode with an ioName, and two create a new instance. Each of these
 * pairs takes either texts or a resMem plus freeCSIs. The bodies run after the base constructors,
 * so the image key and input type assigned here override the base values.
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
    public class ClsBFConductivity : aClsBFAI
    {
        public override string FunctionName
        {
            get { return "Conductivity"; }
        }

        public override string SpecialUnit
        {
            // The unit text reads in whole µS/cm, with no scaling step, unlike the 0.1 and 0.01
            // units of the sibling classes.
            get { return "Cond - µS/cm"; }
        }
        protected internal override eTextTypes TextType
        {
            get { return eTextTypes.COND; }
        }
        /// <summary>
        /// For a block read from XML, the input type stored in the node does not survive; the body
        /// sets Conductivity again after the base has finished.
        /// </summary>
        internal ClsBFConductivity(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
        {
            // ImageKey and SelectedImageKey get the same key, so the image does not change when
            // the item is selected.
            ImageKey = SelectedImageKey = "Conductivity";
            Dataset["Input Type"].Value = AnalogInputTypes.Conductivity;
        }

        internal ClsBFConductivity(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Conductivity";
            Dataset["Input Type"].Value = AnalogInputTypes.Conductivity;
        }

        public ClsBFConductivity(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Conductivity";
            Dataset["Input Type"].Value = AnalogInputTypes.Conductivity;
        }

        public ClsBFConductivity(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Conductivity";
            Dataset["Input Type"].Value = AnalogInputTypes.Conductivity;
        }
    }
}
