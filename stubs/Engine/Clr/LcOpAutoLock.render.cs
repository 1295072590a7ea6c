// Engine stand-in: PelvoTor.clr.LcOpAutoLock (partial) as the newer code makes it: the lock of one
// element class on a document for the span of an edit (a using block), whose engine lock
// (opLcOpLock) the element's Edit takes. The native lock is a block marked locked (the wrapper reads
// the flag at byte 12).
namespace PelvoTor.clr
{
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public partial class LcOpAutoLock
    {
        private LcOpLock m_op_lock;

        public LcOpAutoLock(LcOpElementClass elementClass, LcOpState state)
            : this(NewLockedBlock())
        {
            ElementClass = elementClass;
            State = state;
        }

        private static unsafe System.ValueType NewLockedBlock()
        {
            global::LcOpAutoLock* p = NativeObjects.New<global::LcOpAutoLock>();
            *(int*)((byte*)p + 12) = 1;
            var init = new NativeHandleInit((void*)p, NativeHandleOwnership.NotOwned, null);
            return NativeHandleImpl.OlderInit(ref init);
        }

        /// <summary>The element class this lock holds.</summary>
        public LcOpElementClass ElementClass { get; private set; }

        /// <summary>The document the lock holds it on.</summary>
        public LcOpState State { get; private set; }

        /// <summary>The engine lock behind this one, as the elements' Edit takes it.</summary>
        public unsafe LcOpLock opLcOpLock()
        {
            if (m_op_lock == null)
                m_op_lock = NativeHandleImpl.WrapOlder<LcOpLock>((System.IntPtr)NativeObjects.New<global::LcOpLock>());
            return m_op_lock;
        }
    }
}
