// Vault SDK stand-in: the vault a Connection reaches, held in a local folder (the "server" setting).
// Every file under the folder (outside .vault) is a vaulted file whose vault path is "$/" + its path
// relative to the folder; .vault/state.xml keeps each file's master id, version ids and check-out
// state, and .vault/versions/<path>/<n> the content of its earlier versions. The state is read again
// on every call, so two connections (two users) see each other's check-outs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Linq;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections
{
    internal sealed class LocalVault
    {
        internal sealed class Record
        {
            public string VaultPath;
            public long MasterId;
            public List<long> VersionIds = new List<long>();
            public string CheckedOutBy;
            public string CheckOutMachine;
            public string CheckOutSpec;

            public int Version { get { return VersionIds.Count; } }
            public long LatestId { get { return VersionIds[VersionIds.Count - 1]; } }
            public bool CheckedOut { get { return !string.IsNullOrEmpty(CheckedOutBy); } }
            public string Name { get { return VaultPath.Substring(VaultPath.LastIndexOf('/') + 1); } }
            public string FolderPath { get { return VaultPath.Substring(0, VaultPath.LastIndexOf('/')); } }
        }

        private readonly Dictionary<string, Record> m_records = new Dictionary<string, Record>(StringComparer.OrdinalIgnoreCase);
        private long m_next_id = 1;

        public LocalVault(string root)
        {
            Root = LocalPath.Normalize(root);
            if (!Directory.Exists(Root))
                throw new DirectoryNotFoundException(Root);
        }

        public string Root { get; private set; }

        private string MetaFolder { get { return Path.Combine(Root, ".vault"); } }

        private string StateFile { get { return Path.Combine(MetaFolder, "state.xml"); } }

        /// <summary>"$" is the folder itself; "$/A/b.nwd" is A/b.nwd under it.</summary>
        public string ToDisk(string vaultPath)
        {
            string rel = vaultPath.Length <= 2 ? string.Empty : vaultPath.Substring(2).Trim('/');
            return rel.Length == 0 ? Root : Path.Combine(Root, rel.Replace('/', Path.DirectorySeparatorChar));
        }

        public static string Combine(string folderPath, string name)
        {
            return folderPath.TrimEnd('/') + "/" + name;
        }

        public string ContentOf(Record record, int version)
        {
            return version >= record.Version ? ToDisk(record.VaultPath) : VersionFile(record, version);
        }

        private string VersionFile(Record record, int version)
        {
            return Path.Combine(Path.Combine(MetaFolder, "versions"),
                record.VaultPath.Substring(2).Replace('/', Path.DirectorySeparatorChar), version.ToString());
        }

        public IList<Record> Files()
        {
            Load();
            return m_records.Values.OrderBy(r => r.VaultPath, StringComparer.OrdinalIgnoreCase).ToList();
        }

        public Record Find(string vaultPath)
        {
            Load();
            Record record;
            return m_records.TryGetValue(vaultPath, out record) ? record : null;
        }

        public Record FindByMasterId(long masterId)
        {
            Load();
            return m_records.Values.FirstOrDefault(r => r.MasterId == masterId);
        }

        public bool FolderExists(string vaultPath)
        {
            return Directory.Exists(ToDisk(vaultPath));
        }

        public void CheckOut(Record record, string user, string machine, string localPath)
        {
            Load();
            record = m_records[record.VaultPath];
            if (record.CheckedOut && string.Compare(record.CheckedOutBy, user, true) != 0)
                throw Error("CheckedOutByOtherUser", record.Name + " is checked out by " + record.CheckedOutBy + ".");
            record.CheckedOutBy = user;
            record.CheckOutMachine = machine;
            record.CheckOutSpec = localPath;
            Save();
        }

        public void UndoCheckOut(Record record, string user)
        {
            Load();
            record = m_records[record.VaultPath];
            if (!record.CheckedOut || string.Compare(record.CheckedOutBy, user, true) != 0)
                throw Error("1013", record.Name + " is not checked out to you.");
            record.CheckedOutBy = record.CheckOutMachine = record.CheckOutSpec = null;
            Save();
        }

        /// <summary>The local file becomes the next version; the one it replaces is kept under .vault/versions.</summary>
        public void CheckIn(Record record, string localFile, string user)
        {
            Load();
            record = m_records[record.VaultPath];
            if (!record.CheckedOut || string.Compare(record.CheckedOutBy, user, true) != 0)
                throw Error("1013", record.Name + " is not checked out to you.");
            string latest = ToDisk(record.VaultPath);
            string old = VersionFile(record, record.Version);
            Directory.CreateDirectory(Path.GetDirectoryName(old));
            File.Copy(latest, old, true);
            CopyOver(localFile, latest);
            record.VersionIds.Add(m_next_id++);
            record.CheckedOutBy = record.CheckOutMachine = record.CheckOutSpec = null;
            Save();
        }

        /// <summary>Adds a file the vault does not hold, as version 1 in folderPath.</summary>
        public Record Add(string folderPath, string localFile)
        {
            Load();
            string vaultPath = Combine(folderPath, Path.GetFileName(localFile));
            if (m_records.ContainsKey(vaultPath))
                throw Error("FileExists", vaultPath + " is already in the vault.");
            string disk = ToDisk(vaultPath);
            Directory.CreateDirectory(Path.GetDirectoryName(disk));
            CopyOver(localFile, disk);
            Load();
            return m_records[vaultPath];
        }

        private static void CopyOver(string source, string target)
        {
            if (File.Exists(target))
                File.SetAttributes(target, FileAttributes.Normal);
            File.Copy(source, target, true);
            File.SetAttributes(target, FileAttributes.Normal);
        }

        private static SoapException Error(string code, string message)
        {
            return new SoapException(message, new XmlQualifiedName(code));
        }

        /// <summary>Reads the state file, then gives every file on disk without a record version 1.</summary>
        private void Load()
        {
            m_records.Clear();
            m_next_id = 1;
            if (File.Exists(StateFile))
            {
                XElement state = XElement.Load(StateFile);
                m_next_id = (long)state.Attribute("NextId");
                foreach (XElement e in state.Elements("File"))
                {
                    var record = new Record
                    {
                        VaultPath = (string)e.Attribute("Path"),
                        MasterId = (long)e.Attribute("MasterId"),
                        VersionIds = ((string)e.Attribute("Versions")).Split(',').Select(long.Parse).ToList(),
                        CheckedOutBy = (string)e.Attribute("CheckedOutBy"),
                        CheckOutMachine = (string)e.Attribute("CheckOutMachine"),
                        CheckOutSpec = (string)e.Attribute("CheckOutSpec"),
                    };
                    if (File.Exists(ToDisk(record.VaultPath)))
                        m_records[record.VaultPath] = record;
                }
            }
            bool added = false;
            foreach (string file in Directory.GetFiles(Root, "*", SearchOption.AllDirectories))
            {
                if (file.StartsWith(MetaFolder + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                    continue;
                string vaultPath = "$/" + file.Substring(Root.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '/');
                if (m_records.ContainsKey(vaultPath))
                    continue;
                var record = new Record { VaultPath = vaultPath, MasterId = m_next_id++ };
                record.VersionIds.Add(m_next_id++);
                m_records[vaultPath] = record;
                added = true;
            }
            if (added)
                Save();
        }

        private void Save()
        {
            Directory.CreateDirectory(MetaFolder);
            var state = new XElement("Vault", new XAttribute("NextId", m_next_id));
            foreach (Record r in m_records.Values)
            {
                var e = new XElement("File",
                    new XAttribute("Path", r.VaultPath),
                    new XAttribute("MasterId", r.MasterId),
                    new XAttribute("Versions", string.Join(",", r.VersionIds)));
                if (r.CheckedOut)
                {
                    e.Add(new XAttribute("CheckedOutBy", r.CheckedOutBy),
                          new XAttribute("CheckOutMachine", r.CheckOutMachine ?? string.Empty),
                          new XAttribute("CheckOutSpec", r.CheckOutSpec ?? string.Empty));
                }
                state.Add(e);
            }
            state.Save(StateFile);
        }
    }

    /// <summary>Local paths as the vault compares them: full, the program's backslashes read as separators, no trailing separator.</summary>
    internal static class LocalPath
    {
        public static string Normalize(string path)
        {
            string full = Path.GetFullPath(path.Replace('\\', Path.DirectorySeparatorChar));
            return full.Length > 1 ? full.TrimEnd(Path.DirectorySeparatorChar) : full;
        }

        public static bool Same(string a, string b)
        {
            return string.Compare(Normalize(a), Normalize(b), StringComparison.OrdinalIgnoreCase) == 0;
        }

        public static bool SameContent(string a, string b)
        {
            if (!File.Exists(a) || !File.Exists(b))
                return false;
            return File.ReadAllBytes(a).SequenceEqual(File.ReadAllBytes(b));
        }
    }
}
