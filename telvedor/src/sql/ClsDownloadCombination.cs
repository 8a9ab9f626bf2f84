/*
 * One row of download combinations: master module code, As5, Bs5, Ws5 and memory map name,
 * exchanged with the base row as parallel name and value arrays.
 */
using telvedor.Ixnera;
using System;

namespace telvedor.sql
{
    public class ClsDownloadCombination : aClsSqlRow
    {
        public string MasterModuleCode;
        public string As5;
        public string Bs5;

        public string Ws5;

        public string MemoryMap;

        internal override string[] ParamNames
        {
            get { return new string[] { "Master", "As5", "Bs5", "Ws5", "MemoryMap" }; }
        }

        internal override string[] Parameters
        {
            // Order must match ParamNames; the setter reads the first five entries in that same
            // order.
            get { return new string[] { MasterModuleCode, As5, Bs5, Ws5, MemoryMap }; }
            set
            {
                MasterModuleCode = value[0];
                As5 = value[1];
                Bs5 = value[2];
                Ws5 = value[3];
                MemoryMap = value[4];
            }
        }

        public bool HasNoWs5
        {
            get { return string.IsNullOrEmpty(Ws5); }
        }

        public override string ToString()
        {
            // As5 A, Bs5 B and master M give A_B_M; with Ws5 W it gives A_B_W_M.
            return As5 + "_" + Bs5 + "_" + (HasNoWs5 ? string.Empty : Ws5 + "_") + MasterModuleCode;
        }

        /// <summary>
        /// Looks up the map in dc5 by the name stored in MemoryMap.
        /// </summary>
        public ClsMemoryMap GetMemMap(ClsDc5 dc5)
        {
            if (dc5 == null)
            {
                throw new ArgumentNullException("dc5");
            }
            return dc5.MemoryMaps[MemoryMap];
        }
    }
}
