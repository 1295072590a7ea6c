using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Autodesk.Pelvotor.Gui;

namespace Autodesk.Pelvotor.Clash
{
    /// <summary>
    /// Multi-binding converter that yields the one-based position of a grouping option as a string,
    /// or leaves the target unchanged.
    /// </summary>
    public class IndexOfConverter : IMultiValueConverter
    {
        /// <summary>
        /// Converts multiple values to a single value
        /// values[0] - The index of the item
        /// values[1] - The collection that the item exists in
        /// values[2] - The item being search for the the collection
        /// </summary>
        /// <param name="values">The array of values that the source bindings in the System.Windows.Data.MultiBinding produces.
        /// The value System.Windows.DependencyProperty.UnsetValue indicates that the source
        /// binding has no value to provide for conversion.
        /// </param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used. A return
        /// value of · indicates that the converter did not produce a value, and that the binding
        /// will use the· System.Windows.Data.BindingBase.FallbackValue· if it is available,
        /// or else it will use the default value.A return value of System.Windows.DependencyProperty.UnsetValue
        /// indicates that the converter did not produce a value, and that the binding will
        /// use the · System.Windows.Data.BindingBase.FallbackValue· if it is available,
        /// or else it will use the default value.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Check the values
            if (values.Length != 3 || values[0] == null)
            {
                // Binding.DoNothing leaves the target's current value in place instead of writing
                // a fallback.
                return Binding.DoNothing;
            }

            // Check value type
            int index = 0;

            try
            {
                // Unboxing requires a boxed int exactly; a boxed long or string throws and is
                // treated as no value.
                index = (int)values[0];
            }
            catch (InvalidCastException)
            {
                return Binding.DoNothing;
            }

            // An index of zero produces no label, so the first slot never gets a number.
            if (index == 0)
            {
                return Binding.DoNothing;
            }

            // Check we have the correct lists
            IList<GroupingOptionVM> coll = values[1] as IList<GroupingOptionVM>;
            GroupingOptionVM val = values[2] as GroupingOptionVM;

            // Both the collection and the item must be of the expected types.
            if (val == null || coll == null)
            {
                return Binding.DoNothing;
            }

            // Search the list for the item
            int item = coll.IndexOf(val);

            // IndexOf returns -1 when the item is absent, which is left unconverted.
            if (item >= 0)
            {
                // Converts to one-based numbering, e.g. position 2 in the list is shown as "3".
                item += 1;
                return item.ToString();
            }

            return Binding.DoNothing;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetTypes">The array of types to convert to. The array length indicates the
        /// number and types of values that are suggested for the method to return.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Shows the target only when there is more than one item, e.g. a count of 2 gives Visible and
    /// 1 or 0 gives Collapsed.
    /// </summary>
    public class MoreThanOne : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only Visibility targets are handled; any other target type is left unchanged.
            if (targetType != typeof(System.Windows.Visibility))
            {
                return Binding.DoNothing;
            }

            // A value that is neither an enumerable of reference types nor a boxed int leaves
            // count at zero, which collapses the target.
            IEnumerable<object> enumerable = value as IEnumerable<object>;
            int count = 0;
            if (enumerable != null)
            {
                count = enumerable.Count();
            }
            else
            {
                try
                {
                    count = (int)value;
                }
                catch { }
            }

            if (count > 1) { return Visibility.Visible; }
            else { return Visibility.Collapsed; }
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Passes an int-backed tree selection mode to an int target and casts an int back to
    /// TreeSelectionMode.
    /// </summary>
    public class TreeSelectionToInt : IValueConverter
    {
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType == typeof(int))
            {
                try
                {
                    // Unboxing to int succeeds for an enum only when its underlying type is int;
                    // otherwise the value is left unchanged.
                    return (int)value;
                }
                catch { }
            }

            return Binding.DoNothing;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType == typeof(TreeSelectionMode))
            {
                try
                {
                    // The int is cast without a range check, so an int outside the defined
                    // TreeSelectionMode members still becomes an enum value.
                    return (TreeSelectionMode)(int)value;
                }
                catch { }
            }

            return Binding.DoNothing;
        }
    }

    /// <summary>
    /// Same round trip as TreeSelectionToInt, for LevelGridMode.
    /// </summary>
    public class LevelGridToInt : IValueConverter
    {
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            if (targetType == typeof(int))
            {
                try
                {
                    return (int)value;
                }
                catch { }
            }
            return Binding.DoNothing;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            if (targetType == typeof(LevelGridMode))
            {
                try
                {
                    // The int is cast without a range check, as in TreeSelectionToInt.
                    return (LevelGridMode)(int)value;
                }
                catch { }
            }
            return Binding.DoNothing;
        }
    }
}
