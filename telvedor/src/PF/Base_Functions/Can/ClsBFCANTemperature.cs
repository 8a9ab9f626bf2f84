/*
 * CAN variant of the temperature base function. It inherits everything from ClsBFTemperature
 * except the SDO definition, which is the hardware's CAN analog-input definition, fetched again on
 * every access. All four constructors forward unchanged to the base, with or without an XmlNode.
 */
using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using System.Collections.Generic;
using System.Xml;
using telvedor.sql;

namespace telvedor.PF.Base_Functions.Can
{
    public class ClsBFCANTemperature : ClsBFTemperature
    {
        protected override ClsSdoDef SdoDef => mk5Source.App.Hardware.GetCANAnaIn();

        internal ClsBFCANTemperature(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
        {
        }

        internal ClsBFCANTemperature(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
        {
        }

        public ClsBFCANTemperature(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
        {
        }

        public ClsBFCANTemperature(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
        {
        }
    }
}
