// Vault SDK stand-in: Autodesk.DataManagement.Addin.Framework (the add-in framework's entry and its data
// controller: connection state, file status, check out / undo / check in / add over the local vault),
// its Currency types (files, statuses, results, workflows), Services.File and Configuration.FileType.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Web.Services.Protocols;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;

namespace Autodesk.DataManagement.Addin.Framework
{
    public static class Entry
    {
        private static readonly DataController s_controller = new DataController();

        public static string ProductName { get; private set; }

        public static void Init(string productName)
        {
            ProductName = productName;
        }

        public static DataController ActiveDataController { get { return s_controller; } }
    }

    public class DataController
    {
        private static Connection Connection { get { return Vault.Entry.ActiveConnection.Connection; } }

        public bool IsConnected { get { return Connection != null; } }

        /// <summary>The file's status in the vault (a Vault.FileInfo; not in the vault, or not signed in: its Vault does not exist).</summary>
        public IFileStatus GetFileStatus(IFile file, bool refresh, object context, StatusComputation computation)
        {
            return Vault.FileInfo.Of(Connection, file);
        }

        public IList<IFileStatus> GetFileStatus(IList<IFile> files, bool refresh, object context, StatusComputation computation)
        {
            return files.Select(f => GetFileStatus(f, refresh, context, computation)).ToList();
        }

        /// <summary>The local folder that holds the version's file (its vault folder under the working folder).</summary>
        public string ComputeLocalPath(IRemoteFileVersion fileVersion)
        {
            var version = fileVersion as Vault.RemoteFileVersion;
            return Connection == null || version == null ? null : Connection.ToLocal(version.FolderPath);
        }

        /// <summary>No operations are queued here: there is nothing to refresh.</summary>
        public void RefreshOperation()
        {
        }

        /// <summary>Checks the file out to this user and this local path; the local copy (the latest, when it has none of its own) becomes writable.</summary>
        public Result CheckOut(IFile file)
        {
            return Run(file, (c, record) =>
            {
                c.Store.CheckOut(record, c.UserName, Environment.MachineName, Client.Framework.Vault.Currency.Connections.LocalPath.Normalize(file.FullPathName));
                if (!System.IO.File.Exists(file.FullPathName) || new FileInfo(file.FullPathName).IsReadOnly)
                    Workflow.Download.CopyToLocal(c.Store.ContentOf(record, record.Version), file.FullPathName);
                new FileInfo(file.FullPathName).IsReadOnly = false;
            });
        }

        /// <summary>Releases the check-out; the local copy goes back to the vault's latest, read-only.</summary>
        public Result UndoCheckOut(IFile file)
        {
            return Run(file, (c, record) =>
            {
                c.Store.UndoCheckOut(record, c.UserName);
                Workflow.Download.CopyToLocal(c.Store.ContentOf(record, record.Version), file.FullPathName);
                new FileInfo(file.FullPathName).IsReadOnly = true;
            });
        }

        /// <summary>The local file becomes the vault's next version and the check-out ends; the local copy turns read-only.</summary>
        public Result CheckIn(IFile file, string comment)
        {
            return Run(file, (c, record) =>
            {
                c.Store.CheckIn(record, file.FullPathName, c.UserName);
                new FileInfo(file.FullPathName).IsReadOnly = true;
            });
        }

        /// <summary>Adds a local file the vault does not hold to the vault folder; the local copy turns read-only.</summary>
        public Result Add(IFile file, string vaultFolder)
        {
            var c = Connection;
            if (c == null)
                return new Result(ExitCode.Failure, new System.Net.WebException("Not signed in to a vault."));
            try
            {
                c.Store.Add(vaultFolder, file.FullPathName);
                new FileInfo(file.FullPathName).IsReadOnly = true;
                return new Result(ExitCode.Success, null) { ProcessedFiles = new List<IFileStatus> { GetFileStatus(file, true, null, StatusComputation.Fast) } };
            }
            catch (SoapException e)
            {
                return new Result(ExitCode.Failure, e);
            }
            catch (IOException e)
            {
                return new Result(ExitCode.Failure, e);
            }
        }

        private Result Run(IFile file, Action<Connection, LocalVault.Record> action)
        {
            var c = Connection;
            if (c == null)
                return new Result(ExitCode.Failure, new System.Net.WebException("Not signed in to a vault."));
            var record = c.FindLocal(file.FullPathName);
            if (record == null)
                return new Result(ExitCode.Failure, new SoapException(file.Name + " is not in the vault.", new System.Xml.XmlQualifiedName("1013")));
            try
            {
                action(c, record);
                return new Result(ExitCode.Success, null) { ProcessedFiles = new List<IFileStatus> { GetFileStatus(file, true, null, StatusComputation.Fast) } };
            }
            catch (SoapException e)
            {
                return new Result(ExitCode.Failure, e);
            }
            catch (IOException e)
            {
                return new Result(ExitCode.Failure, e);
            }
            catch (UnauthorizedAccessException e)
            {
                return new Result(ExitCode.Failure, new IOException(e.Message, e));
            }
        }
    }
}

namespace Autodesk.DataManagement.Addin.Framework.Currency
{
    public interface IFile
    {
        string FullPathName { get; }
        string Name { get; }
        /// <summary>The folder that holds the file.</summary>
        string Path { get; }
    }

    public interface IRemoteFileVersion
    {
        long MasterId { get; }
        string Name { get; }
    }

    public interface IFileIcon
    {
        /// <summary>The status the icon shows (e.g. "CheckedOutByYou", "UpToDate", "NotInVault").</summary>
        string Name { get; }
    }

    public interface IFileStatus
    {
        IFile File { get; }
        /// <summary>The file is in the vault.</summary>
        bool Exists { get; }
        bool CanParticipateCheckIn { get; }
        bool CanParticipateCheckOut { get; }
        bool CanParticipateUndoCheckOut { get; }
        bool IsLocalModified { get; }
        IRemoteFileVersion RemoteFile { get; }
        Color TextColor { get; }
        Font TextFont { get; }
        IFileIcon GetIcon(List<IFileStatus> parentsStatus);
    }

    public interface IDataProvider
    {
        bool CanDownloadFromRemoteServer(IFile file);
        bool CanOverwriteCheckedOutFiles(IFile file);
    }

    public enum StatusComputation
    {
        Fast,
        Full,
    }

    public enum ExitCode
    {
        Success,
        Failure,
        Canceled,
    }

    public class Result
    {
        public Result(bool succeeded)
            : this(succeeded ? ExitCode.Success : ExitCode.Failure, null)
        {
        }

        public Result(ExitCode code, Exception exception)
        {
            Code = code;
            Exception = exception;
        }

        public ExitCode Code { get; private set; }

        public Exception Exception { get; private set; }

        public bool Succeeded { get { return Code == ExitCode.Success; } }

        /// <summary>The vault's error code of the failure (the SOAP fault code); null when there is none.</summary>
        public string ErrorCode
        {
            get
            {
                var soap = Exception as SoapException;
                return soap == null || soap.Code == null ? null : soap.Code.Name;
            }
        }

        /// <summary>The statuses of the files the operation went through (null when it never ran).</summary>
        public IList<IFileStatus> ProcessedFiles { get; set; }
    }

    public abstract class Workflow
    {
        public IDataProvider DataProvider { get; set; }

        public abstract Result Execute(object context);
    }
}

namespace Autodesk.DataManagement.Addin.Framework.Services
{
    public class File : Currency.IFile
    {
        public File(string fullPathName)
        {
            FullPathName = fullPathName;
        }

        public string FullPathName { get; private set; }

        public string Name { get { return System.IO.Path.GetFileName(FullPathName); } }

        public string Path { get { return System.IO.Path.GetDirectoryName(FullPathName); } }

        public override bool Equals(object obj)
        {
            var other = obj as File;
            return other != null && string.Compare(other.FullPathName, FullPathName, true) == 0;
        }

        public override int GetHashCode()
        {
            return (FullPathName ?? string.Empty).ToLowerInvariant().GetHashCode();
        }
    }
}

namespace Autodesk.DataManagement.Addin.Framework.Configuration
{
    public class FileType
    {
        /// <summary>extensions: without the dot ("nwd"), or null for any file.</summary>
        public FileType(string description, string[] extensions)
        {
            Description = description;
            Extensions = extensions;
        }

        public string Description { get; private set; }

        public string[] Extensions { get; private set; }
    }
}
