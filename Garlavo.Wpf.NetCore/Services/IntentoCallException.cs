using System;

namespace Garlavo.Wpf.NetCore.Services
{
    /// <summary>
    /// A failed call to the translation service, with the service's message.
    /// </summary>
    public class IntentoCallException : Exception
    {
        public IntentoCallException(string message) : base(message)
        {
        }
    }
}
