using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
  /// <summary>
  /// Base value converter with the type re-added in value and target type
  /// </summary>
  public abstract class MultiValueConverterBase<OutputType, ParameterType> : IMultiValueConverter
  {
    /// <summary>
    /// Index 1 is ParameterType; it is read by reflection so Convert can check the runtime type of
    /// the incoming parameter.
    /// </summary>
    private Type[] m_generic_arguments = typeof(MultiValueConverterBase<OutputType, ParameterType>).GetGenericArguments();

    /// <summary>
    /// Converts the values provided into the output type if possible
    /// </summary>
    /// <param name="values">The array of values to convert</param>
    /// <param name="targetType">Must be OutputType</param>
    /// <param name="parameter">Must be ParameterType, can be null if the converter allows it and default behaviour is desired</param>
    /// <param name="culture">The language culture of the particular localised user</param>
    /// <param name="output">The output of the conversion process</param>
    /// <returns>True if the the conversion was successful</returns>
    protected abstract bool ConvertCore(object[] values, Type targetType, ParameterType parameter, CultureInfo culture,
      out OutputType output);

    /// <summary>
    /// Converts the value provided back into the array of input value types if possible
    /// </summary>
    /// <param name="value">The value to convert, to be an OutputType</param>
    /// <param name="targetTypes">The types of the target conversion elements</param>
    /// <param name="parameter">Must be ParameterType, can be null if the converter allows it and default behaviour is desired</param>
    /// <param name="culture">The language culture of the particular localised user</param>
    /// <returns></returns>
    protected abstract object[] ConvertBackCore(OutputType value, Type[] targetTypes, ParameterType parameter, CultureInfo culture);

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      // A single UnsetValue can be passed where the array is expected; it is passed straight
      // through rather than converted.
      if (values == DependencyProperty.UnsetValue)
      {
        return DependencyProperty.UnsetValue;
      }
      if (values == null)
      {
        return DependencyProperty.UnsetValue;
      }
      if (targetType == null)
      {
        throw new ArgumentNullException("targetType");
      }
      // Nullable wrappers are unwrapped before the type check, so a boxed value of the underlying
      // type is accepted.
      if (parameter != null && !m_generic_arguments[1].IsAssignableFrom(Nullable.GetUnderlyingType(parameter.GetType()) ?? parameter.GetType()))
      {
        throw new ArgumentException("Parameter is not any expected type", "parameter");
      }

      OutputType output;
      // A false result from ConvertCore becomes UnsetValue so the binding falls back to its
      // FallbackValue or default.
      if (ConvertCore(values, targetType, (ParameterType)parameter, culture, out output))
      {
        return output;
      }
      return DependencyProperty.UnsetValue;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      if (value == DependencyProperty.UnsetValue)
      {
        // One UnsetValue per target type leaves every source unchanged.
        return Array.ConvertAll(targetTypes, t => DependencyProperty.UnsetValue);
      }
      // A null value cannot be an OutputType that is a value type, so it leaves every source
      // unchanged.
      if (m_generic_arguments[0].IsValueType && value == null)
      {
        return Array.ConvertAll(targetTypes, t => DependencyProperty.UnsetValue);
      }
      if (targetTypes == null)
      {
        throw new ArgumentNullException("targetType");
      }
      foreach (var type in targetTypes)
      {
        if (type == null)
        {
          throw new ArgumentException("Received a null type in type array", "targetTypes");
        }
      }
      if (parameter != null && !m_generic_arguments[1].IsAssignableFrom(Nullable.GetUnderlyingType(parameter.GetType()) ?? parameter.GetType()))
      {
        throw new ArgumentException("Parameter is not any expected type", "parameter");
      }

      // A null value fails this type test and throws unless the earlier check already returned.
      if (value is OutputType)
      {
        return ConvertBackCore((OutputType) value, targetTypes, (ParameterType) parameter, culture);
      }
      else
      {
        throw new ArgumentException("Value is not any expected or convertable type", "value");
      }
    }
  }
}
