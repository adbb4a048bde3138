using System;

namespace Garlavo.Wpf.NetCore.Utils
{
    // simple interface to show "you can close me now" (kind of IDisposable)
    public interface ICloseable
    {
        void Close();
    }

    /// <summary>
    /// Direct pairs with HotkeyConfiguration and Reverse with ReverseHotkeyConfiguration.
    /// </summary>
    public enum TranslateDirection { Direct = 0, Reverse };
}
