using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Gui.Interface
{
    /// <summary>
    /// Class the represents the test of a key combination that 
    /// us is stored in user preferences. Use to convert between
    /// a WinForms shortcut and key text, and a shortcut !
    /// </summary>
    /// <example> set the shortcut to Ctrl+Alt+C in the user preferences and this will be stored
    /// as the key, and the modifiers: Ctrl and Alt in a list. When you parse this with WinForm:
    /// Shortcut.CtrlAltC </example>
    public class NWShortcut
    {
        /// <summary>
        /// Converts a string key combination (E.g., Ctrl+Alt+C or Ctrl+C, or C, etc.) to
        /// an instance of the NWShortcut class
        /// </summary>
        public static NWShortcut FromString( string keyCombo )
        {
            // A null or empty string yields null rather than an instance, so callers must check
            // before calling ToString or ToWinFormsShortcut.
            if ( string.IsNullOrEmpty( keyCombo ) )
            {
                // This is the empty/ do nothing state!
                return null;
            }

            NWShortcut new_keys_instance = new NWShortcut();

            // A plus sign marks the stored form, for example "Ctrl+Alt+C", where the key follows
            // the last plus.
            if ( keyCombo.Contains( "+" ) )
            {
                // Modifiers are added in the fixed order Ctrl, Alt, Shift whatever their order in
                // the input, which keeps ToString and enum names consistent.
                if ( keyCombo.Contains( "Ctrl" ) )
                    new_keys_instance.m_modifiers.Add( "Ctrl" );
                if ( keyCombo.Contains( "Alt" ) )
                    new_keys_instance.m_modifiers.Add( "Alt" );
                if ( keyCombo.Contains( "Shift" ) )
                    new_keys_instance.m_modifiers.Add( "Shift" );

                // get the last part of the string
                int last_plus = keyCombo.LastIndexOf( "+" );
                // A trailing plus, as in "Ctrl+", leaves an empty key, which ToString and
                // ToWinFormsShortcut treat as no shortcut.
                new_keys_instance.m_key = NWShortcut.ConvertFromNumKey( keyCombo.Substring( last_plus + 1 ) );
            }
            else if ( keyCombo.Contains( "," ) )
            {
                // The comma form looks like a Keys enum string such as "C, Control, Alt", so here
                // the key comes first and Ctrl is spelled "Control".
                if ( keyCombo.Contains( "Control" ) )
                    new_keys_instance.m_modifiers.Add( "Ctrl" );
                if ( keyCombo.Contains( "Alt" ) )
                    new_keys_instance.m_modifiers.Add( "Alt" );
                if ( keyCombo.Contains( "Shift" ) )
                    new_keys_instance.m_modifiers.Add( "Shift" );

                int firstComma = keyCombo.IndexOf( "," );
                // For "D1, Shift" this gives key "1" with modifier Shift.
                new_keys_instance.m_key = NWShortcut.ConvertFromNumKey( keyCombo.Substring( 0, firstComma ) );
            }
            else
            {
                // No modifiers, key only
                new_keys_instance.m_key = NWShortcut.ConvertFromNumKey( keyCombo );
            }

            return new_keys_instance;
        }


        /// <summary>
        /// Returns null when there is no key; otherwise modifiers joined by plus and then the key,
        /// e.g. "Ctrl+Alt+C".
        /// </summary>
        public override string ToString()
        {
            if ( string.IsNullOrEmpty( m_key ) )
                return null;

            string str_to_return = null;
            if ( m_modifiers.Count > 0 )
            {
                foreach ( string modifier in m_modifiers )
                {
                    if ( string.IsNullOrEmpty( str_to_return ) )
                        str_to_return = modifier;
                    else
                        str_to_return = str_to_return + "+" + modifier;
                }
                str_to_return = str_to_return + "+" + m_key;
            }
            else
                str_to_return = m_key;

            return str_to_return;
        }


        /// <summary>
        /// Converts the Pelvotor shortcut to the .NET Forms (WinForms) shortcut
        // NOTE: .NETForms Shortcut = Keys + Control + Shift + Alt
        // Shortcut.Ctrl0, Shortcut.CtrlDel
        /// </summary>
        public Shortcut ToWinFormsShortcut()
        {
            // The Shortcut enum names run modifiers and key together with no separator, so Ctrl,
            // Alt and C become "CtrlAltC".
            if ( string.IsNullOrEmpty( m_key ) )
                return Shortcut.None;

            string str_to_convert = null;
            if ( m_modifiers.Count > 0 )
            {
                foreach ( string modifier in m_modifiers )
                {
                    if ( string.IsNullOrEmpty( str_to_convert ) )
                        str_to_convert = modifier;
                    else
                        str_to_convert += modifier;
                }
                str_to_convert += ToShortcutKeyName( m_key );
            }
            else
                str_to_convert = ToShortcutKeyName( m_key );


            // Parse the string value to the known enums
            if ( !Enum.IsDefined( typeof( Shortcut ), str_to_convert ) )
            {
                return Shortcut.None;
            }
            else
            {
                return (Shortcut)Enum.Parse( typeof( Shortcut ), str_to_convert );
            }
        }


        public override bool Equals( Object obj )
        {

            NWShortcut hotKey = obj as NWShortcut;
            // The cast makes this call the overloaded operator, which goes through Object.Equals;
            // when hotKey is not null that call comes back here.
            if ( hotKey == (NWShortcut)null )
                return false;

            string this_as_string = this.ToString();
            string obj_as_string = obj.ToString();

            // Equality is by the text form, so two shortcuts with no key compare equal, because
            // both strings are null.
            return string.Equals( this_as_string, obj_as_string );
        }

        public override int GetHashCode()
        {
            // Hashes only the key, which agrees with Equals because equal text implies an equal
            // key.
            return m_key == null ? 0 : m_key.GetHashCode();
        }
        /// <summary>
        /// Compares the Equal operator on the object instance
        /// </summary>
        public static bool operator ==( NWShortcut a, NWShortcut b )
        {
            // Object.Equals settles null on either side before calling the override, so comparing
            // with null cannot throw.
            return Object.Equals( a, b );
        }

        public static bool operator !=( NWShortcut a, NWShortcut b )
        {
            return Object.Equals( a, b ) == false;
        }

        /// <summary>
        /// used to convert from a value like D1 to the key string "1" -> Pelvotor saves
        /// the hotkey as "1" instead of D1.
        /// So use this when setting the hotkey, as it will get stored as "1", to convert the
        /// value of D1 to "1".
        /// Also maps Shift+D1 -> Shift+1, NumPad1 -> 1, Next -> PageDown and Prior -> PageUp.
        /// </summary>
        public static string ConvertFromNumKey( string key )
        {
            // Top-row and numeric-keypad digits fold to the same text, so D1 and NumPad1 become
            // one stored shortcut.
            switch ( key )
            {
                case "Next":
                    return "PageDown";
                case "Prior":
                    return "PageUp";

                case "D0":
                case "NumPad0":
                    return "0";

                case "D1":
                case "NumPad1":
                    return "1";

                case "D2":
                case "NumPad2":
                    return "2";

                case "D3":
                case "NumPad3":
                    return "3";

                case "D4":
                case "NumPad4":
                    return "4";

                case "D5":
                case "NumPad5":
                    return "5";

                case "D6":
                case "NumPad6":
                    return "6";

                case "D7":
                case "NumPad7":
                    return "7";
                case "D8":
                case "NumPad8":
                    return "8";

                case "D9":
                case "NumPad9":
                    return "9";

                // Unmatched names, letters included, pass through unchanged.
                default:
                    return key;
            }
        }

        /// <summary>
        /// Maps a Keys enum key name to the spelling used in the Shortcut enum names.
        /// </summary>
        private static string ToShortcutKeyName( string key )
        {
            switch ( key )
            {
                case "Delete": return "Del";
                case "Insert": return "Ins";
                case "Back": return "Bksp";
                case "Left": return "LeftArrow";
                case "Right": return "RightArrow";
                case "Up": return "UpArrow";
                case "Down": return "DownArrow";
                default: return key;
            }
        }

        private string m_key;

        private List<string> m_modifiers = new List<string>();

    }
}
