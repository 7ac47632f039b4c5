/*
 * Typed access to the settings store through one shared, synchronized instance. Each property
 * reads or writes the value stored under its own name, with the declared default used when nothing
 * has been saved. User-scoped values can be changed and saved per user. WebServiceUrl is
 * application-scoped and has only a getter.
 */
namespace Tiger.Properties
{
    /// <summary>The user's saved settings: window bounds, licence user id and gas table layout; the web service address is the application's.</summary>
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that the same settings object can be used from
        /// several threads.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("50, 50")]
        public global::System.Drawing.Point WindowLocation
        {
            get { return (global::System.Drawing.Point)this["WindowLocation"]; }
            set { this["WindowLocation"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("1037, 632")]
        public global::System.Drawing.Size WindowSize
        {
            get { return (global::System.Drawing.Size)this["WindowSize"]; }
            set { this["WindowSize"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string UserId
        {
            get { return (string)this["UserId"]; }
            set { this["UserId"] = value; }
        }

        [global::System.Configuration.ApplicationScopedSetting]
        [global::System.Configuration.DefaultSettingValue("http://localhost/Service.asmx")]
        public string WebServiceUrl
        {
            get { return (string)this["WebServiceUrl"]; }
        }

        /// <summary>
        /// No default is declared, so this reads as null until a value has been saved.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        public global::System.Collections.Specialized.StringCollection GasTableView
        {
            get { return (global::System.Collections.Specialized.StringCollection)this["GasTableView"]; }
            set { this["GasTableView"] = value; }
        }
    }
}
