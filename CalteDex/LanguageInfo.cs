using Newtonsoft.Json;

namespace CalteDex
{
    /// <summary>
    /// One language that the service supports, as listed by GetSupportedLanguages.
    /// </summary>
    public class LanguageInfo
    {
        [JsonProperty("iso_name")]
        public string IsoName { get; set; }
    }
}
