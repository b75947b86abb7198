/*
 * Holds application settings as one shared instance that is read from a JSON file and written back
 * to it. Instance creates defaults pointing at settings.json without reading any file, so Load
 * must run first for stored values to appear. Save then writes the current instance to the
 * remembered path.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;

namespace VELMELIN.RTP.Settings
{
    public class SettingsProvider
    {
        private static SettingsProvider _instance = null;

        public static SettingsProvider Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SettingsProvider() { SettingsFilePath = "settings.json" };
                }
                return _instance;
            }
        }

        public static void Load(string settingsFilePath)
        {
            if (File.Exists(settingsFilePath))
                _instance = JsonConvert.DeserializeObject<SettingsProvider>(File.ReadAllText(settingsFilePath));
            else
                _instance = new SettingsProvider();
            // SettingsFilePath is internal, so it is not serialized by default; it is set after
            // deserializing so that Save writes back to the same file.
            _instance.SettingsFilePath = settingsFilePath;
        }

        /// <summary>
        /// Initializers run in the constructor, so properties absent from the file keep these
        /// defaults.
        /// </summary>
        public int NumberOfRowsToDisplay { get; set; } = 50;
        public string LicenseFilePath { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "license.json");

        public string DefaultCurrency { get; set; } = RegionInfo.CurrentRegion.ISOCurrencySymbol;
        internal SettingsProvider() { }

        internal string SettingsFilePath { get; set; }
        public string DatabaseFilePath { get; set; }
        public string DownloadDirectory { get; set; }
        /// <summary>
        /// These hold runtime-only values that are never written to or read from the settings file.
        /// </summary>
        [JsonIgnore]
        public string SelectedPackageGUID { get; set; }
        [JsonIgnore]
        public string CachedPCInfoHash { get; set; }
        public string TaxonomyLanguage { get; set; }
        public string ApplicationLanguage { get; set; }
        public string ProxyAddress { get; set; }
        public string ProxyPort { get; set; }
        public string ProxyUsername { get; set; }
        public string ProxyPassword { get; set; }
        public bool IsProxyEnable { get; set; } = false;
        public bool IsAuthenticationRequired { get; set; } = false;

        public Task Save()
        {
            return Task.Run(() =>
            {
                var json = JsonConvert.SerializeObject(this, Formatting.Indented);
                // Path.Combine resolves a relative path against the application base directory and
                // uses an absolute one as is.
                File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SettingsFilePath), json);
            });
        }
    }
}
