// Engine stand-in: Autodesk.Pelvotor.Api.Progress, a progress report handed to file protocol plug-ins
// (no members yet).
namespace Autodesk.Pelvotor.Api
{
    public class Progress
    {
    }
}
