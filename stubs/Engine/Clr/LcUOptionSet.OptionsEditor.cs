// Engine stand-in: the option-set members 018's WinForms options editor (Gui.Common.OptionsEditor)
// reads and writes a set through, beyond those of LcUOptionSet.OptionsUI.cs: a set by dotted path, the set
// holding a set, an option's value or sub-set by index, a value set by index, a copy taken as an
// undo point. They work on the option store (OptionStore.cs). The store keeps no help
// handlers, so InvokeHelp finds none.
using System;
using Autodesk.Pelvotor.Api;

namespace PelvoTor.clr
{
    public partial class LcUOptionSet
    {
        private unsafe LcUOptionSet Wrap(EngineOptionSet set)
        {
            var init = new NWInit(NativeMethods.LcUOptionSet_BlockOf(set), NWInit.EPtrType.eDOES_NOT_OWN, null);
            return this is LcUExOptionSet ? new LcUExOptionSet(init) : new LcUOptionSet(init);
        }

        /// <summary>The set at a dotted path below this one; null if there is none.</summary>
        public LcUOptionSet GetSubOptions(string path)
        {
            if (string.IsNullOrEmpty(path))
                return this;
            EngineOption option = EngineOptions.Find(StoreSet, path);
            return option == null || option.Set == null ? null : Wrap(option.Set);
        }

        private static EngineOptionSet HolderOf(EngineOptionSet within, EngineOptionSet set)
        {
            foreach (var entry in within.Options)
            {
                EngineOptionSet sub = entry.Value.Set;
                if (sub == null)
                    continue;
                if (sub == set)
                    return within;
                EngineOptionSet holder = HolderOf(sub, set);
                if (holder != null)
                    return holder;
            }
            return null;
        }

        /// <summary>The set that holds this one (searched from the option root); null at the top.</summary>
        public LcUOptionSet GetParent()
        {
            EngineOptionSet holder = HolderOf(EngineOptions.Root, StoreSet);
            return holder == null ? null : Wrap(holder);
        }

        /// <summary>The sub-set at index, or, for a value option, null with its value put in data.</summary>
        public LcUOptionSet GetValue(int index, VariantData data)
        {
            LcUOptionSet sub = GetSubOptions(index);
            if (sub == null)
                GetDataValue(index, data);
            return sub;
        }

        public bool SetValue(int index, VariantData data)
        {
            string message;
            return SetValue(index, data, out message);
        }

        /// <summary>Stores data in the option at index; message tells why when it is refused.</summary>
        public bool SetValue(int index, VariantData data, out string message)
        {
            message = null;
            string name = GetName(index);
            if (name != null && SetData(name, data))
                return true;
            message = name == null ? "No option at index " + index : "Value does not fit option " + name;
            return false;
        }

        public bool InvokeHelp()
        {
            return false;
        }

        /// <summary>Finds the option of this set called name; index is its index, or -1.</summary>
        public bool FindSubOption(string name, ref int index)
        {
            index = StoreSet.IndexOf(name);
            return index >= 0;
        }

        public LcUExOptionSet Copy(LcUOptionSet.CopyFlag flags)
        {
            return Copy();
        }

        internal static object NameValue(NamedConstant constant)
        {
            return FromHost(EngineOptions.TypeName, constant);
        }

        // The store's value type for a host VariantData kind.
        internal static int StoreTypeOf(VariantDataType kind)
        {
            for (int type = EngineOptions.TypeFloat; type <= EngineOptions.TypeString; type++)
                if (KindOf(type) == kind)
                    return type;
            return EngineOptions.TypeNone;
        }
    }

    public partial class LcUExOptionSet
    {
        public void DefineWideString(string path, string default_value)
        {
            Define(path, EngineOptions.TypeWideString, default_value ?? string.Empty, LcUOptionSet.Profile.ePROFILE_NORMAL);
        }

        public unsafe void DefineWideString(string path, string default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags, string class_name)
        {
            IntPtr p = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(path);
            IntPtr c = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(class_name);
            try
            {
                EngineOptions.Define(EngineOptions.SetOf(NativePtr), (sbyte*)p.ToPointer(), EngineOptions.TypeWideString, default_value ?? string.Empty, (int)profile, (uint)flags, (sbyte*)c.ToPointer());
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(p);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(c);
            }
        }

        public void DefineTime(string path, DateTime default_value)
        {
            DefineTime(path, default_value.Ticks);
        }

        public void DefineName(string path, NamedConstant default_value)
        {
            Define(path, EngineOptions.TypeName, NameValue(default_value), LcUOptionSet.Profile.ePROFILE_NORMAL);
        }

        /// <summary>Adds an option (an array's element template) with the value or sub-set of data.</summary>
        public unsafe void AddOptionCopy(LcUOptionData data)
        {
            EngineOptionSet set = EngineOptions.SetOf(NativePtr);
            EngineOption option = NativeObjects.State<EngineOption>(data.Handle.ToPointer()).Clone();
            set.Put(set.Options.Count.ToString(), option);
        }
    }

    public partial class LcUOptionData
    {
        public unsafe void SetData(VariantData data)
        {
            EngineOption option = NativeObjects.State<EngineOption>(NativePtr);
            option.Type = LcUOptionSet.StoreTypeOf(data.DataType);
            option.Value = option.Type == EngineOptions.TypeName ? LcUOptionSet.NameValue(data.ToNamedConstant()) : data.RawValue;
        }
    }

    public partial class LcUOption
    {
        public static unsafe void DefineName(string path, NamedConstant default_value, LcUOptionSet.Profile profile)
        {
            IntPtr p = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(path);
            try
            {
                EngineOptions.Define(EngineOptions.Root, (sbyte*)p.ToPointer(), EngineOptions.TypeName, LcUOptionSet.NameValue(default_value), (int)profile, 0u, null);
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(p);
            }
        }
    }

    public partial class LcURegistryOptionSet
    {
        /// <summary>Drops registry options no longer defined; the store keeps none apart, so there is none to drop.</summary>
        public static void GarbageCollectAll(LcUOptionSet root)
        {
        }
    }

    public partial class LcOpOptionSet
    {
        private unsafe void DefineObject(string name, object value, string class_name)
        {
            EngineOptionSet set = EngineOptions.SetOf(NativePtr);
            set.Put(name, new EngineOption { Type = EngineOptions.TypeNone, Value = value, Default = value, ClassName = class_name });
        }

        public void DefineFindSelection(string name, Selection selection)
        {
            DefineObject(name, selection, FindSelectionClass());
        }

        public void DefineElementItemPath(string name, SavedItemReference path)
        {
            DefineObject(name, path, ElementItemPathClass());
        }

        private unsafe T GetObject<T>(int index) where T : class
        {
            EngineOption option = EngineOptions.SetOf(NativePtr).Get(index);
            return option == null ? null : option.Value as T;
        }

        private unsafe void SetObject(int index, object value)
        {
            EngineOptionSet set = EngineOptions.SetOf(NativePtr);
            EngineOption option = set.Get(index);
            if (option == null)
                return;
            option.Value = value;
            NativeMethods.LcUOptionSet_Changed(NativePtr, set);
        }

        public Selection GetFindSelection(int index)
        {
            return GetObject<Selection>(index);
        }

        public void SetFindSelection(int index, Selection selection)
        {
            SetObject(index, selection);
        }

        public SavedItemReference GetElementItemPath(int index)
        {
            return GetObject<SavedItemReference>(index);
        }

        public void SetElementItemPath(int index, SavedItemReference path)
        {
            SetObject(index, path);
        }

        /// <summary>
        /// The saved items element the path option's items are in: the one its path was made in (none
        /// for a path no element made); cachepath is left as it is.
        /// </summary>
        public unsafe LcOpSavedItemsElement GetElementItemPathInfo(int index, LcUInt32Vector cachepath)
        {
            SavedItemReference path = GetElementItemPath(index);
            void* element = path == null ? null : NativeMethods.ElementItemPathElement((global::LcOpElementItemPath*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(path).ToPointer());
            return element == null ? null : new LcOpSavedItemsElement(new NWInit(element, NWInit.EPtrType.eDOES_NOT_OWN, null));
        }
    }
}
