/*
 * Base view model shared by folders and models in the file tree. The constructor copies identity
 * fields from a file descriptor and keeps a link to the parent folder. IsSelected raises a change
 * notification only when the value actually flips, and subclasses override it to add their own
 * rules before delegating to this setter.
 */
using System;
using System.Windows;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.Glue.Plugin
{
    using Autodesk.Pelvotor.Api.Interop;
    /// <summary>
    /// Base class for various file-system-like items
    /// </summary>
    public class FileSystemItemVM : BaseVM
    {
        public FileSystemItemVM(LcGrFileDesc file_desc, FolderVM parent_folder)
            : base("FileSystemItemVM")
        {
            this.Id = file_desc.Id;
            this.AccountId = file_desc.AccountId;
            this.Name = file_desc.Name;
            this.ParentId = file_desc.ParentId;
            this.ParentFolder = parent_folder;
        }

        public Guid Id { get; private set; }

        public string AccountId { get; private set; }

        /// <summary>
        /// Display name
        /// </summary>
        public string Name { get; private set; }

        public Guid ParentId { get; private set; }

        /// <summary>
        /// null if we're at the top level, i.e. part of a ProjectVM
        /// </summary>
        public FolderVM ParentFolder { get; private set; }

        private bool m_selected = false;
        /// <summary>
        /// Virtual so folders and models can intercept selection; the equality check stops repeated
        /// assignments of the same value from raising redundant notifications.
        /// </summary>
        public virtual bool IsSelected
        {
            get { return m_selected; }
            set
            {
                if (m_selected != value)
                {
                    m_selected = value;
                    OnPropertyChanged(() => IsSelected);
                }
            }
        }
    }
}
