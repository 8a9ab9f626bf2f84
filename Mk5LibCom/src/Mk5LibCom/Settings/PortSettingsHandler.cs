/*
 * Loads and saves a dictionary of settings objects as DataContract XML files in one
 * application-data folder. Files whose names contain filePrefix belong to this handler, and the
 * part of the name left after removing the prefix becomes the dictionary key. Derived classes set
 * filePrefix and call LoadSettings or SaveSettings with a concrete type U, which the serializer
 * needs. UpdateSettings replaces the dictionary in memory only, so it must be followed by
 * SaveSettings for the changes to reach disk.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace Mk5LibCom.Settings
{
    public abstract class PortSettingsHandler<T> where T : class
    {
        Dictionary<string, T> settings = new Dictionary<string, T>();
        /// <summary>
        /// Every handler uses this same folder, so only filePrefix tells the files of one handler
        /// from those of another.
        /// </summary>
        string folderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Mk5 Controller Simulator");

        public Dictionary<string, T> Settings
        {
            get { return settings; }
        }

        protected string filePrefix;

        /// <summary>
        /// The dictionary is cleared first; if any error occurs, loading stops and only the files
        /// read so far stay loaded.
        /// </summary>
        protected void LoadSettings<U>() where U : class, T, new()
        {
            settings.Clear();
            try 
            {
                if (!Directory.Exists(folderPath))
                {
                    // A missing folder is thrown and caught below, which leaves Settings empty.
                    throw new FileNotFoundException();
                }

                foreach (string configFile in Directory.GetFiles(folderPath))
                {
                    string name = Path.GetFileNameWithoutExtension(configFile);
                    // The prefix may occur anywhere in the name: with prefix "Com", the file
                    // "ComPort1.config" gives the name "ComPort1" and the key "Port1".
                    if (name.Contains(filePrefix))
                    {
                        using (var fileStream = new FileStream(configFile, FileMode.Open))
                        {
                            T setting = (T)new DataContractSerializer(typeof(U)).ReadObject(fileStream);
                            // Replace removes every occurrence of the prefix, and Add throws if
                            // two files produce the same key, which ends the load through the
                            // catch.
                            settings.Add(name.Replace(filePrefix, ""), setting);
                        }
                    }
                }
            } 
            catch(Exception e)
            {
                // Errors are only traced; callers get no exception.
                Trace.TraceError(e.ToString());
            }
        }

        /// <summary>
        /// For a repeated key only the first value is kept; later ones are skipped.
        /// </summary>
        public void UpdateSettings(IEnumerable<(string key, T setting)> settingValues)
        {
            settings.Clear();
            foreach (var settingValue in settingValues)
            {
                if (!settings.ContainsKey(settingValue.key))
                {
                    settings.Add(settingValue.key, settingValue.setting);
                }
            }
        }

        protected void SaveSettings<U>() where U : class, T, new()
        {
            try 
            {
                // All matching files are deleted before writing, so keys removed from the
                // dictionary disappear on disk; a failure while writing can leave files missing. A
                // missing folder is created first.
                Directory.CreateDirectory(folderPath);
                foreach (var file in new DirectoryInfo(folderPath).GetFiles())
                {
                    if (file.Name.Contains(filePrefix))
                    {
                        file.Delete();
                    }
                }

                foreach (KeyValuePair<string, T> pair in settings)
                {
                    using (var memoryStream = new MemoryStream())
                    {
                        // Serializing as U writes the XML the loader reads back with a serializer
                        // for the same U.
                        new DataContractSerializer(typeof(U)).WriteObject(memoryStream, pair.Value);
                        // The file name is prefix + key + ".config", so a later load recovers the
                        // same key.
                        File.WriteAllText(Path.Combine(folderPath, filePrefix + pair.Key + ".config"), Encoding.UTF8.GetString(memoryStream.ToArray()));
                    }
                }
            }
            catch(Exception e)
            {
                Trace.TraceError(e.ToString());
            }
        }
    }
}
