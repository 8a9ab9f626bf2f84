/*
 * Writes the SDOs of a source into a memory stream supplied by the caller. Each method appends its
 * own group, so calling several in turn puts the groups into one stream in call order.
 */
using System.IO;
using System.Linq;

namespace telvedor.Helpers
{
    public class ODHelper
    {
        private readonly aClsMk5Source source;

        public ODHelper(aClsMk5Source source)
        {
            this.source = source;
        }

        public void DownloadAllModuleDefs(MemoryStream stream)
        {
            foreach (ClsSdo moduleDef in source.ModuleDefs)
            {
                moduleDef.ToStream(stream);
            }
        }

        public void DownloadAllModuleSettings(MemoryStream stream)
        {
            // Null module settings are skipped.
            foreach (ClsSdo moduleSetting in source.GetModuleSettings())
            {
                moduleSetting?.ToStream(stream);
            }
        }

        public void DownloadAllBasefunctionsFunctionsDatasets(MemoryStream stream)
        {
            foreach (IFunctionOrBaseFunction func in source.GetFunctions(true, true, true, true, true, true, true, true, false))
            {
                // Only the first dataset of each function or base function is written. A function
                // with no datasets writes nothing.
                ClsSdo dataSet = func.GetAllDatasets().FirstOrDefault();
                dataSet?.ToStream(stream);
            }
        }

        public void SDOVersions(MemoryStream stream)
        {
            Ixnera.ClsSdoDef sdoDef = source.App.Hardware.GetSdoVersions();
            if (sdoDef == null) return;

            // Three version SDOs, with indexes 0, 1 and 2, are built, and each is initialized
            // before it is written.
            for (int i = 0; i < 3; i++)
            {
                var sdoVersion = new ClsSdoVersions(sdoDef, i, source, null);
                sdoVersion.Init();
                sdoVersion.ToStream(stream);
            }
        }

        public void HardwareModuleTypes(MemoryStream stream)
        {
            Ixnera.ClsSdoDef defs = source.App.Hardware.GetHardwareModuleTypes();
            // If the hardware has no module type definition, nothing is written.
            if (defs == null) return;

            var hardwareTypes = new ClsSdoHardwareModuleTypes(defs, 0, source, null);
            hardwareTypes.Init();
            hardwareTypes.ToStream(stream);
        }
    }
}
