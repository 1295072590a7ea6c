// Engine stand-in: Autodesk.Pelvotor.Api.Document's file: its name, the models loaded from files, opening,
// appending, merging, saving and clearing. The stand-in reads no 3D format: a model is the file it was
// loaded from; saving to another name writes the bytes of the document's file there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Api.Plugins;

namespace Autodesk.Pelvotor.Api
{
    public partial class Document
    {
        private string m_file_name = string.Empty;

        /// <summary>The file the document was opened from or saved to; empty for a new document.</summary>
        public string FileName
        {
            get { return m_file_name; }
        }

        /// <summary>Edited since it was opened or saved.</summary>
        public bool IsModified { get; internal set; }

        /// <summary>No file and no models.</summary>
        public bool IsClear
        {
            get { return string.IsNullOrEmpty(m_file_name) && Models.Count == 0; }
        }

        /// <summary>The name to offer when the document is saved: its file's name, else its first model's, else "Untitled".</summary>
        public string SuggestedFileName
        {
            get
            {
                if (!string.IsNullOrEmpty(m_file_name))
                    return Path.GetFileName(m_file_name);
                Model first = Models.FirstOrDefault();
                return first != null ? Path.GetFileNameWithoutExtension(first.FileName) : "Untitled";
            }
        }

        public event EventHandler<FileSaveEventArgs> FileSaved;

        /// <summary>Clears the document, then loads the file as its one model (a URI through its protocol plug-in); false when there is no such file.</summary>
        public bool TryOpenFile(string fileName)
        {
            FileProtocolPlugin protocol = FindProtocol(fileName);
            string local = protocol != null ? FetchThroughProtocol(fileName, protocol) : fileName;
            if (local == null || !File.Exists(local))
                return false;
            Clear();
            m_file_name = fileName;
            OnFileNameChanged();
            Models.Add(new Model(fileName, local));
            IsModified = false;
            return true;
        }

        /// <summary>Each file is resolved as a reference of this document (a FileResolving handler may name another file) and added as a model.</summary>
        public bool TryAppendFiles(IEnumerable<string> fileNames)
        {
            var models = new List<Model>();
            foreach (string fileName in fileNames)
            {
                var resolving = new FileResolvingEventArgs(m_file_name, fileName);
                Application.OnFileResolving(resolving);
                string resolved = resolving.Handled ? resolving.FileNameToOpen : fileName;
                FileProtocolPlugin protocol = FindProtocol(resolved);
                string local = protocol != null ? FetchThroughProtocol(resolved, protocol) : resolved;
                bool found = local != null && File.Exists(local);
                Application.OnFileResolved(new FileResolvedEventArgs(m_file_name, resolved,
                    FileReferenceType.Model, found ? FileReferenceType.Model : FileReferenceType.Missing, false));
                if (!found)
                    return false;
                models.Add(new Model(resolved, local));
            }
            if (models.Count == 0)
                return true;
            Models.AddRange(models);
            IsModified = true;
            return true;
        }

        /// <summary>As TryAppendFiles: the stand-in's models hold no items to merge.</summary>
        public bool TryMergeFiles(IEnumerable<string> fileNames)
        {
            return TryAppendFiles(fileNames);
        }

        /// <summary>The stand-in keeps no file open: nothing to close.</summary>
        public bool TryCloseFileHandles()
        {
            return true;
        }

        /// <summary>Reloads the models whose files changed on disk since they were loaded.</summary>
        public void UpdateFiles()
        {
            if (Models.Where(m => m.Reload()).ToList().Count > 0)
                Models.RaiseChanged();
        }

        /// <summary>The document becomes new: no file, no models, nothing selected.</summary>
        public void Clear()
        {
            Models.Clear();
            CurrentSelection.Clear();
            m_file_name = string.Empty;
            OnFileNameChanged();
            IsModified = false;
            DocumentInfo.RaiseChanged(new SavedItemChangedEventArgs(SavedItemChangedAction.Cleared));
        }

        /// <summary>Saves the document as fileName, which becomes its file.</summary>
        public void SaveFile(string fileName, DocumentFileVersion version)
        {
            CopyFileTo(fileName);
            m_file_name = fileName;
            OnFileNameChanged();
            IsModified = false;
            DocumentInfo.RaiseChanged(new SavedItemChangedEventArgs(SavedItemChangedAction.Saved));
            FileSaved?.Invoke(this, new FileSaveEventArgs(fileName, true));
        }
    }
}
