namespace Autodesk.Pelvotor.Roamer.Interop
{
    public partial class SelectionTree
    {
        private LcRmSelectionTree m_tree;
        private LcRmSelectionTreeManagerEx m_tree_man;
    }
}
