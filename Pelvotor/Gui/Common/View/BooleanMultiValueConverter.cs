using System;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
	/// <summary>
	/// Gives XAML a lazily created converter shared by every use of this extension.
	/// </summary>
	[MarkupExtensionReturnType(typeof(BooleanORMultiValueConverter))]
	public class BooleanORMultiConverterExtension : MarkupExtension
	{
		private static BooleanORMultiValueConverter m_converter;

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			if (m_converter == null)
			{
				m_converter = new BooleanORMultiValueConverter();
			}
			return m_converter;
		}
	}
	public class BooleanORMultiValueConverter : MultiValueConverterBase<bool, object>
	{
		/// <summary>
		/// Ignores unset and non-bool values. True if any bool is true, which stops the scan early.
		/// With no bools at all it reports failure and outputs false. A null entry is ignored
		/// like any other non-bool value.
		/// </summary>
		protected override bool ConvertCore(object[] values, Type targetType, object parameter, CultureInfo culture, out bool output)
		{
			bool anyTrue = false;
			bool anyBool = false;
			foreach (object obj in values)
			{
				if (obj != null && obj != DependencyProperty.UnsetValue && obj.GetType() == typeof(bool))
				{
					anyBool = true;
					if ((bool)obj)
					{
						anyTrue = true;
						break;
					}
				}
			}
			if (anyBool)
			{
				output = anyTrue;
				return true;
			}
			output = false;
			return false;
		}

		/// <summary>
		/// Every target gets the same value back, one per target type.
		/// </summary>
		protected override object[] ConvertBackCore(bool value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			return Array.ConvertAll(targetTypes, (Type t) => value ? ((object)true) : ((object)false));
		}
	}
}
