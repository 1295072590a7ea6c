// Host API stand-in: Autodesk.Pelvotor.Api.Document, a model document: its models, current selection,
// current comments and engine state.
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Api
{
    public class Document
    {
        public Document()
        {
            Models = new ObservableCollection<object>();
            CurrentSelection = new Selection();
            CurrentComments = new DocumentCurrentComments();
        }

        /// <summary>The engine document behind this one (none in the stand-in until one is set).</summary>
        public PelvoTor.clr.LcOwDocument State { get; set; }

        public ObservableCollection<object> Models { get; private set; }
        public Selection CurrentSelection { get; private set; }
        public DocumentCurrentComments CurrentComments { get; private set; }
    }
}
