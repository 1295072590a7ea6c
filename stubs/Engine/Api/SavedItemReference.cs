// Host API stand-in: Autodesk.Pelvotor.Api.SavedItemReference, a lasting reference to a saved item
// (by its guid within the tree it was made for).
using System;

namespace Autodesk.Pelvotor.Api
{
    public class SavedItemReference
    {
        public SavedItemReference()
        {
        }

        public SavedItemReference(string savedItemId)
        {
            SavedItemId = savedItemId;
        }

        public string SavedItemId { get; set; }

        public override bool Equals(object obj)
        {
            return obj is SavedItemReference other && other.SavedItemId == SavedItemId;
        }

        public override int GetHashCode()
        {
            return SavedItemId == null ? 0 : SavedItemId.GetHashCode();
        }
    }
}
