/*
 * Identifies a saved viewpoint for the shared SavedItemUID logic. Each override forwards to the
 * main document's saved viewpoints collection, so references and GUIDs are always created and
 * resolved against the document that is currently open.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.VM;
using System;

namespace Autodesk.Pelvotor.Roamer.UI.Viewpoints
{
    public class ViewpointUID : SavedItemUID
    {
        /// <summary>
        /// Internal, so only this assembly can create these identifiers from a saved item.
        /// </summary>
        internal ViewpointUID(SavedItem item)
          : base(item)
        {
        }
        public override SavedItemReference CreateReference(SavedItem item)
        {
            return Application.MainDocument.SavedViewpoints.CreateReference(item);
        }
        public override SavedItem ResolveGuid(Guid guid)
        {
            return Application.MainDocument.SavedViewpoints.ResolveGuid(guid);
        }
        public override SavedItem ResolveReference(SavedItemReference reference)
        {
            return Application.MainDocument.SavedViewpoints.ResolveReference(reference);
        }
        public override SavedItem RootItem
        {
            get { return Application.MainDocument.SavedViewpoints.RootItem; }
        }
    }
}
