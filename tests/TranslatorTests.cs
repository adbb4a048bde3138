/*
 * Drives sign-in, sign-out, stored settings, the service factory, routes, languages and
 * translation against an ApiServer on loopback. The static constructor starts that server once and
 * points the SDK at it through INTENTO_API_URL. Each test's constructor sends the stored settings
 * to a fresh temporary folder and resets the factory's cached service, so no key or settings carry
 * over between tests. Parallel runs are disabled because environment variables and the factory's
 * state are process-wide.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CalteDex;
using CefSharp;
using Garlavo.Wpf.NetCore.CefUtils;
using Garlavo.Wpf.NetCore.Configuration;
using Garlavo.Wpf.NetCore.Services;
using Garlavo.Wpf.NetCore.ViewModels;
using IntentoApi;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Garlavo.Wpf.NetCore.Tests
{
    /// <summary>
    /// Runs against the API stand-in, started once on a free loopback port; each test has stored
    /// settings of its own.
    /// </summary>
    public class TranslatorTests
    {
        /// <summary>
        /// The slash and spaces make sign-in carry the key through URL escaping and Base64
        /// unchanged; the server accepts only this exact key.
        /// </summary>
        private const string Key = "key/with spaces";

        static TranslatorTests()
        {
            // Port 0 has the system pick a free port; the listener is stopped again only to free
            // that number for the HttpListener inside ApiServer.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var prefix = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
            listener.Stop();
            // A background thread, so the endless Run loop does not keep the test process alive.
            new Thread(new ApiServer(prefix, Key).Run) { IsBackground = true }.Start();
            // The SDK reads this variable on each request, so setting it after the server has
            // started is enough.
            Environment.SetEnvironmentVariable("INTENTO_API_URL", prefix);
        }

        public TranslatorTests()
        {
            // On Unix the application data folder is taken from XDG_CONFIG_HOME, so each test
            // starts with no settings file and gets the defaults.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            // After this, GetTranslationService with no configuration throws until a test builds a
            // service.
            TranslationServiceFactory.Reset();
        }

        [Fact]
        public async Task SignInKeepsTheKeyAndBuildsTheService()
        {
            new LoginViewModel();
            // The mixed-case path is expected to reach the auth handling all the same; the key is
            // escaped, UTF-8 encoded and Base64'd with its padding trimmed, as the sign-in page
            // ends.
            Browse("intento://localhost/ITW/Auth#" +
                   Convert.ToBase64String(Encoding.UTF8.GetBytes(Uri.EscapeDataString(Key))).TrimEnd('='));

            Assert.Equal(Key, ConfigurationService.ReadConfiguration().ApiKey);
            Assert.Equal("[es] Hello", await TranslationServiceFactory.GetTranslationService().Translate("en", "es", "Hello"));
            // Any other path on the scheme gets no handler, so the browser's default handling
            // applies.
            Assert.Null(new SchemeHandlerFactory().Create(null, null, SchemeHandlerFactory.SchemeName, new Browser("intento://localhost/itw/other")));
        }

        [Fact]
        public void SignOutDropsTheKeyAndTheService()
        {
            new LoginViewModel();
            // Builds and caches a service first so that sign-out has one to drop.
            TranslationServiceFactory.GetTranslationService(new AppConfiguration { ApiKey = Key });
            Browse("intento://localhost/itw/auth#x");

            Assert.Null(ConfigurationService.ReadConfiguration().ApiKey);
            Assert.Throws<ApplicationException>(() => TranslationServiceFactory.GetTranslationService());
        }

        [Fact]
        public void SettingsStartWithTheDefaultHotkeysAndAreKept()
        {
            var configuration = ConfigurationService.ReadConfiguration();
            Assert.Equal(HotkeyConfiguration.Options.DoubleCtrlC, configuration.HotkeyConfiguration.SelectedOption);
            Assert.Equal(HotkeyConfiguration.Options.Disabled, configuration.ReverseHotkeyConfiguration.SelectedOption);

            configuration.LastTargetLanguage = "es";
            configuration.ReverseHotkeyConfiguration = new HotkeyConfiguration
            {
                SelectedOption = HotkeyConfiguration.Options.ConfiguredSecondKey, SecondKey = "D5", SecondKeyAltModifier = true
            };
            ConfigurationService.SaveConfiguration(configuration);
            var read = ConfigurationService.ReadConfiguration();

            Assert.Equal("es", read.LastTargetLanguage);
            Assert.Equal(configuration.ReverseHotkeyConfiguration, read.ReverseHotkeyConfiguration);
        }

        [Fact]
        public void FactoryCachesTheServiceUntilGivenAConfiguration()
        {
            var configuration = new AppConfiguration { ApiKey = Key };
            var service = TranslationServiceFactory.GetTranslationService(configuration);

            Assert.Same(service, TranslationServiceFactory.GetTranslationService());
            // Without an argument the cached instance comes back; passing a configuration builds a
            // new one each time.
            Assert.NotSame(service, TranslationServiceFactory.GetTranslationService(configuration));
            TranslationServiceFactory.Reset();
            var ex = Assert.Throws<ApplicationException>(() => TranslationServiceFactory.GetTranslationService());
            Assert.Equal("Invalid configuration", ex.Message);
        }

        [Fact]
        public async Task TranslatesShortAndLongTextsAndWrapsServiceErrors()
        {
            var service = new TranslateService(Key);
            var longText = new string('a', 10000);

            Assert.Equal("[es] Hello", await service.Translate("en", "es", "Hello"));
            Assert.Equal("[es] " + longText, await service.Translate("en", "es", longText));
            foreach (var text in new[] { "Hello", longText })
            {
                // For short and 10,000-character texts alike, the server's error reaches the
                // caller as IntentoCallException with the message unchanged.
                var ex = await Assert.ThrowsAsync<IntentoCallException>(() => service.Translate("en", "xx", text));
                Assert.Equal("Unsupported language pair: en-xx", ex.Message);
            }
        }

        [Fact]
        public async Task RoutesAreThoseWhosePairsCoverTheLanguages()
        {
            var service = new TranslateService(Key);

            // Arguments are target, then source: en to es is covered by best's any-to-any pair and
            // by en-es; de to uk is covered by best and by to-uk's any-to-uk pair.
            Assert.Equal(new[] { "best", "en-es" }, await service.GetRoutesForPairAsync("es", "en"));
            Assert.Equal(new[] { "best", "to-uk" }, service.GetRoutesForPairSync("uk", "de"));
        }

        [Fact]
        public async Task SupportedLanguagesAreSortedByName()
        {
            var languages = await new TranslateService(Key).GetSupportedLanguages();

            // The server lists Ukrainian first, so this alphabetical order comes from the service.
            Assert.Equal(new[] { "English", "French", "German", "Spanish", "Ukrainian" }, languages.Select(l => l.IsoName));
        }

        [Fact]
        public async Task OlderTranslationCallGivesResultsOrTheServiceError()
        {
            var client = new ApiClient(Key);
#pragma warning disable 618
            var result = await client.TranslateAsync(new TranslateRequest
            {
                Context = new TranslateRequestContext { Text = new[] { "Hi", "Bye" }, To = "de" }
            });
            // An unsupported target does not throw here: the result carries the error, with its
            // code as the string "400" and no results.
            var failed = await client.TranslateAsync(new TranslateRequest
            {
                Context = new TranslateRequestContext { Text = new[] { "Hi" }, To = "xx" }
            });
#pragma warning restore 618

            Assert.Equal(new[] { "[de] Hi", "[de] Bye" }, result.Results);
            Assert.Null(failed.Results);
            Assert.Equal("400", failed.Error.Code);
        }

        /// <summary>
        /// The embedded browser's part: hands the URL to the scheme handler and waits until it is done.
        /// </summary>
        private static void Browse(string url)
        {
            var browser = new Browser(url);
            // The Browser object serves as both the request and the callback; disposing the
            // callback sets Done, and the wait also covers a handler that finishes after this call
            // returns.
            new SchemeHandlerFactory().Create(null, null, SchemeHandlerFactory.SchemeName, browser).ProcessRequestAsync(browser, browser);
            Assert.True(browser.Done.Wait(TimeSpan.FromSeconds(30)));
        }

        /// <summary>
        /// Cancel does nothing, so only Dispose ends the wait in Browse.
        /// </summary>
        private class Browser : IRequest, ICallback
        {
            public Browser(string url)
            {
                Url = url;
            }

            public string Url { get; }

            public ManualResetEventSlim Done { get; } = new ManualResetEventSlim();

            public void Cancel()
            {
            }

            public void Dispose() => Done.Set();
        }
    }
}
