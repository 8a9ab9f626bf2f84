/*
 * A module's IOs, functions, type code and sequence number. ModuleTypeCode is a byte, so it holds
 * 0 to 255; HasExpansionsType tests for a given eExpansions type.
 */
using System.Collections.Generic;

namespace telvedor.PF.Modules
{
    public interface IModule
    {
        List<aClsIo> IOs { get; }
        bool IsEmpty { get; }
        byte ModuleTypeCode { get; set; }
        string Name { get; }
        int OriginalSequenceNumber { get; set; }
        List<aClsFunction> Functions { get; }
        bool HasExpansionsType(Ixnera.eExpansions moduleType);
    }
}
