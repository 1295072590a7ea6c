/*
 * Wraps an existing property view model so it can appear in the favourites list. Each IPropertyVM
 * member is read from the wrapped property at call time, so nothing is cached and the wrapper
 * always matches its host. The only state of its own is the favourite kind given at construction.
 * A host that raises change notifications has them relayed through this object as well.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.VM;
using System.ComponentModel;

namespace Autodesk.Pelvotor.Gui.Roamer.PropsPanel
{
    using Autodesk.Pelvotor.Roamer.UI.PropsPanel;

    /// <summary>
    /// Wraps a property shown in favourites, forwarding every member to the host and tagging it
    /// with the kind of favourite.
    /// </summary>
    class FavouritesPropertyVM : BaseVM, IPropertyVM
    {
        /// <summary>
        /// Set only in the constructor and never replaced; there is no null check, so a null host
        /// makes every forwarding getter throw.
        /// </summary>
        private IPropertyVM m_hostProp;


        /// <summary>
        /// Like the other getters, this asks the host on each call, so the value follows later
        /// changes in the host.
        /// </summary>
        public bool ChangedFromFirst { get { return m_hostProp.ChangedFromFirst; } }

        public bool ChangedFromPrevious { get { return m_hostProp.ChangedFromPrevious; } }

        public CategoryVM Category
        {
            get
            {
                return m_hostProp.Category;
            }
        }

        public string CategoryName
        {
            get
            {
                return m_hostProp.CategoryName;
            }
        }

        public string CategoryDisplayName
        {
            get
            {
                return m_hostProp.CategoryDisplayName;
            }
        }

        public NamedConstant CategoryCombinedName
        {
            get
            {
                return m_hostProp.CategoryCombinedName;
            }
        }

        public string Name
        {
            get
            {
                return m_hostProp.Name;
            }
        }

        public string DisplayName
        {
            get
            {
                return m_hostProp.DisplayName;
            }
        }

        public NamedConstant CombinedName
        {
            get
            {
                return m_hostProp.CombinedName;
            }
        }

        public string ValueStr
        {
            get
            {
                return m_hostProp.ValueStr;
            }
        }
        /// <summary>
        /// Returns whatever object the host returns, so an editor reached through it acts on the
        /// host's value and not on a copy.
        /// </summary>
        public StringProperty Value
        {
            get
            {
                return m_hostProp.Value;
            }
        }

        public VariantData Data
        {
            get
            {
                return m_hostProp.Data;
            }
        }

        public DataProperty Property
        {
            get
            {
                return m_hostProp.Property;
            }
        }

        public bool SameAsPrevious
        {
            get
            {
                return m_hostProp.SameAsPrevious;
            }
        }

        public bool IsCurrent
        {
            get
            {
                return m_hostProp.IsCurrent;
            }
        }

        /// <summary>
        /// A favourite is editable exactly when its host is; the wrapper adds no rule of its own.
        /// </summary>
        public bool IsEditable
        {
            get
            {
                return m_hostProp.IsEditable;
            }
        }

        /// <summary>
        /// Has a private setter and is assigned only in the constructor, so one wrapper keeps one
        /// favourite kind for its whole life.
        /// </summary>
        public FavouriteType FavouriteType { get; private set; }

        public FavouritesPropertyVM(IPropertyVM hostProp, FavouriteType favType) : base("FavouritesPropertyVM")
        { 
            m_hostProp = hostProp;
            FavouriteType = favType;

            // Re-raises the host's change notifications under the same names so bindings on the
            // wrapper update.
            if (m_hostProp is INotifyPropertyChanged notifyPropertyChanged)
            {
                // The lambda is never detached, so the host keeps this wrapper alive as long as
                // the host lives.
                notifyPropertyChanged.PropertyChanged += (s, e) =>
                {
                    // Passes the host's property name on unchanged, so bindings on this wrapper
                    // receive the same names the host raises.
                    OnPropertyChanged(e.PropertyName);
                };
            }
        }
    }
}
