// Engine stand-in: the model item a path leads to (PelvoTor.clr.LcOaPathLink, partial); no model is
// loaded here, so none.
namespace PelvoTor.clr
{
    public partial class LcOaPathLink
    {
        public Autodesk.Pelvotor.Api.ModelItem Item { get { return null; } }
    }
}
