/*
 * CAN variant of ClsBFFlow_0_1lpm. Everything is inherited except the SDO definition, which is
 * taken from the hardware's CAN analog-input definition each time it is read. All four
 * constructors forward unchanged to the base: two internal ones with an XmlNode and IO name, and
 * two public ones without.
 */
using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using System.Collections.Generic;
using System.Xml;
using telvedor.sql;

namespace telvedor.PF.Base_Functions.Can
{

    public class ClsBFCANFlow_0_1lpm : ClsBFFlow_0_1lpm
    {
        protected override ClsSdoDef SdoDef => mk5Source.App.Hardware.GetCANAnaIn();

        internal ClsBFCANFlow_0_1lpm(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
        {
        }

        internal ClsBFCANFlow_0_1lpm(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
        {
        }

        public ClsBFCANFlow_0_1lpm(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
        {
        }

        public ClsBFCANFlow_0_1lpm(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
        {
        }
    }
}
