/*
 * Lazily creates a single BooleanToHiddenConverter on the first markup use. Every later use in
 * markup receives that same instance.
 */
using System;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
	[MarkupExtensionReturnType(typeof(BooleanToHiddenConverter))]
	public class BooleanToHiddenConverterExtension : MarkupExtension
	{
		private static BooleanToHiddenConverter m_converter;

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			if (m_converter == null)
			{
				m_converter = new BooleanToHiddenConverter();
			}
			return m_converter;
		}
	}
}
