// Engine stand-in: Autodesk.Pelvotor.Api.DocumentInfo, a document's information item; Changed tells
// when the document's contents were replaced (opened, appended, reloaded).
using System;

namespace Autodesk.Pelvotor.Api
{
    public class DocumentInfo
    {
        public event EventHandler<SavedItemChangedEventArgs> Changed;

        internal void RaiseChanged()
        {
            Changed?.Invoke(this, new SavedItemChangedEventArgs(SavedItemChangedAction.Reset));
        }
    }
}
