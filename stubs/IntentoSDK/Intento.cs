// Stand-in for the translation SDK, which no registry serves: only the calls that TranslateService
// makes, each sent over HTTP to the translation API at the address in INTENTO_API_URL.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace IntentoSDK
{
    public class Intento
    {
        private Intento(string apiKey, string sdkUsageOrigin)
        {
            Ai = new IntentoAi(new IntentoAiTextTranslate(apiKey, sdkUsageOrigin));
        }

        public IntentoAi Ai { get; }

        /// <summary>
        /// Every call made through the result carries apiKey, and sdkUsageOrigin as its user agent;
        /// auth, other credentials, is not used here.
        /// </summary>
        public static Intento Create(string apiKey, object auth, string sdkUsageOrigin = null)
        {
            return new Intento(apiKey, sdkUsageOrigin);
        }
    }

    public class IntentoAi
    {
        internal IntentoAi(IntentoAiTextTranslate translate)
        {
            Text = new IntentoAiText(translate);
        }

        public IntentoAiText Text { get; }
    }

    public class IntentoAiText
    {
        internal IntentoAiText(IntentoAiTextTranslate translate)
        {
            Translate = translate;
        }

        public IntentoAiTextTranslate Translate { get; }
    }

    public class IntentoAiTextTranslate
    {
        private readonly HttpClient _client = new HttpClient();

        internal IntentoAiTextTranslate(string apiKey, string userAgent)
        {
            _client.DefaultRequestHeaders.Add("apikey", apiKey);
            _client.DefaultRequestHeaders.Add("User-Agent", userAgent);
        }

        private static string ApiUrl => Environment.GetEnvironmentVariable("INTENTO_API_URL") ?? "https://api.inten.to/";

        /// <summary>
        /// The routing options, each the JSON object of one, with its "name".
        /// </summary>
        public List<object> Routing()
        {
            return Send(HttpMethod.Get, "ai/text/translate/routing").Result["data"].Cast<object>().ToList();
        }

        /// <summary>
        /// The language pairs of one routing option, under "pairs", each with "from" and "to".
        /// </summary>
        public Task<JObject> PairsAsync(string routing)
        {
            return Send(HttpMethod.Get, $"ai/text/translate/routing/{routing}/pairs");
        }

        /// <summary>
        /// The response to a translation request. With async it is the operation's id, unless
        /// wait_async asks to poll the operation until it is done and return it.
        /// </summary>
        public async Task<dynamic> FulfillAsync(string text, string to, string from, string provider, bool async,
            bool wait_async, string routing = null)
        {
            var response = await Send(HttpMethod.Post, "ai/text/translate", new JObject
            {
                ["context"] = new JObject { ["text"] = text, ["to"] = to, ["from"] = from },
                ["service"] = new JObject { ["provider"] = provider, ["async"] = async, ["routing"] = routing }
            });
            if (!async || !wait_async)
            {
                return response;
            }
            while (true)
            {
                var operation = await Send(HttpMethod.Get, "operations/" + response["id"]);
                if ((bool?)operation["done"] == true)
                {
                    return operation;
                }
                await Task.Delay(500);
            }
        }

        /// <summary>
        /// Throws IntentoSdkException with the API's message when it answers with an error status.
        /// </summary>
        private async Task<JObject> Send(HttpMethod method, string path, JObject body = null)
        {
            var request = new HttpRequestMessage(method, ApiUrl + path);
            if (body != null)
            {
                request.Content = new StringContent(body.ToString(), Encoding.UTF8, "application/json");
            }
            using (var response = await _client.SendAsync(request).ConfigureAwait(false))
            {
                var json = JObject.Parse(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
                if (!response.IsSuccessStatusCode)
                {
                    throw new IntentoSdkException((string)json.SelectToken("error.message"));
                }
                return json;
            }
        }
    }

    public class IntentoSdkException : Exception
    {
        public IntentoSdkException(string message) : base(message)
        {
        }
    }
}
