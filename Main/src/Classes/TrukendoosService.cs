using System;
using telvedor;
using telvedor.Common.Trukendoos;

namespace Main.Classes
{
    /// <summary>The trucs of the Trukendoos file (Core5Funcs.TrukendoosPath).</summary>
    public class TrukendoosService : ITrukendoos
    {
        public bool IsTrucEnabled(string truc) => Core5Funcs.Mk5trukenDoosContains(truc);

        /// <summary>The version of its LoadVersions_&lt;version&gt; line; null when it has none.</summary>
        public Version GetDataCoreMinimumVersionToLoad()
        {
            return Core5Funcs.Mk5trukenDoosLoadVersions(out string version) ? Core5Funcs.CreateVersion(version) : null;
        }
    }
}
