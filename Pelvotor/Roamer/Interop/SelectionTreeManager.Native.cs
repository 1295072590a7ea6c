using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Roamer.Interop
{
    public partial class SelectionTreeManager
    {
        private LcRmSelectionTreeManagerEx m_tree_man;

        /// <summary>
        /// Wraps the document's native selection tree manager and registers a listener on it that
        /// calls back OnSelectionChanged and OnTreeInterfacesChanged.
        /// </summary>
        public unsafe SelectionTreeManager(Document doc)
        {
            NativeHandleInit init = new NativeHandleInit(NativeMethods.LcRmSelectionTreeManager_Get((global::LcOpKernelEx*)doc.State.Handle), NativeHandleOwnership.NotOwned, null);
            m_tree_man = (LcRmSelectionTreeManagerEx)LcRmSelectionTreeManagerEx.InternalFactory(ref init);
            m_listener = NativeMethods.SelectionTreeListener_New(m_tree_man.GetNativePtr());
            Module1.SetSelectionTreeListener(Module1.AllocSelectionTreeListener((ex*)m_listener), this);
            // The selection tree view starts with implicit select-all on; it sets it from then on.
            m_implict_select_all = true;
            GC.KeepAlive(doc);
        }

        /// <summary>
        /// Unregisters the native listener and lets go of the manager.
        /// </summary>
        private unsafe void bqf()
        {
            if (m_listener != null)
            {
                Module1.FreeSelectionTreeListener((ex*)m_listener);
                NativeMethods.SelectionTreeListener_Delete(m_listener);
                m_listener = null;
            }
            if (m_tree_man != null)
                ((IDisposable)m_tree_man).Dispose();
            m_tree_man = null;
        }
    }
}
