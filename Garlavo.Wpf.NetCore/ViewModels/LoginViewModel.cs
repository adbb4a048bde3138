using System;
using System.Windows.Input;
using Garlavo.Wpf.NetCore.Services;

namespace Garlavo.Wpf.NetCore.ViewModels
{
    /// <summary>
    /// Backs the sign-in page: SchemeHandler passes it the key, or the sign-out, that the page ends
    /// on.
    /// </summary>
    public class LoginViewModel
    {
        /// <summary>
        /// The instance last constructed, which the scheme handler reaches.
        /// </summary>
        public static LoginViewModel LastCreated { get; private set; }

        /// <summary>
        /// Keeps a non-empty key in the stored settings and rebuilds the translation service with it.
        /// </summary>
        public ICommand ReceivedKeyCommand { get; }

        /// <summary>
        /// Removes the key from the stored settings and drops the cached translation service.
        /// </summary>
        public ICommand LoggedOutCommand { get; }

        public LoginViewModel()
        {
            ReceivedKeyCommand = new Command(key =>
            {
                var configuration = ConfigurationService.ReadConfiguration();
                configuration.ApiKey = (string)key;
                ConfigurationService.SaveConfiguration(configuration);
                TranslationServiceFactory.RereadOptions(configuration);
            }, key => !string.IsNullOrEmpty(key as string));
            LoggedOutCommand = new Command(_ =>
            {
                var configuration = ConfigurationService.ReadConfiguration();
                configuration.ApiKey = null;
                ConfigurationService.SaveConfiguration(configuration);
                TranslationServiceFactory.Reset();
            }, _ => true);
            LastCreated = this;
        }

        private class Command : ICommand
        {
            private readonly Action<object> _execute;
            private readonly Predicate<object> _canExecute;

            public Command(Action<object> execute, Predicate<object> canExecute)
            {
                _execute = execute;
                _canExecute = canExecute;
            }

            public event EventHandler CanExecuteChanged { add { } remove { } }

            public bool CanExecute(object parameter) => _canExecute(parameter);

            public void Execute(object parameter) => _execute(parameter);
        }
    }
}
