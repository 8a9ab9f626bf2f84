/*
 * Base for temperature calculated inputs. It seals SpecialUnit and routes it to SpecialUnitImpl,
 * so subclasses supply their unit only through that property; its constructors simply forward to
 * aClsBFCAI.
 */
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using System;
using System.Collections.Generic;
using System.Xml;

namespace telvedor
{
    public abstract class aClsBFCalcInTempBase : aClsBFCAI
    {
        /// <summary>
        /// Read through SpecialUnit by aClsBFCAI.Init during base construction, before any subclass
        /// constructor body runs.
        /// </summary>
        public abstract string SpecialUnitImpl { get; }

        public sealed override String SpecialUnit => SpecialUnitImpl;

        internal aClsBFCalcInTempBase(eCalculation calcType, aClsMk5Source mk5Src, ClsTexts<ClsText> texts)
            : base(calcType, mk5Src, texts)
        {
        }

        internal aClsBFCalcInTempBase(eCalculation calcType, aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
            : base(calcType, mk5Src, resMem, freeCSIs)
        {
        }

        internal aClsBFCalcInTempBase(XmlNode node, aClsMk5Source mk5Src, String ioName, ClsTexts<ClsText> texts)
            : base(node, mk5Src, ioName, texts)
        {
        }

        internal aClsBFCalcInTempBase(XmlNode node, aClsMk5Source mk5Src, String ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
            : base(node, mk5Src, ioName, resMem, freeCSIs)
        {
        }
    }
}
