/*
 * Keeps the takeoff workbook window's state and ties its parts to the document's lifecycle: two
 * navigator trees (items and resources), a details pane, an objects pane, the markup tools and the
 * hide and visibility toggles. A one-time singleton gate (Initialization, then Instance) creates
 * the object, and the constructor subscribes to both the document selection and the takeoff
 * selection. Initialize builds the two navigators once per connection. Each StartNewSession then
 * creates fresh panes, fills all four views from the connection and attaches TakeoffEvents
 * handlers, and ClearLastSession takes that session state down again. Database insert, delete,
 * update and change callbacks are passed to every navigator and pane in a fixed order. Initialize
 * must run before StartNewSession and the database callbacks, because they use the navigators it
 * creates.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Gui.Viewers;
using Autodesk.Pelvotor.TakeoffPlugin;
using Autodesk.Pelvotor.TakeoffPlugin.Controls;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D;
using Microsoft.Practices.Prism.Commands;
using Syncfusion.UI.Xaml.TreeGrid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Autodesk.Pelvotor.Api.Controls;
using System.Windows.Controls.Primitives;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    using DocumentCurrentSelection = Autodesk.Pelvotor.Api.Selection;
    /// <summary> ViewModel for workbook */
    public partial class TakeoffWorkbookWindowVM : TakeoffPanelBaseVM
    {
        #region Common

        private bool m_is_markup_filter_checked = false;
        private bool m_is_lock_visibility = false;
        private bool m_is_unlock_visibility = false;
        private bool m_is_background_cleanup_checked = false;
        private bool m_is_item_view = false;
        private bool m_is_binding_to_selected_command = false;
        private bool m_is_item_or_step_resource = false; // when treeview type is Quantities, False -Item, True -CalcStunt
        private bool m_is_stepResource = false; // true -CalcStunt

        /// <summary>
        /// The item and resource navigators are created once in Initialize and outlive sessions.
        /// StartNewSession fills each from the connection, ClearLastSession clears it, and
        /// DisposeManaged detaches their SelectionChanged handlers.
        /// </summary>
        private WorkbookItemTreeVM m_item_navigator = null;
        private WorkbookItemTreeVM m_resource_navigator = null;
        private WorkbookItemTreeVM m_current_navigator = null;

        /// <summary>
        /// Both panes are replaced on every StartNewSession through the DetailsPane and ObjectsPane
        /// properties and set to null in ClearLastSession, so they hold no pane between a clear and
        /// the next session start.
        /// </summary>
        private WorkbookGridPaneBaseVM m_details_pane = null;
        private WorkbookObjectsPaneVM m_objects_pane = null;

        /// <summary>
        /// Prism DelegateCommand&lt;object&gt; fields. Bound controls re-query the enabled state
        /// when RaiseCanExecuteChanged is called, as AfterDatabaseChange does for the selection and
        /// delete commands after takeoff rows are removed.
        /// </summary>
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_switch_navigation_view;
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_query_catalog_status;
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_quantity_export;
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_import_catalog;
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_export_catalog;
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_hide_takeoff; // right button context menu, A
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_hide_others; // right button context menu, B
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_model_takeoff; // right button context menu, C
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_model_takeoff_to_root; // right button context menu, D
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_virtual_takeoff; // right button context menu, E
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_virtual_takeoff_to_new; // right button context menu,F
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_add_or_update_viewpoint; // right button context menu,G-> viewpoint
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_select_markup_for_navigator; // right button context menu,G-> select markup
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_select_model_item_for_navigator; // right button context menu, G-> select model item
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_select_model_item_for_toolbar; // toolbar select
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_all_select_takeoff; // right button context menu, I
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_reset_quantification_appearance; // right button context menu, J -> Quantification
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_reset_original_model_appearance; // right button context menu, J -> Original
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_analyze_changes; // right button context menu, K
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_clear_analysis_results; // right button context menu, L
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_update_selected_from_model; // right button context menu, M
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_remove_overrides_from_selected; // right button context menu, N
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_delete_selected_takeoff; // right button context menu, O
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_query_Update_command_status;
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_query_Export_command_status;
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_select_row;
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_context_menu_opening;

        /// <summary>
        /// ClearLastSession sets this to true while it resets IsTakeoffHidden and IsOthersHidden
        /// and clears the hidden-item collections, and sets it back to false once that reset is
        /// done.
        /// </summary>
        private bool m_is_internal_check_uncheck = false;
        private bool m_suppress_warning_dialog = false;
        private ICommand m_grid_tree_drop_command = null;
        private ICommand m_grid_tree_dragover_command = null;

        /// <summary>
        /// Commands for the 2D markup drawing, filtering, visibility-lock and cleanup tools on the
        /// workbook toolbar.
        /// </summary>
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_markup_select;
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_markup_polyline;
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_markup_rect_polyline;
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_markup_polygon;
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_markup_rect_polygon;
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_markup_polygon_backout;
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_markup_rect_polygon_backout;
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_markup_count;
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_markup_add_vertex;
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_markup_erase;
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_markup_filter;
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_markup_no_filter;
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_markup_lock_item_markup_visibility;
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_markup_quick_pick;
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_markup_bucket;
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_markup_auto_poly;
        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_background_cleanup;

        /// <summary>
        /// The plain polyline, polygon and polygon-backout tool flags start true, and their
        /// rectangle variants below start false.
        /// </summary>
        bool m_is_polyline_tool = true;
        bool m_is_polygon_tool = true;
        bool m_is_polygon_backout_tool = true;

        bool m_is_rect_polyline_tool = false;
        bool m_is_rect_polygon_tool = false;
        bool m_is_rect_backout_tool = false;
        #endregion

        #region Project_Setup
        /// <summary>
        /// This field is static, so the project setup dialog view model belongs to the type rather
        /// than to one window instance.
        /// </summary>
        private static ProjectSetupWindowVM m_project_setup_dialog = null;
        private ModalDialogHost m_setup_dialog_host = null;

        Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_setup_command;
        #endregion

        #region Utilities

        /// <summary>
        /// Both selection objects are subscribed to in the constructor and unsubscribed from in
        /// DisposeManaged.
        /// </summary>
        private TakeoffSelection m_take_off_selection = null;
        private DocumentCurrentSelection m_document_selection = null;

        private bool m_is_cell_enable = false;
        private System.Data.DataRow m_focused_row = null;
        private string m_focused_column_name = null;
        private string m_focused_cell_value = null;
        private WorkbookGridPaneBaseVM m_activated_pane = null;

        private MarkedCellsInfo m_marked_cells = null;
        private string m_serialized_copied_string = null;

        private bool m_is_objexts_pane_focused = false;

        /// <summary>
        /// The enum value made from -1 is the table given to m_last_selection when it is created in
        /// Initialize and when it is reset in ClearLastSession.
        /// </summary>
        private const LcTkTableEnum NoTable = (LcTkTableEnum)(-1);

        /// <summary>
        /// Created in Initialize with a null selection and NoTable, and updated back to that pair
        /// in ClearLastSession rather than replaced.
        /// </summary>
        private LastSelection m_last_selection;
        private bool m_own_disable_undo = false;
        private MarkupToolMode m_last_sheet_markup_tool_mode;
        private DelayAction m_delay_action = null;
        /// <summary>
        /// StartNewSession passes this set to the item tree builder only after
        /// OnStartNewSessionToLoadMarkupFilterAndLockItemVisibility has run.
        /// </summary>
        private HashSet<Guid> m_lock_visibility_items = null;
        /// <summary>
        /// Allocated once in Initialize and emptied, not replaced, in ClearLastSession.
        /// </summary>
        private List<Guid> m_sheet_ids_with_correct_scale = null;

        #endregion

        #region Singleton
        /// <summary>
        /// The gate flag and the single instance are both static, so Instance returns the same
        /// object wherever it is read.
        /// </summary>
        private static bool m_is_initialize = false;
        private static TakeoffWorkbookWindowVM m_instance = null;

        /// <summary> Initialize static instance */
        public static void Initialization()
        {
            // Arms the gate. No instance is created here; the next read of Instance creates it.
            IsInitialize = true;
        }

        /// <summary> Get the static instance */
        // Referred from the UI to get the singleton
        public static TakeoffWorkbookWindowVM Instance
        {
            get
            {
                // The instance is built only when none exists and the gate is armed, and the gate
                // is disarmed straight after. For example, before Initialization, Instance returns
                // null. After Initialization, the first read creates the object and later reads
                // return that same object.
                if (m_instance == null && IsInitialize)
                {
                    m_instance = new TakeoffWorkbookWindowVM();

                    IsInitialize = false;
                }
                return m_instance;
            }
        }

        /// <summary> Is static instance initialized */
        public static bool IsInitialize
        {
            get { return m_is_initialize; }
            private set
            {
                if (m_is_initialize != value)
                {
                    m_is_initialize = value;
                }
            }
        }
        #endregion

        #region Hide/Invert visibility

        /// <summary>
        /// These flags back the hide-takeoff and hide-others toggles. The constructor and
        /// ClearLastSession both set them to false.
        /// </summary>
        private bool m_is_takeoff_hidden = false;
        private bool m_is_others_hidden = false;
        private Dictionary<Guid, ModelItemCollection> m_hidden_model_items = null; // key is the guid corresponding to Takeoff row id, value the list of ModelItems generated by the takeoff

        #endregion

        /// <summary> Constructor, construct model and start handling events */
        private TakeoffWorkbookWindowVM() : base()
        {
            // Note: Takeoff selection changes also trigger a database change
            m_document_selection = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection;
            // The handler is removed again in DisposeManaged. The takeoff selection below is
            // handled the same way.
            m_document_selection.Changed += OnDocumentSelectionChanged;

            m_take_off_selection = DocTakeoff.CurrentSelection;
            m_take_off_selection.Changed += OnTakeoffSelectionChanged;

            m_is_takeoff_hidden = false;
            m_is_others_hidden = false;
        }

        #region implemented from the base class

        /// <summary> Handles HasSetUp change. Raises the <see cref="PropertyChanged"/> event for the HasSetUp and HasNotSetUp properties, and raise command's CanExecuteChanged. 
        /// <para>Null value of the <see cref="System.ComponentModel.PropertyChangedEventArgs.PropertyName"/> property is used to
        /// indicate that all  properties have changed.</para>
        /// </summary>
        /// <param name="sender">object sending the event.</param>
        /// <param name="args">argument for the event.</param>
        protected override void hasSetUpChanged(object sender, EventArgs args)
        {
            // Both setup-state names are raised, so bindings to either property re-read their
            // value.
            OnPropertyChanged(PropertyUtils.GetName(() => HasSetUp));
            OnPropertyChanged(PropertyUtils.GetName(() => HasNotSetUp));

            // Makes controls bound to SetupCommand re-query CanExecute, then refreshes markup tool
            // enablement and the lock-visibility state.
            SetupCommand.RaiseCanExecuteChanged();
            OnMarkupToolEnableChanged();
            OnLockItemMarkupVisibilityChanged();
        }

        /// <summary> Handles IsEnabled change. Raises the HasSetUp change handling. */
        public override void OnIsEnabledChanged()
        {
            base.OnIsEnabledChanged();

            // This method is the last link in a chain: OnHasModelChanged notifies IsEnabled and
            // calls OnIsEnabledChanged, which lands here, so a model change also refreshes setup,
            // markup tool and lock-visibility state.
            hasSetUpChanged(this, new EventArgs());
        }

        /// <summary> Handles HasModel change. Raises the <see cref="PropertyChanged"/> event for the IsEnabled property, and the IsEnabled change handling. */
        public override void OnHasModelChanged()
        {
            base.OnHasModelChanged();

            OnPropertyChanged(PropertyUtils.GetName(() => IsEnabled));

            OnIsEnabledChanged();
        }

        /// <summary> Clean up model. Un-handling event of the current selection changed. */
        protected override void DisposeManaged()
        {
            // Undoes the subscriptions made in the constructor and in Initialize before the base
            // class disposes.
            m_take_off_selection.Changed -= OnTakeoffSelectionChanged;
            m_document_selection.Changed -= OnDocumentSelectionChanged;

            m_item_navigator.SelectionChanged -= OnNavigatorSelectionChanged;
            m_resource_navigator.SelectionChanged -= OnNavigatorSelectionChanged;

            base.DisposeManaged();
        }

        /// <summary>Initialize data grids structure */
        protected override void Initialize()
        {
            // Note this is run once per session (connection load/create), not per document. When a document is loaded, connection properties should be reset

            #region TreeView grids
            // Item View
            ItemTreeBuilder item_tree_builder = new ItemTreeBuilder();
            // Set before the navigator is built, so the item tree structure is built with the
            // lock-markup-visibility refinement turned on.
            item_tree_builder.RefineLockMarkupVisibility = true;
            m_item_navigator = new WorkbookItemTreeVM(item_tree_builder);
            // The item tree builder is registered with the shared manager, so code outside this
            // class can reach the same builder instance.
            SharedItemTreeBuilderMgr.Manager.RegisterSharedItemTreeBuilder(item_tree_builder);
            // BuildStructure sets up the tree layout here, once. The rows are loaded per session
            // by FillData in StartNewSession.
            m_item_navigator.BuildStructure();
            m_item_navigator.SelectionChanged += OnNavigatorSelectionChanged;

            // Resource View
            m_resource_navigator = new WorkbookItemTreeVM(new WorkbookResourceTreeBuilder());
            m_resource_navigator.BuildStructure();
            m_resource_navigator.SelectionChanged += OnNavigatorSelectionChanged;
            #endregion

            IsItemView = true;
            // These containers are created only here, once per connection. ClearLastSession
            // empties them but keeps the same objects.
            m_hidden_model_items = new Dictionary<Guid, ModelItemCollection>();
            m_last_selection = new LastSelection(null, NoTable);
            m_own_disable_undo = false;
            m_last_sheet_markup_tool_mode = MarkupToolMode.None;
            m_sheet_ids_with_correct_scale = new List<System.Guid>();
            m_is_background_cleanup_checked = false;

        }

        /// <summary>Initialize data for a new takeoff takeoff_model document. */
        protected override void StartNewSession()
        {
            m_last_sheet_markup_tool_mode = MarkupToolMode.None;
            // New pane objects are made for every session, so handlers attached to a previous
            // session's panes do not carry over.
            DetailsPane = new WorkbookDetailsPaneVM();
            ObjectsPane = new WorkbookObjectsPaneVM();

            DetailsPane.SelectedCellChanged += OnSelectedCellChanged;
            ObjectsPane.SelectedCellChanged += OnSelectedCellChanged;
            ObjectsPane.SelectionChanged += OnObjectsPaneSelectionChanged;

            // m_connection comes from the base class. Both panes and both navigators are filled
            // from that same connection.
            DetailsPane.FillData(m_connection);
            ObjectsPane.FillData(m_connection);

            m_item_navigator.FillData(m_connection);
            m_resource_navigator.FillData(m_connection);

            OnStartNewSessionToLoadMarkupFilterAndLockItemVisibility();

            // The `as` cast skips the refinement if the builder is not an ItemTreeBuilder.
            // Initialize always supplies one for the item navigator.
            ItemTreeBuilder item_tree_builder = m_item_navigator.DataBuilder as ItemTreeBuilder;
            if (item_tree_builder != null)
            {
                item_tree_builder.RefineDataRowLockMarkupVisibility(m_lock_visibility_items);
            }

            // The markup manager is loaded here and cleared in ClearLastSession, so its contents
            // follow the session.
            TakeoffUIInstance.Instance.MarkupManager.Load();

            // Setup handlers for document
            m_item_navigator.GridTable.ColumnChanged += OnTreeTableColumnChanged;
            m_resource_navigator.GridTable.ColumnChanged += OnTreeTableColumnChanged;

            // These subscriptions connect this view model to the plugin-wide TakeoffEvents hub for
            // the duration of the session.
            TakeoffEvents.Instance.SingleSelectedItemOrGroupInWorkbookItemViewEvent += OnSingleSelectedItemOrGroupInWorkbookItemViewEvent;
            TakeoffEvents.Instance.Takeoff2DBeginMarkupCreationEvent += OnTakeoff2DBeginMarkupCreationEvent;
            TakeoffEvents.Instance.Takeoff2DMarkupCreatedEvent += OnTake2DMarkupCreatedEvent;
            TakeoffEvents.Instance.RequestStartDisableUndoEvent += OnRequestStartDisableUndoEvent;
            TakeoffEvents.Instance.RequestEndDisableUndoEvent += OnRequestEndDisableUndoEvent;
            TakeoffEvents.Instance.Takeoff2DMarkupRecieveDatabaseChangeEvent += OnTakeoff2DMarkupRecieveDatabaseChangeEvent;

            // sync select takeoff2DMarkupType for Bucket and polyline tools
            TakeoffEvents.Instance.Takeoff2DSelectedMarkupChangedEvent += OnTakeoff2DSelectedMarkupChangedEvent;
            TakeoffEvents.Instance.Takeoff2DMarkupSwtichToToolEvent += OnTakeoff2DMarkupSwtichToToolEvent;
            TakeoffEvents.Instance.Takeoff2DMarkupKeyDownSwtichToToolEvent += OnTakeoff2DMarkupKeyDownSwtichToToolEvent;
            TakeoffEvents.Instance.Takeoff2DMarkupToolIsEnabledEvent += OnTakeoff2DMarkupToolIsEnabledEvent;

            TakeoffEvents.Instance.Takeoff2DMarkupCreatedOrUpdatedByUndoRedoEvent += OnTakeoff2DMarkupCreatedOrUpdatedByUndoRedoEvent;
            TakeoffEvents.Instance.Takeoff2DMarkupAddTextToStatusBarEvent += OnTakeoff2DMarkupAddTextToStatusBarEvent;

            TakeoffEvents.Instance.NavigationTreeVMSelectedRowsChangedEvent += OnNavigationTreeVMSelectedRowsChangedEvent;

            TakeoffEvents.Instance.LockItemVisibilityEvent += OnLockItemVisibilityEvent;
            TakeoffEvents.Instance.UnlockItemVisibilityEvent += OnUnlockItemVisibilityEvent;
            TakeoffEvents.Instance.UnlockAllItemVisibilityEvent += OnUnlockAllItemVisibilityEvent;
            TakeoffEvents.Instance.RequestItemVisibilityEvent += OnRequestItemVisibilityEvent;
            TakeoffEvents.Instance.RequestDividetScaleTransformEvent += OnRequestSerializeCamerSpacePointsWithoutScaleTransformEvent;
            // Refreshes the markup tool state and enablement once every handler is attached and
            // the markup manager is loaded.
            OnMarkupToolChanged();
            OnMarkupToolEnableChanged();

            // The flag starts false and is reset to false in ClearLastSession, so this branch runs
            // when it was turned on after that reset, for example by the load call above. The
            // branch then re-notifies the binding and reapplies the markup visibility for the item
            // tree selection.
            if (IsMarkupFilterChecked)
            {
                OnPropertyChanged(PropertyUtils.GetName(() => IsMarkupFilterChecked)); // prop manual notify
                OnTakeoff2DMarkupVisibleAffectedByItemTreeSelection();
            }

            // Writes the field directly and then raises the notice itself, so the toggle shows
            // unchecked at every session start without going through the property's setter.
            m_is_background_cleanup_checked = false;
            OnPropertyChanged(PropertyUtils.GetName(() => IsBackgroundCleanupChecked));
        }

        /// <summary>Dispose data for a clear old takeoff takeoff_model document. */
        protected override void ClearLastSession()
        {
            // Ends any active markup tool before handlers are detached and the panes are dropped.
            EndMarkupTool(false);

            TakeoffEvents.Instance.RequestDividetScaleTransformEvent -= OnRequestSerializeCamerSpacePointsWithoutScaleTransformEvent;
            TakeoffEvents.Instance.LockItemVisibilityEvent -= OnLockItemVisibilityEvent;
            TakeoffEvents.Instance.UnlockItemVisibilityEvent -= OnUnlockItemVisibilityEvent;
            TakeoffEvents.Instance.UnlockAllItemVisibilityEvent -= OnUnlockAllItemVisibilityEvent;
            TakeoffEvents.Instance.RequestItemVisibilityEvent -= OnRequestItemVisibilityEvent;

            TakeoffEvents.Instance.NavigationTreeVMSelectedRowsChangedEvent -= OnNavigationTreeVMSelectedRowsChangedEvent;

            TakeoffEvents.Instance.Takeoff2DMarkupCreatedOrUpdatedByUndoRedoEvent -= OnTakeoff2DMarkupCreatedOrUpdatedByUndoRedoEvent;

            TakeoffEvents.Instance.Takeoff2DMarkupToolIsEnabledEvent -= OnTakeoff2DMarkupToolIsEnabledEvent;
            TakeoffEvents.Instance.Takeoff2DMarkupKeyDownSwtichToToolEvent -= OnTakeoff2DMarkupKeyDownSwtichToToolEvent;
            TakeoffEvents.Instance.Takeoff2DMarkupSwtichToToolEvent -= OnTakeoff2DMarkupSwtichToToolEvent;
            TakeoffEvents.Instance.Takeoff2DSelectedMarkupChangedEvent -= OnTakeoff2DSelectedMarkupChangedEvent;

            TakeoffEvents.Instance.Takeoff2DMarkupRecieveDatabaseChangeEvent -= OnTakeoff2DMarkupRecieveDatabaseChangeEvent;
            TakeoffEvents.Instance.RequestStartDisableUndoEvent -= OnRequestStartDisableUndoEvent;
            TakeoffEvents.Instance.RequestEndDisableUndoEvent -= OnRequestEndDisableUndoEvent;
            TakeoffEvents.Instance.Takeoff2DMarkupCreatedEvent -= OnTake2DMarkupCreatedEvent;
            TakeoffEvents.Instance.Takeoff2DBeginMarkupCreationEvent -= OnTakeoff2DBeginMarkupCreationEvent;

            TakeoffEvents.Instance.SingleSelectedItemOrGroupInWorkbookItemViewEvent -= OnSingleSelectedItemOrGroupInWorkbookItemViewEvent;

            // Detaches the column handlers attached in StartNewSession before the navigators clear
            // their session data.
            m_item_navigator.GridTable.ColumnChanged -= OnTreeTableColumnChanged;
            m_resource_navigator.GridTable.ColumnChanged -= OnTreeTableColumnChanged;

            m_item_navigator.ClearLastSession();
            m_resource_navigator.ClearLastSession();


            // take off the event firstly, if not using for statement, m_details_pane = null; is not works!
            if (DetailsPane != null)
            {
                DetailsPane.ClearLastSession();
                DetailsPane.SelectedCellChanged -= OnSelectedCellChanged;
                DetailsPane = null;
            }
            // The objects pane clears its shared cache and registered events before its session
            // data, and only then loses its handlers and reference.
            if (ObjectsPane != null)
            {
                ObjectsPane.ClearSharedCache();
                ObjectsPane.ClearRegisteredEvent();
                ObjectsPane.ClearLastSession();
                ObjectsPane.SelectedCellChanged -= OnSelectedCellChanged;
                ObjectsPane.SelectionChanged -= OnObjectsPaneSelectionChanged;
                ObjectsPane = null;
            }
            // Reset visibility toggle buttons
            m_is_internal_check_uncheck = true;
            IsTakeoffHidden = false;
            IsOthersHidden = false;

            // Empties each stored ModelItemCollection before the dictionary itself is cleared.
            foreach (var item in m_hidden_model_items.Values)
            {
                item.Clear();
            }

            m_hidden_model_items.Clear();
            m_last_selection.Update(null, NoTable);
            m_is_internal_check_uncheck = false;


            // Clears the markup manager loaded in StartNewSession and resets the remembered sheet
            // tool mode.
            TakeoffUIInstance.Instance.MarkupManager.Clear();
            m_last_sheet_markup_tool_mode = MarkupToolMode.None;

            // when using the command clear , it will not let the filter button check.( Check -> unckeck )

            IsMarkupFilterChecked = false;
            m_sheet_ids_with_correct_scale.Clear();
        }

        /// <summary>
        /// Respond to row insertion being reported from the DB
        /// Called from DocumentManager.OnDatabaseInsert
        /// </summary>
        /// <param name="rowId">row ID in the database</param>
        /// <param name="tableName">table ID in the database</param>
        protected override void OnDatabaseInsert(long rowId, LcTkTableEnum tableName)
        {
            // Fans one inserted row out to six receivers. For example, OnDatabaseInsert(42,
            // eTkTableQuantities) reaches the item builder, the resource builder, the details
            // pane's visibility provider and builder, and then the objects pane's visibility
            // provider and builder. Both panes must exist, so this runs only inside a session.
            m_item_navigator.DataBuilder.OnDatabaseInsert(rowId, tableName);
            m_resource_navigator.DataBuilder.OnDatabaseInsert(rowId, tableName);

            DetailsPane.VisibilityTableProvider.OnDatabaseInsert(rowId, tableName);
            DetailsPane.DataBuilder.OnDatabaseInsert(rowId, tableName);

            ObjectsPane.VisibilityTableProvider.OnDatabaseInsert(rowId, tableName);
            ObjectsPane.DataBuilder.OnDatabaseInsert(rowId, tableName);
        }

        /// <summary>
        /// Respond to row deletion being reported from the DB
        /// Called from DocumentManager.OnDatabaseDelete        
        /// </summary>
        /// <param name="rowId">row ID in the database</param>
        /// <param name="tableName">table ID in the database</param>
        protected override void OnDatabaseDelete(long rowId, LcTkTableEnum tableName)
        {
            // Same order as the insert path: navigators first, then each pane's visibility
            // provider before its data builder.
            m_item_navigator.DataBuilder.OnDatabaseDelete(rowId, tableName);
            m_resource_navigator.DataBuilder.OnDatabaseDelete(rowId, tableName);

            DetailsPane.VisibilityTableProvider.OnDatabaseDelete(rowId, tableName);
            DetailsPane.DataBuilder.OnDatabaseDelete(rowId, tableName);

            ObjectsPane.VisibilityTableProvider.OnDatabaseDelete(rowId, tableName);
            ObjectsPane.DataBuilder.OnDatabaseDelete(rowId, tableName);
        }

        /// <summary>
        /// Respond to row update being reported from the DB
        /// Called from DocumentManager.OnDatabaseUpdate
        /// </summary>
        /// <param name="rowId">row ID in the database</param>
        /// <param name="tableName">table ID in the database</param>
        protected override void OnDatabaseUpdate(long rowId, LcTkTableEnum tableName)
        {
            m_item_navigator.DataBuilder.OnDatabaseUpdate(rowId, tableName);
            m_resource_navigator.DataBuilder.OnDatabaseUpdate(rowId, tableName);

            DetailsPane.VisibilityTableProvider.OnDatabaseUpdate(rowId, tableName);
            // IsViewModelInEditing is true only while each pane's data builder applies the update.
            // The visibility provider runs before that window opens.
            DetailsPane.VMStatusExchanger.IsViewModelInEditing = true;
            DetailsPane.DataBuilder.OnDatabaseUpdate(rowId, tableName);
            DetailsPane.VMStatusExchanger.IsViewModelInEditing = false;

            ObjectsPane.VisibilityTableProvider.OnDatabaseUpdate(rowId, tableName);
            ObjectsPane.VMStatusExchanger.IsViewModelInEditing = true;
            ObjectsPane.DataBuilder.OnDatabaseUpdate(rowId, tableName);
            ObjectsPane.VMStatusExchanger.IsViewModelInEditing = false;
        }

        /// <summary>
        /// Force the global formula bar to update
        /// </summary>
        protected override void AfterUpdateFromDatabaseChanges()
        {
            // Refreshes the formula bar, lets the objects table builder finish single-row inserts,
            // and then drops the objects pane's selected-cell session.
            UpdateFormulaBar();

            (ObjectsPane.DataBuilder as WorkbookObjectsTableBuilder).AfterInsertSingleRowFromDatabaseChanges();

            ObjectsPane.ClearSelectedDataCellsSession();
        }

        /// <summary>
        ///      OnDatabaseChanged Event handling, invalidate view and re-apply the default items filter
        /// </summary>
        /// <param name="args">database changed event argument</param>
        protected override void BeforeDatabaseChange(DatabaseChangedEventList args)
        {
            // Every one of the four caches is told about the change before any navigator or pane
            // handles BeforeDatabaseChange.
            m_item_navigator.DataBuilder.DBCache.OnDatabaseChanged();
            m_resource_navigator.DataBuilder.DBCache.OnDatabaseChanged();

            DetailsPane.DataBuilder.DBCache.OnDatabaseChanged();

            ObjectsPane.DataBuilder.DBCache.OnDatabaseChanged();

            m_item_navigator.BeforeDatabaseChange(args);
            m_resource_navigator.BeforeDatabaseChange(args);

            DetailsPane.BeforeDatabaseChange(args);
            ObjectsPane.BeforeDatabaseChange(args);
        }

        /// <summary>
        ///      OnDatabaseChanged Event handling, invalidate view and re-apply the default items filter
        /// </summary>
        /// <param name="args">database changed event argument</param>
        protected override void AfterDatabaseChange(DatabaseChangedEventList args)
        {
            // The views handle the change first. The scan below then decides whether command
            // states and the inverted hiding need refreshing.
            m_item_navigator.AfterDatabaseChange(args);
            m_resource_navigator.AfterDatabaseChange(args);

            DetailsPane.AfterDatabaseChange(args);
            ObjectsPane.AfterDatabaseChange(args);

            bool item_deleted = false;

            // The scan stops at the first deleted row or removed reference in the Quantities
            // table. For example, with changes [update Quantities, DeletedRow Resources,
            // RemoveReference Quantities], item_deleted becomes true at the third change.
            foreach (TakeoffDatabaseChange change in args.Changes)
            {
                LcTkTableEnum tableType = change.TableType;

                if (change.ChangedType == DatabaseChangeTypes.DeletedRow || change.ChangedType == DatabaseChangeTypes.RemoveReference)
                {
                    if (tableType == LcTkTableEnum.eTkTableQuantities)
                    {
                        item_deleted = true;
                        break;
                    }
                }
            }

            if (item_deleted)
            {
                // Re-queries the commands whose availability depends on which takeoff items exist.
                SelectModelItemForNavigationPane.RaiseCanExecuteChanged();
                SelectAllTakeoffs.RaiseCanExecuteChanged();
                DeleteSelectedTakeoff.RaiseCanExecuteChanged();
            }

            // Takeoff item have been deleted, reset hidden flag and restore visibility for hidden others
            if (item_deleted && Instance.IsOthersHidden)
            {
                // restore for delete all the model item hidden
                List<ModelItem> item_collection = new List<ModelItem>();
                // Unhides the previously inverted set first, so items that are no longer taken off
                // are not left hidden.
                HiddenModelItemsByInvert.CopyTo(item_collection);
                TakeoffUtilities.SetModelItemsHidden(item_collection, false);

                // Refresh the invert Hidden
                List<Guid> copied_item_guids = DatabaseUtilities.SelectAllTakeoffGuids();
                // Finds the model items of every remaining takeoff GUID and unhides them.
                // Inverting that collection against the main document then yields every other
                // item, and those are hidden.
                IEnumerable<ModelItem> taken_off_items = TakeoffUtilities.FindModelItemsbyGUIDs(copied_item_guids);
                ModelItemCollection temp_hidden_item_collection = new ModelItemCollection();
                temp_hidden_item_collection.AddRange(taken_off_items);
                TakeoffUtilities.SetModelItemsHidden(temp_hidden_item_collection, false);

                temp_hidden_item_collection.Invert(Autodesk.Pelvotor.Api.Application.MainDocument);
                TakeoffUtilities.SetModelItemsHidden(temp_hidden_item_collection, true);

                // save the current items that had been hidden
                HiddenModelItemsByInvert.Clear();
                HiddenModelItemsByInvert.AddRange(temp_hidden_item_collection);
            }
        }

        /// <summary>
        /// Begin a transation
        /// Release any cache memory
        /// </summary>
        protected override void OnDatabaseTransactionBeginning()
        {
            // Only the four database caches are told that a transaction is starting. The
            // navigators and panes themselves receive nothing here.
            m_item_navigator.DataBuilder.DBCache.OnDatabaseTransactionBeginning();
            m_resource_navigator.DataBuilder.DBCache.OnDatabaseTransactionBeginning();

            DetailsPane.DataBuilder.DBCache.OnDatabaseTransactionBeginning();

            ObjectsPane.DataBuilder.DBCache.OnDatabaseTransactionBeginning();
        }
        #endregion
    }
}
