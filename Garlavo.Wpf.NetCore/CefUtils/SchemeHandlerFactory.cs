/*
 * Gives a SchemeHandler only to requests on the SchemeName scheme whose path is /itw/auth,
 * compared ignoring case. Every other request gets no handler.
 */
using System;
using CefSharp;

namespace Garlavo.Wpf.NetCore.CefUtils
{
    public class SchemeHandlerFactory : ISchemeHandlerFactory
    {
		public const string SchemeName = "intento";

        public IResourceHandler Create(IBrowser browser, IFrame frame, string schemeName, IRequest request)
        {
			var uri = new Uri(request.Url);
                
			var fileName = uri.AbsolutePath;

			if (schemeName == SchemeName &&

				string.Equals(fileName, "/itw/auth", StringComparison.OrdinalIgnoreCase))
            {
				return new SchemeHandler();
            }

			return null;
        }
    }
}
