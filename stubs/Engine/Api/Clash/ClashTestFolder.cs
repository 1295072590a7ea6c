// Engine stand-in: host API folder of clash tests (Api.Clash ClashTestFolder): the root group that
// holds a document's tests.
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Clash
{
    public class ClashTestFolder : GroupItem
    {
        private ClashTestFolder(NativeHandleInit init) : base(ref init) { ClashItems.Register(this); }

        public ClashTestFolder() : this(NewBlock(typeof(ClashTestFolder))) { Guid = Guid.NewGuid(); }

        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return ClashItems.Find(reserved.Handle) ?? new ClashTestFolder(reserved);
        }
    }
}
