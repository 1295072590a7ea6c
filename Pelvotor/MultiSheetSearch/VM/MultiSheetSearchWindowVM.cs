/*
 * Drives a search pane that finds, across the main document's sheets, every sheet holding an item
 * matching the single current selection. DoAssociation reads the selection, sets the name and icon
 * shown for it, and calls BuildFindResultsList. That method sorts the document's sheets into
 * matching results (FindResultItems) and sheets not yet converted for search (m_prepare_sheets).
 * Document change events clear or rebuild these lists; while the pane is hidden they only set
 * m_ui_need_update, so a later UpdateSearch reruns DoAssociation. PrepareAllCommand converts the
 * pending sheets and searches again, and ViewSheetCommand or DoubleClickCommand shows the match in
 * the chosen sheet.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;

using Microsoft.Practices.Prism.Commands;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.MultiSheetSearch.VM
{
    using LcOpState = PelvoTor.clr.LcOpState;
    public class MultiSheetSearchWindowVM : BaseVM
    {
        /// <summary>
        /// The handler added here stays attached until DisposeManaged removes it; the removal works
        /// because a new delegate to the same instance method compares equal.
        /// </summary>
        public MultiSheetSearchWindowVM() : base("MultiSheetSearchWindowVM")
        {
            FindResultItems = new ObservableCollection<SheetListItemVM>();
            m_prepare_sheets = new ObservableCollection<SheetInfo>();

            Application.MainDocument.DocumentInfo.Changed += new EventHandler<SavedItemChangedEventArgs>(OnDocumentChanged);
        }

        /// <summary>
        /// Needs exactly one selected item; zero or several selected items reset the pane through
        /// ClearWindow. Both branches end by clearing m_ui_need_update, so UpdateSearch does
        /// nothing until another change arrives while the pane is hidden.
        /// </summary>
        public void DoAssociation()
        {
            if (Application.MainDocument.CurrentSelection.SelectedItems.Count == 1)
            {
                HasFindItem = true;

                // Get current find item to do search
                m_current_find_item = Application.MainDocument.CurrentSelection.SelectedItems[0];

                // Update find item name and icon in the GUI
                if (string.IsNullOrEmpty(m_current_find_item.DisplayName))
                    FindItemName = m_current_find_item.ClassDisplayName;
                else
                    FindItemName = m_current_find_item.DisplayName;

                // The tree icon for the item's path is mapped by SelectionTreeUtils to an image
                // path string that the view binds to.
                LcOpSelectionTreeInterfaceIcon selection_tree_icon = LcOpStdSelectionTreeInterface.GetIconForPath((
                    LcOpState)Application.MainDocument.State, m_current_find_item);

                FindItemIcon = SelectionTreeUtils.FindItemIcon(selection_tree_icon);

                BuildFindResultsList(m_current_find_item);

                // Update the status label
                if (HasPrepareItems)
                {
                    PrepareStatusLabel = MultiSheetSearchPane.MyPlugin.TryGetString("Need_Prepare_For_Search");
                    PrepareStatusIcon = "/pelvotor.roamer.plugin;component/resources/images/multi-sheet-search_preparestatus.png";
                }
                else
                {
                    PrepareStatusLabel = MultiSheetSearchPane.MyPlugin.TryGetString("All_Searched");
                    PrepareStatusIcon = "/pelvotor.roamer.plugin;component/resources/images/multi-sheet-search_preparedall.png";
                }
            }
            else
            {
                ClearWindow();
            }

            m_ui_need_update = false;
        }

        /// <summary>
        /// m_ui_need_update is set only in OnDocumentChanged while the pane is hidden, so this is a
        /// no-op unless the document changed out of view.
        /// </summary>
        public void UpdateSearch()
        {
            if (m_ui_need_update)
                DoAssociation();
        }

        #region Public_Properties
        /// <summary>
        /// The getter falls back to the empty-search image while no icon has been set. The setter
        /// raises PropertyChanged only when the string really changes, and String.Equals also copes
        /// with null on either side.
        /// </summary>
        public string FindItemIcon
        {
            get
            {
                if (string.IsNullOrEmpty(m_find_item_icon))
                    return "/pelvotor.roamer.plugin;component/resources/images/multi-sheet-search_empty.png";

                return m_find_item_icon;
            }

            private set
            {
                if (String.Equals(m_find_item_icon, value) == false)
                {
                    m_find_item_icon = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => FindItemIcon));
                }
            }
        }

        public string FindItemName
        {
            get
            {
                // With no name set, the getter returns the localized "no item selected" text.
                if (string.IsNullOrEmpty(m_find_item_name))
                    return MultiSheetSearchPane.MyPlugin.TryGetString("No_Item_Selected");

                return m_find_item_name;
            }

            private set
            {
                if (String.Equals(m_find_item_name, value) == false)
                {
                    m_find_item_name = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => FindItemName));
                }
            }
        }

        public string PrepareStatusIcon
        {
            get
            {
                // Stays null until DoAssociation or ClearWindow first assigns it.
                return m_prepare_status_icon;
            }

            private set
            {
                if (String.Equals(m_prepare_status_icon, value) == false)
                {
                    m_prepare_status_icon = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => PrepareStatusIcon));
                }
            }
        }

        public string PrepareStatusLabel
        {
            get
            {
                return m_prepare_status_label;
            }

            private set
            {
                if (String.Equals(m_prepare_status_label, value) == false)
                {
                    m_prepare_status_label = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => PrepareStatusLabel));
                }
            }
        }

        /// <summary>
        /// An auto-property with no change notification, so a bound view is not told when it flips.
        /// </summary>
        public bool HasFindItem { get; private set; }
        /// <summary>
        /// Changing this re-evaluates PrepareAllCommand, whose can-execute predicate returns this
        /// value.
        /// </summary>
        public bool HasPrepareItems
        {
            get
            {
                return m_has_prepare_items;
            }

            private set
            {
                if (m_has_prepare_items != value)
                {
                    m_has_prepare_items = value;
                    PrepareAllCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// The public setter lets the view bind the list selection, and every change re-evaluates
        /// ViewSheetCommand, which needs a selected row.
        /// </summary>
        public SheetListItemVM SelectedItem 
        {
            get
            {
                return m_selected_sheet_item;
            }

            set
            {
                if (m_selected_sheet_item != value)
                {
                    m_selected_sheet_item = value;
                    ViewSheetCommand.RaiseCanExecuteChanged();
                }
            }
        }
        #endregion

        #region Command
        /// <summary>
        /// Built lazily on first access. It runs only while HasPrepareItems is true.
        /// </summary>
        public DelegateCommand<object> PrepareAllCommand
        {
            get
            {
                if (m_prepare_all_command == null)
                {
                    m_prepare_all_command = new DelegateCommand<object>(
                        o => { this.PrepareAllSheets(); }
                        , o => { return HasPrepareItems; }
                    );
                }
                return m_prepare_all_command;
            }
        }

        public DelegateCommand<object> ViewSheetCommand
        {
            get
            {
                if (m_view_sheet_command == null)
                {
                    m_view_sheet_command = new DelegateCommand<object>(
                        o => { this.ViewSelectedSheet(); }
                        , o => { return SelectedItem != null; }
                    );
                }
                return m_view_sheet_command;
            }
        }

        /// <summary>
        /// Has no can-execute predicate, so it is always enabled; ViewSelectedSheet itself returns
        /// early when no row is selected.
        /// </summary>
        public DelegateCommand<object> DoubleClickCommand
        {
            get
            {
                if (m_double_click_command == null)
                {
                    m_double_click_command = new DelegateCommand<object>(
                        o => { this.ViewSelectedSheet(); }
                    );
                }
                return m_double_click_command;
            }
        }
        #endregion

        protected override void DisposeManaged()
        {
            base.DisposeManaged();

            // Both are checked for null because disposal may happen when the main document or its
            // info is already gone.
            if (Application.MainDocument != null && Application.MainDocument.DocumentInfo != null)
            {
                Application.MainDocument.DocumentInfo.Changed -= new EventHandler<SavedItemChangedEventArgs>(OnDocumentChanged);
            }
        }

        #region Private_Methods
        /// <summary>
        /// While the plugin is null or hidden, the event is only noted for UpdateSearch. Cleared,
        /// Removed, Imported and Reloaded all reset the pane. An edit whose parts equal
        /// PropertyValues rebuilds from the remembered find item rather than the current selection,
        /// because the selection may have moved in other panes. Every other action is ignored.
        /// </summary>
        private void OnDocumentChanged(object sender, SavedItemChangedEventArgs args)
        {
            if (MultiSheetSearchPane.MyPlugin == null ||
                (MultiSheetSearchPane.MyPlugin != null && 
                MultiSheetSearchPane.MyPlugin.Visible == false))
            {
                m_ui_need_update = true;
                return;
            }

            switch(args.Action) 
            {
                case SavedItemChangedAction.Cleared:
                    {
                        ClearWindow();
                        break;
                    }

                case SavedItemChangedAction.Removed:
                    {
                        ClearWindow();
                        break;
                    }

                case SavedItemChangedAction.Imported:
                    {
                        ClearWindow();
                        break;
                    }

                // Check if the sheets change its state from 2D to 3D 
                // 3D sheets data may be update after the file reloaded.
                case SavedItemChangedAction.Reloaded:
                    {
                        ClearWindow();
                        break;
                    }

                case SavedItemChangedAction.Edited:
                    {
                        if (args.EditedParts == SavedItemParts.PropertyValues)
                        {
                            // The sheets data may be updated state.
                            // If so, rebuild search list here because cur selection
                            // may be changed in the other panes.
                            if (m_current_find_item != null)
                            {
                                BuildFindResultsList(m_current_find_item);
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Returns without touching the earlier results when the item is null, when DocumentInfo is
        /// not a DocumentInfo, or when there are no sheets. Example: sheets A (converted, matches),
        /// B (converted, no match) and C (not converted) give FindResultItems = [A],
        /// m_prepare_sheets = [C] and HasPrepareItems = true.
        /// </summary>
        private void BuildFindResultsList(ModelItem selectedItem)
        {
            if (selectedItem == null)
                return;

            // The as cast yields null when the main document's info is of another type, which the
            // next check treats like an empty document.
            DocumentInfo docInfo = Application.MainDocument.DocumentInfo as DocumentInfo;

            // reset data if either no sheets or if DocumentInfo is recycled
            if (docInfo == null ||
                (docInfo != null && docInfo.Children.Count == 0))
                return;

            // Clearing first keeps repeated rebuilds from adding the same sheets twice.
            ClearSearchResult();

            // try to find find item from available sheets.
            // it may take a long time.
            foreach (SheetInfo sheet in docInfo.Children)
            {
                if (sheet.CheckIsConvertedForSearch())
                {
                    if (sheet.ContainsMatchingItem(selectedItem))
                    {
                        SheetListItemVM list_item = new SheetListItemVM(sheet);
                        if (list_item != null)
                            FindResultItems.Add(list_item);
                    }
                }
                else
                {
                    HasPrepareItems = true;

                    // record unsearched items
                    m_prepare_sheets.Add(sheet);
                }
            }
        }

        /// <summary>
        /// Setting HasPrepareItems to false raises CanExecuteChanged only if it was true before.
        /// </summary>
        private void ClearSearchResult()
        {
            m_prepare_sheets.Clear();
            FindResultItems.Clear();
            HasPrepareItems = false;
        }

        /// <summary>
        /// Reads localized text through MultiSheetSearchPane.MyPlugin, so the plugin must exist
        /// when this runs.
        /// </summary>
        private void ClearWindow()
        {
            ClearSearchResult();

            m_current_find_item = null;
            FindItemIcon = "/pelvotor.roamer.plugin;component/resources/images/multi-sheet-search_empty.png";
            FindItemName = MultiSheetSearchPane.MyPlugin.TryGetString("No_Item_Selected");
            PrepareStatusLabel = "";
            PrepareStatusIcon = "";
            HasFindItem = false;
        }

        /// <summary>
        /// Does nothing when no unconverted sheets were recorded.
        /// </summary>
        private void PrepareAllSheets()
        {
            if (m_prepare_sheets != null && m_prepare_sheets.Count > 0)
            {
                Progress progress = Application.BeginProgress(MultiSheetSearchPane.MyPlugin.TryGetString("ConvertSheets"));

                int i = 0;
                foreach(SheetInfo sheet in m_prepare_sheets)
                {
                    // Each call asks for the share of the sheets still left. With 4 pending sheets
                    // the fractions are 1/4, 1/3, 1/2 and 1.
                    progress.BeginSubOperation(1.0 / (m_prepare_sheets.Count - i), sheet.DisplayName);
                    Application.MainDocument.TryConvertSheet(sheet.Id);
                    progress.EndSubOperation();

                    // Cancellation is checked after EndSubOperation, so the sheet being converted
                    // finishes before the loop stops.
                    if (progress.IsCanceled)
                        break;

                    ++i;
                }

                // Runs after a full pass and after a cancel alike, so every BeginProgress is
                // paired with an end.
                Application.EndProgress();

                // re-search with update data
                DoAssociation();
            }
        }

        private void ViewSelectedSheet()
        {
            if (SelectedItem == null)
                return;

            // Does nothing when the chosen sheet is already active or no find item is remembered.
            if (!String.Equals(Application.MainDocument.ActiveSheet.Id, SelectedItem.ID) &&
                m_current_find_item != null)
            {
                Application.MainDocument.ShowMatchingItemInSheet(SelectedItem.ID, m_current_find_item);

                // synk to show find result in the 3D view
                ToggleCommand selected_cmd = CommandManager.FindCommand("RoamerGUI_VIEW_SELECTED") as ToggleCommand;
                if (selected_cmd != null)
                {
                    selected_cmd.Execute(selected_cmd, LcUCIPExecutionContext.lcUIP_CmdMouse);
                }
            }
        }
        #endregion

        #region Private_Members
        private DelegateCommand<object> m_prepare_all_command = null;
        private DelegateCommand<object> m_view_sheet_command = null;
        private DelegateCommand<object> m_double_click_command = null;
        
        /// <summary>
        /// Holds the unconverted sheets from the last scan; PrepareAllSheets consumes them and
        /// ClearSearchResult empties them.
        /// </summary>
        private ObservableCollection<SheetInfo> m_prepare_sheets { get; set; }
        private SheetListItemVM m_selected_sheet_item = null;
        private string m_find_item_icon;
        private string m_find_item_name;
        private string m_prepare_status_label;
        private string m_prepare_status_icon;
        private bool m_ui_need_update;
        private bool m_has_prepare_items;
        /// <summary>
        /// The item from the last successful association. The Edited-event rebuild and
        /// ViewSelectedSheet reuse it, and ClearWindow sets it back to null.
        /// </summary>
        private ModelItem m_current_find_item;
        #endregion

        /// <summary>
        /// Cleared and refilled in place, so a view bound to it receives Clear and Add
        /// notifications instead of a new collection.
        /// </summary>
        public ObservableCollection<SheetListItemVM> FindResultItems { get; set; }
    }
}
