// Written from its callers (ResourceListWindow, CatalogTreeVM): no file held it.
using System.Data;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    /// <summary>
    /// View model of the resource list dialog (ResourceListWindow): the root rows of the resource
    /// tree, which the window hands to its tree control. While the dialog shows, the catalog trees do
    /// not take the rows it adds into their selection.
    /// </summary>
    public class ResourceListVM
    {
        /// <summary>True while the resource list dialog is open.</summary>
        public static bool IsDialogShowing { get; set; }

        /// <summary>The top-level rows of the resource tree.</summary>
        public DataView RootRowsView { get; set; }
    }
}
