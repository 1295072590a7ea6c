/*
 * View model for one property category of a model item in the properties panel. The full
 * constructor wraps each property in a PropertyVM, asks the owning PropertiesVM whether this
 * category is current, and keeps the matching category from the previous display so properties can
 * be paired by name. For editable categories it adds typed properties straight to the item's
 * override categories in the main document. Removals change only the view-model list, and Save
 * writes the whole current list back.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.VM;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Gui.Roamer.PropsPanel
{
    using Autodesk.Pelvotor.Api.Interop;
    using Autodesk.Pelvotor.Roamer.UI.PropsPanel;

    public class CategoryVM : BaseVM, INamings
    {
        #region Ctors 

        /// <summary>
        /// Leaves every field unset. FavouritesCategoryVM uses it and fills Properties itself.
        /// </summary>
        public CategoryVM()
            : base("CategoryVM")
        {
        }

        public CategoryVM(PropertyCategory pc, ModelItem item, PropertiesVM owner_vm)
            : this()
        {
            m_owner = owner_vm;
            m_category = pc;
            m_item = item;

            NamedConstantHelper.InitNames(this);

            InternalName = pc.Name;
            IsEditable = pc.IsEditable;
            Properties = pc.Properties.Select(p => PropertyVM.Create(this, p)).ToList();
            // These owner lookups run last, after the fields, names and properties are in place.
            IsCurrent = m_owner.IsCurrent(this);
            m_previous = m_owner.FindPrevious(this);
        }


        #endregion

        #region Properties 

        public PropertiesVM Owner
        {
            get { return m_owner; }
        }

        public string DisplayName
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string InternalName
        {
            get;
            protected set;
        }

        public NamedConstant CombinedName
        {
            get
            {
                return m_category.CombinedName;
            }
        }

        public bool IsCurrent
        {
            get;
            private set;
        }

        public bool IsEditable
        {
            get;
            private set;
        }

        public IEnumerable<IPropertyVM> Properties
        {
            get;
            protected set;
        }

        #endregion

        #region Public API

        /// <summary>
        /// Shown when there is at least one property; an empty editable category is still shown.
        /// </summary>
        public bool Show()
        {
            return Properties.Any() || IsEditable;
        }

        /// <summary>
        /// Matches by Name against the previous category's properties and returns the first hit.
        /// With no previous category or no match, foundProp is null and the result is false.
        /// </summary>
        public bool TryFindPreviousProperty(IPropertyVM prop, out IPropertyVM foundProp)
        {
            if (m_previous != null)
            {
                foreach (IPropertyVM p in m_previous.Properties)
                {
                    if (p.Name == prop.Name)
                    {
                        foundProp = p;
                        return true;
                    }
                }
            }
            foundProp = null;
            return false;
        }

        public void AddStringProperty(string propName)
        {
            if (!IsEditable)
                throw new InvalidOperationException();
            // Each typed Add method first throws InvalidOperationException on a non-editable
            // category. It then builds a property under the override internal name with a default
            // value: empty text here, and true, 0.0 or 0 in the others.
            DataProperty dataProp = new DataProperty(LcOaPropOverrideCategory.GetInternalPropName(), propName, VariantData.FromDisplayString(""));
            AddProperty(dataProp);
        }

        public void AddBoolProperty(string propName)
        {
            if (!IsEditable)
                throw new InvalidOperationException();

            DataProperty dataProp = new DataProperty(LcOaPropOverrideCategory.GetInternalPropName(), propName, VariantData.FromBoolean(true));
            AddProperty(dataProp);
        }

        public void AddFloatProperty(string propName)
        {
            if (!IsEditable)
                throw new InvalidOperationException();

            DataProperty dataProp = new DataProperty(LcOaPropOverrideCategory.GetInternalPropName(), propName, VariantData.FromDouble(0.0));
            AddProperty(dataProp);
        }

        public void AddIntProperty(string propName)
        {
            if (!IsEditable)
                throw new InvalidOperationException();

            DataProperty dataProp = new DataProperty(LcOaPropOverrideCategory.GetInternalPropName(), propName, VariantData.FromInt32(0));
            AddProperty(dataProp);
        }

        /// <summary>
        /// Fetches the item's override categories from the main document and appends the property
        /// to the first category whose name matches this category's CombinedName. It then writes
        /// that category's properties back. If none matches, nothing is written, but the view is
        /// still refreshed.
        /// </summary>
        private void AddProperty(DataProperty prop)
        {
            LcOaPropOverrideCatVec catVec = LcOpPropertyOverrideElement.GetCategories(Application.MainDocument.State, m_item);
            for (int c = 0; c < catVec.Count; c++)
            {
                LcOaPropOverrideCategory lcCat = catVec[c];
                if (NativeHandle.ReferenceEquals(lcCat.GetName(), m_category.CombinedName))
                {
                    DataPropertyCollection propCol = new DataPropertyCollection(lcCat.GetProperties());
                    propCol.Add(prop);
                    lcCat.SetProperties(propCol);
                    break;
                }
            }
            Refresh();
        }

        /// <summary>
        /// Removes each listed property in turn, raising one change notification per property.
        /// </summary>
        public void Remove(IEnumerable<PropertyVM> ps)
        {
            foreach (var p in ps.ToList())
                Remove(p);
        }

        /// <summary>
        /// Rebuilds the view-model list without the property; the document is unchanged until Save.
        /// A property not in the list leaves the contents as they were.
        /// </summary>
        public void Remove(PropertyVM p)
        {
            if (!IsEditable)
                throw new InvalidOperationException();
            List<IPropertyVM> props = Properties.ToList();
            props.Remove(p);
            Properties = props;
            OnPropertyChanged("Properties");
        }

        /// <summary>
        /// Rebuilds the item's override category list in its existing order. The matching category
        /// is replaced by a new one with the same display name holding exactly the current
        /// Properties, and every other category is copied over unchanged. Removed properties
        /// disappear here because only the listed ones are added.
        /// </summary>
        public void Save()
        {
            if (!IsEditable)
                throw new InvalidOperationException();
            LcOaPropOverrideCatVec catVec = LcOpPropertyOverrideElement.GetCategories(Application.MainDocument.State, m_item);
            LcOaPropOverrideCatVec updatedCatVec = new LcOaPropOverrideCatVec();
            for (int catIndex = 0; catIndex < catVec.Count; catIndex++)
            {
                LcOaPropOverrideCategory lcCat = catVec[catIndex];
                if (NativeHandle.ReferenceEquals(lcCat.GetName(), m_category.CombinedName))
                {
                    LcOaPropOverrideCategory lcCatNew = new LcOaPropOverrideCategory();
                    lcCatNew.SetUserName(lcCat.GetName().DisplayName);

                    DataPropertyCollection propCol = new DataPropertyCollection();
                    foreach (IPropertyVM p in Properties)
                    {
                        propCol.Add(p.Property);
                    }
                    lcCatNew.SetProperties(propCol);
                    updatedCatVec.Add(lcCatNew);
                }
                else
                {
                    updatedCatVec.Add(lcCat);
                }
            }

            LcOpPropertyOverrideElement.SetCategories(Application.MainDocument.State, m_item, updatedCatVec);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Recreates the property view models from the wrapped category and notifies bindings.
        /// </summary>
        private void Refresh()
        {
            Properties = m_category.Properties.Select(p => PropertyVM.Create(this, p)).ToList();
            OnPropertyChanged("Properties");
        }

        #endregion

        private PropertiesVM m_owner;
        private PropertyCategory m_category;
        private ModelItem m_item;
        /// <summary>
        /// Category from the previous display, or null; read only by TryFindPreviousProperty.
        /// </summary>
        private CategoryVM m_previous;
    }

}
