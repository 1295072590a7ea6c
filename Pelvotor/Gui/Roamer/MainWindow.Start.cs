// The program's start (no file held one): the host's gates and plug-ins, then the main window, run
// until it closes; its ErrorCode is the exit code.
using System;
using System.Reflection;

using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    public partial class MainWindow
    {
        [STAThread]
        static int Main(string[] args)
        {
            StartUp();
            System.Windows.Forms.Application.Run(new MainWindow());
            DarkSky.Unintialize();
            return ErrorCode;
        }

        /// <summary>
        /// What the program does before its main window: the dialog font (DisplaySettings), the GUI
        /// library's controls (ControlInit), the recent files (MRUList), the network gates the GUI asks
        /// (DarkSkyUI) set to the engine's (DarkSky), the program's [Plugin] classes registered
        /// with the plug-in host, and the older plug-in factories ([RoamerPluginFactory]) of the
        /// plug-in files loaded by the plug-in manager.
        /// </summary>
        public static void StartUp()
        {
            DisplaySettings.Initialise();
            // The GUI library's control factory: the physical control of each logical one.
            Autodesk.Pelvotor.Gui.Common.ControlInit.Init();
            // The recent files list and its options.
            Autodesk.Pelvotor.Gui.Command.MRUList.Initialise();
            DarkSky.Initialize();
            DarkSkyUI.Init(DarkSky.AllowDownloads_Wait, DarkSky.AllowUploads_Wait,
                           DarkSky.AllowDownloads_NoWait, DarkSky.AllowUploads_NoWait);

            Autodesk.Pelvotor.Api.Application.Plugins.RegisterAll(typeof(MainWindow).Assembly);

            // The parts that were plug-in assemblies ("<assembly>.plugin.dll") are compiled into
            // the program: a plug-in file names the loaded assembly that holds its factories.
            AppDomain.CurrentDomain.AssemblyResolve += ResolvePluginAssembly;
            PelvoTor.core.utils.plugins.Manager.LoadPlugins(new PelvoTor.api.RoamerPluginFactory());
        }

        private static Assembly ResolvePluginAssembly(object sender, ResolveEventArgs args)
        {
            string name = new AssemblyName(args.Name).Name;
            const string suffix = ".plugin";
            if (!name.EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            string assembly = name.Substring(0, name.Length - suffix.Length);
            foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (string.Equals(loaded.GetName().Name, assembly, StringComparison.OrdinalIgnoreCase))
                {
                    return loaded;
                }
            }
            return null;
        }
    }
}
