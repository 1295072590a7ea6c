/*
 * A WPF control lets the user tick one, several or all named property sets and exposes the result
 * as a single PropertyNameSet through SelectedSet. The control owns a SetsSelectionVM, which it
 * reloads from PropertyNameSetStore whenever the store reports a change; each reload keeps earlier
 * ticks and then resolves the ticks into a set. An "All" item view model mirrors the individual
 * ticks as a three-state value and pushes its own checked state down to every set. A data-contract
 * Settings object persists the ticked sets' filenames. It reapplies them when the view model is
 * attached or when a value is loaded, whichever comes second, and then raises Update so the
 * control resolves again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Resources;

using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Roamer;
using Autodesk.Pelvotor.Roamer.Interop;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.Roamer.UI.PropSets
{
    /// <summary>
    /// Interaction logic for Selection.xaml
    /// </summary>
    public partial class Selection : UserControl
    {
        #region Dependency Properties

        /// <summary>
        /// Output of the control: the resolved set, or null when nothing is ticked or no sets
        /// exist.
        /// </summary>
        public static readonly DependencyProperty SelectedSetProperty =
            DependencyProperty.Register("SelectedSet", typeof(PropertyNameSet), typeof(Selection),
            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Written only through SetValue after each reload, because the CLR wrapper below has no
        /// setter.
        /// </summary>
        public static readonly DependencyProperty HasSetsProperty =
            DependencyProperty.Register("HasSets", typeof(bool), typeof(Selection),
            new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty SelectedHighlightProperty =
            DependencyProperty.Register("SelectedHighlight", typeof(bool), typeof(Selection),
            new FrameworkPropertyMetadata(false, OnSelectedHighlightChanged));

        /// <summary>
        /// The change callback hands the control's view model to the new Settings object so saved
        /// ticks can be applied to it.
        /// </summary>
        public static readonly DependencyProperty SetsSettingsProperty =
            DependencyProperty.Register("SetsSettings", typeof(Settings), typeof(Selection),
            new FrameworkPropertyMetadata(SetsSettingsChanged));

        #endregion

        #region Callbacks

        /// <summary>
        /// Forwards the new value to the view model's SelectedHighlight.
        /// </summary>
        private static void OnSelectedHighlightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as Selection;
            if (ctrl == null)
                return;

            ctrl.m_vm.SelectedHighlight = (bool)e.NewValue;
        }

        private SetsSelectionVM m_vm;

        #endregion

        #region Properties

        public PropertyNameSet SelectedSet
        {
            get { return (PropertyNameSet)GetValue(SelectedSetProperty); }
            set { SetValue(SelectedSetProperty, value); }
        }

        public bool HasSets
        {
            get { return (bool)GetValue(HasSetsProperty); }
        }

        public bool SelectedHighlight
        {
            get { return (bool)GetValue(SelectedHighlightProperty); }
            set { SetValue(SelectedHighlightProperty, value); }
        }

        public Settings SetsSettings
        {
            get { return (Settings)GetValue(SetsSettingsProperty); }
            set { SetValue(SetsSettingsProperty, value); }
        }

        public SetsSelectionVM VM
        {
            get { return m_vm; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Update is wired first so a later TriggerUpdate re-resolves SelectedSet; the direct
        /// NamedSetsChanged call fills the list with whatever the store already holds.
        /// </summary>
        public Selection()
        {
            InitializeComponent();

            m_vm = new SetsSelectionVM();
            m_vm.Update += OnClosed;

            PropertyNameSetStore.Instance.NamedSetsChanged += NamedSetsChanged;

            NamedSetsChanged(null, null);
        }

        #endregion

        #region Callbacks

        /// <summary>
        /// Settings may arrive before or after the sets are loaded; SetVM only applies cached
        /// values, and ApplySettings returns early while no sets exist.
        /// </summary>
        private static void SetsSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as Selection;

            if (ctrl == null || ctrl.SetsSettings == null)
                return;

            ctrl.SetsSettings.SetVM(ctrl.m_vm);
        }


        /// <summary>
        /// Reloads while keeping ticks, then recomputes HasSets and SelectedSet from the new list.
        /// </summary>
        private void NamedSetsChanged(object sender, EventArgs e)
        {
            m_vm.Load();

            SetValue(HasSetsProperty, m_vm.PropertySets.Any());
            SelectedSet = m_vm.Resolve();
        }

        /// <summary>
        /// Handler for the view model's Update event, which Settings raises after restoring saved
        /// ticks.
        /// </summary>
        void OnClosed(object sender, EventArgs e)
        {
            SelectedSet = m_vm.Resolve();
        }

        /// <summary>
        /// Looks up the toggle command by name and executes it; if no such command is registered
        /// nothing happens.
        /// </summary>
        private void ManageSets(object sender, RoutedEventArgs e)
        {
            //Inform properties control
            ToggleCommand cmd = CommandManager.FindCommand("RoamerGUI_PropSet_List") as ToggleCommand;
            if (null != cmd)
            {
                cmd.Execute(null, LcUCIPExecutionContext.lcUCIPExecutionContextWindowSystemCommand);
            }
        }

        #endregion
    }

    /// <summary>
    /// View Model for the property set selection
    /// </summary>
    public class SetsSelectionVM : BaseVM
    {
        /// <summary>
        /// Raised only by TriggerUpdate.
        /// </summary>
        public event EventHandler Update;

        /// <summary>
        /// Null until the first Load, then replaced by a new list on every Load.
        /// </summary>
        public List<SetSelectionVM> PropertySets { get; private set; }

        public string SelectionTitle { get; private set; }
        public bool SomeSelected { get; private set; }
        public bool SelectedHighlight { get; set; }

        /// <summary>
        /// Built anew on each get: the All item followed by every set, or an empty list when there
        /// are no sets, so no lone All entry is shown.
        /// </summary>
        public List<object> MenuItems
        {
            get
            {
                List<object> ret = new List<object>();
                if (PropertySets != null && PropertySets.Any())
                {
                    ret.Add(m_all_properties);
                    ret.AddRange(PropertySets);
                }
                return ret;
            }
        }

        public SetsSelectionVM()
            : base("SetsSelectionVM")
        {
            m_all_properties = new AllSetsSelectionVM(this);

            SelectionTitle = UIStrings.PropSetsTitle;
        }

        public void Load()
        {
            var psets = PropertyNameSetStore.Instance.NamedSets.
                Select(a => new SetSelectionVM(a)).ToList();

            Load(psets);
        }

        /// <summary>
        /// Carries ticks over from the previous list by matching Set with ==; for example, old A
        /// ticked and B unticked, new A and C gives A ticked and C unticked.
        /// </summary>
        public void Load(List<SetSelectionVM> new_psets)
        {
            if (PropertySets != null)
            {
                foreach (var old in PropertySets)
                {
                    foreach (var ps in new_psets)
                    {
                        if (ps.Set == old.Set)
                        {
                            ps.IsSelected = old.IsSelected;
                            break;
                        }
                    }
                }
            }

            // Any property change on an item re-runs TrackIsSelected so the All item follows the
            // individual ticks.
            foreach (var ps in new_psets)
                ps.PropertyChanged += TrackIsSelected;

            PropertySets = new_psets;

            // The ticks copied above were set before subscribing, so the All item's state is
            // recomputed once by hand.
            TrackIsSelected(null, null);

            OnPropertyChanged("PropertySets");
            OnPropertyChanged("MenuItems");
        }

        /// <summary>
        /// With three sets: one ticked gives its name and its own Set; three give the all-sets
        /// title and an aggregate; two give the multiple-sets title and an aggregate; none gives
        /// null. With one set in total, the single-tick branch wins before the all-ticked check.
        /// </summary>
        public PropertyNameSet Resolve()
        {
            if (PropertySets == null || !PropertySets.Any())
                return null;

            // Lazy query, enumerated again by Count, First and CreateAggregate.
            var selected = PropertySets.Where(s => s.IsSelected);

            PropertyNameSet ret;

            var num_selected = selected.Count();
            if (num_selected == 1)
            {
                var sel = selected.First();

                SelectionTitle = sel.Name;
                ret = sel.Set;
            }
            else if (num_selected == PropertySets.Count)
            {
                SelectionTitle = UIStrings.PropSetsAllSets;
                ret = CreateAggregate(selected);
            }
            else if (num_selected == 0)
            {
                SelectionTitle = UIStrings.PropSetsTitle;
                ret = null;
            }
            else
            {
                SelectionTitle = UIStrings.PropSetsMultipleSets;
                ret = CreateAggregate(selected);
            }

            SomeSelected = (num_selected > 0);

            OnPropertyChanged("SelectionTitle");
            OnPropertyChanged("SomeSelected");

            return ret;
        }

        public void TriggerUpdate()
        {
            if (Update != null)
                Update(this, new EventArgs());
        }



        #region Private

        /// <summary>
        /// Merges all explicit properties and implicit categories, removes duplicates with
        /// Distinct, then drops explicit properties whose category is already included implicitly;
        /// for example, category C implicit in one set and property C.x explicit in another leaves
        /// only C.
        /// </summary>
        PropertyNameSet CreateAggregate(IEnumerable<SetSelectionVM> selected)
        {
            PropertyNameSet ret = new PropertyNameSet();

            foreach (var item in selected)
            {
                ret.ExplicitProperties.AddRange(item.Set.ExplicitProperties);
                ret.ImplicitCategories.AddRange(item.Set.ImplicitCategories);
            }

            // Distinct results are written back into the same collections after clearing them.
            var categories = ret.ImplicitCategories.Distinct().ToList();
            ret.ImplicitCategories.Clear();
            ret.ImplicitCategories.AddRange(categories);

            var expl = ret.ExplicitProperties.Distinct().ToList();
            ret.ExplicitProperties.Clear();
            ret.ExplicitProperties.AddRange(expl);

            //Filter out duplicates
            if (ret.ImplicitCategories.Any())
            {
                List<PropertyName> remove = new List<PropertyName>();
                foreach (var prop in ret.ExplicitProperties)
                {
                    if (ret.ImplicitCategories.Contains(prop.Category))
                        remove.Add(prop);
                }
                if (remove.Any())
                    ret.ExplicitProperties.RemoveRange(remove);
            }

            return ret;
        }

        /// <summary>
        /// all starts from Any(), so an empty list yields unticked rather than ticked.
        /// SetIsSelectedExplicit is used so the computed state is not pushed back down to the sets.
        /// </summary>
        private void TrackIsSelected(object sender, EventArgs e)
        {
            bool all = PropertySets.Any();
            bool any = false;

            foreach (var ps in PropertySets)
            {
                all &= ps.IsSelected;
                any |= ps.IsSelected;
            }

            if (all)
            {
                m_all_properties.SetIsSelectedExplicit(true);
            }
            else if (any)
            {
                m_all_properties.SetIsSelectedExplicit(null);
            }
            else
            {
                m_all_properties.SetIsSelectedExplicit(false);
            }
        }

        /// <summary>
        /// Created once in the constructor and reused across reloads.
        /// </summary>
        private AllSetsSelectionVM m_all_properties;

        #endregion
    }

    /// <summary>
    /// View Model for a single set
    /// </summary>
    public class SetSelectionVM : BaseVM
    {
        public SetSelectionVM(PropertyNameSet set)
            : base("SetSelectionVM")
        {
            Set = set;
            IsSelected = false;
        }

        #region Properties

        public PropertyNameSet Set { get; set; }

        public string Name
        {
            // Casts the set to SingleFilePersistedItem; a set of another type throws
            // InvalidCastException.
            get { return ((SingleFilePersistedItem)Set).Name; }
        }

        public bool IsSelected
        {
            get { return m_is_selected; }
            // Notifies even when the value is unchanged, so every assignment re-runs the owner's
            // TrackIsSelected.
            set
            {
                m_is_selected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        #endregion

        #region Private

        private bool m_is_selected;

        #endregion
    }

    /// <summary>
    /// View Model to handle special case for the "All" item
    /// </summary>
    public class AllSetsSelectionVM : BaseVM
    {
        public AllSetsSelectionVM(SetsSelectionVM owner)
            : base("AllSetsSelectionVM")
        {
            m_owner = owner;
        }

        #region Properties

        /// <summary>
        /// true means all ticked, false means none, and null means some. The setter is for user
        /// input and propagates to the sets before notifying.
        /// </summary>
        public bool? IsSelected
        {
            get { return m_is_selected; }
            set
            {
                m_is_selected = value;
                Update();
                OnPropertyChanged("IsSelected");
            }
        }

        #endregion

        #region Public

        /// <summary>
        /// Used by the owner to show the computed state without setting the sets.
        /// </summary>
        public void SetIsSelectedExplicit(bool? value)
        {
            m_is_selected = value;
            OnPropertyChanged("IsSelected");
        }

        #endregion

        #region Private

        private SetsSelectionVM m_owner;
        private bool? m_is_selected;

        /// <summary>
        /// A true or false value is copied to every set; each change re-runs the owner's
        /// TrackIsSelected, which settles on that same value through SetIsSelectedExplicit.
        /// </summary>
        private void Update()
        {
            // Don't update in the indeterminate case
            if (IsSelected.HasValue)
            {
                bool all_are_selected = IsSelected.Value;
                foreach (var ps in m_owner.PropertySets)
                    ps.IsSelected = all_are_selected;
            }
        }

        #endregion
    }

    /// <summary>
    /// Persistent Settings
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public class Settings
    {
        #region Persistent

        /// <summary>
        /// Reading builds the string from the current ticks; writing parses and caches it for later
        /// application.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Values
        {
            get { return BuildPersistentValue(); }
            set { InitValues(value); }
        }

        #endregion

        #region Private

        /// <summary>
        /// Joins filenames; for example, ticked sets with filenames a and b persist as "a;#.#;b".
        /// </summary>
        static readonly string path_sep = ";#.#;";

        string[] m_settings;
        SetsSelectionVM m_selectionVM;

        internal void SetVM(SetsSelectionVM selectionVM)
        {
            m_selectionVM = selectionVM;

            if (m_settings != null && m_settings.Any())
                ApplySettings();
        }

        /// <summary>
        /// Returns an empty string before a view model is attached.
        /// </summary>
        private string BuildPersistentValue()
        {
            if (m_selectionVM == null)
                return string.Empty;

            //Persistent value is the filenames of the active psets
            var selected = m_selectionVM.PropertySets.Where(s => s.IsSelected);
            return string.Join(path_sep, selected.Select(s => ((SingleFilePersistedItem)s.Set).Filename));
        }

        /// <summary>
        /// RemoveEmptyEntries makes an empty string yield no names, so nothing gets ticked.
        /// </summary>
        private void InitValues(string value)
        {
            //Cache for "SetVM" to find the right sets after the file is loaded
            m_settings = value.Split(new[] { path_sep }, StringSplitOptions.RemoveEmptyEntries);

            if (m_selectionVM != null)
                ApplySettings();
        }

        /// <summary>
        /// Only ticks, never unticks, and ignores saved filenames that match no loaded set;
        /// TriggerUpdate then makes the control re-resolve SelectedSet.
        /// </summary>
        private void ApplySettings()
        {
            if (m_selectionVM == null || m_selectionVM.PropertySets == null || !m_selectionVM.PropertySets.Any())
                return;

            foreach (var ps_name in m_settings)
            {
                var ps = m_selectionVM.PropertySets.Where(s => ((SingleFilePersistedItem)s.Set).Filename == ps_name).FirstOrDefault();
                if (ps != null)
                    ps.IsSelected = true;
            }

            m_selectionVM.TriggerUpdate();
        }

        #endregion
    }
}
