/*
 * Gives SettingsHandler the Speci5 settings location, the pre-load housekeeping and the defaults,
 * using a "Speci5" folder inside the user's application-data folders. Before the base class reads
 * the file, PreLoadSetup makes sure the local folder exists and deals with any default.set left in
 * the roaming folder, keeping the local copy when both exist. The structure matches
 * PdpSettingsHandler, with two exceptions. This version traces only failures. Its defaults also
 * turn on CheckSerialAndModel, turn off RelaisTestUserCanRedo and SensorTest, and use the
 * Operative test mode.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Main
{
    public class Speci5SettingsHandler : SettingsHandler
    {
        /// <summary>
        /// These paths are computed on each access, so they are valid when the base constructor
        /// calls into this class before its own constructor body runs.
        /// </summary>
        private String RoamingFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Speci5");
        private String LocalFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Speci5");

        private String RoamingFile => Path.Combine(RoamingFolder, "default.set");
        private String LocalFile => Path.Combine(LocalFolder, "default.set");

        public Speci5SettingsHandler() : base()
        {
        }

        protected override void PreLoadSetup()
        {
            // The local folder has to exist before the base class writes default.set into it. A
            // creation failure is not caught.
            if (!Directory.Exists(LocalFolder))
            {
                Directory.CreateDirectory(LocalFolder);
            }

            // When both copies exist, the roaming one is deleted. When only the roaming one
            // exists, it is moved to LocalFile. Failures are traced, and loading continues with
            // whatever file is at LocalFile.
            if (File.Exists(RoamingFile))
            {
                if (File.Exists(LocalFile))
                {
                    try
                    {
                        File.Delete(RoamingFile);
                    }
                    catch (Exception ex)
                    {
                        Classes.CustomTrace.WriteLine("Unable to delete extra settings " + RoamingFile + ": " + ex.Message);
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
                        Classes.CustomTrace.WriteLine("Unable to move extra settings from " + RoamingFile + " to " + LocalFile + ": " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Read once by the base constructor, which keeps the path for all loads and saves.
        /// </summary>
        protected override string GetFilePath()
        {
            return LocalFile;
        }

        /// <summary>
        /// Used only when default.set is missing or fails to deserialize. A file that reads
        /// successfully replaces this object, and afterwards only the values that
        /// ChangeWrongExtraSettings checks are patched.
        /// </summary>
        protected override ClsSettings GetDefaultExtraSettings()
        {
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
                CheckSerialAndModel = true,
                Download = true,
                UpdateCOP = true,
                RelaisTest = true,
                RelaisTestUserCanRedo = false,
                RetainLss = true,
                ExpansionTest = false,
                SensorTest = false,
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
                TestMode = "Operative",
                TestUpdate = true,
                SelectFilePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                UpdateToolLocation = "http://localhost:5100"
            };
        }
    }
}
