/*
 * Describes how a translation hotkey fires: by double Ctrl+C, by a configured second key with
 * optional Ctrl, Alt and Shift, or not at all. Equality follows the effect, not the fields. Fields
 * the selected option ignores are not compared, and DoubleCtrlC matches a configured plain Ctrl+C.
 * GetHashCode is kept consistent with that. Default and DefaultReverse give the starting values,
 * and Clone gives a separate instance with the same five values.
 */
using System.Collections.Generic;
#nullable enable
namespace Garlavo.Wpf.NetCore.Configuration
{
    public class HotkeyConfiguration
    {
        public enum Options { DoubleCtrlC, ConfiguredSecondKey, Disabled }
        /// <summary>
        /// These are names of System.Windows.Forms.Keys members (letters, Space, and digits as D0
        /// to D9), so each entry parses with GetKeyOrDefault.
        /// </summary>
        public static readonly string[] AcceptableKeys = { "A", "B", "C", "D", "E", "F",  "G", "H", "I", "J", "K", "L", "M",
            "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z", "Space","D0", "D1", "D2", "D3", "D4", "D5", "D6", "D7", "D8", "D9"};
        public Options SelectedOption { get; set; }
        public bool SecondKeyCtrlModifier { get; set; }
        public bool SecondKeyAltModifier { get; set; }
        public bool SecondKeyShiftModifier { get; set; }
        public string SecondKey { get; set; }

        /// <summary>
        /// Starts on DoubleCtrlC but presets the key fields to Ctrl+C, which Equals treats as the
        /// same hotkey.
        /// </summary>
        public static HotkeyConfiguration Default() {
            return new HotkeyConfiguration(){SecondKey = "C", SelectedOption = Options.DoubleCtrlC, SecondKeyCtrlModifier = true};
        }

        /// <summary>
        /// Disabled, with SecondKey left null. Equals ignores the key fields when the option is
        /// Disabled.
        /// </summary>
        public static HotkeyConfiguration DefaultReverse() {
            return new HotkeyConfiguration(){SelectedOption = Options.Disabled};
        }

        /// <summary>
        /// Copies all five properties into a new instance, so changes to the copy leave this one
        /// untouched.
        /// </summary>
        public HotkeyConfiguration Clone()
        {
            return new HotkeyConfiguration()
            {
                SelectedOption = SelectedOption, SecondKey = SecondKey, SecondKeyAltModifier = SecondKeyAltModifier, SecondKeyCtrlModifier = SecondKeyCtrlModifier, SecondKeyShiftModifier = SecondKeyShiftModifier
            };
        }

        /// <summary>
        /// Two Disabled setups are equal whatever their key fields, and so are two DoubleCtrlC
        /// setups. Two ConfiguredSecondKey setups must match on all four key fields.
        /// </summary>
        public override bool Equals(object? obj)
        {
            if (ReferenceEquals(this, obj)) return true;

            var other = obj as HotkeyConfiguration;
            if (other == null) return false;

            // Check SelectedOption equivalence possibly only for 2 options
            if (SelectedOption != other.SelectedOption)
            {
                // Differing options are equal only for DoubleCtrlC against a configured Ctrl+C
                // with no Alt or Shift. For example, Disabled against any other option falls to
                // default and gives false.
                bool equalOptions;

                switch (SelectedOption)
                {
                    case Options.DoubleCtrlC when other.SelectedOption == Options.ConfiguredSecondKey:
                        equalOptions = other.SecondKeyCtrlModifier &&
                                       !other.SecondKeyAltModifier &&
                                       !other.SecondKeyShiftModifier &&
                                       other.SecondKey == "C";
                        break;
                    case Options.ConfiguredSecondKey when other.SelectedOption == Options.DoubleCtrlC:

                        equalOptions = SecondKeyCtrlModifier &&
                                       !SecondKeyAltModifier &&
                                       !SecondKeyShiftModifier &&
                                       SecondKey == "C";
                        break;
                    default:
                        equalOptions = false;
                        break;
                }

                return equalOptions;
            }

            // Check SecondKeyCtrlModifier equivalence to the other configuration field possibly only for 2 options.
            return SelectedOption != Options.ConfiguredSecondKey || (SecondKeyCtrlModifier == other.SecondKeyCtrlModifier &&
                                                                     SecondKeyAltModifier == other.SecondKeyAltModifier &&
                                                                     SecondKeyShiftModifier == other.SecondKeyShiftModifier &&
                                                                     SecondKey == other.SecondKey);
        }

        /// <summary>
        /// Agrees with Equals: every Disabled one hashes alike, DoubleCtrlC hashes as a custom
        /// Ctrl+C, and only a custom key hashes its fields.
        /// </summary>
        public override int GetHashCode()
        {
            // Disabled returns 0. DoubleCtrlC takes the hash of an equivalent configured Ctrl+C,
            // so it matches every configured instance that Equals accepts.
            if (SelectedOption != Options.ConfiguredSecondKey)
                return SelectedOption == Options.Disabled ? 0 : new HotkeyConfiguration()
                    { SelectedOption = Options.ConfiguredSecondKey, SecondKey = "C", SecondKeyCtrlModifier = true }.GetHashCode();
            unchecked
            {
                // Multiply-and-add combining over the option and all four key fields. unchecked
                // lets the products wrap instead of throwing in a checked context.
                var hashCode = -586453832;
                hashCode = hashCode * -1521134295 + SelectedOption.GetHashCode();
                hashCode = hashCode * -1521134295 + SecondKeyCtrlModifier.GetHashCode();
                hashCode = hashCode * -1521134295 + SecondKeyAltModifier.GetHashCode();
                hashCode = hashCode * -1521134295 + SecondKeyShiftModifier.GetHashCode();
                hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(SecondKey);
                return hashCode;
            }
        }
    }
}
