using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common;

/// Common things for fragments
///
/// The fragment utilities collection contains functionality that is shared among several
/// transforming operations (translation, rotation, scale).
///
/// It contains
/// - getting the scope of an operation (the paths of all geometry nodes affected by it).
/// - locking a kernel for the duration of an edit.
///

namespace Autodesk.Pelvotor.Gui.Common
{
    using PelvoTor.clr;
    /// <summary>
    /// Functionality for retrieving model fragments.
    /// </summary>
    public static class FragUtils
    {
        /// <summary>
        /// The selection is resolved against the given document before its paths are collected.
        /// </summary>
        public static LcOaPathLinkVector GetPaths(Selection selection, Document document)
        {
            return GetPaths(selection.GetSelectedItems(document));
        }

        /// <summary>
        /// Retrieves the paths of all fragments contained in the selection.
        /// </summary>
        public static LcOaPathLinkVector GetPaths(ModelItemCollection selection)
        {
            return selection.InternalGetPaths();
        }
        /// <summary>
        /// Since tree-node <-> fragPath is not a 1:1 mapping we need a route
        /// to convert the user selection in scene-tree space to fragment
        /// node space.
        ///
        /// This function accomplishes this and can be used for getting
        /// paths to inner nodes in the fragment tree when accessing the history.
        ///
        /// NOTICE: If there are no items, or the first sel. item cannot be mapped to a node,
        /// the function returns NULL.
        /// </summary>
        public static ModelGeometry GetFirstFragPath(Selection selection, Document document)
        {
            return GetFirstFragPath(selection.GetSelectedItems(document));
        }
        /// <summary>
        /// Returns null for an empty selection; otherwise returns the first item's first geometry,
        /// which may itself be null.
        /// </summary>
        public static ModelGeometry GetFirstFragPath(ModelItemCollection selection)
        {
            ModelItem item = selection.First;
            if (item == null)
                return null;
            ModelGeometry frag_item = item.FindFirstGeometry();
            return frag_item;
        }
    }

    /// <summary>
    /// RAII class for creating and destroying a wrapper around a component interface kernel making it easier to work with fragment editing.
    /// </summary>
    public class KernelLock : System.IDisposable
    {
        public KernelLock(LcOpKernel kernel, string userDesc)
        {
            m_kernel = kernel;
            m_kernel.BeginEdit(userDesc);
        }
        /// <summary>
        /// Starts the edit with a null description.
        /// </summary>
        public KernelLock(LcOpKernel kernel) : this(kernel, null) { }

        public void Dispose()
        {
            // Disposing twice would call EndEdit twice, so dispose once.
            m_kernel.EndEdit();
        }
        private readonly LcOpKernel m_kernel;
    }

}
