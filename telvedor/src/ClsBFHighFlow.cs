/*
 * Defines a block type on top of aClsBFAI whose display name is High Flow but whose unit text is
 * l/min. It has the FLOW text type, and "Input Type" is set to AnalogInputTypes.Flow_l_min. It
 * shares the "Flow" image key and text type with the other flow classes. The four constructors
 * forward to the base overloads. Each then sets the image key and input type, so those are fixed
 * whichever overload is used.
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
    public class ClsBFHighFlow : aClsBFAI
    {
        public override string FunctionName
        {
            get { return "High Flow"; }
        }

        /// <summary>
        /// The unit is litres per minute; nothing in this class marks it as "high" apart from
        /// FunctionName.
        /// </summary>
        public override string SpecialUnit
        {
            get { return "Flow - l/min"; }

        }
        protected internal override eTextTypes TextType
        {
            get { return eTextTypes.FLOW; }
        }
        internal ClsBFHighFlow(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
        {
            ImageKey = SelectedImageKey = "Flow";
            // Flow_l_min, not Flow_l_sec: this is what sets this class apart from ClsBFFlow in the
            // dataset.
            Dataset["Input Type"].Value = AnalogInputTypes.Flow_l_min;
        }

        internal ClsBFHighFlow(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Flow";
            Dataset["Input Type"].Value = AnalogInputTypes.Flow_l_min;
        }

        public ClsBFHighFlow(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
        {
            ImageKey = SelectedImageKey = "Flow";
            Dataset["Input Type"].Value = AnalogInputTypes.Flow_l_min;
        }

        public ClsBFHighFlow(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
        {
            ImageKey = SelectedImageKey = "Flow";
            Dataset["Input Type"].Value = AnalogInputTypes.Flow_l_min;
        }
    }
}
