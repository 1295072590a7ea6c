/*
 * Represents a folder node in the tree, holding a mixed list of child folders and models. Changes
 * to that list re-announce the derived views (folders, models, model count) so bindings refresh;
 * these views are recomputed on each read and sorted by name without regard to case. Recursive
 * counts walk down through child folders. Expansion defaults to open for the top three levels
 * unless set explicitly, and selecting a folder expands every ancestor so the folder becomes
 * visible.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.Glue.Plugin
{
    using Autodesk.Pelvotor.Api.Interop;
    /// <summary>
    /// The view model for a folder within the submitter's main window
    /// </summary>
    public class FolderVM : FileSystemItemVM
    {
        public FolderVM(LcGrFileDesc file_desc, FolderVM parent_folder) : base(file_desc, parent_folder)
        {
            Entries = new ObservableCollection<FileSystemItemVM>();
            // The handler is attached only to the collection created here, so a collection
            // assigned later through the Entries setter raises none of these notifications.
            Entries.CollectionChanged += Entries_CollectionChanged;
        }

        public ObservableCollection<FileSystemItemVM> Entries { get; set; }

        private void Entries_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(() => FolderEntries);
            OnPropertyChanged(() => ModelEntries);
            OnPropertyChanged(() => ModelCount);
        }

        public IEnumerable<FolderVM> FolderEntries
        {
            // Lazy and recomputed on every enumeration, so each caller that enumerates it filters
            // and sorts Entries again.
            get { return Entries.Where(x => x is FolderVM).OrderBy(x => x.Name, new CompareStringsInsensitive()).Cast<FolderVM>(); }
        }

        public IEnumerable<ModelVM> ModelEntries
        {
            get { return Entries.Where(x => x is ModelVM).OrderBy(x => x.Name, new CompareStringsInsensitive()).Cast<ModelVM>(); }
        }
        
        public int ModelCount
        {
            get { return ModelEntries.Count(); }
        }

        /// <summary>
        /// Total models in this folder and every folder beneath it; e.g. a folder with 2 models and
        /// one subfolder holding 3 gives 5.
        /// </summary>
        public int RecursiveModelCount
        {
            get
            {
                int count = 0;
                foreach (var f in FolderEntries)
                {
                    count += f.RecursiveModelCount;
                }
                count += ModelEntries.Count();
                return count;
            }
        }

        /// <summary>
        /// Counts only the direct child models whose IsLoaded is false.
        /// </summary>
        public int AppendModelCount
        {
            get { return ModelEntries.Where(x => x.IsLoaded == false).Count(); }
        }

        /// <summary>
        /// Same recursion as RecursiveModelCount, but restricted to models whose IsLoaded is false
        /// at each level.
        /// </summary>
        public int AppendRecursiveModelCount
        {
            get
            {
                int count = 0;
                foreach (var f in FolderEntries)
                {
                    count += f.AppendRecursiveModelCount;
                }
                count += ModelEntries.Where(x => x.IsLoaded == false).Count();
                return count;
            }
        }

        /// <summary>
        /// null means never set, so the getter falls back to a default based on depth.
        /// </summary>
        private bool? m_expanded = null;
        public bool IsExpanded
        {
            get 
            {
                if (m_expanded != null)
                {
                    return (bool)m_expanded;
                }

                // Level counts ancestors, so a top-level folder is 0: levels 0, 1 and 2 start
                // expanded, while level 3 and deeper start collapsed.
                return Level < 3;
            }
            set 
            {
                // The null check makes the first explicit assignment always stored and announced,
                // even when it matches the default, after which the depth default no longer
                // applies.
                if (m_expanded == null || (bool)m_expanded != value)
                {
                    m_expanded = value;
                    OnPropertyChanged(() => IsExpanded);
                }
            }
        }

        public override bool IsSelected
        {
            get 
            {
                return base.IsSelected;
            }
            set 
            {
                if (value)
                {
                    // Expand any folders leading down to the folder we're selecting,
                    // in order that the folder will be visible within the TreeView
                    FolderVM p = this.ParentFolder;
                    while (p != null)
                    {
                        p.IsExpanded = true;
                        p = p.ParentFolder;
                    }
                }
                // Ancestors are expanded before the selection flag changes, so the folder already
                // sits inside expanded nodes when the selection notification fires.
                base.IsSelected = value;
            }
        }

        /// <summary>
        /// Number of ancestor folders, found by walking ParentFolder links up to the top; this is
        /// walked afresh on each read.
        /// </summary>
        private int Level
        {
            get 
            {
                int n = 0;

                FolderVM p = this.ParentFolder;
                while (p != null)
                {
                    n++;
                    p = p.ParentFolder;
                }

                return n;
            }
        }
    }
}
