// Vault SDK stand-in: the web-service data types of Autodesk.Connectivity.WebServices the plug-in reads
// (files, folders, file associations, server products), and
// Autodesk.Connectivity.Extensibility.Framework.ExtensionException.
using System;

namespace Autodesk.Connectivity.WebServices
{
    public class File
    {
        public long Id { get; set; }
        public long MasterId { get; set; }
        public string Name { get; set; }
        public int VerNum { get; set; }
        public bool CheckedOut { get; set; }
    }

    public class Folder
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }
        public bool IsLib { get; set; }
    }

    public class FolderArray
    {
        public Folder[] Folders { get; set; }
    }

    public class FileAssoc
    {
        public File ParFile { get; set; }
        public File CldFile { get; set; }
    }

    public class FileAssocArray
    {
        public FileAssoc[] FileAssocs { get; set; }
    }

    public class Product
    {
        public string ProductName { get; set; }
        public string ProductVersion { get; set; }
    }
}

namespace Autodesk.Connectivity.Extensibility.Framework
{
    public class ExtensionException : Exception
    {
        public ExtensionException(string message) : base(message)
        {
        }
    }
}
