// Engine stand-in: the viewer's navigator, its camera as mapped to the window's aspect (the navigator's
// camera: no window is drawn) and its interactive (drag) mode (PelvoTor.clr.LcOaViewer, partial).
namespace PelvoTor.clr
{
    public partial class LcOaViewer
    {
        public unsafe LcNvNavigator GetNavigator()
        {
            return new LcNvNavigator(new NWInit(ViewerSide.Of(Handle.ToPointer()).Navigator, NWInit.EPtrType.eDOES_NOT_OWN, null));
        }

        public LcNvCamera GetAspectMappedCamera()
        {
            return GetNavigator().GetViewPoint().GetCamera();
        }

        public unsafe void StartInteractive() { ViewerSide.Of(Handle.ToPointer()).Interactive = true; }

        public unsafe void EndInteractive() { ViewerSide.Of(Handle.ToPointer()).Interactive = false; }
    }
}
