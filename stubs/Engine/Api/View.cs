// Engine stand-in: Autodesk.Pelvotor.Api.View, a view of the document that tool and render plug-ins are
// handed (no rendering here: no members yet).
namespace Autodesk.Pelvotor.Api
{
    public class View
    {
    }
}
