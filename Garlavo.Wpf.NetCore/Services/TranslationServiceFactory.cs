/*
 * Keeps one shared TranslateService built from the configured API key. A cached instance is reused
 * only when no configuration is passed. Passing one, or calling RereadOptions, builds a new
 * instance, and after Reset the next request rebuilds from the stored configuration.
 */
using System;
using Garlavo.Wpf.NetCore.Configuration;

#nullable enable

namespace Garlavo.Wpf.NetCore.Services
{
    internal static class TranslationServiceFactory
    {
        private static TranslateService? _instance;

        public static TranslateService GetTranslationService(AppConfiguration? configuration=null)
        {
            if (null != _instance && null == configuration)
            {
                return _instance;
            }

            RecreateClient(configuration);

            return _instance!;
        }

        private static void RecreateClient(AppConfiguration? configuration=null)
        {
            var options = configuration ?? ConfigurationService.ReadConfiguration();
            // A missing configuration or a null ApiKey throws ApplicationException and leaves any
            // earlier instance in place.
            var apiKey = options?.ApiKey ?? throw new ApplicationException("Invalid configuration");
            _instance = new TranslateService(apiKey);
        }

        public static void RereadOptions(AppConfiguration? configuration=null)
        {
            RecreateClient(configuration);
        }

        public static void Reset()
        {
            _instance = null;
        }
    }
}
