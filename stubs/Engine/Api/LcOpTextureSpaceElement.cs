// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpTextureSpaceElement, the texture mapping of a
// document's items. Applying a mapping sets it on the currently selected items; the selection's
// mapping reads back as theirs when they all share one, else Unknown. No item here carries its own
// texture coordinates (there is no geometry), so the explicit mapping is never offered.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static class LcOpTextureSpaceElement
    {
        private static readonly Dictionary<ModelItem, LcOpTextureSpaceTextureSpaceMapping> s_mappings = new Dictionary<ModelItem, LcOpTextureSpaceTextureSpaceMapping>();

        public static void ApplyTextureSpace(PelvoTor.clr.LcOpState state, LcOpTextureSpaceTextureSpaceMapping mapping)
        {
            foreach (ModelItem item in Application.MainDocument.CurrentSelection.SelectedItems)
                s_mappings[item] = mapping;
        }

        public static LcOpTextureSpaceTextureSpaceMapping GetSelectedTextureSpaceMapping(PelvoTor.clr.LcOpState state)
        {
            var mappings = Application.MainDocument.CurrentSelection.SelectedItems
                .Select(i => { LcOpTextureSpaceTextureSpaceMapping m; return s_mappings.TryGetValue(i, out m) ? m : LcOpTextureSpaceTextureSpaceMapping.LcOpTextureSpaceTextureSpaceMapping_Unknown; })
                .Distinct().ToList();
            return mappings.Count == 1 ? mappings[0] : LcOpTextureSpaceTextureSpaceMapping.LcOpTextureSpaceTextureSpaceMapping_Unknown;
        }

        public static bool CheckSelectedHasTextureCoordinates(PelvoTor.clr.LcOpState state)
        {
            return false;
        }
    }
}
