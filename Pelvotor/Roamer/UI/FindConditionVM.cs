using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Roamer.UI
{
    /// <summary>
    /// Viewmodel for a single find condition.
    ///
    /// This is used for both define a condition in the Find dialog, together with
    /// collecting found conditions. A converter is provided to go both ways.
    /// </summary>
    public class FindConditionVM : ChangeTrackingVM
    {
        #region Available options in combo boxes

        /// <summary>
        /// Categories the user can search in.
        /// </summary>
        public bool CategoriesIsOpen
        {
            get => m_categories_is_open;
            set
            {
                if (m_categories_is_open != value)
                {
                    m_categories_is_open = value;
                    OnPropertyChangedBaseVM(nameof(CategoriesIsOpen));
                }
            }
        }

        /// <summary>
        /// Categories the user can search in.
        /// </summary>
        public Pelvotor.Api.NamedConstant Category
        {
            get => m_category;
            set
            {
                // The comparison goes through NativeHandle, so two constants that wrap the same
                // handle count as equal and re-selecting one raises no change.
                if (m_category != (NativeHandle)value)
                {
                    if (value == FindCategoriesVM.ExpandCategories)
                    {
                        m_category = value;
                        OnPropertyChanged(nameof(Category));

                        // we are going to replace the list of available categories
                        // with a full list. to do this we need to close the drop down,
                        // and then open it at the right point.
                        bool was_open = CategoriesIsOpen;
                        CategoriesIsOpen = false;
                        // The reopen is posted at Render priority so the combo box closes and lays
                        // out with the old list first; the new list then replaces it and the
                        // drop-down opens again in the state it had before the expand entry was
                        // picked.
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // Passing true asks for the full category list. If it still reports
                            // not up to date, the expand placeholder stays selected, so the
                            // selection is cleared instead.
                            bool succeeded = FindCategoriesVM.ResetCategories(true);
                            CategoriesIsOpen = was_open;
                            if (!succeeded)
                            {
                                m_category = null;
                                OnPropertyChanged(nameof(Category));
                            }
                        }), System.Windows.Threading.DispatcherPriority.Render);
                    }
                    else
                    {
                        var old = m_category;
                        m_category = value;
                        OnPropertyChanged(nameof(Category));
                        if (value == null)
                        {
                            // A null from the binding can mean the old category object has left a
                            // rebuilt list. An equal entry in the new list is selected again so
                            // the user's choice survives the refresh. If there is none, the
                            // property list is dropped.
                            var alt = FindCategoriesVM.Categories.FirstOrDefault(c => c.UserEquals(old));
                            if (alt != null)
                                // not a command but the act of changing the binding
                                // of the category.
                                Category = alt;
                            else
                                Properties = null;
                        }
                        else
                            UpdateProperties(false);
                    }
                }
            }
        }

        /// <summary>
        /// List of properties available in the selected category.
        /// </summary>
        public IEnumerable<Pelvotor.Api.NamedConstant> Properties
        {
            get => m_properties;
            private set
            {
                m_properties = value;
                OnPropertyChanged(nameof(Properties));
            }
        }

        /// <summary>
        /// Properties the user can search for.
        /// </summary>
        public bool PropertiesIsOpen
        {
            get => m_properties_is_open;
            set
            {
                if (m_properties_is_open != value)
                {
                    m_properties_is_open = value;
                    OnPropertyChangedBaseVM(nameof(PropertiesIsOpen));
                    // Two or fewer entries means the list holds at most the none entry or a
                    // placeholder, so it is filled when the drop-down opens rather than when the
                    // property is set.
                    if (m_properties_is_open && !Properties.AtLeast(2))
                        UpdateProperties(false);
                }
            }
        }

        /// <summary>
        /// Properties the user can search for.
        /// </summary>
        public Pelvotor.Api.NamedConstant Property
        {
            get => m_property;
            set
            {
                if (m_property != (NativeHandle)value)
                {
                    if (value == s_expand_props)
                    {
                        m_property = value;
                        OnPropertyChanged(nameof(Property));

                        // we are going to replace the list of available properties
                        // with a full list. to do this we need to close the drop down,
                        // and then open it at the right point.
                        bool was_open = PropertiesIsOpen;
                        PropertiesIsOpen = false;
                        // The same close-then-reopen sequence as for categories. Here
                        // UpdateProperties(true) replaces the list, and failure clears the
                        // placeholder selection.
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            bool succeeded = UpdateProperties(true);
                            PropertiesIsOpen = was_open;
                            if (!succeeded)
                            {
                                m_property = null;
                                OnPropertyChanged(nameof(Property));
                            }
                        }), System.Windows.Threading.DispatcherPriority.Render);
                    }
                    else
                    {
                        m_property = value;
                        OnPropertyChanged(nameof(Property));
                        if (m_property == null)
                        {
                            Conditions = null;
                            Values = null;
                        }
                        else
                        {
                            // ensure we have a match in the properties list
                            if (!Properties.Any(p => p.UserEquals(Property)))
                                Properties = new List<Pelvotor.Api.NamedConstant>(Properties) { Property };
                            // Conditions must be rebuilt before values, because the comparison
                            // list depends on the property type and values are fetched for the new
                            // property.
                            UpdateConditions();
                            UpdateValues(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Conditions the user can use to find with.
        /// </summary>
        public IEnumerable<LocalisedEnum<SearchConditionComparison>> Conditions
        {
            get => m_conditions;
            private set
            {
                m_conditions = value;
                OnPropertyChanged(nameof(Conditions));
            }
        }

        /// <summary>
        /// Conditions the user can use to find with.
        /// </summary>
        public bool ConditionsIsOpen
        {
            get => m_conditions_is_open;
            set
            {
                if (m_conditions_is_open != value)
                {
                    m_conditions_is_open = value;
                    OnPropertyChangedBaseVM(nameof(ConditionsIsOpen));
                    // Fewer than four entries means only the two HasProperty/NotHasProperty
                    // fallbacks or a short locked list, so the typed list is rebuilt on opening.
                    if (m_conditions_is_open && !Conditions.AtLeast(4))
                        UpdateConditions();
                }
            }
        }

        /// <summary>
        /// Conditions the user can use to find with.
        /// </summary>
        public LocalisedEnum<SearchConditionComparison> Condition
        {
            get => m_condition;
            set
            {
                m_condition = value;
                if (m_condition == null)
                    CanHaveValue = false;
                else
                {
                    // ensure we have a match in the conditions list
                    if (!Conditions.Any(c => c.Value == m_condition.Value))
                        Conditions = new List<LocalisedEnum<SearchConditionComparison>>(Conditions) { Condition };

                    // Comparisons that only test for presence take no value, so the value entry is
                    // hidden for them.
                    switch (m_condition.Value)
                    {
                        case SearchConditionComparison.None:
                        case SearchConditionComparison.HasCategory:
                        case SearchConditionComparison.HasProperty:
                        case SearchConditionComparison.NotHasCategory:
                        case SearchConditionComparison.NotHasProperty:
                            CanHaveValue = false;
                            break;
                        default:
                            CanHaveValue = true;
                            if (m_condition.Value == SearchConditionComparison.NotEqual
                             || m_condition.Value == SearchConditionComparison.LessThan)
                                EntryMustMatch = false;
                            else
                                EntryMustMatch = true;
                            break;
                    }
                }

                OnPropertyChanged(nameof(Condition));
            }
        }

        /// <summary>
        /// Values to use in the search.
        /// </summary>
        public IEnumerable<VariantDataVM> Values
        {
            get => m_values;
            private set
            {
                m_values = value;
                OnPropertyChanged(nameof(Values));
            }
        }

        /// <summary>
        /// Values to use in the search.
        /// </summary>
        public bool ValuesIsOpen
        {
            get => m_values_is_open;
            set
            {
                if (m_values_is_open != value)
                {
                    m_values_is_open = value;
                    OnPropertyChangedBaseVM(nameof(ValuesIsOpen));
                    if (m_values_is_open && !Values.AtLeast(2))
                        UpdateValues(false);
                }
            }
        }

        /// <summary>
        /// Values to use in the search.
        /// </summary>
        public VariantDataVM Value
        {
            get => m_value;
            set
            {
                if (m_value != value)
                {
                    if (value == s_expand_values)
                    {
                        m_value = value;
                        OnPropertyChanged(nameof(Value));

                        // we are going to replace the list of available values
                        // with a full list. to do this we need to close the drop down,
                        // and then open it at the right point.
                        bool was_open = ValuesIsOpen;
                        ValuesIsOpen = false;
                        // The same close-then-reopen sequence. A value list that still isn't
                        // complete after the full fetch clears the placeholder selection.
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            bool succeeded = UpdateValues(true);
                            ValuesIsOpen = was_open;
                            if (!succeeded)
                            {
                                m_value = null;
                                OnPropertyChanged(nameof(Value));
                            }
                        }), System.Windows.Threading.DispatcherPriority.Render);
                    }
                    else
                    {
                        m_value = value;
                        OnPropertyChanged(nameof(Value));
                    }
                }
            }
        }

        #endregion Available options in combo boxes

        #region Condition state

        /// <summary>
        /// True if the selected condition takes a value.
        /// </summary>
        public bool CanHaveValue
        {
            get => m_can_have_value;
            private set
            {
                if (m_can_have_value != value)
                {
                    m_can_have_value = value;
                    OnPropertyChanged(nameof(CanHaveValue));
                }
            }
        }

        /// <summary>
        /// True if the value entered must be one of the listed values.
        /// </summary>
        public bool EntryMustMatch
        {
            get => m_entry_must_match;
            private set
            {
                if (m_entry_must_match != value)
                {
                    m_entry_must_match = value;
                    OnPropertyChanged(nameof(EntryMustMatch));
                }
            }
        }

        /// <summary>
        /// Text the user has typed for the value.
        /// </summary>
        public string ValueText
        {
            get
            {
                // With no typed text, the display value of the chosen entry stands in, so the text
                // box mirrors the selection.
                if (m_value_text == null && m_value != null)
                    return m_value.DisplayValue;
                return m_value_text;
            }
            set
            {
                if (m_value_text != value)
                {
                    m_value_text = value;
                    OnPropertyChanged(nameof(ValueText));
                    // typed text no longer matches the chosen value
                    if (m_value != null && m_value_text != m_value.DisplayValue)
                        Value = null;
                }
            }
        }

        /// <summary>
        /// Negative condition.
        /// </summary>
        public bool Negate
        {
            get => m_negate;
            set
            {
                if (m_negate != value)
                {
                    m_negate = value;
                    OnPropertyChanged(nameof(Negate));
                }
            }
        }

        /// <summary>
        /// Start a group.
        /// </summary>
        public bool StartGroup
        {
            get => m_start_group;
            set
            {
                if (m_start_group != value)
                {
                    m_start_group = value;
                    OnPropertyChanged(nameof(StartGroup));
                    OnPropertyChanged(nameof(NotFirstInGroup));
                }
            }
        }

        /// <summary>
        /// True if this is the last condition in a group.
        /// </summary>
        public bool EndGroup
        {
            get => m_end_group;
            set
            {
                if (m_end_group != value)
                {
                    m_end_group = value;
                    OnPropertyChanged(nameof(EndGroup));
                }
            }
        }

        /// <summary>
        /// True if this is the first condition in the search.
        /// </summary>
        public bool First
        {
            get => m_first;
            set
            {
                if (m_first != value)
                {
                    m_first = value;
                    OnPropertyChanged(nameof(First));
                    OnPropertyChanged(nameof(NotFirstInGroup));
                }
            }
        }

        /// <summary>
        /// True if this condition neither starts the search nor a group.
        /// </summary>
        public bool NotFirstInGroup => !First && !StartGroup;

        /// <summary>
        /// True if any of the string options is set.
        /// </summary>
        public bool HasOptionTicked => IgnoreStringCase || IgnoreStringDiacritics || IgnoreStringCharacterWidths;

        /// <summary>
        /// Ignore case.
        /// </summary>
        public bool IgnoreStringCase
        {
            get => m_ignore_case;
            set
            {
                if (m_ignore_case != value)
                {
                    m_ignore_case = value;
                    OnPropertyChanged(nameof(IgnoreStringCase));
                    OnPropertyChanged(nameof(HasOptionTicked));
                }
            }
        }

        /// <summary>
        /// Ignore diacritics.
        /// </summary>
        public bool IgnoreStringDiacritics
        {
            get => m_ignore_diacritics;
            set
            {
                if (m_ignore_diacritics != value)
                {
                    m_ignore_diacritics = value;
                    OnPropertyChanged(nameof(IgnoreStringDiacritics));
                    OnPropertyChanged(nameof(HasOptionTicked));
                }
            }
        }

        /// <summary>
        /// Ignore widths.
        /// </summary>
        public bool IgnoreStringCharacterWidths
        {
            get => m_ignore_widths;
            set
            {
                if (m_ignore_widths != value)
                {
                    m_ignore_widths = value;
                    OnPropertyChanged(nameof(IgnoreStringCharacterWidths));
                    OnPropertyChanged(nameof(HasOptionTicked));
                }
            }
        }

        /// <summary>
        /// True if the condition is complete enough to be searched with.
        /// </summary>
        public bool IsValid =>
            Category != null
            && Property != null
            && Condition != null
            && (!CanHaveValue || Value != null || !string.IsNullOrEmpty(ValueText));

        #endregion Condition state

        /// <summary>
        /// Build the search condition from the view model.
        /// </summary>
        public Pelvotor.Api.SearchCondition BuildSearchCondition()
        {
            // build options
            SearchConditionOptions opts = SearchConditionOptions.None;
            if (IgnoreStringCase)
                opts |= SearchConditionOptions.IgnoreStringValueCase;
            if (IgnoreStringCharacterWidths)
                opts |= SearchConditionOptions.IgnoreStringValueCharacterWidth;
            if (IgnoreStringDiacritics)
                opts |= SearchConditionOptions.IgnoreStringValueDiacritics;
            if (StartGroup)
                opts |= SearchConditionOptions.StartGroup;
            if (Negate)
                opts |= SearchConditionOptions.NegateCondition;

            // create the condition
            if (CanHaveValue)
            {
                // With no chosen value, the typed text is parsed as the property's own type, so
                // "5" becomes a number for a numeric property. The result is stored in Value and
                // becomes the selection.
                if (Value == null)
                    Value = VariantDataVM.Build(ValueText, LcOpFindCacheApi.GetPropertyType(Api.Application.MainDocument.State, Category, Property));

                // Value is never null here, since it was filled from ValueText just above when
                // missing.
                return new Pelvotor.Api.SearchCondition(Category, Property, opts, Condition.Value, Value.Value);
            }
            else
                return new Pelvotor.Api.SearchCondition(Category, Property, opts, Condition.Value, new VariantData());
        }

        /// <summary>
        /// Make the view model for a given search condition.
        /// </summary>
        public static FindConditionVM FromCondition(Pelvotor.Api.SearchCondition c)
        {
            var vm = new FindConditionVM();

            var cat = c.CategoryCombinedName;
            // A condition with no category is mapped to the LcOaNode category, which is added to
            // the shared list if the list doesn't hold it yet.
            if (cat == null)
            {
                // item.properties means the item tab in pelvotor. map to it.
                cat = FindCategoriesVM.Categories.FirstOrDefault(ct => ct.Name == "LcOaNode");
                if (cat == null)
                {
                    cat = new Pelvotor.Api.NamedConstant("LcOaNode", "Item");
                    FindCategoriesVM.InsertCategory(cat);
                }
            }
            else
            {
                // An equal category already listed is reused so the combo box selection matches by
                // reference. Otherwise the new one is added to the shared list for all conditions.
                var alt = FindCategoriesVM.Categories.FirstOrDefault(ct => ct.UserEquals(cat));
                if (alt == null)
                    FindCategoriesVM.InsertCategory(cat);
                else
                    cat = alt;
            }

            // Under the lock, the Update* methods skip the cache queries and keep lists empty.
            // This stops each setter below from searching the model while the view model is
            // rebuilt.
            using (vm.UpdateLock.Lock())
            {
                vm.Category = cat;
                vm.Property = c.PropertyCombinedName;
                // A condition with no property shows the none entry, which the Property setter
                // appends to the list.
                if (vm.Property == null)
                    vm.Property = s_none;
                vm.Condition = FindConditionsVM.Find(c.Comparison);

                if (vm.CanHaveValue)
                {
                    // Values is an empty list while locked, so this usually finds nothing. The
                    // saved value is then inserted first and selected.
                    vm.Value = vm.Values.FirstOrDefault(v => v.Value == c.Value);
                    if (vm.Value == null)
                    {
                        var alt = new VariantDataVM(c.Value);
                        var alts = vm.Values.ToList();
                        alts.Insert(0, alt);
                        vm.Values = alts;
                        vm.Value = alt;
                    }
                }

                // options
                if (c.Options.HasFlag(SearchConditionOptions.IgnoreStringValueCharacterWidth))
                    vm.IgnoreStringCharacterWidths = true;
                if (c.Options.HasFlag(SearchConditionOptions.IgnoreStringValueDiacritics))
                    vm.IgnoreStringDiacritics = true;
                if (c.Options.HasFlag(SearchConditionOptions.IgnoreStringValueCase))
                    vm.IgnoreStringCase = true;
                if (c.Options.HasFlag(SearchConditionOptions.NegateCondition))
                    vm.Negate = true;
                if (c.Options.HasFlag(SearchConditionOptions.StartGroup))
                    vm.StartGroup = true;
            }

            return vm;
        }

        #region Internal logic

        /// <summary>
        /// A new marked up constant value that opens the properties dialog.
        /// </summary>
        private static readonly Pelvotor.Api.NamedConstant s_expand_props = MakeName("...");

        /// <summary>
        /// A new marked up constant value that opens the values dialog.
        /// </summary>
        private static readonly VariantDataVM s_expand_values = new VariantDataVM(new VariantData("..."));

        /// <summary>
        /// A name value that indicates no property has been given.
        /// </summary>
        private static readonly Pelvotor.Api.NamedConstant s_none =
            MakeName(UIStrings.ResolveExplicit("RoamerUI_Enum_SearchConditionComparison_None", "*none*"));

        /// <summary>
        /// Wrap a string as a name constant.
        /// </summary>
        private static Pelvotor.Api.NamedConstant MakeName(string name) => new Pelvotor.Api.NamedConstant(name);

        /// <summary>
        /// True if the categories popup is open.
        /// </summary>
        private bool m_categories_is_open;

        /// <summary>
        /// True if the attributes popup is open.
        /// </summary>
        private bool m_properties_is_open;

        /// <summary>
        /// True if the speciality conditions popup is open.
        /// </summary>
        private bool m_conditions_is_open;

        /// <summary>
        /// True if the values popup is open.
        /// </summary>
        private bool m_values_is_open;

        /// <summary>
        /// Category term is in the tree.
        /// </summary>
        private Pelvotor.Api.NamedConstant m_category;

        /// <summary>
        /// List of available property values.
        /// </summary>
        private IEnumerable<Pelvotor.Api.NamedConstant> m_properties;

        /// <summary>
        /// Property constant is in the tree.
        /// </summary>
        private Pelvotor.Api.NamedConstant m_property;

        /// <summary>
        /// List of available item comparisons.
        /// </summary>
        private IEnumerable<LocalisedEnum<SearchConditionComparison>> m_conditions;

        /// <summary>
        /// Comparison constant.
        /// </summary>
        private LocalisedEnum<SearchConditionComparison> m_condition;

        /// <summary>
        /// List of available values.
        /// </summary>
        private IEnumerable<VariantDataVM> m_values;

        /// <summary>
        /// Value constant is in the tree.
        /// </summary>
        private VariantDataVM m_value;

        /// <summary>
        /// Value the user is editing.
        /// </summary>
        private string m_value_text;

        /// <summary>
        /// Can have a value.
        /// </summary>
        private bool m_can_have_value;

        /// <summary>
        /// Entry must be all of the string.
        /// </summary>
        private bool m_entry_must_match;

        /// <summary>
        /// Negative condition.
        /// </summary>
        private bool m_negate;

        /// <summary>
        /// Start a group.
        /// </summary>
        private bool m_start_group;

        /// <summary>
        /// Ignore case.
        /// </summary>
        private bool m_ignore_case;

        /// <summary>
        /// Ignore diacritics.
        /// </summary>
        private bool m_ignore_diacritics;

        /// <summary>
        /// Ignore widths.
        /// </summary>
        private bool m_ignore_widths;

        /// <summary>
        /// True if this is the first condition in the search.
        /// </summary>
        private bool m_first;

        /// <summary>
        /// True if this is the last condition in a culster.
        /// </summary>
        private bool m_end_group;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public FindConditionVM()
            : base("FindConditionVM")
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public FindConditionVM(FindConditionVM from)
            : this()
        {
            // Category is set before Property and Property before Condition, because each setter
            // rebuilds the list the next one is checked against.
            Category = from.Category;
            Property = from.Property;
            Condition = from.Condition;
            Value = from.Value;
            ValueText = from.ValueText;
            Negate = from.Negate;
            IgnoreStringCase = from.IgnoreStringCase;
            IgnoreStringDiacritics = from.IgnoreStringDiacritics;
            IgnoreStringCharacterWidths = from.IgnoreStringCharacterWidths;
        }

        /// <summary>
        /// Update the properties list.
        ///
        /// Returns true if the list available is up to date.
        /// </summary>
        private bool UpdateProperties(bool full)
        {
            // While locked the cache isn't queried. An empty list stands in so the setters that
            // read Properties don't see null, and false reports the list as incomplete.
            if (UpdateLock.IsLocked)
            {
                if (Properties == null)
                    Properties = new List<Pelvotor.Api.NamedConstant>();
                return false;
            }
            else
            {
                // Approximate answers from the cache are fast but may be partial. Actual gives the
                // complete list and is only requested when the user picks the expand entry.
                var code = LcOpFindCacheEnumValidateMode.Approximate;
                if (full)
                    code = LcOpFindCacheEnumValidateMode.Actual;

                bool upToDateFlag = false;
                var pl = LcOpFindCacheApi.FindPropertiesForCategory(Api.Application.MainDocument.State, Category, code, ref upToDateFlag);
                var list = new List<Pelvotor.Api.NamedConstant>();
                // The none entry always comes first. The expand entry is added last, and only
                // while the cache says the list isn't complete.
                list.Add(s_none);
                list.AddRange(pl);
                if (!upToDateFlag)
                    list.Add(s_expand_props);
                Properties = list;
                return upToDateFlag;
            }
        }

        /// <summary>
        /// Update the conditions list.
        /// </summary>
        private void UpdateConditions()
        {
            var conds = new FindConditionsVM();
            // While locked, only the two property-presence comparisons are offered. The
            // type-specific list is built on first opening, when fewer than four entries are
            // present.
            if (!UpdateLock.IsLocked)
            {
                // build list of conditions for the property type
                VariantDataType t = VariantDataType.None;
                // With the none property the type stays None, so only category tests are offered.
                if (Property != s_none)
                    t = LcOpFindCacheApi.GetPropertyType(Api.Application.MainDocument.State, Category, Property);
                switch (t)
                {
                    // Points get no comparisons of their own, only the property-presence pair
                    // below.
                    case VariantDataType.Point3D:
                    case VariantDataType.Point2D:
                        break;
                    case VariantDataType.None:
                        conds.AddCondition(SearchConditionComparison.HasCategory);
                        conds.AddCondition(SearchConditionComparison.NotHasCategory);
                        // The None case returns early, so the category-only list leaves out the
                        // HasProperty pair.
                        Conditions = conds;
                        return;
                    case VariantDataType.Double:
                    case VariantDataType.Int32:
                        conds.UseNumericConditions();
                        break;
                    case VariantDataType.Boolean:
                        conds.UseBoolConditions();
                        break;
                    case VariantDataType.DisplayString:
                        conds.UseBoolConditions();
                        conds.AddCondition(SearchConditionComparison.DisplayStringContains);
                        conds.AddCondition(SearchConditionComparison.DisplayStringWildcard);
                        break;
                    case VariantDataType.DateTime:
                        conds.UseNumericConditions();
                        conds.AddCondition(SearchConditionComparison.DateWithinDay);
                        conds.AddCondition(SearchConditionComparison.DateWithinWeek);
                        break;

                    case VariantDataType.DoubleLength:
                        conds.UseNumericConditions();
                        break;
                    case VariantDataType.DoubleAngle:
                        conds.UseNumericConditions();
                        break;
                    case VariantDataType.NamedConstant:
                        conds.UseBoolConditions();
                        break;
                    case VariantDataType.IdentifierString:
                        conds.UseBoolConditions();
                        break;
                    case VariantDataType.DoubleArea:
                        conds.UseNumericConditions();
                        break;
                    case VariantDataType.DoubleVolume:
                        conds.UseNumericConditions();
                        break;
                    default:
                        break;
                }
            }

            conds.AddCondition(SearchConditionComparison.HasProperty);
            conds.AddCondition(SearchConditionComparison.NotHasProperty);
            Conditions = conds;
        }

        /// <summary>
        /// Update the values list.
        ///
        /// Returns true if the list available is up to date.
        /// </summary>
        private bool UpdateValues(bool full)
        {
            // Same locked fallback as UpdateProperties: an empty list and a false result, with no
            // cache query.
            if (UpdateLock.IsLocked)
            {
                if (Values == null)
                    Values = new List<VariantDataVM>();
                return false;
            }
            else
            {
                var code = LcOpFindCacheEnumValidateMode.Approximate;
                if (full)
                    code = LcOpFindCacheEnumValidateMode.Actual;

                bool upToDateFlag = false;
                var vel = LcOpFindCacheApi.FindValuesForProperty(Api.Application.MainDocument.State, Category, Property, code, ref upToDateFlag)
                          .Select(s => new VariantDataVM(s))
                          .ToList();
                if (!upToDateFlag)
                    vel.Add(s_expand_values);
                // The selection is re-pointed at the equal entry in the new list, because the
                // combo box matches items by reference. A value with no equal entry is left as it
                // was.
                VariantDataVM new_value = null;
                if (Value != null)
                    new_value = vel.FirstOrDefault(v => v.Equals(Value));
                Values = vel;
                if (new_value != null)
                    Value = new_value;
                return upToDateFlag;
            }
        }
        #endregion Internal logic
    }
}
