// Engine stand-in: SceneStats.Build (Autodesk.Pelvotor.Roamer.Interop.SceneStats, partial), the scene
// statistics dialog's sections: one per model the document has loaded, with its file name. The engine's
// geometry counts (primitives, triangles, lines, points) need loaded geometry, which the stand-in
// document does not hold, so no such section is given.
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Roamer.Interop
{
    public partial class SceneStats
    {
        public static IList<SceneStatsItem> Build(Document document)
        {
            var items = new List<SceneStatsItem>();
            foreach (var model in document.Models)
            {
                items.Add(SceneStatsItem.CreateText(model.FileName ?? string.Empty, new List<string>()));
            }
            return items;
        }
    }
}
