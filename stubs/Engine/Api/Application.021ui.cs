// Host API stand-in (Autodesk.Pelvotor.Api.Application, partial): the application's title, its
// version, and its GUI (the main window, which the GUI sets when it opens).
namespace Autodesk.Pelvotor.Api
{
    public static partial class Application
    {
        public static string Title { get; set; } = string.Empty;

        public static ApplicationVersion Version { get; } = new ApplicationVersion();

        public static ApplicationGui Gui { get; } = new ApplicationGui();
    }

    /// <summary>The version of the running program.</summary>
    public class ApplicationVersion
    {
        public int RuntimeMajor { get; set; }

        public int RuntimeMinor { get; set; }
    }

    /// <summary>The running GUI.</summary>
    public class ApplicationGui
    {
        /// <summary>The main window; set by the GUI when it opens.</summary>
        public System.Windows.Forms.IWin32Window MainWindow { get; set; }
    }
}
