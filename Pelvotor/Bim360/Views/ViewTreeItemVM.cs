using Autodesk.Bim360.Glue.Entities;
using Autodesk.Pelvotor.Api;
using System;
using System.Net;

namespace Autodesk.Pelvotor.Bim360.Views
{
    /// <summary>
    /// Generic class for Bim360 Views Pane items.
    /// </summary>
    public abstract class ViewTreeItemVM :
        Gui.Common.VM.BaseVM
    {
        public ViewTreeItemVM(string uid, model_view_node_pelvotor glueViewNode, ViewFolderVM parentFolder)
            : base(uid)
        {
            Data = glueViewNode;
            // Names are stored URL-encoded and are shown decoded.
            Name = WebUtility.UrlDecode(glueViewNode.name);
            // Flags arrive as strings, and only "1" counts as true; any other value, null
            // included, gives false.
            IsShared = glueViewNode.global == "1";
            ShowInViews = glueViewNode.view_display_mode == "1";
            ParentFolder = parentFolder;
        }

        protected override void DisposeManaged()
        {
            base.DisposeManaged();
        }

        /// <summary>
        /// Update not just this item, but any children which
        /// are already in trees.
        /// </summary>
        internal virtual void Update(model_view_node_pelvotor glueViewNode)
        {
            // ParentFolder is left untouched here; BuildVMTree sets it when it moves the item.
            this.Data = glueViewNode;
            Name = WebUtility.UrlDecode(glueViewNode.name);
            IsShared = glueViewNode.global == "1";
            ShowInViews = glueViewNode.view_display_mode == "1";
        }

        /// <summary>
        /// Glue data used to inform other things (i.e. properties in the viewer.).
        /// </summary>
        public model_view_node_pelvotor Data { get; set; }

        public ViewFolderVM ParentFolder { get; set; }

        private string m_name = string.Empty;
        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                if (!string.Equals(m_name, value))
                {
                    m_name = value;
                    OnPropertyChanged(() => Name);
                }
            }
        }

        private bool m_is_shared = false;
        /// <summary>
        /// Bim360 has 'shared' items that can be used
        /// in more than one Pelvotor session.
        /// </summary>
        public bool IsShared
        {
            get
            {
                return m_is_shared;
            }
            protected set
            {
                if (m_is_shared != value)
                {
                    m_is_shared = value;
                    OnPropertyChanged(() => IsShared);
                }
            }
        }

        private bool m_show_in_views = true;
        /// <summary>
        /// If hidden, should prevent manual manipulation of the view items
        /// </summary>
        public bool ShowInViews
        {
            get
            {
                return m_show_in_views;
            }
            protected set
            {
                if (m_show_in_views != value)
                {
                    m_show_in_views = value;
                    OnPropertyChanged(() => ShowInViews);
                }
            }
        }

        private bool m_selected = false;
        public virtual bool IsSelected
        {
            get
            {
                return m_selected;
            }
            set
            {
                if (m_selected != value)
                {
                    m_selected = value;

                    // Open tree view to this level on any selection
                    if (value)
                    {
                        ExpandFolderPath();
                        // A new selection goes through the static setter, which deselects the
                        // previous item so at most one item is selected.
                        CurrentSelectedItem = this;
                    }
                    else if (CurrentSelectedItem == this)
                    {
                        // Only the current holder clears the static selection, so deselecting a
                        // stale item does not wipe a newer one.
                        CurrentSelectedItem = null;
                    }
                    OnPropertyChanged(() => IsSelected);
                }
            }
        }


        public static event EventHandler ViewTreeSelectionChanged;

        private static ViewTreeItemVM s_selected_item = null;
        /// <summary>
        /// Gets or sets the currently selected item for the tree of views.
        /// </summary>
        public static ViewTreeItemVM CurrentSelectedItem
        {
            get
            {
                return s_selected_item;
            }
            set
            {
                // Guards against re-entry: the IsSelected setters call back into this property.
                if (s_selected_item == value)
                {
                    return;
                }

                if (s_selected_item != null)
                {
                    s_selected_item.IsSelected = false;
                }

                s_selected_item = value;

                if (value != null)
                {
                    value.IsSelected = true;
                }

                if (ViewTreeSelectionChanged != null)
                {
                    // The sender is the newly selected item, or null when the selection is
                    // cleared.
                    ViewTreeSelectionChanged(s_selected_item, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Opens the tree view containing this item, up until this view is visible
        /// </summary>
        protected void ExpandFolderPath()
        {
            ViewFolderVM parent = ParentFolder;
            while (parent != null)
            {
                // Every folder up to the root is expanded so the selected item is visible.
                parent.IsExpanded = true;
                parent = parent.ParentFolder;
            }
        }
    }
}
