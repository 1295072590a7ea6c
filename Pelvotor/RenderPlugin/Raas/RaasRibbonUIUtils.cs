// The program's own missing class Autodesk.Pelvotor.RenderPlugin.Raas.RaasRibbonUIUtils (no file held
// it), written from its callers (the render online command): the ribbon's part in cloud rendering, the
// service's notices (registered once) and the balloon telling the user a render was sent. The service
// is not here (RaasCommand), so no notice ever comes and no render is ever sent.
namespace Autodesk.Pelvotor.RenderPlugin.Raas
{
    public static class RaasRibbonUIUtils
    {
        public static bool EventsRegistered { get; private set; }

        public static void registerEventsForRaasRibbonUI()
        {
            EventsRegistered = true;
        }

        public static void showRenderingBalloon()
        {
        }
    }
}
