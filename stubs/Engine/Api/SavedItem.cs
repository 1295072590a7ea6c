// Engine stand-in: the host API's saved item (Autodesk.Pelvotor.Api.SavedItem): a named item of a
// document's saved items tree (viewpoints, animations, scenes, scripts, key frames). Its handle is a
// native LcOpSavedItem block; the name, parent, children and the wrapper class the engine would
// report for it live in the block's managed state (SavedItem.State).
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public class SavedItem : NativeHandle
    {
        // What the engine keeps for a saved item.
        internal sealed class State
        {
            public string Name = "";
            public IntPtr Parent;
            public readonly List<IntPtr> Children = new List<IntPtr>();
            // The most derived wrapper class of the native item (the engine's run-time type).
            public Type Kind;
        }

        protected SavedItem(ref NativeHandleInit init) : base(ref init) { }

        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return new SavedItem(ref reserved);
        }

        // Wraps a native item in its most derived wrapper class, or null for a null pointer.
        public static unsafe SavedItem InternalCreator(IntPtr handle, NativeHandleOwnership ownership, NativeHandle parent)
        {
            return Wrap(handle, ownership, parent, typeof(SavedItem)) as SavedItem;
        }

        internal static unsafe NativeHandle Wrap(IntPtr handle, NativeHandleOwnership ownership, NativeHandle parent, Type declared)
        {
            if (handle == IntPtr.Zero)
                return null;
            Type kind = StateOf(handle).Kind;
            if (kind == null || !declared.IsAssignableFrom(kind))
                kind = declared;
            var init = new NativeHandleInit(handle, ownership, parent);
            var factory = kind.GetMethod("InternalFactory", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly);
            object[] args = { init };
            return (NativeHandle)factory.Invoke(null, args);
        }

        // A new native item whose wrappers are of class T.
        internal static unsafe IntPtr NewNative<TNative>(Type kind, string name = "") where TNative : unmanaged
        {
            IntPtr p = (IntPtr)NativeObjects.New<TNative>();
            var state = StateOf(p);
            state.Kind = kind;
            state.Name = name;
            return p;
        }

        internal static unsafe State StateOf(IntPtr handle)
        {
            return NativeObjects.State<State>(handle.ToPointer());
        }

        internal State Item { get { return StateOf(m_handle); } }

        public string DisplayName
        {
            get { return Item.Name; }
            set { Item.Name = value ?? ""; }
        }

        public GroupItem Parent
        {
            get { return Wrap(Item.Parent, NativeHandleOwnership.NotOwned, null, typeof(GroupItem)) as GroupItem; }
        }

        public SavedItem CreateCopy()
        {
            State from = Item;
            IntPtr copy = NewNative<global::LcOpSavedItem>(from.Kind ?? GetType(), from.Name);
            foreach (IntPtr child in from.Children)
            {
                var childCopy = InternalCreator(child, NativeHandleOwnership.NotOwned, null).CreateCopy();
                StateOf(childCopy.m_handle).Parent = copy;
                StateOf(copy).Children.Add(childCopy.m_handle);
            }
            return InternalCreator(copy, NativeHandleOwnership.Owned, null);
        }

        public override string ToString() { return DisplayName; }
    }
}
