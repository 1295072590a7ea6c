using Autodesk.DataManagement.Addin.UI.Controls;
using Autodesk.DataManagement.Client.Framework.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.VaultPlugin.Application;
using Autodesk.Pelvotor.VaultPlugin.Features.AutoMapping;
using Connectivity.Application.VaultBase;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Web.Services.Protocols;
using System.Windows;

namespace Autodesk.Pelvotor.VaultPlugin.Framework
{
    /// <summary>
    /// One document as the add-in tracks it: its file, the workspace folder it maps to, and its
    /// dependent documents. Untitled documents have no file and are identified by their suggested
    /// name.
    /// </summary>
    public class VaultDocument
    {
        public VaultDocument(VaultFileWrapper file, VaultFolderWrapper workSpaceMap)
        {
            m_file = file;
            m_workspaceMap = workSpaceMap;
            m_dependencies = new List<VaultDocument>();
        }

        /// <summary>
        /// Untitled documents carry a null file and workspace. Any member that dereferences File
        /// needs a vaulted or titled document.
        /// </summary>
        public VaultDocument(bool untitled, string suggestedFileName)
            : this(null, null)
        {
            IsUntitled = untitled;
            SuggestedFileName = suggestedFileName;
        }

        #region properties

        public bool IsDirty
        {
            get { return m_isDirty; }
            set { m_isDirty = value; }
        }

        public bool IsSaved
        {
            get { return m_isSaved; }
            set { m_isSaved = value; }
        }

        public bool IsUntitled { get; private set; }

        public string SuggestedFileName { get; private set; }

        /// <summary>
        /// LocalFile could not be loaded just because:
        /// 1. Not Vaulted file and but file resovled not support
        /// </summary>
        public bool IsUnsupportedFileReference
        {
            get
            {
                if (IsVaulted)
                    return false;
                else 
                    return NWFileResolution.IsFileResolutionUnsupported(m_file.LocalFile);
            }
        }

        //Does the Nav document is vaulted and there is locak cache file is ready in work folder
        public bool IsVaulted
        {
            get
            {
                // Vaulted means the status lookup found the file in the vault. A local file with
                // no status, or no connection, counts as unvaulted.
                if (m_file == null || m_file.LocalFileStatus == null || !m_file.LocalFileStatus.Exists)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// The result don't verify server connection.
        /// The logic is verify if the current Document's vault File is still exists in server vault 
        /// ATTN: Should apply file properties before this query.
        /// </summary>
        public bool IsVaultFileStillExisted
        {
            get
            {
                // A status that allows only check-in describes a file that is local only, so the
                // vault copy is treated as gone.
                if (m_file == null || !IsVaulted || (m_file.LocalFileStatus != null && m_file.LocalFileStatus.CanParticipateCheckIn
                    && !m_file.LocalFileStatus.CanParticipateCheckOut && !m_file.LocalFileStatus.CanParticipateUndoCheckOut))
                    return false;

                return true;
            }
        }

        /// <summary>
        /// If one file is Vaulted, the workspace map is set from VDAFile.Path;
        /// </summary>
        public VaultFolderWrapper Workspace
        {
            get
            {
                // Built lazily from the VDA file path. This needs a non-null File, so it fails for
                // an untitled document.
                if (m_workspaceMap == null)
                    m_workspaceMap = new VaultFolderWrapper(File.VDAFile.Path, String.Empty);
                return m_workspaceMap;
            }
        }

        public VaultFileWrapper File
        {
            get { return m_file; }
        }

        public bool HasUnsupportedFileReference
        {
            get
            {
                if (m_dependencies == null)
                    return false;

                foreach (VaultDocument vd in m_dependencies)
                {
                    // Only unvaulted dependencies are tested, because a vaulted one is never
                    // unsupported.
                    if (!vd.IsVaulted && vd.IsUnsupportedFileReference)
                        return true;
                }

                return false;
            }
        }

        public List<VaultDocument> Dependencies
        {
            get { return m_dependencies; }
            set { m_dependencies = value; }
        }

        public VaultDocument Parent { get; set; }

        #endregion properties

        #region Override of object

        public override bool Equals(object obj)
        {
            VaultDocument vaultDoc = obj as VaultDocument;
            if (vaultDoc == null)
                return false;
            //Two vaulted document is equal only if file equals and they have the same file full name
            if (vaultDoc.IsUntitled && IsUntitled)
                return true;
            else if (vaultDoc.IsUntitled != IsUntitled)
                return false;

            // The path comparison ignores case, matching Windows paths.
            if (String.Compare(vaultDoc.File.LocalFile, File.LocalFile, true) == 0)
                return true;
            // The same master id counts as one document even when the local copies differ.
            if (IsVaulted && vaultDoc.IsVaulted && File.VaultFileInfo.MasterId == vaultDoc.File.VaultFileInfo.MasterId)
            {
                string subFolder;
                string docLocalFolder1 = vaultDoc.Workspace.PhysicalFolder;
                string docLocalFolder2 = Workspace.PhysicalFolder;

                // When equal, Equals also unifies the copies: the one inside the vault working
                // folder gives its file path and workspace folder to the other, which keeps its own
                // file and workspace objects. Equals therefore changes state.
                if (VaultUtils.IsFolderInVaultWorkingFolder(ref docLocalFolder1, out subFolder))
                {
                    File.LocalFile = vaultDoc.File.LocalFile;
                    Workspace.PhysicalFolder = vaultDoc.Workspace.PhysicalFolder;
                }
                else if (VaultUtils.IsFolderInVaultWorkingFolder(ref docLocalFolder2, out subFolder))
                {
                    vaultDoc.File.LocalFile = File.LocalFile;
                    vaultDoc.Workspace.PhysicalFolder = Workspace.PhysicalFolder;
                }
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Untitled documents hash by suggested name. Titled ones share one hash, because
            // Equals can match them by master id even when their local paths differ.
            if (IsUntitled)
                return SuggestedFileName.GetHashCode();
            return 0;
        }

        #endregion Override of object

        #region Filedler

        private VaultFolderWrapper m_workspaceMap;
        private VaultFileWrapper m_file;
        private bool m_isDirty;
        //other accosiated files.
        private List<VaultDocument> m_dependencies;
        private bool m_isSaved = true;

        #endregion Filedler
    }

    /// <summary>
    /// Wrapper class for Document/File
    /// </summary>
    public class VaultFileWrapper
    {
        /// <summary>
        /// The virtual and check-in names given here are stored but never read by the members
        /// shown. CheckInName reads the VDA file name instead.
        /// </summary>
        public VaultFileWrapper(string virtualPath, string localPath)
        { 
            m_virtualPath = virtualPath;
            m_checkInName = Path.GetFileName(localPath);
            m_vda_file = new Autodesk.DataManagement.Addin.Framework.Services.File(localPath);
            PreLocalFile= localPath;
        }

        public VaultFileWrapper(Autodesk.DataManagement.Addin.Framework.Currency.IFile localFile)
        {
            m_vda_file = localFile;
            PreLocalFile= localFile.FullPathName;
        }

        #region Properties

        /// <summary>
        /// Gets and Sets Vault FileVersion
        /// </summary>
        public global::Connectivity.Services.Document.FileVersion FileVersion
        {
            get { return m_fileVersion; }
            set { m_fileVersion = value; }
        }

        /// <summary>
        /// Get Vault File Information
        ///When the local file exists but it's managed under Vault,
        ///Then, the VaultInfo is loaded according the local file from the 
        ///web service of vault.
        /// </summary>
        public Autodesk.DataManagement.Addin.Vault.VaultInfo VaultFileInfo
        {
            get
            {
                Autodesk.DataManagement.Addin.Vault.FileInfo fileInfo = LocalFileStatus as Autodesk.DataManagement.Addin.Vault.FileInfo;
                if (fileInfo != null) return fileInfo.Vault;
                return null;
            }
        }

        public global::Connectivity.Services.Document.File VaultFile
        {
            get
            {
                // A value is built only when no explicit version has been assigned. Once the
                // setter stores a version, this getter returns null.
                if (m_fileVersion == null && VaultFileInfo != null && VaultFileInfo.Exists)
                    return new global::Connectivity.Services.Document.File(VaultFileInfo.LocalVersion);
                return null;
            }
            set
            {
                if (value != null)
                    m_fileVersion = value.FileVersion;
                else
                    m_fileVersion = null;
            }
        }

        public Autodesk.DataManagement.Addin.Framework.Currency.IFile VDAFile
        {
            get { return m_vda_file; }
            set { m_vda_file = value; }
        }

        public Autodesk.DataManagement.Addin.Framework.Currency.IRemoteFileVersion VDAFileVersion
        {
            // Throws when LocalFileStatus is null, which happens when the vault is disconnected or
            // the file has never been downloaded.
            get { return LocalFileStatus.RemoteFile; }
        }

        /// <summary>
        /// Gets the file path.
        /// </summary>
        public string LocalFile
        {
            get { return m_vda_file.FullPathName; }
            // Setting the path replaces the VDA file object. The cached status is not cleared, so
            // it may still describe the old path.
            set { m_vda_file = new Autodesk.DataManagement.Addin.Framework.Services.File(value); }
        }

        /// <summary>
        /// Use this value to save the file name even when file resource not set.
        /// </summary>
        public string PreLocalFile
        {
            get { return m_pre_local_file; }
            set { m_pre_local_file = value; }
        }

        /// <summary>
        /// Gets the name of check-in file.
        /// </summary>
        public string CheckInName
        {
            get { return VDAFile.Name; }
        }

        public bool CheckedOut
        {
            get
            {
                if (VaultFileInfo == null) return false;
                return VaultFileInfo.CheckedOut;
            }
        }

        public bool IsFileCheckedOutToCurrentUser
        {
            get { return VaultFileInfo != null && VaultFileInfo.CheckedOutByLoginUser; }
        }

        public bool IsFileCheckOutToCurrentUserAndCurrentMachine
        {
            get
            {
                // Both the machine name and the check-out path must match, ignoring case. A
                // check-out by the same user from another folder does not count.
                return VaultFileInfo != null
                    && string.Compare(VaultFileInfo.CheckOutMachine, Environment.MachineName, true) == 0
                    && string.Compare(m_vda_file.FullPathName, VaultFileInfo.CheckOutSpec, true) == 0;
            }
        }

        /// <summary>
        /// FileStatus of vda file, after file is downloaded, it will be retrived according to VDAFile;
        /// or else ,it would return null if the file is not downloaded.
        /// </summary>
        public Autodesk.DataManagement.Addin.Framework.Currency.IFileStatus LocalFileStatus
        {
            get
            {
                // The status is looked up once, while connected, and then cached. A null result is
                // retried on the next read.
                if (m_file_status == null && Autodesk.DataManagement.Addin.Framework.Entry.ActiveDataController.IsConnected)
                {
                    m_file_status = VaultWrapper.GetFileStatus(m_vda_file);
                }
                return m_file_status;
            }
            set { m_file_status = value; }
        }

        /// <summary>
        /// Gets the thumbnail image
        /// </summary>
        public System.Drawing.Image Thumbnail
        {
            get
            {
                // The request is made only once, even when it yields null, so a missing thumbnail
                // is not fetched again on every paint.
                if (!m_thumbnail_requested && m_thumbnail == null)
                {
                    if (VaultFileInfo == null || !VaultFileInfo.Exists)
                    {
                        // Unvaulted files use the shell thumbnail of the local file. Vaulted ones
                        // fetch the thumbnail stored on the server and scale it to 96×96.
                        m_thumbnail = Autodesk.Pelvotor.Gui.Utilities.ThumbnailUtils.GetThumbnailAsBitmap(m_vda_file.FullPathName,
                                Autodesk.Pelvotor.Gui.Utilities.ThumbnailUtils.ThumbnailSize.MediumThumbnail, 100);
                    }
                    else 
                    {
                        Autodesk.DataManagement.Addin.Vault.RemoteFileVersion rv = VDAFileVersion as Autodesk.DataManagement.Addin.Vault.RemoteFileVersion;
                        Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.FileIteration fi = new Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.FileIteration(Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection.Connection, rv.Proxy);
                        Image vaultThumbnail = VaultWrapper.GetThumbnail(fi);
                        if (vaultThumbnail != null)
                        {
                            m_thumbnail = new Bitmap(vaultThumbnail, 96, 96);
                        }
                    }
                    m_thumbnail_requested = true;
                }
                return m_thumbnail;
            }
        }

        #endregion Properties

        #region Fields

        private string m_checkInName = string.Empty;
        private global::Connectivity.Services.Document.FileVersion m_fileVersion;
        private Autodesk.DataManagement.Addin.Framework.Currency.IFileStatus m_file_status;
        private Autodesk.DataManagement.Addin.Framework.Currency.IFile m_vda_file;
        private string m_virtualPath = string.Empty;
        private string m_pre_local_file = string.Empty;
        private bool m_thumbnail_requested;
        private Image m_thumbnail;

        #endregion Fields
    }

    /// <summary>
    /// Defines a Vault Browser folder object
    /// The folder object can be populated in two ways:
    /// 1.) From a physical folder - the local folder that maps
    ///     to a Vault server folder.
    /// 2.) From a virtual object - from the Vault server
    /// </summary>
    public class VaultFolderWrapper
    {
        // default constructor
        public VaultFolderWrapper(string localFolder, string virtualFolder)
        {
            m_physicalFolder = localFolder;
            m_virtualFolderPath = virtualFolder;
            m_files = new List<VaultFileWrapper>();
            m_children = new List<VaultFolderWrapper>();
        }

        #region Properties

        public string Name
        {
            get
            {
                // The name is the last segment of the virtual path, for example "$/Projects/A"
                // gives "A". A path made only of slashes throws here because the split result is
                // empty.
                if (!string.IsNullOrEmpty(m_virtualFolderPath))
                {
                    string[] parts = m_virtualFolderPath.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                    m_name = parts[parts.Length - 1];
                }
                return m_name;
            }
        }

        public string PhysicalFolder
        {
            get
            {
                if (string.IsNullOrEmpty(m_physicalFolder) && !string.IsNullOrEmpty(m_virtualFolderPath))
                {
                    // The local path is computed lazily from the virtual path, so an empty
                    // physical folder follows the vault mapping.
                    m_physicalFolder = Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection.ComputeLocalPath(m_virtualFolderPath);
                }
                return m_physicalFolder;
            }
            set
            {
                m_physicalFolder = value; //workspace map
            }
        }

        public string VirtualFolderPath
        {
            get { return m_virtualFolderPath; }
            set
            {
                try
                {
                    // A SOAP failure leaves IsLibrary unchanged but still stores the path.
                    Autodesk.Connectivity.WebServices.Folder folder = Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection.GetVaultFolder(value);
                    if (folder != null) m_is_library = Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection.GetVaultFolder(value).IsLib;
                }
                catch (SoapException)
                {
                }

                m_virtualFolderPath = value;
            }
        }

        public bool IsLibrary
        {
            get { return m_is_library; }
            set { m_is_library = value; }
        }

        public VaultFolderWrapper Parent
        {
            get { return m_parent; }
            set { m_parent = value; }
        }

        public List<VaultFolderWrapper> Children
        {
            get { return m_children; }
            set { m_children = value; }
        }

        public List<VaultFileWrapper> Files
        {
            get { return m_files; }
            set { m_files = value; }
        }

        #endregion Properties

        #region Methods

        private void AddFolder(VaultFolderWrapper folder)
        {
            if (folder == null)
                return;

            m_children.Add(folder);
            folder.Parent = this;
        }

        public void RemoveFile(VaultFileWrapper file)
        {
            if (file == null)
                return;

            if (m_files.Contains(file))
                m_files.Remove(file);
        }

        #endregion Methods

        #region Fields

        private string m_name = string.Empty;
        private VaultFolderWrapper m_parent;
        private List<VaultFolderWrapper> m_children;
        private List<VaultFileWrapper> m_files;
        private bool m_is_library;
        private string m_physicalFolder = string.Empty;
        private string m_virtualFolderPath = string.Empty;

        #endregion Fields
    }

    /// <summary>
    /// FileFormats 
    /// </summary>
    public class FileFormats
    {
        public string Description; // Display string in UI dropdown control
        public string Name; // Internal string for API logic to use
        public string[] Fileters;//array for all file extensions of one certain Description
        public string FiltersString;//string for all file extensions of one certain Description
        public string Suffix;

        public FileFormats(string description, string name, string filters, string suffix)
        {
            Description = description;
            Name = name;
            Suffix = suffix;
            FiltersString = filters;
            if (String.IsNullOrEmpty(filters))
                return;

            string[] filtersArray = filters.Split(';');
            if (filtersArray != null)
            {
                Fileters = new string[filtersArray.Length];
                for (int i = 0; i < filtersArray.Length; ++i)
                {
                    // Each filter keeps its extension without the dot and in lower case, for
                    // example "*.NWD" gives "nwd". An entry with no extension makes Remove throw.
                    Fileters[i] = Path.GetExtension(filtersArray[i].ToLower()).Remove(0, 1);
                }
            }
        }

        public override string ToString()
        {
            return Description;
        }

        public override bool Equals(object obj)
        {
            FileFormats ff = obj as FileFormats;
            if (ff == null)
                return false;
            // Formats compare by filter string, ignoring case, but the hash is case-sensitive.
            // Formats whose filters differ only in case can be equal yet hash differently, and a
            // null filter string throws.
            return (String.Compare(FiltersString, ff.FiltersString, true) == 0);
        }

        public override int GetHashCode()
        {
            return FiltersString.GetHashCode();
        }
    }
}
