/*
 * Holds application-wide constants, mutable static settings and file-path properties. Each path
 * property is computed on every access, and most create their folder as a side effect. The folder
 * under LocalApplicationData is the root: the DataCore and TextCore folders are built from
 * AirPortDir and return null whenever it does. The file lookups search those folders recursively
 * and throw if more than one match exists.
 */
using System;
using System.Drawing;
using telvedor.Common;
using telvedor.Common.Constants;

namespace telvedor
{
    public static class Cte
    {

        public static DateTime BuildDate => new DateTime(2017, 03, 02); 

        public static Color UnReleasedColor = Color.BlueViolet;
        public const string QuestionMarks = "?????";
        public const string NewBaseFuncId = " [new]";
        public const string SSRpostfix = " SSR";
        public const string PlusPostfix = "Plus";
        public const string YaskawaPostfix = " Yaskawa";
        public const string NeosPostfix = " Neos\u00B2";

        /// <summary>
        /// A new Font is built on every access, so each caller owns and should dispose its own
        /// instance.
        /// </summary>
        public static Font GridFont => new Font("Arial Unicode MS", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

        public const string ModelFeature = "MODEL";
        public const string GenerationFeature = "GENERATION";
        /// <summary>
        /// These public static fields are settings that any code can change at run time. The
        /// constants beside them are fixed at compile time.
        /// </summary>
        public static int Dc5Format = 26;
        public static int Tc5Format = 1;
        public static eDs5Format Ds5Format = eDs5Format.F10_Spring2011;
        public const string FREActiveDirectoryGroup = "AIR.AIA.MGT.Team_FRE.gs";
        public const int MaxNrsOfRegularModules = 15;
        public const int MaxNrsOfCanModules = 25;
        public const int MaxParameterWidth = 250;
        public const int DefaultTextWidth = 265;
        public const byte CANDefaultAddress = 127;
        public static bool SkipDatasetUpgradeForm = false;
        public static bool UseRelLowHighExt = true;
        public static int TranspBitmapColor = 2047;

        public static string AirPortDir
        {
            get
            {
                // The trailing separator makes the value a folder path, and later code relies on
                // that when appending file names.
                string AirPortDir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AirPort\\");
                if (!System.IO.Directory.Exists(AirPortDir))
                {
                    try
                    {
                        System.IO.Directory.CreateDirectory(AirPortDir);
                    }
                    catch (Exception ex)
                    {
                        // If the folder can't be created, the user sees a message box and the
                        // property returns null instead of throwing. Callers must check for null.
                        System.Windows.Forms.MessageBox.Show(ex.Message + "\n\nContact your local IT responsible for obtaining permission.", "AirPort requirement ...");
                        return null;
                    }
                }

                return AirPortDir;
            }
        }
        public static string AirPortDataCoreDir
        {
            get
            {
                // AirPortDir is read twice here, and each read repeats its folder check and can
                // show its message box again.
                if (!string.IsNullOrEmpty(AirPortDir))
                {
                    string AirPortDataCoreDir = System.IO.Path.Combine(AirPortDir, "DataCore");
                    if (!System.IO.Directory.Exists(AirPortDataCoreDir))
                    {
                        try
                        {
                            System.IO.Directory.CreateDirectory(AirPortDataCoreDir);
                        }
                        catch (Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show(ex.Message + "\n\nContact your local IT responsible for obtaining permission.", "AirPort requirement ...");
                            return null;
                        }
                    }
                    return AirPortDataCoreDir;
                }
                return null;
            }
        }
        public static string AirPortTextCoreDir
        {
            get
            {
                if (!string.IsNullOrEmpty(AirPortDir))
                {
                    string AirPortTextCoreDir = System.IO.Path.Combine(AirPortDir, "TextCore");
                    if (!System.IO.Directory.Exists(AirPortTextCoreDir))
                    {
                        try
                        {
                            System.IO.Directory.CreateDirectory(AirPortTextCoreDir);
                        }
                        catch (Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show(ex.Message + "\n\nContact your local IT responsible for obtaining permission.", "AirPort requirement ...");
                            return null;
                        }
                    }
                    return AirPortTextCoreDir;
                }
                return null;
            }
        }
        /// <summary>
        /// The Mk5 folder is not created here; callers must create it before writing to it.
        /// </summary>
        public static string TempPath => System.IO.Path.GetTempPath() + "Mk5\\";

        public static string Dc5PathObriTia
        {
            get
            {
                // CreateDirectory does nothing if the folder already exists. Unlike the AirPortDir
                // properties, a failure here throws to the caller.
                System.IO.Directory.CreateDirectory(Paths.DefaultObriTiaPath);
                return System.IO.Path.Combine(Paths.DefaultObriTiaPath, "Data_Core.dc5");
            }
        }

        public static string Dc5PathAirPort
        {
            get
            {
                string dir = AirPortDataCoreDir;
                if (dir == null) return null;

                // The search includes subfolders, so a .dc5 file at any depth counts.
                string [] sa = System.IO.Directory.GetFiles(dir, "*.dc5", System.IO.SearchOption.AllDirectories);

                if (sa.Length > 1)
                {
                    // The conflicting paths are put in Exception.Data as both key and value, so a
                    // handler can list them.
                    Exception ex = new Exception("Multiple AIRPort DataCores installed.");
                    foreach (string s in sa) ex.Data.Add(s, s);
                    throw ex;
                }

                // Returns the single match, or null when no .dc5 file is installed.
                if (sa.Length > 0) return sa[0];

                return null;
            }
        }
        public static string Tc5PathObriTia
        {
            get
            {
                System.IO.Directory.CreateDirectory(Paths.DefaultObriTiaPath);
                return System.IO.Path.Combine(Paths.DefaultObriTiaPath, "Text_Core.tc5");
            }
        }
        public static string Tc5PathAirPort
        {
            get
            {
                string dir = AirPortTextCoreDir;
                if (dir == null) return null;

                // Same rules as Dc5PathAirPort: a recursive search, an exception listing the paths
                // when there are several, and null when there are none.
                string[] sa = System.IO.Directory.GetFiles(dir, "*.tc5", System.IO.SearchOption.AllDirectories);

                if (sa.Length > 1)
                {
                    Exception ex = new Exception("Multiple AIRPort TextCores installed.");
                    foreach (string s in sa) ex.Data.Add(s, s);
                    throw ex;
                }

                if (sa.Length > 0) return sa[0];

                return null;
            }
        }
        /// <summary>
        /// The result depends on the SystemRoot environment variable; if it is unset, null
        /// concatenates as an empty string.
        /// </summary>
        public static string Ic5PathWin => Environment.GetEnvironmentVariable("SystemRoot") + "\\Info_Core.ic5";
        public static string Ic5PathAirPort
        {
            get
            {
                string dir = AirPortDir;
                if (dir == null) return null;
                return dir + "\\Info_Core.ic5";
            }
        }



        public static string GetDownloadNotPossibleText(string serviceFunctionText, string esText)
        { 
            // Both arguments are appended directly after their line text, so callers must supply
            // any leading spaces or punctuation.
            return "This machine may not be downloaded because it's in a wrong state!"
                   + "\n\nPlease check that the machine is:\n"
                   + "    - not 'running'" + serviceFunctionText + "\n"
                   + "    - not in remote control" + esText;

        }

        /// <summary>
        /// A shared mutable list, so changes to it are seen by every user of it.
        /// </summary>
        public static System.Collections.Generic.List<telvedor.Ixnera.eExpansions> CANModules =
        new System.Collections.Generic.List<telvedor.Ixnera.eExpansions> 
        { telvedor.Ixnera.eExpansions.CANDevice, telvedor.Ixnera.eExpansions.CANIO, telvedor.Ixnera.eExpansions.CANDrain, telvedor.Ixnera.eExpansions.CANICS, telvedor.Ixnera.eExpansions.STCValve };
    }
}
