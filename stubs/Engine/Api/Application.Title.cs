// Host API stand-in (Autodesk.Pelvotor.Api.Application, partial): the application's title.
namespace Autodesk.Pelvotor.Api
{
    public static partial class Application
    {
        public static string Title { get; set; } = string.Empty;
    }
}
