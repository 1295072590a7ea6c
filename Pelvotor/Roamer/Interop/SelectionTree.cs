/*
 * Wraps one selection tree together with the manager that created it, forwarding redraw, focus,
 * collapse and selection calls to them. Each forwarding method ends with GC.KeepAlive(this), so
 * the wrapper stays reachable until the interop call returns. Dispose asks the manager to destroy
 * the tree, then disposes and clears the tree reference, so no other method may be called
 * afterwards.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Roamer.Interop
{
    public partial class SelectionTree : IDisposable
    {
        public SelectionTree(LcRmSelectionTree tree, LcRmSelectionTreeManagerEx tree_man)
        {
            m_tree = tree;
            m_tree_man = tree_man;
        }

        /// <summary>
        /// Order matters: the manager destroys the tree while m_tree is still set, and only then is
        /// the tree object disposed and the field nulled.
        /// </summary>
        private void ReleaseTree()
        {
            m_tree_man.DestroyTree(m_tree);
            if ((object)m_tree != null)
                ((IDisposable)m_tree).Dispose();
            m_tree = (LcRmSelectionTree)null;
        }

        /* public method */
        unsafe public void ForceRedraw()
        {
            IntPtr windowHandle = m_tree.WindowHandle;
            // Passes a null rectangle and a true erase flag, so the whole client area of the
            // tree's window is marked for repaint.
            Module1.InvalidateRect((HWND__*)windowHandle.ToPointer(), 0L, 1);
            GC.KeepAlive(this);
        }

        public void CollapseAll()
        {
            m_tree.CollapseAll();
            GC.KeepAlive(this);
        }

        public void SetSelectionState(Roamer.UI.SelectionInfo sel)
        {
            // A null SelectionInfo clears this tree's selection by passing null for both the items
            // and the sources.
            if (sel != null)
                m_tree_man.SetSelectionState(m_tree, sel.Selection, sel.Locator);
            else
                m_tree_man.SetSelectionState(m_tree, (Autodesk.Pelvotor.Api.ModelItemCollection)null, (Autodesk.Pelvotor.Api.SelectionSourceCollection)null);
            GC.KeepAlive(this);
        }

        unsafe public void SetFocus()
        {
            IntPtr windowHandle = m_tree.WindowHandle;
            Module1.SetFocus((HWND__*)windowHandle.ToPointer());
            GC.KeepAlive(this);
        }

        public void SetActive()
        {
            m_tree.UpdateSelection();
            GC.KeepAlive(this);
        }
        
        /* protected method */
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
                this.ReleaseTree();
        }

        /* public method */
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
