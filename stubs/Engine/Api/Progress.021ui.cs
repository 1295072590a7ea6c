// Host API stand-in (Autodesk.Pelvotor.Api.Progress, partial): cancelling a running progress, and the
// file it is working on (named in file error reports).
namespace Autodesk.Pelvotor.Api
{
    public partial class Progress
    {
        public bool IsCanceled { get; private set; }

        public string WorkingFileName { get; set; }

        public void Cancel()
        {
            IsCanceled = true;
        }
    }
}
