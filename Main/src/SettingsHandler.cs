/*
 * Loads, repairs, migrates and saves the application's settings: a ProjectSettings object plus a
 * ClsSettings object that is stored as XML in one file. The constructor fixes the order of steps.
 * First the subclass supplies the path through GetFilePath and runs PreLoadSetup. Then
 * LoadSettings starts from the subclass defaults and replaces them with the file's contents when
 * the file exists and deserializes. After that it patches invalid or empty values, and it migrates
 * and rewrites the file when SettingsVersion is below CurrentSettingsVersion. AddDatabase and
 * RemoveDatabase change only the in-memory list; SaveSettings writes both objects back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Main.Classes;

namespace Main
{
    public abstract class SettingsHandler
    {
        /// <summary>
        /// Set once in the constructor and then used by every read and write of the extra settings
        /// file.
        /// </summary>
        private string FilePath { get; set; }
        public ProjectSettings ProjectSettings { get; private set; }
        public ClsSettings ExtraSettings { get; private set; }

        public SettingsHandler()
        {
            CustomTrace.WriteLine("Constructing Settings Handler...");

            // GetFilePath and PreLoadSetup run before any subclass constructor body. Overrides can
            // therefore rely only on values they compute on demand.
            FilePath = GetFilePath();
            CustomTrace.WriteLine("Extra settings file path is set to: " + FilePath);

            PreLoadSetup();
            LoadSettings();

            CustomTrace.WriteLine(String.Join(Environment.NewLine, this.ExtraSettings.Databases));

            CustomTrace.WriteLine("Settings Handler constructed.");
        }

        public void LoadSettings()
        {
            // Both objects are rebuilt on every call, so reloading throws away unsaved changes,
            // such as databases added since the last save.
            ProjectSettings = new ProjectSettings();
            ProjectSettings.UpgradeSettings();
            CustomTrace.WriteLine("Created new project settings.");
            ExtraSettings = GetDefaultExtraSettings();
            CustomTrace.WriteLine("Created new default extra settings.");

            // Records a failed read so that the migration below does not overwrite the unreadable
            // file with migrated defaults.
            bool fileReadFailed = false;
            if (File.Exists(FilePath))
            {
                try
                {
                    CustomTrace.WriteLine("Read extra settings from file.");
                    ExtraSettings = GetExtraSettingsFromFile();
                    CustomTrace.WriteLine("Settings File: " + FilePath + " Deserialization success.");
                }
                catch (Exception ex)
                {
                    CustomTrace.WriteLine("Unable to read extra settings from file: " + ex.Message);
                    fileReadFailed = true;
                }
            }
            else
            {
                CustomTrace.WriteLine("File path: " + FilePath + " file not exist.");
            }
            // Runs whether the values came from the file or from the defaults.
            ExtraSettings = ChangeWrongExtraSettings(ExtraSettings);

            // Check of we settingsversion niet hebben, zet dan de update locatie naar de lokale agent
            if (ExtraSettings.SettingsVersion < this.CurrentSettingsVersion)
            {
                // Example: a file with SettingsVersion 0, compared against CurrentSettingsVersion
                // 1, gets UpdateToolLocation reset by MigrateSettings. It is then stamped 1 and
                // rewritten, so the next load skips this block.
                CustomTrace.WriteLine($"Migrating settings from version {this.ExtraSettings.SettingsVersion} to {this.CurrentSettingsVersion}.");
                this.ExtraSettings = MigrateSettings(this.ExtraSettings);
                ExtraSettings.SettingsVersion = this.CurrentSettingsVersion;
                // A write failure here is not caught, so it propagates out of LoadSettings and out
                // of the constructor.
                if (!fileReadFailed)
                    this.SaveExtraSettings();
                CustomTrace.WriteLine("Settings migrated and saved.");
            }
        }

        public void SaveSettings()
        {
            // Each save has its own try block, so a failure in the project settings does not stop
            // the extra settings from being written. Failures are only traced.
            try
            {
                SaveProjectSettings();
                CustomTrace.WriteLine("Saved project settings.");
            }
            catch (Exception ex)
            {
                CustomTrace.WriteLine("Unable to save project settings: " + ex.Message);
            }

            try
            {
                SaveExtraSettings();
                CustomTrace.WriteLine("Saved extra settings.");
            }
            catch (Exception ex)
            {
                CustomTrace.WriteLine("Unable to save extra settings: " + ex.Message);
            }
        }

        public void AddDatabase(String databasePath)
        {
            // Ignores paths whose file does not exist, and ignores exact duplicates. List.Contains
            // compares strings case-sensitively, so two paths that differ only in letter case can
            // both be listed.
            if (File.Exists(databasePath) && !this.ExtraSettings.Databases.Contains(databasePath))
            {
                this.ExtraSettings.Databases.Add(databasePath);
                CustomTrace.WriteLine("Added database: " + databasePath);
                CustomTrace.WriteLine(String.Join(Environment.NewLine, this.ExtraSettings.Databases));
            }
        }

        public void RemoveDatabase(String databasePath)
        {
            // Removes the first matching entry, if there is one. The trace lines run even when
            // nothing was removed.
            this.ExtraSettings.Databases.Remove(databasePath);
            CustomTrace.WriteLine("Removed database: " + databasePath);
            CustomTrace.WriteLine(String.Join(Environment.NewLine, this.ExtraSettings.Databases));
        }

        protected abstract string GetFilePath();

        protected virtual void PreLoadSetup() { }

        protected abstract ClsSettings GetDefaultExtraSettings();

        private ClsSettings GetExtraSettingsFromFile()
        {
            using (StreamReader streamReader = new StreamReader(FilePath))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ClsSettings));
                serializer.UnknownElement += new XmlElementEventHandler(Serializer_UnknownElement);
                // ReadToEnd consumes the stream only to trace its content, so the position is
                // rewound before deserializing. Without the rewind, Deserialize would start at the
                // end of the file.
                CustomTrace.WriteLine("Stream Content: " + streamReader.ReadToEnd() + ".");
                streamReader.BaseStream.Position = 0;

                // Exceptions from a malformed file propagate to LoadSettings, which then keeps the
                // defaults.
                return ((ClsSettings)serializer.Deserialize(streamReader));
            }
        }

        /// <summary>
        /// Replaces timeouts below 20 and empty strings with the values both subclasses use as
        /// defaults. Example: TcpTimeOut 15 becomes 30 while 20 is kept, and ResetTimeOut 19
        /// becomes 150. If an exception occurs, it is traced and the object is returned with the
        /// fixes made up to that point.
        /// </summary>
        private ClsSettings ChangeWrongExtraSettings(ClsSettings settings)
        {
            try
            {
                if (settings.TcpTimeOut < 20)
                    settings.TcpTimeOut = 30;

                if (settings.ResetTimeOut < 20)
                    settings.ResetTimeOut = 150;

                if (String.IsNullOrEmpty(settings.SpecialsFolder))
                    settings.SpecialsFolder = @"P:\Z\ZN\ZN\FspMKV";

                if (String.IsNullOrEmpty(settings.FileServerFolder))
                    settings.FileServerFolder = @"c:\";

                if (String.IsNullOrEmpty(settings.RetrieveProductDef))
                    settings.RetrieveProductDef = "Service Connect";

                if (String.IsNullOrEmpty(settings.PnvInputFolder))
                    settings.PnvInputFolder = @"C:\PNV_IN";

                if (String.IsNullOrEmpty(settings.PnvOutputFolder))
                    settings.PnvOutputFolder = @"C:\PNV_OUT";

                if (String.IsNullOrEmpty(settings.PnvSerialNumberRegex))
                    settings.PnvSerialNumberRegex = "3001974";

                if (String.IsNullOrEmpty(settings.PnvMaterialDescriptionRegex))
                    settings.PnvMaterialDescriptionRegex = "1630149150";

                if (String.IsNullOrEmpty(settings.ServiceConnectLink) || settings.ServiceConnectLink.Contains("Elektronikon.clsElektronikon.soap") || settings.ServiceConnectLink.Contains("legacy-group.example") || settings.ServiceConnectLink == "http://")
                    settings.ServiceConnectLink = @"http://controller-data.example/ScElektronikonDataWcf.svc?singleWsdl";

                if (String.IsNullOrEmpty(settings.TestControllerIpAddress))
                    settings.TestControllerIpAddress = "192.168.100.101";

                if (String.IsNullOrEmpty(settings.UpdateToolLocation))
                    settings.UpdateToolLocation = "http://localhost:5100";
            }
            catch (Exception ex)
            {
                CustomTrace.WriteLine("Unable to change wrong extra settings: " + ex.Message);
            }

            return settings;
        }

        /// <summary>
        /// Raised for XML elements that ClsSettings does not map. A "TestUpdate" element found here
        /// sets the flag on the settings object being deserialized.
        /// </summary>
        private void Serializer_UnknownElement(object sender, XmlElementEventArgs e)
        {
            // Only an element named exactly TestUpdate is handled; every other unmapped element is
            // ignored. If the object being deserialized is not a ClsSettings, the flag is set on
            // the current ExtraSettings instead.
            if (e.Element.Name.ToString() == "TestUpdate")
                ((e.ObjectBeingDeserialized as ClsSettings) ?? ExtraSettings).TestUpdate = true;
        }

        private void SaveProjectSettings()
        {
            this.ProjectSettings.SaveSettings();
        }

        private void SaveExtraSettings()
        {
            // StreamWriter replaces any existing file content. The whole ExtraSettings object is
            // written, including the SettingsVersion that LoadSettings stamped.
            using (StreamWriter streamWriter = new StreamWriter(FilePath))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ClsSettings));
                serializer.Serialize(streamWriter, ExtraSettings);
                streamWriter.Flush();
            }
        }

        /// <summary>
        /// Raising this value makes LoadSettings run MigrateSettings and rewrite every older,
        /// readable file on its next load.
        /// </summary>
        protected virtual int CurrentSettingsVersion => 1;

        /// <summary>
        /// Steps are keyed on the stored version. Here only settings below 1 get UpdateToolLocation
        /// reset, and the caller stamps the new version afterwards.
        /// </summary>
        protected virtual ClsSettings MigrateSettings(ClsSettings settings)
        {
            if (settings.SettingsVersion < 1)
            {
                settings.UpdateToolLocation = "http://localhost:5100";
            }
            return settings;
        }
    }
}
