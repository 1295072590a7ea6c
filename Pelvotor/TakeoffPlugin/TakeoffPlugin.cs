using System;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Autodesk.Pelvotor.TakeoffPlugin.ModelRefresh;
using Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using Autodesk.Pelvotor.TakeoffPlugin.QuantityTakeOff;
using Autodesk.Pelvotor.TakeoffPlugin.Comments;

namespace Autodesk.Pelvotor.TakeoffPlugin
{
    using LcOwDocument = PelvoTor.clr.LcOwDocument;
    #region EventWatcherPlugin

    [Plugin("TakeoffPlugin", "Pelvotor")]
    [PluginLicense("LICENSE_KEY_PLACEHOLDER")]
    public sealed class TakeoffPlugin : EventWatcherPlugin
    {
        #region Private Members
        /// <summary>
        /// Holds the model item count captured in OnModelsCollectionChanging; -1 means no snapshot
        /// is pending, so a later comparison cannot trigger an invalidation.
        /// </summary>
        private int m_collection_size = -1;
        private ModelRefreshStateWatcher m_watcher;
        private SelectRowEventWatcher m_select_row_event_watcher;
        /// <summary>
        /// True between ActiveSheetChanging and ActiveSheetChanged, so that model count drops
        /// caused by switching sheets are not treated as deleted models.
        /// </summary>
        private bool m_active_sheet_change = false;
        #endregion

        #region OnLoaded
        /// <summary>
        /// Only hooks the document-level events here; takeoff events are attached per document once
        /// the main document exists.
        /// </summary>
        public override void OnLoaded()
        {
            Options.DefineOptions();
            Application.MainDocumentChanged += OnMainDocumentChanged;
            Application.MainDocumentChanging += OnMainDocumentChanging;
        }

        #endregion

        #region OnMainDocumentChanging and OnMainDocumentChanged
        /// <summary>
        /// OnMainDocumentChanged
        /// </summary>
        /// <param name="sender">the value is ignored</param>
        /// <param name="args">the value is ignored</param>
        private void OnMainDocumentChanged(object sender, EventArgs args)
        {
            // The main document can be null while the application switches or closes documents, so
            // nothing is attached then.
            if (Application.MainDocument != null)
            {
                // The takeoff API is initialised once per document and torn down in
                // OnMainDocumentChanging before the next document arrives.
                if (!TakeoffImpl.IsApiInitialised())
                {
                    TakeoffImpl.InitialiseAPI(Application.MainDocument);
                }
                DocumentTakeoff takeoff = Application.MainDocument.GetTakeoff();
                if (takeoff != null)
                {
                    takeoff.Loaded += OnTakeoffLoaded;
                    takeoff.Unloading += OnTakeoffUnloading;
                }
            }
        }
        /// <summary>
        /// OnMainDocumentChanging
        /// </summary>
        /// <param name="sender">the value is ignored</param>
        /// <param name="args">the value is ignored</param>
        private void OnMainDocumentChanging(object sender, EventArgs args)
        {
            // Runs before the main document is replaced, so handlers are detached from the
            // outgoing document's takeoff and its API is terminated while it is still reachable.
            if (Application.MainDocument != null)
            {
                DocumentTakeoff takeoff = Application.MainDocument.GetTakeoff();
                if (takeoff != null)
                {
                    takeoff.Loaded -= OnTakeoffLoaded;
                    takeoff.Unloading -= OnTakeoffUnloading;
                }
                TakeoffImpl.TerminateAPI(Application.MainDocument);
            }
        }
        #endregion

        #region OnUnloading
        /// <summary>
        /// Detaches the same two document handlers added in OnLoaded and removes the options
        /// defined there.
        /// </summary>
        public override void OnUnloading()
        {
            Application.MainDocumentChanged -= OnMainDocumentChanged;
            Application.MainDocumentChanging -= OnMainDocumentChanging;
            Options.UndefineOptions();
        }

        #endregion

        #region OnTakeoffLoaded and OnTakeoffUnloading
        /// <summary>
        /// OnTakeoffLoaded
        /// </summary>
        /// <param name="sender">the value is ignored</param>
        /// <param name="e">the value is ignored</param>
        private void OnTakeoffLoaded(object sender, EventArgs e)
        {
            CommonUtilities.Initialize();
            // When this event is raised, check to see whether there are any GUIDs in the database for which the existing model is no longer able to provide
            // updated metadata - and change the refresh status of these items to "deleted items". If no Quantification worksheet was present when the model was
            // saved, then this will obviously have not happened during the INVALIDATE_REFRESH_STATUS operation that usually occurs when the model is saved.
            OnDatabaseLoadedInvalidateRefreshStatus();
            // A fresh watcher is created on every load and dropped on unload, so sheet changes,
            // appended files and updated files only invalidate refresh status while a takeoff
            // database is loaded.
            m_watcher = new ModelRefreshStateWatcher();
            LcOwDocument document = Application.MainDocument.State;
            m_watcher.BeginWatch(document, LcOpStatePart.eStatePartData);
            m_watcher.AddWatch(document.GetAppendFileEvent());
            m_watcher.AddWatch(document.GetUpdateFilesEvent());
            m_watcher.SheetChanged += OnSheetChanged;

            m_select_row_event_watcher = new SelectRowEventWatcher();
            m_select_row_event_watcher.BeginWatch(document, LcOpStatePart.eStatePartData);
            // Watches the takeoff configuration's select-row event on the same document state as
            // the refresh watcher.
            m_select_row_event_watcher.AddWatch(LcTkConfigManager.Instance.GetSelectRowEvent());

            // Every handler subscribed below has a matching unsubscribe in OnTakeoffUnloading;
            // keep the two lists in step or handlers will stack up across reloads.
            Application.MainDocument.Models.CollectionChanging += OnModelsCollectionChanging;
            Application.MainDocument.Models.CollectionChanged += OnModelsCollectionChanged;
            Application.MainDocument.ActiveSheetChanging += OnMainDocumentActiveSheetChanging;
            Application.MainDocument.ActiveSheetChanged += OnMainDocumentActiveSheetChanged;

            Application.MainDocument.DocumentInfo.Changed += OnDocumentInfoChanged;
            Application.MainDocument.SavedViewpoints.Changed += OnSavedViewpointsChanged;

            //If the current tool is the takeoff tool plugin, either activate its select markup mode or reset the active tool back to Pelvotor Select Tool
            if (Application.MainDocument.Tool.Value == Tool.CustomToolPlugin)
            {
                // An empty plugin id means no custom tool is identified, so the active tool is
                // left unchanged.
                string tool_plugin = Application.MainDocument.Tool.CustomToolPluginId;
                if (!string.IsNullOrEmpty(tool_plugin))
                {
                    ToolPluginRecord takeoff_toolplugin_record = Application.Plugins.FindPlugin(tool_plugin) as ToolPluginRecord;
                    if (takeoff_toolplugin_record != null)
                    {
                        if (takeoff_toolplugin_record.LoadedPlugin is TakeoffToolPlugin toolPlugin)
                        {
                            // Without a workbook view model the takeoff tool has no workbook to
                            // mark up against, so the tool is reset to the standard select tool.
                            if (TakeoffWorkbookWindowVM.Instance != null)
                            {
                                // Select markup mode is only restored on a 3D sheet; on any other
                                // sheet type the tool is reset to the standard select tool.
                                if (Application.MainDocument.ActiveSheetType == SheetType.Sheet3d)
                                {
                                    toolPlugin.SetMarkupMode(MarkupToolMode.Select, false, SwitchToolReason.Others);
                                }
                                else
                                {
                                    Takeoff2DMarkupUtility.ResetToolBackToPelvotorSelect(Application.MainDocument);
                                }
                            }
                            else
                            {
                                Takeoff2DMarkupUtility.ResetToolBackToPelvotorSelect(Application.MainDocument);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OnTakeoffUnloading
        /// </summary>
        /// <param name="sender">the value is ignored</param>
        /// <param name="e">the value is ignored</param>
        private void OnTakeoffUnloading(object sender, EventArgs e)
        {
            // Database utilities are terminated first, before the document event handlers are
            // detached.
            DatabaseUtilities.Terminate();
            Application.MainDocument.Models.CollectionChanging -= OnModelsCollectionChanging;
            Application.MainDocument.Models.CollectionChanged -= OnModelsCollectionChanged;
            Application.MainDocument.ActiveSheetChanging -= OnMainDocumentActiveSheetChanging;
            Application.MainDocument.ActiveSheetChanged -= OnMainDocumentActiveSheetChanged;
            Application.MainDocument.DocumentInfo.Changed -= OnDocumentInfoChanged;
            Application.MainDocument.SavedViewpoints.Changed -= OnSavedViewpointsChanged;

            if (m_watcher != null)
            {
                m_watcher.SheetChanged -= OnSheetChanged;
                m_watcher = null;
            }

            if (m_select_row_event_watcher != null)
            {
                m_select_row_event_watcher = null;
            }

            TakeoffToolPlugin takeoffTool = TakeoffToolPlugin.GetTakeoffToolPlugin();
            // Markup mode is only cleared when it is not already None, so an unload with the tool
            // idle does not switch tools.
            if ((takeoffTool != null) && (takeoffTool.GetMarkupMode() != MarkupToolMode.None))
            {
                takeoffTool.SetMarkupMode(MarkupToolMode.None, false, SwitchToolReason.Others);
            }
        }

        /// <summary>
        /// Walks saved viewpoint folders depth first and syncs only leaf viewpoints; groups
        /// themselves carry no synced value.
        /// </summary>
        private void TraverseSavedItem(SavedItem savedItem)
        {
            if (savedItem.IsGroup)
            {
                GroupItem gi = (GroupItem)savedItem;
                foreach (SavedItem si in gi.Children)
                {
                    TraverseSavedItem(si);
                }
            }
            else
            {
                TakeoffSavedViewpointsManager.SyncObjectSavedViewpointValue(savedItem);
            }
        }

        private void OnSavedViewpointsChanged(object sender, SavedItemChangedEventArgs e)
        {
            // With no model items loaded there are no takeoff objects whose viewpoint links need
            // syncing.
            if (CommonUtilities.GetModelItemSize() > 0)
            {
                // For an edit the changed viewpoint is taken from OldItem and synced on that
                // basis.
                SavedItem item = e.OldItem;
                if (e.Action == SavedItemChangedAction.Edit)
                {
                    TraverseSavedItem(item);
                }
            }
        }
        #endregion

        #region OnSheetChanged

        /// <summary>
        /// This function handles when the active sheet is changed.
        /// </summary>
        /// <param name="sender">the value is ignored</param>
        /// <param name="args">the value is ignored</param>
        private void OnSheetChanged(object sender, EventArgs args)
        {
            InvalidateModelRefreshStatus();
        }

        /// <summary>
        /// OnDatabaseLoadedInvalidateRefreshStatus.
        /// </summary>
        private void OnDatabaseLoadedInvalidateRefreshStatus()
        {
            InvalidateModelRefreshStatus();
        }

        /// <summary>
        /// OnModelsCollectionChanged.
        /// </summary>
        /// <param name="sender">the value is ignored</param>
        /// <param name="e">the value is ignored</param>
        private void OnModelsCollectionChanged(object sender, EventArgs e)
        {
            // Invalidates only when the count dropped since the snapshot taken in
            // OnModelsCollectionChanging, e.g. 5 before and 4 after, and not during a sheet
            // switch; additions never invalidate here.
            int size = CommonUtilities.GetModelItemSize();
            if ((size < m_collection_size) && (!m_active_sheet_change))
            {
                InvalidateModelRefreshStatus();
            }
            // Resets the snapshot so a CollectionChanged without a preceding CollectionChanging
            // compares against -1 and never invalidates.
            m_collection_size = -1;
        }

        /// <summary>
        /// OnModelsCollectionChanging.
        /// </summary>
        /// <param name="sender">the value is ignored</param>
        /// <param name="e">the value is ignored</param>
        private void OnModelsCollectionChanging(object sender, EventArgs e)
        {
            m_collection_size = CommonUtilities.GetModelItemSize();
        }

        /// <summary>
        /// OnDocumentInfoChanged.
        /// </summary>
        /// <param name="sender">the value is ignored</param>
        /// <param name="e">the change arguments</param>
        private void OnDocumentInfoChanged(object sender, SavedItemChangedEventArgs e)
        {
            // Only edits to document details invalidate refresh status; other actions are ignored.
            if (e.Action == SavedItemChangedAction.Edit)
            {
                InvalidateModelRefreshStatus();
            }
        }

        /// <summary>
        /// OnMainDocumentActiveSheetChanged.
        /// </summary>
        /// <param name="sender">the value is ignored</param>
        /// <param name="e">the value is ignored</param>
        private void OnMainDocumentActiveSheetChanged(object sender, EventArgs e)
        {
            m_active_sheet_change = false;
        }

        /// <summary>
        /// OnMainDocumentActiveSheetChanging.
        /// </summary>
        /// <param name="sender">the value is ignored</param>
        /// <param name="e">the value is ignored</param>
        private void OnMainDocumentActiveSheetChanging(object sender, EventArgs e)
        {
            m_active_sheet_change = true;
        }

        /// <summary>
        /// InvalidateModelRefreshStatus.
        /// </summary>
        private void InvalidateModelRefreshStatus()
        {
            // With no model items every database item would look deleted, so invalidation is
            // skipped.
            if (CommonUtilities.GetModelItemSize() <= 0)
            {
                return;
            }
            // The database is only written when it holds items in a changed or deleted refresh
            // state.
            if (ModelRefresh.ModelRefresh.ContainsChangedAndDeletedStatus())
            {
                DatabaseUtilities.DBExecute(connection =>
                {
                    new ModelRefresh.ModelRefresh().InvalidateRefreshStatus();
                    // The invalidation always commits; the localized string names the transaction.
                    return EndTransactionType.Commit;
                }, Application.Resources.TryGetString("TakeoffPlugin_Refresh_Invalidate_Status"));
            }
        }
        #endregion
    }
    #endregion
}
