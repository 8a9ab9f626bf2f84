/*
 * Publishes the index and version of each application SDO in use as pairs of 16-bit fields.
 * GetApplicationSdoInfo collects the functions whose SDO index is in 0x2000–0x2FFF and sorts them
 * by their effective index. Init then takes a window of up to 255 entries chosen by Indexoffset.
 * Each entry becomes two fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using telvedor.Ixnera;

namespace telvedor
{
    public class ClsSdoVersions : ClsSdo
    {
        public ClsSdoVersions(ClsSdoDef sdoDef, int offset, aClsMk5Source mk5Src, IFunctionOrBaseFunction parentFunction) : base(mk5Src, sdoDef, offset, parentFunction)
        {

        }

        public override void Init()
        {
            if (IsInited)
                return;
            base.Init();

            List<(int Index, int Version)> applicationSdos = GetApplicationSdoInfo();

            // Windows of 255 entries: offset 0 starts at entry 0, offset 1 at 255, offset
            // 2 at 510, so each window begins right after the previous one ends.
            int startIndex = Math.Max(0, Indexoffset * 255);
            // Skip past the end gives an empty list, so a high offset yields an object with no
            // fields.
            applicationSdos = applicationSdos.Skip(startIndex).Take(255).ToList();

            try
            {
                for (int i = 0; i < applicationSdos.Count; i++)
                {
                    var sdoInfo = applicationSdos[i];
                    // Labels use the global position, so offset 1 begins at "SDO 256".
                    AddField($"SDO {startIndex + i + 1} Index", new FieldU16 { Value = sdoInfo.Index });
                    // Only the version is cast to ushort before it is stored.
                    AddField($"SDO {startIndex + i + 1} Version", new FieldU16 { Value = (ushort)sdoInfo.Version });
                }

            }
            catch (Exception ex)
            {
                // Only the inner message is kept; the original exception is not attached.
                throw new Core5Exception($"SDO Versions can't be filled out.\n{ex.Message}");
            }
        }

        /// <summary>
        /// Keeps one definition per (Index, Version) pair, the first one met, and sorts the result
        /// by index.
        /// </summary>
        private List<ClsSdoDef> GetApplicationSdos()
        {
            return Mk5Src.App.GetUsedSdos(true)
                .Select(s => s.Item1)
                .Where(sdoDef => sdoDef.Index >= 0x2000 && sdoDef.Index < 0x3000)
                .GroupBy(sdoDef => (sdoDef.Index, sdoDef.Version))
                .Select(g => g.First())
                .OrderBy(sdoDef => sdoDef.Index)
                .ToList();
        }

        /// <summary>
        /// The range test uses the base SdoIndexValue, but the reported index adds Offset, so it
        /// can fall outside that range. Entries are not deduplicated.
        /// </summary>
        private List<(int Index, int Version)> GetApplicationSdoInfo()
        {
            return Mk5Src.App.GetUsedSdos(true)
                .Select(f => f.Item2) // get the functions
                .Where(f => f != null && f.SdoIndexValue >= 0x2000 && f.SdoIndexValue < 0x3000)
                .Select(f => (Index: f.SdoIndexValue+f.Offset, Version: f.SdoVersion))
                .OrderBy(s => s.Index)
                .ToList();
        }
    }
}
