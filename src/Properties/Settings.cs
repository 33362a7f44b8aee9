using System;
using System.Configuration;

namespace Direcscape.Properties
{
    /// <summary>
    /// The user's options, read from the program's config file (Direcscape.exe.config).
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());
        public static Settings Default
        {
            get {
                return defaultInstance;
            }
        }
        /// <summary>
        /// True leaves Edit Note out of the node menu.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("False")]
        public Boolean RemoveEditMenu
        {
            get {
                return (Boolean)this["RemoveEditMenu"];
            }
        }
        /// <summary>
        /// The program that opens notes; empty uses the file association.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public String Edit
        {
            get {
                return (String)this["Edit"];
            }
        }
    }
}
