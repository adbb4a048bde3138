/*
 * Holds the app's saved settings: the API key, the last language and routing choices, the
 * copy-to-buffer flag, both hotkey setups and the displayed user name.
 */
using System.Security.Cryptography;

namespace Garlavo.Wpf.NetCore.Configuration
{
    public class AppConfiguration
    {
        public string? ApiKey { get; set; }

        public string LastSourceLanguage { get; set; }

        public string LastTargetLanguage { get; set; }

        public string LastRouting { get; set; }

        public bool CopyToBuffer { get; set; }

        public HotkeyConfiguration HotkeyConfiguration { get; set; }

        public HotkeyConfiguration ReverseHotkeyConfiguration { get; set; }

        public string DisplayedUserName { get; set; }
    }
}
