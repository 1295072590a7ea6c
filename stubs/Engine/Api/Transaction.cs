// Host API stand-in: Autodesk.Pelvotor.Api.Transaction, a named undo step over changes to a document.
// Plain: the stand-in keeps no undo history; committing or disposing ends the step.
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
        }

        public void Dispose()
        {
        }
    }
}
