// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpPropertyOverrideElement, the document element that
// holds each model item's user-defined property categories; what is set is read back.
using System.Runtime.CompilerServices;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static class LcOpPropertyOverrideElement
    {
        private static readonly ConditionalWeakTable<ModelItem, LcOaPropOverrideCatVec> s_cats = new ConditionalWeakTable<ModelItem, LcOaPropOverrideCatVec>();

        public static LcOaPropOverrideCatVec GetCategories(PelvoTor.clr.LcOwDocument state, ModelItem item)
        {
            var copy = new LcOaPropOverrideCatVec();
            copy.AddRange(s_cats.GetOrCreateValue(item));
            return copy;
        }

        public static void SetCategories(PelvoTor.clr.LcOwDocument state, ModelItem item, LcOaPropOverrideCatVec cats)
        {
            var held = s_cats.GetOrCreateValue(item);
            held.Clear();
            held.AddRange(cats);
        }

        public static void AppendCategory(PelvoTor.clr.LcOwDocument state, ModelItem item, LcOaPropOverrideCategory cat)
        {
            s_cats.GetOrCreateValue(item).Add(cat);
        }
    }
}
