// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpRenderSettingElement, the document element that
// holds its render settings. Get gives it when the document has one (null before the first edit);
// Edit, under the element class's lock, gives it to change (making it on first edit).
namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpRenderSettingElement : NativeHandle
    {
        private readonly LcOpRenderSetting m_settings = new LcOpRenderSetting();

        private LcOpRenderSettingElement()
            : this(RenderDocumentElements.NewInit())
        {
        }

        private LcOpRenderSettingElement(Internal.ApiImplementation.NativeHandleInit init)
            : base(ref init)
        {
        }

        public static PelvoTor.clr.LcOpElementClass GetClass()
        {
            return RenderDocumentElements.ClassOf<LcOpRenderSettingElement>();
        }

        public static LcOpRenderSettingElement Get(PelvoTor.clr.LcOpState state)
        {
            return RenderDocumentElements.Find(state, false, () => new LcOpRenderSettingElement());
        }

        public static LcOpRenderSettingElement Edit(PelvoTor.clr.LcOpState state, PelvoTor.clr.LcOpLock opLock)
        {
            return RenderDocumentElements.Find(state, true, () => new LcOpRenderSettingElement());
        }

        public LcOpRenderSetting EditSettings()
        {
            return m_settings;
        }
    }
}
