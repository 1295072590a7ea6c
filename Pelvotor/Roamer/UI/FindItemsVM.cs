/*
 * Keeps a list of find-condition view models, plus the search location, the prune option and an
 * optional selection scope, in two-way sync with the main document's current search, and runs find
 * first, next and all against it. Edits to conditions or options go through ConditionChanged,
 * which builds a new Search in UpdateSearch and copies it into the document. Changes to the
 * document's search come back through OnCurrentSearchChanged, which rebuilds the condition list. A
 * shared update lock stops each direction from re-triggering the other, and it is also held from
 * the models' CollectionChanging event to their CollectionChanged event. A separate selection lock
 * stops the find commands' own selection changes from clearing the result message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.InteropHelper;
using Autodesk.Pelvotor.Gui.Utilities;
using Application = Autodesk.Pelvotor.Api.Application;
using Lockable = Autodesk.Pelvotor.Gui.Common.Lockable;

namespace Autodesk.Pelvotor.Roamer.UI
{
    public class FindItemsVM : BaseVM
    {
        /// <summary>
        /// The search last built from the conditions or taken from the document. It is null when
        /// there are no usable conditions, which disables the find commands through CanFind.
        /// </summary>
        private Search m_current_search;
        private SelectionInfo m_selection;
        private LocalisedEnum<SearchLocations> m_search_location;
        private bool m_prune_below;
        private bool m_match_widths;
        /// <summary>
        /// Fallback values for the three match options. The Match getters use them only while
        /// Conditions is empty, and a first condition added outside the update lock takes them.
        /// </summary>
        private bool m_match_diacritics;
        private bool m_match_case;
        private int m_found_items;
        /// <summary>
        /// Overrides the result text when not null. Null means the text is built from FoundItems,
        /// and an empty string shows nothing.
        /// </summary>
        private string m_found_items_message;
        /// <summary>
        /// Held while this view model writes the document's search, while it rebuilds from the
        /// document, between the model collection events, and by callers of TakeUpdateLock. While
        /// it is held, condition edits push no new search and new conditions keep their own
        /// options.
        /// </summary>
        private Lockable m_update_lock;
        /// <summary>
        /// Held only while the find commands change the selection, so that OnSelectionChanged keeps
        /// the message they just set.
        /// </summary>
        private Lockable m_selection_lock;

        /// <summary>
        /// Optional scope for the search. Null makes UpdateSearch search everything through
        /// SelectAll.
        /// </summary>
        public SelectionInfo Selection
        {
            get
            {
                return m_selection;
            }

            set
            {
                if (m_selection != value)
                {
                    m_selection = value;
                    OnPropertyChanged(nameof(Selection));
                    // Passes this as sender, so only the update lock, not a condition's own lock,
                    // can suppress the rebuild.
                    ConditionChanged(this, null);
                }
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<FindConditionVM> Conditions { get; }

        /// <summary>
        /// Built once and shared by every instance.
        /// </summary>
        private static readonly IEnumerable<LocalisedEnum<SearchLocations>> s_search_locations = BuildSearchLocations();

        public static System.Collections.Generic.IEnumerable<LocalisedEnum<SearchLocations>> SearchLocations
        {
            get
            {
                return s_search_locations;
            }
        }

        public LocalisedEnum<SearchLocations> SearchLocation
        {
            get
            {
                return m_search_location;
            }

            set
            {
                if (m_search_location != value)
                {
                    m_search_location = value;
                    OnPropertyChanged(nameof(SearchLocation));
                    ConditionChanged(this, null);
                }
            }
        }

        /// <summary>
        /// With no conditions this returns the stored flag. Otherwise it returns true when every
        /// condition matches widths, false when none do, and null when they differ. For example,
        /// one condition ignoring widths and one not gives null.
        /// </summary>
        public bool? MatchWidths
        {
            get
            {
                if (!Conditions.Any())
                {
                    return m_match_widths;
                }
                return MakeThreeState(Conditions.Select(c => !c.IgnoreStringCharacterWidths));
            }

            // Callers must pass true or false, since a null value throws from Value. The choice is
            // written to every condition and kept as the fallback.
            set
            {
                m_match_widths = value.Value;
                foreach (FindConditionVM c in Conditions)
                {
                    c.IgnoreStringCharacterWidths = !m_match_widths;
                }
                OnPropertyChanged(nameof(MatchWidths));
            }
        }

        /// <summary>
        /// Same aggregation and write-through as MatchWidths, applied to diacritics.
        /// </summary>
        public bool? MatchDiacritics
        {
            get
            {
                if (!Conditions.Any())
                {
                    return m_match_diacritics;
                }
                return MakeThreeState(Conditions.Select(c => !c.IgnoreStringDiacritics));
            }

            set
            {
                m_match_diacritics = value.Value;
                foreach (FindConditionVM c in Conditions)
                {
                    c.IgnoreStringDiacritics = !m_match_diacritics;
                }
                OnPropertyChanged(nameof(MatchDiacritics));
            }
        }

        /// <summary>
        /// Same aggregation and write-through as MatchWidths, applied to letter case.
        /// </summary>
        public bool? MatchCase
        {
            get
            {
                if (!Conditions.Any())
                {
                    return m_match_case;
                }
                return MakeThreeState(Conditions.Select(c => !c.IgnoreStringCase));
            }

            set
            {
                m_match_case = value.Value;
                foreach (FindConditionVM c in Conditions)
                {
                    c.IgnoreStringCase = !m_match_case;
                }
                OnPropertyChanged(nameof(MatchCase));
            }
        }

        /// <summary>
        /// Changing this rebuilds and pushes the search like any condition edit.
        /// </summary>
        public bool PruneBelow
        {
            get
            {
                return m_prune_below;
            }

            set
            {
                if (m_prune_below != value)
                {
                    m_prune_below = value;
                    OnPropertyChanged(nameof(PruneBelow));
                    ConditionChanged(this, null);
                }
            }
        }

        public int FoundItems
        {
            get
            {
                return m_found_items;
            }

            set
            {
                m_found_items = value;
                // Dropping the override lets FoundItemsMessage show the count text, for example
                // "3" followed by the items-selected string.
                m_found_items_message = null;
                OnPropertyChanged(nameof(FoundItems));
                OnPropertyChanged(nameof(FoundItemsMessage));
            }
        }

        public string FoundItemsMessage
        {
            get
            {
                if (m_found_items_message == null)
                {
                    // Used only while no override is stored; an empty override hides the count.
                    return $"{FoundItems} {UIStrings.SelInspItemsSelected}";
                }
                return m_found_items_message;
            }

            set
            {
                m_found_items_message = value;
                OnPropertyChanged(nameof(FoundItemsMessage));
            }
        }

        /// <summary>
        /// Order matters here. The locks must exist before the SearchLocation setter reaches
        /// ConditionChanged. Conditions must exist before that setter runs, and the setter runs
        /// while there are no conditions and no current search, so it leaves the document
        /// untouched.
        /// </summary>
        public FindItemsVM()
            : base("FindItemsVM")
        {
            m_update_lock = new Lockable();
            m_selection_lock = new Lockable();
            // All three options start as matching, that is, not ignoring.
            m_match_widths = m_match_diacritics = m_match_case = true;
            FoundItemsMessage = string.Empty;
            Conditions = new ObservableCollection<FindConditionVM>();
            SearchLocation = LocalisedEnum<SearchLocations>.Find(Autodesk.Pelvotor.Api.SearchLocations.DescendantsAndSelf, s_search_locations);
            // Hooked after the default location is set, so that setting it does not pass through
            // ConditionsChanged.
            Conditions.CollectionChanged += ConditionsChanged;
            Application.MainDocument.Models.CollectionChanging += OnModelsChanging;
            Application.MainDocument.Models.CollectionChanged += OnModelsChanged;
            Application.MainDocument.CurrentSearch.Changed += OnCurrentSearchChanged;
            Application.MainDocument.CurrentSelection.Changed += OnSelectionChanged;
            MainDocumentInteropExtensions.FindCacheInvalidated += OnFindCacheInvalidated;
            // Loads any search already on the document into the condition list.
            OnCurrentSearchChanged(this, null);
        }

        static System.Collections.Generic.List<LocalisedEnum<SearchLocations>> BuildSearchLocations()
        {
            // Remove the 'Do not search' option.
            System.Collections.Generic.List<LocalisedEnum<SearchLocations>> search_locations =
                LocalisedEnum<SearchLocations>.Create("RoamerUI");
            search_locations.RemoveAt(0);
            return search_locations;
        }

        /// <summary>
        /// When updating model search properties, which care should take to
        /// ensure minimal extra updates to any open search dialog this lock can
        /// be taken temporarily, preventing any refresh.
        /// </summary>
        /// <returns>An object which when disposed releases the lock.</returns>
        public IDisposable TakeUpdateLock()
        {
            // While held, ConditionChanged pushes nothing and OnCurrentSearchChanged only records
            // the document's search without rebuilding the list.
            return m_update_lock.Lock();
        }

        protected override void DisposeManaged()
        {
            // Each condition and document event hooked in the constructor or in ConditionsChanged
            // is unhooked here.
            Conditions.CollectionChanged -= ConditionsChanged;
            foreach (FindConditionVM c in Conditions)
            {
                c.PropertyChanged -= ConditionPropertyChanged;
                c.ObjectChanged -= ConditionChanged;
            }

            // Document events, and the static cache event, are unhooked only while a main document
            // still exists.
            if (Application.MainDocument != null)
            {
                MainDocumentInteropExtensions.FindCacheInvalidated -= OnFindCacheInvalidated;
                Application.MainDocument.CurrentSelection.Changed -= OnSelectionChanged;
                Application.MainDocument.CurrentSearch.Changed -= OnCurrentSearchChanged;
                Application.MainDocument.Models.CollectionChanged -= OnModelsChanged;
                Application.MainDocument.Models.CollectionChanging -= OnModelsChanging;
            }

            base.DisposeManaged();
        }

        /// <summary>
        /// Update all conditions to share the same options for
        /// <see cref="FindConditionVM.IgnoreStringCase"/>,
        /// <see cref="FindConditionVM.IgnoreStringDiacritics"/> and
        /// <see cref="FindConditionVM.IgnoreStringCharacterWidths"/>.
        /// </summary>
        private void ConditionsChanged(object sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Any add, remove or reset first pushes a fresh search, or clears it, before new items
            // are wired.
            ConditionChanged(sender, null);

            if (e.NewItems != null)
            {
                foreach (FindConditionVM c in e.NewItems.Cast<FindConditionVM>())
                {
                    // Under the update lock, for example while rebuilding from the document, new
                    // conditions keep the options they were created with.
                    if (!m_update_lock.IsLocked)
                    {
                        if (Conditions.Count > 1)
                        {
                            // Take the options used by the previous conditon.
                            FindConditionVM previous = Conditions.Skip(Conditions.Count - 2).First();
                            c.IgnoreStringCase = previous.IgnoreStringCase;
                            c.IgnoreStringDiacritics = previous.IgnoreStringDiacritics;
                            c.IgnoreStringCharacterWidths = previous.IgnoreStringCharacterWidths;
                        }
                        else
                        {
                            // Or the 'global' options if this is the first condition.
                            c.IgnoreStringCase = !m_match_case;
                            c.IgnoreStringDiacritics = !m_match_diacritics;
                            c.IgnoreStringCharacterWidths = !m_match_widths;
                        }
                    }
                    // Each condition's edits push the search, and its option or group changes are
                    // relayed.
                    c.ObjectChanged += ConditionChanged;
                    c.PropertyChanged += ConditionPropertyChanged;
                }
            }

            if (e.OldItems != null)
            {
                foreach (FindConditionVM c in e.OldItems.Cast<FindConditionVM>())
                {
                    c.PropertyChanged -= ConditionPropertyChanged;
                    c.ObjectChanged -= ConditionChanged;
                }
            }

            // Removals and resets can change the aggregated options. For example, with one
            // case-sensitive and one case-insensitive condition MatchCase is null, and removing
            // the case-sensitive one makes it false. Additions outside the lock copy existing
            // options, so they leave the aggregate as it was.
            if (e.OldItems != null || e.Action == NotifyCollectionChangedAction.Reset)
            {
                OnPropertyChanged(nameof(MatchWidths));
                OnPropertyChanged(nameof(MatchDiacritics));
                OnPropertyChanged(nameof(MatchCase));
            }

            FindConditionVM firstCondition = Conditions.FirstOrDefault();
            FindConditionVM lastCondition = Conditions.LastOrDefault();

            foreach (FindConditionVM c in Conditions)
            {
                // First and EndGroup are cleared on all conditions, then set again for the ends,
                // so that a removed or moved end item loses its flag.
                c.First = false;
                c.EndGroup = false;
            }
            if (firstCondition != null)
            {
                firstCondition.First = true;
                // The first condition can never open a group.
                firstCondition.StartGroup = false;
            }
            if (lastCondition != null)
            {
                // The last condition always closes the group.
                lastCondition.EndGroup = true;
            }

            FindConditionVM previousCondition = null;
            // Each condition's EndGroup copies the next condition's StartGroup, and the last keeps
            // true. For A, B, C with B.StartGroup true: A.EndGroup becomes true, B.EndGroup
            // becomes C.StartGroup, and C.EndGroup stays true.
            foreach (FindConditionVM c in Conditions)
            {
                if (!c.First && previousCondition != null)
                {
                    // Keep the previous component's EndGroup in sync.
                    previousCondition.EndGroup = c.StartGroup;
                }

                previousCondition = c;
            }
        }

        #region Keep find conditions in sync

        /// <summary>
        /// Relays a condition's option changes to the aggregated Match properties. When a
        /// condition's StartGroup is toggled, it sets the previous condition's EndGroup to the same
        /// value.
        /// </summary>
        private void ConditionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(FindConditionVM.IgnoreStringCharacterWidths))
            {
                OnPropertyChanged(nameof(MatchWidths));
            }
            else if (e.PropertyName == nameof(FindConditionVM.IgnoreStringDiacritics))
            {
                OnPropertyChanged(nameof(MatchDiacritics));
            }
            else if (e.PropertyName == nameof(FindConditionVM.IgnoreStringCase))
            {
                OnPropertyChanged(nameof(MatchCase));
            }
            else if (e.PropertyName == nameof(FindConditionVM.StartGroup))
            {
                FindConditionVM c = sender as FindConditionVM;
                if (c == null)
                {
                    return;
                }

                int index = Conditions.IndexOf(c);
                // Index 0 has no predecessor, and -1 means the condition is no longer in the list.
                if (index <= 0)
                {
                    return;
                }

                Conditions[index - 1].EndGroup = c.StartGroup;
            }
        }

        #endregion

        /// <summary>
        /// This is the push path. Unless a lock is held, it builds a new search when there is at
        /// least one condition and all are valid, then copies it to the document. With no
        /// conditions, or any invalid one, it clears both the local and the document's search.
        /// </summary>
        private void ConditionChanged(object sender, EventArgs e)
        {
            FindConditionVM c = sender as FindConditionVM;
            if (m_update_lock.IsLocked)
            {
                return;
            }
            // A condition holding its own UpdateLock is in the middle of an edit, so the push
            // waits for a later event.
            if (c != null && c.UpdateLock.IsLocked)
            {
                return;
            }
            FoundItemsMessage = string.Empty;
            if (Conditions.Any())
            {
                if (!Conditions.Any(condition => !condition.IsValid))
                {
                    UpdateSearch();
                    // The lock makes OnCurrentSearchChanged, raised by this copy, record the
                    // document's search and return without rebuilding the conditions.
                    using (m_update_lock.Lock())
                    {
                        Application.MainDocument.CurrentSearch.CopyFrom(m_current_search);
                    }
                    return;
                }
            }
            // The clear runs only when a search existed, so repeated invalid edits do not clear
            // the document again.
            if (m_current_search != null)
            {
                m_current_search = null;
                using (m_update_lock.Lock())
                {
                    Application.MainDocument.CurrentSearch.Clear();
                }
            }
        }

        /// <summary>
        /// This is the pull path. m_current_search is always refreshed from the document, even
        /// under the lock, so it tracks the copy the document holds. A search with no conditions
        /// counts as none.
        /// </summary>
        private void OnCurrentSearchChanged(object sender, EventArgs e)
        {
            FoundItemsMessage = string.Empty;
            Search search = Application.MainDocument.CurrentSearch.Value;
            m_current_search = search != null && search.SearchConditions.Any() ? search : null;
            if (m_update_lock.IsLocked)
            {
                return;
            }
            // The rebuild runs under the lock, so Clear, Add and the property setters push nothing
            // back to the document.
            using (m_update_lock.Lock())
            {
                Conditions.Clear();
                Selection = null;
                if (m_current_search == null)
                {
                    PruneBelow = false;
                    SearchLocation = LocalisedEnum<SearchLocations>.Find(Autodesk.Pelvotor.Api.SearchLocations.DescendantsAndSelf, SearchLocations);
                }
                else
                {
                    foreach (SearchCondition c in m_current_search.SearchConditions)
                    {
                        Conditions.Add(FindConditionVM.FromCondition(c));
                    }
                    PruneBelow = m_current_search.PruneBelowMatch;
                    SearchLocation = LocalisedEnum<SearchLocations>.Find(m_current_search.Locations, SearchLocations);
                    Selection = SelectionInfo.FromSelection(m_current_search.Selection);
                }
            }
            // The conditions were added under the lock, so ConditionsChanged raised no option
            // notifications; they are raised here once the rebuild is done.
            OnPropertyChanged(nameof(MatchCase));
            OnPropertyChanged(nameof(MatchDiacritics));
            OnPropertyChanged(nameof(MatchWidths));
        }

        private void OnModelsChanging(object sender, EventArgs e)
        {
            // Paired with the release in OnModelsChanged, so condition events during the model
            // change push nothing.
            m_update_lock.AcquireLock();
        }

        private void OnModelsChanged(object sender, EventArgs e)
        {
            m_update_lock.ReleaseLock();
            // After releasing, the lock can still be held by another holder, and then the reload
            // waits.
            if (m_update_lock.IsLocked)
            {
                return;
            }
            // Reloads the conditions from the document's search once the models have settled, and
            // resets the categories.
            OnCurrentSearchChanged(this, null);
            FoundItemsMessage = string.Empty;
            FindCategoriesVM.ResetCategories(false);
        }

        /// <summary>
        /// Outside selection changes clear the result message; the find commands hold the selection
        /// lock so their message stays.
        /// </summary>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            if (m_selection_lock.IsLocked)
            {
                return;
            }
            FoundItemsMessage = string.Empty;
        }

        private void OnFindCacheInvalidated(object sender, EventArgs e)
        {
            if (m_update_lock.IsLocked)
            {
                return;
            }
            // The category reset is queued on the current thread's dispatcher instead of running
            // inside the event.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(
                new System.Action(() => FindCategoriesVM.ResetCategories(false)));
        }

        /// <summary>
        /// Builds a new Search from the location, the prune flag, the scope and each condition in
        /// list order. It replaces any earlier local search.
        /// </summary>
        void UpdateSearch()
        {
            m_current_search = new Search();
            m_current_search.Locations = SearchLocation.Value;
            m_current_search.PruneBelowMatch = PruneBelow;
            if (Selection != null)
            {
                Selection.ToSelection(m_current_search.Selection);
            }
            else
            {
                m_current_search.Selection.SelectAll();
            }
            SearchConditionCollection conditions = m_current_search.SearchConditions;
            foreach (FindConditionVM c in Conditions)
            {
                SearchCondition search_condition = c.BuildSearchCondition();
                conditions.Add(search_condition);
            }
        }

        internal void CanFind(object sender, CanExecuteRoutedEventArgs e)
        {
            // FindFirst, FindNext and FindAll use m_current_search directly and depend on this
            // check to enable them.
            e.CanExecute = m_current_search != null &&
                m_current_search.SearchConditions.Any();
        }

        private void SelectSingle(ModelItem item)
        {
            // A null item clears the selection instead of selecting nothing.
            if (item != null)
            {
                System.Collections.Generic.List<ModelItem> items = new System.Collections.Generic.List<ModelItem>(1) { item };
                Application.MainDocument.CurrentSelection.CopyFrom(items);
            }
            else
            {
                Application.MainDocument.CurrentSelection.Clear();
            }
        }

        internal void FindFirst(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                ModelItem item = m_current_search.FindFirst(Application.MainDocument, true);
                if (item == null)
                {
                    FoundItemsMessage = UIStrings.FindItemsNoneFound;
                }
                else
                {
                    FoundItemsMessage = string.Empty;
                }
                // Selecting under the lock keeps the message set above.
                using (m_selection_lock.Lock())
                {
                    SelectSingle(item);
                }
            }
            catch (CanceledOperationException)
            {
            }
        }

        /// <summary>
        /// If exactly one item is selected, this picks the match after it. If the item is last or
        /// not among the matches, it shows a restart message and wraps to the first match. For
        /// matches A, B, C with C selected, nothing follows C, so A is selected with the restart
        /// message. With no selection or several items selected, it takes the first match without
        /// that message.
        /// </summary>
        internal void FindNext(object sender, ExecutedRoutedEventArgs e)
        {
            IEnumerable<ModelItem> items;
            try
            {
                items = m_current_search.FindIncremental(Application.MainDocument, true);
            }
            catch (CanceledOperationException)
            {
                // A cancelled search leaves the message and selection unchanged.
                return;
            }
            FoundItemsMessage = string.Empty;

            ModelItemCollection current_items = Application.MainDocument.CurrentSelection.SelectedItems;
            ModelItem nextItem = null;
            if (current_items.Exactly(1))
            {
                ModelItem current_item = current_items.First();
                nextItem = items.SkipWhile(i => i != current_item).Skip(1).FirstOrDefault();
                if (nextItem == null)
                {
                    FoundItemsMessage = UIStrings.FindItemsFindRestart;
                }
            }
            if (nextItem == null)
            {
                nextItem = items.FirstOrDefault();
            }
            if (nextItem == null)
            {
                // "None found" replaces any restart message set earlier.
                FoundItemsMessage = UIStrings.FindItemsNoneFound;
            }
            using (m_selection_lock.Lock())
            {
                SelectSingle(nextItem);
            }
        }

        internal void FindAll(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                ModelItemCollection items = m_current_search.FindAll(Application.MainDocument, true);
                // Setting the count resets the message to the count text; zero matches then
                // replace it with "none found".
                FoundItems = items.Count;
                if (FoundItems == 0)
                {
                    FoundItemsMessage = UIStrings.FindItemsNoneFound;
                }
                using (m_selection_lock.Lock())
                {
                    Application.MainDocument.CurrentSelection.CopyFrom(items);
                }
            }
            catch (CanceledOperationException)
            {
            }
        }

        /// <summary>
        /// Convert a set of booleans into a three state.
        /// </summary>
        /// <param name="values">Set of values.</param>
        /// <returns>The common value, or null if the values differ.</returns>
        private static bool? MakeThreeState(System.Collections.Generic.IEnumerable<bool> values)
        {
            // Despite their names, these record whether a false or a true was seen. [true, true]
            // gives true, [false] gives false, [true, false] gives null, and an empty sequence
            // gives null.
            bool allFalse = false;
            bool allTrue = false;
            foreach (bool value in values)
            {
                if (value == false)
                {
                    allFalse = true;
                }
                else
                {
                    allTrue = true;
                }
                if (allFalse && allTrue)
                {
                    // Common case: early out.
                    break;
                }
            }
            if (allFalse)
            {
                if (allTrue)
                {
                    return null;
                }
                return false;
            }
            if (allTrue)
            {
                return true;
            }
            return null;
        }
    }
}
