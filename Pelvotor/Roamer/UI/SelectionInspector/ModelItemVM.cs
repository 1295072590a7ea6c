/*
 * Models one entry of the selection inspector, identified only by its index in the inspector's
 * item list for the main document. The model item and its child flag are fetched lazily through
 * ResolveModelItem. Properties builds one row of values through the shared ModelProperties, then
 * disposes and clears the model item, so a later NWModelItem read fetches it again by index.
 * IconType is cached after its first read, while Icon is recomputed on every read. The deselect
 * and show commands are created on first access and read NWModelItem only when they run.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Roamer.Interop;
using Microsoft.Practices.Prism.Commands;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Roamer.UI.SelectionInspector
{
    //
    // This class is not intended to enforce a subtype structure to ModelItem
    // but to provide a common access interface for all displayed items.
    //
    public class ModelItemVM : BaseVM
    {
        /// <summary>
        /// No lookup happens here; the index and the property layout are only stored for the lazy
        /// resolution below.
        /// </summary>
        public ModelItemVM(int i, ModelProperties props)
          : base("ModelItemVM")
        {
            m_item_index = i;
            m_props = props;
        }
        public ModelItem NWModelItem
        {
            get
            {
                // Null both before the first resolve and after ResolveProperties has disposed the
                // item, so in either case the item is fetched again by index.
                if (m_model_item == null)
                {
                    ResolveModelItem();
                }
                return m_model_item;
            }
        }
        public string Icon
        {
            get 
            {
                // Not cached: each read queries the selection tree for the icon path, which may
                // resolve the model item.
                var state = Application.MainDocument.State;
                var icon = LcOpStdSelectionTreeInterface.GetIconForPath(
                    state, NWModelItem);
                return SelectionTreeUtils.FindItemIcon(icon);
            }
        }
        public string IconType
        {
            get
            {
                // Null means not computed yet; an empty string records that the item has no node
                // icon property, so the lookup is not repeated.
                if (m_icon_type == null)
                {
                    var prop = GetPropertyValueByCombinedName(
                        new NamedConstant("LcOaNode"),
                        new NamedConstant("LcOaNodeIcon"));
                    if (prop != null)
                    {
                        m_icon_type = prop.ToNamedConstant().DisplayName;
                    }
                    else
                    {
                        m_icon_type = string.Empty;
                    }
                }
                return m_icon_type;
            }
        }
        public bool IsChildItem
        {
            get
            {
                // Resolving the item also sets this flag, and ResolveProperties does not clear it,
                // so later reads reuse the first value.
                if (!m_is_child_item.HasValue)
                {
                    ResolveModelItem();
                }
                return m_is_child_item.Value;
            }
        }
        public IList<VariantDataWrapper> Properties
        {
            get
            {
                // Builds the row only on first access; later calls return the cached array.
                ResolveProperties();
                return m_properties;
            }
        }
        public DelegateCommand<object> DeselectCommand
        {
            get
            {
                if (m_deselect_command == null)
                {
                    m_deselect_command = new DelegateCommand<object>(o =>
                    {
                        // NWModelItem is read when the command runs, not when it is created, so it
                        // may re-resolve the item at that point.
                        Application.MainDocument.CurrentSelection.Remove(NWModelItem);
                    });
                }
                return m_deselect_command;
            }
        }
        public DelegateCommand<object> ShowItemCommand
        {
            get
            {
                if (m_showitem_command == null)
                {
                    // The zoom call takes a collection, so the single item is wrapped in a
                    // one-element ModelItemCollection.
                    m_showitem_command = new DelegateCommand<object>(o =>
                    {
                        LcOwDocument doc = Application.MainDocument.State;
                        ModelItemCollection item = new ModelItemCollection();
                        item.Add(NWModelItem);
                        doc.ZoomInCurViewOnSel(item);
                    });
                }
                return m_showitem_command;
            }
        }
        //
        // Exported interface for the viewmodel display items
        //
        public void ResolveProperties()
        {
            if (m_properties == null)
            {
                // Reading NWModelItem here guarantees m_model_item is non-null for the Dispose
                // call on the next line.
                m_properties = m_props.BuildData(NWModelItem);
                // The item is released once its values are copied into the row; later reads of
                // NWModelItem fetch a fresh item.
                m_model_item.Dispose();
                m_model_item = null;
            }
        }
        //
        // Local helpers
        //
        private void ResolveModelItem()
        {
            // Uses the inspector instance for the main document's state, so the result depends on
            // that document's current selection list.
            var item = LcRmSelectionInspector.GetInstance(Application.MainDocument.State).GetSelectionInspectorItem(m_item_index);
            m_model_item = item.GetItem();
            m_is_child_item = item.GetIsChildItem();
        }
        /// <summary>
        /// Returns null when the item lacks the category or the property, which IconType turns into
        /// an empty string.
        /// </summary>
        private VariantData GetPropertyValueByCombinedName(NamedConstant categoryCombinedName, NamedConstant propertyCombinedName)
        {
            var prop = NWModelItem.PropertyCategories.FindPropertyByCombinedName(categoryCombinedName, propertyCombinedName);
            return prop != null ? prop.Value : null;
        }

        public override bool Equals(object obj)
        {
            var o = obj as ModelItemVM;
            if (o == null)
            {
                return false;
            }
            // Two view-models are equal when they share an index, whatever their cached data or
            // property layout.
            return o.m_item_index == m_item_index;
        }

        public override int GetHashCode()
        {
            return NWModelItem.GetHashCode();
        }

        /// <summary>
        /// Null until IconType is first read.
        /// </summary>
        private string m_icon_type;
        private int m_item_index;
        private ModelItem m_model_item;
        private bool? m_is_child_item;
        private ModelProperties m_props;
        /// <summary>
        /// One slot per entry in the property ordering of m_props; a slot is null where the item
        /// had no matching value.
        /// </summary>
        private VariantDataWrapper[] m_properties;
        private DelegateCommand<object> m_deselect_command;
        private DelegateCommand<object> m_showitem_command;
    }
}
