// Host API stand-in: Autodesk.Pelvotor.Api.NamedConstant (partial): its base name, the internal name the
// engine knows it by (an avatar's name for LcNvViewer.SetAvatar).
namespace Autodesk.Pelvotor.Api
{
    public partial class NamedConstant
    {
        public string BaseName { get { return Name; } }
    }
}
