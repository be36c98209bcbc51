namespace RoboTests.Properties
{
    /// <summary>
    /// The station's user settings: the role the operator works in, the devices kept on this
    /// machine (a JSON list of TestDevice), whether debug playback starts on and the work station
    /// attached to this machine (a JSON WorkStation).
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("User")]
        public global::Infra.UserType CurrentUser
        {
            get { return ((global::Infra.UserType)(this["CurrentUser"])); }
            set { this["CurrentUser"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LocalDevices
        {
            get { return ((string)(this["LocalDevices"])); }
            set { this["LocalDevices"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DebugEnable
        {
            get { return ((bool)(this["DebugEnable"])); }
            set { this["DebugEnable"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string WorkStation
        {
            get { return ((string)(this["WorkStation"])); }
            set { this["WorkStation"] = value; }
        }
    }
}
