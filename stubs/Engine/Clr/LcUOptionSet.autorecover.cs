// Engine stand-in: what the newer auto-recover options (021 Gui/Roamer/AutoRecover) read and define in an option set
// (PelvoTor.clr.LcUOptionSet/LcUExOptionSet, partial): a wide string and a value by path, an option defined from a
// host value, a wide string option with its editor class and validator, a help topic by name; and the newer
// engine's names for the option-set profile, flags and own flags (LcUOptionSetProfile.ALL …), on the PelvoTor.clr
// enums. Values live in the option store (OptionStore.cs).
using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;

namespace PelvoTor.clr
{
    public partial class LcUOptionSet
    {
        /// <summary>False (value null) when no string option stands at the path.</summary>
        public bool GetWideString(string path, out string value)
        {
            EngineOption option = EngineOptions.Find(StoreSet, path);
            value = option != null && option.Set == null ? option.Value as string : null;
            return value != null;
        }

        public void GetData(string path, VariantData data)
        {
            EngineOption option = EngineOptions.Find(StoreSet, path);
            if (option != null && option.Set == null && data != null)
                data.Assign(KindOf(option.Type), ToHost(option.Type, option.Value));
        }

        /// <summary>The newer engine's names of the profiles, flags and own flags.</summary>
        public static class NewerNames
        {
            public static class Profile
            {
                public const LcUOptionSet.Profile ALL = LcUOptionSet.Profile.ePROFILE_NORMAL;
            }

            public static class Flag
            {
                public const LcUOptionSet.Flag NONE = LcUOptionSet.Flag.Default;
                public const LcUOptionSet.Flag CHECKBOX = (LcUOptionSet.Flag)0x100;
                public const LcUOptionSet.Flag FOLDER_PANE = (LcUOptionSet.Flag)0x200;
            }

            public static class MyFlag
            {
                public const LcUOptionSet.MyFlag FOLDER = (LcUOptionSet.MyFlag)0x100;
            }
        }
    }

    public unsafe partial class LcUExOptionSet
    {
        private void Define(string path, int type, object value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags, string className)
        {
            IntPtr p = Marshal.StringToHGlobalAnsi(path);
            IntPtr c = className == null ? IntPtr.Zero : Marshal.StringToHGlobalAnsi(className);
            try
            {
                EngineOptions.Define(EngineOptions.SetOf(NativePtr), (sbyte*)p.ToPointer(), type, value, (int)profile, (uint)flags, (sbyte*)c.ToPointer());
            }
            finally
            {
                Marshal.FreeHGlobal(p);
                if (c != IntPtr.Zero)
                    Marshal.FreeHGlobal(c);
            }
        }

        public void DefineWideString(string path, string default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags, string class_name, LcUOptionValidator validator)
        {
            Define(path, EngineOptions.TypeWideString, default_value ?? string.Empty, profile, flags, class_name);
        }

        /// <summary>An option of the value's kind (flag, whole number or text) with the value as its default.</summary>
        public void DefineData(string path, VariantData default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags, string class_name, LcUOptionValidator validator)
        {
            int type = default_value.IsBoolean ? EngineOptions.TypeBoolean : default_value.IsInt32 ? EngineOptions.TypeInt32 : EngineOptions.TypeWideString;
            Define(path, type, default_value.RawValue, profile, flags, class_name);
        }

        /// <summary>The newer engine names help topics; the set keeps the last one given.</summary>
        public string HelpTopic { get; private set; }

        public void SetHelpId(string topic)
        {
            HelpTopic = topic;
        }
    }
}
