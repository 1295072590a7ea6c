/*
 * Creates and runs the dockable selection sets pane through one shared instance. CreateControl
 * builds the pane and its view model. CreateDockWindow registers the dock window, a tree combo
 * command for picking a set and the save commands, and subscribes to selection set changes and
 * comment-found notifications; DestroyDockWindow drops the change subscription and stops the
 * notifications. Picking a set in the combo replaces the current selection inside a transaction,
 * and m_ui_selection keeps that from rebuilding the combo's tree. The save commands bring the pane
 * forward and hand off to the view model's commands.
 */
using System;
using System.Windows;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Generic;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Microsoft.Practices.Prism.Commands;
using Autodesk.Pelvotor.Roamer.Interop;
using Autodesk.Pelvotor.Roamer.UI.SelectionSets;
using Autodesk.Pelvotor.Roamer.SelectionSets.View;
using Application = Autodesk.Pelvotor.Api.Application;

namespace Autodesk.Pelvotor.Roamer.UI
{
    /// <summary>
    /// Class that holds the selection sets UI
    /// </summary>
    public class SelectionSetsPanelHolder : WPFControlCreator
    {
        /// <summary>
        /// Fixed identifier handed to CreateDockWindow for this pane.
        /// </summary>
        private readonly static Guid Id = Guid.Parse("E9997CA9-0348-5220-ABB7-A590469FC262");

        private TreeComboCommand m_tree_combo_cmd;
        /// <summary>
        /// Declared before SaveSearch and SaveSelection, which need it because static fields are
        /// initialised in declaration order.
        /// </summary>
        public static readonly SelectionSetsPanelHolder Instance = new SelectionSetsPanelHolder();

        /// <summary>
        /// Execution goes to the shared instance, while the can-execute test is the view model's
        /// static check.
        /// </summary>
        public static readonly DelegateCommand SaveSearch = new DelegateCommand(Instance.DoSaveSearch, SelectionSetsPaneVM.CanSaveSearch);

        public static readonly DelegateCommand SaveSelection = new DelegateCommand(Instance.DoSaveSelection, SelectionSetsPaneVM.CanSaveSelection);

        /// <summary>
        /// True while a combo pick is changing the selection, so OnSelectionSetsChanged leaves the
        /// tree alone.
        /// </summary>
        private bool m_ui_selection = false;

        /// <summary>
        /// Set by CreateControl; the save handlers use it.
        /// </summary>
        private SelectionSetsPaneVM m_vm;

        /// <summary>
        /// Actual creation of the UI. This is called once per
        /// instance, so this is where you want to hook up
        /// necessary events or fill comboboxes etc.
        /// This is called by the base class CreateControlPane when
        /// its time to create the actual UI. The instance is parented
        /// in whichever way defined by CreateControlPane.
        /// </summary>
        /// <returns></returns>
        protected override FrameworkElement CreateControl()
        {
            m_vm = new SelectionSetsPaneVM();
            SelectionSetsPane control = new SelectionSetsPane();
            control.DataContext = m_vm;
            return control;
        }

        public override void CreateDockWindow(NWForm mainWin)
        {
            base.CreateDockWindow(mainWin);
            // Registers the dock window under Id; both save command definitions below reuse the
            // static DelegateCommand objects.
            Initialise(mainWin.CreateDockWindow(this, UIStrings.SelectionSetsTitle, "SelectionSets", SelectionSetsPanelHolder.Id, false, true));
            ((IHelp)this.DockWindow).HelpID = "dlg_SelectionSetsDockPane.Pelvotor";
            TreeComboCommandDefinition def = new TreeComboCommandDefinition("SelectionSetsTreeCombo.Pelvotor");
            this.m_tree_combo_cmd = CommandManager.AddCommand("WPFCommands", def) as TreeComboCommand;
            this.m_tree_combo_cmd.ExecuteHandler = new TreeComboCommandExecuteHandler(this.SetsTreeComboOnExecute);
            this.m_tree_combo_cmd.CanExecuteHandler = new TreeComboCommandCanExecuteHandler(this.SetsTreeComboCanExecute);
            ExecuteCommandDefinition def2 = new ExecuteCommandDefinition("SelectionSetsSaveCommand.Pelvotor", SelectionSetsPanelHolder.SaveSelection);
            CommandManager.AddCommand("WPFCommands", def2);
            ExecuteCommandDefinition def3 = new ExecuteCommandDefinition("SearchSetsSaveCommand.Pelvotor", SelectionSetsPanelHolder.SaveSearch);
            CommandManager.AddCommand("WPFCommands", def3);

            // Subscribed here and removed in DestroyDockWindow with an equal delegate, which
            // matches because delegates compare by target and method.
            Application.MainDocument.SelectionSets.Changed += new EventHandler<SavedItemChangedEventArgs>(this.OnSelectionSetsChanged);
            SelectionSetCommentFoundNotify.Initialise();
            SelectionSetCommentFoundNotify.FoundComment += new EventHandler<SelectionSetsFoundCommentNotifyEventArgs>(SelectionSetCommentFoundNotify_FoundComment);
        }

        protected override void DestroyDockWindow()
        {
            Application.MainDocument.SelectionSets.Changed -= new EventHandler<SavedItemChangedEventArgs>(this.OnSelectionSetsChanged);
            SelectionSetCommentFoundNotify.Terminate();
            base.DestroyDockWindow();
        }

        /// <summary>
        /// The save button was pressed, so notify the VM
        /// </summary>
        private void DoSaveSearch()
        {
            // Runs the view model's command only after the pane has been enabled and activated.
            Enabled = true;
            DockWindow.Activate();
            m_vm.SaveSearch.Execute(null);
        }

        private void DoSaveSelection()
        {
            Enabled = true;
            DockWindow.Activate();
            m_vm.SaveSelection.Execute(null);
        }

        private void SelectionSetCommentFoundNotify_FoundComment(object sender, SelectionSetsFoundCommentNotifyEventArgs e)
        {
            bool notify_vm = m_vm == null;
            // Enables and activates the pane whenever a comment is found.
            Enabled = true;
            DockWindow.Activate();
            if (notify_vm)
            {
                m_vm?.FoundCommentRaised(sender, e);

                SelectItemsInSelectionSet(e.Item);
            }
        }

        /// <summary>
        /// Sets combo on execute
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="e"></param>
        private void SetsTreeComboOnExecute(TreeComboCommand cmd, TreeComboCommandEventArgs e)
        {
            if (cmd == null) return;
            SelectionSetTreeIterator iterator = e.NewValue as SelectionSetTreeIterator;
            if (iterator != null)
            {
                // Set before the transaction and cleared in finally, even if selection throws or
                // returns early.
                m_ui_selection = true;
                try
                {
                    using (Transaction t = Application.MainDocument.BeginTransaction(string.Empty))
                    {
                        // Returning here leaves the using block without Commit when the set yields
                        // no selection source.
                        if (!SelectItemsInSelectionSet(iterator.SavedItem))
                            return;
                        t.Commit();
                    }
                }
                finally
                {
                    m_ui_selection = false;
                }
            }
        }

        private bool SelectItemsInSelectionSet(SavedItem item)
        {
            if (item == null) return false;
            // A null item or a missing selection source returns false with the current selection
            // unchanged.
            SelectionSource item_source = Application.MainDocument.SelectionSets.CreateSelectionSource(item);
            if (item_source == null) return false;

            SelectionSourceCollection items = new SelectionSourceCollection();
            items.Add(item_source);
            // Replaces the current selection with the items of this one set.
            Application.MainDocument.CurrentSelection.CopyFrom(items);
            return true;
        }

        /// <summary>
        /// Sets combo can execute
        /// </summary>
        /// <param name="cmd"></param>
        private void SetsTreeComboCanExecute(TreeComboCommand cmd)
        {
            if (cmd == null) return;
            // Clears the displayed choice each time and keeps the combo always enabled.
            cmd.SelectedItem = null;
            cmd.Enabled = true;
        }

        private void OnSelectionSetsChanged(object sender, EventArgs e)
        {
            // Changes made while a combo pick is in progress don't reset the tree.
            if (!m_ui_selection)
                this.RebuildTreeIterator();
        }

        private void RebuildTreeIterator()
        {
            // Resets the combo to the root of all selection sets so it reflects the current sets.
            m_tree_combo_cmd.TreeIterator = SelectionSetTreeIterator.SelectionSetsRoot;
        }
    }
}
