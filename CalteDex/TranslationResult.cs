/*
 * Translate reply: results holds the returned strings and error the failure. Any field missing
 * from the JSON stays null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CalteDex
{
    public class TranslationResult
    {
        [JsonProperty("results")]
        public IEnumerable<string> Results { get; set; }

        [JsonProperty("error")]
        public TranslationRequestError Error { get; set; }
    }
}
