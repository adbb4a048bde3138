/*
 * Checks that HotkeyConfiguration equality and hashing follow what a hotkey does, and that
 * GetKeyOrDefault turns key names into Keys values or falls back to a default.
 */
using System.Windows.Forms;
using Garlavo.Wpf.NetCore.Configuration;
using Xunit;

namespace Garlavo.Wpf.NetCore.Tests
{
    public class HotkeyTests
    {
        [Fact]
        public void HotkeysAreEqualByWhatTheyDoAndHashAlike()
        {
            // Default() is the DoubleCtrlC option, yet it is expected to equal a configured Ctrl+C
            // in both directions and to hash alike, so equality compares the effect, not the
            // chosen option.
            var doubleCtrlC = HotkeyConfiguration.Default();
            var ctrlC = new HotkeyConfiguration
            {
                SelectedOption = HotkeyConfiguration.Options.ConfiguredSecondKey, SecondKey = "C", SecondKeyCtrlModifier = true
            };
            // A disabled hotkey that still holds a key is expected to equal DefaultReverse, so a
            // key left under Disabled does not count.
            var disabledWithKey = new HotkeyConfiguration { SelectedOption = HotkeyConfiguration.Options.Disabled, SecondKey = "X" };
            // Clone must give a separate copy: setting Alt on the clone leaves ctrlC without Alt,
            // as asserted below.
            var ctrlAltC = ctrlC.Clone();
            ctrlAltC.SecondKeyAltModifier = true;

            Assert.Equal(doubleCtrlC, ctrlC);
            Assert.Equal(ctrlC, doubleCtrlC);
            Assert.Equal(doubleCtrlC.GetHashCode(), ctrlC.GetHashCode());
            Assert.Equal(HotkeyConfiguration.DefaultReverse(), disabledWithKey);
            Assert.Equal(HotkeyConfiguration.DefaultReverse().GetHashCode(), disabledWithKey.GetHashCode());
            Assert.False(ctrlC.SecondKeyAltModifier);
            Assert.NotEqual(ctrlC, ctrlAltC);
            Assert.NotEqual(doubleCtrlC, ctrlAltC);
            Assert.NotEqual(doubleCtrlC, disabledWithKey);
        }

        [Fact]
        public void KeyNamesParseOrFallBackToTheDefault()
        {
            Assert.Equal(Keys.Space, "Space".GetKeyOrDefault());
            Assert.Equal(Keys.D5, "D5".GetKeyOrDefault());
            // An unknown name falls back to the default parameter, which these calls expect to be
            // Keys.C.
            Assert.Equal(Keys.C, "Nope".GetKeyOrDefault());
            Assert.Equal(Keys.A, ((string)null).GetKeyOrDefault(Keys.A));
            // Passing Keys.None as the fallback shows that every name in AcceptableKeys really
            // parses.
            Assert.All(HotkeyConfiguration.AcceptableKeys, key => Assert.NotEqual(Keys.None, key.GetKeyOrDefault(Keys.None)));
        }
    }
}
