// Host API stand-in (Autodesk.Pelvotor.Api.Application, partial): the application's title, its
// version.
namespace Autodesk.Pelvotor.Api
{
    public static partial class Application
    {
        public static string Title { get; set; } = string.Empty;

        public static ApplicationVersion Version { get; } = new ApplicationVersion();
    }

    /// <summary>The version of the running program.</summary>
    public class ApplicationVersion
    {
        public int RuntimeMajor { get; set; }

        public int RuntimeMinor { get; set; }
    }
}
