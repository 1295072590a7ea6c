/*
 * Watches application and document events to keep the plugin's VaultDocument model in step with
 * the file that is open. OnLoaded subscribes to application-level events. Each MainDocumentChanged
 * adds per-document handlers, and MainDocumentChanging removes them again so they do not stack up
 * across documents. FileResolving rewrites references through a redirection map that is loaded per
 * referring file and cached in m_redirection_maps. FileResolved collects each file's external
 * references in m_file_to_references, and AddReferences turns them into Dependencies. The idle and
 * save handlers track edits so they can offer check-out and bring dependencies in line with the
 * saved models, sharing state through m_prenameToModel, m_isFileModified and m_referenceChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using Autodesk.Pelvotor.Api.Plugins;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.VaultPlugin.Framework;
using Autodesk.Pelvotor.VaultPlugin.Application;
using Autodesk.DataManagement.Addin.Vault;

namespace Autodesk.Pelvotor.VaultPlugin
{
    [Plugin("VaultEventWatcherPlugin", "Pelvotor")]
    [PluginLicense("PLUGIN_LICENSE_KEY_PLACEHOLDER")]
    internal class VaultEventWatchPlugin : EventWatcherPlugin
    {
        /// <summary>
        /// Maps model file name to model. It is captured the first time the document is seen
        /// modified and replaced after each save, and FileResolving re-keys entries whose reference
        /// was redirected. Null means no snapshot has been taken yet.
        /// </summary>
        private Dictionary<string, Model> m_prenameToModel = null;
        /// <summary>
        /// Caches, per referring file, the map returned by NWFileResolution.LoadRedirectionMap. It
        /// is reset to null when the models change or after a save that followed a redirection.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> m_redirection_maps = null;
        /// <summary>
        /// Maps each referring file name to the resolved references that FileResolved found for it.
        /// AddReferences consumes and clears it.
        /// </summary>
        private Dictionary<string, List<string>> m_file_to_references = null;
        /// <summary>
        /// Set when FileResolving redirects a reference, so that the next completed save deletes
        /// the resolution file instead of reconciling dependencies.
        /// </summary>
        private bool m_referenceChanged = false;
        /// <summary>
        /// Last modified state seen for the active document. OnApplicationIdle uses it to spot the
        /// change from unmodified to modified.
        /// </summary>
        private bool m_isFileModified = false;

        /// <summary>
        /// Registers only application-level events; the per-document handlers are added on each
        /// MainDocumentChanged instead.
        /// </summary>
        public override void OnLoaded()
        {
            if (VaultPluginApplication.Instance.IsPlugInTurnedOn)
            {
                Autodesk.Pelvotor.Api.Application.GuiCreated += new EventHandler<EventArgs>(Application_GuiCreated);
                Autodesk.Pelvotor.Api.Application.MainDocumentChanged += new EventHandler<EventArgs>(Application_MainDocumentChanged);
                Autodesk.Pelvotor.Api.Application.MainDocumentChanging += new EventHandler<EventArgs>(Application_MainDocumentChanging);
                // Lets assemblies that are missing from the normal probing path load from the
                // client executable's directory.
                System.AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            }
        }

        public override void OnUnloading()
        {
            if (VaultPluginApplication.Instance.IsPlugInTurnedOn)
            {
                Autodesk.Pelvotor.Api.Application.MainDocumentChanged -= Application_MainDocumentChanged;
                Autodesk.Pelvotor.Api.Application.MainDocumentChanging -= Application_MainDocumentChanging;
                // Unsubscribing with a new delegate still removes the handler, because delegates
                // compare equal by target and method.
                Autodesk.Pelvotor.Api.Application.GuiCreated -= new EventHandler<EventArgs>(Application_GuiCreated);
                System.AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;

                if (m_prenameToModel != null)
                {
                    m_prenameToModel.Clear();
                    m_prenameToModel = null;
                }
            }
        }

        /// <summary>
        /// Takes the simple assembly name before the first comma of args.Name and probes for
        /// NAME.DLL in the directory of Entry.ActiveConnection.ClientExecutablePath. For example,
        /// "Foo.Bar, Culture=neutral" probes Foo.Bar.DLL in that directory. It returns null when
        /// the path or name is empty, when the directory cannot be derived, when the file does not
        /// exist, or when loading throws FileLoadException.
        /// </summary>
        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            if (!string.IsNullOrEmpty(Entry.ActiveConnection.ClientExecutablePath) && !string.IsNullOrEmpty(args.Name))
            {
                string[] parts = args.Name.Split(',');
                if (parts == null || parts.Length == 0 || string.IsNullOrEmpty(parts[0]))
                {
                    return null;
                }
                Result<string, System.Exception> result = IOUtils.PathGetDirectoryName(Entry.ActiveConnection.ClientExecutablePath);
                if (!result.isOk)
                {
                    return null;
                }
                string dirName = result.Ok;
                try
                {
                    string filePath = Path.Combine(dirName, string.Format("{0}.{1}", parts[0], "DLL"));                   
                    if (File.Exists(filePath))
                    {
                        return Assembly.LoadFile(filePath);
                    }
                }
                catch (FileLoadException)
                {
                    return null;
                }

            }
            return null;
        }

        /// <summary>
        /// For each referring file, sets Parent on each referenced document and adds that document
        /// once to the referrer's Dependencies. This runs only when the document's LocalFile equals
        /// its PreLocalFile, ignoring case. In every case the collected references are cleared
        /// afterwards, so they are never applied twice. Callers make sure m_file_to_references is
        /// non-null.
        /// </summary>
        private void AddReferences(VaultDocument activeDocument)
        {
            if (activeDocument == null)
            {
                return;
            }
            if (string.Compare(activeDocument.File.LocalFile, activeDocument.File.PreLocalFile, true) == 0)
            {
                foreach (KeyValuePair<string, List<string>> kvp in m_file_to_references)
                {
                    VaultDocument doc = VaultPluginApplication.Instance.FrameworkContext.GetDocument(kvp.Key, true);
                    foreach (string reference in kvp.Value)
                    {
                        VaultDocument reference_doc = VaultPluginApplication.Instance.FrameworkContext.GetDocument(reference, true);
                        // A file referenced from several referrers ends up with the last one
                        // processed as its Parent.
                        reference_doc.Parent = doc;
                        if (!doc.Dependencies.Contains(reference_doc))
                        {
                            doc.Dependencies.Add(reference_doc);
                        }
                    }
                }
            }
            if (m_file_to_references != null)
            {
                m_file_to_references.Clear();
            }
        }

        private void Application_GuiCreated(object sender, EventArgs e)
        {
            if (VaultPluginApplication.Instance.IsPlugInTurnedOn)
            {
                VaultPluginApplication.Instance.Startup();
            }
        }

        void Application_MainDocumentChanging(object sender, EventArgs e)
        {
            ////the reason we need to remove these event handler here
            ////is because these event's behavior is different the first 
            ////time loading the document and the 2nd+ time loading the 
            ////document. It would create two items for the same vault 
            //// file in CurrentVaultDocumentMappings. So we decide to 
            ////clean the class level event handler mannually each time 
            ////the document is going to close
            if (Autodesk.Pelvotor.Api.Application.ActiveDocument != null)
            {

                // Removing a handler that was never added has no effect, so this is harmless when
                // the first document loads.
                Autodesk.Pelvotor.Api.Application.FileResolved -= Application_FileResolved;
                Autodesk.Pelvotor.Api.Application.FileResolving -= Application_FileResolving;
                Autodesk.Pelvotor.Api.Application.Idle -= new EventHandler<EventArgs>(OnApplicationIdle);
                Autodesk.Pelvotor.Api.Application.ActiveDocument.Models.CollectionChanged -= new EventHandler<EventArgs>(Models_CollectionChanged);
                Autodesk.Pelvotor.Api.Application.ActiveDocument.FileSaved -= new EventHandler<FileSaveEventArgs>(ActiveDocument_FileSaved);
                Autodesk.Pelvotor.Api.Application.ActiveDocument.DocumentInfo.Changed -= new EventHandler<SavedItemChangedEventArgs>(OnDocumentChanged);
            }
        }

        /// <summary>
        /// Pairs with Application_MainDocumentChanging, which removes every handler added here
        /// before the next document loads.
        /// </summary>
        void Application_MainDocumentChanged(object sender, EventArgs e)
        {
            if (Autodesk.Pelvotor.Api.Application.ActiveDocument != null)
            {

                Autodesk.Pelvotor.Api.Application.FileResolving += new EventHandler<FileResolvingEventArgs>(Application_FileResolving);
                Autodesk.Pelvotor.Api.Application.FileResolved += new EventHandler<FileResolvedEventArgs>(Application_FileResolved);
                Autodesk.Pelvotor.Api.Application.Idle += new EventHandler<EventArgs>(OnApplicationIdle);
                Autodesk.Pelvotor.Api.Application.ActiveDocument.Models.CollectionChanged += new EventHandler<EventArgs>(Models_CollectionChanged);
                Autodesk.Pelvotor.Api.Application.ActiveDocument.DocumentInfo.Changed += new EventHandler<SavedItemChangedEventArgs>(OnDocumentChanged);
                Autodesk.Pelvotor.Api.Application.ActiveDocument.FileSaved += new EventHandler<FileSaveEventArgs>(ActiveDocument_FileSaved);
            }
        }

        /// <summary>
        /// Reacts only to the Cleared action, and does nothing while any command other than
        /// OpenCommandHandler is active. For an unnamed (new) document, it may offer to check in
        /// the previous VaultDocument and then clears the framework cache. For a named document, it
        /// resets m_isFileModified.
        /// </summary>
        private void OnDocumentChanged(object sender, SavedItemChangedEventArgs e)
        {

            switch (e.Action)
            {
                case SavedItemChangedAction.Cleared:
                    {
                        CommandHandler currentCommand = VaultPluginApplication.Instance.VaultCommandManager.ActiveCommand;
                        if (currentCommand != null && currentCommand.GetType() != typeof(OpenCommandHandler))
                        {
                            return;
                        }
                        VaultDocument activeDocument = VaultPluginApplication.Instance.FrameworkContext.ActiveVaultDocument;
                        // This a a new document, need confirm check-in the existing one.
                        if (string.IsNullOrEmpty(Autodesk.Pelvotor.Api.Application.ActiveDocument.FileName))
                        {
                            if (activeDocument != null
                                && Options.ConfirmCheckInChangesBeforeCloseFile(activeDocument)
                                && CheckInCommandHandler.CheckIn(activeDocument))
                            {
                                Autodesk.Pelvotor.Api.Application.ActiveDocument.Clear();
                            }
                            // Runs whether or not the check-in was confirmed, dropping cached
                            // state from the previous file.
                            VaultPluginApplication.Instance.FrameworkContext.ClearCache();
                        }
                        else
                        {
                            // User choose to discard change by answering "No" when close and save iams.
                            m_isFileModified = false;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Offers check-out on the first idle pass after the active vault file becomes modified.
        /// For example: an idle with IsModified=false leaves the flag false; the next idle with
        /// IsModified=true prompts and sets the flag; later idles with IsModified=true do not
        /// prompt again. Unnamed documents are skipped.
        /// </summary>
        private void OnApplicationIdle(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(Autodesk.Pelvotor.Api.Application.ActiveDocument.FileName))
            {
                return;
            }

            VaultDocument activeDocument = VaultPluginApplication.Instance.FrameworkContext.ActiveVaultDocument;

            // Skips when the open file is not the active VaultDocument's local file, compared
            // without case.
            if (activeDocument == null || string.Compare(Autodesk.Pelvotor.Api.Application.ActiveDocument.FileName, activeDocument.File.LocalFile, true) != 0)
            {
                return;
            }
            if (Autodesk.Pelvotor.Api.Application.ActiveDocument.IsModified && m_isFileModified != Autodesk.Pelvotor.Api.Application.ActiveDocument.IsModified)
            {
                // User edited the file opened from Vault, need to check out it.
                if (Options.ConfirmCheckOutAfterFileEdit(activeDocument))
                {
                    VaultPluginApplication.Instance.ExecuteCommand("Vault_CheckOut", CommandSource.ActiveDocument);
                }
                VaultPluginApplication.Instance.OnActivateDocument(false);
                m_isFileModified = true;
            }
            else
            {
                m_isFileModified = Autodesk.Pelvotor.Api.Application.ActiveDocument.IsModified;
            }
            // Copies the application's modified state onto the VaultDocument on every idle pass
            // that reaches this point.
            activeDocument.IsDirty = Autodesk.Pelvotor.Api.Application.ActiveDocument.IsModified;
        }

        /// <summary>
        /// Clears the redirection cache whenever the model list changes. If the document has become
        /// empty and unmodified while a VaultDocument with a local file is active, it deactivates
        /// the framework context and drops the collected references and the model snapshot.
        /// Otherwise it may reactivate the document, apply pending references and take the first
        /// model snapshot.
        /// </summary>
        void Models_CollectionChanged(object sender, EventArgs e)
        {
            Document doc = sender as Document;
            if (doc == null)
            {
                return;
            }
            m_redirection_maps = null;
            VaultDocument activeDocument = VaultPluginApplication.Instance.FrameworkContext.ActiveVaultDocument;
            if (string.IsNullOrEmpty(doc.FileName) && !doc.IsModified && activeDocument != null && !string.IsNullOrEmpty(activeDocument.File.LocalFile))
            {
                VaultPluginApplication.Instance.FrameworkContext.Deactivate();

                if (m_file_to_references != null)
                {
                    m_file_to_references.Clear();
                }
                if (m_prenameToModel != null)
                {
                    m_prenameToModel.Clear();
                    m_prenameToModel = null;
                }
            }
            // && binds tighter than ||, so this returns for a clear document, or when an active
            // VaultDocument exists whose file differs. A non-clear document with a null
            // activeDocument falls through.
            if (doc.IsClear || activeDocument != null && string.Compare(doc.FileName, activeDocument.File.LocalFile, true) != 0)
            {
                return;
            }            
            VaultPluginApplication.Instance.OnActivateDocument(false);
            if (m_file_to_references != null && m_file_to_references.Count > 0)
            {
                AddReferences(VaultPluginApplication.Instance.FrameworkContext.ActiveVaultDocument);
            }
            // Taken only when no snapshot exists yet. The save handler replaces it later, and the
            // empty-document branch above resets it.
            if (doc.IsModified && m_prenameToModel == null)
            {
                m_prenameToModel = new Dictionary<string, Model>();
                m_isFileModified = true;
                foreach (Model m in doc.Models)
                {
                    if (!string.IsNullOrEmpty(m.FileName))
                    {
                        m_prenameToModel[m.FileName] = m;
                    }
                }
            }
        }
        /// <summary>
        /// Acts only on completed saves. If a reference was redirected, it deletes the resolution
        /// file and resets the redirection state. Otherwise it reactivates the document, registers
        /// each model other than the main file as a dependency, and removes dependencies whose
        /// PreLocalFile matches no model's file name. The new name map then becomes
        /// m_prenameToModel.
        /// </summary>
        void ActiveDocument_FileSaved(object sender, FileSaveEventArgs e)
        {
            if (string.IsNullOrEmpty(e.FileName))
            {
                return;
            }
            if (e.SaveComplete)
            {
                if (m_referenceChanged)
                {
                    NWFileResolution.DeleteResolutionFile(e.FileName);
                    m_redirection_maps = null;
                    m_referenceChanged = false;
                }
                else
                {
                    VaultPluginApplication.Instance.OnActivateDocument(true);
                    // Keyed by file name, so models that share a file name collapse into one
                    // entry. The main file is excluded so it never becomes its own dependency.
                    Dictionary<string, Model> curNameToModel = new Dictionary<string, Model>();
                    foreach (Model m in Autodesk.Pelvotor.Api.Application.ActiveDocument.Models)
                    {
                        if (!string.IsNullOrEmpty(m.FileName)
                            && string.Compare(m.FileName, Autodesk.Pelvotor.Api.Application.ActiveDocument.FileName, true) != 0)
                        {
                            curNameToModel[m.FileName] = m;
                            VaultPluginApplication.Instance.AddDocumentDependency(m.FileName);
                        }
                    }
                    VaultPluginApplication inst = VaultPluginApplication.Instance;
                    if (inst.FrameworkContext.ActiveVaultDocument != null)
                    {
                        // Dependencies whose previous local path no longer matches any model are
                        // removed. The comparison here ignores case.
                        List<VaultDocument> toBeRemoved = inst.FrameworkContext.ActiveVaultDocument.Dependencies
                            .Where(dependency => !Autodesk.Pelvotor.Api.Application.ActiveDocument.Models.Any(model => string.Compare(dependency.File.PreLocalFile, model.FileName, true) == 0))
                            .ToList();
                        // The query is materialised with ToList first, so Dependencies is not
                        // changed while the Where query is still enumerating it.
                        toBeRemoved.ForEach(d => inst.RemoveDocumentDependency(d.File.LocalFile));
                    }
                    m_prenameToModel = curNameToModel;
                }
            }
        }

        private static bool is_embed(string file)
        {
            return (file ?? "")
                .StartsWith("nwd:///");
        }

        /// <summary>
        /// Collects, per referring file, the external files its references resolved to. When the
        /// referring file is the active document, the collection is applied to the active
        /// VaultDocument.
        /// </summary>
        void Application_FileResolved(object sender, FileResolvedEventArgs e)
        {
            if (m_file_to_references == null)
            {
                m_file_to_references = new Dictionary<string, List<string>>();
            }

            // Referring file name is null is a case of opening a drawing by referring file name is empty. 
            if (string.IsNullOrEmpty(e.ReferringFileName) || string.Compare(e.ReferringFileName, e.ResolvedFileReference, true) == 0)
            {
                return;
            }

            // filter the unwanted references.
            if (e.FileReferenceType == FileReferenceType.FileContent || is_embed(e.ReferringFileName))
            {
                return;
            }
            // The list for the referring file is created before the filters below run, so a file
            // whose references are all filtered out still gets an empty entry.
            List<string> references = null;
            if (m_file_to_references.ContainsKey(e.ReferringFileName))
            {
                references = m_file_to_references[e.ReferringFileName];
            }
            else
            {
                references = new List<string>();
                m_file_to_references[e.ReferringFileName] = references;
            }

            // filter meaningless references, such as NWD->NWC, NWF->NWD
            // Reason to filter out these references:
            // NWD->NWC, We will break up from the document when the file is being closed anyway. 
            // FWF->NWD, We break up from document if the identity node in the NWF->its references(new/modified/deleted nodes) then check-in the references, 
            // the references will be checked-in, so NWF can be keep intact(all the node in the NWF are individual node)
            if (string.IsNullOrEmpty(e.ResolvedFileReference) 
                || NWFileResolution.IsPelvotorNativeFile(e.ReferringFileName) 
                && NWFileResolution.IsPelvotorNativeFile(e.ResolvedFileReference)
                && string.Compare(System.IO.Path.GetFileName(e.ReferringFileName), System.IO.Path.GetFileName(e.ResolvedFileReference), true) == 0)
            {
                // Because && binds tighter than ||, this skips an empty resolved reference. It
                // also skips a pair where both files pass IsPelvotorNativeFile and have the same
                // file name ignoring case, such as a\x.nwd and b\X.NWD.
                return;
            }
            bool isFileAlive = IOUtils.IsFileExisting(e.ResolvedFileReference);

            // Some files will be never resolved and give out a dummy file name, we want to exclude these files, otherwise they may cause duplicate attached files.
            if (!e.ResolveToOpen 
                && e.ResolvedFileReferenceType != FileReferenceType.Missing 
                && !references.Contains(e.ResolvedFileReference)
                && isFileAlive)
            {
                // Adds the reference only if it was not opened directly, is not Missing, exists on
                // disk and is not already listed.
                references.Add(e.ResolvedFileReference);
            }
            // Runs for every resolution that gets past the filters, even when no reference was
            // added.
            VaultPluginApplication.Instance.OnActivateDocument(false);
            VaultDocument activeDocument = VaultPluginApplication.Instance.FrameworkContext.ActiveVaultDocument;
            if (activeDocument == null || activeDocument.File == null)
            {
                return;
            }
            // When the active document is the referrer (compared without case), AddReferences
            // applies every collected entry, including those of nested files gathered earlier.
            if (!string.IsNullOrEmpty(Autodesk.Pelvotor.Api.Application.ActiveDocument.FileName) && !string.IsNullOrEmpty(e.ReferringFileName)
                && string.Compare(e.ReferringFileName, Autodesk.Pelvotor.Api.Application.ActiveDocument.FileName, true) == 0)
            {
                AddReferences(activeDocument);
            }
        }

        /// <summary>
        /// Redirects a reference through the referring file's redirection map. Loaded maps are
        /// cached per referring file. A null map is not cached, so it is loaded again on the next
        /// resolution from that file.
        /// </summary>
        void Application_FileResolving(object sender, FileResolvingEventArgs e)
        {
            if (string.IsNullOrEmpty(e.ReferringFileName))
            {
                return;
            }
            if (m_redirection_maps == null)
            {
                m_redirection_maps = new Dictionary<string, Dictionary<string, string>>();
            }
            Dictionary<string, string> known_redirection_map = null;
            if (m_redirection_maps.ContainsKey(e.ReferringFileName))
            {
                known_redirection_map = m_redirection_maps[e.ReferringFileName];
            }
            else
            {
                known_redirection_map = NWFileResolution.LoadRedirectionMap(e.ReferringFileName);
            }
            if (known_redirection_map != null)
            {
                m_redirection_maps[e.ReferringFileName] = known_redirection_map;
                // For "sub/part.nwc" the lookup key becomes "sub\part.nwc". If the map returns a
                // different path, the event resolves and opens that path instead.
                string reference_rel_drawing = e.FileReference.Replace('/', '\\');
                string reference_abs_drwaing;
                // Redirects only when the mapped value differs from the key, ignoring case.
                if (!string.IsNullOrEmpty(reference_rel_drawing) && known_redirection_map.TryGetValue(reference_rel_drawing, out reference_abs_drwaing) && string.Compare(reference_rel_drawing, reference_abs_drwaing, true) != 0)
                {
                    e.ResolvedFileReference = reference_abs_drwaing;
                    e.FileNameToOpen = reference_abs_drwaing;
                    e.Handled = true;
                    m_referenceChanged = true;
                    // Looks up e.FileReference as given, not the backslash form. It moves the
                    // model to the redirected path; if that key already exists, the old entry is
                    // simply dropped.
                    if (m_prenameToModel != null && m_prenameToModel.ContainsKey(e.FileReference))
                    {
                        Model m = m_prenameToModel[e.FileReference];
                        m_prenameToModel.Remove(e.FileReference);
                        if (!m_prenameToModel.ContainsKey(reference_abs_drwaing))
                        {
                            m_prenameToModel.Add(reference_abs_drwaing, m);
                        }
                    }
                }
            }
        }
    }
}
