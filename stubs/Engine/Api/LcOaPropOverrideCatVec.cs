// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOaPropOverrideCatVec, a list of override categories.
namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOaPropOverrideCatVec : System.Collections.Generic.List<LcOaPropOverrideCategory>
    {
    }
}
