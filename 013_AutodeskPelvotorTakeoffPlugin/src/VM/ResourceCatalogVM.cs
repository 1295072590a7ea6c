// Written from its callers (ResourceCatalogDockPanePlugin, ItemCatalogDockPanePlugin): no file held it.
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Microsoft.Practices.Prism.Commands;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    /// <summary>
    /// The view model of the resource catalog dock pane (one for the application), with the command that
    /// opens the item catalog pane while that pane is not shown.
    /// </summary>
    public class ResourceCatalogVM : BaseVM
    {
        private static ResourceCatalogVM s_instance;

        private ResourceCatalogVM()
            : base("ResourceCatalogVM")
        {
            InvokeItemCatalog = new DelegateCommand<object>(
                param =>
                {
                    if (ItemCatalogDockPanePlugin.MyPlugin == null)
                        CommonUtilities.LoadPlugin("ItemCatalogDockPanePlugin.Pelvotor");
                    if (ItemCatalogDockPanePlugin.MyPlugin != null)
                        ItemCatalogDockPanePlugin.MyPlugin.Visible = true;
                },
                param => ItemCatalogDockPanePlugin.MyPlugin == null || !ItemCatalogDockPanePlugin.MyPlugin.Visible);
        }

        public static ResourceCatalogVM Instance
        {
            get { return s_instance ?? (s_instance = new ResourceCatalogVM()); }
        }

        public DelegateCommand<object> InvokeItemCatalog { get; private set; }
    }
}
