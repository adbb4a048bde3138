// Example: does from the command line what the embedded browser and the WPF windows did. It signs in
// with a key as the sign-in page ends, prints the supported languages, the routes for a pair and each
// text's translation, then signs out.
// Usage: mono Example.exe <api key> <from> <to> <text> [<text> ...]
using System;
using System.Linq;
using System.Text;
using System.Threading;
using CefSharp;
using Garlavo.Wpf.NetCore.CefUtils;
using Garlavo.Wpf.NetCore.Services;
using Garlavo.Wpf.NetCore.ViewModels;

namespace Garlavo.Example
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            new LoginViewModel();
            Browse("intento://localhost/itw/auth#" +
                   Convert.ToBase64String(Encoding.UTF8.GetBytes(Uri.EscapeDataString(args[0]))).TrimEnd('='));

            var service = TranslationServiceFactory.GetTranslationService();
            var languages = service.GetSupportedLanguages().GetAwaiter().GetResult();
            Console.WriteLine("Languages: " + string.Join(", ", languages.Select(l => l.IsoName)));
            Console.WriteLine("Routes: " + string.Join(", ", service.GetRoutesForPairSync(args[2], args[1])));
            foreach (var text in args.Skip(3))
            {
                try
                {
                    Console.WriteLine(text + " -> " + service.Translate(args[1], args[2], text).GetAwaiter().GetResult());
                }
                catch (IntentoCallException ex)
                {
                    Console.WriteLine(text + " -> error: " + ex.Message);
                }
            }

            Browse("intento://localhost/itw/auth#x");
        }

        /// <summary>
        /// The browser's part: hands the URL to the scheme handler and waits until it is done with it.
        /// </summary>
        private static void Browse(string url)
        {
            var request = new Request { Url = url };
            var callback = new Callback();
            new SchemeHandlerFactory().Create(null, null, SchemeHandlerFactory.SchemeName, request)
                .ProcessRequestAsync(request, callback);
            callback.Done.Wait();
        }

        private class Request : IRequest
        {
            public string Url { get; set; }
        }

        private class Callback : ICallback
        {
            public ManualResetEventSlim Done { get; } = new ManualResetEventSlim();

            public void Cancel()
            {
            }

            public void Dispose() => Done.Set();
        }
    }
}
