// Host API stand-in: whether an Autodesk.Pelvotor.Api.Model is disposed. The stand-in's models stay until the
// document drops them, so none is.
namespace Autodesk.Pelvotor.Api
{
    public partial class Model
    {
        public bool IsDisposed
        {
            get { return false; }
        }
    }
}
