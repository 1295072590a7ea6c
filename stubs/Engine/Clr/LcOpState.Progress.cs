// Engine stand-in: a state's progress report as the host API's Progress (PelvoTor.clr.LcOpState, partial):
// begun with its title and first message (EndProgress ends it).
namespace PelvoTor.clr
{
    public partial class LcOpState
    {
        public Autodesk.Pelvotor.Api.Progress BeginProgress(Autodesk.Pelvotor.Api.Interop.LcOpStateProgressEnd end, string title, string message)
        {
            var progress = new Autodesk.Pelvotor.Api.Progress();
            progress.BeginSubOperation(1.0, message);
            return progress;
        }
    }
}
