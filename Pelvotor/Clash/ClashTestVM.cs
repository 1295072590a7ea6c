/*
 * A view model for one clash test: it mirrors the test's settings, status and issue counts in
 * cached fields for data binding and routes edits back to the test through the clash service.
 * Getters call LazyLoadProperties before reading a cache, and UpdateProperties copies values from
 * the test while m_self_updating is true, which makes each setter store the value and raise
 * PropertyChanged instead of writing it. With the flag false, most setters leave their cache alone
 * and ask Service.TestsEditTest to change the test inside a named transaction. Run, reset and
 * compact commands wrap service calls in transactions, and edits to selections or primitive types
 * mark an already-run test as Old.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Clash;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Interface;
using ICommand = System.Windows.Input.ICommand;
using Autodesk.Pelvotor.Gui.Utilities;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;

namespace Autodesk.Pelvotor.Clash
{
  using LcUResource = PelvoTor.clr.LcUResource;
    /// <summary>
    /// Builds ClashIssueVM children for the results under the test. The API object is held by the
    /// base as ApiItem and exposed here as ApiTest.
    /// </summary>
    public class ClashTestVM : ClashHierarchyVM
    {
        #region interop interfaces

        /// <summary>
        /// ApiItem cast with as, so this is null when the base holds no item or one that is not a
        /// ClashTest; Priority and EditTestName check for that null before editing.
        /// </summary>
        public ClashTest ApiTest
        {
            get
            {
                return ApiItem as ClashTest;
            }
        }

        #endregion

        #region cached values

        private string m_cached_name = string.Empty;
        /// <summary>
        /// Starts as the localised New entry, so Status and DisplayWarning have a value before the
        /// test is read. The static status list is built during type initialisation, which finishes
        /// before any instance field initialiser runs.
        /// </summary>
        private LocalisedEnum<ClashTestStatus> m_cached_status = LookupStatus(ClashTestStatus.New);
        private LocalisedEnum<ClashPriority.Value> m_cached_priority;
        private int m_cached_newissues;
        private int m_cached_activeissues;
        private int m_cached_reviewedissues;
        private int m_cached_approvedissues;
        private int m_cached_resolvedissues;
        private int m_cached_totalissues;
        private int m_cached_openissues;
        private int m_cached_closedissues;
        private DateTime? m_cached_lastrun;
        private Autodesk.Pelvotor.Api.Assignee m_cached_default_assignee;
        private bool m_cached_merge_composites;
        /// <summary>
        /// True while UpdateProperties copies values from the test; setters then store and notify
        /// instead of sending an edit back to the test.
        /// </summary>
        private bool m_self_updating;
        private RuleCollection m_cached_ignorerules = new RuleCollection();
        /// <summary>
        /// Both selection objects live as long as the view model; the self-updating path overwrites
        /// their contents with CopyFrom rather than replacing them.
        /// </summary>
        private Autodesk.Pelvotor.Api.Selection m_cached_selection_a = new Autodesk.Pelvotor.Api.Selection();
        private Autodesk.Pelvotor.Api.Selection m_cached_selection_b = new Autodesk.Pelvotor.Api.Selection();
        /// <summary>
        /// Null until the Tolerance getter first runs and creates it.
        /// </summary>
        private LinearUnitVm m_cached_tolerance;
        private double m_cached_step;
        private SimulationType m_cached_simulation_type;
        private ClashTestType m_cached_test_type;
        private string m_cached_custom_test_name = "";
        /// <summary>
        /// Holds the self-intersect flag and primitive types for side A; the selected items
        /// themselves live in m_cached_selection_a.
        /// </summary>
        private ClashSelection m_cached_clash_selection_a = new ClashSelection();
        private ClashSelection m_cached_clash_selection_b = new ClashSelection();
        private SavedItemReference m_cached_animator_simulation = new SavedItemReference();

        #endregion

        #region MVVM - Commands

        public ICommand CompactCommand { get; private set; }
        public ICommand ResetCommand { get; private set; }
        /// <summary>
        /// Kept as a DelegateCommand rather than ICommand so setters can call
        /// RaiseCanExecuteChanged on it.
        /// </summary>
        public DelegateCommand<Object> RunCommand { get; private set; }

        #endregion

        #region constructor

        /// <summary>
        /// Commands are assigned before UpdateItem, because setters reached while loading the test
        /// call RunCommand.RaiseCanExecuteChanged and need it non-null.
        /// </summary>
        public ClashTestVM(ClashTest test, IEventAggregator event_aggregator, IClashService service, IUIService uiService)
            : base(null, service, uiService, event_aggregator)
        {
            CompactCommand = new DelegateCommand<object>(y => CompactItem());
            ResetCommand = new DelegateCommand<object>(y => ResetItem());
            // Run is enabled only while CanRunTest, which defers to the service, returns true; it
            // is re-queried when a selection, a self-intersect flag or the test type changes in
            // the cache.
            RunCommand = new DelegateCommand<object>(x => RunTest(), x => CanRunTest());
            UpdateItem(test, true);
        }

        #endregion

        #region overrides

        /// <summary>
        /// Refreshes every cached value from the test. The item is cast with as and then read
        /// directly, so it must be a ClashTest.
        /// </summary>
        protected override void UpdateProperties(SavedItem item)
        {
            ClashTest clashtest = item as ClashTest;

            // workaround to stop UI and LCI overloading eachother with changes - first by requiring the 'else' form of the if and then the true form
            bool self_updating = m_self_updating;
            // Saving and restoring the previous value, rather than resetting it to false
            // afterwards, keeps the flag true if this runs inside another self-update.
            m_self_updating = true;
            {
                // Each assignment goes through the public setter or helper, which, with the flag
                // set, stores the value and raises PropertyChanged only when it differs from the
                // cache.
                TestName = clashtest.DisplayName;
                SetTolerance(clashtest.Tolerance);
                Step = clashtest.SimulationStep;
                SetTestType(clashtest.TestType, clashtest.CustomTestName);
                // A fresh Selection is built from the test's selection; the setter copies it into
                // the existing cached object only when ValueEquals reports a difference.
                SelectionA = new Selection(clashtest.SelectionA.Selection);
                SelectionB = new Selection(clashtest.SelectionB.Selection);
                SelfIntersectsA = clashtest.SelectionA.SelfIntersect;
                SelfIntersectsB = clashtest.SelectionB.SelfIntersect;
                // These helpers set the cached primitive types directly and notify only the Has*
                // properties whose flag flipped.
                SetPrimTypesA(clashtest.SelectionA.PrimitiveTypes);
                SetPrimTypesB(clashtest.SelectionB.PrimitiveTypes);
                SetSimulation(clashtest.SimulationType, clashtest.AnimatorSimulation);
                LastRun = clashtest.LastRun;
                MergeComposites = clashtest.MergeComposites;
                Priority = ClashPriority.Lookup(clashtest.Priority);
                DefaultAssignee = clashtest.DefaultAssignee;
            }
            m_self_updating = self_updating;

            // Status, IgnoreRules and the totals have private setters with no flag check, so they
            // can be set after the flag is restored.
            Status = LookupStatus(clashtest.Status);
            IgnoreRules = clashtest.IgnoreRules;
            UpdateTotals(clashtest);
        }

        /// <summary>
        /// Each child result is cast to IClashResult and given this view model's OwningTest,
        /// service, UI service and aggregator.
        /// </summary>
        protected override ClashIssueVM CreateChildVM(SavedItem item)
        {
            return new ClashIssueVM((IClashResult)item, OwningTest, null, this.Service, UIService, this.Aggregator);
        }

        /// <summary>
        /// Re-expresses the tolerance and every child issue in the current units.
        /// </summary>
        internal void RefreshUnits()
        {
            // Returns early until the base reports properties loaded, before which the caches have
            // not been filled from the test.
            if (!PropertiesLoaded) return;

            m_cached_tolerance.RefreshUnits();
            // Notifying is needed because the same LinearUnitVm instance is returned before and
            // after, so bindings would not reread it otherwise.
            OnPropertyChanged(nameof(Tolerance));    // the value within the object has changed but the UnitVM has not

            foreach(ClashIssueVM issue in Children)
                issue.RefreshUnits();
        }
        
        #endregion

        #region button callback handlers

        private void RunTest()
        {
            // Must end the cell editing session, otherwise clash results and test name will incorrectly modify test name
            Aggregator.GetEvent<EndCellEdit>().Publish("Name");
            // SuppressTestsResetLock is held across the run and the follow-up selection changes,
            // and the using block releases it even if the run throws.
            using (Service.Tests.SuppressTestsResetLock.Lock())
            {
                string transaction_name = ClashDockPane.GetLocalisedString("run_clash_test_transaction");
                // The run operation and the transaction are disposed after Commit; if TestsRunTest
                // throws, Commit is skipped and the transaction is disposed without being
                // committed.
                using (Service.Tests.RunOperation(true, true))
                using (Transaction t = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(transaction_name))
                {
                    Service.TestsRunTest(ApiTest);
                    t.Commit();
                }
                // Clears the issue selection, brings the results tab forward, then selects the
                // first issue of UIService.CurrentTest; with no results FirstOrDefault passes
                // null.
                Aggregator.GetEvent<ForceSelectionEvent>().Publish(Enumerable.Empty<ClashIssueVM>());
                Aggregator.GetEvent<ActivateTab>().Publish(typeof(ResultsTab));
                UIService.SetCurrentIssue(UIService.CurrentTest.Children.FirstOrDefault());     // just choose the first item
            }
        }

        /// <summary>
        /// Defers entirely to the service for whether this test can be run now.
        /// </summary>
        public bool CanRunTest()
        {
            return Service.TestsCanRunTest(ApiTest);
        }

        /// <summary>
        /// Asks for confirmation, then removes all results of the test in one named transaction.
        /// </summary>
        private void ResetItem()
        {
            // Proceeds on any dialog result other than No.
            if (NWMessageBox.Show(LcUResource.FindString("Clash_Plugin_Confirm_Reset_Item"), LcUResource.FindString("Clash_Plugin_Confirm_Reset_Item_Caption"), DialogButtons.YesNo) != NWDialogResult.No)
            {
                // The issue selection is cleared before the results are removed.
                Aggregator.GetEvent<ForceSelectionEvent>().Publish(Enumerable.Empty<ClashIssueVM>());

                string transaction_name = ClashDockPane.GetLocalisedString("reset_clash_test_transaction");
                // The transaction is committed only if TestsClearResults returns normally.
                using (Service.Tests.RunOperation(this, true))
                using (Transaction t = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(transaction_name))
                {
                    Service.TestsClearResults(ApiTest);
                    t.Commit();
                }
            }
        }

        /// <summary>
        /// Asks for confirmation, then compacts the test's results through the service in one named
        /// transaction committed only if TestsCompactTest returns normally.
        /// </summary>
        private void CompactItem()
        {
            if (NWMessageBox.Show(LcUResource.FindString("Clash_Plugin_Confirm_Compact_Item"), LcUResource.FindString("Clash_Plugin_Confirm_Compact_Item_Caption"), DialogButtons.YesNo) != NWDialogResult.No)
            {
                string transaction_name = ClashDockPane.GetLocalisedString("Compact_clash_test_transaction");
                using (Service.Tests.RunOperation(this, true))
                using (Transaction t = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(transaction_name))
                {
                    Service.TestsCompactTest(ApiTest);
                    t.Commit();
                }
            }
        }

        #endregion

        #region Issue Numerics

        /// <summary>
        /// Recomputes the per-status counts and the open, closed and overall totals. Example: 3
        /// New, 2 Active, 1 Reviewed, 4 Approved and 0 Resolved give 6 open, 4 closed and 10 in
        /// total.
        /// </summary>
        private void UpdateTotals(ClashTest test)
        {
            // Nothing changes when the test or its children collection is null.
            if (test != null && test.Children != null)
            {
                if (test.Children.Count > 0)
                {
                    NewIssues = LcOclClashUtils.CountByStatus(test, ClashResultStatus.New);
                    ActiveIssues = LcOclClashUtils.CountByStatus(test, ClashResultStatus.Active);
                    ReviewedIssues = LcOclClashUtils.CountByStatus(test, ClashResultStatus.Reviewed);
                    ApprovedIssues = LcOclClashUtils.CountByStatus(test, ClashResultStatus.Approved);
                    ResolvedIssues = LcOclClashUtils.CountByStatus(test, ClashResultStatus.Resolved);
                    // Open means New, Active or Reviewed; closed means Approved or Resolved.
                    TotalOpenIssues = NewIssues + ActiveIssues + ReviewedIssues;
                    TotalClosedIssues = ApprovedIssues + ResolvedIssues;
                }
                else
                {
                    // With no children every count is zeroed without querying the test.
                    ApprovedIssues = ResolvedIssues = ReviewedIssues = ActiveIssues = NewIssues = TotalClosedIssues = TotalOpenIssues = 0;
                }
                // Derived from the open and closed sums rather than counted separately, so it
                // equals their sum in both branches.
                TotalIssues = TotalOpenIssues + TotalClosedIssues;
            }
        }        

        #endregion

        #region Selections and Assignee

        /// <summary>
        /// Selection for side A. A UI write sends an edit to the test; the cache follows only when
        /// UpdateProperties pushes the test's selection back.
        /// </summary>
        public Autodesk.Pelvotor.Api.Selection SelectionA
        {
            get
            {
                // the vm starts off without reading from the underlying objects, so always try to read
                LazyLoadProperties();

                return m_cached_selection_a;
            }

            set
            {
                // if equal then don't attempt to change - this prevents instability in guibound fields
                // if the value be set by the underlying logic, this will propagate to the GUI
                if (!value.ValueEquals(m_cached_selection_a))
                {
                    // self updating means that value should be changed internally and not to be written to the underlying object
                    if (!m_self_updating)
                    {
                        // The cached selection is left untouched here; the test's SelectionA is
                        // changed inside the named transaction.
                        Service.TestsEditTest
                        (
                            ApiTest,
                            (t) =>
                            {
                                t.SelectionA.Selection.CopyFrom(value);
                                // Editing the selection of a test that has already been run marks
                                // it Old, which makes DisplayWarning visible; a New test stays
                                // New.
                                if (t.Status != ClashTestStatus.New)
                                    t.Status = ClashTestStatus.Old;
                            },
                            "edit_test_selection_a_transaction"
                        );
                    }
                    else
                    {
                        // CopyFrom keeps the same cached instance, so bindings holding it see the
                        // new contents.
                        m_cached_selection_a.CopyFrom(value);
                        OnPropertyChanged(nameof(SelectionA));
                        // Whether the test can run is asked again after the selection changes.
                        RunCommand.RaiseCanExecuteChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors SelectionA for side B, writing the test's SelectionB under its own transaction
        /// name.
        /// </summary>
        public Autodesk.Pelvotor.Api.Selection SelectionB
        {
            get
            {
                // the vm starts off without reading from the underlying objects, so always try to read
                LazyLoadProperties();

                return m_cached_selection_b;
            }

            set
            {
                // if equal then don't attempt to change - this prevents instability in guibound fields
                // if the value be set by the underlying logic, this will propagate to the GUI
                if (!value.ValueEquals(m_cached_selection_b))
                {
                    // self updating means that value should be changed internally and not to be written to the underlying object
                    if (!m_self_updating)
                    {
                        Service.TestsEditTest
                        (
                            ApiTest,
                            (t) =>
                            {
                                t.SelectionB.Selection.CopyFrom(value);
                                if (t.Status != ClashTestStatus.New)
                                    t.Status = ClashTestStatus.Old;
                            },
                            "edit_test_selection_b_transaction"
                        );
                    }
                    else
                    {
                        m_cached_selection_b.CopyFrom(value);
                        OnPropertyChanged(nameof(SelectionB));
                        RunCommand.RaiseCanExecuteChanged();
                    }
                }
            }
        }

        #endregion

        #region Status, Name, Priority, Issues, TotalIssues, AssignTo, LastRun, Tolerance
        /// <summary>
        /// Null and empty strings come back unchanged, so the caller can test the result with
        /// IsNullOrEmpty.
        /// </summary>
        string SafeTrim(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            return value.Trim();
        }

        /// <summary>
        /// The test's display name. A UI write trims the value and renames the test through
        /// EditTestName; blank or unchanged names are refused.
        /// </summary>
        public string TestName
        {
            get
            {
                LazyLoadProperties();
                return m_cached_name;
            }
            set
            {
                // Compares the untrimmed value first; the trimmed value is compared again below.
                if (m_cached_name != value)
                {
                    if (!m_self_updating)
                    {
                        value = SafeTrim(value);

                        // Editting a clash test to the exact same name it already has will result in a duplicate view
                        if (string.IsNullOrEmpty(value) || m_cached_name == value)
                        {
                            // Raising PropertyChanged without changing the cache makes bound
                            // fields reread the old name; for example, with the name Walls,
                            // entering a blank or " Walls " leaves Walls shown.
                            OnPropertyChanged(nameof(TestName));
                            return;
                        }

                        // Renames go through EditTestName and TestsEditDisplayName rather than
                        // TestsEditTest, and the cache is left for UpdateProperties to refresh.
                        EditTestName(this, value);
                    }
                    else
                    {
                        m_cached_name = value;
                        OnPropertyChanged(nameof(TestName));
                    }
                }
            }
        }

        /// <summary>
        /// Set only from UpdateProperties; any change also updates DisplayWarning.
        /// </summary>
        public LocalisedEnum<ClashTestStatus> Status
        {
            get
            {
                LazyLoadProperties();
                return m_cached_status;
            }
            private set
            {
                if (m_cached_status != value)
                {
                    m_cached_status = value;
                    OnPropertyChanged(nameof(Status));
                    // DisplayWarning is derived from Status, so it is notified with it.
                    OnPropertyChanged(nameof(DisplayWarning));
                }
            }
        }

        /// <summary>
        /// Priority of the test. UI writes go to the test as the integer value of the enum.
        /// </summary>
        public LocalisedEnum<ClashPriority.Value> Priority
        {
            get
            {
                LazyLoadProperties();
                return m_cached_priority;
            }
            set
            {
                if (m_cached_priority != value)
                {
                    if (!m_self_updating)
                    {
                        // No edit is attempted when there is no underlying test.
                        if (ApiTest != null)
                        {
                            Service.TestsEditTest
                            (
                                ApiTest,
                                (t) => { t.Priority = (int) value.Value; },
                                "changed_test_priority_transaction"
                            );
                        }
                    }
                    else
                    {
                        m_cached_priority = value;
                        OnPropertyChanged(nameof(Priority));
                    }
                }
            }
        }

        /// <summary>
        /// Issue counts are read-only to bindings and set only by UpdateTotals; each setter
        /// notifies only when the count actually changes.
        /// </summary>
        public int NewIssues
        {
            get
            {
                LazyLoadProperties();
                return m_cached_newissues;
            }
            private set
            {
                if (m_cached_newissues != value)
                {
                    m_cached_newissues = value;
                    OnPropertyChanged(nameof(NewIssues));
                }
            }
        }

        public int ActiveIssues
        {
            get
            {
                LazyLoadProperties();
                return m_cached_activeissues;
            }
            private set
            {
                if (m_cached_activeissues != value)
                {
                    m_cached_activeissues = value;
                    OnPropertyChanged(nameof(ActiveIssues));
                }
            }
        }

        public int ReviewedIssues
        {
            get
            {
                LazyLoadProperties();
                return m_cached_reviewedissues;
            }
            private set
            {
                if (m_cached_reviewedissues != value)
                {
                    m_cached_reviewedissues = value;
                    OnPropertyChanged(nameof(ReviewedIssues));
                }
            }
        }

        public int ApprovedIssues
        {
            get
            {
                LazyLoadProperties();
                return m_cached_approvedissues;
            }
            private set
            {
                if (m_cached_approvedissues != value)
                {
                    m_cached_approvedissues = value;
                    OnPropertyChanged(nameof(ApprovedIssues));
                }
            }
        }

        public int ResolvedIssues
        {
            get
            {
                LazyLoadProperties();
                return m_cached_resolvedissues;
            }
            private set
            {
                if (m_cached_resolvedissues != value)
                {
                    m_cached_resolvedissues = value;
                    OnPropertyChanged(nameof(ResolvedIssues));
                }
            }
        }

        /// <summary>
        /// Sum of TotalOpenIssues and TotalClosedIssues, as computed in UpdateTotals.
        /// </summary>
        public int TotalIssues
        {
            get
            {
                LazyLoadProperties();
                return m_cached_totalissues;
            }
            private set
            {
                if (m_cached_totalissues != value)
                {
                    m_cached_totalissues = value;
                    OnPropertyChanged(nameof(TotalIssues));
                }
            }
        }

        /// <summary>
        /// Count of New, Active and Reviewed results.
        /// </summary>
        public int TotalOpenIssues
        {
            get
            {
                LazyLoadProperties();
                return m_cached_openissues;
            }
            private set
            {
                if (m_cached_openissues != value)
                {
                    m_cached_openissues = value;
                    OnPropertyChanged(nameof(TotalOpenIssues));
                }
            }
        }

        /// <summary>
        /// Count of Approved and Resolved results.
        /// </summary>
        public int TotalClosedIssues
        {
            get
            {
                LazyLoadProperties();
                return m_cached_closedissues;
            }
            private set
            {
                if (m_cached_closedissues != value)
                {
                    m_cached_closedissues = value;
                    OnPropertyChanged(nameof(TotalClosedIssues));
                }
            }
        }

        /// <summary>
        /// Time of the last run, stored as received from the test and converted with ToLocalTime on
        /// each read; null stays null.
        /// </summary>
        public DateTime? LastRun
        {
            get
            {
                LazyLoadProperties();
                return m_cached_lastrun?.ToLocalTime();
            }
            private set
            {
                if (m_cached_lastrun != value)
                {
                    if (value != null)
                        m_cached_lastrun = (DateTime)value;
                    else m_cached_lastrun = null;
                    OnPropertyChanged(nameof(LastRun));
                }
            }
        }

        /// <summary>
        /// Default assignee for the test's issues; unlike the other settable properties, the cache
        /// is updated before the edit is sent.
        /// </summary>
        public Autodesk.Pelvotor.Api.Assignee DefaultAssignee
        {
            get
            {
                LazyLoadProperties();
                return m_cached_default_assignee;
            }
            set
            {
                if (m_cached_default_assignee != value)
                {
                    // The cache takes the value before the flag check, so the new assignee shows
                    // immediately even on the path that writes to the test.
                    m_cached_default_assignee = value;
                    if (!m_self_updating)
                    {
                        // A null assignee becomes an empty Assignee before being written, so the
                        // test receives an object from here, and the cache keeps that empty
                        // object.
                        if (m_cached_default_assignee == null) m_cached_default_assignee = new Autodesk.Pelvotor.Api.Assignee();
                        Service.TestsEditTest(ApiTest, ct =>
                        {
                            ct.DefaultAssignee = m_cached_default_assignee;
                        }, "set_test_default_assignee_transaction");

                    }
                    // Notifies in both paths, since the cache changed either way.
                    OnPropertyChanged(nameof(DefaultAssignee));
                }
            }
        }

        /// <summary>
        /// Whether composites are merged; UI writes go to the test, and the cache changes only
        /// during UpdateProperties.
        /// </summary>
        public bool MergeComposites
        {
            get
            {
                LazyLoadProperties();
                return m_cached_merge_composites;
            }
            set
            {
                if (m_cached_merge_composites != value)
                {
                    if (!m_self_updating)
                    {
                        Service.TestsEditTest
                        (
                            ApiTest,
                            (t) => { t.MergeComposites = value; },
                            "edit_test_merge_composites_transaction"
                        );
                    }
                    else
                    {
                        m_cached_merge_composites = value;
                        OnPropertyChanged(nameof(MergeComposites));
                    }
                }
            }
        }

        /// <summary>
        /// Visible only when the status is Old; New, Partial and Ok collapse it.
        /// </summary>
        public Visibility DisplayWarning
        {
            get { return Status.Value == ClashTestStatus.Old ? Visibility.Visible : Visibility.Collapsed; }
        }

        #endregion

        #region IgnoreRules

        /// <summary>
        /// Rules applied to the test, read-only to bindings and refreshed from the test by
        /// UpdateProperties.
        /// </summary>
        public RuleCollection IgnoreRules
        {
            get
            {
                LazyLoadProperties();
                return m_cached_ignorerules;
            }
            private set
            {
                // ValueEquals compares contents, so assigning an equal collection from the test
                // neither stores nor publishes anything.
                if (!value.ValueEquals(m_cached_ignorerules))
                {
                    // The cache holds the result of CreateCopy rather than the passed collection,
                    // so later comparisons are against what was stored here.
                    m_cached_ignorerules = value.CreateCopy();
                    OnPropertyChanged(nameof(IgnoreRules));
                    // Other listeners learn of rule changes through this aggregator event, which
                    // carries this view model.
                    Aggregator.GetEvent<TestIgnoreRulesChanged>().Publish(this);
                }
            }
        }

        #endregion

        #region Tolerance

        /// <summary>
        /// Simulation step of the test; UI writes go to the test, and the cache changes only during
        /// UpdateProperties.
        /// </summary>
        public double Step
        {
            get
            {
                LazyLoadProperties();
                return m_cached_step;
            }
            set
            {
                if (value != m_cached_step)
                {
                    if (!m_self_updating)
                    {
                        Service.TestsEditTest
                        (
                            ApiTest,
                            (t) => { t.SimulationStep = value; },
                            "edit_test_step_transaction"
                        );
                    }
                    else
                    {
                        m_cached_step = value;
                        OnPropertyChanged(nameof(Step));
                    }
                }
            }
        }

        /// <summary>
        /// Tolerance as a unit-aware value, returned as the same object for the life of the view
        /// model once created.
        /// </summary>
        public LinearUnitVm Tolerance
        {
            get
            {
                LazyLoadProperties();

                // Created on first read, with Tolerance_Changed as its change callback.
                if (m_cached_tolerance == null)
                    m_cached_tolerance = new LinearUnitVm(PropertyUtils.GetName(() => Tolerance), true, 
                        null, x => Tolerance_Changed(x));

                return m_cached_tolerance;
            }
        }

        /// <summary>
        /// Called from UpdateProperties with the test's tolerance. It reads through the Tolerance
        /// getter, so the unit object exists before its Value is set, and notifies because the
        /// returned object stays the same.
        /// </summary>
        private void SetTolerance(double value)
        {
            if (value != Tolerance.Value)
            {
                Tolerance.Value = value;
                OnPropertyChanged(nameof(Tolerance));
            }
        }

        /// <summary>
        /// Writes the unit object's current Value to the test. While m_self_updating is true, as
        /// when SetTolerance runs from UpdateProperties, nothing is written, so a value read from
        /// the test is not sent back.
        /// </summary>
        public void Tolerance_Changed(double new_value)
        {
            if (!m_self_updating)
            {
                Service.TestsEditTest
                (
                    ApiTest,
                    (t) => { t.Tolerance = Tolerance.Value; },
                    "edit_test_tolerance_transaction"
                );
            }
        }

        #endregion

        #region Test Type and Simulation

        /// <summary>
        /// Read-only; changes go through SetTestType.
        /// </summary>
        public ClashTestType TestType { get { LazyLoadProperties(); return m_cached_test_type; } }
        public string CustomTestName { get { LazyLoadProperties(); return m_cached_custom_test_name; } }

        /// <summary>
        /// Sets the test type and custom name, either as one edit to the test or, while
        /// self-updating, in the cache.
        /// </summary>
        public void SetTestType(ClashTestType test_type, string custom_test_name = "")
        {
            bool test_type_changed = test_type != m_cached_test_type;
            bool custom_changed = custom_test_name != m_cached_custom_test_name;

            // Returns with no edit or notification when neither value differs.
            if (!test_type_changed && !custom_changed) return;

            if (!m_self_updating)
            {
                // Type and custom name are written together in one edit, even if only one of them
                // changed.
                Service.TestsEditTest
                (
                    ApiTest,
                    (t) => { t.TestType = test_type; t.CustomTestName = custom_test_name; },
                    "edit_test_type_transaction"
                );
            }
            else
            {
                // Only fields that differ are stored and notified, and RunCommand is re-queried
                // only when the type changes.
                if (custom_changed) m_cached_custom_test_name = custom_test_name;

                if (test_type_changed) m_cached_test_type = test_type;

                if (custom_changed) OnPropertyChanged(nameof(CustomTestName));
                if (test_type_changed)
                {
                    OnPropertyChanged(nameof(TestType));
                    RunCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Sets the simulation type and the animator simulation reference, as one edit or, while
        /// self-updating, in the cache.
        /// </summary>
        public void SetSimulation(SimulationType sim_type, SavedItemReference anim_sim)
        {
            // A difference in either value is enough to act.
            if (sim_type != m_cached_simulation_type || anim_sim != m_cached_animator_simulation)
            {
                if (!m_self_updating)
                {
                    Service.TestsEditTest
                    (
                        ApiTest,
                        (t) => { t.SimulationType = sim_type; t.AnimatorSimulation = anim_sim; },
                        "edit_test_simulation_transaction"
                    );
                }
                else
                {
                    // Both values are stored whenever either differs, and both properties are
                    // notified.
                    m_cached_simulation_type = sim_type;
                    m_cached_animator_simulation = anim_sim;
                    OnPropertyChanged(nameof(SimulationType));
                    OnPropertyChanged(nameof(AnimatorSimulation));
                }
            }
        }

        /// <summary>
        /// Read-only; changes go through SetSimulation.
        /// </summary>
        public SimulationType SimulationType { get { LazyLoadProperties(); return m_cached_simulation_type; } }

        #endregion

        #region Selection Properties

        /// <summary>
        /// Self-intersect flag for side A, kept in m_cached_clash_selection_a. UI edits write the
        /// test's SelectionA and mark an already-run test Old, as the selection setters do.
        /// </summary>
        public bool SelfIntersectsA
        {
            get
            {
                LazyLoadProperties();
                return m_cached_clash_selection_a.SelfIntersect; 
            }
            set
            {
                if (m_cached_clash_selection_a.SelfIntersect != value)
                {
                    if (!m_self_updating)
                    {
                        Service.TestsEditTest
                        (
                            ApiTest,
                            (t) =>
                            {
                                t.SelectionA.SelfIntersect = value;
                                if (t.Status != ClashTestStatus.New)
                                    t.Status = ClashTestStatus.Old;
                            },
                            "edit_test_selection_a_transaction"
                        );
                    }
                    else
                    {
                        m_cached_clash_selection_a.SelfIntersect = value;
                        OnPropertyChanged(nameof(SelfIntersectsA));
                        // Whether the test can run is asked again after the flag changes.
                        RunCommand.RaiseCanExecuteChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors SelfIntersectsA for side B.
        /// </summary>
        public bool SelfIntersectsB
        {
            get
            {
                LazyLoadProperties();
                return m_cached_clash_selection_b.SelfIntersect;
            }
            set
            {
                if (m_cached_clash_selection_b.SelfIntersect != value)
                {
                    if (!m_self_updating)
                    {
                        Service.TestsEditTest
                        (
                            ApiTest,
                            (t) =>
                            {
                                t.SelectionB.SelfIntersect = value;
                                if (t.Status != ClashTestStatus.New)
                                    t.Status = ClashTestStatus.Old;
                            },
                            "edit_test_selection_b_transaction"
                        );
                    }
                    else
                    {
                        m_cached_clash_selection_b.SelfIntersect = value;
                        OnPropertyChanged(nameof(SelfIntersectsB));
                        RunCommand.RaiseCanExecuteChanged();
                    }
                }
            }
        }

        #endregion

        #region Primitive Types

        /// <summary>
        /// Stores side A's primitive types from the test with no flag check and notifies only the
        /// flags that flipped; for example, going from Triangles to Triangles|Lines raises only
        /// HasLinesA.
        /// </summary>
        private void SetPrimTypesA(PrimitiveTypes value)
        {
            PrimitiveTypes previous = m_cached_clash_selection_a.PrimitiveTypes;
            m_cached_clash_selection_a.PrimitiveTypes = value;

            if (previous.HasFlag(PrimitiveTypes.Triangles) != value.HasFlag(PrimitiveTypes.Triangles))
                OnPropertyChanged(nameof(HasTrianglesA));
            if (previous.HasFlag(PrimitiveTypes.Lines) != value.HasFlag(PrimitiveTypes.Lines))
                OnPropertyChanged(nameof(HasLinesA));
            if (previous.HasFlag(PrimitiveTypes.Points) != value.HasFlag(PrimitiveTypes.Points))
                OnPropertyChanged(nameof(HasPointsA));
        }

        /// <summary>
        /// Mirrors SetPrimTypesA for side B.
        /// </summary>
        private void SetPrimTypesB(PrimitiveTypes value)
        {
            PrimitiveTypes previous = m_cached_clash_selection_b.PrimitiveTypes;
            m_cached_clash_selection_b.PrimitiveTypes = value;

            if (previous.HasFlag(PrimitiveTypes.Triangles) != value.HasFlag(PrimitiveTypes.Triangles))
                OnPropertyChanged(nameof(HasTrianglesB));
            if (previous.HasFlag(PrimitiveTypes.Lines) != value.HasFlag(PrimitiveTypes.Lines))
                OnPropertyChanged(nameof(HasLinesB));
            if (previous.HasFlag(PrimitiveTypes.Points) != value.HasFlag(PrimitiveTypes.Points))
                OnPropertyChanged(nameof(HasPointsB));
        }

        /// <summary>
        /// Sets or clears the change bits in start. The OR ensures the bits are set, so the XOR
        /// then clears exactly them; for example, start Triangles|Lines with change Lines and set
        /// false gives Triangles, and with change Points and set true gives all three.
        /// </summary>
        public PrimitiveTypes TogglePrimitiveTypes(PrimitiveTypes start, PrimitiveTypes change, bool set)
        {
            PrimitiveTypes updated = start | change;
            if (!set)
                updated ^= change;
            return updated;
        }

        /// <summary>
        /// Whether side A includes triangles; one of six flag properties built on
        /// TogglePrimitiveTypes.
        /// </summary>
        public bool HasTrianglesA
        {
            get
            {
                LazyLoadProperties();
                return m_cached_clash_selection_a.PrimitiveTypes.HasFlag(PrimitiveTypes.Triangles);
            }
            set
            {
                // Reading through the getter forces the lazy load before comparing.
                if (HasTrianglesA == value) return;
                PrimitiveTypes changed = TogglePrimitiveTypes(m_cached_clash_selection_a.PrimitiveTypes, PrimitiveTypes.Triangles, value);
                if (!m_self_updating)
                {
                    // If clearing this flag would leave None, no edit is sent and the cache stays
                    // as it was, so these setters never send None to the test; for example,
                    // unticking Triangles when only Triangles is set does nothing.
                    if (changed != PrimitiveTypes.None)
                    {
                        Service.TestsEditTest
                        (
                            ApiTest,
                            (t) =>
                            {
                                t.SelectionA.PrimitiveTypes = changed;
                                if (t.Status != ClashTestStatus.New)
                                    t.Status = ClashTestStatus.Old;
                            },
                            "edit_test_selection_a_transaction"
                        );
                    }
                }
                else
                {
                    // While self-updating, the new flag set is stored and only this flag is
                    // notified.
                    m_cached_clash_selection_a.PrimitiveTypes = changed;
                    OnPropertyChanged(nameof(HasTrianglesA));
                }
            }
        }

        /// <summary>
        /// Same pattern as HasTrianglesA, for triangles on side B.
        /// </summary>
        public bool HasTrianglesB
        {
            get
            {
                LazyLoadProperties();
                return m_cached_clash_selection_b.PrimitiveTypes.HasFlag(PrimitiveTypes.Triangles);
            }
            set
            {
                if (HasTrianglesB == value) return;
                PrimitiveTypes changed = TogglePrimitiveTypes(m_cached_clash_selection_b.PrimitiveTypes, PrimitiveTypes.Triangles, value);
                if (!m_self_updating)
                {
                    if (changed != PrimitiveTypes.None)
                    {
                        Service.TestsEditTest
                        (
                            ApiTest,
                            (t) =>
                            {
                                t.SelectionB.PrimitiveTypes = changed;
                                if (t.Status != ClashTestStatus.New)
                                    t.Status = ClashTestStatus.Old;
                            },
                            "edit_test_selection_b_transaction"
                        );
                    }
                }
                else
                {
                    m_cached_clash_selection_b.PrimitiveTypes = changed;
                    OnPropertyChanged(nameof(HasTrianglesB));
                }
            }
        }

        /// <summary>
        /// Same pattern as HasTrianglesA, for lines on side A.
        /// </summary>
        public bool HasLinesA
        {
            get
            {
                LazyLoadProperties();
                return m_cached_clash_selection_a.PrimitiveTypes.HasFlag(PrimitiveTypes.Lines);
            }
            set
            {
                if (HasLinesA == value) return;
                PrimitiveTypes changed = TogglePrimitiveTypes(m_cached_clash_selection_a.PrimitiveTypes, PrimitiveTypes.Lines, value);
                if (!m_self_updating)
                {
                    if (changed != PrimitiveTypes.None)
                    {
                        Service.TestsEditTest
                        (
                            ApiTest,
                            (t) =>
                            {
                                t.SelectionA.PrimitiveTypes = changed;
                                if (t.Status != ClashTestStatus.New)
                                    t.Status = ClashTestStatus.Old;
                            },
                            "edit_test_selection_a_transaction"
                        );
                    }
                }
                else
                {
                    m_cached_clash_selection_a.PrimitiveTypes = changed;
                    OnPropertyChanged(nameof(HasLinesA));
                }
            }
        }

        /// <summary>
        /// Same pattern as HasTrianglesA, for lines on side B.
        /// </summary>
        public bool HasLinesB
        {
            get
            {
                LazyLoadProperties();
                return m_cached_clash_selection_b.PrimitiveTypes.HasFlag(PrimitiveTypes.Lines);
            }
            set
            {
                if (HasLinesB == value) return;
                PrimitiveTypes changed = TogglePrimitiveTypes(m_cached_clash_selection_b.PrimitiveTypes, PrimitiveTypes.Lines, value);
                if (!m_self_updating)
                {
                    if (changed != PrimitiveTypes.None)
                    {
                        Service.TestsEditTest
                        (
                            ApiTest,
                            (t) =>
                            {
                                t.SelectionB.PrimitiveTypes = changed;
                                if (t.Status != ClashTestStatus.New)
                                    t.Status = ClashTestStatus.Old;
                            },
                            "edit_test_selection_b_transaction"
                        );
                    }
                }
                else
                {
                    m_cached_clash_selection_b.PrimitiveTypes = changed;
                    OnPropertyChanged(nameof(HasLinesB));
                }
            }
        }

        /// <summary>
        /// Same pattern as HasTrianglesA, for points on side A.
        /// </summary>
        public bool HasPointsA
        {
            get
            {
                LazyLoadProperties();
                return m_cached_clash_selection_a.PrimitiveTypes.HasFlag(PrimitiveTypes.Points);
            }
            set
            {
                if (HasPointsA == value) return;
                PrimitiveTypes changed = TogglePrimitiveTypes(m_cached_clash_selection_a.PrimitiveTypes, PrimitiveTypes.Points, value);
                if (!m_self_updating)
                {
                    if (changed != PrimitiveTypes.None)
                    {
                        Service.TestsEditTest
                        (
                            ApiTest,
                            (t) =>
                            {
                                t.SelectionA.PrimitiveTypes = changed;
                                if (t.Status != ClashTestStatus.New)
                                    t.Status = ClashTestStatus.Old;
                            },
                            "edit_test_selection_a_transaction"
                        );
                    }
                }
                else
                {
                    m_cached_clash_selection_a.PrimitiveTypes = changed;
                    OnPropertyChanged(nameof(HasPointsA));
                }
            }
        }

        /// <summary>
        /// Same pattern as HasTrianglesA, for points on side B.
        /// </summary>
        public bool HasPointsB
        {
            get
            {
                LazyLoadProperties();
                return m_cached_clash_selection_b.PrimitiveTypes.HasFlag(PrimitiveTypes.Points);
            }
            set
            {
                if (HasPointsB == value) return;
                PrimitiveTypes changed = TogglePrimitiveTypes(m_cached_clash_selection_b.PrimitiveTypes, PrimitiveTypes.Points, value);
                if (!m_self_updating)
                {
                    if (changed != PrimitiveTypes.None)
                    {
                        Service.TestsEditTest
                        (
                            ApiTest,
                            (t) =>
                            {
                                t.SelectionB.PrimitiveTypes = changed;
                                if (t.Status != ClashTestStatus.New)
                                    t.Status = ClashTestStatus.Old;
                            },
                            "edit_test_selection_b_transaction"
                        );
                    }
                }
                else
                {
                    m_cached_clash_selection_b.PrimitiveTypes = changed;
                    OnPropertyChanged(nameof(HasPointsB));
                }
            }
        }

        #endregion

        #region AnimatorSimulation

        /// <summary>
        /// Read-only; changes go through SetSimulation together with the simulation type.
        /// </summary>
        public SavedItemReference AnimatorSimulation { get { LazyLoadProperties(); return m_cached_animator_simulation; } }

        #endregion
        
        #region Helpers

        /// <summary>
        /// Renames ApiTest in its own named transaction. Returns false with nothing changed when
        /// test_vm or ApiTest is null, and true after the commit.
        /// </summary>
        protected bool EditTestName(ClashTestVM test_vm, string name)
        {
            if (test_vm != null)
            {
                ClashTest nw_test = ApiTest;
                if (nw_test != null)
                {
                    string transaction_name = ClashDockPane.GetLocalisedString("edit_test_name_transaction");
                    // If TestsEditDisplayName throws, Commit is skipped and the transaction is
                    // disposed without being committed.
                    using (Transaction nw_transaction = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(transaction_name))
                    {
                        Service.TestsEditDisplayName
                        (
                            nw_test,
                            name
                        );
                        nw_transaction.Commit();
                    }
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region localised strings for status, priority etc.

        /// <summary>
        /// Built once during type initialisation with one localised entry for each of the four test
        /// statuses: New, Old, Partial and Ok.
        /// </summary>
        private static List<LocalisedEnum<ClashTestStatus>> s_localisedStatus = BuildLocalisedStatus();

        /// <summary>
        /// Each label is read with GetStringSafe by resource key and paired with its status value.
        /// </summary>
        private static List<LocalisedEnum<ClashTestStatus>> BuildLocalisedStatus()
        {
            List<LocalisedEnum<ClashTestStatus>> result =
                new List<LocalisedEnum<ClashTestStatus>>
                {
                    new LocalisedEnum<ClashTestStatus>(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("lcclash_status_new"), ClashTestStatus.New),
                    new LocalisedEnum<ClashTestStatus>(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("lcclash_status_old"), ClashTestStatus.Old),
                    new LocalisedEnum<ClashTestStatus>(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("lcclash_status_partial"), ClashTestStatus.Partial),
                    new LocalisedEnum<ClashTestStatus>(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("lcclash_status_ok"), ClashTestStatus.Ok)
                };

            return result;
        }

        /// <summary>
        /// The shared static list, exposed as a sequence for binding.
        /// </summary>
        public static IEnumerable<LocalisedEnum<ClashTestStatus>> StatusList
        {
            get { return s_localisedStatus; }
        }



        /// <summary>
        /// Maps a status to its localised entry by searching the shared list with Find.
        /// </summary>
        public static LocalisedEnum<ClashTestStatus> LookupStatus(ClashTestStatus status)
        {
            return LocalisedEnum<ClashTestStatus>.Find(status, s_localisedStatus);
        }
        
        #endregion

        #region Not in LCI
        /// <summary>
        /// After the base deregisters the view model, the cached name is prefixed, so a bound name
        /// shows the test as deregistered.
        /// </summary>
        public override void Deregister()
        {
            base.Deregister();
            m_cached_name = "Deregistered: " + m_cached_name;
        }
        #endregion
    }
}
