/*
 * Turns a key name into a Windows Forms Keys value, or returns the default, which is C unless
 * given, when parsing fails.
 */
using System;
using System.Windows.Forms;

namespace Garlavo.Wpf.NetCore.Configuration
{
    public static class ConfigUtils
    {
        public static Keys GetKeyOrDefault(this string key, Keys defKey = Keys.C)
        {
            if (!Enum.TryParse<Keys>(key, out var retVal))
            {
                return defKey;
            }
            return retVal;
        }

    }
}
