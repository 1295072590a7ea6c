using System;
using System.IO;
using System.Drawing;
using System.Net;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Connectivity.WebServices;

using Autodesk.DataManagement.Addin.Vault;
using Autodesk.DataManagement.Addin.Vault.Command;
using Autodesk.DataManagement.Addin.Framework;
using Autodesk.DataManagement.Addin.Vault.Services;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Workflow;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.Pelvotor.VaultPlugin.Application;
using System.Web.Services.Protocols;
using System.Linq;
using Autodesk.DataManagement.Client.Framework;
using FileInfo = Autodesk.DataManagement.Addin.Vault.FileInfo;


namespace Autodesk.Pelvotor.VaultPlugin.Framework
{
    /// <summary>
    /// Static helpers shared by the add-in's commands. All state lives in static fields, so cached
    /// values are shared across every caller for the lifetime of the process.
    /// </summary>
    public class VaultUtils
    {

        #region Internal Properties

        static string _sVaultWorkingFolder;
        static List<FileFormats> m_all_supported_formats;

        public static string VaultWorkingFolder
        {
            get
            {
                // The working folder is resolved lazily from the server root "$" and cached. An
                // empty or null value triggers a fresh lookup on the next read, so assigning null
                // or an empty string forces a refresh.
                if (string.IsNullOrEmpty(_sVaultWorkingFolder))
                {
                    _sVaultWorkingFolder = VaultWrapper.RetrivePhysicalPath("$");
                }
                return _sVaultWorkingFolder;
            }
            set
            {
                //set the vault "favorite folder" cached to update the latest one
                _sVaultWorkingFolder = value;
            }
        }

        #endregion

        #region Constants

        public const string AllFilesFilter = "*.*";
       
        #endregion

        /// <summary>
        /// Built once on first access and then reused. Plugins loaded after that first call will
        /// not appear in the list.
        /// </summary>
        public static List<FileFormats> AllSupportedFormats
        {
            get
            {
                if (m_all_supported_formats == null)
                {
                    GetAllSupportedFormats();
                }
                return m_all_supported_formats;
            }
        }

        /// <summary>
        /// get all support formats
        /// </summary>
        private static void GetAllSupportedFormats()
        {
            // Walks every registered plugin and keeps only file plugins that can import and that
            // report a description, filter and suffix. A plugin missing any of these would give an
            // unusable dialog filter entry.
            int num_lcfgio_plugins = Autodesk.Pelvotor.Api.Interop.LcOpDB.GetNumPlugins();

            m_all_supported_formats = new List<FileFormats>();

            for (int i = 0; i < num_lcfgio_plugins; ++i)
            {
                Autodesk.Pelvotor.Api.Interop.LcOpPlugin plugin = Autodesk.Pelvotor.Api.Interop.LcOpDB.GetPlugin(i);

                if (plugin.IsFilePlugin())
                {
                    Autodesk.Pelvotor.Api.Interop.LcOpFilePlugin file_plugin = plugin as Autodesk.Pelvotor.Api.Interop.LcOpFilePlugin;
                    string description;
                    string name;
                    string filter;
                    string suffix;               
                    file_plugin.GetFormatDescription(out description);
                    file_plugin.GetFormatName(out name);
                    file_plugin.GetFormatFilter(out filter);
                    file_plugin.GetFormatSuffix(out suffix);
                    if (!string.IsNullOrEmpty(description) && !string.IsNullOrEmpty(filter) && !string.IsNullOrEmpty(suffix) && ((plugin.GetCapBits() & Autodesk.Pelvotor.Api.Interop.LcOpPlugin.LcPluginCapBits.eCanImport) != 0))
                    {
                        FileFormats file_format = new FileFormats(description, name, filter, suffix);
                        m_all_supported_formats.Add(file_format);
                    }
                }
            }

            // The combined native-format entry is only offered when all three native read
            // permissions pass. Otherwise the list would advertise formats that cannot be opened.
            if (global::PelvoTor.clr.LcOpSecurity.Check("nwd_read")
                && global::PelvoTor.clr.LcOpSecurity.Check("nwf_read")
                && global::PelvoTor.clr.LcOpSecurity.Check("nwc_read"))
            {
                string all_lorravex_filter = global::PelvoTor.clr.LcUResource.FindString("odview_lorravex_file_filter_description");
                string nwd = "*.nwd;*.nwf;*.nwc";
                m_all_supported_formats.Add(new FileFormats(all_lorravex_filter, "All Pelvotor Files", nwd, nwd));
            }
      
            string more_filter = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("VaultPlugin_AllFilesFilter");
            // This catch-all entry always comes last and has a null filter and suffix. Consumers
            // must treat null as "no restriction" rather than dereference it.
            m_all_supported_formats.Add(new FileFormats(more_filter, "All Files", null, null));
        }


        /// <summary>
        /// functions to handles the folder paths. If the specified physical path is pointing to the Vault working folder or one 
        /// of its sub folders, a container will be created (if needed) that is equivalent in the Vault Explorer. 
        /// </summary>
        /// <param name="physicalFolder"> the physical path that could be in the vault working folder. </param>
        /// <returns> the constructed container path. </returns>
        public static string PreserveLocationsInWorkingFolder(string physicalFolder)
        {
            string containerPath = null;
            bool bPerserveLocations = Autodesk.DataManagement.Client.Framework.Forms.Library.ApplicationPreferences.Get("CheckInDialog", "PerserveLocations", true);

            // Verify that preserving locations are enabled and we are not selecting subfolders in the desktop
            bool fIsUnderWF = Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection.IsUnderWorkingFolder(physicalFolder);
            // Returns null when preserving locations is switched off or the folder lies outside
            // the working folder. Callers must handle null as "no container".
            if (bPerserveLocations && fIsUnderWF)
            {
                containerPath = DataManagement.Addin.Vault.Entry.ActiveConnection.ComputeVaultPath(physicalFolder);
                // Strips one trailing slash so the result can be joined with "/" without doubling
                // it, for example "$/Designs/" becomes "$/Designs".
                if (containerPath.EndsWith("/"))
                        containerPath = containerPath.Remove(containerPath.Length - 1, 1);
            }
            return containerPath;
        }

        /// <summary>
        /// Case-insensitive comparison after normalising separators. For example "C:/Work/A/" and
        /// "c:\work\a" compare equal. Only one pass of collapsing "\\" is made, so a run of three
        /// or more backslashes is not fully reduced. A null argument throws.
        /// </summary>
        public static bool CompareLocalPath(string localPathA, string localPathB)
        {
            localPathA = localPathA.Replace('/', '\\');
            localPathB = localPathB.Replace('/', '\\');
            localPathA = localPathA.Replace("\\\\", "\\");
            localPathB = localPathB.Replace("\\\\", "\\");
            if (localPathA.EndsWith("\\"))
                localPathA = localPathA.Remove(localPathA.Length - 1, 1);
            if (localPathB.EndsWith("\\"))
                localPathB = localPathB.Remove(localPathB.Length - 1, 1);
            return String.Compare(localPathA, localPathB, true) == 0;
        }

        /// <summary>
        /// Get a virtual folder path from a group of folders.
        /// </summary>
        /// <param name="parentFileFolder">the parent file's folder path</param>
        /// <param name="childFileFolder">the child file's folder path</param>
        /// <param name="rootParentFolder">the root parent folder</param>
        /// <returns>file virtual folder path</returns>
        public static string GetVirtualFolderPath(string parentFileFolder, string childFileFolder, string rootParentFolder)
        {
            // Assumes childFileFolder begins with parentFileFolder and is at least as long.
            // Otherwise Substring throws.
            string relativeDelta = childFileFolder.Substring(parentFileFolder.Length, childFileFolder.Length - parentFileFolder.Length);
            string[] folders = relativeDelta.Split('\\');

            string tempVirtualFolderPath = rootParentFolder;
            // Empty segments are skipped so that leading or doubled separators do not produce
            // "//". For example, a parent of "C:\W", a child of "C:\W\a\b" and a root of "$/P"
            // give "$/P/a/b".
            foreach (string str in folders)
            {
                if (!string.IsNullOrEmpty(str))
                {
                    tempVirtualFolderPath = tempVirtualFolderPath + "/" + str;
                }
            }

            return tempVirtualFolderPath;
        }

 

       /// <summary>
       /// determines if the given path is in the vault working folder or one of its subfoder.
       /// </summary>
       /// <param name="path"> the path to be checked is whether in the vault working folder or not.</param>
       /// <param name="vaultWorkingFolder">outputs the current vault working folder. </param>
       /// <returns> true if the path is in the vault working folder or one of its subfolders, false otherwise. </returns>
        public static bool IsFolderInVaultWorkingFolder(ref string path, out string vaultWorkingFolder)
        {
            vaultWorkingFolder = VaultWorkingFolder;
            
            // Both paths get a trailing separator before the search, so "C:\WF2" is not treated as
            // lying inside "C:\WF". The caller's path argument is modified through ref.
            CombinePathWithSeperator(ref vaultWorkingFolder, @"\");
            CombinePathWithSeperator(ref path, @"\");

            // This is a prefix test. Only a match at the start of path counts, and
            // the comparison ignores case.
            int index = path.IndexOf(vaultWorkingFolder, 0, StringComparison.OrdinalIgnoreCase);
            if (index == 0) //if path lies in the vault working folder
            {
                return true;
            }

            return false;
        }

        public static void ShowVaultServerException(SoapException exception)
        {
            string errorMessage = VaultWrapper.GetSoapExceptionErrorMessage(exception);
            // The warning is suppressed when the parser yields no message. The extension-exception
            // variant below shows its message without this check.
            if (!string.IsNullOrEmpty(errorMessage))
            {
                    NWMessageBox.Show(errorMessage, NWMessageBox.Icon.Warning);
            }
        }

        public static void ShowVaultExtensionException(Connectivity.Extensibility.Framework.ExtensionException exception)
        {
            string errorMessage = DataManagement.Client.Framework.Library.ExceptionParser.GetMessage(exception);
            NWMessageBox.Show(errorMessage, NWMessageBox.Icon.Warning);
        }

        public static bool IsFileInNetworkPath(string fullFileName)
        {
            // Any path beginning with a backslash counts, which includes UNC paths such as
            // "\\server\share".
            return fullFileName.StartsWith(@"\");
        }

        public static void CombinePathWithSeperator(ref string path, string separatorChar)
        {
            // Appends the separator only if it is not already present, which makes repeated calls
            // harmless.
            if (!path.EndsWith(separatorChar))
            {
                path += separatorChar;
            }
        }
       
        /// <summary>
        /// determines if the two Vault pathes of the folder or the file correspond with two locations that are
        /// logically equal (ignoring of course the case) or not, or for instance B is a subfolder of 'A'.
        /// </summary>
        /// <param name="pathA"> Vault file or folder short path. </param>
        /// <param name="pathB"> Vault file or folder short path. </param>
        /// <returns> true of false </returns>
        static private bool VirtualPathIsEqualOrSubfolder(string pathA, string pathB)
        {
            // An empty path never matches, not even another empty path.
            if (string.IsNullOrEmpty(pathA) || string.IsNullOrEmpty(pathB))
            {
                return false;
            }

            //Strip off trailing slashes
            string strPathA = pathA.TrimEnd(System.IO.Path.AltDirectorySeparatorChar);
            string strPathB = pathB.TrimEnd(System.IO.Path.AltDirectorySeparatorChar);

            if (strPathA.StartsWith(strPathB, /*ignoreCase*/true, null)) //logically equal or pathA is a subfolder of pathB
            {
                if (strPathA.Length == strPathB.Length)
                {
                    return true; //logically equal
                }
                else if (strPathA[strPathB.Length] == System.IO.Path.AltDirectorySeparatorChar)
                {
                    return true; //pathA is a subfolder of pathB
                }
            }

            return false;
        }

        /// <summary>
        /// Reuses an existing context document found by master id and refreshes its local location
        /// and server folder. Only when none exists, by id or by full local path, is a new document
        /// created and registered.
        /// </summary>
        static VaultDocument GetVaultDocument(RemoteFileVersion fileVersion, string fileName, string virtualFolder)
        {
            //current document's local path
            var localPath = Autodesk.DataManagement.Addin.Framework.Entry.ActiveDataController.ComputeLocalPath(fileVersion);
            IFile vdaFile = new DataManagement.Addin.Framework.Services.File(Path.Combine(localPath, fileName));

            //Check if the file is already present in our framework context, in this case we just skip it               
            VaultDocument document = VaultPluginApplication.Instance.FrameworkContext.GetDocumentByMaterId(Convert.ToInt64(fileVersion.MasterId));
            if (document != null) //if it is there
            {
                //Update Vault details
                document.File.VDAFile = vdaFile;
                document.Workspace.VirtualFolderPath = virtualFolder;
                document.Workspace.PhysicalFolder = vdaFile.Path;
                if (fileVersion.Folder != null)
                {
                    document.Workspace.IsLibrary = fileVersion.Folder.IsLib;
                }

                // Writes the refreshed document back so the context holds the updated workspace
                // details.
                VaultPluginApplication.Instance.FrameworkContext.SetVaultDocument(document);

                return document;
            }

            //Check if problem with short path
            document = VaultPluginApplication.Instance.FrameworkContext.GetDocument(vdaFile.FullPathName, false);
            if (document == null)
            {
                //Build Vault wrappers
                VaultFileWrapper file = new VaultFileWrapper(vdaFile);
                VaultFolderWrapper folder = new VaultFolderWrapper(vdaFile.Path, virtualFolder);
                document = new VaultDocument(file, folder);

                //Add it to the context
                VaultPluginApplication.Instance.FrameworkContext.AddDocument(document, fileVersion);
            }

            return document;
        }

       
        /// <summary>
        /// update a document or more documents.
        /// </summary>
        /// <param name="mainDocument">one document to be updated</param>
        /// <param name="updateDependencies">do update its denpenencies.</param>
        public static void UpdateVaultDocument(VaultDocument mainDocument, bool updateDependencies)
        {
            VaultPluginApplication.Instance.FrameworkContext.UpdateVaultDocumentWithVaultServer(mainDocument);
 
            if (updateDependencies)
            {
                foreach (VaultDocument doc in mainDocument.Dependencies) //update all its dependencies if necessary
                {
                    UpdateVaultDocument(doc, updateDependencies);
                }
            }
        }

        /// <summary>
        /// Update Document Dependencies, fetched from Vault Server.
        /// </summary>
        /// <param name="parents">parents are the file associated with the documents without Document objects.</param>
        public static void UpdateDocumentDependenciesFromVaultServer(IList<IFile> parents)
        {
            if (parents == null || parents.Count == 0)
            {
                return;
            }

            List<long> masterids = new List<long>();
            List<FileInfo> parent_fileinfos = new List<FileInfo>();
            int count = 0;
            foreach (var vdafile in parents) //get the master file iteration ids list
            {
                var folderInfo = VaultWrapper.GetFileStatus(vdafile) as FileInfo;
                // Files that do not exist on the server are skipped. The server query below uses
                // the latest version ids, despite the list being named masterids. The count
                // variable is never read.
                if (folderInfo.Vault.Exists)
                {
                    masterids.Add(folderInfo.Vault.LatestVersion.Id);
                    parent_fileinfos.Add(folderInfo);
                    count++;
                }
            }

            try
            {
                FileAssocArray[] fileAssocArrays = global::Connectivity.Proxies.Document.DocumentServiceMethods.Instance.GetFileAssociationsByIds(
                    Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection.Connection, 
                    masterids.ToArray(),
                    global::Connectivity.Proxies.Document.AssociationRelationEnum.kAssociationBoth, true, false);

                foreach (var fileAssocArray in fileAssocArrays)
                {
                    // A null association list is treated as empty.
                    int N = fileAssocArray.FileAssocs == null ? 0 : fileAssocArray.FileAssocs.Length;
                    if (N > 0)
                    {
                        List<long> parent_mids = new List<long>();
                        List<long> topfolder_mids = new List<long>();
                        foreach (var file_assoc in fileAssocArray.FileAssocs)
                        {
                            parent_mids.Add(file_assoc.ParFile.MasterId);
                            topfolder_mids.Add(file_assoc.CldFile.MasterId);
                        }

                        // Folder lookups are done in two batches, one for parents and one for
                        // children. Each result is read at the same index as its association and
                        // only its first folder is used, so the results are assumed to line up one
                        // for one.
                        var folderArrays = global::Connectivity.Proxies.Document.DocumentServiceMethods.Instance.GetFoldersByFileMasterIds(
                                    Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection.Connection, 
                                    parent_mids.ToArray());

                        var child_folderArrays = global::Connectivity.Proxies.Document.DocumentServiceMethods.Instance.GetFoldersByFileMasterIds(
                                    Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection.Connection,
                                    topfolder_mids.ToArray());
                        int index = 0;
                        List<string> parent_ids = new List<string>();
                        foreach (var file_assoc in fileAssocArray.FileAssocs)
                        {
                            BuildDocumentDependency(file_assoc, folderArrays[index].Folders[0].FullName,child_folderArrays[index].Folders[0].FullName, ref parent_ids);
                            index++;
                        }
                    }
                }
            }
            catch (SoapException) { }
            catch (WebException) { }
        }

        /// <summary>
        /// Walks up the Parent chain from parent_doc and reports whether child_doc already appears
        /// in it, including parent_doc itself.
        /// </summary>
        static bool IsParentContain(VaultDocument parent_doc, VaultDocument child_doc)
        {
            for (VaultDocument parent = parent_doc; parent != null; parent = parent.Parent)
            {
                if (parent.Equals(child_doc))
                {
                    return true;
                }
            }
            return false;
        }

        static void BuildDocumentDependency(FileAssoc file_assoc, string parentFolder, string childFolder, ref List<string> parentIds)
        {
            //parent
            RemoteFileVersion parFileVersion = new RemoteFileVersion(file_assoc.ParFile, parentFolder);
            //child
            RemoteFileVersion cldFIleVersion = new RemoteFileVersion(file_assoc.CldFile, childFolder);
            VaultDocument parent_doc = GetVaultDocument(parFileVersion, file_assoc.ParFile.Name, parentFolder);
            VaultDocument cld_doc = GetVaultDocument(cldFIleVersion, file_assoc.CldFile.Name, childFolder);
            // Skips duplicates and any link that would make a document its own ancestor, which
            // keeps the dependency graph a tree.
            if (!parent_doc.Dependencies.Contains(cld_doc) && !IsParentContain(parent_doc, cld_doc))
            {
                parent_doc.Dependencies.Add(cld_doc);
                // Each child keeps a single Parent. When the child is reached again from another
                // parent through this path, the later parent overwrites the earlier one.
                cld_doc.Parent = parent_doc;
            }
        }

        public static void HandleVaultException(Exception ex)
        {
            // Only these exception types are reported to the user. Any other exception is silently
            // ignored here.
            if (ex is SoapException || ex is WebException || ex is Autodesk.Connectivity.Extensibility.Framework.ExtensionException || ex is IOException)
            {
                string error_msg = DataManagement.Client.Framework.Library.ExceptionParser.GetMessage(ex);
                if (!string.IsNullOrEmpty(error_msg))
                {
                    Autodesk.Pelvotor.Gui.NWMessageBox.Show(error_msg, Autodesk.Pelvotor.Gui.NWMessageBox.Icon.Warning);
                }
            }
        }

        public static Result DownloadFilesFromVault(VaultDocument document, DownloadDataProvider dataProvider, DownloadOptions.Actions downloadAction)
        {
            if (!document.IsVaulted)
            {
                // A document that is not under server control is not downloaded and gets a failed
                // result.
                return new Result(false);
            }

            //Create download workflow
            var fileInfo = document.File.LocalFileStatus as FileInfo;
            IRemoteFileVersion fileVersion = fileInfo.LatestRemoteFile;
            IFile vdaFile = new DataManagement.Addin.Framework.Services.File(Autodesk.DataManagement.Addin.Framework.Entry.ActiveDataController.ComputeLocalPath(fileVersion));
            Autodesk.DataManagement.Addin.Framework.Currency.Workflow download = new Autodesk.DataManagement.Addin.Workflow.Download();

            List<IFile> fileList = new List<IFile>();
            List<IRemoteFileVersion> remoteFileVersionList = new List<IRemoteFileVersion>();
            fileList.Add(vdaFile);
            remoteFileVersionList.Add(fileVersion);
            dataProvider.FileList = new Tuple<IList<IFile>, IList<IRemoteFileVersion>>(fileList, remoteFileVersionList);
            // The download always fetches the latest version, whatever version is held locally.
            dataProvider.Options = new DownloadOptions() { Action = downloadAction, IsLatest = true};
            download.DataProvider = dataProvider;

            //current document currently holding the file need to be free to allow downloading
            Pelvotor.Api.Application.ActiveDocument.TryCloseFileHandles();

            Result result = download.Execute(null);

            if (result.Succeeded)
            {
                //update document based on the current downloaded file
                List<IFile> parents = new List<IFile>();
                parents.Add(document.File.VDAFile);
                VaultUtils.UpdateDocumentDependenciesFromVaultServer(parents);
            }

            return result;
        }
        /// <summary>
        /// Returns a case-sensitive, culture-sensitive prefix predicate. A null input string throws
        /// when the predicate is invoked.
        /// </summary>
        public static Func<string, bool> StartsWith(string lookfor)
        {
            return delegate(string s)
                        {
                            return s.StartsWith(lookfor);
                        };
        }

    }

    /// <summary>
    /// Download data provider that asks the user before local copies of files are overwritten.
    /// </summary>
    public class DownloadDataProvider : Autodesk.DataManagement.Addin.Vault.Command.DownloadDataProvider, IDownloadDataProvider, IDataProvider
    {
        #region IDataProvider 成员

        /// <summary>
        /// Determines whether to download the requested file from remote (Server type sites only). 
        /// </summary>
        /// <param name="file">Declares local file</param>
        /// <returns>if true, download the requested file from remote </returns>
        public bool CanDownloadFromRemoteServer(IFile file)
        {
            // Each answer is obtained through the base class prompt, identified by file name only,
            // not by full path.
            return base.GetPromptAnswer(Prompts.SyncWithRemoteSite, Path.GetFileName(file.FullPathName));
        }

        /// <summary>
        /// Determines whether to overwrite any checked out local file with downloaded copy. 
        /// </summary>
        /// <param name="file">file to be overwritten</param>
        /// <returns> If true, overwrite the checked out local file with downloaded copy.</returns>
        public virtual bool CanOverwriteCheckedOutFiles(IFile file)
        {
            return base.GetPromptAnswer(Prompts.DownloadConfirmReplaceCheckedOut, Path.GetFileName(file.FullPathName));
        }

        #endregion

        #region IDownloadDataProvider 成员

        /// <summary>
        /// Determines whether to overwrite the local files that may have had new changes (check outs or edits), such as the case of selecting a folder supporing a recusive download behavior. 
        /// </summary>
        /// <param name="file"> file to be overwritten</param>
        /// <returns> if true, overwrite the local files.</returns>
        bool IDownloadDataProvider.CanOverwriteNewerFiles(IFile file)
        {
            return base.GetPromptAnswer(Prompts.DownloadConfirmReplaceLocalEdits, Path.GetFileName(file.FullPathName));
        }

        /// <summary>
        /// Determines whether to overwrite the local copy of any older files, such as files that are read-only. 
        /// </summary>
        /// <param name="file">file to be overwritten</param>
        /// <returns>if true, overwrite the local copy</returns>
        public bool CanOverwriteOlderFiles(IFile file)
        {
            return CanOverwriteOlder(file);
        }

        /// <summary>
        /// Determines whether to overwrite the local file for any unsaved edits.
        /// </summary>
        /// <param name="file">file to be overwritten</param>
        /// <returns>if true, overwrite the local file</returns>
        public bool CanOverwriteUnsavedFiles(IFile file)
        {
            return CanOverwriteUnsaved(file);
        }

        /// <summary>
        /// the files to be downloaded
        /// </summary>
        public Tuple<IList<IFile>, IList<IRemoteFileVersion>> FileList { get; set; }

        /// <summary>
        /// downloading is recursive or not
        /// </summary>
        public DownloadOptions Options { get; set; }

        #endregion
    }
  
   
    /// <summary>
    /// Overwrites checked-out local copies without prompting, since undoing a checkout is expected
    /// to replace them. Other prompts are still asked.
    /// </summary>
    public class UndoCheckOutDataProvider : DownloadDataProvider
    {
      
        #region Overrides

        public override bool CanOverwriteCheckedOutFiles(IFile file)
        {
            return true;
        }

        #endregion
    }

   
    public enum CommandSource
    {
        ActiveDocument,
        SelectedDocument,
    }
}
