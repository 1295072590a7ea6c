// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.RenderPlugin, a plug-in that draws into every
// view (Render in the scene, OverlayRender on top) and says how much of the scene it draws.
namespace Autodesk.Pelvotor.Api.Plugins
{
    public abstract class RenderPlugin : Plugin
    {
        public virtual void Render(View view, Graphics graphics)
        {
        }

        public virtual void OverlayRender(View view, Graphics graphics)
        {
        }

        public virtual BoundingBox3D MakeRenderBoundingBox(View view)
        {
            return BoundingBox3D.Empty;
        }
    }
}
