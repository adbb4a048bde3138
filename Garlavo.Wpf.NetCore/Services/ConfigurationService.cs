using System;
using System.IO;
using Garlavo.Wpf.NetCore.Configuration;
using Newtonsoft.Json;

namespace Garlavo.Wpf.NetCore.Services
{
    /// <summary>
    /// Keeps AppConfiguration between runs, as JSON in one file under the user's application data.
    /// </summary>
    public static class ConfigurationService
    {
        private static string ConfigurationPath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Garlavo", "configuration.json");

        /// <summary>
        /// With nothing stored yet, a new configuration with the default hotkeys.
        /// </summary>
        public static AppConfiguration ReadConfiguration()
        {
            if (!File.Exists(ConfigurationPath))
            {
                return new AppConfiguration
                {
                    HotkeyConfiguration = HotkeyConfiguration.Default(),
                    ReverseHotkeyConfiguration = HotkeyConfiguration.DefaultReverse()
                };
            }
            return JsonConvert.DeserializeObject<AppConfiguration>(File.ReadAllText(ConfigurationPath));
        }

        public static void SaveConfiguration(AppConfiguration configuration)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigurationPath));
            File.WriteAllText(ConfigurationPath, JsonConvert.SerializeObject(configuration, Formatting.Indented));
        }
    }
}
