// Host API stand-in (Autodesk.Pelvotor.Api.Application, partial): a progress report with a caption and a
// message, as the takeoff starts one.
namespace Autodesk.Pelvotor.Api
{
    public static partial class Application
    {
        public static Progress BeginProgress(string caption, string message)
        {
            return BeginProgress(caption);
        }
    }
}
