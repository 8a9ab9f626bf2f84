/*
 * Declares the digital-input function type, which takes its SDO definition from the hardware
 * description of the source's application. Its text type is DIGIN and its texts come from the
 * DigInTexts resource block. Its constructors only pass their arguments to the base class.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using telvedor.sql;

namespace telvedor
{
    public class ClsBFDigIn : aClsBaseFunction
    {
        public override String FunctionName => "Digital Input";
        /// <summary>
        /// The definition is looked up from the hardware on each access and is not cached in this
        /// class.
        /// </summary>
        protected override ClsSdoDef SdoDef => mk5Source.App.Hardware.GetDigiIn();

        protected internal override eTextTypes TextType => eTextTypes.DIGIN;
        public override eTextResBlock TextResBlock => eTextResBlock.DigInTexts;

        internal ClsBFDigIn(XmlNode node, aClsMk5Source mk5Src, String ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts) { }
        internal ClsBFDigIn(XmlNode node, aClsMk5Source mk5Src, String ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs) { }

        public ClsBFDigIn(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts) { }
        public ClsBFDigIn(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs) { }
    }
}
