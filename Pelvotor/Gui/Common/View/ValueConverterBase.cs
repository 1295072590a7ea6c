/*
 * Generic base for typed value converters. The public IValueConverter methods check the untyped
 * arguments, cast them, and hand off to the subclass's ConvertCore or ConvertBackCore, which
 * report success by a bool and the result through an out parameter. Convert checks against the
 * input, output and parameter types, and ConvertBack swaps input and output. An unset value, an
 * unusable null, or a false return from the core yields DependencyProperty.UnsetValue. A null
 * target type, a parameter of the wrong type, or a value of an unrelated type throws instead.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Autodesk.Pelvotor.Gui.Common.View
{
	/// <summary>
	/// Specifies the basics of a value converter
	/// </summary>
	public abstract class ValueConverterBase<TInputType, TOutputType, TParameterType> : IValueConverter
	{
		/// <summary>
		/// Static fields exist separately for each closed generic type, so these hold the type
		/// arguments of the concrete converter.
		/// </summary>
		private static Type s_input_type = typeof(TInputType);
		private static Type s_output_type = typeof(TOutputType);
		private static Type s_parameter_type = typeof(TParameterType);

		/// <summary>
		/// The delegate matches both core methods' signature, so one helper can call either
		/// direction with the type arguments swapped.
		/// </summary>
		delegate bool Converter<IType, OType, PType>(IType input, Type target_type, PType param_type, CultureInfo culture, out OType output);

		#region abstract/virtual methods

		protected abstract bool ConvertCore(TInputType value, Type targetType, TParameterType parameter, CultureInfo culture, out TOutputType output);

		protected abstract bool ConvertBackCore(TOutputType value, Type targetType, TParameterType parameter, CultureInfo culture, out TInputType output);
		#endregion

		#region interface methods

		/// <summary>
		/// Wrapper for the actual IValueConverter.Convert method. Calls the value converter specified by the caller.
		/// Returns DependencyProperty.UnsetValue if the conversion fails.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The value is checked against TInputType, while the targetType argument is only
			// tested for null.
			if (!TestProvidedValues(value, targetType, parameter, s_input_type, s_output_type, s_parameter_type))
			{
				return DependencyProperty.UnsetValue;
			}

			return DelegateConvertValue<TInputType, TOutputType, TParameterType>(
				ConvertCore, value, targetType, parameter, culture);
		}

		/// <summary>
		/// Wrapper for the actual IValueConverter.ConvertBack method. Calls the value converter specified by the caller.
		/// Returns DependencyProperty.UnsetValue if the conversion fails.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Same checks as Convert, but the incoming value is tested against TOutputType because
			// it comes from the binding target.
			if (!TestProvidedValues(value, targetType, parameter, s_output_type, s_input_type, s_parameter_type))
			{
				return DependencyProperty.UnsetValue;
			}

			return DelegateConvertValue<TOutputType, TInputType, TParameterType>(
				ConvertBackCore, value, targetType, parameter, culture);
		}
		#endregion

		#region private methods

		private static bool TestProvidedValues(object value, Type targetType, object parameter, Type genericValueType,
			Type genericTargetType, Type genericParameterType)
		{
			// UnsetValue means the source has no value; returning false makes the caller pass
			// UnsetValue on to the binding.
			if (value == DependencyProperty.UnsetValue)
			{
				return false;
			}

			//Return false if the value is null and the value type is not a nullable
			if (genericValueType.IsValueType && value == null && Nullable.GetUnderlyingType(genericValueType) == null)
			{
				// Example: for TInputType double, a null value returns false here; for double? or
				// any class it continues.
				return false;
			}

			// This throws rather than returning false, unlike the value checks above.
			if (targetType == null)
			{
				throw new ArgumentNullException("targetType");
			}

			if (parameter != null)
			{
				var param_type = parameter.GetType();
				// The parameter's runtime type must be assignable to TParameterType, with Nullable
				// unwrapped. With TParameterType object, as in ScaledValueConverter, any non-null
				// parameter passes, and a null parameter skips the test.
				if (!IsAssignableFromTest(genericParameterType, param_type))
				{
					throw new ArgumentException("Parameter is not any expected type",
						"parameter");
				}
			}
			return true;
		}

		[Conditional("DEBUG")]
		private void TestConverterAttributeTypes()
		{
			object[] attributes = GetType().GetCustomAttributes(typeof(ValueConversionAttribute), false);
			if (attributes.Length == 1)
			{
				var attribute = (ValueConversionAttribute)attributes[0];
				if (!IsAssignableFromTest(s_input_type, attribute.SourceType))
					throw new InvalidOperationException(
						"Converter does not have correct ValueConversionAttribute InputType specified");
				if (!IsAssignableFromTest(s_output_type, attribute.TargetType))
					throw new InvalidOperationException(
						"Converter does not have correct ValueConversionAttribute OutputType specified");
				if (attribute.ParameterType != null &&
					!IsAssignableFromTest(s_parameter_type, attribute.ParameterType))
					throw new InvalidOperationException(
						"Converter does not have correct ValueConversionAttribute ParameterType specified");
			}
		}

		private static bool IsAssignableFromTest(Type source, Type target)
		{
			// Only the second type is unwrapped. For source double and target double?, the test
			// compares double with double and passes.
			return source.IsAssignableFrom(Nullable.GetUnderlyingType(target) ?? target);
		}

		private static bool CanBeNull(Type type)
		{
			// True for reference types and Nullable<T>, the types that can hold null.
			return (!type.IsValueType || Nullable.GetUnderlyingType(type) != null);
		}

		private static object DelegateConvertValue<IType, OType, PType>(Converter<IType, OType, PType> conversion, object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null value reaches the core only if the core's input type accepts null; otherwise
			// the value must already be of that type. For example, value 3.0 on a double-to-double
			// converter calls the core with 3.0.
			if ((value == null && CanBeNull(typeof(IType))) || value is IType)
			{
				OType output;
				// A false return from the core becomes UnsetValue, not a default output.
				if (conversion((IType)value, targetType, (PType)parameter, culture, out output))
				{
					return output;
				}
				else
				{
					return DependencyProperty.UnsetValue;
				}
			}
			// A value that is already of the output type is returned unchanged without calling the
			// core. For an int-to-string converter, Convert given "abc" returns "abc".
			if ((value is OType))
			{
				return value;
			}
			// A value that is neither the input type nor the output type throws.
			throw new ArgumentException("Value is not any expected or convertable type", "value");
		}
		#endregion
	}
}
