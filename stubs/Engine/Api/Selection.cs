// Engine stand-in: the host API's Selection (Autodesk.Pelvotor.Api.Selection) over a native find
// selection (LcOpFindSelection): either explicit items, or selection sources, or everything, or
// nothing. What it holds lives in the native block's managed state, so every wrapper over the same
// block (an animation's selection handed back by the engine) sees the same selection.
using System;
using System.Linq;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public partial class Selection : NativeHandle
    {
        internal sealed class Contents
        {
            public ModelItemCollection Items = new ModelItemCollection();
            public SelectionSourceCollection Sources = new SelectionSourceCollection();
            public bool All;
        }

        protected Selection(ref NativeHandleInit init) : base(ref init) { }

        private Selection(NativeHandleInit init) : base(ref init) { }

        public unsafe Selection()
            : this(new NativeHandleInit(NativeObjects.New<global::LcOpFindSelection>(), NativeHandleOwnership.Owned, null))
        {
        }

        public Selection(ModelItemCollection items)
            : this()
        {
            CopyFrom(items);
        }

        public Selection(SelectionSourceCollection sources)
            : this()
        {
            CopyFrom(sources);
        }

        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return new Selection(ref reserved);
        }

        public static Selection InternalCreator(IntPtr handle, NativeHandleOwnership ownership, NativeHandle parent)
        {
            if (handle == IntPtr.Zero)
                return null;
            var init = new NativeHandleInit(handle, ownership, parent);
            return new Selection(ref init);
        }

        private unsafe Contents State
        {
            get { return NativeObjects.State<Contents>(m_handle.ToPointer()); }
        }

        public bool IsClear { get { return !State.All && State.Items.Count == 0 && State.Sources.Count == 0; } }
        public bool IsSelectAll { get { return State.All; } }
        public bool HasExplicitSelection { get { return State.Items.Count > 0; } }
        public bool HasSelectionSources { get { return State.Sources.Count > 0; } }
        public ModelItemCollection ExplicitSelection { get { return State.Items; } }
        public SelectionSourceCollection SelectionSources { get { return State.Sources; } }

        public void Clear()
        {
            ClearState();
            RaiseChanged();
        }

        private void ClearState()
        {
            State.All = false;
            State.Items = new ModelItemCollection();
            State.Sources = new SelectionSourceCollection();
        }

        public void CopyFrom(ModelItemCollection items)
        {
            ClearState();
            State.Items.AddRange(items);
            RaiseChanged();
        }

        public void CopyFrom(SelectionSourceCollection sources)
        {
            ClearState();
            State.Sources.AddRange(sources);
            RaiseChanged();
        }

        public void CopyFrom(Selection other)
        {
            ClearState();
            if (other != null)
            {
                State.All = other.State.All;
                State.Items.AddRange(other.State.Items);
                State.Sources.AddRange(other.State.Sources);
            }
            RaiseChanged();
        }

        public void CopyFrom(System.Collections.Generic.IEnumerable<ModelItem> items)
        {
            ClearState();
            State.Items.AddRange(items);
            RaiseChanged();
        }

        /// <summary>The chosen items.</summary>
        public ModelItemCollection SelectedItems
        {
            get { return GetSelectedItems(null); }
        }

        public Selection CreateCopy()
        {
            var copy = new Selection();
            copy.CopyFrom(this);
            return copy;
        }

        public ModelItemCollection GetSelectedItems(Document document)
        {
            // The explicit items, then those of each source (a selection set's items).
            var items = new ModelItemCollection(State.Items);
            foreach (SelectionSource source in State.Sources)
                items.AddRange(source.TryGetSelectedItems(document ?? Application.MainDocument).Where(i => !items.Contains(i)).ToList());
            return items;
        }

        public void SelectAll()
        {
            ClearState();
            State.All = true;
            RaiseChanged();
        }
    }
}
