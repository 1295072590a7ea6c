// Engine stand-in: a state's progress report begun with no title (PelvoTor.clr.LcOpState, partial), as
// 018's ProgressHelper begins it for the Glue parts; EndProgress (036) ends it.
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
