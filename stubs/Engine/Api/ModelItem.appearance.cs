// Engine stand-in: Autodesk.Pelvotor.Api.ModelItem: its children, its properties by category, and the
// appearance the document gives it (permanent colour and transparency overrides, hidden). Kept by the
// native item, so every wrapper over the same item sees the same.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Api
{
    public partial class ModelItem
    {
        internal sealed class ItemState
        {
            public readonly List<ModelItem> Children = new List<ModelItem>();
            public readonly PropertyCategoryCollection Categories = new PropertyCategoryCollection();
            public readonly AppearanceState Appearance = new AppearanceState();
        }

        internal sealed class AppearanceState
        {
            public Color Color;
            public double? Transparency;
            public bool Hidden;
        }

        private unsafe ItemState Item
        {
            get { return NativeObjects.State<ItemState>(m_handle.ToPointer()); }
        }

        internal AppearanceState Appearance { get { return Item.Appearance; } }

        /// <summary>The items directly below this one (items added here are its children).</summary>
        public IList<ModelItem> Children { get { return Item.Children; } }

        public IEnumerable<ModelItem> DescendantsAndSelf
        {
            get { return new[] { this }.Concat(Item.Children.SelectMany(c => c.DescendantsAndSelf)); }
        }

        public PropertyCategoryCollection PropertyCategories { get { return Item.Categories; } }

        /// <summary>The permanent colour override; null when the item shows its own colour.</summary>
        public Color PermanentOverrideColor { get { return Item.Appearance.Color; } }

        /// <summary>The permanent transparency override (0 to 1); null when the item has its own.</summary>
        public double? PermanentOverrideTransparency { get { return Item.Appearance.Transparency; } }

        public bool IsHidden { get { return Item.Appearance.Hidden; } }
    }
}
