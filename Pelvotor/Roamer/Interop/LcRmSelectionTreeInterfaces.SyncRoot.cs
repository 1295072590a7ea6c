namespace Autodesk.Pelvotor.Roamer.Interop
{
    public partial class LcRmSelectionTreeInterfaces
    {
        private object m_syncRoot;
    }
}
