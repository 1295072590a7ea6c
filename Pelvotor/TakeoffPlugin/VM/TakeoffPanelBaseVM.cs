/*
 * Gives takeoff panels a shared base that starts a panel session once takeoff setup exists and
 * ends it when takeoff unloads or the panel is disposed, driving subclasses through abstract
 * hooks. Reset(true) clears the previous session, captures the document database connection,
 * starts a new session and subscribes to the TakeoffUIInstance singleton. The singleton attaches
 * once to the main document's database, sheet, units, tool, transaction and selection events and
 * relays each database event in a fixed order: before-all handlers, each panel with its own slice
 * of the progress bar, after-all handlers, then the markup manager. Within a setup event, row
 * changes are de-duplicated per row and table, both for real database events and for pseudo
 * changes that are replayed when an executed transaction does not end in a successful commit.
 */
#region
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Ribbon;
using Autodesk.Pelvotor.Gui.Takeoff;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
#endregion

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    using ProgressHelper = Autodesk.Pelvotor.TakeoffPlugin.Utils.ProgressHelper;
    /// <summary>
    /// Subclasses supply Initialize, the session start and clear steps, and per-row insert, delete
    /// and update handling; this base decides when those run.
    /// </summary>
    public abstract class TakeoffPanelBaseVM : BaseVM
    {
        /// <summary>
        /// Initialize runs before any subscription, so no event can reach the subclass before it is
        /// set up. Because it is called from the base constructor, the subclass constructor body
        /// has not yet run at that point.
        /// </summary>
        public TakeoffPanelBaseVM()
            : base("TakeoffPanelBaseVM")
        {
            Initialize();

            Autodesk.Pelvotor.Api.Application.MainDocument.Models.CollectionChanged +=
                OnModelsCollectionChanged;
            m_takeoff_doc = DocumentTakeoff.TakeoffInstance(Autodesk.Pelvotor.Api.Application.MainDocument);
            m_takeoff_doc.AddDatabaseloadedEvent(OnDatabaseLoaded);
            m_takeoff_doc.AddDatabaseUnloadingEvent(OnDatabaseUnLoading);
            DocTakeoff.AddHasSetUpChangedEvent(OnSetUpChanged);
            m_takeoff_doc.Loaded += OnDocumentTakeoffLoaded;
            m_takeoff_doc.Unloading += OnDocumentTakeoffUnLoading;
            // HasModel is set before IsEnabled is first changed, so the IsEnabled getter already
            // sees the real model state.
            HasModel = CommonUtilities.GetModelItemSize() > 0;
            // With setup already present the session starts at once. Otherwise the panel is only
            // enabled, and the session is started later by OnSetUpChanged or
            // OnDocumentTakeoffLoaded.
            if (m_takeoff_doc.GetHasSetUp())
            {
                IsEnabled = true;
                Reset(true);
            }
            else
            {
                if (LcTkConfigManager.Instance.IsDatabaseLoaded())
                    IsEnabled = true;
            }
        }

        /// <summary>
        /// Detaches every handler the constructor attached, then Reset(false) detaches from the
        /// singleton and clears the session before the base disposes.
        /// </summary>
        protected override void DisposeManaged()
        {
            m_takeoff_doc.Unloading -= OnDocumentTakeoffUnLoading;
            m_takeoff_doc.Loaded -= OnDocumentTakeoffLoaded;
            m_takeoff_doc.RemoveDatabaseUnloadingEvent(OnDatabaseUnLoading);
            m_takeoff_doc.RemoveDatabaseloadedEvent(OnDatabaseLoaded);
            DocTakeoff.RemoveHasSetUpChangedEvent(OnSetUpChanged);
            Autodesk.Pelvotor.Api.Application.MainDocument.Models.CollectionChanged -=
                OnModelsCollectionChanged;
            Reset(false);
            base.DisposeManaged();
        }

        #region Properties

        /// <summary>
        /// Reports true only when the stored flag and HasModel are both true. For example, a stored
        /// true with no model yields false. The setter compares only the stored flag, so a HasModel
        /// change on its own does not raise PropertyChanged for IsEnabled.
        /// </summary>
        public bool IsEnabled
        {
            get { return m_is_enabled && HasModel; }
            private set
            {
                if (value != m_is_enabled)
                {
                    m_is_enabled = value;
                    // PropertyChanged is raised before the subclass hook, so bindings update
                    // before OnIsEnabledChanged runs.
                    OnPropertyChanged(PropertyUtils.GetName(() => IsEnabled));

                    OnIsEnabledChanged();
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged and then OnHasModelChanged only when the value actually changes.
        /// </summary>
        public bool HasModel
        {
            get { return m_has_model; }
            set
            {
                if (value != m_has_model)
                {
                    m_has_model = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => HasModel));

                    OnHasModelChanged();
                }
            }
        }

        /// <summary>
        /// Empty hook for subclasses, called after IsEnabled's stored flag changes.
        /// </summary>
        public virtual void OnIsEnabledChanged()
        {
        }

        public virtual void OnHasModelChanged()
        {
        }
        #endregion
        protected abstract void Initialize();

        protected abstract void StartNewSession();
        
        protected abstract void ClearLastSession();

        /// <summary>
        /// True only while OnNWDataBaseChanged handles an event whose ActionType is not None. It is
        /// reset to false when that handler returns.
        /// </summary>
        protected bool InsideUndoRedo { get; private set; }

        protected abstract void OnDatabaseInsert(long rowId, LcTkTableEnum tableName);

        protected abstract void OnDatabaseDelete(long rowId, LcTkTableEnum tableName);

        protected abstract void OnDatabaseUpdate(long rowId, LcTkTableEnum tableName);

        protected abstract void BeforeDatabaseChange(DatabaseChangedEventList args);

        protected abstract void AfterDatabaseChange(DatabaseChangedEventList args);

        protected abstract void OnDatabaseTransactionBeginning();

        protected Autodesk.Pelvotor.Api.Takeoff.DocumentTakeoff DocTakeoff
        {
            get { return m_takeoff_doc; }
        }

        /// <summary>
        /// Set by Reset(true) from the main document's database and nulled by Reset(false), so it
        /// is only usable while a session is loaded.
        /// </summary>
        protected PelvotorConnection m_connection;
        private bool m_is_enabled;
        private bool m_has_model;
        /// <summary>
        /// True between Reset(true) and Reset(false). It keeps the load handlers from starting a
        /// second session, which would subscribe every singleton handler twice.
        /// </summary>
        private bool m_loaded;
        private Autodesk.Pelvotor.Api.Takeoff.DocumentTakeoff m_takeoff_doc;
        
        /// <summary>
        /// Called on every setup change, after this base has decided whether to start a session.
        /// </summary>
        protected virtual void hasSetUpChanged(Object sender, EventArgs args)
        {
        }

        #region Event Processing

        private void OnDatabaseLoaded(object sender, EventArgs args)
        {
            IsEnabled = true;
        }

        private void OnSetUpChanged(object sender, EventArgs args)
        {
            // A session starts only when setup exists, the takeoff database is initialized and no
            // session is already loaded.
            if (m_takeoff_doc.GetHasSetUp() && m_takeoff_doc.HasDatabaseInitialized && !m_loaded)
                Reset(true);
            hasSetUpChanged(sender, args);
        }
        
        private void OnDatabaseUnLoading(object sender, EventArgs args)
        {
            IsEnabled = false;
        }
        
        /// <summary>
        /// Recomputes HasModel from the model item count on any change to the model collection.
        /// </summary>
        private void OnModelsCollectionChanged(object sender, EventArgs e)
        {
            if (CommonUtilities.GetModelItemSize() > 0)
            {
                HasModel = true;
            }
            else
            {
                HasModel = false;
            }
        }

        /// <summary>
        /// Covers takeoff loading after setup already exists; m_loaded stops a second Reset(true).
        /// </summary>
        private void OnDocumentTakeoffLoaded(object sender, EventArgs args)
        {
            //load only when setup is true and loaded is false
            if (m_takeoff_doc.GetHasSetUp() && !m_loaded)
                Reset(true);
        }

        private void OnDocumentTakeoffUnLoading(object sender, EventArgs args)
        {
            Reset(false);
        }

        /// <summary>
        /// With true, the previous session is cleared before the connection is taken and the new
        /// session starts, so no state from the last session survives. With false, handlers are
        /// removed, the session is cleared and the connection is dropped.
        /// </summary>
        private void Reset(bool isEnabled)
        {
            if (isEnabled)
            {
                ClearLastSession();

                m_connection = Autodesk.Pelvotor.Api.Application.MainDocument.Database.Value;

                StartNewSession();

                //////register event
                TakeoffUIInstance.Instance.RegisterDatabaseChangedEvent();
                // Each handler is added once per Reset(true). The callers' m_loaded checks keep it
                // from being added twice.
                TakeoffUIInstance.Instance.BeforeAllPanelsDatabaseChanged += OnBeforeAllPanelsDatabaseChanged;
                TakeoffUIInstance.Instance.DatabaseTransactionBeginning += HandleDatabaseTransactionBeginning;
                TakeoffUIInstance.Instance.DatabaseChanged += OnNWDataBaseChanged;
                TakeoffUIInstance.Instance.AfterAllPanelsDatabaseChanged += OnAfterAllPanelsDatabaseChanged;
                TakeoffUIInstance.Instance.DocumentActiveSheetChanged += OnDocumentActiveSheetChanged;
                TakeoffUIInstance.Instance.DocumentActiveSheetChanging += OnDocumentActiveSheetChanging;
                TakeoffUIInstance.Instance.DocumentToolChanged += OnDocumentToolChanged;


                // Marked last, after the session and all subscriptions are in place.
                m_loaded = true;
            }
            else
            {
                //////unregister event
                TakeoffUIInstance.Instance.BeforeAllPanelsDatabaseChanged -= OnBeforeAllPanelsDatabaseChanged;
                // Handlers are removed in roughly the reverse order they were added.
                TakeoffUIInstance.Instance.DatabaseTransactionBeginning -= HandleDatabaseTransactionBeginning;
                TakeoffUIInstance.Instance.DatabaseChanged -= OnNWDataBaseChanged;
                TakeoffUIInstance.Instance.AfterAllPanelsDatabaseChanged -= OnAfterAllPanelsDatabaseChanged;
                TakeoffUIInstance.Instance.DocumentActiveSheetChanging -= OnDocumentActiveSheetChanging;
                TakeoffUIInstance.Instance.DocumentActiveSheetChanged -= OnDocumentActiveSheetChanged;
                TakeoffUIInstance.Instance.DocumentToolChanged -= OnDocumentToolChanged;

                // This detaches the shared singleton from the document for every panel, not only
                // this one, because the singleton's registration flag is static.
                TakeoffUIInstance.Instance.UnRegisterDatabaseChangedEvent();
                ClearLastSession();

                // Cleared together with m_loaded, so the next Reset(true) fetches a fresh
                // connection.
                m_connection = null;
                m_loaded = false;
            }
        }

        private void HandleDatabaseTransactionBeginning(object sender, EventArgs args)
        {
            OnDatabaseTransactionBeginning();
        }

        private void OnBeforeAllPanelsDatabaseChanged(object sender, DatabaseChangedEventList args)
        {
            BeforeDatabaseChange(args);
        }

        private void OnAfterAllPanelsDatabaseChanged(object sender, DatabaseChangedEventList args)
        {
            AfterDatabaseChange(args);
        }

        /// <summary>
        /// Routes one row change to the matching abstract handler by change type. Any other change
        /// type is ignored.
        /// </summary>
        private void HandleDatabaseChange(TakeoffDatabaseChange change)
        {
            var tableName = change.TableType;
            switch (change.ChangedType)
            {
                case DatabaseChangeTypes.InsertedRow:
                    OnDatabaseInsert(change.RowId, tableName);
                    break;
                case DatabaseChangeTypes.DeletedRow:
                    OnDatabaseDelete(change.RowId, tableName);
                    break;
                case DatabaseChangeTypes.UpdatedRow:
                    OnDatabaseUpdate(change.RowId, tableName);
                    break;
            }
        }

        /// <summary>
        /// Only Setup events carry row changes to the panel; for other actions only InsideUndoRedo
        /// is set and then cleared.
        /// </summary>
        private void OnNWDataBaseChanged(object sender, DatabaseChangedEventList args)
        {
            if (args.ActionType == DatabaseActionType.None)
            {
                InsideUndoRedo = false;
            }
            else
            {
                InsideUndoRedo = true;
            }

            switch (args.Action)
            {
                case DatabaseChangedAction.Setup:
                    bool needUpdate = false;
                    var count = args.Changes.Count;
                    var i = 0;
                    // Every 64th change (i & 0x3F is zero) reports Baseline +
                    // Capacity·0.9·i/count. For example, with Baseline 0.05, Capacity 0.3 and
                    // count 128, i=64 reports 0.05 + 0.3·0.9·0.5 = 0.185. The last 10% of the
                    // slice is left for AfterUpdateFromDatabaseChanges.
                    foreach (TakeoffDatabaseChange change in args.Changes)
                    {
                        HandleDatabaseChange(change);
                        needUpdate = true;
                        ++i;
                        if (args.Progress != null && (i & 0x3F) == 0)
                        {
                            var progress = args.Progress.Baseline +
                                           args.Progress.Capacity * 0.9 * i / count;
                            args.Progress.Progress.Update(progress);
                        }
                    }

                    // The post-update hook runs only when at least one change was handled.
                    if (needUpdate)
                    {
                        AfterUpdateFromDatabaseChanges();
                    }

                    // Fills this panel's whole slice, Baseline + Capacity, even when there were no
                    // changes.
                    if (args.Progress != null)
                    {
                        var progress = args.Progress.Baseline +
                                       args.Progress.Capacity * 1;
                        args.Progress.Progress.Update(progress);
                    }

                    break;
            }

            InsideUndoRedo = false;
        }

        /// <summary>
        /// Empty hook called once after a batch of setup changes, not once per row.
        /// </summary>
        protected virtual void AfterUpdateFromDatabaseChanges()
        {
        }

        protected virtual void OnDocumentActiveSheetChanged(object sender, EventArgs e)
        {
        }

        protected virtual void OnDocumentActiveSheetChanging(object sender, EventArgs e)
        {
        }

        protected virtual void OnDocumentToolChanged(object sender, EventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// Lazily created singleton that subscribes to main-document events on behalf of all panels
        /// and re-raises them through its own internal events. It also owns the markup manager.
        /// </summary>
        public class TakeoffUIInstance
        {
            /// <summary>
            /// Raised before the DatabaseChanged event. Some UI elements require a change before 
            /// the normal database changes can be considered.
            /// </summary>
            internal event EventHandler<DatabaseChangedEventList> BeforeAllPanelsDatabaseChanged;

            /// <summary>
            /// An event to notify that Takeoff database has changed
            /// </summary>
            internal event EventHandler<DatabaseChangedEventList> DatabaseChanged;

            /// <summary>
            /// Called when all the panels have had their DatabaseChanged functions called
            /// </summary>
            internal event EventHandler<DatabaseChangedEventList> AfterAllPanelsDatabaseChanged;

            /// <summary>
            /// An event to notify that current active sheet has been changing
            /// </summary>
            internal event EventHandler<EventArgs> DocumentActiveSheetChanging;

            /// <summary>
            /// An event to notify that current active sheet has changed
            /// </summary>
            internal event EventHandler<EventArgs> DocumentActiveSheetChanged;

            /// <summary>
            /// An event to notify that current tool has changed
            /// </summary>
            internal event EventHandler<EventArgs> DocumentToolChanged;

            /// <summary>
            /// An event to notify that a transaction is opening
            /// </summary>
            internal event EventHandler<EventArgs> DatabaseTransactionBeginning;

            /// <summary>
            /// Static, so registration state is shared. RegisterDatabaseChangedEvent and
            /// UnRegisterDatabaseChangedEvent both check it, so repeated calls do nothing.
            /// </summary>
            private static bool m_registered = false;
            private static TakeoffUIInstance m_instance = null;
            /// <summary>
            /// Created together with the singleton and loaded on each registration.
            /// </summary>
            private Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D.TakeoffMarkupManager m_markup_manager =
                new Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D.TakeoffMarkupManager();

            /// <summary>
            /// Collects row changes reported outside the database Changed event.
            /// OnRaisePseudoDatabaseChange replays them and clears them.
            /// </summary>
            internal PseudoDatabaseChange PseudoTakeoffDatabaseChange = new PseudoDatabaseChange();

            private TakeoffUIInstance()
            {
            }

            /// <summary>
            /// Creates the instance on first access and returns the same one afterwards.
            /// </summary>
            public static TakeoffUIInstance Instance
            {
                get
                {
                    if (m_instance == null)
                    {
                        m_instance = new TakeoffUIInstance();
                    }
                    return m_instance;
                }
            }

            public Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D.TakeoffMarkupManager MarkupManager
            {
                get { return m_markup_manager; }
            }

            /// <summary>
            /// Attaches the document handlers only when not already registered. The selection
            /// handler is attached only if a current selection exists at that moment.
            /// </summary>
            public void RegisterDatabaseChangedEvent()
            {
                if (!m_registered)
                {
                    Autodesk.Pelvotor.Api.Application.MainDocument.Database.Changed += OnDataBaseChanged;
                    Autodesk.Pelvotor.Api.Application.MainDocument.Database.TransactionBeginning += OnDatabaseTransactionBeginning;
                    Autodesk.Pelvotor.Api.Application.MainDocument.ActiveSheetChanged += OnMainDocumentActiveSheetChanged;
                    Autodesk.Pelvotor.Api.Application.MainDocument.ActiveSheetChanging += OnMainDocumentActiveSheetChanging;
                    Autodesk.Pelvotor.Api.Application.MainDocument.UnitsChanged += OnMainDocumentUnitsChanged;
                    Autodesk.Pelvotor.Gui.InteropHelper.MainDocumentInteropExtensions.FragTransformChanged += OnFragTransformChanged;
                    Autodesk.Pelvotor.Api.Application.MainDocument.Tool.Changed += OnMainDocumentToolChanged;

                    if (Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection != null)
                    {
                        Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.Changed += ModelCurrentSelection_Changed;
                    }

                    DatabaseUtilities.DBExecuteResult += OnRaisePseudoDatabaseChange;
                    Autodesk.Pelvotor.Api.Application.MainDocument.GetTakeoff ().Unloading += OnDocumentTakeoffUnloading;

                    // The markup manager is loaded each time registration happens, after all
                    // document handlers are attached.
                    m_markup_manager.Load();
                    m_registered = true;
                }
            }

            private void OnMainDocumentToolChanged(object sender, EventArgs e)
            {
                if (DocumentToolChanged != null)
                {
                    DocumentToolChanged(sender, e);
                }
            }

            private void OnDocumentTakeoffUnloading(object sender, EventArgs e)
            {
                MarkupManager.OnDocumentTakeoffUnloading(sender, e);
            }

            private void OnDatabaseTransactionBeginning(object sender, EventArgs e)
            {
                if (DatabaseTransactionBeginning != null)
                {
                    DatabaseTransactionBeginning(sender, e);
                }
            }

            /// <summary>
            /// The markup manager sees the change before the panels. Panels receive this singleton
            /// as sender, not the document.
            /// </summary>
            private void OnMainDocumentActiveSheetChanged(object sender, EventArgs e)
            {
                MarkupManager.OnDocumentSheetChanged(sender, e);
                if (DocumentActiveSheetChanged != null)
                {
                    DocumentActiveSheetChanged.Invoke(this, e);
                }
            }

            /// <summary>
            /// The order is the reverse of the Changed case: panels are notified first, then the
            /// markup manager.
            /// </summary>
            private void OnMainDocumentActiveSheetChanging(object sender, EventArgs e)
            {
                if (DocumentActiveSheetChanging != null)
                {
                    DocumentActiveSheetChanging.Invoke(this, e);
                }
                MarkupManager.OnDocumentSheetChanging(sender, e);
            }

            private void OnMainDocumentUnitsChanged(object sender, EventArgs e)
            {
                MarkupManager.OnUnitsChanged(sender, e);
            }

            private void OnFragTransformChanged(object sender, EventArgs e)
            {
                MarkupManager.OnFragTransformChanged(sender, e);
            }

            /// <summary>
            /// A non-empty model selection clears the markup selection, so only one of the two
            /// selections stays active.
            /// </summary>
            void ModelCurrentSelection_Changed(object sender, EventArgs e)
            {
                if (Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection != null && 
                    Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.SelectedItems.Count > 0)
                {
                    MarkupManager.ClearSelection();
                }
            }

            /// <summary>
            /// Detaches the same handlers Register attached. The markup manager is not unloaded
            /// here.
            /// </summary>
            public void UnRegisterDatabaseChangedEvent()
            {
                if (m_registered)
                {
                    DatabaseUtilities.DBExecuteResult -= OnRaisePseudoDatabaseChange;
                    Autodesk.Pelvotor.Api.Application.MainDocument.Tool.Changed -= OnMainDocumentToolChanged;

                    Autodesk.Pelvotor.Api.Application.MainDocument.ActiveSheetChanging -= OnMainDocumentActiveSheetChanging;
                    Autodesk.Pelvotor.Api.Application.MainDocument.ActiveSheetChanged -= OnMainDocumentActiveSheetChanged;
                    Autodesk.Pelvotor.Api.Application.MainDocument.UnitsChanged -= OnMainDocumentUnitsChanged;
                    Autodesk.Pelvotor.Gui.InteropHelper.MainDocumentInteropExtensions.FragTransformChanged -= OnFragTransformChanged;
                    Autodesk.Pelvotor.Api.Application.MainDocument.Database.TransactionBeginning -= OnDatabaseTransactionBeginning;
                    Autodesk.Pelvotor.Api.Application.MainDocument.Database.Changed -= OnDataBaseChanged;
                    Autodesk.Pelvotor.Api.Application.MainDocument.GetTakeoff ().Unloading -= OnDocumentTakeoffUnloading;

                    if (Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection != null)
                    {
                        Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.Changed -= ModelCurrentSelection_Changed;
                    }

                    m_registered = false;

                }
            }

            /// <summary>
            /// Converts the document event into a filtered list and dispatches it. Comment entities
            /// are refreshed only when the event has an ActionType other than None.
            /// </summary>
            private void OnDataBaseChanged(object sender, DatabaseChangedEventArgs args)
            {
                var list = FilterDatabaseEvent(sender, args);
                OnDatabaseChangedImpl(list);

                if (list.ActionType != DatabaseActionType.None)
                {
                    TakeoffCommentUtility.RefreshCommentEntity();
                }
            }

            /// <summary>
            /// A Setup event with no remaining changes returns before any progress is shown; events
            /// with other actions still run the full sequence.
            /// </summary>
            private void OnDatabaseChangedImpl(DatabaseChangedEventList eventList)
            {
                if (eventList.Action == DatabaseChangedAction.Setup &&
                    eventList.Changes.Count == 0)
                {
                    return;
                }
                var progressTitle = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_UI_Update_Title");
                using (var overalProgress = ProgressHelper.BeginProgress(
                    progressTitle, progressTitle))
                using (var progress = ProgressHelper.BeginSubProgress(
                    overalProgress.Progress, 1))
                {
                    progress.SubProgress.Update(0.02);
                    progress.SubProgress.Update(0.03);
                    // Deleted rows leave the takeoff selection before any panel handler sees the
                    // change.
                    RemoveDeleteFromTakeoffSelection(eventList);
                    progress.SubProgress.Update(0.04);
                    if (BeforeAllPanelsDatabaseChanged != null)
                    {
                        BeforeAllPanelsDatabaseChanged(this, eventList);
                    }
                    progress.SubProgress.Update(0.05);
                    if (DatabaseChanged != null)
                    {

                        // Each panel handler is invoked separately so it gets its own progress
                        // slice of 0.05–0.95. With n=3, the baselines are 0.05, 0.35 and 0.65,
                        // each with capacity 0.3. The Progress property is overwritten before each
                        // call.
                        var invocations = DatabaseChanged.GetInvocationList();
                        int n = invocations.Length;
                        int i = 0;
                        foreach (var del in invocations)
                        {
                            double baseline = (double)i / n * 0.90 + 0.05;
                            double capacity = 1.0 / n * 0.90;
                            var handler = (del as EventHandler<DatabaseChangedEventList>);
                            if (handler != null)
                            {
                                eventList.Progress = new DatabaseChangeProgressRelated()
                                {
                                    Baseline = baseline,
                                    Capacity = capacity,
                                    Progress = progress.SubProgress,
                                };
                                handler(this, eventList);
                            }
                            ++i;
                        }

                    }
                    // After the loop, Progress still holds the last panel's slice.
                    progress.SubProgress.Update(0.95);
                    if (AfterAllPanelsDatabaseChanged != null)
                    {
                        AfterAllPanelsDatabaseChanged(this, eventList);
                    }
                    progress.SubProgress.Update(0.97);
                    // The markup manager is updated after every panel and after-all handler.
                    MarkupManager.OnDatabaseChanged(eventList);
                    progress.SubProgress.Update(1);
                }
            }

            /// <summary>
            /// Non-Setup events become an empty Changes-action list that keeps only ActionType. For
            /// Setup events, a new dictionary de-duplicates changes within this single event only.
            /// </summary>
            private DatabaseChangedEventList FilterDatabaseEvent(object sender, DatabaseChangedEventArgs args)
            {
                DatabaseChangedEventList list = new DatabaseChangedEventList()
                {
                    Action = DatabaseChangedAction.Changes
                };
                list.ActionType = args.ActionType;
                switch (args.Action)
                {
                    case DatabaseChangedAction.Setup:
                        list.Action = DatabaseChangedAction.Setup;
                        var hash = new Dictionary<DatabaseChangedKey, DatabaseChangeTypes>();

                        foreach (var change in args.Changes)
                        {
                            NeedToProcessDatabaseChangeResult result =
                                DatabaseChangedEventList.NeedToProcessDatabaseChange(
                                hash, new TakeoffDatabaseChange(change));
                            if (result.Need)
                            {
                                list.Changes.Add(result.DatabaseChange);
                            }
                        }
                        break;
                }

                return list;
            }

            /// <summary>
            /// Only Setup lists are processed. Tables with no selection are skipped, and removals
            /// happen inside the edit scope returned by PerformEdit.
            /// </summary>
            private void RemoveDeleteFromTakeoffSelection(DatabaseChangedEventList list)
            {
                if (list.Action == DatabaseChangedAction.Setup)
                {
                    var doc_tk = Autodesk.Pelvotor.Api.Application.MainDocument.GetTakeoff();
                    TakeoffSelection selection = doc_tk.CurrentSelection;
                    using (var reset = selection.PerformEdit())
                    {
                        foreach (var change in list.Changes)
                        {
                            if (change.ChangedType == DatabaseChangeTypes.DeletedRow)
                            {
                                var tableType = change.TableType;
                                var tableSelect = selection.GetTableSelection(tableType);
                                if (tableSelect != null)
                                {
                                    tableSelect.Remove(change.RowId);
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Pseudo changes are replayed only when the executed result is not a successful
            /// commit. The list is cleared in every case, and only after the replay, because the
            /// replay reads the same list instance.
            /// </summary>
            private void OnRaisePseudoDatabaseChange(object sender, DbExecuteResultEventArgs args)
            {
                if (args.result.Type != EndTransactionType.Commit || !args.result.Succeed)
                {
                    OnDatabaseChangedImpl(PseudoTakeoffDatabaseChange.DatabaseChanges);
                }
                PseudoTakeoffDatabaseChange.Clear();
            }
        }
    }

    /// <summary>
    /// Identifies a row by ID and table, with value equality, so it works as a dictionary key. The
    /// properties are settable, and changing one after the key is stored breaks its lookup.
    /// </summary>
    public class DatabaseChangedKey
    {
        public DatabaseChangedKey(long id, LcTkTableEnum table)
        {
            ID = id;
            Table = table;
        }

        public long ID
        {
            get;
            set;
        }

        public LcTkTableEnum Table
        {
            get;
            set;
        }

        public override bool Equals(object obj)
        {
            var key = obj as DatabaseChangedKey;
            if (key == null)
            {
                return false;
            }
            return ID == key.ID && Table == key.Table;
        }

        public override int GetHashCode()
        {
            // The sum can collide for different keys; Equals still decides whether two keys match.
            return ID.GetHashCode() + Table.GetHashCode();
        }
    }

    /// <summary>
    /// Pairs a change with whether it should be passed on to panels.
    /// </summary>
    public class NeedToProcessDatabaseChangeResult
    {
        public bool Need { get; set; }

        public TakeoffDatabaseChange DatabaseChange { get; set; }
    }

    /// <summary>
    /// Event payload carrying the action, the source ActionType, progress context and the filtered
    /// row changes.
    /// </summary>
    public class DatabaseChangedEventList : EventArgs
    {
        public DatabaseChangedAction Action { get; set; }

        /// <summary>
        /// The DatabaseChangedEventArgs of Pelvotor API lose the Progress property,
        /// which is introduced in Pelvotor 2018, 
        /// to make the general code that uses DatabaseChangedEventArgs work on 2018
        /// we use another define that encapsulates the orignal one and then add the 
        /// new properties conveniently.
        /// </summary>
        public DatabaseChangeProgressRelated Progress
        {
            get;
            set;
        }

        // From the Database Changed Event 
        public DatabaseActionType ActionType { get; set; }

        /// <summary>
        /// The field cannot be reassigned, but the list itself is filled and cleared in place.
        /// </summary>
        public readonly IList<TakeoffDatabaseChange> Changes = new List<TakeoffDatabaseChange>();

        /// <summary>
        /// Inserts and deletes are always passed on and recorded as the key's latest type. An
        /// update is passed on only if the key has no entry yet. For example, insert row 5 then
        /// update row 5 passes only the insert, and two updates to row 7 pass only the first.
        /// </summary>
        public static NeedToProcessDatabaseChangeResult NeedToProcessDatabaseChange(
            Dictionary<DatabaseChangedKey, DatabaseChangeTypes> history_hash,
            TakeoffDatabaseChange change)
        {
            bool need = false;
            var tableType = change.TableType;
            var rowID = change.RowId;
            var key = new DatabaseChangedKey(rowID, tableType);
            var type = change.ChangedType;
            switch (type)
            {
                case DatabaseChangeTypes.DeletedRow:
                    {
                        history_hash.ContainsKey(key);
                        history_hash[key] = type;
                        need = true;
                        break;
                    }
                case DatabaseChangeTypes.InsertedRow:
                    {
                        history_hash.ContainsKey(key);
                        history_hash[key] = type;
                        need = true;
                        break;
                    }
                case DatabaseChangeTypes.UpdatedRow:
                    {
                        // An earlier insert, update or delete of the same row drops this update.
                        // The recorded type is left unchanged.
                        if (history_hash.ContainsKey(key))
                        {
                            DatabaseChangeTypes hash_type = history_hash[key];
                            if (DatabaseChangeTypes.InsertedRow == hash_type || DatabaseChangeTypes.UpdatedRow == hash_type)
                            {
                                need = false;
                            }
                            else if (DatabaseChangeTypes.DeletedRow == hash_type)
                            {
                                need = false;
                            }
                        }
                        else
                        {
                            // Recording the update makes any later update to the same row a
                            // duplicate.
                            history_hash[key] = type;
                            need = true;
                        }
                        break;
                    }
            }
            return new NeedToProcessDatabaseChangeResult()
            {
                Need = need,
                DatabaseChange = change
            };
        }
    }

    /// <summary>
    /// This collects row changes raised outside the Pelvotor database event, and de-duplicates
    /// them by the same rules as real events. The list it exposes is a single shared instance, so
    /// it should be read before Clear.
    /// </summary>
    public class PseudoDatabaseChange
    {
        /// <summary>
        /// The action is fixed to Setup, so replayed pseudo changes go through the selection
        /// removal and the panels' row handling. If the list is empty, OnDatabaseChangedImpl skips
        /// it.
        /// </summary>
        private readonly DatabaseChangedEventList eventList = new DatabaseChangedEventList()
        {
            Action = DatabaseChangedAction.Setup,
        };

        /// <summary>
        /// De-duplication history, kept until Clear.
        /// </summary>
        private Dictionary<DatabaseChangedKey, DatabaseChangeTypes> m_hash =
            new Dictionary<DatabaseChangedKey, DatabaseChangeTypes>();

        /// <summary>
        /// Returns true when the change was kept and false when it duplicates an earlier change.
        /// </summary>
        public bool Add(LcTkTableEnum tableType, long rowId, DatabaseChangeTypes changeType)
        {
            var result = DatabaseChangedEventList.NeedToProcessDatabaseChange(
                m_hash, new TakeoffDatabaseChange(tableType, rowId, changeType));
            if (result.Need)
            {
                eventList.Changes.Add(result.DatabaseChange);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the same list instance on every call.
        /// </summary>
        public DatabaseChangedEventList DatabaseChanges
        {
            get { return eventList; }
        }

        /// <summary>
        /// Both the list and the history are emptied, so de-duplication starts over with the next
        /// change.
        /// </summary>
        public void Clear()
        {
            eventList.Changes.Clear();
            m_hash.Clear();
        }
    }

    /// <summary>
    /// Describes a panel's share of a progress bar; a fraction f of the work maps to Baseline +
    /// Capacity·f.
    /// </summary>
    public class DatabaseChangeProgressRelated
    {
        /// <summary>
        /// This is the baseline of the relative progress to occupy.
        /// </summary>
        public double Baseline
        {
            get;
            set;
        }

        /// <summary>
        /// This is how much of the progress to occupy.
        /// </summary>
        public double Capacity
        {
            get;
            set;
        }

        /// <summary>
        /// The progress target that both the singleton and the panels report to.
        /// </summary>
        public Progress Progress
        {
            get;
            set;
        }
    }
}
