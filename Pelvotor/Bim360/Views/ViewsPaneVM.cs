/*
 * Drives the views pane by turning state-watcher model events into refresh requests on the shared
 * views-and-markups tree singleton, and by exposing create, edit and delete commands that delegate
 * to the Bim360ViewsCommands singleton. Edit and delete act on the static current tree selection,
 * so every selection change makes them re-query whether they can run. Handlers subscribed in the
 * constructor are removed in DisposeManaged, and until then the static selection event holds a
 * reference to this instance.
 */
using Microsoft.Practices.Prism.Commands;
using System;

namespace Autodesk.Pelvotor.Bim360.Views
{
    public class ViewsPaneVM :
        Gui.Common.VM.BaseVM
    {
        public ViewsPaneVM()
            : base("ViewsPaneVM")
        {
            Bim360StateWatcher.GetInstance().Bim360ModelsChanged += Bim360ModelsChanged;
            Bim360StateWatcher.GetInstance().Bim360ModelsRefreshed += Bim360ModelsRefreshed;
            ViewTreeItemVM.ViewTreeSelectionChanged += ViewTreeSelectionChanged;
            // Refreshes at once only when a document is open and its Models.First is set.
            // Otherwise the first refresh waits for a state-watcher event.
            if (Autodesk.Pelvotor.Api.Application.ActiveDocument != null && Autodesk.Pelvotor.Api.Application.ActiveDocument.Models.First != null)
            {
                RefreshViews();
            }
        }

        protected override void DisposeManaged()
        {
            Bim360StateWatcher.GetInstance().Bim360ModelsChanged -= Bim360ModelsChanged;
            Bim360StateWatcher.GetInstance().Bim360ModelsRefreshed -= Bim360ModelsRefreshed;
            ViewTreeItemVM.ViewTreeSelectionChanged -= ViewTreeSelectionChanged;
            base.DisposeManaged();
        }

        private void Bim360ModelsChanged(object sender, EventArgs e)
        {
            RefreshViews();
        }

        private void Bim360ModelsRefreshed(object sender, EventArgs e)
        {
            RefreshViews();
        }

        /// <summary>
        /// Whether edit and delete can run depends on ViewTreeItemVM.CurrentSelectedItem, so they
        /// must be re-evaluated on each selection change. The null checks cover the getters
        /// returning null while no commands instance exists.
        /// </summary>
        private void ViewTreeSelectionChanged(object sender, EventArgs e)
        {
            if (EditSharedViewCommand != null) EditSharedViewCommand.RaiseCanExecuteChanged();
            if (DeleteSharedViewCommand != null) DeleteSharedViewCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Each get returns the same singleton, so every pane instance binds to one shared tree.
        /// </summary>
        public ViewsAndMarkupsVMTree ViewsAndMarkupsTree
        {
            get
            {
                return ViewsAndMarkupsVMTree.GetInstance();
            }
        }

        private DelegateCommand m_create_view_command;

        /// <summary>
        /// Gets the command to execute on creating a shared view
        /// </summary>
        public DelegateCommand CreateSharedViewCommand
        {
            get
            {
                // Returns null without caching anything while the commands singleton is missing,
                // so a later get can still build the command once that singleton exists.
                if (Bim360ViewsCommands.GetInstance() == null)
                {
                    return null;
                }
                if (m_create_view_command == null)
                {
                    // The method groups bind to the commands instance fetched now. A command built
                    // once keeps those delegates for the life of this pane.
                    m_create_view_command = new DelegateCommand(
                        Bim360ViewsCommands.GetInstance().CreateSharedView,
                        Bim360ViewsCommands.GetInstance().CanCreateSharedView);
                }
                return m_create_view_command;
            }
        }

        private DelegateCommand<ViewTreeItemVM> m_edit_view_command;

        /// <summary>
        /// Gets the command to execute on editing a shared view
        /// </summary>
        public DelegateCommand<ViewTreeItemVM> EditSharedViewCommand
        {
            get
            {
                if (Bim360ViewsCommands.GetInstance() == null)
                {
                    return null;
                }
                if (m_edit_view_command == null)
                {
                    // Both lambdas ignore their parameter o and read the static current selection
                    // when they run, so a bound command parameter has no effect on what gets
                    // edited.
                    m_edit_view_command = new DelegateCommand<ViewTreeItemVM>(
                        o => Bim360ViewsCommands.GetInstance().EditSharedView(ViewTreeItemVM.CurrentSelectedItem),
                        o => Bim360ViewsCommands.GetInstance().CanEditSharedView(ViewTreeItemVM.CurrentSelectedItem));
                }
                return m_edit_view_command;
            }
        }

        private DelegateCommand<ViewTreeItemVM> m_delete_view_command;

        /// <summary>
        /// Gets the command to execute on deleting a shared view
        /// </summary>
        public DelegateCommand<ViewTreeItemVM> DeleteSharedViewCommand
        {
            get
            {
                if (Bim360ViewsCommands.GetInstance() == null)
                {
                    return null;
                }
                if (m_delete_view_command == null)
                {
                    // Like edit, deletion targets the current tree selection at execution time
                    // rather than the parameter passed by the view.
                    m_delete_view_command = new DelegateCommand<ViewTreeItemVM>(
                        o => Bim360ViewsCommands.GetInstance().DeleteSharedView(ViewTreeItemVM.CurrentSelectedItem),
                        o => Bim360ViewsCommands.GetInstance().CanDeleteSharedView(ViewTreeItemVM.CurrentSelectedItem));
                }
                return m_delete_view_command;
            }
        }

        /// <summary>
        /// Requests a refresh of the page; unless a refresh already ongoing on the page.
        /// </summary>
        private void RefreshViews()
        {
            // No refresh is requested while the state watcher reports it is refreshing. The three
            // commands below are re-evaluated either way.
            if (!Bim360StateWatcher.GetInstance().IsRefreshing)
            {
                ViewsAndMarkupsVMTree.GetInstance().RequestRefresh();
            }
            // Re-evaluate all commands coming from this panel
            if (CreateSharedViewCommand != null) CreateSharedViewCommand.RaiseCanExecuteChanged();
            if (EditSharedViewCommand != null) EditSharedViewCommand.RaiseCanExecuteChanged();
            if (DeleteSharedViewCommand != null) DeleteSharedViewCommand.RaiseCanExecuteChanged();
        }


        /// <summary>
        /// Marks the tree as dirty. Triggered by various actions
        /// performed on the Views Pane.
        /// </summary>
        internal void OnPaneInteraction()
        {
            // Update the current settings cache
            ViewsAndMarkupsTree.SetDirty();
        }
    }
}
