/*
 * Translates text and finds translation routes through the Intento SDK, and lists supported
 * languages through ApiClient. The constructor builds the SDK translate endpoint and loads the
 * routing names once. GetRoutesForPairAsync asks for the language pairs of every routing at the
 * same time and keeps the routings that can serve the requested direction. Translate picks the
 * short or the long-text fulfill call by text length, converts the dynamic response into a
 * TranslationResult and returns its first result.
 */
using CalteDex;
using IntentoSDK;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Garlavo.Wpf.NetCore.Services
{
    class TranslateService
    {
        private readonly ApiClient _client;
        /// <summary>
        /// Length in characters at which Translate switches to the long-text call. A text of 9999
        /// characters takes the short path and one of 10000 takes the long path.
        /// </summary>
        private readonly int largeTextCriteriaNumber = 10000;
        private  readonly IntentoAiTextTranslate intentoAiTextTranslate;

        /// <summary>
        /// Routing names, set only in the constructor and only when authCode is non-empty, so
        /// otherwise they stay null.
        /// </summary>
        private IList<string> _routingOptions { get; }
        public TranslateService(string authCode)
        {          
            // The assembly version becomes part of the user agent passed to the SDK as the usage
            // origin.
            string AssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            string userAgent = $"Intento.TranslatorWin/{AssemblyVersion}";
            _client = new ApiClient(authCode);            
            intentoAiTextTranslate = Intento.Create(authCode, null, sdkUsageOrigin: userAgent).Ai.Text.Translate;
            if(_routingOptions==null && !string.IsNullOrEmpty(authCode))
            {                
                // Routing() returns a list of JObjects, and only each one's "name" value is kept.
                _routingOptions = (intentoAiTextTranslate.Routing() as List<object>).Select(x => (x as JObject).GetValue("name").ToString()).ToArray();
            }            
        }
        private async Task<(string, JArray)> GetMappedPair(string routing)
        {
            // Returns the routing name with its pairs so each result can still be matched to its
            // routing after Task.WhenAll.
            return (routing, (await intentoAiTextTranslate.PairsAsync(routing) as JObject).GetValue("pairs") as JArray);
        }
        /// <summary>
        /// Використовує Intento API v2 для підбору можливих роутингів перекладу на основі доступних мов зарахованих провайдерів
        /// </summary>        
        public async Task<IEnumerable<string>> GetRoutesForPairAsync(string to, string from)
        {
           // A routing is kept if any of its pairs has both from and to blank, matches from and to
           // exactly, or has a blank from and a matching to. The non-short-circuit | evaluates all
           // three tests. For example, with from "en" and to "de", the pair {from:"", to:"de"}
           // qualifies.
           return (await Task.WhenAll(_routingOptions.Select(GetMappedPair)))
            .Where(x =>
            x.Item2.Select(x => new { to = ((x as JObject).GetValue("to")).ToString(), from = ((x as JObject).GetValue("from")).ToString() })
                .FirstOrDefault(x => String.IsNullOrWhiteSpace(x.from) && String.IsNullOrWhiteSpace(x.to)) != null |
            x.Item2.Select(x => new { to = ((x as JObject).GetValue("to")).ToString(), from = ((x as JObject).GetValue("from")).ToString() })
                .FirstOrDefault(x => x.from == from && x.to == to) != null |
            x.Item2.Select(x => new { to = ((x as JObject).GetValue("to")).ToString(), from = ((x as JObject).GetValue("from")).ToString() })
                .FirstOrDefault(x => String.IsNullOrWhiteSpace(x.from) && x.to == to) != null
            ).Select(x => x.Item1);
        }
        public IEnumerable<string> GetRoutesForPairSync(string to, string from)
        {
            // Runs the async method on the thread pool and blocks on Result, so a failure arrives
            // wrapped in an AggregateException.
            return (Task.Run(async () => await GetRoutesForPairAsync(to, from))).Result;
        }

        /// <summary>
        /// Використовує Intento API v2 (функція /fulfill)      
        /// </summary>
        public async Task<string> Translate(string langFrom, string langTo, string text, string route = null)
        {
            bool isLargeText = text.Length >= largeTextCriteriaNumber;
            TranslationResult result = null;
            try
            {
                if (!isLargeText)
                {
                    // Short path: the fifth and sixth arguments are false, and the plain response
                    // is read.
                    var response = await intentoAiTextTranslate.FulfillAsync(text, langTo, langFrom, null, isLargeText, false, routing: route);
                    // Conversion happens before the error check, so a response with an error is
                    // still converted first.
                    result = castSyncResponseToTranslation(response);
                    if (response.Error != null)
                        throw new IntentoCallException(response.Error.Message);
                }
                else
                {
                    // Long path: both flags are true, and the response is read in the nested async
                    // shape.
                    var response = await intentoAiTextTranslate.FulfillAsync(text, langTo, langFrom, null, true, true, routing: route);
                    result = castAsyncResponseToTranslation(response);
                    if (response.Error != null)
                        throw new IntentoCallException(response.Error.Message);
                }
            }
            catch(IntentoSdkException ex)
            {
                // SDK exceptions from either path are rethrown as IntentoCallException so callers
                // handle one exception type.
                throw new IntentoCallException(ex.Message);
            }
            // Returns an empty string when the result list is empty.
            return result.Results.FirstOrDefault() ?? "";
        }

        /// <summary>
        /// Отримуємо список доступних мов. Доступні з усіма підтримуваними мовами для перекладу.
        /// </summary>
        /// <returns>Список доступних мов</returns>
        public async Task<IReadOnlyCollection<LanguageInfo>> GetSupportedLanguages()
        {
            var result = await _client.GetSupportedLanguages();
            // Sorted by IsoName, so callers get a stable, alphabetical list.
            return result.OrderBy(l => l.IsoName).ToList();
        }

        /// <summary>
        /// Приводить результат стандарного виклику до формату запиту з SDK
        /// </summary>
        private TranslationResult castSyncResponseToTranslation(dynamic obj)
        {
            // Serializing the dynamic value and deserializing it again turns it into typed
            // results.
            var results = JsonConvert.DeserializeObject<IEnumerable<string>>(JsonConvert.SerializeObject(obj.results));
            var error = JsonConvert.DeserializeObject<TranslationRequestError>(JsonConvert.SerializeObject(obj.error));
            return new TranslationResult() { Results = results, Error = error };
        }
        /// <summary>
        /// Приводить результат стандарного асинхронного виклику до формату запиту з SDK
        /// </summary>
        private TranslationResult castAsyncResponseToTranslation(dynamic obj)
        {
            // In the long-text response, the results sit under "results" in the first element of
            // the response array.
            var results = JsonConvert.DeserializeObject<IEnumerable<string>>(JsonConvert.SerializeObject(obj.response[0]["results"]));
            var error = JsonConvert.DeserializeObject<TranslationRequestError>(JsonConvert.SerializeObject(obj.error));
            return new TranslationResult() { Results = results, Error = error };
        }
    }
}
