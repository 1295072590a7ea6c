using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.View;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Markup;

namespace Pelvotor.Options.UI
{
    using PelvoTor.clr;
    //////////////////////////////////////////
    // Represents an item in the Tree View at the left of the Options dialog
    class OptionsTreeVM : OptionsListVM
    {
        // Native m_options we are scraping for columns
        protected PelvoTor.clr.LcUOptionSet m_options = null;
        // The child options of the previous options
        private List<OptionsTreeVM> m_children;

        // Children filtered by the current filter.
        // m_children always points to all of the children.
        private IEnumerable<OptionsTreeVM> m_filtered_children;
        public IEnumerable<OptionsTreeVM> Children { get { return m_children; } }
        public IEnumerable<OptionsTreeVM> FilteredChildren 
        { 
            get { return m_filtered_children; }
        }

        // Whether to show the options expanded
        private bool m_is_expanded = false;
	    public bool IsExpanded 
        { 
            get 
            { 
                return m_is_expanded; 
            } 
            set 
            {
                // Occurs when scrolling through tree
                if (value && m_children.Count == 1 && String.IsNullOrEmpty(m_children.First().DisplayName)) 
                    PopulateChildren();
                m_is_expanded = value; 
                OnPropertyChanged("IsExpanded");
            } 
        }

	    public bool IsSelected { get; set; }

        // The derived class must invoke the constructors below
        protected OptionsTreeVM() : base() { }

        // Initialize the options we use to read the columns from
        private OptionsTreeVM(PelvoTor.clr.LcUOptionSet parent_options, OptionsTreeVM parent, int parent_idx)
            : base(parent_options, parent, parent_idx)
        {
            // m_options is this node's own sub-option set, fetched from the parent's set at
            // parent_idx; every later query on this node reads it.
            m_options = parent_options.GetSubOptions(parent_idx);

            if (HasChildren())
            {
                // If we have children, add a dummy child for the plus sign or arrow in the grid
                // We populate the children when the user clicks the +. Much less expensive than
                // enumerating all of the children of everything upfront.
                m_children = new List<OptionsTreeVM>(new[] { new OptionsTreeVM() });
            }
            else
                m_children = new List<OptionsTreeVM>();

            // Starts unfiltered; both fields share one list until Filter narrows the view.
            m_filtered_children = m_children;
        }

        /// <summary>
        /// Cheap check used to decide whether to show an expander, without building child view
        /// models.
        /// </summary>
        private bool HasChildren()
        {
            try
            {
                var profile = GetRoot().Profile;
                if (!m_options.HasSubOptionsForProfile(profile))
                    return false;

                var o_size_o = m_options.GetNumOptions();
                // True as soon as one sub-option is non-null, not deprecated and has options or
                // sub-options for the profile, the same test PopulateChildren applies.
                return Enumerable.Range(0, o_size_o).Any(i =>
                {
                    var subOption = m_options.GetSubOptions(i);
                    var flags = (OptionFlags)m_options.GetFlags(i);
                    return subOption != null && !flags.HasFlag(OptionFlags.OPTION_FLAG_DEPRECATED) &&
                           (subOption.HasOptionsForProfile(profile) || subOption.HasSubOptionsForProfile(profile));
                });
            }
            catch (Exception)
            {
                // Catch any internal exceptions that might arise at this stage e.g. if the native
                // object has been disposed (this would generate a warning in the native Console window).
                return false;
            }
        }

        // Called from the UI when someone clicks the triangle. Replaces the dummy child
        // with the real children that have options for the current profile.
        public void PopulateChildren()
        {
            // The option lock is held while the native set is enumerated and the child list is
            // rebuilt.
            using (var m_lock = new PelvoTor.clr.LcUOptionLock())
            {
                // Replacing the list drops the placeholder child; calling this again rebuilds
                // every child from scratch.
                m_children = new List<OptionsTreeVM>();

                if (m_parent != null)
                {
                    // Ignore deprecated options
                    var flags = (Autodesk.Pelvotor.Api.Interop.OptionFlags)m_options.GetMyFlags();    
                    // A deprecated node returns with an empty child list and without raising
                    // FilteredChildren, so m_filtered_children still holds the previous list.
                    if (flags.HasFlag(Autodesk.Pelvotor.Api.Interop.OptionFlags.OPTION_FLAG_DEPRECATED))
                        return;
                }
                var profile = GetRoot().Profile;

                var o_size_o = m_options.GetNumOptions();
                for (var i = 0; i != o_size_o; ++i)
                {
                    var subOption = m_options.GetSubOptions(i);
                    var flags = (OptionFlags)m_options.GetFlags(i);

                    // Ignore options marked as deprecated
                    if (subOption == null || flags.HasFlag(OptionFlags.OPTION_FLAG_DEPRECATED))
                        continue;

                    // Ignore options with no suboptions
                    if (!subOption.HasOptionsForProfile(profile) && !subOption.HasSubOptionsForProfile(profile))
                        continue;

                    // Each child keeps its index into m_options, so indices stay tied to the
                    // native order, not to the sorted order below.
                    var option = new OptionsTreeVM(m_options, this, i);
                    m_children.Add(option);
                }

                // Sort sub-option list if required
                if (m_children.Any()
                    && ((OptionFlags)m_options.GetMyFlags()).HasFlag(OptionFlags.OPTION_FLAG_AUTO_SORT_SUB_OPTIONS))
                {
                    // Sorting happens after all children are built, so DisplayName is read from
                    // fully constructed view models.
                    m_children = m_children.OrderBy(c => c.DisplayName).ToList();
                }

                m_filtered_children = m_children;
            } // m_lock

            // Raised outside the lock so bound controls refresh only after the lock is released.
            OnPropertyChanged("FilteredChildren");
        }

        // Filters out this option based on the filter query 
        public override void Filter(TextFilter query)
        {
            // Populate the children, if needed, so we can filter them
            // Determine whether this is the first child by checking for the dummy vm
            if (m_children == null 
                || (m_children.Any() && m_children[0].m_parent_vm == null)) 
            {
                // The placeholder is the only child whose m_parent_vm is null, which is how an
                // unloaded node is recognised here.
                PopulateChildren();
            }

            // Do not filter the root.
            if (m_parent != null) 
                base.Filter(query);

            // Do it recursively for all the subchildren
            foreach (var child in Children)
            {
                // Children are filtered first so their FilteredChildren are ready when this node's
                // IsInFilter queries them.
                child.Filter(query);
            }

            // Initialize these to be revealed all expanded
            IsExpanded = true;

            // If we don't have a query, just show everything
            // Or any occurrence of the search string reveals
            if (query == null || NameMatchesFilter(query))
            {
                // If we have a query and this node is not on the path to the selected
                // item, and doesn't match the search, collapse it
                if (query != null)
                {
                    // Nodes on the path of the already chosen selection stay expanded; a path
                    // containing this node's path marks this node as an ancestor.
                    var selection = GetRoot().TreeItemToSelect;
                    if (selection == null || !selection.m_path.Contains(m_path))
                        IsExpanded = false;
                }
                // A matching name shows the whole subtree, so children filtered just above are
                // reset to everything.
                MatchAllChildren();

                // Select this item if it matches the search text
                if (query != null && GetRoot().TreeItemToSelect == null)
                    GetRoot().TreeItemToSelect = this;
            }
            else // Name does not pass filter, show only children that match
            {
                // Deferred query: IsInFilter runs on each enumeration, and it can set
                // TreeItemToSelect as a side effect.
                m_filtered_children = Children.Where(child => child.IsInFilter(query));
            }
        }

        // Causes this vm and all its children to contain all of their options.
        private void MatchAllChildren()
        {
            // Cause this VM to contain all of its children
            MatchAllOptions();

            // Unfilter the children, recursively
            m_filtered_children = m_children;
            foreach (var child in m_children)
            {
                child.MatchAllChildren();
            }
        }

        // Second pass of the filter, determines which controls to show and which not to.
        public override bool IsInFilter(TextFilter query)
        {
            // Reads options left visible by the first pass of the filter.
            var has_children_with_options = FilteredData.Any();
            var ignore_query = NameMatchesFilter(query);

            // Highlight the tree item matching the search
            if (has_children_with_options && GetRoot().TreeItemToSelect == null)
            {
                // The first node reached that still shows options becomes the selection, then it
                // counts as in the filter.
                GetRoot().TreeItemToSelect = this;
                return true;
            }

            // Return true if we are showing the query in our options
            // or we have some children that are also showing
            // If we have any options (besides the ones with children) we are showing,
            // then we are definitely in the filter
            return ignore_query || FilteredChildren.Any() || has_children_with_options;
        }

        public override void Reload()
        {
            base.Reload();

            // Recurse reload to our children
            if (m_children != null)
            {
                foreach (var child in m_children)
                {
                    child.Reload();
                }
            }
        }

        // Overridden from base Revert to revert this node and all of its children
        // for the import operation
        public override void Revert()
        {
            // Revert myself, if any VM's were created
            base.Revert();
            // Children are reverted only when this node reports changes after its own revert.
            if (HasChanges())
            {
                // Revert all children recursively
                if (m_children != null)
                {
                    foreach (var child in m_children)
                    {
                        child.Revert();
                    }
                }
            }
        }

        public virtual OptionsRootVM GetRoot()
        {
            // Walks up the parent chain; OptionsRootVM must override this to end the recursion,
            // otherwise a node with no tree parent fails here.
            return (m_parent_vm as OptionsTreeVM).GetRoot();
        }

        // Finds the chain of tree items leading to the item with the given dotted path
        protected List<OptionsTreeVM> FindEx(string path)
        {
            var result = new List<OptionsTreeVM>();
            // For example "a.b.c" splits into three segments, matched one tree level per segment.
            var path_items = path.Split(new[] { '.' });
            foreach (var child in Children)
            {
                // Loads children on demand so the search can descend into nodes not yet expanded.
                child.PopulateChildren();
                if (child.FindEx(path, path_items, result))
                    return result;
            }
            // Null, not an empty list, means no node matched the path.
            return null;
        }

        private bool FindEx(string path, string[] path_items, List<OptionsTreeVM> result)
        {
            // Each level must match the next segment before looking deeper.
            if (Name != path_items.FirstOrDefault())
                return false;

            // Success only on a full path match, not on the last segment alone.
            if (m_path == path)
            {
                result.Add(this);
                return true;
            }

            var remaining_items = path_items.Skip(1).ToArray();
            foreach (var child in Children)
            {
                child.PopulateChildren();
                if (child.FindEx(path, remaining_items, result))
                {
                    // Ancestors are inserted at the front while unwinding, so the result runs from
                    // the top level down to the target.
                    result.Insert(0, this);
                    return true;
                }
            }
            return false;
        }
    }

    // Converter extensions are used by .XAML files
    [MarkupExtensionReturnType(typeof(IntToDoubleConverter))]
    public sealed class IntToDoubleConverterExtension : System.Windows.Markup.MarkupExtension
    {
        /// <summary>
        /// One shared converter instance serves every XAML use; it is created lazily without
        /// locking.
        /// </summary>
        static IntToDoubleConverter m_converter = null;

        public IntToDoubleConverterExtension() { }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (m_converter == null)
            {
                m_converter = new IntToDoubleConverter();
            }

            return m_converter;
        }
    }

    [System.Windows.Data.ValueConversion(typeof(int), typeof(double))]
    public sealed class IntToDoubleConverter : ValueConverterBase<int, double, object>
    {
        protected override bool ConvertCore(int value, Type targetType, object parameter, System.Globalization.CultureInfo culture, out double output)
        {
            output = value;
            return true;
        }

        protected override bool ConvertBackCore(double value, Type targetType, object parameter, System.Globalization.CultureInfo culture, out int output)
        {
            // The cast truncates toward zero, so 2.9 becomes 2.
            output = (int)value;
            return true;
        }
    }

    // Converter extensions are used by .XAML files
    [MarkupExtensionReturnType(typeof(IntToLongConverter))]
    public sealed class IntToLongConverterExtension : System.Windows.Markup.MarkupExtension
    {
        static IntToLongConverter m_converter = null;

        public IntToLongConverterExtension() { }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (m_converter == null)
            {
                m_converter = new IntToLongConverter();
            }

            return m_converter;
        }
    }

    [System.Windows.Data.ValueConversion(typeof(int), typeof(long))]
    public sealed class IntToLongConverter : ValueConverterBase<int, long, object>
    {

        protected override bool ConvertCore(int value, Type targetType, object parameter, System.Globalization.CultureInfo culture, out long output)
        {
            output = value;
            return true;
        }

        protected override bool ConvertBackCore(long value, Type targetType, object parameter, System.Globalization.CultureInfo culture, out int output)
        {
            // The unchecked cast keeps only the low 32 bits of a long out of int range.
            output = (int)value;
            return true;
        }
    }

    // Converter extensions are used by .XAML files
    [MarkupExtensionReturnType(typeof(IntDividerConverter))]
    public sealed class IntDividerConverterExtension : System.Windows.Markup.MarkupExtension
    {
        static IntDividerConverter m_converter = null;

        public IntDividerConverterExtension() { }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (m_converter == null)
            {
                m_converter = new IntDividerConverter();
            }

            return m_converter;
        }
    }

    [System.Windows.Data.ValueConversion(typeof(int), typeof(long))]
    public sealed class IntDividerConverter : ValueConverterBase<int, long, object>
    {
        protected override bool ConvertCore(int value, Type targetType, object parameter, System.Globalization.CultureInfo culture, out long output)
        {
            // The parameter is the divisor; a zero parameter throws DivideByZeroException. With
            // parameter 1000, 2500 shows as 2.
            int divideBy = System.Convert.ToInt32(parameter, System.Globalization.CultureInfo.InvariantCulture);
            output = value / divideBy;
            return true;
        }

        protected override bool ConvertBackCore(long value, Type targetType, object parameter, System.Globalization.CultureInfo culture, out int output)
        {
            int multiplyBy = System.Convert.ToInt32(parameter, System.Globalization.CultureInfo.InvariantCulture);
            // Reverses the division: 2 with parameter 1000 stores 2000; the lost remainder does
            // not come back.
            output = (int)(value * multiplyBy);
            return true;
        }
    }

    [MarkupExtensionReturnType(typeof(ScaledFactorConverter))]
    public sealed class ScaledFactorConverterExtension : System.Windows.Markup.MarkupExtension
    {
        private static ScaledFactorConverter m_converter;

        public ScaledFactorConverterExtension() { }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (m_converter == null)
            {
                m_converter = new ScaledFactorConverter();
            }

            return m_converter;
        }
    }

    public sealed class ScaledFactorConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Converts a double to a long or double by multiplying by a scale factor value.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return System.Windows.Data.Binding.DoNothing;

            // We support only double and long target types.
            bool isLongTarget = targetType == typeof(long) || (System.Nullable.GetUnderlyingType(targetType) == typeof(long));
            bool isDoubleTarget = targetType == typeof(double) || (System.Nullable.GetUnderlyingType(targetType) == typeof(double));

            // convert the value
            double scale_factor = System.Convert.ToDouble(parameter, System.Globalization.CultureInfo.InvariantCulture);
            // Unboxing requires the bound value to be a boxed double; other numeric types throw
            // InvalidCastException.
            double dvalue = (double)value;
            if (isLongTarget)
            {
                // Rounds rather than truncates; with factor 100, 0.125 gives 12.5, which rounds to
                // the even value 12.
                return (long)Math.Round(dvalue * scale_factor);
            }
            else if (isDoubleTarget)
            {
                return dvalue * scale_factor;
            }
            else
            {
                return System.Windows.Data.Binding.DoNothing;
            }
        }

        /// <summary>
        /// Converts a long to a double by dividing by a scale factor value.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only double or object targets are written back; any other target leaves the source
            // unchanged.
            if (value == null || targetType != typeof(double) && targetType != typeof(object))
            {
                return System.Windows.Data.Binding.DoNothing;
            }

            double scale_factor = System.Convert.ToDouble(parameter, System.Globalization.CultureInfo.InvariantCulture);
            double dvalue = System.Convert.ToDouble(value);
            // A zero factor yields infinity or NaN rather than an exception.
            return dvalue / scale_factor;
        }
    }


    // Converter extensions are used by .XAML files
    [MarkupExtensionReturnType(typeof(KeyStringConverter))]
    public sealed class KeyStringConverterExtension : System.Windows.Markup.MarkupExtension
    {
        static KeyStringConverter m_converter = null;

        public KeyStringConverterExtension() { }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (m_converter == null)
            {
                m_converter = new KeyStringConverter();
            }

            return m_converter;
        }
    }

    [System.Windows.Data.ValueConversion(typeof(int), typeof(string))]
    public sealed class KeyStringConverter : ValueConverterBase<int, string, object>
    {
        protected override bool ConvertCore(int value, Type targetType, object parameter, System.Globalization.CultureInfo culture, out string output)
        {
            // Maps a Win32 virtual-key code to a WPF Key name, for example 0x41 to "A".
            var key = System.Windows.Input.KeyInterop.KeyFromVirtualKey(value);
            output = key.ToString();
            return true;
        }

        // Don't allow this value to be translated back, it would only break on upconvert because they aren't feeding it
        // virtual keys for translation. 
        //   (e.g. "A" would want to convert to VK_A or 0x41)
        protected override bool ConvertBackCore(string value, Type targetType, object parameter, System.Globalization.CultureInfo culture, out int output)
        {
            // Returning false reports the conversion as failed, so edits never write back.
            output = -1;
            return false;
        }
    }
}
