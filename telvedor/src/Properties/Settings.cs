namespace telvedor.Properties {
    
    
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// The last answer to "rename the base function after the new dataset?", offered as the
        /// default the next time.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UpdateFunctionName {
            get {
                return ((bool)(this["UpdateFunctionName"]));
            }
            set {
                this["UpdateFunctionName"] = value;
            }
        }
    }
}
