// Host API stand-in: Autodesk.Pelvotor.Api.ModelItem (partial): the override transform of an item with
// geometry (items without geometry have none), kept by the native item.
using System.Runtime.CompilerServices;

namespace Autodesk.Pelvotor.Api
{
    public partial class ModelItem
    {
        private static readonly ConditionalWeakTable<ItemState, ModelItemTransform> s_transforms = new ConditionalWeakTable<ItemState, ModelItemTransform>();

        public bool HasTransform { get { return Geometry != null; } }

        public ModelItemTransform Transform
        {
            get { return HasTransform ? s_transforms.GetValue(Item, _ => new ModelItemTransform()) : null; }
        }
    }
}
