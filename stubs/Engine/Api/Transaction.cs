// Host API stand-in: Autodesk.Pelvotor.Api.Transaction, a named undo step over changes to a document.
// Committing puts the step's name on the document's undo list (Document.UndoRedo.cs); no change is rolled back.
using System;

namespace Autodesk.Pelvotor.Api
{
    public class Transaction : IDisposable
    {
        internal Transaction(Document document, string name)
        {
            Document = document;
            Name = name;
        }

        public Document Document { get; private set; }

        public string Name { get; private set; }

        public bool IsCommitted { get; private set; }

        public void Commit()
        {
            IsCommitted = true;
            Document?.OnCommitted(Name);
        }

        public void Dispose()
        {
        }
    }
}
