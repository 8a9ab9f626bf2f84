using System.Collections.Generic;
using telvedor;
using telvedor.PF.Mk5_Source;
using telvedor.sql;

namespace Main.Commissioning
{
    /// <summary>Makes the editing control a field container shows for its field.</summary>
    public interface IFieldControlFactory
    {
        object CreateControl(IField field, bool showUnit, aClsResMem resourceMemory, List<ClsFreeCSI> freeCSIs);
    }
}
