// Engine stand-in: the option-set members the newer GUI reads an option set through
// (PelvoTor.clr.LcUOptionSet, partial), as 031's options editor calls them: the options of a set by
// index (name, class, flags, profile, lock flags, sub-set, value as a host VariantData), a value set
// by name, whether a set has options for a profile, a copy of a set. They read and write the option
// store (OptionStore.cs). An option is shown for a profile when it is tagged with it or with
// the normal profile. The store keeps no ranges, enumerated names, disabled states, user names or
// custom editors: those give the empty value.
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;

namespace PelvoTor.clr
{
    public partial class LcUOptionSet
    {
        private unsafe EngineOptionSet StoreSet
        {
            get
            {
                nwiRuntimeChecks(false);
                return EngineOptions.SetOf(NativePtr);
            }
        }

        private EngineOption StoreOption(int index)
        {
            return StoreSet.Get(index);
        }

        public int GetNumOptions()
        {
            return StoreSet.Options.Count;
        }

        public string GetName(int index)
        {
            EngineOptionSet set = StoreSet;
            return index >= 0 && index < set.Options.Count ? set.Options[index].Key : null;
        }

        public string GetUserNameW(int index)
        {
            return string.Empty;
        }

        public string GetClassName(int index)
        {
            EngineOption option = StoreOption(index);
            return option == null ? null : option.ClassName;
        }

        public LcUOptionSet.Flag GetFlags(int index)
        {
            EngineOption option = StoreOption(index);
            return option == null ? 0 : (LcUOptionSet.Flag)option.Flags;
        }

        public LcUOptionSet.Profile GetProfile(int index)
        {
            EngineOption option = StoreOption(index);
            return option == null ? 0 : (LcUOptionSet.Profile)option.Profile;
        }

        public LcUOptionSet.UserFlag GetUserFlags(int index)
        {
            EngineOption option = StoreOption(index);
            return option == null ? 0 : (LcUOptionSet.UserFlag)option.UserFlags;
        }

        public void SetUserFlags(int index, LcUOptionSet.UserFlag flags)
        {
            EngineOption option = StoreOption(index);
            if (option != null)
                option.UserFlags = (int)flags;
        }

        /// <summary>The set's own flags (the int at byte 20 of the native set), ordered when defined so.</summary>
        public unsafe LcUOptionSet.MyFlag GetMyFlags()
        {
            EngineOptionSet set = StoreSet;
            int flags = *(int*)((byte*)NativePtr + 20);
            if (set.Ordered)
                flags |= (int)LcUOptionSet.MyFlag.eFLAG_ORDERED;
            return (LcUOptionSet.MyFlag)flags;
        }

        /// <summary>The set's help id (the int at byte 24 of the native set, else the one set by path); empty if none.</summary>
        public unsafe string GetHelpId()
        {
            int id = *(int*)((byte*)NativePtr + 24);
            if (id == 0)
                id = StoreSet.HelpId;
            return id == 0 ? string.Empty : id.ToString();
        }

        public bool HasCustomOption()
        {
            return (GetMyFlags() & LcUOptionSet.MyFlag.eFLAG_CUSTOM_OPTION) != 0;
        }

        public void DoCustomOption()
        {
        }

        private static bool Shows(EngineOption option, LcUOptionSet.Profile profile)
        {
            return option.Profile == (int)profile || option.Profile == (int)LcUOptionSet.Profile.ePROFILE_NORMAL;
        }

        private static bool HasOptions(EngineOptionSet set, LcUOptionSet.Profile profile)
        {
            foreach (var entry in set.Options)
                if (entry.Value.Set == null && Shows(entry.Value, profile))
                    return true;
            return false;
        }

        private static bool HasSubOptions(EngineOptionSet set, LcUOptionSet.Profile profile)
        {
            foreach (var entry in set.Options)
            {
                EngineOptionSet sub = entry.Value.Set;
                if (sub != null && Shows(entry.Value, profile) && (HasOptions(sub, profile) || HasSubOptions(sub, profile)))
                    return true;
            }
            return false;
        }

        public bool HasOptionsForProfile(LcUOptionSet.Profile profile)
        {
            return HasOptions(StoreSet, profile);
        }

        public bool HasSubOptionsForProfile(LcUOptionSet.Profile profile)
        {
            return HasSubOptions(StoreSet, profile);
        }

        /// <summary>The set option at index (a wrapper of the same kind as this one); null for a value option.</summary>
        public unsafe LcUOptionSet GetSubOptions(int index)
        {
            EngineOption option = StoreOption(index);
            if (option == null || option.Set == null)
                return null;
            var init = new NWInit(NativeMethods.LcUOptionSet_BlockOf(option.Set), NWInit.EPtrType.eDOES_NOT_OWN, null);
            return this is LcUExOptionSet ? new LcUExOptionSet(init) : new LcUOptionSet(init);
        }

        public bool IsDisabled(int index, VariantData reason)
        {
            return false;
        }

        public bool GetRange(int index, VariantData min, VariantData max)
        {
            return false;
        }

        /// <summary>The names a name option may take, and the index of its value among them (-1: none).</summary>
        public int EnumerateNameValues(int index, LcUNameRefPtrVector names)
        {
            return -1;
        }

        public bool GetDataValue(int index, VariantData data)
        {
            EngineOption option = StoreOption(index);
            if (option == null || option.Set != null || data == null)
                return false;
            data.Assign(KindOf(option.Type), ToHost(option.Type, option.Value));
            return true;
        }

        /// <summary>
        /// Stores a value in the option of this set named name, when it is of the option's kind; the
        /// set and the sets holding it then have a new change id.
        /// </summary>
        public unsafe bool SetData(string name, VariantData data)
        {
            EngineOptionSet set = StoreSet;
            EngineOption option = set.Get(name);
            if (option == null || option.Set != null || data == null || data.DataType != KindOf(option.Type))
                return false;
            option.Value = FromHost(option.Type, data.RawValue);
            NativeMethods.LcUOptionSet_Changed(NativePtr, set);
            return true;
        }

        /// <summary>A copy of the set, its options and values, that the caller may change.</summary>
        public unsafe LcUExOptionSet Copy()
        {
            EngineOptionSet from = StoreSet;
            var copy = new LcUExOptionSet();
            EngineOptionSet to = EngineOptions.SetOf(copy.Handle.ToPointer());
            EngineOptionSet clone = from.Clone();
            to.MyName = clone.MyName;
            to.HelpId = clone.HelpId;
            to.Ordered = clone.Ordered;
            to.Options.AddRange(clone.Options);
            *(int*)((byte*)copy.Handle.ToPointer() + 20) = *(int*)((byte*)NativePtr + 20);
            *(int*)((byte*)copy.Handle.ToPointer() + 24) = *(int*)((byte*)NativePtr + 24);
            return copy;
        }

        // The store's value types (LcUData.Type numbering) as host VariantData kinds.
        private static VariantDataType KindOf(int type)
        {
            switch (type)
            {
                case EngineOptions.TypeFloat: return VariantDataType.Double;
                case EngineOptions.TypeInt32: return VariantDataType.Int32;
                case EngineOptions.TypeBoolean: return VariantDataType.Boolean;
                case EngineOptions.TypeWideString: return VariantDataType.DisplayString;
                case EngineOptions.TypeTime: return VariantDataType.Int64;
                case EngineOptions.TypeLinearFloat: return VariantDataType.DoubleLength;
                case EngineOptions.TypeAngularFloat: return VariantDataType.DoubleAngle;
                case EngineOptions.TypeName: return VariantDataType.NamedConstant;
                case EngineOptions.TypeString: return VariantDataType.IdentifierString;
            }
            return VariantDataType.None;
        }

        private static unsafe object ToHost(int type, object value)
        {
            if (type != EngineOptions.TypeName)
                return value;
            IntPtr name = value is IntPtr ? (IntPtr)value : IntPtr.Zero;
            if (name == IntPtr.Zero)
                return null;
            return new LcUName(new NWInit(name.ToPointer(), NWInit.EPtrType.eDOES_NOT_OWN, null)).GetPtr();
        }

        private static unsafe object FromHost(int type, object value)
        {
            if (type != EngineOptions.TypeName)
                return value;
            var constant = value as NamedConstant;
            if (constant == null)
                return IntPtr.Zero;
            IntPtr ansi = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(constant.Name);
            try
            {
                return (IntPtr)LcUNameWrapper.CreateLcUName(constant.Value, (sbyte*)ansi.ToPointer());
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(ansi);
            }
        }
    }
}
