using System.Collections.Generic;
using System.IO;
using telvedor.Ixnera;

namespace Main.Classes
{
    /// <summary>
    /// The controllers' boot files (.ldr) in the program's MkV folder and their backups (name.bu)
    /// in MkV\BackUp. Boot-to-run serves the ldr files; the hardware test and the COP update
    /// overwrite one for a while, and restoring copies the backup back over it.
    /// </summary>
    public static class LdrFiles
    {
        public static readonly Dictionary<eMasterModule, string> MasterToLdrFile = new Dictionary<eMasterModule, string>
        {
            { eMasterModule.Mk5_Standard, "Mk5_Standard.ldr" },
            { eMasterModule.Mk5_Graphic, "Mk5_Graphic.ldr" },
            { eMasterModule.Mk5s_Swipe, "Mk5S_Swipe.ldr" },
            { eMasterModule.Mk5s_Touch, "Mk5S_Touch.ldr" }
        };

        /// <summary>
        /// The test programs are named 807_ and their major software version, as the graphic test
        /// controller's 807_8010; MasterToHardwareTestLdrFile holds that name prefix.
        /// </summary>
        public static readonly Dictionary<eMasterModule, int> MasterToMajorVersionTestLdrFile = new Dictionary<eMasterModule, int>
        {
            { eMasterModule.Mk5_Standard, 8000 },
            { eMasterModule.Mk5_Graphic, 8010 },
            { eMasterModule.Mk5s_Swipe, 8020 },
            { eMasterModule.Mk5s_Touch, 8030 }
        };

        public static readonly Dictionary<eMasterModule, string> MasterToHardwareTestLdrFile = new Dictionary<eMasterModule, string>
        {
            { eMasterModule.Mk5_Standard, "807_8000" },
            { eMasterModule.Mk5_Graphic, "807_8010" },
            { eMasterModule.Mk5s_Swipe, "807_8020" },
            { eMasterModule.Mk5s_Touch, "807_8030" }
        };

        /// <summary>
        /// A missing or empty backup leaves the ldr file as it is.
        /// </summary>
        public static void RestoreFile(string ldrFile, string backupFile)
        {
            if (File.Exists(backupFile) && new FileInfo(backupFile).Length > 0)
                File.Copy(backupFile, ldrFile, true);
        }

        public static void RestoreAllFiles(string ldrFolder, string backupFolder)
        {
            if (!Directory.Exists(backupFolder))
                return;

            foreach (string backupFile in Directory.GetFiles(backupFolder, "*.bu"))
                RestoreFile(Path.Combine(ldrFolder, Path.GetFileNameWithoutExtension(backupFile)), backupFile);
        }
    }
}
