// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcUOption, the newer interop name of the engine's global
// options. It is the PelvoTor.clr LcUOption (036), joined where the newer code looks for it, with what
// only the newer interop has: the newer profile/flag enums, wide-string options and help topics by name.
// Values live in the same option store as 036's (EngineOptions), so either wrapper reads them back.
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcUOptionSetProfile
    {
        eLcUOptionSetProfileUser = 0,
        eLcUOptionSetProfileAllActivity = 1,
        LcUOPTIONSET_PROFILE_WALKTHROUGH = 2,
        LcUOPTIONSET_PROFILE_TAKEOFF = 3,
    }

    [Flags]
    public enum LcUOptionSetFlag
    {
        eLcUOptionSetFlagNone = 0,
        eLcUOptionSetFlagHidden = 0x100,
    }

    public partial class LcUOption : PelvoTor.clr.LcUOption
    {
        private static readonly Dictionary<string, string> s_help_topics = new Dictionary<string, string>();

        public LcUOption(ValueType init) : base(init)
        {
        }

        public static void DefineBoolean(string path, bool defaultValue, LcUOptionSetProfile profile)
        {
            Define(path, EngineOptions.TypeBoolean, defaultValue, profile, LcUOptionSetFlag.eLcUOptionSetFlagNone);
        }

        public static void DefineBoolean(string path, bool defaultValue, LcUOptionSetProfile profile, LcUOptionSetFlag flags)
        {
            Define(path, EngineOptions.TypeBoolean, defaultValue, profile, flags);
        }

        public static void DefineWideString(string path, string defaultValue, LcUOptionSetProfile profile, LcUOptionSetFlag flags)
        {
            Define(path, EngineOptions.TypeWideString, defaultValue, profile, flags);
        }

        /// <summary>False (value null) when no string option stands at the path.</summary>
        public static bool GetWideString(string path, out string value)
        {
            EngineOption option = EngineOptions.Find(EngineOptions.Root, path);
            value = option != null && option.Set == null ? option.Value as string : null;
            return value != null;
        }

        /// <summary>The help topic of an option set; false when no set stands at the path.</summary>
        public static bool SetHelpIdForSet(string path, string helpTopic)
        {
            EngineOption option = EngineOptions.Find(EngineOptions.Root, path);
            if (option == null || option.Set == null)
                return false;
            s_help_topics[path] = helpTopic;
            return true;
        }

        public static string GetHelpIdForSet(string path)
        {
            string topic;
            return s_help_topics.TryGetValue(path, out topic) ? topic : null;
        }

        private static void Define(string path, int type, object value, LcUOptionSetProfile profile, LcUOptionSetFlag flags)
        {
            EngineOptionSet parent;
            string leaf;
            EngineOption existing = EngineOptions.Find(EngineOptions.Root, path, true, out parent, out leaf);
            if (parent == null)
                return;
            var option = new EngineOption { Type = type, Value = value, Default = value, Profile = (int)profile, Flags = (uint)flags };
            // A redefinition keeps the value already stored under the same type.
            if (existing != null && existing.Set == null && existing.Type == type)
                option.Value = existing.Value;
            parent.Put(leaf, option);
        }
    }
}
