using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using telvedor;

namespace obritia.be.Mk5LibCom
{
    /// <summary>
    /// Stores software versions available on OS
    /// </summary>
    public class VersionData_OS
    {
        /// <summary>
        /// Simple member, lines
        /// </summary>
        public List<string> lines;

        /// <summary>
        /// Get Full OS Name and if needed handle null
        /// </summary>
        public String FullOsName
        {
            get
            {
                // The full OS name is the fifth line; fewer lines, or init never called, yields
                // null.
                if (lines != null && lines.Count >= 5)
                {
                    return lines[4];
                }
                return null;
            }

        }

        /// <summary>
        /// Get OsNr and if needed handle null
        /// </summary>
        public String OsNr
        {
            get
            {
                // Returns an array of chars
                if (lines != null && lines.Count >= 5 && lines[4].Length >= 10)
                {
                    // Keeps only the digits, e.g. "Release 4.14.0" gives "4140".
                    return new string(lines[4].Where(char.IsDigit).ToArray());
                }
                return null;
            }

        }


        /// <summary>
        /// Init Func
        /// </summary>
        /// <param name="mr"></param>
        public void init(Stream mr)
        {
            char[] charsToTrim = { '\0', 'ÿ', '\uFFFF' };
            lines = new List<string>();
            // Reads from the start even if the stream was already read.
            mr.Position = 0;
            StreamReader sr = new StreamReader(mr);
            while (sr.Peek() >= 0)
            {
                String t = sr.ReadLine();
                if (t != null)
                {
                    // Only lines ending in a NUL get trailing NUL, ÿ and U+FFFF padding stripped;
                    // other lines are kept unchanged.
                    if (t.EndsWith("\0"))
                        lines.Add(t.TrimEnd(charsToTrim));
                    else
                        lines.Add(t);
                }
            }
        }

        /// <summary>
        /// Read COP Version
        /// </summary>
        /// <returns></returns>
        public Version ReadCOPVersion()
        {
            // Null when lines is null or no line starts with PSI_COP:.
            String copVersion = lines?.FirstOrDefault(line => line.StartsWith("PSI_COP:"))?.Replace("PSI_COP:", "").Trim();
            Version version = Core5Funcs.CreateVersion(copVersion);
            return version;
        }

    }
}
