/*
 * Error object in a translate reply, mapped from its code and message fields.
 */
using Newtonsoft.Json;

namespace CalteDex
{
    public class TranslationRequestError
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
