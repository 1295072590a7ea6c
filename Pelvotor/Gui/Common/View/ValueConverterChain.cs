using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;


namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    /// This converter is a "daisy-chain" that allows output from one converter 
    /// to feed into another, and so on, as far along the chain as you need to go.
    /// 
    /// Input for each is passed in at the start of the chain, and after being 
    /// converted in one step it is passed along to the next step etc.
    /// </summary>
    [ContentProperty("Converters")]
    public sealed class ValueConverterChain : ValueConverterBase<object, object, object>
    {
        /// <summary>
        /// Applied in list order by ConvertCore and in reverse by ConvertBackCore; an empty list
        /// passes the value through unchanged in both directions.
        /// </summary>
        public List<IValueConverter> Converters { get; set; }
        /// <summary>
        /// One ValueConversionAttribute per converter, rebuilt only when the count differs from
        /// Converters.Count, so swapping one converter for another keeps the stale entry.
        /// </summary>
        private Dictionary<IValueConverter, ValueConversionAttribute> CachedConverterAttributes { get; set; }

        public ValueConverterChain()
        {
            CachedConverterAttributes = new Dictionary<IValueConverter, ValueConversionAttribute>();
            Converters = new List<IValueConverter>();
        }

        #region Overrides of ValueConverterBase<object, object, object>

        /// <summary>
        /// Implementation method for actual converters to override.
        /// Checks for success are custom to the implementation.
        /// </summary>
        /// <param name="value">Object to convert</param>
        /// <param name="targetType">Destination conversion type</param>
        /// <param name="parameter">Additional parameter</param>
        /// <param name="culture">Culture</param>
        /// <param name="output">Conversion result</param>
        /// <returns>True for success.  False otherwise.</returns>
        protected override bool ConvertCore(object value, Type targetType, object parameter, CultureInfo culture, out object output)
        {
            // Must run before the loop, because GetTargetType looks each neighbour up in the cache
            // and throws KeyNotFoundException if it is missing.
            CheckAttribs();

            // Start off by flowing the incomming value to the next converter in the chain, if any
            output = value;

            // Each step receives the previous step's result; the caller's value reaches only the
            // first converter.
            for (int i = 0; i < Converters.Count; i++)
            {
                // Get this converter
                IValueConverter converter = Converters[i];

                // Find out what its target type is.
                // First check if it has another converter to feed into (i.e. is not the last)
                Type target = GetTargetType(i, targetType, true);

                // Convert the output of the last converter, using this converter into an intermediate 
                // result for passing to the next converter in the chain below.
                output = converter.Convert(output, target, parameter, culture);

                // Allow this conversion to halt the chain by returning a Binding.DoNothing.
                if (output == Binding.DoNothing)
                    break;
            }
            // Always reports success, even when a step returned DoNothing, so that value is passed
            // back as the result.
            return true;
        }

        /// <summary>
        /// Implementation method for actual converters to override.
        /// Checks for success are custom to the implementation.
        /// </summary>
        /// <param name="value">Object to convert</param>
        /// <param name="targetType">Destination conversion type</param>
        /// <param name="parameter">Additional parameter</param>
        /// <param name="culture">Culture</param>
        /// <param name="output">Conversion result</param>
        /// <returns>True for success.  False otherwise.</returns>
        protected override bool ConvertBackCore(object value, Type targetType, object parameter, CultureInfo culture, out object output)
        {
            CheckAttribs();

            // Start off by flowing the incomming value to the previous converter in the chain, if any
            output = value;

            // Walks the list from last to first so the chain undoes the forward conversion in
            // mirror order.
            for (int i = Converters.Count - 1; i >= 0; i--)
            {
                // Get this converter
                IValueConverter converter = Converters[i];

                // Find out what its target type is.
                // First check if it has another converter to feed into (i.e. is not first)
                Type target = GetTargetType(i, targetType, false);

                // Convert the output of the last converter, using this converter into an intermediate 
                // result for passing to the previous converter in the chain below.
                output = converter.ConvertBack(output, target, parameter, culture);

                // Allow this conversion to halt the chain by returning a Binding.DoNothing.
                if (output == Binding.DoNothing)
                    break;
            }
            // As in ConvertCore, success is reported even when the chain was halted.
            return true;
        }

        /// <summary>
        /// Identifies the target data type for the converter at the indicated index.
        /// </summary>
        /// <param name="converter_index">Index of next converter</param>
        /// <param name="finalTargetType">Final target data type</param>
        /// <param name="convert_forward">Direction of convertion.  If true this will
        /// use the indicated final target type if the converter is the last.  Otherwise,
        /// it's assumed the final target is a string for back conversion - and the source
        /// type of the last converter is the conversion target.</param>
        /// <returns>The target data type of the converter at the indicated index</returns>
        private Type GetTargetType(int converter_index, Type finalTargetType, bool convert_forward)
        {
            IValueConverter target_converter = null;
            if (convert_forward)
            {
                // Forward, a converter is asked for the SourceType of the next one; only the last
                // converter gets the binding's own target type.
                if (converter_index < Converters.Count - 1)
                    target_converter = Converters[converter_index + 1];
            }
            else
            {
                // Backward, a converter is asked for the TargetType of the previous one; only the
                // first converter gets the binding's target type. With converters A,B,C, B
                // converts back to A's declared target type.
                if (converter_index > 0)
                    target_converter = Converters[converter_index - 1];
            }

            if (target_converter != null)
            {
                var attributes = CachedConverterAttributes[target_converter];
                return convert_forward ? attributes.SourceType : attributes.TargetType;
            }

            return finalTargetType;
        }

        private void CheckAttribs()
        {
            // The first branch covers an empty cache; the count check alone would also catch it,
            // so both branches end in a full rebuild.
            if (Converters.Any() && !CachedConverterAttributes.Any())
            {
                BuildAttribs();
            }

            else if (Converters.Count != CachedConverterAttributes.Count)
            {
                BuildAttribs();
            }
        }

        private void BuildAttribs()
        {
            // Cleared first so a rebuild cannot hit Add on a duplicate key; the same converter
            // instance listed twice still throws ArgumentException here.
            CachedConverterAttributes.Clear();
            foreach (IValueConverter converter in Converters)
            {
                // Inherited attributes are ignored, so a subclass of an attributed converter must
                // declare its own.
                object[] attributes = converter.GetType().GetCustomAttributes(typeof(ValueConversionAttribute), false);

                if (attributes.Length != 1)
                {
                    // The framework converter carries no ValueConversionAttribute, so its bool to
                    // Visibility types are supplied here.
                    if (converter is BooleanToVisibilityConverter)
                    {
                        CachedConverterAttributes.Add(converter, new ValueConversionAttribute(typeof(bool), typeof(System.Windows.Visibility)));
                    }
                    else
                    {
                        // A converter with zero or several attributes stops the whole conversion,
                        // since the neighbour types could not be chosen.
                        throw new InvalidOperationException("All value converters added to a ValueConverterGroup must be" + " decorated with the ValueConversionAttribute attribute exactly once.");
                    }
                }
                else
                {
                    CachedConverterAttributes.Add(converter, (ValueConversionAttribute)attributes[0]);
                }
            }
        }

        #endregion Overrides of ValueConverterBase<object, object, object>
    }
}
