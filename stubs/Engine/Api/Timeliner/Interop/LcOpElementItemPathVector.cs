// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpElementItemPathVector, a list of paths to saved items
// (references) the engine gives, e.g. the animations or scripts a task can use.
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpElementItemPathVector
    {
        private readonly List<SavedItemReference> m_items = new List<SavedItemReference>();

        public int Size()
        {
            return m_items.Count;
        }

        public SavedItemReference ItemAt(int index)
        {
            return m_items[index];
        }
    }
}
