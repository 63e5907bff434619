/*
 * Each setting is read and written through the base class's indexer by its property name, and
 * Default is one shared instance wrapped by Synchronized.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;

namespace TelleBex.Properties
{
    /// <summary>
    /// The user's saved settings.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        /// <summary>
        /// The default lies far enough back that the startup crash check counts every earlier
        /// crash.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("2000-01-01T00:00:00")]
        public DateTime LastCrashCheckDate
        {
            get => (DateTime)this[nameof(LastCrashCheckDate)];
            set => this[nameof(LastCrashCheckDate)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastUsedEmail
        {
            get => (string)this[nameof(LastUsedEmail)];
            set => this[nameof(LastUsedEmail)] = value;
        }

        /// <summary>
        /// Has no default value, so it can be null until set.
        /// </summary>
        [UserScopedSetting]
        public StringCollection ToolLocations
        {
            get => (StringCollection)this[nameof(ToolLocations)];
            set => this[nameof(ToolLocations)] = value;
        }
    }
}
