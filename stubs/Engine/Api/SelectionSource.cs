// Engine stand-in: Autodesk.Pelvotor.Api.SelectionSource, a saved way of finding items
// (a native global::LcOpFindSelection); its text is what the caller gave it.
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public partial class SelectionSource : NativeHandle
    {
        private readonly string m_text;

        private unsafe SelectionSource(NativeHandleInit init, string text)
            : base(ref init)
        {
            m_text = text;
        }

        public unsafe SelectionSource(string text)
            : this(new NativeHandleInit(NativeObjects.New<global::LcOpFindSelection>(), NativeHandleOwnership.Owned, null), text)
        {
        }

        public override string ToString()
        {
            return m_text ?? string.Empty;
        }
    }
}
