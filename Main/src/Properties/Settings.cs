using System.Configuration;

namespace Main.Properties
{
    /// <summary>
    /// The program's user settings: the last model, generation, serial number, languages, folders and
    /// units chosen, and the licence service's client data (empty here: no service belongs to this
    /// project). UpgradeRequired makes a new version take over the settings of the previous one once.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string defModel
        {
            get { return (string)this[nameof(defModel)]; }
            set { this[nameof(defModel)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string defGeneration
        {
            get { return (string)this[nameof(defGeneration)]; }
            set { this[nameof(defGeneration)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string lastSerial
        {
            get { return (string)this[nameof(lastSerial)]; }
            set { this[nameof(lastSerial)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DefaultCS5Folder
        {
            get { return (string)this[nameof(DefaultCS5Folder)]; }
            set { this[nameof(DefaultCS5Folder)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DefLang01
        {
            get { return (string)this[nameof(DefLang01)]; }
            set { this[nameof(DefLang01)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DefLang2
        {
            get { return (string)this[nameof(DefLang2)]; }
            set { this[nameof(DefLang2)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DefLang3
        {
            get { return (string)this[nameof(DefLang3)]; }
            set { this[nameof(DefLang3)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string InfoText
        {
            get { return (string)this[nameof(InfoText)]; }
            set { this[nameof(InfoText)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string UnitSettings
        {
            get { return (string)this[nameof(UnitSettings)]; }
            set { this[nameof(UnitSettings)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SDCardDrive
        {
            get { return (string)this[nameof(SDCardDrive)]; }
            set { this[nameof(SDCardDrive)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LicenceFolder
        {
            get { return (string)this[nameof(LicenceFolder)]; }
            set { this[nameof(LicenceFolder)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DownloadUnits
        {
            get { return (string)this[nameof(DownloadUnits)]; }
            set { this[nameof(DownloadUnits)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool FrmUpload_CloseWindow
        {
            get { return (bool)this[nameof(FrmUpload_CloseWindow)]; }
            set { this[nameof(FrmUpload_CloseWindow)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool FrmUpload_ShowDetails
        {
            get { return (bool)this[nameof(FrmUpload_ShowDetails)]; }
            set { this[nameof(FrmUpload_ShowDetails)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool UpgradeRequired
        {
            get { return (bool)this[nameof(UpgradeRequired)]; }
            set { this[nameof(UpgradeRequired)] = value; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string ClientIdRelease
        {
            get { return (string)this[nameof(ClientIdRelease)]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string SecretRelease
        {
            get { return (string)this[nameof(SecretRelease)]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string ProductIdRelease
        {
            get { return (string)this[nameof(ProductIdRelease)]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string ApiKeyRelease
        {
            get { return (string)this[nameof(ApiKeyRelease)]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string BaseUrlRelease
        {
            get { return (string)this[nameof(BaseUrlRelease)]; }
        }

        /// <summary>The sign-in service that gives the licence service's bearer token (its stand-in here).</summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("http://127.0.0.1:50101/token")]
        public string TokenUrlRelease
        {
            get { return (string)this[nameof(TokenUrlRelease)]; }
        }

        /// <summary>The two servers the PNV files are posted to, the first that answers a ping (the stand-in here).</summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("127.0.0.1")]
        public string PnvServer1
        {
            get { return (string)this[nameof(PnvServer1)]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("127.0.0.1")]
        public string PnvServer2
        {
            get { return (string)this[nameof(PnvServer2)]; }
        }
    }
}
