// Vault SDK stand-in: Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection,
// a signed-in session on a vault: the user, the vault (here a local folder) and the working folder its
// "$" maps to on this machine.
using System;
using System.IO;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections
{
    public class Connection
    {
        internal Connection(string server, string vault, string userName, string workingFolder)
        {
            Server = server;
            Vault = vault;
            UserName = userName;
            WorkingFolder = LocalPath.Normalize(workingFolder);
            Store = new LocalVault(server);
            PropertyManager = new PropertyManager(this);
        }

        public string Server { get; private set; }

        public string Vault { get; private set; }

        public string UserName { get; private set; }

        public string WorkingFolder { get; private set; }

        public PropertyManager PropertyManager { get; private set; }

        internal LocalVault Store { get; private set; }

        /// <summary>The local path of a vault path ("$" is the working folder).</summary>
        internal string ToLocal(string vaultPath)
        {
            string rel = vaultPath.Length <= 2 ? string.Empty : vaultPath.Substring(2).Trim('/');
            return rel.Length == 0 ? WorkingFolder : Path.Combine(WorkingFolder, rel.Replace('/', Path.DirectorySeparatorChar));
        }

        /// <summary>The vault path of a local path under the working folder; null for a path outside it.</summary>
        internal string ToVaultPath(string localPath)
        {
            string full = LocalPath.Normalize(localPath);
            if (string.Compare(full, WorkingFolder, StringComparison.OrdinalIgnoreCase) == 0)
                return "$";
            if (!full.StartsWith(WorkingFolder + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                return null;
            return "$/" + full.Substring(WorkingFolder.Length + 1).Replace(Path.DirectorySeparatorChar, '/');
        }

        internal LocalVault.Record FindLocal(string localPath)
        {
            string vaultPath = ToVaultPath(localPath);
            return vaultPath == null ? null : Store.Find(vaultPath);
        }

        internal bool IsCheckedOutToMe(LocalVault.Record record)
        {
            return record.CheckedOut && string.Compare(record.CheckedOutBy, UserName, true) == 0;
        }
    }
}
