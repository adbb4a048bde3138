/*
 * Sends text to a remote HTTP API and reads its JSON replies with Newtonsoft.Json. It posts
 * translate requests as JSON and fetches the list of supported languages. Each call builds its own
 * HttpClient, carrying the API key given to the constructor and a User-Agent header, and disposes
 * it when the call ends.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Reflection;
using System.Collections.Generic;

namespace CalteDex
{
    public class ApiClient
    {
        /// <summary>
        /// Built once, when the class is first used, from a fixed prefix and the executing
        /// assembly's version.
        /// </summary>
        private static readonly string UserAgent = $"Elnonex.TranslatorWin/{Assembly.GetExecutingAssembly().GetName().Version}";

        /// <summary>
        /// Sent as the apikey header on every request this client makes.
        /// </summary>
        private readonly string _authCode;

        /// <summary>
        /// The API's address, with its trailing slash, from INTENTO_API_URL.
        /// </summary>
        private static string ApiUrl => Environment.GetEnvironmentVariable("INTENTO_API_URL") ?? "https://api.inten.to/";

        public ApiClient(string authCode)
        {
            _authCode = authCode;
        }

        [Obsolete("Method is deprecated, please use SDK instead")]
        public async Task<TranslationResult> TranslateAsync(TranslateRequest request)
        {
            using (var client = CreateHttpClient())
            {
                var json = JsonConvert.SerializeObject(request);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                var response = await client.PostAsync(ApiUrl + "ai/text/translate", content);

                // The status code is never checked. Whatever body comes back, error replies
                // included, is deserialized into the same TranslationResult shape.
                var responseJson = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<TranslationResult>(responseJson);
            }
        }

        public async Task<IReadOnlyCollection<LanguageInfo>> GetSupportedLanguages()
        {
            using (var client = CreateHttpClient())
            {
                var response = await client.GetAsync(ApiUrl + "ai/text/transliterate/languages");
                var responseJson = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<IReadOnlyCollection<LanguageInfo>>(responseJson);
            }
        }

        /// <summary>
        /// The headers sit on the client's defaults, so every request it sends carries them. The
        /// caller owns the returned client and must dispose it.
        /// </summary>
        private HttpClient CreateHttpClient()
        {
            return new HttpClient
            {
                DefaultRequestHeaders =
                {
                    {"apikey", _authCode},
                    {"User-Agent", UserAgent}
                }
            };

        }
    }
}
