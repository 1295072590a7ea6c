// Engine stand-in: PelvoTor.clr.LcUResource (036), a search directory by its newer interop name.
namespace PelvoTor.clr
{
    public partial class LcUResource
    {
        public static string GetDataSearchDir(Autodesk.Pelvotor.Api.Interop.LcUResourceSearchDir which)
        {
            return GetDataSearchDir((SearchDir)(int)which);
        }
    }
}
