using System;
using System.Text;
using System.Windows;
using CefSharp;

using Garlavo.Wpf.NetCore.ViewModels;

namespace Garlavo.Wpf.NetCore.CefUtils
{
   class SchemeHandler : ResourceHandler
    {

        public override CefReturnValue ProcessRequestAsync(IRequest request, ICallback callback)
        {
            var uri = new Uri(request.Url);
           
            var fileName = uri.AbsolutePath;

           
            // Work runs off the CEF thread; ContinueAsync below tells CEF a callback will follow.
            System.Threading.Tasks.Task.Run(() =>
            {
                using (callback)
                {
                    Uri urx = new Uri(request.Url);
                    // The request is always cancelled; the page never loads, and only the fragment
                    // is used.
                    callback.Cancel();
                    // A fragment of length 2 is "#" plus one character and means sign-out rather
                    // than a key.
                    if (urx.Fragment.Length == 2)
                    {
                        if (LoginViewModel.LastCreated.LoggedOutCommand.CanExecute(urx.Fragment))
                            LoginViewModel.LastCreated.LoggedOutCommand.Execute(urx.Fragment);
                        return;
                    }
                    // Skips the "#", decodes Base64 to UTF-8, then unescapes percent codes to get
                    // the key.
                    string part = Uri.UnescapeDataString(Base64Decode(urx.Fragment.Substring(1)));

                    var stream = ResourceHandler.GetMemoryStream(part, Encoding.UTF8);
                    if (LoginViewModel.LastCreated.ReceivedKeyCommand.CanExecute(part))
                        LoginViewModel.LastCreated.ReceivedKeyCommand.Execute(part);

                }
            });
            return CefReturnValue.ContinueAsync;
        }


        
        static internal string Base64Decode(string encoded)
        {
            int rem = encoded.Length % 4;
            // Restores stripped padding, e.g. length 10 gives rem 2 and adds "==".
            if (rem > 0)
            {
                encoded += new string('=', 4 - rem);
            }
            return Encoding.UTF8.GetString(Convert.FromBase64String(encoded));
        }
    }
}
