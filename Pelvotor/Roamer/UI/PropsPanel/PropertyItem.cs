using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using System;
using System.Linq;
using System.Windows.Input;

namespace Autodesk.Pelvotor.Roamer.UI.PropsPanel
{
    using Autodesk.Pelvotor.Gui.Roamer.PropsPanel;

	public class CurrentItemBreadcrumb: Breadcrumb
	{
		/// <summary>
		/// The item is stored as given, with no null check.
		/// </summary>
		public CurrentItemBreadcrumb(ModelItem i)
		{
			Item = i;
		}
	}

	/// <summary>
	/// Key to the temp and remembered Custom Property dictionary
	/// </summary>
	readonly struct CatPropPair: IEquatable<CatPropPair>
	{
		public readonly NamedConstant Category;
		public readonly NamedConstant Property;

		public CatPropPair(NamedConstant category, NamedConstant property)
		{
			Category = category;
			Property = property;
		}

		public bool Equals(CatPropPair other)
		{
			// Both fields must be non-null, so a default instance cannot be compared.
			return Category.Equals(other.Category) && Property.Equals(other.Property);
		}

		public override bool Equals(object obj)
		{
			return (obj is CatPropPair pair) && Equals(pair);
		}

		public override int GetHashCode()
		{
			// XOR makes a pair and its swapped pair hash alike, and gives zero when category
			// equals property; Equals still tells them apart.
			return Category.GetHashCode() ^ Property.GetHashCode();
		}
	}

	/// <summary>
	/// Utility class to track whether any VariantData items were different from the first.
	/// </summary>
	class HasValueChangedFromFirst
	{
		public VariantData Value { get; set; }
		public bool HasChanged { get; set; }	// Has this value been changed from the first
	}
}
