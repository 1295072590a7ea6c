// Vault SDK stand-in: the client framework's Connectivity.* types the plug-in calls: the application
// object (Connectivity.Application.VaultBase), the client app and its services (Connectivity.Common),
// the connection manager that signs in (Connectivity.Common.Vault; sign-in is a plain stand-in: it
// opens the vault held in the folder named by the Server setting, no password), document service
// calls and requests over the local vault (Connectivity.Services / Proxies / Request).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using WS = Autodesk.Connectivity.WebServices;

namespace Connectivity.Application.VaultBase
{
    public class ApplicationClass
    {
        public ApplicationClass(string productName)
        {
            ProductName = productName;
        }

        public string ProductName { get; private set; }

        public virtual void ShowAboutDialog()
        {
        }
    }
}

namespace Connectivity.Common
{
    public delegate void HelpRequestedHandler(Control control, Point mousePosition, string helpNamespace, string helpKeyword);

    public delegate void HelpRequestedNewHandler(string helpNamespace, string helpKeyword);

    /// <summary>The services of the client app, one instance per type.</summary>
    public class ServiceContainer
    {
        private readonly Dictionary<Type, object> m_services = new Dictionary<Type, object>();

        public void Add<T>(T service)
        {
            m_services[typeof(T)] = service;
        }

        public T Get<T>() where T : class
        {
            object service;
            return m_services.TryGetValue(typeof(T), out service) ? (T)service : null;
        }
    }

    public class CommonApp
    {
        private static readonly CommonApp s_instance = new CommonApp();

        private CommonApp()
        {
            Services = new ServiceContainer();
            Services.Add(new Vault.VaultConnectionManager());
        }

        public static CommonApp Instance { get { return s_instance; } }

        public ServiceContainer Services { get; private set; }

        /// <summary>Asked to show help for a keyword of the client's dialogs.</summary>
        public HelpRequestedHandler HelpRequested { get; set; }

        public HelpRequestedNewHandler HelpRequested_New { get; set; }
    }
}

namespace Connectivity.Common.Vault
{
    /// <summary>
    /// Signs in to the vault the settings name: Server is the folder that holds the vault, WorkingFolder the
    /// local folder its "$" maps to. Their first values come from the environment (PELVOTOR_VAULT_SERVER,
    /// PELVOTOR_VAULT_WORKING_FOLDER, PELVOTOR_VAULT_NAME); the user is the one running the program.
    /// </summary>
    public class VaultConnectionManager
    {
        internal VaultConnectionManager()
        {
            Server = Environment.GetEnvironmentVariable("PELVOTOR_VAULT_SERVER");
            WorkingFolder = Environment.GetEnvironmentVariable("PELVOTOR_VAULT_WORKING_FOLDER");
            if (string.IsNullOrEmpty(WorkingFolder))
                WorkingFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Vault Workspace");
            VaultName = Environment.GetEnvironmentVariable("PELVOTOR_VAULT_NAME");
            if (string.IsNullOrEmpty(VaultName))
                VaultName = "Vault";
            UserName = Environment.UserName;
        }

        public string Server { get; set; }

        public string VaultName { get; set; }

        public string UserName { get; set; }

        public string WorkingFolder { get; set; }

        public Connection Connection { get; private set; }

        public bool IsConnected { get { return Connection != null; } }

        /// <summary>Why the last LogIn failed; null after a sign-in.</summary>
        public string LastError { get; private set; }

        /// <summary>Signs in with the settings; false (LastError says why) when the server folder is not there.</summary>
        public bool LogIn()
        {
            if (string.IsNullOrEmpty(Server) || !System.IO.Directory.Exists(Server))
            {
                LastError = "No vault server at '" + Server + "'.";
                return false;
            }
            System.IO.Directory.CreateDirectory(WorkingFolder);
            Connection = new Connection(Server, VaultName, UserName, WorkingFolder);
            Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection.Connection = Connection;
            LastError = null;
            return true;
        }

        public void LogOut()
        {
            Connection = null;
            Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection.Connection = null;
        }
    }
}

namespace Connectivity.Services.Document
{
    public class FileVersion
    {
        public long Id { get; set; }
        public long MasterId { get; set; }
        public int VersionNumber { get; set; }
        public string Name { get; set; }
        public string FolderPath { get; set; }
    }

    public class File
    {
        public File(FileVersion fileVersion)
        {
            FileVersion = fileVersion;
        }

        public FileVersion FileVersion { get; private set; }
    }
}

namespace Connectivity.Proxies.Document
{
    public enum AssociationRelationEnum
    {
        kAssociationParents,
        kAssociationChildren,
        kAssociationBoth,
    }

    public class DocumentServiceMethods
    {
        private static readonly DocumentServiceMethods s_instance = new DocumentServiceMethods();

        public static DocumentServiceMethods Instance { get { return s_instance; } }

        /// <summary>One entry per file version id; the local vault records no associations between files, so each is empty.</summary>
        public WS.FileAssocArray[] GetFileAssociationsByIds(Connection connection, long[] fileIds, AssociationRelationEnum relation, bool recurse, bool includeLibraries)
        {
            return fileIds.Select(id => new WS.FileAssocArray { FileAssocs = new WS.FileAssoc[0] }).ToArray();
        }

        /// <summary>One entry per master id: the folder that holds the file (none for an unknown id).</summary>
        public WS.FolderArray[] GetFoldersByFileMasterIds(Connection connection, long[] masterIds)
        {
            return masterIds.Select(id =>
            {
                var record = connection.Store.FindByMasterId(id);
                return new WS.FolderArray
                {
                    Folders = record == null ? new WS.Folder[0] : new[] { Autodesk.DataManagement.Addin.Vault.VaultInfo.FolderOf(record.FolderPath) },
                };
            }).ToArray();
        }
    }
}

namespace Connectivity.Request.Vault.Request
{
    public abstract class Request
    {
        protected Request(Connection connection)
        {
            Connection = connection;
        }

        public Connection Connection { get; private set; }

        internal abstract void Run();
    }

    public class RequestExecutor
    {
        public void Execute(Request request)
        {
            request.Run();
        }
    }

    public class RequestRuntimeManager
    {
        private static readonly RequestRuntimeManager s_instance = new RequestRuntimeManager();

        public static RequestRuntimeManager Instance { get { return s_instance; } }

        public RequestExecutor RequestExecutor { get; } = new RequestExecutor();
    }
}

namespace Connectivity.Request.Vault.Request.Information
{
    /// <summary>The products the server supports: a local vault is a base vault, with the one base product.</summary>
    public class GetSupportedProducts : Connectivity.Request.Vault.Request.Request
    {
        public GetSupportedProducts(Connection connection) : base(connection)
        {
        }

        public List<WS.Product> Result { get; private set; }

        internal override void Run()
        {
            Result = new List<WS.Product> { new WS.Product { ProductName = "Vault", ProductVersion = "1" } };
        }
    }
}

namespace Connectivity.Request.Document.Request.File
{
    /// <summary>The latest version of the file's master.</summary>
    public class GetLatestFile : Connectivity.Request.Vault.Request.Request
    {
        private readonly Connectivity.Services.Document.File m_file;

        public GetLatestFile(Connection connection, Connectivity.Services.Document.File file) : base(connection)
        {
            m_file = file;
        }

        public Connectivity.Services.Document.File Result { get; private set; }

        internal override void Run()
        {
            var record = m_file == null || m_file.FileVersion == null ? null : Connection.Store.FindByMasterId(m_file.FileVersion.MasterId);
            Result = record == null ? null : new Connectivity.Services.Document.File(Autodesk.DataManagement.Addin.Vault.VaultInfo.VersionOf(record, record.Version));
        }
    }
}
