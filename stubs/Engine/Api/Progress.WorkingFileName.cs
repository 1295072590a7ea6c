// Host API stand-in (Autodesk.Pelvotor.Api.Progress, partial): the file it is working on (named in file error reports).
namespace Autodesk.Pelvotor.Api
{
    public partial class Progress
    {
        public string WorkingFileName { get; set; }
    }
}
