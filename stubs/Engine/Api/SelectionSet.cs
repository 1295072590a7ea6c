// Host API stand-in: Autodesk.Pelvotor.Api.SelectionSet, a saved item holding a set of model items (its
// engine type is a selection set); GetSelectedItems gives them.
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public partial class SelectionSet : SavedItem
    {
        private sealed class SetSide
        {
            public readonly ModelItemCollection Items = new ModelItemCollection();
            public bool HasSearch;
            public Search Search;
        }

        protected SelectionSet(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        private SelectionSet(NativeHandleInit init)
            : base(ref init)
        {
            Item.Type = (int)PelvoTor.clr.LcOpSavedItemTypes.Type.eTYPE_SELECTION_SET;
        }

        public SelectionSet(ModelItemCollection items)
            : this(NewBlock(typeof(SelectionSet)))
        {
            ExplicitModelItems.AddRange(items);
        }

        private unsafe SetSide Side { get { return SideState<SetSide>.Of(m_handle.ToPointer()); } }

        public ModelItemCollection ExplicitModelItems { get { return Side.Items; } }

        public bool HasSearch { get { return Side.HasSearch; } set { Side.HasSearch = value; } }

        public bool HasExplicitModelItems { get { return Side.Items.Count != 0; } }

        public ModelItemCollection GetSelectedItems(Document document)
        {
            return new ModelItemCollection(Side.Items);
        }

        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return new SelectionSet(ref reserved);
        }

        public static new SelectionSet InternalCreator(IntPtr handle, NativeHandleOwnership ownership, NativeHandle parent)
        {
            return Wrap(handle, ownership, parent, typeof(SelectionSet)) as SelectionSet;
        }
    }
}
