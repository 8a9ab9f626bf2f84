/*
 * Supplies the settings file location, the pre-load housekeeping and the default values that
 * SettingsHandler needs, using a "PDP" folder. The base constructor calls GetFilePath, then
 * PreLoadSetup, then reads the file. So a default.set left in the roaming application-data folder
 * is first moved into the local folder, or deleted when a local copy already exists. The defaults
 * differ from Speci5SettingsHandler's in four values: CheckSerialAndModel, RelaisTestUserCanRedo,
 * SensorTest and TestMode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Main.Classes;

namespace Main
{
    public class PdpSettingsHandler : SettingsHandler
    {
        /// <summary>
        /// These paths are recomputed on every access instead of being stored. That way they are
        /// already valid when the base constructor calls PreLoadSetup and GetFilePath, which
        /// happens before this class's constructor body runs.
        /// </summary>
        private String RoamingFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PDP");
        private String LocalFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PDP");

        private String RoamingFile => Path.Combine(RoamingFolder, "default.set");
        private String LocalFile => Path.Combine(LocalFolder, "default.set");

        public PdpSettingsHandler() : base()
        {
        }

        protected override void PreLoadSetup()
        {
            // The local folder must exist because the base class later writes default.set there. A
            // failure to create it is not caught and propagates out of the constructor.
            if (!Directory.Exists(LocalFolder))
            {
                CustomTrace.WriteLine("Local folder " + LocalFolder + " not exist.");
                Directory.CreateDirectory(LocalFolder);
            }
            else
            {
                CustomTrace.WriteLine("Local folder " + LocalFolder + " exist.");
            }

            // When both copies exist, the local one wins and the roaming one is deleted. When only
            // the roaming one exists, it is moved to LocalFile, so LoadSettings reads it.
            if (File.Exists(RoamingFile))
            {
                CustomTrace.WriteLine("Roming file: " + RoamingFile + " exist.");
                if (File.Exists(LocalFile))
                {
                    CustomTrace.WriteLine("LocalFile: " + LocalFile + " exist.");
                    // Delete and move failures are only traced. Loading continues with whatever
                    // file is at LocalFile, and the roaming copy is handled again on the next
                    // start.
                    try
                    {
                        File.Delete(RoamingFile);
                    }
                    catch (Exception ex)
                    {
                        CustomTrace.WriteLine("Unable to delete extra settings " + RoamingFile + ": " + ex.Message);
                    }
                }
                else
                {
                    try
                    {
                        File.Move(RoamingFile, LocalFile);
                    }
                    catch (Exception ex)
                    {
                        CustomTrace.WriteLine("Unable to move extra settings from " + RoamingFile + " to " + LocalFile + ": " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Called once, from the base constructor, which uses the returned path for every later
        /// read and write.
        /// </summary>
        protected override string GetFilePath()
        {
            return LocalFile;
        }

        /// <summary>
        /// These defaults are kept when the file is missing or cannot be deserialized. A file that
        /// reads successfully replaces this whole object, so any element missing from the file
        /// takes ClsSettings' own initial value, not the value set here.
        /// </summary>
        protected override ClsSettings GetDefaultExtraSettings()
        {
            // The timeouts, the string values and UpdateToolLocation repeat what
            // ChangeWrongExtraSettings restores. Changing one place without the other makes new
            // settings and repaired settings differ.
            return new ClsSettings()
            {
                MaxSnLength = 16,
                MinSnLength = 4,
                Databases = new List<string>(),
                CardName = "",
                DefControllerIpAddress = "192.168.100.100",
                TestControllerCardName = "",
                TestControllerIpAddress = "192.168.100.101",
                TcpTimeOut = 30,
                ResetTimeOut = 150,
                AllowPing = true,
                VerifyFTP = false,
                ScanTimeOut = 1,
                ControllerTimeOut = 10,
                AlwaysDownloadOs = true,
                CheckSerialAndModel = false,
                Download = true,
                UpdateCOP = true,
                RelaisTest = true,
                RelaisTestUserCanRedo = true,
                RetainLss = true,
                ExpansionTest = false,
                SensorTest = true,
                SensorOneByOneTest = false,
                AI_DisconnectedCheck = false,
                DisableDownloadPlus = false,
                AllowManualDownload = false,
                UseTestUnits = false,
                GuaranteedLanguages = "English; Dutch; French",
                SpecialsFolder = @"P:\Z\ZN\ZN\FspMKV",
                RetrieveProductDef = "Service Connect",
                ServiceConnectLink = @"http://controller-data.example/ScElektronikonDataWcf.svc?singleWsdl",
                FileServerFolder = @"c:\",
                DoPnvDownload = false,
                PnvInputFolder = @"C:\PNV_IN",
                PnvOutputFolder = @"C:\PNV_OUT",
                PnvSerialNumberRegex = "3001974",
                PnvMaterialDescriptionRegex = "1630149150",
                TestLanguage = "Dutch",
                TestTime = 24,
                SpecialTestUnits = "Bar, °C, Micron, mm, l/s, litre",
                TestMode = "Special test",
                TestUpdate = true,
                SelectFilePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                UpdateToolLocation = "http://localhost:5100"
            };
        }
    }
}
