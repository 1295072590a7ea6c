// Engine stand-in: the host API's saved item (Autodesk.Pelvotor.Api.SavedItem): a named item of a
// document's saved items tree (viewpoints, animations, scenes, scripts, key frames). Its handle is a
// native LcOpSavedItem block; the name, guid, parent, children and the wrapper class the engine
// would report for it live in the block's managed state (SavedItem.State).
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public partial class SavedItem : NativeHandle
    {
        // What the engine keeps for a saved item (the older wrappers' native calls, NativeMethods.Operations.cs,
        // read and write the same state: its type and GUI state flags).
        internal sealed class State
        {
            public int Type;
            public int GuiState;
            public string Name = "";
            public Guid Guid;
            public IntPtr Parent;
            public readonly List<IntPtr> Children = new List<IntPtr>();
            // The most derived wrapper class of the native item (the engine's run-time type).
            public Type Kind;
            public readonly CommentCollection Comments = new CommentCollection();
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

        // A new, owned native item for the stand-in classes callers construct (SavedViewpoint ...).
        protected static NativeHandleInit NewBlock(Type kind)
        {
            return new NativeHandleInit(NewNative<global::LcOpSavedItem>(kind), NativeHandleOwnership.Owned, null);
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

        public Guid Guid
        {
            get { return Item.Guid; }
            set { Item.Guid = value; }
        }

        public GroupItem Parent
        {
            get { return Wrap(Item.Parent, NativeHandleOwnership.NotOwned, null, typeof(GroupItem)) as GroupItem; }
        }

        public CommentCollection Comments { get { return Item.Comments; } }

        public virtual bool IsGroup { get { return false; } }

        public virtual unsafe SavedItem CreateCopy()
        {
            State from = Item;
            IntPtr copy = NewNative<global::LcOpSavedItem>(from.Kind ?? GetType(), from.Name);
            StateOf(copy).Guid = from.Guid;
            StateOf(copy).Type = from.Type;
            // The engine's values of the item (a key frame's time, an animation's flags ...).
            EngineBag.CopyValues(m_handle.ToPointer(), copy.ToPointer());
            foreach (var comment in from.Comments)
                StateOf(copy).Comments.Add(comment);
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
