/*
 * Declares the SPM function type, which takes its SDO definition from the hardware's SPM entry and
 * its texts from the SpmTexts block. Each of its constructors forwards its arguments to the base
 * class.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using telvedor.sql;

namespace telvedor
{
    public class ClsBFSpm : aClsBaseFunction
    {
        public override String FunctionName => "SPM";
        protected internal override eTextTypes TextType => eTextTypes.SPM;
        /// <summary>
        /// The hardware is asked for this definition on every access.
        /// </summary>
        protected override ClsSdoDef SdoDef => mk5Source.App.Hardware.GetSPM();

        public override eTextResBlock TextResBlock => eTextResBlock.SpmTexts;

        internal ClsBFSpm(XmlNode node, aClsMk5Source mk5Src, String ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts) { }
        internal ClsBFSpm(XmlNode node, aClsMk5Source mk5Src, String ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs) { }
        public ClsBFSpm(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts) { }
        public ClsBFSpm(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs) { }
    }

}
