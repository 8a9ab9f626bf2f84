/*
 * Defines a block type on top of aClsBFAI for power in kilowatts, with the POWER text type, the
 * image key "Power", and "Input Type" set to AnalogInputTypes.Power. Two constructors load from an
 * XmlNode with ioName, and two create a new block. Each takes texts or a resMem with freeCSIs.
 * Each body runs after the base constructor, so the image key and input type set here override the
 * base values.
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
    public class ClsBFPower : aClsBFAI
    {
        public override string FunctionName
        {
            get { return "Power"; }
        }

        public override string SpecialUnit
        {
            // Whole kilowatts, with no scale step, so a value of 75 reads as 75 kW.
            get { return "Power - kW"; }
        }
        protected internal override eTextTypes TextType
        {
            get { return eTextTypes.POWER; }
        }
        /// <summary>
        /// A loaded block's stored input type is replaced with Power once the base constructor
        /// returns.
        /// </summary>
        internal ClsBFPower(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
        {
            ImageKey = SelectedImageKey = "Power";
            // All four constructors repeat this assignment, and they must stay in step if the
            // input type changes.
            Dataset["Input Type"].Value = AnalogInputTypes.Power;
        }

        internal ClsBFPower(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Power";
            Dataset["Input Type"].Value = AnalogInputTypes.Power;
        }

        public ClsBFPower(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Power";
            Dataset["Input Type"].Value = AnalogInputTypes.Power;
        }

        public ClsBFPower(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Power";
            Dataset["Input Type"].Value = AnalogInputTypes.Power;
        }
    }
}
