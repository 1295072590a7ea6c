using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Properties;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Utilities;

namespace Autodesk.Pelvotor.AutoAppearancePlugin.ViewModel
{
    using LcOaUnitProps = PelvoTor.clr.LcOaUnitProps;
    using LcOpState = PelvoTor.clr.LcOpState;

    /// <summary>
    /// Holds the four linked lists (category, property, value, condition) and their selected
    /// indices. Selecting in one list reloads the list after it, so the lists are filled in that
    /// order.
    /// </summary>
    public class FindPropertyVM : BaseVM
    {
        /// <summary>
        /// -1 means nothing is selected. The Exists checks treat -1 as existing, and the Get
        /// methods return null for it.
        /// </summary>
        private int m_selected_category_index = -1;
        private ObservableCollection<FindComboItem> m_categories = new ObservableCollection<FindComboItem>();
        public ObservableCollection<FindComboItem> Categories
        {
            get => m_categories;
            set
            {
                m_categories = value;
                OnPropertyChanged(nameof(Categories));
            }
        }
        public int SelectedCategoryIndex
        {
            get => m_selected_category_index;
            set
            {
                if (m_selected_category_index != value)
                {
                    m_selected_category_index = value;
                    if (m_selected_category_index >= 0)
                    {
                        // Choosing the "Load more" entry reloads categories with validation
                        // forced, not a property load. That reload sets the index back to -1
                        // inside this same setter call.
                        if (Categories.ElementAt(m_selected_category_index) is FindComboLoadMoreItem)
                            RefreshCategories(Autodesk.Pelvotor.Api.Application.MainDocument, true);
                        else
                            RefreshProperties(Autodesk.Pelvotor.Api.Application.MainDocument, false);
                    }
                    OnPropertyChanged(nameof(SelectedCategoryIndex));
                    OnPropertyChanged(nameof(SelectedCategoryExists));
                    OnPropertyChanged(nameof(PropertyEnabled));
                    OnPropertyChanged(nameof(ValuesEnabled));
                    OnPropertyChanged(nameof(ValuesComboEnabled));
                }
            }
        }

        /// <summary>
        /// Whether or not the currently sleected Category has been checked and
        /// confirmed to exist for this Model.
        /// </summary>
        public bool SelectedCategoryExists => Categories != null && ((m_selected_category_index >= 0 && m_selected_category_index < Categories.Count && Categories[m_selected_category_index] is FindComboNamedConstantItem && (Categories[m_selected_category_index] as FindComboNamedConstantItem).CurrentlyExists) || m_selected_category_index == -1);

        /// <summary>
        /// Get the NamedConstant associated with the currently seltected category
        /// </summary>
        /// <returns>NamedConstant for the selected category, or null if no selection has been made</returns>
        public NamedConstant GetSelectedCategory()
        {
            // Returns null when the selected entry is not a named-constant item, such as the "Load
            // more" entry.
            if (SelectedCategoryIndex != -1)
                return (Categories[SelectedCategoryIndex] as FindComboNamedConstantItem)?.Value;
            else
                return null;
        }

        /// <summary>
        /// Update the Categories list to include and select the inputted category (or the "Load More" option
        /// if possible). This should have the same effect as if all these actions had been done through GUI
        /// interactions.
        /// </summary>
        /// <param name="category">The category to select</param>
        /// <param name="doc">The current document</param>
        /// <param name="force_validate">Whether the function should neglect the cache, rereading data from document</param>
        /// <returns>True if category successfully selected, false otherwise. Note that if false is returned it is possible the
        /// category may actually be valid for this document, however LcOpFindCacheApi neglected to show it in it's results
        /// due to limitations on the number of categories read. However, even in this case, an attempt will be made to select
        /// the category through bypassing normal playback means and artifically constructing a new FindComboNamedConstantItem</returns>
        public bool RefreshCategoriesAndSelect(NamedConstant category, Autodesk.Pelvotor.Api.Document doc,
            bool force_validate)
        {
            // Iteratively apply "Load more" until the category is located. Should only need one iteration
            // in most cases
            int offset = 0;
            // offset stays at 0, so each pass searches the whole reloaded list except a trailing
            // "Load more" entry.
            int found_index = -1;
            // The loop runs while the last entry is "Load more". Later passes reload with
            // validation forced, and a forced pass is the last one.
            do
            {
                // Get a new set of categories
                RefreshCategories(doc, force_validate);
                int load_more = (Categories.Count > 0 && Categories.Last() is FindComboLoadMoreItem) ? 1 : 0;
                // Look for our target category in this new set
                List<FindComboItem> target_categories = Categories.Skip(offset).Take(Categories.Count - load_more).ToList();
                // The cast is not null-checked, but the trailing "Load more" entry has already
                // been cut off, so only named-constant items are compared.
                FindComboItem cmp_result = target_categories.FirstOrDefault(cVm => category.UserEquals((cVm as FindComboNamedConstantItem).Value));
                int index = (cmp_result != null) ? target_categories.IndexOf(cmp_result) : -1;
                bool found = !(index == -1);
                if (found) // If we found our target...
                {
                    found_index = offset + index;
                    SelectedCategoryIndex = found_index;
                    return true;
                }
                if (force_validate)
                    break;
                force_validate = true;
            }
            while (Categories.LastOrDefault() is FindComboLoadMoreItem); // ...Otherwise, hit Load More

            // All Load More's exhausted, and still no luck. Fine. Sneak the NamedConstant
            // in, preselected so that we don't neglect it later on
            Categories.Add(new FindComboNamedConstantItem(category, false));
            // When the category is not found, it is added and selected as not currently existing.
            // This turns SelectedCategoryExists false and makes the property step take its
            // not-exists branch.
            SelectedCategoryIndex = Categories.Count - 1;
            return false;
        }

        /// <summary>
        /// Update the Properties list to include and select the inputted property (or the "Load More" option
        /// if possible). This should have the same effect as if all these actions had been done through GUI
        /// interactions.
        /// </summary>
        /// <param name="property">The property to select</param>
        /// <param name="doc">The current document</param>
        /// <param name="force_validate">Whether the function should neglect the cache, rereading data from document</param>
        /// <param name="category_exists">Whether the associated category was found to exist</param>
        /// <returns>True if property successfully selected, false otherwise. Note that if false is returned it is possible the
        /// property may actually be valid, however LcOpFindCacheApi neglected to show it in it's results
        /// due to limitations on the number of properties read. If the category does not exist, the property
        /// is added as a new FindComboNamedConstantItem and selected</returns>
        public bool RefreshPropertiesAndSelect(NamedConstant property, Autodesk.Pelvotor.Api.Document doc, bool force_validate, bool category_exists)
        {
            // With no confirmed category, the property list is replaced by just the given
            // property, marked as not existing, with no "None" entry.
            if (!category_exists)
            {
                Properties.Clear();
                Properties.Add(new FindComboNamedConstantItem(property, false));
                SelectedPropertyIndex = Properties.Count - 1;
                return false;
            }

            // Builds a predicate that skips items without a NamedConstant, such as "None" and
            // "Load more", before comparing with UserEquals.
            Func<NamedConstant, Func<FindComboItem, bool>> cmp_to_fn = (prop) => (cVm) =>
            {
                NamedConstant v = (cVm as FindComboNamedConstantItem)?.Value;
                if (v == null)
                    return false;
                return prop.UserEquals(v);
            };

            // Iteratively apply "Load more" until the property is located in the loaded categories. Should
            // only need one iteration in most cases
            int offset = 0;
            int found_index = -1;
            do
            {
                // Get a new set of properties
                RefreshProperties(doc, force_validate);
                // A null property selects index 0, which RefreshProperties always fills with the
                // "None" entry. This is checked after the refresh so that entry is already there.
                if (property == null) // For example, this is the case if the the category exists, but not the property
                {
                    SelectedPropertyIndex = 0; // Select "None"
                    return true;
                }
                int load_more = (Properties.Count > 0 && Properties.Last() is FindComboLoadMoreItem) ? 1 : 0;
                List<FindComboItem> target_properties = Properties.Skip(offset).Take(Properties.Count - load_more).ToList();
                // Try to find our target property. If this fails, there must be none by this name under this category for this document
                int index = -1;
                try
                {
                    // First throws when nothing matches. The empty catch turns that into index -1
                    // rather than letting the exception escape.
                    index = target_properties.IndexOf(target_properties.First(cmp_to_fn(property)));
                }
                catch { }
                bool found = !(index == -1);
                if (found)
                {
                    found_index = offset + index;
                    SelectedPropertyIndex = found_index;
                    return true;
                }
                if (force_validate)
                    break;
                force_validate = true;
            }
            while (Properties.Last() is FindComboLoadMoreItem);

            // Unlike categories, a property that is not found is not added, and the selection is
            // left as the refresh set it.
            return false;
        }

        /// <summary>
        /// Update the Values list to include and select the inputted value (or the "Load More" option
        /// if possible). This should have the same effect as if all these actions had been done through GUI
        /// interactions.
        /// </summary>
        /// <param name="value">The value to select</param>
        /// <param name="units">The Units associated with the value</param>
        /// <param name="doc">The current document</param>
        /// <param name="force_validate">Whether the function should neglect the cache, rereading data from document</param>
        /// <param name="property_exists">Whether the associated property was found to exist</param>
        /// <returns>Always returns true. In the cases where a user might want to specify a value
        /// that actually exists but is out of bounds, or to manually enter a new value to do a more
        /// thorough search, the inputted value is converted to a free-standing string using the
        /// function's two parameter signature, and shown in the the FindValueTextBox, so the user or
        /// this function's caller can stil then use that, even if the orignal value could not be found
        /// more thoroughly / more directly</returns>
        public bool RefreshValuesAndSelect(VariantData value, Units units, Autodesk.Pelvotor.Api.Document doc, bool force_validate, bool property_exists)
        {
            // Without a confirmed property, the value is only shown as free text and nothing is
            // selected in the list.
            if (!property_exists)
            {
                ValueFreeText = FindComboVariantDataItem.PrettyPrint(value, units);
                return true;
            }

            // Iteratively apply "Load more" until the value is located. Should
            // only need one iteration in most cases
            int offset = 0;
            int found_index = -1;
            do
            {
                // Get a new set of values
                RefreshValues(doc, force_validate);
                // A null value selects the "None" entry, which RefreshValues puts at index 0
                // whenever it loads values.
                if (value == null) // For example, this is the case if the the category and property exist, but not the value
                {
                    SelectedValueIndex = 0; // Select "None" (in Values)
                    return true;
                }
                // Take(Values.Count) keeps every entry, including a trailing "Load more". Its cast
                // gives null, which never equals a non-null value.
                List<FindComboItem> target_values = Values.Skip(offset).Take(Values.Count).ToList();
                // Try to find our target value. If this fails, there must be none by this value under this property for this document
                FindComboItem cmp_result = target_values.FirstOrDefault(cVm => value == (cVm as FindComboVariantDataItem)?.Value);
                int index = (cmp_result == null) ? -1 : target_values.IndexOf(cmp_result);
                bool found = !(index == -1);
                if (found)
                {
                    found_index = offset + index;
                    SelectedValueIndex = found_index;
                    return true;
                }
                if (force_validate)
                    break;
                force_validate = true;
            }
            while (Values.Last() is FindComboLoadMoreItem);

            // All Load More's exhausted, and still no luck. Fall back to showing the value
            // as free text so that we don't neglect it later on
            ValueFreeText = FindComboVariantDataItem.PrettyPrint(value, units);
            // Returns true even when the value was not found, because the free text still holds
            // it.
            return true;
        }

        /// <summary>
        /// Update the Conditions list to include and select the inputted condition if possible. Note that, in contrast
        /// to categories, properties, and values, this is, at present, a direct conversion between
        /// <seealso cref="SearchConditionComparison"/> and <seealso cref="SearchConditionComparisonVM"/>, and so
        /// the list of valid conditions is actually determinant of DataType (<seealso cref="RefreshConditions"/>),
        /// rather than a simple list from disk like the rest.
        /// </summary>
        /// <param name="condition">The condition to select</param>
        /// <param name="doc">The current document</param>
        /// <returns>Always true; a condition not in the list is appended and selected</returns>
        public bool RefreshConditionsAndSelect(SearchConditionComparison condition, Autodesk.Pelvotor.Api.Document doc)
        {
            // Reloading rebuilds the list from the data type of the current values, so the values
            // must already be loaded.
            RefreshConditions(doc);
            SearchConditionComparisonVM cmp_result = Conditions.FirstOrDefault(cVm => cVm != null && condition == cVm.Value);
            int index = (cmp_result != null) ? Conditions.IndexOf(cmp_result) : -1;
            if (index != -1)
            {
                SelectedConditionIndex = index;
            }
            else
            {
                // A saved condition that is not valid for this data type is still added and
                // selected, so it is kept and not dropped.
                Conditions.Add(new SearchConditionComparisonVM(condition));
                SelectedConditionIndex = Conditions.Count() - 1;
            }
            return true;
        }

        /// <summary>
        /// Select the Category, Property, Value, and Condition specified by the inputted values, adding them
        /// to their respective lists if necessary. In this way, calling this is basically the same as beginning
        /// interactions from if no category, property, and value had ever been selected before.
        /// </summary>
        /// <param name="category">The category, or null for "None"</param>
        /// <param name="property">The property, or null for "None"</param>
        /// <param name="value">The value, or null for "None" (not sure how this can be achieved manually yet)</param>
        /// <param name="units">The units used by the value. Can be null if value is</param>
        /// <param name="condition">The condition to meet</param>
        /// <param name="doc">The current document</param>
        /// <param name="force_validate">Whether the function should neglect the cache, rereading data from document</param>
        /// <returns>True if the requested values were selected, false otherwise</returns>
        public bool Edit(NamedConstant category, NamedConstant property, VariantData value, Units units, SearchConditionComparison condition, Autodesk.Pelvotor.Api.Document doc, bool force_validate = false)
        {
            // The order matters. Each step depends on the selection made by the step before it,
            // and property_exists is also false whenever the category was not found.
            bool category_exists = RefreshCategoriesAndSelect(category, doc, force_validate);
            bool property_exists = RefreshPropertiesAndSelect(property, doc, force_validate, category_exists) && category_exists; // Order important. First one must happen
            bool value_exists = RefreshValuesAndSelect(value, units, doc, force_validate, property_exists);
            // Value selection always returns true, so the result here comes from the condition
            // step, which also always returns true.
            return value_exists && RefreshConditionsAndSelect(condition, doc);
        }

        private ObservableCollection<FindComboItem> m_properties = new ObservableCollection<FindComboItem>();
        public ObservableCollection<FindComboItem> Properties
        {
            get => m_properties;
            set
            {
                m_properties = value;
                OnPropertyChanged(nameof(Properties));
            }
        }
        private int m_selected_property_index = -1;
        public int SelectedPropertyIndex
        {
            get => m_selected_property_index;
            set
            {
                if (m_selected_property_index != value)
                {
                    m_selected_property_index = value;
                    if (m_selected_property_index >= 0)
                    {
                        // Choosing the "Load more" entry reloads properties with validation
                        // forced, which sets the index back to -1. Any other entry loads values
                        // and then conditions, in that order, because conditions read Values[1].
                        if (Properties.ElementAt(m_selected_property_index) is FindComboLoadMoreItem)
                        {
                            RefreshProperties(Autodesk.Pelvotor.Api.Application.MainDocument, true);
                        }
                        else
                        {
                            RefreshValues(Autodesk.Pelvotor.Api.Application.MainDocument, false);
                            RefreshConditions(Autodesk.Pelvotor.Api.Application.MainDocument);
                        }
                    }
                    OnPropertyChanged(nameof(SelectedPropertyIndex));
                    OnPropertyChanged(nameof(ValuesEnabled));
                    OnPropertyChanged(nameof(ValuesComboEnabled));
                }
            }
        }

        /// <summary>
        /// Whether or not the currently selected Property has been checked and
        /// confirmed to exist for this Category in this Model. Note this is independent of whether
        /// that Category has been confirmed to exist yet.
        /// </summary>
        public bool SelectedPropertyExists => Properties != null && ((m_selected_property_index >= 0 && m_selected_property_index < Properties.Count && Properties[m_selected_property_index] is FindComboNamedConstantItem && (Properties[m_selected_property_index] as FindComboNamedConstantItem).CurrentlyExists) || m_selected_property_index == -1);

        /// <summary>
        /// Whether or not anything has selected for the Category. If false, Property is automatically false, too.
        /// If true, then SelectedProperty (this) represents a Category Property <see cref="SelectedCategoryExists"/>
        /// </summary>
        public bool PropertyEnabled => (m_selected_category_index != -1) && SelectedCategoryExists && SelectedPropertyExists;

        /// <summary>
        /// Get the NamedConstant associated with the currently seltected property
        /// </summary>
        /// <returns>NamedConstant for the selected property, or null if no selection has been made</returns>
        public NamedConstant GetSelectedProperty()
        {
            if (SelectedPropertyIndex != -1)
                return (Properties[SelectedPropertyIndex] as FindComboNamedConstantItem)?.Value;
            else
                return null;
        }

        private ObservableCollection<FindComboItem> m_values = new ObservableCollection<FindComboItem>();
        public ObservableCollection<FindComboItem> Values
        {
            get => m_values;
            set
            {
                m_values = value;
                OnPropertyChanged(nameof(Values));
            }
        }
        private int m_selected_value_index = -1;
        public int SelectedValueIndex
        {
            get => m_selected_value_index;
            set
            {
                if (m_selected_value_index != value)
                {
                    m_selected_value_index = value;
                    if(m_selected_value_index >= 0 && Values.ElementAt(m_selected_value_index) is FindComboLoadMoreItem)
                    {
                       RefreshValues(Autodesk.Pelvotor.Api.Application.MainDocument, true);
                    }
                    OnPropertyChanged(nameof(SelectedValueIndex));
                    OnPropertyChanged(nameof(ValuesEnabled));
                    OnPropertyChanged(nameof(ValuesComboEnabled));
                }
            }
        }

        /// <summary>
        /// Whether or not anything has been selected for the Property.
        /// If false, Values and ValuesCombo are automatically false, too. If true, then controller should
        /// refresh itself with new values for this Property. See SelectedProperty.
        /// </summary>
        public bool ValuesEnabled => (m_selected_property_index > 0) && PropertyEnabled;

        /// <summary>
        /// Whether or not ValuesCombo should be colored gray.
        /// If false, ValuesCombo should be colored gray. If true, ValuesCombo should be colored white,
        /// in accordance with whether SelectedValue is ValuesEnabled and the current Condition
        /// (SelectedCondition, as an index into Conditions which has already been populated) is valid
        /// for this property.
        /// </summary>
        public bool ValuesComboEnabled
        {
            get
            {
                SearchConditionComparisonVM cond = Conditions.ElementAtOrDefault(SelectedConditionIndex);
                // Has and not-has property comparisons take no value, so the value combo is greyed
                // out for them.
                return ValuesEnabled && cond != null && (cond.Value != SearchConditionComparison.HasProperty && cond.Value != SearchConditionComparison.NotHasProperty);
            }
        }

        private string m_value_free_text;
        /// <summary>
        /// The current text user input. Only relevant if only relevant if SelectedValueIndex has been set
        /// to indicate user has changed the contents of the textbox to something new (i.e. has chosen the "Input new
        /// value" option), allowing for them to enter values not in the protected "Value" combobox.
        /// </summary>
        public string ValueFreeText
        {
            get => m_value_free_text;
            set
            {
                if (m_value_free_text != value)
                {
                    m_value_free_text = value;
                    OnPropertyChanged(nameof(ValueFreeText));
                }
            }
        }

        /// <summary>
        /// Get the Value and associated Units currently selected
        /// </summary>
        /// <returns>Value/Units formatted as a Tuple, or null if nothing has been selected yet</returns>
        public Tuple<Autodesk.Pelvotor.Api.VariantData, Units> GetSelectedValue()
        {
            // Uses the free text when nothing is selected or when the text differs from the
            // selected entry's label. When the index is -1, the second check is never reached, so
            // there is no out-of-range lookup.
            if (SelectedValueIndex == -1 || ValueFreeText != Values[SelectedValueIndex].DisplayName)
            {
                // Must interpret the typed in value for the relevant datatype
                Autodesk.Pelvotor.Api.VariantData output = new Autodesk.Pelvotor.Api.VariantData();
                // Values[1] is the first real value after "None". Its data type decides how the
                // text is parsed. With no real value, an empty VariantData is returned.
                if (Values.Count > 1)
                {
                    VariantData instance = (Values[1] as FindComboVariantDataItem)?.Value;
                    // If Values[1] is "Load more", instance is null and the text is parsed as a
                    // display string.
                    VariantDataType DT = instance?.DataType ?? VariantDataType.DisplayString;
                    Units units = (Units)LcOaUnitProps.GetLinearUnitPref();
                    // Management of some other odd-ball cases
                    if (String.IsNullOrWhiteSpace(ValueFreeText))
                    {
                        // Blank numeric input becomes "0" so the parse gets a number. Note that
                        // this also overwrites the text the user sees.
                        if (PropertyListItem.IsAnyDouble(DT) || VariantDataType.Int32 == DT)
                        {
                            ValueFreeText = "0";
                        }
                    }
                    // Actual value convert
                    LcOaData.ParseLocalisedStringAndConvert(ValueFreeText, DT, units, Autodesk.Pelvotor.Api.Application.MainDocument.Units, output);
                }
                return new Tuple<Autodesk.Pelvotor.Api.VariantData, Units>(output, Autodesk.Pelvotor.Api.Application.MainDocument.Units);
            }
            else
            {
                // Returns null when the "None" or "Load more" entry is selected.
                FindComboVariantDataItem opt = Values[SelectedValueIndex] as FindComboVariantDataItem;
                if (opt == null)
                    return null;
                else
                    return new Tuple<Autodesk.Pelvotor.Api.VariantData, Units>(opt.Value, opt.Units);
            }
        }

        private int m_selected_condition_index = -1;
        private ObservableCollection<SearchConditionComparisonVM> m_conditions = new ObservableCollection<SearchConditionComparisonVM>();
        public ObservableCollection<SearchConditionComparisonVM> Conditions
        {
            get => m_conditions;
            set
            {
                m_conditions = value;
                OnPropertyChanged(nameof(Conditions));
            }
        }
        public int SelectedConditionIndex
        {
            get => m_selected_condition_index;
            set
            {
                if (m_selected_condition_index != value)
                {
                    m_selected_condition_index = value;
                    OnPropertyChanged(nameof(SelectedConditionIndex));
                    OnPropertyChanged(nameof(ValuesComboEnabled));
                }
            }
        }

        /// <summary>
        /// Get the SearchConditionComparison contained in the selected index of the Conditions list
        /// </summary>
        /// <returns>The condition if an option was selected, SearchConditionComparison.Equal otherwise</returns>
        public SearchConditionComparison GetSelectedCondition()
        {
            // When nothing is selected, Equal is returned as the default.
            if (SelectedConditionIndex != -1)
                return Conditions[SelectedConditionIndex].Value;
            else
                return SearchConditionComparison.Equal;
        }

        public FindPropertyVM() : base(nameof(FindPropertyVM))
        {
        }

        /// <summary>
        /// Manually redetect currently loaded catgories, refresh SearchableCategories, and set SelectedCategory back
        /// to -1 (or reset all the way, depending on implementation).
        /// </summary>
        public void Reset()
        {
            Autodesk.Pelvotor.Api.Document doc = Autodesk.Pelvotor.Api.Application.MainDocument;
            Clear();
            RefreshCategories(doc, false);
        }

        /// <summary>
        /// Find any categories for this document and update the viewmodel accordingly
        /// </summary>
        private void RefreshCategories(Autodesk.Pelvotor.Api.Document doc, bool force_validate)
        {
            bool loaded_everything = false;
            using (new WaitCursor())
            {
                // Lc_FCVM_Always re-reads from the document, while Lc_FCVM_Never uses the cache.
                // loaded_everything is false when the results were cut short, and that adds the
                // "Load more" entry.
                NamedConstantCollection categories = LcOpFindCacheApi.FindCategories((LcOpState)doc.State, force_validate ? LcOpFindCacheEnumValidateMode.Lc_FCVM_Always : LcOpFindCacheEnumValidateMode.Lc_FCVM_Never, ref loaded_everything);

                var enumer = categories.Select(n => new FindComboNamedConstantItem(n, true)).Cast<FindComboItem>();

                // Update SearchableCategories
                Categories.Clear();
                Categories.AddRange(enumer);
                if (!loaded_everything)
                {
                    Categories.Add(new FindComboLoadMoreItem());
                }

                // Setting the index to -1 triggers no property reload, because the setter only
                // reloads for indices of 0 or more.
                SelectedCategoryIndex = -1;
            }
            OnPropertyChanged(nameof(SelectedCategoryExists));
        }
        /// <summary>
        /// Given categories up to date and a valid SelectedCategory, Find any properties for this document under this category
        /// and then update the viewmodel accordingly.
        /// </summary>
        private void RefreshProperties(Autodesk.Pelvotor.Api.Document doc, bool force_validate)
        {
            // Expects a valid category index. Called with -1, the indexer throws.
            FindComboNamedConstantItem la = (Categories[SelectedCategoryIndex] as FindComboNamedConstantItem);
            bool category_exists = la != null && la.CurrentlyExists;
            if (!category_exists)
            {
                Properties.Clear();
                // Even with no real properties, "None" stays at index 0, so lookups at index 0
                // always find it.
                Properties.Add(new FindComboNoneItem());
                return;
            }

            NamedConstant category = la?.Value;
            bool loaded_everything = false;
            using (new WaitCursor())
            {
                NamedConstantCollection properties = LcOpFindCacheApi.FindPropertiesForCategory((LcOpState)doc.State, category, force_validate ? LcOpFindCacheEnumValidateMode.Lc_FCVM_Always : LcOpFindCacheEnumValidateMode.Lc_FCVM_Never, ref loaded_everything);

                var enumer = properties.Select(n => new FindComboNamedConstantItem(n, true)).Cast<FindComboItem>();

                // Update SearchableProperties
                Properties.Clear();
                Properties.Add(new FindComboNoneItem());
                Properties.AddRange(enumer);
                if (!loaded_everything)
                {
                    Properties.Add(new FindComboLoadMoreItem());
                }

                // Set selected index out of bounds since need to re-choose property
                SelectedPropertyIndex = -1;
            }
            OnPropertyChanged(nameof(SelectedPropertyExists));
        }
        /// <summary>
        /// <seealso cref="RefreshProperties(Document, bool)"/>
        /// </summary>
        private void RefreshValues(Autodesk.Pelvotor.Api.Document doc, bool force_validate)
        {
            // With the "None" property, values hold only "None" and it is selected, which leaves
            // ValuesEnabled false.
            if (Properties[SelectedPropertyIndex] is FindComboNoneItem)
            {
                Values.Clear();
                Values.Add(new FindComboNoneItem());
                SelectedValueIndex = 0;
                return;
            }

            NamedConstant property = (Properties[SelectedPropertyIndex] as FindComboNamedConstantItem)?.Value;
            NamedConstant category = (Categories[SelectedCategoryIndex] as FindComboNamedConstantItem)?.Value;
            bool loaded_everything = false;
            using (new WaitCursor())
            {
                VariantDataCollection properties = LcOpFindCacheApi.FindValuesForProperty((LcOpState)doc.State, category, property, force_validate ? LcOpFindCacheEnumValidateMode.Lc_FCVM_Always : LcOpFindCacheEnumValidateMode.Lc_FCVM_Never, ref loaded_everything);

                // In contrast with the other RefreshX()s, the units used for each value are
                // stored independently within the value item
                var enumer = properties.Select(n => new FindComboVariantDataItem(n, Autodesk.Pelvotor.Api.Application.MainDocument.Units)).ToList(); // List so can get Count easier (for AddRange())

                // Update SearchableValues
                Values.Clear();
                Values.Add(new FindComboNoneItem());
                Values.AddRange(enumer);
                if (!loaded_everything)
                {
                    // Load More for values doesn't always actually show up for some reason, but logically it should
                    // since there should, in principle anyway, be infinite distinct values...
                    Values.Add(new FindComboLoadMoreItem());
                }
                // Setting the index to -1 after the reload means any earlier selection must be
                // picked again.
                SelectedValueIndex = -1;
            }
        }

        /// <summary>
        /// Helper for RefreshConditions(): whether the first data type equals any of the following ones.
        /// </summary>
        public static bool is_in(params VariantDataType[] dts)
        {
            for (int i = 1; i < dts.Length; ++i)
            {
                if (dts[0] == dts[i])
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Finds a list of SearchConditions valid for the currently selected property. If none have been selected
        /// yet, uses a list of conditions that should be acceptable for any kind of property type.
        /// </summary>
        private void RefreshConditions(Autodesk.Pelvotor.Api.Document doc)
        {
            // Last RefreshX() in the stack: SearchConditions. But actually, rather than look for
            // conditions from disk given a property, because conditions are in practice linked
            // to the DataType more than the Property, so we just convert directly in code here
            // in the interests of simplicity and flexibility to potentially use the conditions
            // workflow to generate a good best guess for the type of value to use given a certain condition
            List<SearchConditionComparison> conditions = new List<SearchConditionComparison>();
            // For the "None" property, only category presence comparisons make sense.
            if (SelectedPropertyIndex != -1 && Properties[SelectedPropertyIndex] is FindComboNoneItem)
            {
                conditions = new List<SearchConditionComparison>
                {
                    SearchConditionComparison.HasCategory,
                    SearchConditionComparison.NotHasCategory
                };
            }
            else
            {
                // Reads the data type from the first real value at index 1. If there is none, or
                // it is "Load more", display string is assumed.
                VariantDataType data_type = (Values.Count > 1 && !(Values[1] is FindComboLoadMoreItem))
                    ? (Values[1] as FindComboVariantDataItem).Value.DataType
                    : VariantDataType.DisplayString;

                if (is_in(data_type, VariantDataType.Double, VariantDataType.DoubleLength, VariantDataType.DoubleArea,
                    VariantDataType.DoubleVolume, VariantDataType.DoubleAngle, VariantDataType.Int32))
                {
                    conditions = new List<SearchConditionComparison>
                    {
                        SearchConditionComparison.Equal,
                        SearchConditionComparison.NotEqual,
                        SearchConditionComparison.NumericLessThan,
                        SearchConditionComparison.NumericLessThanOrEqual,
                        SearchConditionComparison.NumericGreaterThan,
                        SearchConditionComparison.NumericGreaterThanOrEqual
                    };
                }
                else if (data_type == VariantDataType.Boolean)
                {
                    conditions = new List<SearchConditionComparison>
                    {
                        SearchConditionComparison.Equal,
                        SearchConditionComparison.NotEqual
                    };
                }
                else if (data_type == VariantDataType.DisplayString)
                {
                    conditions = new List<SearchConditionComparison>
                    {
                        SearchConditionComparison.Equal,
                        SearchConditionComparison.NotEqual,
                        SearchConditionComparison.DisplayStringContains,
                        SearchConditionComparison.DisplayStringWildcard
                    };
                }
                else if (data_type == VariantDataType.DateTime)
                {
                    conditions = new List<SearchConditionComparison>
                    {
                        SearchConditionComparison.Equal,
                        SearchConditionComparison.NotEqual,
                        SearchConditionComparison.NumericLessThan,
                        SearchConditionComparison.NumericLessThanOrEqual,
                        SearchConditionComparison.NumericGreaterThan,
                        SearchConditionComparison.NumericGreaterThanOrEqual,
                        SearchConditionComparison.DateTimeWithinDay,
                        SearchConditionComparison.DateTimeWithinWeek
                    };
                }
                else if (data_type == VariantDataType.IdentifierString)
                {
                    conditions = new List<SearchConditionComparison>
                    {
                        SearchConditionComparison.Equal,
                        SearchConditionComparison.NotEqual
                    };
                }
                else if (data_type == VariantDataType.NamedConstant)
                {
                    conditions = new List<SearchConditionComparison>
                    {
                        SearchConditionComparison.Equal,
                        SearchConditionComparison.NotEqual
                    };
                }

                // This runs after the type branches and replaces their result. A type with no
                // branch gets just the two has/not-has property entries.
                if (data_type == VariantDataType.None)
                {
                    conditions = new List<SearchConditionComparison>
                    {
                        SearchConditionComparison.HasCategory,
                        SearchConditionComparison.NotHasCategory
                    };
                }
                else
                {
                    conditions.Add(SearchConditionComparison.HasProperty);
                    conditions.Add(SearchConditionComparison.NotHasProperty);
                }
            }

            Conditions.Clear();
            Conditions.AddRange(conditions.Select(c => new SearchConditionComparisonVM(c)));
            // Always selects the first condition, so reloading conditions drops any earlier
            // choice.
            SelectedConditionIndex = 0;
        }
        /// <summary>
        /// Clear the Categories, Properties, Values, and Conditions lists for this model
        /// </summary>
        public void Clear()
        {
            // Conditions and the selected indices are not reset here, so Reset relies on
            // RefreshCategories to set the category index back to -1.
            ValueFreeText = "";
            Values.Clear();
            Properties.Clear();
            Categories.Clear();
        }
    }
}
