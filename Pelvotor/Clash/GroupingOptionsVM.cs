/*
 * Backs the clash grouping panel: it keeps a holder per clash test, the list of grouping rules,
 * status filters, label settings and the category list, and recomputes a preview whenever any of
 * them changes. Activate subscribes to document, test-data and current-test events and rebuilds
 * the holders; Deactivate and disposal remove the subscriptions. Selecting holders updates a
 * running count that IsValid and BuildPreview depend on, and BlockUpdate suppresses preview
 * rebuilding during bulk changes. ApplyGrouping runs each selected test's grouping inside one
 * progress session, test operation and document transaction, then restores the previously current
 * test.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Clash;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.Clash
{
  using LcOpState = PelvoTor.clr.LcOpState;
    internal class GroupingOptionsVM : BaseVM
    {
        /// <summary>
        /// Held through BlockUpdate; while it is locked, BuildPreview returns immediately, so bulk
        /// changes such as Update rebuild the preview once at the end instead of on every holder.
        /// </summary>
        private Lockable m_update_lock = new Lockable();

        public IClashService Service { get; private set; }

        /// <summary>
        /// File name of the main document at the last refresh, compared in Activate to choose
        /// between a full document refresh and a plain test update.
        /// </summary>
        private string m_current_filename;
        private string[] m_treeSelectionStrings;
        private string[] m_levelGridStrings;

        private ObservableCollection<ClashTestHolder> m_tests;
        private ObservableCollection<NamedConstant> m_categoryList;
        private IEnumerable<StatusGroupingOption> m_status_options;

        /// <summary>
        /// Number of holders with Selected set, kept by Holder_SelectedChanged and reset to zero
        /// when Update rebuilds the holders.
        /// </summary>
        private int m_selectedTestsCount;

        private ObservableCollection<GroupingOptionVM> m_options;

        public event EventHandler<ClashTestHolder> ClashTestSelected;

        public ObservableCollection<ClashTestHolder> Tests
        {
            get { return m_tests; }
        }

        public IList<GroupingOptionVM> OptionsList
        {
            get { return m_options; }
        }


        public IEnumerable<NamedConstant> CategoryList
        {
            get { return m_categoryList; }
        }

        private bool m_addDateLabel;

        public bool AddDateLabel
        {
            get { return m_addDateLabel; }
            set
            {
                // Each label and grouping flag setter rebuilds the preview before announcing its
                // own change, so the preview counts already reflect the new value when bindings
                // refresh.
                m_addDateLabel = value;
                BuildPreview();
                OnPropertyChanged("AddDateLabel");
            }
        }

        private bool m_addTextLabel;

        public bool AddTextLabel
        {
            get { return m_addTextLabel; }
            set
            {
                m_addTextLabel = value;
                BuildPreview();
                OnPropertyChanged("AddTextLabel");
            }
        }

        private string m_textLabel;

        public string TextLabel
        {
            get { return m_textLabel; }
            set
            {
                m_textLabel = value;
                BuildPreview();
                OnPropertyChanged("TextLabel");
            }
        }

        private bool m_keepExistingGroups;

        public bool KeepExistingGroups
        {
            get { return m_keepExistingGroups; }
            set
            {
                m_keepExistingGroups = value;
                BuildPreview();
                OnPropertyChanged("KeepExistingGroups");
            }
        }

        private bool m_haveDefaultGroup;

        public bool HaveDefaultGroup
        {
            get { return m_haveDefaultGroup; }
            set
            {
                m_haveDefaultGroup = value;
                BuildPreview();
                OnPropertyChanged("HaveDefaultGroup");
            }
        }

        private bool m_populateExistingGroups;

        public bool PopulateExistingGroups
        {
            get { return m_populateExistingGroups; }
            set
            {
                m_populateExistingGroups = value;
                BuildPreview();
                OnPropertyChanged("PopulateExistingGroups");
            }
        }

        public IEnumerable<string> TreeSelectionItems
        {
            get
            {
                // Built once on first read from localized names and reused afterwards.
                if (m_treeSelectionStrings == null)
                {
                    m_treeSelectionStrings = new[]
                    {
                        ClashDockPane.GetLocalisedString("Clash_Plugin_Grouping_File"),
                        ClashDockPane.GetLocalisedString("Clash_Plugin_Grouping_Layer"),
                        ClashDockPane.GetLocalisedString("Clash_Plugin_Grouping_First_Object"),
                        ClashDockPane.GetLocalisedString("Clash_Plugin_Grouping_Last_Object"),
                        ClashDockPane.GetLocalisedString("Clash_Plugin_Grouping_Last_Unique"),
                    };
                }
                return m_treeSelectionStrings;
            }
        }

        public IEnumerable<string> LevelGridItems
        {
            get
            {
                if (m_levelGridStrings == null)
                {
                    m_levelGridStrings = new[]
                    {
                        ClashDockPane.GetLocalisedString("Clash_Plugin_Grouping_Level"),
                        ClashDockPane.GetLocalisedString("Clash_Plugin_Grouping_Grid_Intersection"),
                        ClashDockPane.GetLocalisedString("Clash_Plugin_Grouping_Grid_Level"),
                        ClashDockPane.GetLocalisedString("Clash_Plugin_Grouping_Level_Grid"),
                    };
                }
                return m_levelGridStrings;
            }
        }

        public IEnumerable<StatusGroupingOption> StatusOptions
        {
            get { return m_status_options; }
        }

        private string m_previewText;

        public string PreviewText
        {
            get { return m_previewText; }
        }

        /// <summary>
        /// Null rather than zero means the preview ran out of time before all selected tests were
        /// counted.
        /// </summary>
        private int? m_previewGroupCount;

        public int? PreviewGroupCount
        {
            get { return m_previewGroupCount; }
        }

        private int? m_previewUngroupedCount;

        public int? PreviewUngroupedCount
        {
            get { return m_previewUngroupedCount; }
        }


        public bool IsValid
        {
            get
            {
                // Needs at least one selected test and every grouping rule valid; with no rules at
                // all, All returns true.
                if (m_selectedTestsCount <= 0)
                    return false;

                return m_options.All(o => o.IsValid);
            }
        }

        public bool HasGrids
        {
            get { return Service.ModelHasGridsAndLevels; }
        }


        public String TodaysDateText
        {
            get
            {
                // The localized template receives today's date in the current culture's short date
                // format.
                var text = string.Format(ClashDockPane.GetLocalisedString("Clash_Plugin_Grouping_TodaysDateText"),
                    DateTime.Now.ToString("d"));
                return text;
            }
        }

        public GroupingOptionsVM(IClashService service)
            : base("GroupingOptionsVM")
        {
            this.Service = service;

            // Wraps every status in a checkable option and checks New and Active; First throws if
            // either status is absent from StatusList.
            this.m_status_options = ClashIssueVM.StatusList.Select(s => new StatusGroupingOption(s)).ToList();
            m_status_options.First(o => o.Name.Value == ClashResultStatus.New).Value = true;
            m_status_options.First(o => o.Name.Value == ClashResultStatus.Active).Value = true;

            // Any property change on a status option rebuilds the preview.
            foreach (var opt in m_status_options)
            {
                opt.PropertyChanged +=
                    (object s, PropertyChangedEventArgs e) => { BuildPreview(); };
            }

            // These setters call BuildPreview before m_options and m_tests exist; it returns
            // before reaching them because the selected count is still zero.
            KeepExistingGroups = true;
            PopulateExistingGroups = true;

            m_previewText = "";

            // The options and category collections must exist before ResetCategories, which walks
            // m_options to point each rule at the placeholder category.
            this.m_options = new ObservableCollection<GroupingOptionVM>();
            AddOption();

            this.m_tests = new ObservableCollection<ClashTestHolder>();
            this.m_categoryList = new ObservableCollection<NamedConstant>();
            ResetCategories();
        }

        /// <summary>
        /// Dispose the returned object, typically with using, to lift the block; BuildPreview is
        /// skipped while it is held.
        /// </summary>
        public IDisposable BlockUpdate()
        {
            return m_update_lock.Lock();
        }


        /// <summary>
        /// Activation counter; Activate acts only when it is zero, and Deactivate unsubscribes when
        /// it drops back to zero.
        /// </summary>
        private int m_active_count;

        internal void Activate()
        {
            if (m_active_count == 0)
            {
                m_active_count++;
                var doc = Service.ClashDoc;
                if (doc != null)
                {
                    doc.TestsData.Changed += TestsData_Changed;
                }

                Autodesk.Pelvotor.Api.Application.MainDocumentChanged += Application_DocumentChanged;
                Autodesk.Pelvotor.Api.Application.MainDocument.Models.CollectionChanged +=
                    Application_DocumentChanged;
                ClashCurrentIssue.CurrentTestChanged += ClashCurrentIssue_CurrentTestChanged;
                var fileName = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentFileName;
                // When the document changed while inactive, a full refresh also recomputes
                // categories and grid availability; otherwise only the test holders are rebuilt.
                if (m_current_filename != fileName)
                {
                    Application_DocumentChanged(null, null);
                }
                else
                {
                    Update();
                }
            }
        }

        internal void Deactivate()
        {
            m_active_count--;
            if (m_active_count == 0)
            {
                DeactivateEx();
            }
        }

        /// <summary>
        /// Removes the handlers Activate added; disposal calls it directly, whatever the activation
        /// count.
        /// </summary>
        private void DeactivateEx()
        {
            ClashCurrentIssue.CurrentTestChanged -= ClashCurrentIssue_CurrentTestChanged;
            Autodesk.Pelvotor.Api.Application.MainDocumentChanged -= Application_DocumentChanged;
            Autodesk.Pelvotor.Api.Application.MainDocument.Models.CollectionChanged -= Application_DocumentChanged;
            var doc = Service.ClashDoc;
            if (doc != null)
            {
                doc.TestsData.Changed -= TestsData_Changed;
            }
        }

        /// <summary>
        /// Adding a rule announces IsValid but does not rebuild the preview, unlike RemoveOption.
        /// </summary>
        public void AddOption()
        {
            var option = new GroupingOptionVM(this);
            option.PropertyChanged += option_PropertyChanged;
            m_options.Add(option);

            OnPropertyChanged("IsValid");
        }

        public void RemoveOption(GroupingOptionVM opt)
        {
            m_options.Remove(opt);
            BuildPreview();

            OnPropertyChanged("IsValid");
        }

        /// <summary>
        /// Only validity changes of a rule are forwarded; other rule properties are not observed
        /// here.
        /// </summary>
        private void option_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsValid")
            {
                OnPropertyChanged("IsValid");
            }
        }

        public void ApplyGrouping()
        {
            var groupProgress = Autodesk.Pelvotor.Api.Application.BeginProgress();

            var tests = m_tests.Where(t => t.Selected).ToList();

            // The current test is saved and cleared, and issue notifications are disabled for the
            // duration of grouping; the test is restored after PopDisable.
            var activeTest = ClashCurrentIssue.CurrentTest;
            ClashCurrentIssue.CurrentIssue = null;
            ClashCurrentIssue.CurrentTest = null;
            ClashCurrentIssue.PushDisable();

            var numTests = tests.Count();
            var testCount = 0;

            using (Service.Tests.RunOperation(tests.Select(h => h.Test), true, true))
            {
                using (var t = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(
                           ClashDockPane.GetLocalisedString("Clash_Plugin_Grouping_Group_Button")))
                {
                    // testCount is still zero, so each test gets an equal share: with 4 selected
                    // tests, each sub-operation spans 0.25 of the progress.
                    var operationLength = 1.0 / (numTests - testCount);

                    foreach (var test in tests)
                    {
                        groupProgress.BeginSubOperation(operationLength, test.DisplayName);
                        test.ApplyGrouping(groupProgress);

                        groupProgress.EndSubOperation();

                        // Cancelling stops after the current test, but the transaction is still
                        // committed, so tests already grouped keep their groups.
                        if (groupProgress.IsCanceled)
                            break;
                    }

                    t.Commit();
                }
            }

            ClashCurrentIssue.PopDisable();

            ClashCurrentIssue.CurrentTest = activeTest;

            Autodesk.Pelvotor.Api.Application.EndProgress();
        }

        public void BuildPreview()
        {
            // Skipped while BlockUpdate is held, leaving the previous preview values untouched.
            if (m_update_lock.IsLocked)
                return;

            m_previewText = "";
            m_previewGroupCount = 0;
            m_previewUngroupedCount = 0;

            // Returns early when IsValid is false, after the fields have been cleared.
            if (!IsValid)
                return;

            var tests = m_tests.Where(t => t.Selected).ToList();

            // One two-second deadline covers all selected tests together and is also passed to
            // BuildGroups.
            var timeout = DateTime.Now + TimeSpan.FromSeconds(2.0);
            foreach (var testVM in tests)
            {
                var groups = testVM.BuildGroups(true, null, timeout);

                if (groups != null)
                {
                    m_previewGroupCount += groups.Count();
                    foreach (var group in groups)
                    {
                        // A group with an empty key counts as ungrouped items unless a default
                        // group is kept: three groups, one unkeyed with 5 items, and
                        // HaveDefaultGroup off give 2 groups and 5 ungrouped.
                        if (string.IsNullOrEmpty(group.Key) && !HaveDefaultGroup)
                        {
                            m_previewGroupCount--;
                            m_previewUngroupedCount += group.Count();
                        }

                        // The sample label comes from the first non-empty key found across all
                        // selected tests.
                        if (string.IsNullOrEmpty(m_previewText) && !string.IsNullOrEmpty(group.Key))
                            m_previewText = testVM.BuildLabel(group.Key);
                    }
                }

                // Checked after each test, so a slow test still finishes; the counts then become
                // null to show they are incomplete, while the sample label is kept.
                if (timeout < DateTime.Now)
                {
                    m_previewGroupCount = null;
                    m_previewUngroupedCount = null;
                    break;
                }
            }

            OnPropertyChanged("PreviewText");
            OnPropertyChanged("PreviewGroupCount");
            OnPropertyChanged("PreviewUngroupedCount");
        }

        private void Application_DocumentChanged(object sender, EventArgs e)
        {
            // Cleared first, so a missing main document leaves no stale file name and skips the
            // refresh.
            this.m_current_filename = null;
            if (Autodesk.Pelvotor.Api.Application.MainDocument != null)
            {
                this.m_current_filename = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentFileName;
                Update();
                // Categories are queried from the document only when some rule groups by property;
                // otherwise rules fall back to the placeholder category and reset their
                // properties.
                if (m_options.Any(o => o.GroupMode == GroupByMode.PropertyMode))
                    UpdateCategories();
                else
                {
                    ResetCategories();
                    ResetProperties();
                }

                OnPropertyChanged(nameof(HasGrids));
            }
        }

        private void TestsData_Changed(object sender, SavedItemChangedEventArgs e)
        {
            // Reacts only when the new or old saved item is a clash test.
            if (e.NewItem is ClashTest || e.OldItem is ClashTest)
                Update();
        }

        private void ClashCurrentIssue_CurrentTestChanged(object sender, EventArgs e)
        {
            var activeTest = ClashCurrentIssue.CurrentTest;
            ClashTestHolder selectedHolder = null;
            
            // A single selection follows the current test: it is cleared, and if fewer than two
            // tests remain selected, the holder matching the current test by Guid is selected and
            // announced. Two or more selected tests are left alone.
            if (m_selectedTestsCount == 1)
            {
                foreach (var test in m_tests)
                {
                    if (test.Selected)
                    {
                        test.Selected = false;
                        break;
                    }
                }
            }

            if (m_selectedTestsCount < 2 && activeTest != null)
            {
                foreach (var holder in m_tests)
                {
                    if (holder.Guid == activeTest.Guid)
                    {
                        holder.Selected = true;
                        selectedHolder = holder;
                        break;
                    }
                }
            }

            if (selectedHolder != null)
            {
                ClashTestSelected?.Invoke(this, selectedHolder);
            }
        }

        private void Update()
        {
            var testManager = Service.Tests;
            // Old holders are kept only to copy their selection to new holders for the same test
            // Guid.
            var previousHolders = m_tests.ToList();
            m_tests.Clear();
            m_selectedTestsCount = 0;
            if (testManager != null)
            {
                // Rebuilding under the block keeps each restored selection from rebuilding the
                // preview; the handler is attached before Selected is copied, so any
                // SelectedChanged raised by that copy is counted from the zero set above.
                using (BlockUpdate())
                {
                    foreach (var test in testManager)
                    {
                        var holder = new ClashTestHolder(test, this, Service);
                        holder.SelectedChanged += Holder_SelectedChanged;

                        foreach (var prev in previousHolders)
                        {
                            if (prev.Guid == holder.Guid)
                            {
                                holder.Selected = prev.Selected;
                                break;
                            }
                        }

                        m_tests.Add(holder);
                    }
                }

                // Re-syncs the selection with the current test, then builds the preview once.
                ClashCurrentIssue_CurrentTestChanged(null, null);

                BuildPreview();
            }
        }

        /// <summary>
        /// Keeps m_selectedTestsCount in step with holder selection, then refreshes the preview and
        /// validity.
        /// </summary>
        private void Holder_SelectedChanged(object sender, EventArgs e)
        {
            var holder = sender as ClashTestHolder;
            if (holder != null)
            {
                if (holder.Selected)
                {
                    m_selectedTestsCount++;
                }
                else
                {
                    m_selectedTestsCount--;
                }

                BuildPreview();
                OnPropertyChanged("IsValid");
            }
        }

        public void UpdateCategories()
        {
            bool ignored = false;
            var categories = LcOpFindCacheApi.FindCategories((LcOpState)Autodesk.Pelvotor.Api.Application.MainDocument.State,
                LcOpFindCacheEnumValidateMode.eFindCacheValidateSystemIfNecessary, ref ignored);
            // A null or empty result resets the rules to the placeholder category.
            if (categories == null || !categories.Any())
            {
                ResetCategories();
                ResetProperties();
                return;
            }

            // Comparing lists is too costly
            if (categories.Intersect(m_categoryList).Count() == categories.Count())
                return;

            // Reached only when some fetched category is not already listed; the list is then
            // replaced and every rule moves to its first entry.
            m_categoryList.Clear();

            foreach (var category in categories)
                m_categoryList.Add(category);

            foreach (var option in m_options)
                option.SelectedCategory = m_categoryList.First();
        }

        /// <summary>
        /// Leaves only the placeholder category and points every rule at it.
        /// </summary>
        private void ResetCategories()
        {
            m_categoryList.Clear();
            m_categoryList.Add(GroupingOptionVM.s_placeholder_category);

            var first = m_categoryList.First();
            foreach (var option in m_options)
            {
                option.SelectedCategory = first;
            }

            OnPropertyChanged("CategoryList");
        }

        private void ResetProperties()
        {
            foreach (var group in m_options)
            {
                group.ResetProperties();
            }
        }

        /// <summary>
        /// Unsubscribes unconditionally, whatever the activation count.
        /// </summary>
        protected override void DisposeManaged()
        {
            DeactivateEx();


            base.DisposeManaged();
        }
    }
}
