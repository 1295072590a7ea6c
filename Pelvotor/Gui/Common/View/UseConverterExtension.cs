/*
 * Markup extension that creates a new instance of a given converter type each time XAML evaluates
 * it. Before creating the instance it checks that the type is set and that it has an
 * IValueConverter interface.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
	/// <summary>
	/// The use converter extension.
	/// </summary>
	[MarkupExtensionReturnType(typeof(IValueConverter))]
	public class UseConverterExtension : MarkupExtension
	{
		public UseConverterExtension(Type type)
		{
			Type = type;
		}

		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		public Type Type { get; set; }

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			if (Type == null)
			{
				throw new ArgumentNullException("Type is null.");
			}

			// The interface is looked up by its simple name.
			if (Type.GetInterface("IValueConverter") == null)
			{
				throw new ArgumentException("Type is not an IValueConverter.");
			}

			// Activator.CreateInstance requires a public parameterless constructor and throws
			// otherwise. Every evaluation yields a separate converter instance.
			return Activator.CreateInstance(Type) as IValueConverter;
		}
	}
}
