// Engine stand-in: a document state's progress begun with no title (PelvoTor.clr.LcOpState, partial),
// as 018's ProgressHelper begins it; EndProgress ends it.
namespace PelvoTor.clr
{
    public partial class LcOpState
    {
        public Autodesk.Pelvotor.Api.Progress BeginProgress()
        {
            return new Autodesk.Pelvotor.Api.Progress();
        }
    }
}
