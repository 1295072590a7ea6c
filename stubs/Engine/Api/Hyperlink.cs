// Engine stand-in: Autodesk.Pelvotor.Api.Hyperlink, a link on a model item over a native URL
// definition (global::LcOaURLDef). Name, URL, category and attachment points live with the
// native block, so the wrappers that edit a link and the ones that read it agree.
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public class Hyperlink : NativeHandle
    {
        internal class LinkState
        {
            public string Name = string.Empty;
            public string Url = string.Empty;
            public NamedConstant Category;
            public List<ModelItem> AttachmentPoints = new List<ModelItem>();
        }

        private Hyperlink(NativeHandleInit init)
            : base(ref init)
        {
        }

        public unsafe Hyperlink(string name, string url)
            : this(new NativeHandleInit(NativeObjects.New<global::LcOaURLDef>(), NativeHandleOwnership.Owned, null))
        {
            State.Name = name ?? string.Empty;
            State.Url = url ?? string.Empty;
        }

        public static Hyperlink InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            if (handleIn == IntPtr.Zero)
                return null;
            return new Hyperlink(new NativeHandleInit(handleIn, ownership, parent));
        }

        internal unsafe LinkState State
        {
            get { return NativeObjects.State<LinkState>(m_handle.ToPointer()); }
        }

        public string Name { get { return State.Name; } }

        public string URL { get { return State.Url; } }
    }
}
