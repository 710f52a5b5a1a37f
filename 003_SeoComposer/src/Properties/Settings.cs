/*
 * Settings class with one shared instance wrapped by ApplicationSettingsBase.Synchronized. The two
 * user-scoped string settings default to "" and are read and written through the base indexer by
 * key.
 */
using System.Configuration;

namespace SeoComposer.Properties
{
    /// <summary>
    /// ユーザー設定(GMBの場所のURLと番号)
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized returns a thread-safe wrapper, so Default can be used from any thread.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string locationUrl
        {
            get { return (string)this["locationUrl"]; }
            set { this["locationUrl"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string locationNumber
        {
            get { return (string)this["locationNumber"]; }
            set { this["locationNumber"] = value; }
        }
    }
}
