// Engine stand-in: the host API's folder of saved items (Autodesk.Pelvotor.Api.FolderItem).
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public class FolderItem : GroupItem
    {
        protected FolderItem(ref NativeHandleInit init) : base(ref init) { }

        private FolderItem(NativeHandleInit init) : base(ref init)
        {
            Item.Type = (int)PelvoTor.clr.LcOpSavedItemTypes.Type.eTYPE_FOLDER;
        }

        public FolderItem() : this(NewBlock(typeof(FolderItem))) { }

        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return new FolderItem(ref reserved);
        }

        public static new FolderItem InternalCreator(IntPtr handle, NativeHandleOwnership ownership, NativeHandle parent)
        {
            return Wrap(handle, ownership, parent, typeof(FolderItem)) as FolderItem;
        }
    }
}
