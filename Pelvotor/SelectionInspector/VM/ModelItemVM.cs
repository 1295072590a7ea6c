/*
 * Wraps one model item for display in the selection inspector grid. The constructor keeps the item
 * and reads its icon type once from the node icon property, while Icon is looked up from the
 * document state on every read. Properties starts empty and is filled by the inspector view model
 * with one value per grid column, in column order. Equality and hash code follow the wrapped model
 * item, so two wrappers of the same item count as equal. The deselect and show commands are
 * created on first access and act on the main document.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Utilities;
using Microsoft.Practices.Prism.Commands;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.SelectionInspector.VM
{
    using LcOpKernelEx = PelvoTor.clr.LcOpKernelEx;
    /// <summary>
	/// A wrapper around IModelItem, exposing properties which are useful for display in the UI
	/// We also make it a wrapper around a list of properties that are to be displayed
	/// </summary>
	public class ModelItemVM : BaseVM
    {
        public ModelItemVM( Autodesk.Pelvotor.Api.ModelItem modelItem ) : base( "ModelItemVM" )
        {
            m_model_item = modelItem;
            m_child_items = new List<ModelItemVM>();
            m_properties = new List<VariantData>();
            // A null result means the item has no such property, and m_icon_type then keeps its
            // empty default.
            VariantData lcOaNodeIconValue = GetPropertyValueByCombinedName(new NamedConstant("LcOaNode"), new NamedConstant("LcOaNodeIcon"));
            if(lcOaNodeIconValue != null)
            {
                m_icon_type = lcOaNodeIconValue.ToNamedConstant().DisplayName;
            }
        }

        private ModelItem m_model_item;
        public ModelItem NWModelItem
        {
            get { return m_model_item; }
        }

        private string m_icon_type = string.Empty;

        public string Icon
        {
            get
            {
                // Recomputed on each read, so it follows the document state at the time of binding
                // rather than at construction.
                var icon = LcOpStdSelectionTreeInterface.GetIconForPath( Application.MainDocument.State, m_model_item );
                return SelectionTreeUtils.FindItemIcon( icon );
            }
        }

        public string IconType
        {
            get { return m_icon_type; }
        }

        bool m_is_child_item;
        public bool IsChildItem
        {
            get { return m_is_child_item; }
            set
            {
                // PropertyChanged is raised only on an actual change of value.
                if ( m_is_child_item != value )
                {
                    m_is_child_item = value;
                    OnPropertyChanged( PropertyUtils.GetName( () => IsChildItem ) );
                }
            }
        }

        private List<ModelItemVM> m_child_items;
        public List<ModelItemVM> ChildItems
        {
            get { return m_child_items; }
        }

        private List<VariantData> m_properties;
        public List<VariantData> Properties
        {
            get { return m_properties; }
        }

        DelegateCommand<object> m_deselect_command;
        public DelegateCommand<object> DeselectCommand
        {
            get
            {
                if ( m_deselect_command == null )
                {
                    // Acts on the main document's current selection, not on any list held by the
                    // inspector.
                    m_deselect_command = new DelegateCommand<object>( o => 
                    {
                        // Remove ourselves from the selection
                        Application.MainDocument.CurrentSelection.Remove( m_model_item );
                    } );
                }
                return m_deselect_command;
            }
        }

        DelegateCommand<object> m_showitem_command;
        public DelegateCommand<object> ShowItemCommand
        {
            get
            {
                if ( m_showitem_command == null )
                {
                    m_showitem_command = new DelegateCommand<object>( o =>
                    {
                        // The document state is cast to the kernel interop type to reach its call
                        // that zooms the current view onto a selection.
                        var state = Application.MainDocument.State;
                        // The zoom call takes a collection, so the single item is put into a new
                        // one-element collection.
                        ModelItemCollection list = new ModelItemCollection();
                        list.Add( m_model_item );
                        (( LcOpKernelEx )state).ZoomInCurViewOnSel( list );
					} );
                }
                return m_showitem_command;
            }
        }

        /// <summary>
        /// Looks the property up by category and property names among the item's property
        /// categories, and returns null when no such property exists, leaving callers to substitute
        /// a value.
        /// </summary>
        public VariantData GetPropertyValueByCombinedName( NamedConstant categoryCombinedName, NamedConstant propertyCombinedName )
        {
            var categories = m_model_item.PropertyCategories;
            var prop = categories.FindPropertyByCombinedName( categoryCombinedName, propertyCombinedName );
            if ( prop != null )
            {
                return prop.Value;
            }
            return null;
        }

        public override bool Equals( object obj )
        {
            var other = obj as ModelItemVM;
            if ( other == null ) { return false; }
            // Compares the wrapped model items, not the wrapper references; GetHashCode below uses
            // the same item, so both agree in hashed collections.
            return other.NWModelItem.Equals( m_model_item );
        }

        public override int GetHashCode()
        {
            return NWModelItem.GetHashCode();
        }
    }
}
