using Autodesk.Pelvotor.Api;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;
using Point = System.Windows.Point;
using Syncfusion.Windows.Tools.Controls;
using BrushConverter = System.Windows.Media.BrushConverter;
using Brush = System.Windows.Media.Brush;
using System.Windows.Media;
using System.Windows;
using System.Linq;

namespace Autodesk.Pelvotor.Gui.Common.VM
{
    /// <summary>
    /// Identifies a saved item so it can be found again after the document changes. The root is
    /// kept as a flag, items with a non-empty Guid by Guid, and others by a handler-created
    /// reference.
    /// </summary>
    public abstract class SavedItemUID<SavedItemHandlerType> where SavedItemHandlerType : ISavedItemHandler, new()
    {
        /// <summary>
        /// Static in a generic class, so there is one handler per SavedItemHandlerType, created on
        /// first use and shared by all UIDs of that type.
        /// </summary>
        static ISavedItemHandler m_handle;
        readonly bool m_is_root;
        readonly bool m_is_guid;
        readonly Guid m_guid;
        readonly SavedItemReference m_reference;

        internal static ISavedItemHandler SavedItemHandler
        {
            get
            {
                if (m_handle == null)
                {
                    m_handle = new SavedItemHandlerType();
                }
                return m_handle;
            }
        }

        public SavedItemUID(SavedItem item)
        {
            if (item == SavedItemUID<SavedItemHandlerType>.SavedItemHandler.RootItem)
            {
                m_is_root = true;
                m_reference = null;
                m_guid = Guid.Empty;
                m_is_guid = false;
            }
            else if (item.Guid != Guid.Empty)
            {
                // Guid items also keep a reference. A non-root UID that is constructed always has
                // one, because a null reference throws.
                m_reference = SavedItemUID<SavedItemHandlerType>.SavedItemHandler.CreateReference(item);
                m_is_guid = true;
                m_guid = item.Guid;
                m_is_root = false;
                if (m_reference == null)
                {
                    throw new ArgumentException("Saved item does not resolve to anything in selection sets element", "item");
                }
            }
            else
            {
                m_guid = Guid.Empty;
                m_is_guid = false;
                m_is_root = false;
                m_reference = SavedItemUID<SavedItemHandlerType>.SavedItemHandler.CreateReference(item);
                if (m_reference == null)
                {
                    throw new ArgumentException("Saved item does not resolve to anything in selection sets element", "item");
                }
            }
        }

        /// <summary>
        /// This API UID may not be valid after reloading the file due to unplanned changes to either the RootItem or a GroupItem
        /// </summary>
        Autodesk.Pelvotor.Api.SavedItem TryResolvedSavedItem
        {
            get
            {
                if (m_is_root)
                {
                    return SavedItemUID<SavedItemHandlerType>.SavedItemHandler.RootItem;
                }
                else if (m_is_guid)
                {
                    return SavedItemUID<SavedItemHandlerType>.SavedItemHandler.ResolveGuid(m_guid);
                }
                else
                {
                    return SavedItemUID<SavedItemHandlerType>.SavedItemHandler.ResolveReference(m_reference);
                }
            }
        }

        public bool IsValid
        {
            get
            {
                // Resolves again on each call, so the result can change as the document is edited.
                return this.TryResolvedSavedItem != null;
            }
        }

        /// <summary>
        /// This API UID may not be valid after reloading the file due to unplanned changes to either the RootItem or a GroupItem
        /// </summary>
        public Autodesk.Pelvotor.Api.SavedItem ResolvedSavedItem
        {
            get
            {
                Autodesk.Pelvotor.Api.SavedItem si = this.TryResolvedSavedItem;
                if (si == null)
                {
                    throw new System.InvalidOperationException("No valid saved item found for API usage");
                }
                return si;
            }
        }

        /// <summary>
        /// Tests run in a fixed order: root flags, then the items both sides resolve to now, then
        /// the stored Guid, then the stored reference. It throws when no key is shared, for example
        /// a root UID against one that no longer resolves.
        /// </summary>
        public override bool Equals(object rhs)
        {
            var lhs = this;
            SavedItemUID<SavedItemHandlerType> uid1 = (SavedItemUID<SavedItemHandlerType>)rhs;
            SavedItem lhs_si = lhs.TryResolvedSavedItem;
            SavedItem rhs_si = uid1.TryResolvedSavedItem;
            if (lhs.m_is_root && uid1.m_is_root)
            {
                return true;
            }
            else if (lhs_si != null && rhs_si != null)
            {
                return lhs_si.Equals(rhs_si);
            }
            else if (lhs.m_guid != Guid.Empty && uid1.m_guid != Guid.Empty)
            {
                return lhs.m_guid.Equals(uid1.m_guid);
            }
            else if (lhs.m_reference != null && uid1.m_reference != null)
            {
                return lhs.m_reference.Equals(uid1.m_reference);
            }
            else
            {
                throw new System.InvalidOperationException("No valid way to Equals saved item UID found");
            }
        }

        /// <summary>
        /// The hash uses the stored key rather than the resolved item: the current RootItem for the
        /// root, otherwise the Guid, otherwise the reference.
        /// </summary>
        public override int GetHashCode()
        {
            if (m_is_root)
            {
                return SavedItemUID<SavedItemHandlerType>.SavedItemHandler.RootItem.GetHashCode();
            }
            else if (m_guid != Guid.Empty)
            {
                return m_guid.GetHashCode();
            }
            else if (m_reference != null)
            {
                return m_reference.GetHashCode();
            }
            else
            {
                throw new System.InvalidOperationException("No valid way to hash saved item UID found");
            }
        }

        /// <summary>
        /// Same order as Equals, but resolved items and references are compared with their ==
        /// operators. A non-null UID compared with null returns false.
        /// </summary>
        public static bool operator ==(SavedItemUID<SavedItemHandlerType> a, SavedItemUID<SavedItemHandlerType> b)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }
            SavedItem a_si = a.TryResolvedSavedItem;
            SavedItem b_si = b.TryResolvedSavedItem;
            if (a.m_is_root && b.m_is_root)
            {
                return true;
            }
            if (a_si != null && b_si != null)
            {
                return a_si == b_si;
            }
            if (a.m_guid != Guid.Empty && b.m_guid != Guid.Empty)
            {
                return (a.m_guid == b.m_guid);
            }
            if (a.m_reference != null && b.m_reference != null)
            {
                return (a.m_reference == b.m_reference);
            }
            throw new System.InvalidOperationException("No valid way to == saved item UID found");
        }

        public static bool operator !=(SavedItemUID<SavedItemHandlerType> a, SavedItemUID<SavedItemHandlerType> b)
        {
            return !(a == b);
        }
    }  

    /// <summary>
    /// Tree node view-model for one saved item. Each instance registers itself under its UID in a
    /// static dictionary shared by every VM of the same closed generic type, so GetVM and TryGetVM
    /// can map a SavedItem back to its node. DerivedVM must be the concrete class itself, because
    /// EditFromAPI casts this to it.
    /// </summary>
    public abstract class SavedItemVM<DerivedUID, DerivedVM, SavedItemHandlerType, SavedItemVMHandlerType> : BaseVM, Syncfusion.Windows.Tools.Controls.IVirtualTree
        where DerivedUID : SavedItemUID<SavedItemHandlerType>
        where DerivedVM : SavedItemVM<DerivedUID, DerivedVM, SavedItemHandlerType, SavedItemVMHandlerType>
        where SavedItemHandlerType : ISavedItemHandler, new()
        where SavedItemVMHandlerType : ISavedItemVMHandler<DerivedUID, DerivedVM>, new()
    {
        readonly ObservableCollection<DerivedVM> m_children = new ObservableCollection<DerivedVM>();

        string m_cached_name;

        bool m_isgroup;

        /// <summary>
        /// Within this class, entries are removed only when a VM moves to another UID.
        /// </summary>
        static Dictionary<DerivedUID, DerivedVM> m_vm_lookup;
        static ISavedItemVMHandler<DerivedUID, DerivedVM> m_handle;

        double m_extent_height;
        bool m_is_expanded;
        int m_items_count;
        IVirtualTree m_parent;

        /// <summary>
        /// The base constructor runs EditFromAPI, so the VM is registered and the abstract
        /// EditFromResolvedSavedItem runs before the derived constructor body. Overrides must not
        /// rely on fields that body sets.
        /// </summary>
        protected SavedItemVM(DerivedUID item)
        : base("SavedItemVM")
        {
            this.EditFromAPI(item);
        }

        public override string ToString()
        {
            return this.m_cached_name;
        }

        public ObservableCollection<DerivedVM> Children
        {
            get { return this.m_children; }
        }

        public static DerivedVM GetVM(SavedItem item)
        {
            // Throws KeyNotFoundException when no VM is registered for the item's UID.
            return SavedItemVM<DerivedUID, DerivedVM, SavedItemHandlerType, SavedItemVMHandlerType>.VMLookupDict[SavedItemVM<DerivedUID, DerivedVM, SavedItemHandlerType, SavedItemVMHandlerType>.SavedItemVMHandler.MakeUID(item)];
        }

        public static bool TryGetVM(SavedItem item, out DerivedVM vm)
        {
            return SavedItemVM<DerivedUID, DerivedVM, SavedItemHandlerType, SavedItemVMHandlerType>.VMLookupDict.TryGetValue(SavedItemVM<DerivedUID, DerivedVM, SavedItemHandlerType, SavedItemVMHandlerType>.SavedItemVMHandler.MakeUID(item), out vm);
        }

        /// <summary>
        /// The name is handled specially because it's the only standard field in tree view data grids that is editable in WPF
        /// </summary>
        public string Name
        {
            get
            {
                return this.m_cached_name;
            }
            set
            {
                // During an API update only the cache changes and Name is raised. A user edit is
                // sent to the saved item instead, and the cached name stays the same until
                // EditFromAPI runs again.
                if (value != this.m_cached_name)
                {
                    if (this.UpdatingFromAPI)
                    {
                        this.m_cached_name = value;
                        OnPropertyChanged("Name");
                    }
                    else
                    {
                        // Throws InvalidOperationException if the item can no longer be resolved.
                        SavedItemHandler.EditDisplayName(this.ResolvedSavedItem, value);
                    }
                }
            }
        }

        public bool IsGroup
        {
            get
            {
                return m_isgroup;
            }
        }

        /// <summary>
        /// If this saved item is no longer resolvable after an update from the API, accessing this value will throw
        /// </summary>
        public SavedItem ResolvedSavedItem
        {
            get
            {
                return UID.ResolvedSavedItem;
            }
        }

        /// <summary>
        /// A collection based GUI may slay an entire section of it's collection if one its group nodes can no longer be resolved, despite the fact that
        /// those child items may still be resolvable, depending on how the data has been modified in the API.  In such cases IsResolvable on the slayed 
        /// group nodes will return false, but the child nodes will still return true. 
        /// </summary>
        public bool IsResolvable
        {
            get
            {
                return UID.IsValid;
            }
        }

        internal void EditFromAPI(DerivedUID uid)
        {
            // Set for the whole update so the Name setter writes the cache instead of pushing an
            // edit back. The finally block clears it even when resolving throws.
            this.UpdatingFromAPI = true;
            try
            {
                bool find = false;
                // On the first call, or when the UID identifies a different item, the old entry is
                // removed and this VM is registered under the new UID. Any existing entry for that
                // UID is overwritten, so the last VM moved to it wins.
                if (!m_uid_set || (this.UID != uid)) // uninstatiated or indeed differing from a pre-existing item
                {
                    find = true;
                    if (m_uid_set)
                    {
                        bool success = SavedItemVM<DerivedUID, DerivedVM, SavedItemHandlerType, SavedItemVMHandlerType>.VMLookupDict.Remove(this.UID);
                    }
                    this.UID = uid;
                    m_uid_set = true;
                    if (SavedItemVM<DerivedUID, DerivedVM, SavedItemHandlerType, SavedItemVMHandlerType>.VMLookupDict.ContainsKey(this.UID))
                    {
                        SavedItemVM<DerivedUID, DerivedVM, SavedItemHandlerType, SavedItemVMHandlerType>.VMLookupDict[this.UID] = (DerivedVM)this;
                    }
                    else
                    {
                        SavedItemVM<DerivedUID, DerivedVM, SavedItemHandlerType, SavedItemVMHandlerType>.VMLookupDict.Add(this.UID, (DerivedVM)this);
                    }
                    // The group flag is only recomputed when the identity changes.
                    m_isgroup = (this.ResolvedSavedItem is Autodesk.Pelvotor.Api.GroupItem);
                }
                // Refreshed on every call, even when the UID is unchanged. It throws
                // InvalidOperationException if the item no longer resolves.
                this.Name = this.ResolvedSavedItem.DisplayName;
                // True on the first call and whenever the UID was replaced.
                this.EditFromResolvedSavedItem(find);
            }
            finally
            {
                this.UpdatingFromAPI = false;
            }
        }

        internal DerivedUID UID { get; private set; }


        internal static Dictionary<DerivedUID, DerivedVM> VMLookupDict
        {
            get
            {
                if (m_vm_lookup == null)
                {
                    m_vm_lookup = new Dictionary<DerivedUID, DerivedVM>();
                }
                return m_vm_lookup;
            }
        }


        internal static ISavedItemVMHandler<DerivedUID, DerivedVM> SavedItemVMHandler
        {
            get
            {
                if (m_handle == null)
                {
                    m_handle = new SavedItemVMHandlerType();
                }
                return m_handle;
            }
        }

        /// <summary>
        /// Must be overridden to update the non-name related fields of the VM from the resolved saved item to which it refers
        /// </summary>
        protected abstract void EditFromResolvedSavedItem(bool identity_changed);


        /// Syncfusion.Windows.Tools.Controls.IVirtualTree interface implementation

        public double ExtentHeight
        {
            get { return m_extent_height; }
            set
            {
                if (m_extent_height != value)
                {
                    m_extent_height = value;
                    OnPropertyChanged("ExtentHeight");
                }
            }
        }

        public bool IsExpanded
        {
            get { return m_is_expanded; }
            set
            {
                if (m_is_expanded != value)
                {
                    m_is_expanded = value;
                    OnPropertyChanged("IsExpanded");
                }
            }
        }

        public int ItemsCount
        {
            get { return m_items_count; }
            set
            {
                if (m_items_count != value)
                {
                    m_items_count = value;
                    OnPropertyChanged("ItemsCount");
                }
            }
        }

        public IVirtualTree Parent
        {
            get { return m_parent; }
            set
            {
                if (m_parent != value)
                {
                    m_parent = value;
                    OnPropertyChanged("Parent");
                }
            }
        }
        public bool IsSelected { get; set; }
        protected bool UpdatingFromAPI { get; private set; }

        /// <summary>
        /// The same handler instance that SavedItemUID holds for this handler type.
        /// </summary>
        private static ISavedItemHandler SavedItemHandler
        {
            get
            {
                return SavedItemUID<SavedItemHandlerType>.SavedItemHandler;
            }
        }


        /// <summary>
        /// UID may be in an invalid state during editting to new state that may cause an exception
        /// </summary>

        bool m_uid_set;
    }

}
