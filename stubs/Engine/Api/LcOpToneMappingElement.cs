// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpToneMappingElement, the document element that
// holds its tone mapping. Get gives it when the document has one (null before the first edit); Edit,
// under the element class's lock, gives it to change (making it on first edit).
namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpToneMappingElement : NativeHandle
    {
        private readonly LcOpToneMapping m_settings = new LcOpToneMapping();

        private LcOpToneMappingElement()
            : this(RenderDocumentElements.NewInit())
        {
        }

        private LcOpToneMappingElement(Internal.ApiImplementation.NativeHandleInit init)
            : base(ref init)
        {
        }

        public static PelvoTor.clr.LcOpElementClass GetClass()
        {
            return RenderDocumentElements.ClassOf<LcOpToneMappingElement>();
        }

        public static LcOpToneMappingElement Get(PelvoTor.clr.LcOpState state)
        {
            return RenderDocumentElements.Find(state, false, () => new LcOpToneMappingElement());
        }

        public static LcOpToneMappingElement Edit(PelvoTor.clr.LcOpState state, PelvoTor.clr.LcOpLock opLock)
        {
            return RenderDocumentElements.Find(state, true, () => new LcOpToneMappingElement());
        }

        public LcOpToneMapping EditSettings()
        {
            return m_settings;
        }
    }
}
