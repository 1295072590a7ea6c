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

        private CatalogTreeVM m_resource_tree;

        /// <summary>
        /// The catalog's resource groups and resources as the pane's tree, filled from the document's database when the pane first asks for it.
        /// </summary>
        public CatalogTreeVM ResourceTree
        {
            get
            {
                if (m_resource_tree == null)
                {
                    m_resource_tree = new CatalogTreeVM(new ResourceTreeBuilder());
                    m_resource_tree.FillData(Autodesk.Pelvotor.Api.Application.MainDocument.Database.Value);
                }
                return m_resource_tree;
            }
        }

        public static ResourceCatalogVM Instance
        {
            get { return s_instance ?? (s_instance = new ResourceCatalogVM()); }
        }

        public DelegateCommand<object> InvokeItemCatalog { get; private set; }
    }
}
