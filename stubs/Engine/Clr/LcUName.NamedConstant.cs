// Engine stand-in: an engine name as the host API's NamedConstant (PelvoTor.clr.LcUName, partial):
// its int, internal name and the user's name.
namespace PelvoTor.clr
{
    public partial class LcUName
    {
        public Autodesk.Pelvotor.Api.NamedConstant GetPtr()
        {
            return new Autodesk.Pelvotor.Api.NamedConstant(GetInt(), GetName(), GetUserNameW());
        }
    }
}
