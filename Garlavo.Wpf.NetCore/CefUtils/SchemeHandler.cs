/*
 * Handles requests the scheme factory routes here: on a worker task it reads the URL fragment and
 * passes it to commands on the login view model held in LoginViewModel.LastCreated. The request
 * itself is cancelled, so the fragment only drives those commands.
 */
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
            System.Threading.Tasks.Task.Run(() =>
            {
                using (callback)
                {
                    Uri uri = new Uri(request.Url);
                    callback.Cancel();
                    // A two-character fragment is '#' plus one character, and it goes to the
                    // logout command with the '#' still on it.
                    if (uri.Fragment.Length == 2)
                    {
                        if (LoginViewModel.LastCreated.LoggedOutCommand.CanExecute(uri.Fragment))
                            LoginViewModel.LastCreated.LoggedOutCommand.Execute(uri.Fragment);
                        return;
                    }
                    string key = Uri.UnescapeDataString(Base64Decode(uri.Fragment.Substring(1)));

                    if (LoginViewModel.LastCreated.ReceivedKeyCommand.CanExecute(key))
                        LoginViewModel.LastCreated.ReceivedKeyCommand.Execute(key);

                }
            });
            return CefReturnValue.ContinueAsync;
        }


        
        /// <summary>
        /// Puts back stripped '=' padding before decoding, so 'YWI' (length 3, remainder 3) becomes
        /// 'YWI=' and decodes to 'ab'.
        /// </summary>
        static internal string Base64Decode(string encoded)
        {
            int rem = encoded.Length % 4;
            if (rem > 0)
            {
                encoded += new string('=', 4 - rem);
            }
            return Encoding.UTF8.GetString(Convert.FromBase64String(encoded));
        }
    }
}
