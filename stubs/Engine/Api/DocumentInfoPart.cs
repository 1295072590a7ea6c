// Engine stand-in: Autodesk.Pelvotor.Api.DocumentParts.DocumentInfoPart, the part of a document that tells
// when the document as a whole changes (contents replaced, cleared, saved).
using System;

namespace Autodesk.Pelvotor.Api.DocumentParts
{
    public class DocumentInfoPart
    {
        public event EventHandler<SavedItemChangedEventArgs> Changed;

        internal void RaiseChanged()
        {
            RaiseChanged(new SavedItemChangedEventArgs(SavedItemChangedAction.Reset));
        }

        internal void RaiseChanged(SavedItemChangedEventArgs e)
        {
            Changed?.Invoke(this, e);
        }
    }
}
