/*
 * Request body for a translate call. The request wraps a context that holds the texts, the target
 * language and optional settings.
 */
using Newtonsoft.Json;

namespace CalteDex
{
    public class TranslateRequest
    {
        public TranslateRequestContext Context { get; set; }
    }

    public class TranslateRequestContext
    {
        public string[] Text { get; set; }

        public string To { get; set; }

        /// <summary>
        /// Ignore leaves From, Format and Category out of the JSON when they are null. Text and To
        /// are always written, as null if unset.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string From { get; set; }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Format { get; set; }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Category { get; set; }
    }
}
