/*
 * CAN variant of ClsBFPercentage_0_01. It inherits all behaviour except the SDO definition, which
 * is replaced by the hardware's CAN analog-input definition and fetched on every access. The four
 * constructors forward unchanged to the base: two internal ones taking an XmlNode and IO name, and
 * two public ones without.
 */
using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using System.Collections.Generic;
using System.Xml;
using telvedor.sql;

namespace telvedor.PF.Base_Functions.Can
{

    public class ClsBFCANPercentage_0_01 : ClsBFPercentage_0_01
    {
        protected override ClsSdoDef SdoDef => mk5Source.App.Hardware.GetCANAnaIn();

        internal ClsBFCANPercentage_0_01(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
        {
        }

        internal ClsBFCANPercentage_0_01(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
        {
        }

        public ClsBFCANPercentage_0_01(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
        {
        }

        public ClsBFCANPercentage_0_01(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
        {
        }
    }
}
