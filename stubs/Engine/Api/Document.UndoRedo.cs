// Host API stand-in: Autodesk.Pelvotor.Api.Document (partial): the undo and redo lists of committed steps,
// by name. Undoing moves the last step to the redo list (the stand-in rolls no change back).
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api
{
    public partial class Document
    {
        private readonly Stack<string> m_undo = new Stack<string>();
        private readonly Stack<string> m_redo = new Stack<string>();

        public bool IsUndoDisabled { get; set; }

        public string NextUndo { get { return m_undo.Count > 0 ? m_undo.Peek() : null; } }

        public string NextRedo { get { return m_redo.Count > 0 ? m_redo.Peek() : null; } }

        internal void OnCommitted(string name)
        {
            m_undo.Push(name ?? string.Empty);
            m_redo.Clear();
        }

        public bool TryUndo()
        {
            if (IsUndoDisabled || m_undo.Count == 0)
                return false;
            m_redo.Push(m_undo.Pop());
            return true;
        }

        public bool TryRedo()
        {
            if (IsUndoDisabled || m_redo.Count == 0)
                return false;
            m_undo.Push(m_redo.Pop());
            return true;
        }
    }
}
