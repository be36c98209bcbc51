namespace Server.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("38400")]
        public string update_version_baud_rate {
            get {
                return ((string)(this["update_version_baud_rate"]));
            }
            set {
                this["update_version_baud_rate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"" +
            "http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XM" +
            "LSchema\">\r\n  <string>NONE</string>\r\n</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection Last_used_com_ports {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["Last_used_com_ports"]));
            }
            set {
                this["Last_used_com_ports"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool distance_format_feet {
            get {
                return ((bool)(this["distance_format_feet"]));
            }
            set {
                this["distance_format_feet"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool time_format_twelve_hours {
            get {
                return ((bool)(this["time_format_twelve_hours"]));
            }
            set {
                this["time_format_twelve_hours"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("\"\"")]
        public string Dealer_logo_image_path {
            get {
                return ((string)(this["Dealer_logo_image_path"]));
            }
            set {
                this["Dealer_logo_image_path"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Remote_access_session_id {
            get {
                return ((int)(this["Remote_access_session_id"]));
            }
            set {
                this["Remote_access_session_id"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("\"\"")]
        public string Remote_access_staion_name {
            get {
                return ((string)(this["Remote_access_staion_name"]));
            }
            set {
                this["Remote_access_staion_name"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("\"\"")]
        public string Remote_access_robot_serial_number {
            get {
                return ((string)(this["Remote_access_robot_serial_number"]));
            }
            set {
                this["Remote_access_robot_serial_number"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool Debug_window_show_raw_data {
            get {
                return ((bool)(this["Debug_window_show_raw_data"]));
            }
            set {
                this["Debug_window_show_raw_data"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool Debug_window_show_selection {
            get {
                return ((bool)(this["Debug_window_show_selection"]));
            }
            set {
                this["Debug_window_show_selection"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool Debug_window_show_graph {
            get {
                return ((bool)(this["Debug_window_show_graph"]));
            }
            set {
                this["Debug_window_show_graph"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool debug_auto_start_enable {
            get {
                return ((bool)(this["debug_auto_start_enable"]));
            }
            set {
                this["debug_auto_start_enable"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Robot_sleep_mode_enable {
            get {
                return ((bool)(this["Robot_sleep_mode_enable"]));
            }
            set {
                this["Robot_sleep_mode_enable"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Traslation_jason {
            get {
                return ((string)(this["Traslation_jason"]));
            }
            set {
                this["Traslation_jason"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Selected_language {
            get {
                return ((int)(this["Selected_language"]));
            }
            set {
                this["Selected_language"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4")]
        public int User_connection_type {
            get {
                return ((int)(this["User_connection_type"]));
            }
            set {
                this["User_connection_type"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool Debug_window_show_params {
            get {
                return ((bool)(this["Debug_window_show_params"]));
            }
            set {
                this["Debug_window_show_params"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection LocalSystemViewPresets {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["LocalSystemViewPresets"]));
            }
            set {
                this["LocalSystemViewPresets"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AutoSelectedProfile {
            get {
                return ((string)(this["AutoSelectedProfile"]));
            }
            set {
                this["AutoSelectedProfile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string JalvemexOneEdgeUser {
            get {
                return ((string)(this["JalvemexOneEdgeUser"]));
            }
            set {
                this["JalvemexOneEdgeUser"] = value;
            }
        }
    }
}
