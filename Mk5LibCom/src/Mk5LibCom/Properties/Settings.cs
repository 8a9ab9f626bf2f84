using System.Configuration;

namespace Mk5LibCom.Properties
{
    /// <summary>
    /// User settings of the library: the latest display-panel (COP) firmware versions and the
    /// upload dialog's choices.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        public Settings()
        {
            // Every value is read before a save: Mono writes a value never read as empty.
            SettingsSaving += (sender, e) =>
            {
                foreach (SettingsProperty property in Properties)
                {
                    _ = this[property.Name];
                }
            };
        }

        [UserScopedSetting]
        [DefaultSettingValue("16007.0.0.0")]
        public string COPVersionSwipe
        {
            get { return (string)this[nameof(COPVersionSwipe)]; }
            set { this[nameof(COPVersionSwipe)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("15067.0.0.0")]
        public string COPVersionTouch3G
        {
            get { return (string)this[nameof(COPVersionTouch3G)]; }
            set { this[nameof(COPVersionTouch3G)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("21048.0.0.0")]
        public string COPVersionTouch4G
        {
            get { return (string)this[nameof(COPVersionTouch4G)]; }
            set { this[nameof(COPVersionTouch4G)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("21113.1.6.0")]
        public string COPVersionTouch3GUpdate_Touch4G
        {
            get { return (string)this[nameof(COPVersionTouch3GUpdate_Touch4G)]; }
            set { this[nameof(COPVersionTouch3GUpdate_Touch4G)] = value; }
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
    }
}
