// Vault SDK stand-in: Autodesk.DataManagement.Addin.Vault: the add-in's vault entry (options, the active
// connection and its working-folder mapping, commands), a file's vault status (FileInfo, VaultInfo),
// remote file versions, and the vault file selection service (a plain WinForms picker over the vault's
// files; Picker replaces it).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Addin.Framework.Configuration;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using WS = Autodesk.Connectivity.WebServices;

namespace Autodesk.DataManagement.Addin.Vault
{
    public static class Entry
    {
        private static readonly VaultOptions s_options = new VaultOptions();
        private static readonly ActiveConnection s_connection = new ActiveConnection();
        private static readonly Command.CommandManager s_commands = new Command.CommandManager();

        public static VaultOptions Options { get { return s_options; } }

        public static ActiveConnection ActiveConnection { get { return s_connection; } }

        public static Command.CommandManager CmdManager { get { return s_commands; } }
    }

    public class VaultOptions
    {
        public string ConfigFile { get; set; }
        public bool SupportRevision { get; set; }
        public string AssociationSource { get; set; }
        public bool DisplayStatusIcon { get; set; }
        public bool UseLargeStatusIcons { get; set; }
    }

    /// <summary>
    /// The signed-in connection (null while signed out) and the mapping between vault paths and the working
    /// folder; signed out, the working folder setting of the connection manager still maps "$".
    /// </summary>
    public class ActiveConnection
    {
        public Connection Connection { get; internal set; }

        /// <summary>The client that works on the vault: this library.</summary>
        public string ClientExecutablePath
        {
            get { return typeof(ActiveConnection).Assembly.Location; }
        }

        public void Init()
        {
        }

        private string WorkingFolder
        {
            get
            {
                if (Connection != null)
                    return Connection.WorkingFolder;
                var manager = global::Connectivity.Common.CommonApp.Instance.Services.Get<global::Connectivity.Common.Vault.VaultConnectionManager>();
                return LocalPath.Normalize(manager.WorkingFolder);
            }
        }

        public bool IsUnderWorkingFolder(string physicalPath)
        {
            return ComputeVaultPath(physicalPath) != null;
        }

        /// <summary>"$/A/B/" for the working folder's subfolder A/B ("$/" for the folder itself); null outside it.</summary>
        public string ComputeVaultPath(string physicalPath)
        {
            string wf = WorkingFolder;
            string full = LocalPath.Normalize(physicalPath);
            if (string.Compare(full, wf, StringComparison.OrdinalIgnoreCase) == 0)
                return "$/";
            if (!full.StartsWith(wf + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                return null;
            return "$/" + full.Substring(wf.Length + 1).Replace(Path.DirectorySeparatorChar, '/') + "/";
        }

        /// <summary>The local path of a vault path: "$" is the working folder.</summary>
        public string ComputeLocalPath(string vaultPath)
        {
            string rel = vaultPath == null || vaultPath.Length <= 2 ? string.Empty : vaultPath.Substring(2).Trim('/');
            return rel.Length == 0 ? WorkingFolder : Path.Combine(WorkingFolder, rel.Replace('/', Path.DirectorySeparatorChar));
        }

        /// <summary>The vault folder at the path; null when the vault has none (or no one is signed in).</summary>
        public WS.Folder GetVaultFolder(string vaultPath)
        {
            if (Connection == null || string.IsNullOrEmpty(vaultPath) || !Connection.Store.FolderExists(vaultPath))
                return null;
            return VaultInfo.FolderOf(vaultPath.TrimEnd('/'));
        }
    }

    public class VaultInfo
    {
        internal VaultInfo()
        {
        }

        internal VaultInfo(Connection connection, LocalVault.Record record, string localPath)
        {
            Exists = true;
            MasterId = record.MasterId;
            Folder = FolderOf(record.FolderPath);
            CheckedOut = record.CheckedOut;
            CheckedOutByLoginUser = connection.IsCheckedOutToMe(record);
            CheckOutMachine = record.CheckOutMachine;
            CheckOutSpec = record.CheckOutSpec;
            LatestVersion = VersionOf(record, record.Version);
            for (int v = record.Version; v >= 1; --v)
            {
                if (LocalPath.SameContent(localPath, connection.Store.ContentOf(record, v)))
                {
                    LocalVersion = VersionOf(record, v);
                    break;
                }
            }
        }

        public bool Exists { get; private set; }
        public long MasterId { get; private set; }
        public WS.Folder Folder { get; private set; }
        public bool CheckedOut { get; private set; }
        public bool CheckedOutByLoginUser { get; private set; }
        public string CheckOutMachine { get; private set; }
        /// <summary>The local path the file is checked out to.</summary>
        public string CheckOutSpec { get; private set; }
        /// <summary>The version the local copy holds; null when it holds none of them (edited, or absent).</summary>
        public global::Connectivity.Services.Document.FileVersion LocalVersion { get; private set; }
        public global::Connectivity.Services.Document.FileVersion LatestVersion { get; private set; }

        internal static WS.Folder FolderOf(string vaultFolderPath)
        {
            string name = vaultFolderPath.Substring(vaultFolderPath.LastIndexOf('/') + 1);
            return new WS.Folder { FullName = vaultFolderPath, Name = name, IsLib = false, Id = vaultFolderPath.ToLowerInvariant().GetHashCode() };
        }

        internal static global::Connectivity.Services.Document.FileVersion VersionOf(LocalVault.Record record, int version)
        {
            return new global::Connectivity.Services.Document.FileVersion
            {
                Id = record.VersionIds[version - 1],
                MasterId = record.MasterId,
                VersionNumber = version,
                Name = record.Name,
                FolderPath = record.FolderPath,
            };
        }
    }

    public class RemoteFileVersion : IRemoteFileVersion
    {
        public RemoteFileVersion(WS.File file, string folderPath)
        {
            Proxy = file;
            FolderPath = folderPath;
        }

        public WS.File Proxy { get; private set; }

        public string FolderPath { get; private set; }

        public WS.Folder Folder { get { return FolderPath == null ? null : VaultInfo.FolderOf(FolderPath); } }

        public long MasterId { get { return Proxy.MasterId; } }

        public string Name { get { return Proxy.Name; } }

        internal static RemoteFileVersion Of(LocalVault.Record record, int version)
        {
            var file = new WS.File { Id = record.VersionIds[version - 1], MasterId = record.MasterId, Name = record.Name, VerNum = version, CheckedOut = record.CheckedOut };
            return new RemoteFileVersion(file, record.FolderPath);
        }
    }

    public class FileIcon : IFileIcon
    {
        internal FileIcon(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>A local file's status in the vault, taken when it is asked for.</summary>
    public class FileInfo : IFileStatus
    {
        private FileInfo(IFile file)
        {
            File = file;
            Vault = new VaultInfo();
        }

        internal static FileInfo Of(Connection connection, IFile file)
        {
            var info = new FileInfo(file);
            var record = connection == null ? null : connection.FindLocal(file.FullPathName);
            if (record != null)
            {
                info.Vault = new VaultInfo(connection, record, file.FullPathName);
                info.LatestRemoteFile = RemoteFileVersion.Of(record, record.Version);
                info.IsLocalModified = System.IO.File.Exists(file.FullPathName)
                    && !LocalPath.SameContent(file.FullPathName, connection.Store.ContentOf(record, record.Version));
            }
            else
            {
                info.m_local_only = connection != null && System.IO.File.Exists(file.FullPathName);
            }
            return info;
        }

        private bool m_local_only;

        public IFile File { get; private set; }

        public VaultInfo Vault { get; private set; }

        public IRemoteFileVersion LatestRemoteFile { get; private set; }

        public bool Exists { get { return Vault.Exists; } }

        /// <summary>A file checked out to this user, or a local file the vault does not hold yet (it is added).</summary>
        public bool CanParticipateCheckIn { get { return Vault.Exists ? Vault.CheckedOutByLoginUser : m_local_only; } }

        public bool CanParticipateCheckOut { get { return Vault.Exists && !Vault.CheckedOut; } }

        public bool CanParticipateUndoCheckOut { get { return Vault.Exists && Vault.CheckedOutByLoginUser; } }

        /// <summary>The local copy differs from the vault's latest version.</summary>
        public bool IsLocalModified { get; private set; }

        public IRemoteFileVersion RemoteFile { get { return LatestRemoteFile; } }

        public Color TextColor { get { return Color.Black; } }

        public Font TextFont { get { return null; } }

        public IFileIcon GetIcon(List<IFileStatus> parentsStatus)
        {
            if (!Vault.Exists)
                return new FileIcon("NotInVault");
            if (Vault.CheckedOutByLoginUser)
                return new FileIcon("CheckedOutByYou");
            if (Vault.CheckedOut)
                return new FileIcon("CheckedOutBySomeoneElse");
            if (Vault.LocalVersion == null)
                return new FileIcon(System.IO.File.Exists(File.FullPathName) ? "LocalEdits" : "NotDownloaded");
            return new FileIcon(Vault.LocalVersion.Id == Vault.LatestVersion.Id ? "UpToDate" : "OutOfDate");
        }
    }

    /// <summary>
    /// Lets the user pick files of the vault (their local paths in the working folder and their versions) and
    /// one of the action buttons. Select shows a plain WinForms picker; Picker, when set, picks instead.
    /// </summary>
    public class SelectVaultFileService
    {
        public class SelectFileOptions
        {
            public enum Actions
            {
                None,
                Check_Out,
                Check_Out_View,
            }

            public bool IsLatest { get; set; }
            public bool ReleasedBiased { get; set; }
            public Actions Action { get; set; }
        }

        public class SelectFileResult
        {
            public Tuple<IList<IFile>, IList<IRemoteFileVersion>> FileList { get; set; }
            public SelectFileOptions Options { get; set; }
        }

        public class SelectFileSettings
        {
            public class ActionButtonOption
            {
                public ActionButtonOption(string text, SelectFileOptions.Actions action)
                {
                    Text = text;
                    Action = action;
                }

                public string Text { get; private set; }
                public SelectFileOptions.Actions Action { get; private set; }
                public Func<SelectFileOptions, SelectFileResult, bool> IsEnabled { get; set; }
            }

            public bool ActionButtonNavigatesContainers { get; set; }
            public List<ActionButtonOption> ActionButtonOptions { get; set; }
            public ActionButtonOption DefaultActionButton { get; set; }
            public List<FileType> FileTypeFilters { get; set; }
            public string ActionButtonText { get; set; }
            public bool AllowMultiSelect { get; set; }
            public bool IsItemSelectable { get; set; }
            public string DialogCaption { get; set; }
            public string PersistenceKey { get; set; }
            public string InitialBrowserLocation { get; set; }
        }

        public class PreferenceStore
        {
            public T Get<T>(string category, string name, T defaultValue)
            {
                return Client.Framework.Forms.Library.ApplicationPreferences.Get(category, name, defaultValue);
            }

            public void Set<T>(string category, string name, T value)
            {
                Client.Framework.Forms.Library.ApplicationPreferences.Set(category, name, value);
            }
        }

        public class SystemOptionsSet
        {
            public PreferenceStore Preferences { get; } = new PreferenceStore();
        }

        private readonly SelectFileOptions m_options;

        public SelectVaultFileService(object owner, SelectFileOptions options, SelectFileSettings settings)
        {
            m_options = options ?? new SelectFileOptions();
            Settings = settings ?? new SelectFileSettings();
            SystemOptions = new SystemOptionsSet();
        }

        /// <summary>Picks instead of the dialog (returns what Select returns); null: the dialog.</summary>
        public static Func<SelectVaultFileService, bool> Picker { get; set; }

        public SelectFileSettings Settings { get; private set; }

        public SystemOptionsSet SystemOptions { get; private set; }

        public List<FileType> SupportedFileTypes { get; set; }

        /// <summary>The chosen files and action; null until a choice was made.</summary>
        public SelectFileResult Result { get; private set; }

        /// <summary>The vault paths of the vault's files ("$/Folder/name.ext"); empty when no one is signed in.</summary>
        public IList<string> VaultFiles
        {
            get
            {
                var c = Entry.ActiveConnection.Connection;
                return c == null ? new List<string>() : c.Store.Files().Select(r => r.VaultPath).ToList();
            }
        }

        /// <summary>False when the user cancels, or no one is signed in.</summary>
        public bool Select()
        {
            if (Entry.ActiveConnection.Connection == null)
                return false;
            return (Picker ?? ShowPicker)(this);
        }

        /// <summary>
        /// Chooses the vault files and the button (null: the default one): false, and no result, when a file is
        /// not in the vault or the button is not enabled for them.
        /// </summary>
        public bool Choose(IEnumerable<string> vaultPaths, SelectFileSettings.ActionButtonOption button)
        {
            Result = null;
            var c = Entry.ActiveConnection.Connection;
            if (c == null)
                return false;
            var files = new List<IFile>();
            var versions = new List<IRemoteFileVersion>();
            foreach (string path in vaultPaths)
            {
                var record = c.Store.Find(path);
                if (record == null)
                    return false;
                files.Add(new Framework.Services.File(c.ToLocal(record.VaultPath)));
                versions.Add(RemoteFileVersion.Of(record, record.Version));
            }
            if (files.Count == 0)
                return false;
            button = button ?? Settings.DefaultActionButton;
            var options = new SelectFileOptions { IsLatest = m_options.IsLatest, ReleasedBiased = m_options.ReleasedBiased, Action = button != null ? button.Action : m_options.Action };
            var result = new SelectFileResult { FileList = Tuple.Create<IList<IFile>, IList<IRemoteFileVersion>>(files, versions), Options = options };
            if (button != null && button.IsEnabled != null && !button.IsEnabled(options, result))
                return false;
            Result = result;
            string first = vaultPaths.First();
            SystemOptions.Preferences.Set("SelectEntityDlg." + Settings.PersistenceKey, "Location", first.Substring(0, first.LastIndexOf('/')));
            return true;
        }

        private static bool ShowPicker(SelectVaultFileService service)
        {
            using (var form = new Form())
            {
                form.Text = service.Settings.DialogCaption;
                form.Size = new Size(480, 360);
                form.StartPosition = FormStartPosition.CenterScreen;
                var list = new ListBox { Dock = DockStyle.Fill, SelectionMode = service.Settings.AllowMultiSelect ? SelectionMode.MultiExtended : SelectionMode.One };
                foreach (string path in service.VaultFiles)
                    list.Items.Add(path);
                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                buttons.Controls.Add(cancel);
                var options = service.Settings.ActionButtonOptions ?? new List<SelectFileSettings.ActionButtonOption> { null };
                foreach (var option in options)
                {
                    var chosen = option;
                    var button = new Button { Text = option != null ? option.Text : service.Settings.ActionButtonText, AutoSize = true };
                    button.Click += (s, e) =>
                    {
                        if (service.Choose(list.SelectedItems.Cast<string>().ToList(), chosen))
                            form.DialogResult = DialogResult.OK;
                    };
                    buttons.Controls.Add(button);
                }
                form.Controls.Add(list);
                form.Controls.Add(buttons);
                form.CancelButton = cancel;
                return form.ShowDialog() == DialogResult.OK;
            }
        }
    }
}

namespace Autodesk.DataManagement.Addin.Vault.Command
{
    public enum Id
    {
        GoToClient,
        ChangeState,
    }

    public abstract class VaultCommand
    {
        public abstract void Execute(object context);
    }

    /// <summary>The vault client's commands: the local vault has no client program and no life cycles, so there are none.</summary>
    public class CommandManager
    {
        public VaultCommand Get(Id id)
        {
            return null;
        }
    }

    public enum Prompts
    {
        SyncWithRemoteSite,
        DownloadConfirmReplaceCheckedOut,
        DownloadConfirmReplaceLocalEdits,
    }

    /// <summary>
    /// Answers the download's questions. A prompt to the user is a plain stand-in: it answers no (the
    /// local file is kept); read-only local copies (the vault's own) are replaced without asking.
    /// </summary>
    public class DownloadDataProvider
    {
        protected bool GetPromptAnswer(Prompts prompt, string fileName)
        {
            return false;
        }

        protected bool CanOverwriteOlder(IFile file)
        {
            return true;
        }

        protected bool CanOverwriteUnsaved(IFile file)
        {
            return false;
        }
    }
}
