// Engine stand-in: PelvoTor.clr.LcUOption members the TimeLiner and the column settings use: a name
// option defined from a host NamedConstant, a set's flags, and wide string options (kept in the option
// store, read back by path).
using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr
{
    public partial class LcUOption
    {
        public static void DefineName(string path, Autodesk.Pelvotor.Api.NamedConstant default_value)
        {
            DefineName(path, new LcUName(default_value));
        }

        private static readonly System.Collections.Generic.Dictionary<string, string> s_help_topics = new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>Names the help topic of the option set at path; false when there is no such set.</summary>
        public static bool SetHelpIdForSet(string path, string helpTopic)
        {
            EngineOption option = EngineOptions.Find(EngineOptions.Root, path);
            if (option == null || option.Set == null)
                return false;
            lock (s_help_topics)
                s_help_topics[path] = helpTopic;
            return true;
        }

        /// <summary>Sets the user flags of the option set at path (e.g. locked: its values are not edited).</summary>
        public static void DefineSetFlags(string path, LcUOptionSet.UserFlag flags)
        {
            EngineOption option = EngineOptions.Find(EngineOptions.Root, path);
            if (option != null)
                option.UserFlags |= (int)flags;
        }

        /// <summary>The wide string option at path; false (and an empty value) when there is none.</summary>
        public static bool GetWideString(string path, out string value)
        {
            EngineOption option = EngineOptions.Find(EngineOptions.Root, path);
            value = option == null ? string.Empty : option.Value as string ?? string.Empty;
            return option != null;
        }

        public static unsafe bool SetWideString(string path, string value)
        {
            IntPtr p = Marshal.StringToHGlobalAnsi(path);
            try
            {
                return EngineOptions.Store(EngineOptions.Root, (sbyte*)p.ToPointer(), value ?? string.Empty) != 0;
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }
    }
}
