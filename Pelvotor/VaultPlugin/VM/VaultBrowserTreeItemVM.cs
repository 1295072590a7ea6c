// Written from its callers (VaultBrowserVM and the browser view's item template): one node of the Vault
// browser's tree, a document under the node of the document that references it.
using System;
using System.IO;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.VaultPlugin.VM
{
    using Framework;

    /// <summary>The look of a node's text, from its file's vault status.</summary>
    public class CheckoutTextStyle
    {
        public System.Drawing.Color Color { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool Underline { get; set; }
        public bool StrikeOut { get; set; }
    }

    /// <summary>
    /// Two nodes are equal when they show the same document under equal parents: one document can stand
    /// under several parents, one node each. Selecting a node makes it the browser's selected item.
    /// </summary>
    public class VaultBrowserTreeItemVM : BaseVaultEntityVM
    {
        private readonly VaultBrowserVM m_owner;
        private VaultDocument m_document;
        private bool m_is_expanded;
        private IFileStatus m_local_file_status;
        private IFileIcon m_file_status_icon;
        private CheckoutTextStyle m_text_style;

        public VaultBrowserTreeItemVM(VaultBrowserVM owner, VaultDocument document)
            : this(owner, document, null)
        {
        }

        public VaultBrowserTreeItemVM(VaultBrowserVM owner, VaultDocument document, ModelItem modelItem)
        {
            m_owner = owner;
            m_document = document;
            ModelItem = modelItem;
        }

        public VaultDocument Document
        {
            get { return m_document; }
        }

        /// <summary>The model item the node selects in the scene; null for a file that is not a loaded model.</summary>
        public ModelItem ModelItem { get; set; }

        public VaultBrowserTreeItemVM Parent { get; set; }

        /// <summary>An untitled document shows its suggested name; others their file name.</summary>
        public override string Name
        {
            get
            {
                if (m_document == null)
                    return string.Empty;
                if (m_document.IsUntitled)
                    return m_document.SuggestedFileName;
                return Path.GetFileName(m_document.File.LocalFile);
            }
        }

        public override object DateModified
        {
            get
            {
                if (m_document == null || m_document.IsUntitled || !IOUtils.IsFileExisting(m_document.File.LocalFile))
                    return string.Empty;
                return File.GetLastWriteTime(m_document.File.LocalFile);
            }
        }

        public override bool IsFile
        {
            get { return true; }
        }

        /// <summary>Checked out to someone else.</summary>
        public override bool Locked
        {
            get { return m_document != null && m_document.File != null && m_document.File.CheckedOut && !m_document.File.IsFileCheckedOutToCurrentUser; }
        }

        /// <summary>The status icons have no art here: no image.</summary>
        public override object ImageSource
        {
            get { return null; }
        }

        public override bool IsSelected
        {
            get { return base.IsSelected; }
            set
            {
                base.IsSelected = value;
                if (value && m_owner != null)
                {
                    m_owner.SelectedItem = this;
                }
            }
        }

        public bool IsExpanded
        {
            get { return m_is_expanded; }
            set
            {
                if (value != m_is_expanded)
                {
                    m_is_expanded = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => IsExpanded));
                }
            }
        }

        /// <summary>Edited in the program and not saved, or its local file differs from the vault's.</summary>
        public bool IsModified
        {
            get
            {
                if (m_document == null)
                    return false;
                return m_document.IsDirty || (m_local_file_status != null && m_local_file_status.IsLocalModified);
            }
        }

        public IFileStatus LocalFileStatus
        {
            get { return m_local_file_status; }
            set
            {
                m_local_file_status = value;
                OnPropertyChanged(PropertyUtils.GetName(() => LocalFileStatus));
                OnPropertyChanged(PropertyUtils.GetName(() => IsModified));
            }
        }

        public IFileIcon FileStatusIcon
        {
            get { return m_file_status_icon; }
            set
            {
                m_file_status_icon = value;
                OnPropertyChanged(PropertyUtils.GetName(() => FileStatusIcon));
                OnPropertyChanged(PropertyUtils.GetName(() => ImageSource));
            }
        }

        public CheckoutTextStyle TextStyle
        {
            get { return m_text_style; }
            set
            {
                m_text_style = value;
                OnPropertyChanged(PropertyUtils.GetName(() => TextStyle));
            }
        }

        /// <summary>Shows the document the framework context now holds for the node's file.</summary>
        public void SetVaultDocument(VaultDocument document)
        {
            m_document = document;
            ForceUpdateUIByPropertyChanged();
        }

        /// <summary>Every property of the node is read again by the view.</summary>
        public void ForceUpdateUIByPropertyChanged()
        {
            OnPropertyChanged(string.Empty);
        }

        public override bool Equals(object obj)
        {
            VaultBrowserTreeItemVM other = obj as VaultBrowserTreeItemVM;
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            if (!Equals(m_document, other.m_document))
                return false;
            return Parent == null ? other.Parent == null : Parent.Equals(other.Parent);
        }

        public override int GetHashCode()
        {
            return m_document == null ? 0 : m_document.GetHashCode();
        }
    }
}
