/*
 * Represents a shared-view folder node whose child views and folders live in an observable
 * collection, from which SubFolders filters the folders. The public constructor creates that
 * collection; the protected one, for derived types, leaves Children null for them to assign.
 * Expansion starts unset and reads as collapsed until assigned.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.VM;

using Autodesk.Bim360.Glue.Entities;

namespace Autodesk.Pelvotor.Bim360.Views
{
    public class ViewFolderVM : ViewTreeItemVM
    {
        public ViewFolderVM(model_view_node_pelvotor glueViewNode, ViewFolderVM parentFolder)
            : this("FolderVM", glueViewNode, parentFolder)
        {
            Children = new ObservableCollection<ViewTreeItemVM>();
        }

        protected ViewFolderVM(String uid, model_view_node_pelvotor glueViewNode, ViewFolderVM parentFolder)
            : base(uid, glueViewNode, parentFolder)
        {
        }

        public ObservableCollection<ViewTreeItemVM> Children 
        {
            get; 
            protected set;
        }

        public IEnumerable<ViewTreeItemVM> SubFolders 
        {
            get
            {
                // Lazily filters on each enumeration, so it reflects later changes to Children.
                return Children.Where(x => x is ViewFolderVM);
            }
        }

        // 2 states:
        //  property not set - so return the default
        //  property set - to return it
        private bool? m_expanded = null;
        /// <summary>
        /// While unset it reads false, but the first assignment, even of false, stores and
        /// notifies; later assignments notify only on change.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return m_expanded.HasValue && m_expanded.Value;
            }
            set
            {
                if (!m_expanded.HasValue)
                { 
                }
                else
                {
                    if (m_expanded.Value == value)
                    {
                        return;
                    }
                }
                m_expanded = value;
                OnPropertyChanged(() => IsExpanded);
            }
        }

        /// <summary>
        /// Counts ancestors: a folder without a parent is level 0 and a folder inside it is level
        /// 1.
        /// </summary>
        private int Level
        {
            get
            {
                int rval = 0;
                ViewFolderVM parentFolder = ParentFolder;
                while (parentFolder != null)
                {
                    rval++;
                    parentFolder = parentFolder.ParentFolder;
                }
                return rval;
            }
        }
    }
}
