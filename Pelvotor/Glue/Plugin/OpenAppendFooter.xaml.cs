/*
 * Footer of the main window that turns its buttons into window actions. Most buttons close the
 * window with a specific exit status. Next instead records the working project and then switches
 * the window to the open or append pane, depending on the current mode. The footer shares the host
 * window's data context and keeps typed references to both the host and its view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Diagnostics;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Controls;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Roamer;
using Pelvotor.Glue.Rest;

namespace Autodesk.Pelvotor.Glue.Plugin
{
    using Autodesk.Pelvotor.Api.Interop;
    /// <summary>
    /// Interaction logic for OpenAppendFooter.xaml
    /// </summary>
    public partial class OpenAppendFooter : UserControl
    {
        public OpenAppendFooter(GluePluginMainWindow host)
        {
            // Lowers data binding trace output to critical errors only; the switch is static, so
            // this applies process-wide, and it is set before the XAML bindings are created.
            PresentationTraceSources.DataBindingSource.Switch.Level = SourceLevels.Critical;

            InitializeComponent();
            // DataContext is taken from the host first, and MainWindowContext is cast from it; a
            // context of any other type makes the cast yield null.
            this.DataContext = host.DataContext;
            this.MainWindow = host;
            this.MainWindowContext = this.DataContext as GluePluginMainWindowVM;
        }

        public void CancelButton_Clicked(object sender, RoutedEventArgs e)
        {
            MainWindow.Exit(GluePluginMainWindowVM.ExitStatus.Cancel);
        }

        public void NextButton_Clicked(object sender, RoutedEventArgs e)
        {
            // Runs before the pane changes. In any mode other than Open or AppendOrMerge only this
            // update happens, and the current pane stays as it is.
            MainWindowContext.UpdateWorkingProject();

            if (MainWindowContext.WindowMode == GluePluginMainWindowVM.DisplayMode.Open)
            {
                MainWindow.CurrentConfig = GluePluginMainWindow.PaneConfig.OpenModels;
            }
            else if (MainWindowContext.WindowMode == GluePluginMainWindowVM.DisplayMode.AppendOrMerge)
            {
                MainWindow.CurrentConfig = GluePluginMainWindow.PaneConfig.AppendModels;
            }
        }

        public void OpenButton_Clicked(object sender, RoutedEventArgs e)
        {
            MainWindow.Exit(GluePluginMainWindowVM.ExitStatus.OK);
        }

        private void NewStandaloneModel_Clicked(object sender, RoutedEventArgs e)
        {
            MainWindow.Exit(GluePluginMainWindowVM.ExitStatus.LocalFileNew);
        }

        private void OpenStandaloneModel_Clicked(object sender, RoutedEventArgs e)
        {
            MainWindow.Exit(GluePluginMainWindowVM.ExitStatus.LocalFileOpen);
        }

        private void AppendLocalModel_Clicked(object sender, RoutedEventArgs e)
        {
            MainWindow.Exit(GluePluginMainWindowVM.ExitStatus.LocalFileAppend);
        }

        private GluePluginMainWindow MainWindow { get; set; }
        private GluePluginMainWindowVM MainWindowContext { get; set; }
    }
}
