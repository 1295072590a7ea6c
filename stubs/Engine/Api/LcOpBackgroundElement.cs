// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpBackgroundElement, the document element that holds its
// background settings. Get gives it (made with the default settings when the document has none yet); Edit,
// under the element class's lock, gives it to change; GetSettings/EditSettings give the settings it keeps.
namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpBackgroundElement : NativeHandle
    {
        private readonly LcOpBackground m_settings = new LcOpBackground();

        private LcOpBackgroundElement()
            : this(RenderDocumentElements.NewInit())
        {
        }

        private LcOpBackgroundElement(Internal.ApiImplementation.NativeHandleInit init)
            : base(ref init)
        {
        }

        public static PelvoTor.clr.LcOpElementClass GetClass()
        {
            return RenderDocumentElements.ClassOf<LcOpBackgroundElement>();
        }

        public static LcOpBackgroundElement Get(PelvoTor.clr.LcOpState state)
        {
            return RenderDocumentElements.Find(state, true, () => new LcOpBackgroundElement());
        }

        public static LcOpBackgroundElement Edit(PelvoTor.clr.LcOpState state, PelvoTor.clr.LcOpLock opLock)
        {
            return RenderDocumentElements.Find(state, true, () => new LcOpBackgroundElement());
        }

        public LcOpBackground GetSettings()
        {
            return m_settings;
        }

        public LcOpBackground EditSettings()
        {
            return m_settings;
        }
    }
}
