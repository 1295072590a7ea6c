// Engine stand-in: the host API's ClipPlaneSet (Autodesk.Pelvotor.Api.ClipPlaneSet), a set of section (clip) planes (native LcOaClipPlaneSet). The planes (and the rest of the set, see ClipPlaneSet.State.cs) live in the native block's state.
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public partial class ClipPlaneSet : NativeHandle
    {
        protected ClipPlaneSet(ref NativeHandleInit init) : base(ref init) { }

        private ClipPlaneSet(NativeHandleInit init) : base(ref init) { }

        public unsafe ClipPlaneSet()
            : this(new NativeHandleInit(NativeObjects.New<long>(), NativeHandleOwnership.Owned, null)) { }

        private unsafe List<ClipPlane> Planes
        {
            get { return Contents.Planes; }
        }

        public int Size() { return Planes.Count; }

        public ClipPlane Get(int index) { return Planes[index]; }

        public void Add(ClipPlane plane) { Planes.Add(plane); }

        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return new ClipPlaneSet(ref reserved);
        }

        public static ClipPlaneSet InternalCreator(IntPtr handle, NativeHandleOwnership ownership, NativeHandle parent)
        {
            if (handle == IntPtr.Zero)
                return null;
            var init = new NativeHandleInit(handle, ownership, parent);
            return new ClipPlaneSet(ref init);
        }
    }
}
