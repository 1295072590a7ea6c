using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Microsoft.Practices.Prism.Commands;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    /// <summary>
    /// The view model of the item catalog dock pane (one for the application): the dialog hosts its view
    /// parents, and the command that opens the resource catalog pane while that pane is not shown.
    /// </summary>
    public class ItemCatalogVM : BaseVM
    {
        private static ItemCatalogVM s_instance;

        private ModalDialogHost m_resource_list_dialog_host;
        private ModalDialogHost m_use_new_master_resource_dialog_host;

        private ItemCatalogVM()
            : base("ItemCatalogVM")
        {
            InvokeResourceCatalog = new DelegateCommand<object>(
                param =>
                {
                    if (ResourceCatalogDockPanePlugin.MyPlugin == null)
                        CommonUtilities.LoadPlugin("ResourceCatalogDockPanePlugin.Pelvotor");
                    if (ResourceCatalogDockPanePlugin.MyPlugin != null)
                        ResourceCatalogDockPanePlugin.MyPlugin.Visible = true;
                },
                param => ResourceCatalogDockPanePlugin.MyPlugin == null || !ResourceCatalogDockPanePlugin.MyPlugin.Visible);
        }

        private CatalogTreeVM m_item_tree;

        /// <summary>
        /// The catalog's item groups, items, steps and step resources as the pane's tree, filled from the document's database when the pane first asks for it.
        /// </summary>
        public CatalogTreeVM ItemTree
        {
            get
            {
                if (m_item_tree == null)
                {
                    m_item_tree = new CatalogTreeVM(new ItemTreeBuilder());
                    m_item_tree.FillData(Autodesk.Pelvotor.Api.Application.MainDocument.Database.Value);
                }
                return m_item_tree;
            }
        }

        public static ItemCatalogVM Instance
        {
            get { return s_instance ?? (s_instance = new ItemCatalogVM()); }
        }

        public DelegateCommand<object> InvokeResourceCatalog { get; private set; }

        public ModalDialogHost ResourceListDialogHost
        {
            get { return m_resource_list_dialog_host ?? (m_resource_list_dialog_host = new ModalDialogHost()); }
        }

        public ModalDialogHost UseNewMasterResourceDialogHost
        {
            get { return m_use_new_master_resource_dialog_host ?? (m_use_new_master_resource_dialog_host = new ModalDialogHost()); }
        }
    }
}
