/*
 * Holds a fit-channel protection data set. Both constructors pass only the definition, offset,
 * source and parent function to the base and add no CSI field.
 */
using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using System.Collections.Generic;

namespace telvedor
{
    public class ClsSdoFitChannelProtection : ClsSdo
    {
        public ClsSdoFitChannelProtection(ClsSdoDef sdoDef, int offset, aClsMk5Source mk5Source, IFunctionOrBaseFunction parentFunction, ClsTexts<ClsText> texts)
            : base(mk5Source, sdoDef, offset, parentFunction)
        {
        }

        public ClsSdoFitChannelProtection(ClsSdoDef sdoDef, int offset, aClsMk5Source mk5Source, IFunctionOrBaseFunction parentFunction, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
            : base(mk5Source, sdoDef, offset, parentFunction)
        {
        }

    }
}
