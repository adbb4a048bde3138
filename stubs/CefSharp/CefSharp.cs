// Stand-in for CefSharp, the embedded browser's library, which no registry serves here. The browser
// itself is not rebuilt: these are only the types that SchemeHandler and SchemeHandlerFactory use,
// so that a caller can do the browser's part and hand a request to a scheme handler.
using System;

namespace CefSharp
{
    public enum CefReturnValue { Cancel, Continue, ContinueAsync }

    public interface IRequest
    {
        string Url { get; }
    }

    /// <summary>
    /// Tells the browser how an asynchronous request ends; disposing it releases the request.
    /// </summary>
    public interface ICallback : IDisposable
    {
        void Cancel();
    }

    public interface IBrowser
    {
    }

    public interface IFrame
    {
    }

    /// <summary>
    /// The browser calls a handler through this interface.
    /// </summary>
    public interface IResourceHandler
    {
        CefReturnValue ProcessRequestAsync(IRequest request, ICallback callback);
    }

    /// <summary>
    /// Gives the handler for a request on a registered scheme, or null for default handling.
    /// </summary>
    public interface ISchemeHandlerFactory
    {
        IResourceHandler Create(IBrowser browser, IFrame frame, string schemeName, IRequest request);
    }

    public class ResourceHandler : IResourceHandler
    {
        /// <summary>
        /// A handler with no content of its own cancels the request.
        /// </summary>
        public virtual CefReturnValue ProcessRequestAsync(IRequest request, ICallback callback)
        {
            return CefReturnValue.Cancel;
        }
    }
}
