// Engine stand-in: the document's undo and redo steps (PelvoTor.clr.LcOwDocument, partial), as the main
// window's Edit menu names them. The stand-in keeps no undo history: there is no next step.
namespace PelvoTor.clr
{
    public partial class LcOwDocument
    {
        public bool GetNextUndo(out string operation)
        {
            operation = string.Empty;
            return false;
        }

        public bool GetNextRedo(out string operation)
        {
            operation = string.Empty;
            return false;
        }
    }
}
