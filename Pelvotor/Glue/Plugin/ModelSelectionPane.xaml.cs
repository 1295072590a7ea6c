/*
 * Backs the model picker pane and keeps its folder trees, model lists and view toggles in step
 * with the main window's view model, which it shares through the host's DataContext. When each
 * tree or list first loads, its handler works out which folder or model to bring into view: this
 * depends on whether the selected project is the active one, which tab is active and the window
 * mode. Folder-tree selection and the "all" buttons write the current folder back to the view
 * model. Mouse handlers trim the selection to the clicked item. A double-click closes the host
 * window with an OK status.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

using odRoamerUI;

namespace Autodesk.Pelvotor.Glue.Plugin
{
    /// <summary>
    /// Interaction logic for ModelSelectionPane.xaml
    /// </summary>
    public partial class ModelSelectionPane : UserControl
    {
        private GluePluginMainWindow MainWindow { get; set; }
        private GluePluginMainWindowVM MainWindowContext { get; set; }

        public ModelSelectionPane(GluePluginMainWindow host)
        {
            // Lowers WPF data-binding tracing to Critical-level messages only; this is a static
            // switch, so it affects every binding in the process, not just this pane.
            System.Diagnostics.PresentationTraceSources.DataBindingSource.Switch.Level = System.Diagnostics.SourceLevels.Critical;

            InitializeComponent();
            // The pane binds to the host's own view model rather than creating one, so both views
            // read and write the same selection and folder state.
            this.DataContext = host.DataContext;
            MainWindow = host;
            // Every handler below dereferences MainWindowContext without a null check, so the
            // host's DataContext must be a GluePluginMainWindowVM before this pane is built.
            MainWindowContext = this.DataContext as GluePluginMainWindowVM;

            // Attach to controls' 'Loaded' events to perform late-arriving updates).
            this.MergedModelFoldersTree.Loaded += new System.Windows.RoutedEventHandler(MergedModelFoldersTree_Loaded);
            this.MergedModelListView.Loaded += new System.Windows.RoutedEventHandler(MergedModelListView_Loaded);
            this.ModelFoldersTree.Loaded += new System.Windows.RoutedEventHandler(ModelFoldersTree_Loaded);
            this.ModelListView.Loaded += new System.Windows.RoutedEventHandler(ModelListView_Loaded);
        }

        private void MergedModelFoldersTree_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The stored folder is only brought back into view when the user is still looking at
            // the active project and folders are shown.
            if (MainWindowContext.SelectedProject == MainWindowContext.ActiveProject && MainWindowContext.ShowMergedModelFolders)
            {
                ViewHelper.FolderTree_ScrollFolderIntoView(this.MergedModelFoldersTree, MainWindowContext.CurrentMergedModelsFolder);
            }
        }

        private void MergedModelListView_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Both list views get a Loaded event, but only the one whose tab is active does any
            // scrolling or focusing.
            if (!MainWindowContext.MergedModelsTabActive)
            {
                return;
            }

            if (MainWindowContext.SelectedProject == MainWindowContext.ActiveProject)
            {
                // Prefers the first selected model and falls back to ActiveMergedModel. For
                // example, with nothing selected and no active merged model the value is null, so
                // control drops to the final else and focuses on nothing.
                var active_model_or_merged_model_to_show = MainWindowContext.HasSelectedModels ? MainWindowContext.SelectedModels.FirstOrDefault() : MainWindowContext.ActiveMergedModel;
                if (active_model_or_merged_model_to_show != null)
                {
                    ViewHelper.ModelList_ScrollModelIntoView(this.MergedModelListView, active_model_or_merged_model_to_show);
                    return;
                }
            }

            // Reached when the projects differ or nothing was found above. It scrolls to the first
            // selected model if there is one; otherwise it passes null to ModelList_FocusOnModel.
            if (MainWindowContext.HasSelectedModels)
            {
                ViewHelper.ModelList_ScrollModelIntoView(this.MergedModelListView, MainWindowContext.SelectedModels.FirstOrDefault());
            }
            else
            {
                ViewHelper.ModelList_FocusOnModel(this.MergedModelListView, null);
            }
        }

        private void ModelFoldersTree_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (MainWindowContext.SelectedProject == MainWindowContext.ActiveProject && MainWindowContext.ShowModelFolders)
            {
                ViewHelper.FolderTree_ScrollFolderIntoView(this.ModelFoldersTree, MainWindowContext.CurrentModelsFolder);
            }
        }

        private void ModelListView_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (MainWindowContext.MergedModelsTabActive)
            {
                return;
            }

            if (MainWindowContext.SelectedProject == MainWindowContext.ActiveProject)
            {
                // Same choice as the merged list, but the fallback is ActiveModel.
                var active_model_or_merged_model_to_show = MainWindowContext.HasSelectedModels ? MainWindowContext.SelectedModels.FirstOrDefault() : MainWindowContext.ActiveModel;
                if (active_model_or_merged_model_to_show != null)
                {
                    // In "merge/append" mode, don't want to scroll to the active model
                    bool appendMode = true;
                    // In AppendOrMerge mode, the flag is cleared when the chosen item is the
                    // active model. This happens when nothing is selected, or when the first
                    // selected model is the active one. The code then skips this scroll and falls
                    // through to the generic branch below.
                    if (MainWindowContext.WindowMode == GluePluginMainWindowVM.DisplayMode.AppendOrMerge && active_model_or_merged_model_to_show == MainWindowContext.ActiveModel)
                        appendMode = false;

                    if (appendMode)
                    {
                        ViewHelper.ModelList_ScrollModelIntoView(this.ModelListView, active_model_or_merged_model_to_show);
                        return;
                    }
                }
            }

            if (MainWindowContext.HasSelectedModels)
            {
                ViewHelper.ModelList_ScrollModelIntoView(this.ModelListView, MainWindowContext.SelectedModels.FirstOrDefault());
            }
            else
            {
                ViewHelper.ModelList_FocusOnModel(this.ModelListView, null);
            }
        }

        private void MergedModelFoldersTree_SelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            // The "all merged models" button is checked exactly when no folder is selected.
            // Clearing the tree selection therefore re-checks it.
            this.AllMergedModelsButton.IsChecked = MergedModelFoldersTree.SelectedItem == null;
            // A null folder (no selection or a non-FolderVM item) is written as the current
            // folder, which the Click handler below also uses to mean "all".
            MainWindowContext.CurrentMergedModelsFolder = MergedModelFoldersTree.SelectedItem as FolderVM;
        }

        private void AllMergedModelsButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The tree's selection is cleared through the FolderVM's IsSelected flag, and the
            // current folder is then set to null directly.
            if (MergedModelFoldersTree.SelectedItem != null)
            {
                (MergedModelFoldersTree.SelectedItem as FolderVM).IsSelected = false;
            }
            MainWindowContext.CurrentMergedModelsFolder = null;
        }

        private void ModelFoldersTree_SelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            // Mirrors the merged-folder handler for the plain models tree and its "all" button.
            this.AllModelsButton.IsChecked = ModelFoldersTree.SelectedItem == null;
            MainWindowContext.CurrentModelsFolder = ModelFoldersTree.SelectedItem as FolderVM;
        }

        private void AllModelsButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (ModelFoldersTree.SelectedItem != null)
            {
                (ModelFoldersTree.SelectedItem as FolderVM).IsSelected = false;
            }
            MainWindowContext.CurrentModelsFolder = null;
        }

        private void MergedModelItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (MainWindowContext.SelectedModels == null)
            {
                return;
            }
            
            // If any of the merged models are checked, uncheck any merged models that are not the one pressed
            foreach (MergedModelVM mm in MainWindowContext.SelectedModels.ToList())
            {
                // The model under the pressed item is identified through the ListViewItem's
                // DataContext and keeps its selection; every other selected entry is cleared.
                if (mm != (sender as ListViewItem).DataContext as MergedModelVM)
                {
                    mm.IsSelected = false;
                }
            }
        }

        private void ModelItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (MainWindowContext.SelectedModels == null)
            {
                return;
            }

            // A plain click reduces the selection to the pressed model. With Shift or Ctrl held,
            // existing selections are left as they are, so multi-select still works.
            if (!Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) && !Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
            {
                // If any of the models (or merged models) are checked, uncheck any models that are not the one pressed
                foreach (var m in MainWindowContext.SelectedModels.ToList())
                {
                    if (m != (sender as ListViewItem).DataContext as ModelVM)
                    {
                        m.IsSelected = false;
                    }
                }
            }
        }

        private void ModelItem_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A double-click on a model item closes the host window with an OK status, using
            // whatever selection is current at that moment.
            MainWindow.Exit(GluePluginMainWindowVM.ExitStatus.OK);
        }

        private void ModelListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Lets the view model recompute whatever depends on the selection whenever the list's
            // selection changes.
            MainWindowContext.SelectedModelsChanged();
        }

        private void ThumbnailViewToggleButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Keeps the two view toggles mutually exclusive. For example, checking Thumbnail
            // (true) sets List to false. Because IsChecked is a nullable bool, a null state copies
            // across as null.
            this.ListViewToggleButton.IsChecked = !this.ThumbnailViewToggleButton.IsChecked;
        }

        private void ListViewToggleButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.ThumbnailViewToggleButton.IsChecked = !this.ListViewToggleButton.IsChecked;
        }
    }
}
