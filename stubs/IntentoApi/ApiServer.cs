// Stand-in for the translation API, which can't be reached from here: it answers the calls of the
// SDK stand-in and of CalteDex on this machine. The translation itself is plain, each text comes back
// marked with its target language ("Hello" to es gives "[es] Hello"); keys, languages, routing
// options, their pairs, asynchronous operations and errors are handled for real.
// Start: mono IntentoApi.exe <prefix> <api key>, e.g. http://127.0.0.1:5080/ demo-key
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace IntentoApi
{
    public class ApiServer
    {
        private static readonly Dictionary<string, string> Languages = new Dictionary<string, string>
        {
            { "uk", "Ukrainian" }, { "en", "English" }, { "es", "Spanish" }, { "de", "German" }, { "fr", "French" }
        };

        /// <summary>
        /// Each routing option's pairs as from and to; an empty one stands for any language.
        /// </summary>
        private static readonly Dictionary<string, string[][]> Routings = new Dictionary<string, string[][]>
        {
            { "best", new[] { new[] { "", "" } } },
            { "en-es", new[] { new[] { "en", "es" }, new[] { "es", "en" } } },
            { "to-uk", new[] { new[] { "", "uk" } } }
        };

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _apiKey;
        private readonly ConcurrentDictionary<string, JObject> _operations = new ConcurrentDictionary<string, JObject>();

        /// <summary>
        /// Listens on prefix, a root address such as http://127.0.0.1:5080/, from here on.
        /// </summary>
        public ApiServer(string prefix, string apiKey)
        {
            _apiKey = apiKey;
            _listener.Prefixes.Add(prefix);
            _listener.Start();
        }

        public static void Main(string[] args)
        {
            var server = new ApiServer(args[0], args[1]);
            Console.WriteLine("Listening on " + args[0]);
            server.Run();
        }

        /// <summary>
        /// Answers requests, each on the thread pool, for as long as the process lives.
        /// </summary>
        public void Run()
        {
            while (true)
            {
                var context = _listener.GetContext();
                Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            JToken body;
            try
            {
                body = Answer(context.Request);
            }
            catch (ApiException ex)
            {
                context.Response.StatusCode = ex.Status;
                body = new JObject { ["error"] = new JObject { ["code"] = ex.Status, ["message"] = ex.Message } };
            }
            var bytes = Encoding.UTF8.GetBytes(body.ToString(Formatting.None));
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private JToken Answer(HttpListenerRequest request)
        {
            if (request.Headers["apikey"] != _apiKey)
                throw new ApiException(401, "Invalid API key");
            var path = request.Url.AbsolutePath.Trim('/');
            var parts = path.Split('/');
            if (request.HttpMethod == "POST" && path == "ai/text/translate")
                return Translate(JObject.Parse(new StreamReader(request.InputStream).ReadToEnd()));
            if (path == "ai/text/transliterate/languages")
                return new JArray(Languages.Select(l => new JObject { ["intento_code"] = l.Key, ["iso_name"] = l.Value }));
            if (path == "ai/text/translate/routing")
                return new JObject { ["data"] = new JArray(Routings.Keys.Select(name => new JObject { ["name"] = name })) };
            if (parts.Length == 6 && path.StartsWith("ai/text/translate/routing/") && parts[5] == "pairs")
            {
                if (!Routings.TryGetValue(parts[4], out var pairs))
                    throw new ApiException(404, "Unknown routing: " + parts[4]);
                return new JObject { ["pairs"] = new JArray(pairs.Select(p => new JObject { ["from"] = p[0], ["to"] = p[1] })) };
            }
            if (parts.Length == 2 && parts[0] == "operations")
            {
                if (!_operations.TryGetValue(parts[1], out var operation))
                    throw new ApiException(404, "Unknown operation: " + parts[1]);
                return operation;
            }
            throw new ApiException(404, "Not found: " + path);
        }

        /// <summary>
        /// Reads the body's names ignoring case; the text may be one string or an array of them.
        /// </summary>
        private JToken Translate(JObject body)
        {
            var context = body.GetValue("context", StringComparison.OrdinalIgnoreCase) as JObject;
            var service = body.GetValue("service", StringComparison.OrdinalIgnoreCase) as JObject;
            var text = context?.GetValue("text", StringComparison.OrdinalIgnoreCase);
            var texts = text is JArray array ? array.Select(t => (string)t).ToArray() : new[] { (string)text };
            var to = (string)context?.GetValue("to", StringComparison.OrdinalIgnoreCase);
            var from = (string)context?.GetValue("from", StringComparison.OrdinalIgnoreCase);
            var routing = (string)service?.GetValue("routing", StringComparison.OrdinalIgnoreCase);
            if (texts.Length == 0 || texts.Any(string.IsNullOrEmpty))
                throw new ApiException(400, "Empty text");
            if (to == null || !Languages.ContainsKey(to) || from != null && !Languages.ContainsKey(from))
                throw new ApiException(400, $"Unsupported language pair: {from}-{to}");
            if (routing != null && !(Routings.TryGetValue(routing, out var pairs) &&
                                     pairs.Any(p => p[0] == "" && (p[1] == "" || p[1] == to) || p[0] == from && p[1] == to)))
                throw new ApiException(400, $"Routing {routing} does not cover {from}-{to}");
            var results = new JArray(texts.Select(t => $"[{to}] {t}"));
            if ((bool?)service?.GetValue("async", StringComparison.OrdinalIgnoreCase) != true)
                return new JObject { ["results"] = results };
            var id = Guid.NewGuid().ToString("N");
            _operations[id] = new JObject
            {
                ["id"] = id, ["done"] = true, ["response"] = new JArray(new JObject { ["results"] = results }), ["error"] = null
            };
            return new JObject { ["id"] = id };
        }

        private class ApiException : Exception
        {
            public ApiException(int status, string message) : base(message)
            {
                Status = status;
            }

            public int Status { get; }
        }
    }
}
