/*
 * Declares the digital-output function type, which takes its SDO definition from the application's
 * hardware description. Its text type is DIGOUT and its texts come from the DigOutTexts block. Its
 * four constructors forward to the base class unchanged.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using telvedor.sql;

namespace telvedor
{
    public class ClsBFDigOut : aClsBaseFunction
    {
        public override String FunctionName => "Digital Output";
        /// <summary>
        /// The definition is fetched from the hardware on every read of this property.
        /// </summary>
        protected override ClsSdoDef SdoDef => mk5Source.App.Hardware.GetDigiOut();

        protected internal override eTextTypes TextType => eTextTypes.DIGOUT;
        public override eTextResBlock TextResBlock => eTextResBlock.DigOutTexts;

        internal ClsBFDigOut(XmlNode node, aClsMk5Source mk5Src, String ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts) { }
        internal ClsBFDigOut(XmlNode node, aClsMk5Source mk5Src, String ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs) { }

        public ClsBFDigOut(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts) { }
        public ClsBFDigOut(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs) { }
    }
}
