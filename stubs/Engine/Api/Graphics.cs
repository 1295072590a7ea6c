// Engine stand-in: Autodesk.Pelvotor.Api.Graphics, the drawing context tool and render plug-ins draw
// through (no rendering here: no members yet).
namespace Autodesk.Pelvotor.Api
{
    public partial class Graphics
    {
    }
}
