// Vault SDK stand-in: Autodesk.DataManagement.Addin.Workflow (the download workflow: vault versions to
// their local paths, checking out first when asked; copies not checked out to the user are read-only)
// and Autodesk.DataManagement.Addin.UI.UIServices (the help handler of the client's dialogs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Services.Protocols;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;

namespace Autodesk.DataManagement.Addin.Workflow
{
    public static class Entry
    {
        public static bool Started { get; private set; }

        public static void Startup(bool interactive)
        {
            Started = true;
        }
    }

    public class DownloadOptions
    {
        /// <summary>None and ActionDownload download; ActionNone only reads the statuses; Check_Out checks out, then downloads.</summary>
        public enum Actions
        {
            None,
            ActionNone,
            ActionDownload,
            Check_Out,
        }

        public Actions Action { get; set; }

        /// <summary>The latest version; else the version the file list names.</summary>
        public bool IsLatest { get; set; }
    }

    public interface IDownloadDataProvider : IDataProvider
    {
        bool CanOverwriteNewerFiles(IFile file);
        bool CanOverwriteOlderFiles(IFile file);
        bool CanOverwriteUnsavedFiles(IFile file);
        Tuple<IList<IFile>, IList<IRemoteFileVersion>> FileList { get; set; }
        DownloadOptions Options { get; set; }
    }

    public class Download : Framework.Currency.Workflow
    {
        /// <summary>
        /// Each file of the provider's list gets its version (a list entry naming the file's local folder gets
        /// the file in it). A local copy that differs is replaced only when the provider agrees: a read-only (older) one,
        /// one checked out to the user, or one with local edits each ask their own question.
        /// </summary>
        public override Result Execute(object context)
        {
            var provider = DataProvider as IDownloadDataProvider;
            var connection = Vault.Entry.ActiveConnection.Connection;
            if (provider == null || provider.FileList == null || connection == null)
                return new Result(ExitCode.Failure, connection == null ? new System.Net.WebException("Not signed in to a vault.") : null);
            var options = provider.Options ?? new DownloadOptions { IsLatest = true };
            var processed = new List<IFileStatus>();
            try
            {
                for (int i = 0; i < provider.FileList.Item1.Count; ++i)
                {
                    IFile file = provider.FileList.Item1[i];
                    var version = provider.FileList.Item2 != null && i < provider.FileList.Item2.Count ? provider.FileList.Item2[i] as Vault.RemoteFileVersion : null;
                    var record = version != null ? connection.Store.FindByMasterId(version.MasterId) : connection.FindLocal(file.FullPathName);
                    if (record == null)
                        throw new SoapException(file.Name + " is not in the vault.", new System.Xml.XmlQualifiedName("1013"));
                    // A list entry may name the local folder of the file rather than the file.
                    string local = LocalPath.Same(file.FullPathName, connection.ToLocal(record.FolderPath)) ? Path.Combine(file.FullPathName, record.Name) : file.FullPathName;
                    IFile target = new Framework.Services.File(local);
                    bool wasCheckedOutToMe = connection.IsCheckedOutToMe(record) && LocalPath.Same(record.CheckOutSpec ?? string.Empty, local);
                    if (options.Action == DownloadOptions.Actions.Check_Out)
                        connection.Store.CheckOut(record, connection.UserName, Environment.MachineName, LocalPath.Normalize(local));
                    if (options.Action != DownloadOptions.Actions.ActionNone)
                    {
                        int versionNumber = options.IsLatest || version == null ? record.Version : version.Proxy.VerNum;
                        string source = connection.Store.ContentOf(record, versionNumber);
                        bool replace = true;
                        if (File.Exists(local) && !LocalPath.SameContent(local, source))
                        {
                            if (new FileInfo(local).IsReadOnly)
                                replace = provider.CanOverwriteOlderFiles(target);
                            else if (wasCheckedOutToMe)
                                replace = provider.CanOverwriteCheckedOutFiles(target);
                            else
                                replace = provider.CanOverwriteNewerFiles(target);
                        }
                        if (replace)
                            CopyToLocal(source, local);
                        bool checkedOut = connection.IsCheckedOutToMe(connection.Store.Find(record.VaultPath));
                        new FileInfo(local).IsReadOnly = !checkedOut;
                    }
                    processed.Add(Vault.FileInfo.Of(connection, target));
                }
            }
            catch (SoapException e)
            {
                return new Result(ExitCode.Failure, e) { ProcessedFiles = processed };
            }
            catch (IOException e)
            {
                return new Result(ExitCode.Failure, e) { ProcessedFiles = processed };
            }
            return new Result(ExitCode.Success, null) { ProcessedFiles = processed };
        }

        internal static void CopyToLocal(string source, string local)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(local));
            if (File.Exists(local))
                File.SetAttributes(local, FileAttributes.Normal);
            File.Copy(source, local, true);
        }
    }
}

namespace Autodesk.DataManagement.Addin.UI
{
    public static class UIServices
    {
        /// <summary>Asked for help on a keyword of the client's dialogs (sender, keyword); none at first.</summary>
        public static EventHandler<string> HelpHandler;
    }
}
