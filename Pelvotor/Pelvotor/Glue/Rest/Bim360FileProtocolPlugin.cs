namespace Pelvotor.Glue.Rest {

    using System;
    using System.Collections.Generic;

    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Api.Interop;
    using Autodesk.Pelvotor.Api.Plugins;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    /// <summary>
    /// Registers the handler for the "bim360" scheme; every operation here needs
    /// GlueRestImpl.CSharpInstance to exist and a logged-in session.
    /// </summary>
    [Autodesk.Pelvotor.Api.Plugins.Plugin("BIM360FileProtocolPlugin", "JALRANIX", DisplayName = "Load models from BIM 360")]
    [PluginLicense("<plugin-license-key>")]
    internal class Bim360FileProtocolPlugin : FileProtocolPlugin
    {
        /// <summary>
        /// Returned directly by SupportedSchemes, so it must never be left empty.
        /// </summary>
        private List<string> _schemesList = new List<string>();

        public Bim360FileProtocolPlugin()
        {
            _schemesList.Add("bim360");
        }

        public override bool GetFile(Uri uri, string localPath, Progress progress)
        {
            // Files are only ever read through OpenFile and the handle, since SupportsGetPut is
            // false.
            throw new NotSupportedException();
        }

        public override bool GetFileInfo(Uri uri, FileMetadata info)
        {
            // Null when the service layer has not been initialised; the file is then reported as
            // unavailable instead of throwing.
            var impl = GlueRestImpl.CSharpInstance;
            if (impl == null)
            {
                return false;
            }

            string path;
            LcGrInterfaceLogInResult login_result;
            // Each lock is released at the end of its using block, so the lock is not held while
            // the size task below runs.
            using (var data_lock = new DataLockHelper(impl))
            {
                login_result = impl.GetLogInResult(data_lock.Lock);
                if (LcGrInterfaceLogInResult.Success != login_result)
                {
                    return false;
                }
            }

            var ids = new LcGrUriDesc();
            // The parsed path is not used here; only the ids decide the result.
            if (LcGrInterfaceParseUriResult.ResourceVersion != impl.ParseUri(uri.ToString(), ids, out path))
            {
                return false;
            }
            // A URI that names no model, such as a bare project, has no file size to report.
            if (LcGrUriDescUriType.Project == ids.UriType)
            {
                return false;
            }

            // Set before the merged case returns, so merged models also carry a revision.
            info.RevisionId = ids.VersionId.ToString();

            // The plugin manager expects that the project is actually a merged model, so
            // that the model size can be reported as available when it's actually just set
            // to a dummy 1 here since the getfile methods are never used on the project.
            if (LcGrUriDescUriType.MergedModel == ids.UriType)
            {
                info.Size = 1;
                return true;
            }

            bool have_data = false;
            // If the size is already cached, the blocking retrieval below is skipped.
            using (var data_lock = new DataLockHelper(impl))
            {
                have_data = impl.HasModelVersionFileSize(ids.VersionId, data_lock.Lock);
            }

            if (!have_data)
            {
                var retriever = new TaskRetrieveModelSize(ids);
                TaskManager.Instance.RunOneShotTask(retriever);
                // Blocks the caller until the task ends; if it fails, the size simply stays unset
                // below.
                retriever.Wait();
            }

            // The cache is checked again because the task may have finished without storing a
            // size, in which case Size is left untouched and true is still returned.
            using (var data_lock = new DataLockHelper(impl))
            {
                // Final return
                if (impl.HasModelVersionFileSize(ids.VersionId, data_lock.Lock))
                {
                    info.Size = impl.GetModelVersionFileSize(ids.VersionId, data_lock.Lock);
                }
            }

            return true;
        }

        public override bool GetFileToCache(Uri uri, Progress progress, out string cachePath)
        {
            throw new NotSupportedException();
        }

        public override bool IsRemote
        {
            get
            {
                return true;
            }
        }

        public override Autodesk.Pelvotor.Api.Plugins.FileProtocolHandle OpenFile(Uri uri, FileProtocolOpenMode mode)
        {
            var impl = GlueRestImpl.CSharpInstance;
            if (impl == null)
            {
                return null;
            }

            string path;
            LcGrInterfaceLogInResult login_result;
            using (var data_lock = new DataLockHelper(impl))
            {
                login_result = impl.GetLogInResult(data_lock.Lock);
                if (LcGrInterfaceLogInResult.Success != login_result)
                {
                    return null;
                }
            }

            var ids = new LcGrUriDesc();
            if (LcGrInterfaceParseUriResult.ResourceVersion != impl.ParseUri(uri.ToString(), ids, out path))
            {
                return null;
            }

            // Unlike GetFileInfo, a URI of type None still gets a handle; only the login and the
            // parse are checked.
            return new Bim360FileProtocolHandle(ids);
        }

        public override bool PutFile(string localPath, Uri uri, Progress progress)
        {
            throw new NotSupportedException();
        }

        // This is called to resolve files that are referenced from the main file.  If they are
        // not relative paths, then the original and resolved paths refer to what the reference is,
        // not what the parent file is.  If we wanted to reference external files, then we could
        // use this method but since we don't there is a hard failure.  Since returning false fails
        // also, we just return null here.
        public override bool TryResolveAbsolute(string original_parent, string original_child, string resolved_parent, out string resolved_child)
        {
            resolved_child = null;
            return false;
        }

        // This is called to resolve files that are referenced from the main file.  They are
        // *always* relative paths, so this can and should be used to resolve URIs in URI
        // format from URIs in relative path format.  The parents passed in are guaranteed
        // to have been successfully resolved by us because neither relative path nor MRU
        // documents may be referenced in this filesystem.
        public override bool TryResolveRelative(string resolved_parent, string relative_child, out string resolved_child)
        {
            resolved_child = null;
            return false;
        }

        // This is the absolute project path that is displayed to the user in the Autodesk Vault
        // "My Files" view.  It must be the entire path denoted by this URI.
        public override bool TryGetDisplayName(Uri uri, out string displayName)
        {
            displayName = string.Empty;

            // This is used without a null check, unlike GetFileInfo and OpenFile, so it assumes
            // the service has been initialised.
            var impl = GlueRestImpl.CSharpInstance;
            string path;
            var ids = new LcGrUriDesc();
            // Only an explicit Failed result rejects the URI; any other parse result goes on to
            // the lookup.
            if (LcGrInterfaceParseUriResult.Fail != impl.ParseUri(uri.ToString(), ids, out path))
            {
                // N.B. for simplocity, we leave the lock acquired for the whole of this block
                using (var data_lock = new DataLockHelper(impl))
                {
                    // Find merged model, model or project associated with this URI.
                    LcGrFileDesc file = null;
                    LcGrProjectDesc project = null;
                    switch (ids.UriType)
                    {
                        case LcGrUriDescUriType.MergedModel:
                            file = impl.FindMergedModel(ids.ResourceId, ids.ProjectId, data_lock.Lock);
                            break;

                        case LcGrUriDescUriType.Model:
                            file = impl.FindModel(ids.ResourceId, ids.ProjectId, data_lock.Lock);
                            break;

                        case LcGrUriDescUriType.Project:
                            project = impl.FindProject(ids.ProjectId, data_lock.Lock);
                            break;

                        default:
                            break;
                    }

                    if (null != file)
                    {
                        // Finally, display a suitable path
                        displayName = file.Name;
                    }
                    else if (project != null)
                    {
                        // Finally, display a suitable path
                        displayName = project.Name;
                    }
                    else
                    {
                        // Falls back to the raw parsed path when no cached file or project matches
                        // the ids.
                        displayName = path;
                    }
                }

                return true;
            }

            return false;
        }

        // Walks the tree upwards to finds this item's folder name.
        private string FindPath(Guid folder_id, Guid project_id, GlueRestImpl impl, Func<Guid, Guid, LcGrDataLock, LcGrFileDesc> getter, LcGrDataLock data_lock)
        {
            // An empty parent id marks the top of the tree, so the recursion stops at the root
            // "/".
            if (folder_id == Guid.Empty)
            {
                return "/";
            }

            var this_folder = getter(folder_id, project_id, data_lock);
            if (this_folder == null)
            {
                // If an ancestor is missing from the cache, the path is truncated, giving
                // "/.../Name" instead of failing.
                return "/...";
            }

            // Recurses parent-first, so ids root→A→B give "/A/B"; the EndsWith check keeps the
            // root from doubling the slash.
            var cand = FindPath(this_folder.ParentId, project_id, impl, getter, data_lock);
            if (!cand.EndsWith("/"))
            {
                cand += "/";
            }

            return cand + this_folder.Name;
        }

        // This is the complete path that is displayed in the mousover tooltip in the Autodesk
        // Vault plugin and in the open file dialog.  It must be the entire path denoted by this
        // URI including full folder structure.
        public override bool TryGetVerboseDisplayName(Uri uri, out string displayName)
        {
            displayName = string.Empty;

            var impl = GlueRestImpl.CSharpInstance;
            string path;
            var ids = new LcGrUriDesc();
            if (LcGrInterfaceParseUriResult.Fail != impl.ParseUri(uri.ToString(), ids, out path))
            {
                // Remains null for URI types other than single or merged; in that case file is
                // also null and FindPath is never reached.
                Func<Guid, Guid, LcGrDataLock, LcGrFileDesc> getter = null;

                // N.B. for simplocity, we leave the lock acquired for the whole of this block
                using (var data_lock = new DataLockHelper(impl))
                {
                    // Find the merged model or model associated with this URI.
                    LcGrFileDesc file = null;
                    string file_path = "";
                    switch (ids.UriType)
                    {
                        case LcGrUriDescUriType.Model:
                            file = impl.FindModel(ids.ResourceId, ids.ProjectId, data_lock.Lock);
                            getter = impl.FindModel;
                            break;

                        case LcGrUriDescUriType.MergedModel:
                            file = impl.FindMergedModel(ids.ResourceId, ids.ProjectId, data_lock.Lock);
                            getter = impl.FindMergedModel;
                            break;

                        default:
                            break;
                    }

                    if (null == file)
                    {
                        file_path = "/.../" + path;
                    }
                    else
                    {
                        // The walk starts from the file's own id, so the file name is the last
                        // path segment.
                        file_path = FindPath(file.Id, file.ProjectId, impl, getter, data_lock.Lock);
                    }

                    // Get the account associated with this URI.
                    var account = impl.FindAccount(ids.AccountId, data_lock.Lock);
                    if (account != null)
                    {
                        displayName = account.Name;
                    }
                    else
                    {
                        // Without a known account the name begins with "/Project", or with just
                        // the file path.
                        displayName = "";
                    }

                    // Get the project associated with this URI.
                    var project = impl.FindProject(ids.ProjectId, data_lock.Lock);
                    if (project != null)
                    {
                        displayName += "/" + project.Name;
                    }

                    // Finally, display a suitable path
                    displayName += file_path;
                }

                return true;
            }

            return false;
        }

        // This is the absolute physical path that is saved in the Autodesk Vault and
        // displayed in various error dialogs.  It does not have to be a true filesystem
        // path but is encouraged to be one.  It will get reported to the user as
        // evidence that the file exists even if Pelvotor can't load it.
        public override bool TryGetPhysicalPath(Uri uri, out string physicalPath)
        {
            // The URI is filled in as a fallback value even though false is returned.
            physicalPath = uri.ToString();
            return false;
        }

        // This is the absolute MRU path that is saved in the recent files list for reload
        // during app startup.  It does not have to be a true filesystem path but is
        // encouraged to be one.  It *should* be the entire path denoted by this URI even
        // if Pelvotor can't load it.
        public override bool TryGetMRUPath(Uri uri, out string mruPath)
        {
            var impl = GlueRestImpl.CSharpInstance;
            // The version is removed so that a recent-files entry reopens the latest version; the
            // result of the call is ignored.
            impl.ToUnversionedUri(uri.ToString(), out mruPath);
            return true;
        }

        // This returns all of the schemes supported by this plugin.  It should simply be
        // a static list.  It cannot be null nor empty.
        public override IEnumerable<string> SupportedSchemes
        {
            get
            {
                return _schemesList;
            }
        }

        // If this plugin can open the file directly, return true.  Otherwise, return false.
        public override bool SupportsDirectOpen
        {
            get
            {
                return true;
            }
        }

        // If this plugin can use GetFile() and PutFile() to access the file, return true.
        // Otherwise, return false.
        public override bool SupportsGetPut
        {
            get
            {
                return false;
            }
        }

        // If this plugin can provide its own local cache for files from this plugin,
        // return true so that the system cache is not used.  Otherwise, return false.
        public override bool SupportsOwnCache
        {
            get
            {
                return false;
            }
        }
    }

    /// <summary>
    /// This is the handle implementation for files of type NWD.
    /// </summary>
    class Bim360FileProtocolHandle : FileProtocolHandle
    {
        LcGrUriDesc m_ids;

        public Bim360FileProtocolHandle(LcGrUriDesc ids)
        {
            this.m_ids = ids;
        }

        /// Closes a previously opened filesystem handle.
        public override bool Close()
        {
            return true;
        }

        /// Reads a block of the file.  Returns 'true' only if count bytes were read.
        public override bool Read(byte[] data, ulong offset, ulong count)
        {
            // Each read goes straight to the service for that byte range of the version named in
            // the URI; nothing is cached here.
            return RetrieveModelData.DownloadBlock(m_ids, offset, count, data);
        }

        /// Writes a block of the file.  Writing is not supported.
        public override bool Write(byte[] data, ulong offset, ulong count)
        {
            throw new NotSupportedException();
        }
    }

}
