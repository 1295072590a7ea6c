/*
 * Lets XAML build a style selector inline. The markup extension collects two type/style pairs
 * through its constructor or properties. Each ProvideValue call creates a new selector that
 * captures the pairs as they are at that moment. The selector returns the style whose type equals
 * the item's runtime type exactly, or null when there is no match.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.Gui.Common.View
{
	/// <summary>
	/// The style dual switcher extension.
	/// </summary>
	[MarkupExtensionReturnType(typeof(StyleDualSwitcher))]
	public class StyleDualSelectorExtension : MarkupExtension
	{
		private Style m_style1;

		private Style m_style2;

		private Type m_type1;

		private Type m_type2;

		/// <summary>
		/// Assigns through the properties, so the constructor and later property sets share the
		/// same equality-checked setters.
		/// </summary>
		public StyleDualSelectorExtension(Type type1, Style style_resource1, Type type2, Style style_resource2)
		{
			this.Type1 = type1;
			this.Type2 = type2;
			this.StyleResource1 = style_resource1;
			this.StyleResource2 = style_resource2;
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
				// The inequality check only skips redundant assignment; setting an equal value
				// changes nothing.
				if (value != m_style1)
				{
					m_style1 = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the style resource2.
		/// </summary>
		public Style StyleResource2
		{
			get
			{
				return m_style2;
			}

			set
			{
				if (value != m_style2)
				{
					m_style2 = value;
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

		/// <summary>
		/// Gets or sets the type2.
		/// </summary>
		public Type Type2
		{
			get
			{
				return m_type2;
			}

			set
			{
				if (value != m_type2)
				{
					m_type2 = value;
				}
			}
		}

		/// <summary>
		/// A fresh selector is built on every evaluation. Later changes to this extension's
		/// properties do not reach selectors already handed out.
		/// </summary>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return new StyleDualSwitcher(this.Type1, this.StyleResource1, this.Type2, this.StyleResource2);
		}
	}

	/// <summary>
	/// The style dual switcher.
	/// </summary>
	public class StyleDualSwitcher : StyleSelector
	{
		private readonly Style m_style1;

		private readonly Type m_type1;

		private readonly Style m_style2;

		private readonly Type m_type2;

		/// <summary>
		/// The fields are readonly, so a selector's type/style pairs are fixed for its lifetime.
		/// </summary>
		public StyleDualSwitcher(Type type1, Style style1, Type type2, Style style2)
		{
			this.m_style1 = style1;
			this.m_type1 = type1;
			this.m_style2 = style2;
			this.m_type2 = type2;
		}

		public override Style SelectStyle(object item, DependencyObject container)
		{
			// Matching uses exact type equality, not inheritance, so a subclass of Type1 gets no
			// style from this selector. A null item makes GetType throw. If both types are the
			// same, the check order means Type1's style wins.
			Type item_type = item.GetType();
			if (item_type == m_type1)
				return m_style1;
			if (item_type == m_type2)
				return m_style2;
			// Returning null lets the container use its default style.
			return null;
		}
	}
}
