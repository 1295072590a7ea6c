// Host API stand-in: Autodesk.Pelvotor.Api.DocumentModels (partial): making items visible (the items and
// the items above them are no longer hidden).
using System.Collections.Generic;

using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Api.DocumentParts
{
    public partial class DocumentModels
    {
        public void MakeVisible(IEnumerable<ModelItem> items)
        {
            foreach (var item in items)
            {
                for (ModelItem i = item; i != null; i = i.Parent)
                    i.Appearance.Hidden = false;
            }
        }
    }
}
