/*
 * Single-pair version of the style selector: the markup extension holds one type and one style.
 * Each ProvideValue builds a new selector with those values. That selector returns the style only
 * for items whose runtime type equals the type exactly.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.Gui.Common.View
{
	/// <summary>
	/// The style single switcher extension.
	/// </summary>
	[MarkupExtensionReturnType(typeof(StyleSingleSwitcher))]
	public class StyleSingleSelectorExtension : MarkupExtension
	{
		private Style m_style1;

		private Type m_type1;

		public StyleSingleSelectorExtension(Type type1, Style style_resource1)
		{
			this.Type1 = type1;
			// The constructor assigns through the property setters, the same path XAML property
			// syntax uses.
			this.StyleResource1 = style_resource1;
		}

		/// <summary>
		/// Gets or sets the style resource1.
		/// </summary>
		public Style StyleResource1
		{
			get
			{
				return m_style1;
			}

			set
			{
				if (value != m_style1)
				{
					m_style1 = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the type1.
		/// </summary>
		public Type Type1
		{
			get
			{
				return m_type1;
			}

			set
			{
				if (value != m_type1)
				{
					m_type1 = value;
				}
			}
		}

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// Each evaluation creates a separate selector. Property changes made afterwards do not
			// affect selectors already created.
			return new StyleSingleSwitcher(this.Type1, this.StyleResource1);
		}
	}

	/// <summary>
	/// The style single switcher.
	/// </summary>
	public class StyleSingleSwitcher : StyleSelector
	{
		private readonly Style m_style1;

		private readonly Type m_type1;

		public StyleSingleSwitcher(Type type1, Style style1)
		{
			this.m_style1 = style1;
			this.m_type1 = type1;
		}

		public override Style SelectStyle(object item, DependencyObject container)
		{
			// A null item throws here. A derived type does not match, because the comparison is
			// exact equality, not assignability.
			var item_type = item.GetType();

			if (item_type == m_type1)
				return m_style1;
			// Null tells the container to keep its default style.
			return null;
		}
	}
}
