/*
 * Pane listing projects, kept in step with the main window's view model in both directions. List
 * selection changes are reported to the view model, and when the pane becomes visible the view
 * model's selected project is pushed back into the list and focused. On load, the list scrolls to
 * the selected project, or focuses with no project when none is selected. Double-clicking an item
 * updates the working project and moves to the open-models pane.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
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
    /// Interaction logic for ProjectSelectionPane.xaml
    /// </summary>
    public partial class ProjectSelectionPane : UserControl
    {
        public ProjectSelectionPane(GluePluginMainWindow host)
        {
            PresentationTraceSources.DataBindingSource.Switch.Level = SourceLevels.Critical;

            InitializeComponent();

            this.MainWindow = host;
            this.DataContext = host.DataContext;
            this.MainWindowContext = this.DataContext as GluePluginMainWindowVM;

            // Both handlers are attached after InitializeComponent, which is what creates
            // ProjectsListView.
            this.IsVisibleChanged += ProjectSelectionPane_IsVisibleChanged;
            this.ProjectsListView.Loaded += ProjectsListView_Loaded;
        }

        private void ProjectsListView_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.MainWindowContext.SelectedProject != null)
            {
                ViewHelper.ProjectList_ScrollProjectIntoView(ProjectsListView, this.MainWindowContext.SelectedProject);
            }
            else
            {
                ViewHelper.ProjectList_FocusOnProject(ProjectsListView, null);
            }
        }

        private void ProjectSelectionPane_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible)
            {
                // If this differs from the list's current selection, SelectionChanged fires and
                // calls ProjectSelectionChanged on the view model.
                this.ProjectsListView.SelectedItem = this.MainWindowContext.SelectedProject;
                ViewHelper.ProjectList_FocusOnProject(ProjectsListView, this.MainWindowContext.SelectedProject);
            }
        }

        /// <summary>
        /// Uses the view model's current state rather than the clicked item, then switches to the
        /// open-models pane whatever the window mode is.
        /// </summary>
        public void ProjectItem_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MainWindowContext.UpdateWorkingProject();
            MainWindow.CurrentConfig = GluePluginMainWindow.PaneConfig.OpenModels;
        }

        private void ProjectsListView_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            MainWindowContext.ProjectSelectionChanged();
        }

        private GluePluginMainWindow MainWindow { get; set; }
        private GluePluginMainWindowVM MainWindowContext { get; set; }
    }
}
