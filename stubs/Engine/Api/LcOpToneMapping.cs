// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpToneMapping, a document's tone mapping settings;
// the exposure flag is kept and read back (on at first).
namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpToneMapping : NativeHandle
    {
        private bool m_exposure = true;

        internal LcOpToneMapping()
            : this(RenderDocumentElements.NewInit())
        {
        }

        private LcOpToneMapping(Internal.ApiImplementation.NativeHandleInit init)
            : base(ref init)
        {
        }

        public bool IsExposureActivate()
        {
            return m_exposure;
        }

        public void ActivateExposure(bool on)
        {
            m_exposure = on;
        }
    }
}
