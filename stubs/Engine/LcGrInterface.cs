// Engine stand-in: the director side of 028's Api.Interop LcGrInterface. Natively the Glue hub calls
// back into a managed implementation (015 GlueRestImpl overrides these members); here the wrapper
// made with "new" owns a native block and registers itself as the director of that block, and a
// plain wrapper of the same block (LcGrInterface.Instance) hands each call on to it. With no
// director, a call answers the empty value. ProcessChanges / ProcessErrors run the director's
// processing (DispatchProcess); the loaded scene is read from the main document's models.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcGrInterface
    {
        private static readonly Dictionary<IntPtr, LcGrInterface> s_directors = new Dictionary<IntPtr, LcGrInterface>();

        protected unsafe LcGrInterface()
        {
            m_handle = (IntPtr)NativeObjects.New<global::LcGrInterface>();
            m_ownership = NativeHandleOwnership.Owned;
            lock (s_directors) { s_directors[m_handle] = this; }
        }

        private LcGrInterface Director
        {
            get
            {
                LcGrInterface d = DirectorOf(m_handle);
                return d == this ? null : d;
            }
        }

        // The director registered for a native block; null when there is none.
        private static LcGrInterface DirectorOf(IntPtr native)
        {
            LcGrInterface d;
            lock (s_directors) { s_directors.TryGetValue(native, out d); }
            return d;
        }

        public LcGrDataLock AcquireLock() { return AcquireLock(null); }

        // Natively ProcessChanges / ProcessErrors (Module1.tv / tu) run the director's managed
        // processing under the data lock: changes (then the log is cleared: each is told once) and
        // the status, or the errors.
        internal static unsafe void DispatchProcess(global::LcGrInterface* native, bool errors)
        {
            LcGrInterface d = DirectorOf((IntPtr)native);
            if (d == null)
            {
                return;
            }
            LcGrDataLock data_lock = d.AcquireLock(null);
            try
            {
                if (errors)
                {
                    d.ProcessErrorsManaged(data_lock);
                }
                else
                {
                    d.ProcessChangesManaged(data_lock);
                    d.ClearChanges(data_lock);
                    d.ProcessGlueStatusChangedManaged(data_lock);
                }
            }
            finally
            {
                d.ReleaseLock(data_lock);
            }
        }

        // Natively GetLoadedSceneAsAggregate (Module1.tw) describes the kernel's loaded scene: each model of
        // the main document whose file is a URI that the director parses as a model version is a sub-model
        // with that URI's ids (a local model adds none); the aggregate's own ids are the document file's.
        internal static unsafe global::LcGrAggregateDef.ConversionResult LoadedSceneAsAggregate(global::LcGrInterface* native, global::LcOpKernel* kernel, global::LcGrAggregateDef* aggregate)
        {
            LcGrInterface d = DirectorOf((IntPtr)native);
            var models = LcGrAggregateModels.Of(aggregate);
            models.Clear();
            Document document = Application.MainDocument;
            if (d == null || document == null || NativeHandleImpl.GetHandle(document.State) != (IntPtr)kernel)
            {
                return (global::LcGrAggregateDef.ConversionResult)LcGrAggregateDefConversionResult.NoModels;
            }
            var file = new LcGrUriDesc();
            string name;
            if (d.ParseUri(document.FileName, file, out name) == LcGrInterfaceParseUriResult.ResourceVersion)
            {
                LcGrNew.Copy(file, global::NativeMethods.LcGrAggregateDefGetIds(aggregate));
            }
            bool local = false;
            foreach (var model in document.Models)
            {
                var ids = new LcGrUriDesc();
                if (d.ParseUri(model.FileName, ids, out name) != LcGrInterfaceParseUriResult.ResourceVersion)
                {
                    local = true;
                }
                else if (ids.UriType == LcGrUriDescUriType.Model)
                {
                    models.Add(new LcGrAggregateModels { InstanceId = Guid.NewGuid(), ModelId = ids.ResourceId, VersionId = ids.VersionId, Name = name, Account = ids.AccountId, Project = ids.ProjectId });
                }
            }
            LcGrAggregateDefConversionResult result = models.Count == 0 ? LcGrAggregateDefConversionResult.NoModels : local ? LcGrAggregateDefConversionResult.Local
                : models.Select(m => m.Project).Distinct().Count() > 1 ? LcGrAggregateDefConversionResult.MixedProjects : LcGrAggregateDefConversionResult.Perfect;
            return (global::LcGrAggregateDef.ConversionResult)result;
        }

        public virtual void GetLoadedAccount(out string account_id, LcGrDataLock data_lock) { var d = Director; if (d != null) { d.GetLoadedAccount(out account_id, data_lock); return; } account_id = default; }
        public virtual Guid GetLoadedProject(LcGrDataLock data_lock) { var d = Director; if (d != null) { return d.GetLoadedProject(data_lock); } return default; }
        public virtual Guid GetLoadedFile(LcGrDataLock data_lock) { var d = Director; if (d != null) { return d.GetLoadedFile(data_lock); } return default; }
        public virtual LcGrUriDesc GetLoadedFileIds(LcGrDataLock data_lock) { var d = Director; if (d != null) { return d.GetLoadedFileIds(data_lock); } return default; }
        public virtual bool HasAnyGlueModelOpen(LcGrDataLock data_lock) { var d = Director; if (d != null) { return d.HasAnyGlueModelOpen(data_lock); } return default; }
        public virtual void GetIconPaths(LcGrUriDesc ids, out string large_icon, out string small_icon) { var d = Director; if (d != null) { d.GetIconPaths(ids, out large_icon, out small_icon); return; } large_icon = default; small_icon = default; }
        public virtual LcGrInterfaceLogInResult OnDemandLogIn() { var d = Director; if (d != null) { return d.OnDemandLogIn(); } return default; }
        public virtual bool NeedA360LogIn(LcGrDataLock data_lock) { var d = Director; if (d != null) { return d.NeedA360LogIn(data_lock); } return default; }
        public virtual void ClearAuthTokens(LcGrDataLock data_lock) { var d = Director; if (d != null) { d.ClearAuthTokens(data_lock); return; } }
        public virtual LcGrInterfaceLogInResult GetLogInResult(LcGrDataLock data_lock) { var d = Director; if (d != null) { return d.GetLogInResult(data_lock); } return default; }
        public virtual LcGrDataLock TryAcquireLock() { var d = Director; if (d != null) { return d.TryAcquireLock(); } return default; }
        public virtual LcGrDataLock AcquireLock(LcGrDataLock existing_lock) { var d = Director; if (d != null) { return d.AcquireLock(existing_lock); } return default; }
        public virtual void ReleaseLock(LcGrDataLock data_lock) { var d = Director; if (d != null) { d.ReleaseLock(data_lock); return; } }
        public virtual int GetNumAccounts(LcGrDataLock data_lock) { var d = Director; if (d != null) { return d.GetNumAccounts(data_lock); } return default; }
        public virtual LcGrAccountDesc GetAccount(int idx, LcGrDataLock data_lock) { var d = Director; if (d != null) { return d.GetAccount(idx, data_lock); } return default; }
        public virtual LcGrAccountDesc FindAccount(string id, LcGrDataLock data_lock) { var d = Director; if (d != null) { return d.FindAccount(id, data_lock); } return default; }
        public virtual void ResetAccounts(LcGrDataLock data_lock) { var d = Director; if (d != null) { d.ResetAccounts(data_lock); return; } }
        public virtual int GetNumProjects(LcGrDataLock data_lock) { var d = Director; if (d != null) { return d.GetNumProjects(data_lock); } return default; }
        public virtual LcGrProjectDesc GetProject(int idx, LcGrDataLock data_lock) { var d = Director; if (d != null) { return d.GetProject(idx, data_lock); } return default; }
        public virtual LcGrProjectDesc FindProject(Guid id, LcGrDataLock data_lock) { var d = Director; if (d != null) { return d.FindProject(id, data_lock); } return default; }
        public virtual void ResetProjects(LcGrDataLock data_lock) { var d = Director; if (d != null) { d.ResetProjects(data_lock); return; } }
        public virtual void ResetAllProjectContents(LcGrDataLock data_lock) { var d = Director; if (d != null) { d.ResetAllProjectContents(data_lock); return; } }
        public virtual int GetNumModelTreeItems(Guid project, LcGrDataLock data_lock) { var d = Director; if (d != null) { return d.GetNumModelTreeItems(project, data_lock); } return default; }
        public virtual int GetNumModelTreeItems(Guid project, LcGrDataLock data_lock, Guid folder) { var d = Director; if (d != null) { return d.GetNumModelTreeItems(project, data_lock, folder); } return default; }
        public virtual int GetNumModels(Guid project, LcGrDataLock data_lock, bool recurse, Guid folder) { var d = Director; if (d != null) { return d.GetNumModels(project, data_lock, recurse, folder); } return default; }
        public virtual LcGrFileDesc GetModel(int idx, Guid project, LcGrDataLock data_lock) { var d = Director; if (d != null) { return d.GetModel(idx, project, data_lock); } return default; }
        public virtual LcGrFileDesc GetModel(int idx, Guid project, LcGrDataLock data_lock, Guid folder) { var d = Director; if (d != null) { return d.GetModel(idx, project, data_lock, folder); } return default; }
        public virtual LcGrFileDesc FindModel(Guid id, Guid project, LcGrDataLock data_lock) { var d = Director; if (d != null) { return d.FindModel(id, project, data_lock); } return default; }
        public virtual void ResetModels(LcGrDataLock data_lock, Guid project) { var d = Director; if (d != null) { d.ResetModels(data_lock, project); return; } }
        public virtual LcGrFileDesc GetModelVersion(LcGrUriDesc ids) { var d = Director; if (d != null) { return d.GetModelVersion(ids); } return default; }
        public virtual int GetNumMergedModelTreeItems(Guid project, LcGrDataLock data_lock) { var d = Director; if (d != null) { return d.GetNumMergedModelTreeItems(project, data_lock); } return default; }
        public virtual int GetNumMergedModelTreeItems(Guid project, LcGrDataLock data_lock, Guid folder) { var d = Director; if (d != null) { return d.GetNumMergedModelTreeItems(project, data_lock, folder); } return default; }
        public virtual int GetNumMergedModels(Guid project, LcGrDataLock data_lock, bool recurse, Guid folder) { var d = Director; if (d != null) { return d.GetNumMergedModels(project, data_lock, recurse, folder); } return default; }
        public virtual LcGrFileDesc GetMergedModel(int idx, Guid project, LcGrDataLock data_lock) { var d = Director; if (d != null) { return d.GetMergedModel(idx, project, data_lock); } return default; }
        public virtual LcGrFileDesc GetMergedModel(int idx, Guid project, LcGrDataLock data_lock, Guid folder) { var d = Director; if (d != null) { return d.GetMergedModel(idx, project, data_lock, folder); } return default; }
        public virtual LcGrFileDesc FindMergedModel(Guid id, Guid project, LcGrDataLock data_lock) { var d = Director; if (d != null) { return d.FindMergedModel(id, project, data_lock); } return default; }
        public virtual void ResetMergedModels(LcGrDataLock data_lock, Guid project) { var d = Director; if (d != null) { d.ResetMergedModels(data_lock, project); return; } }
        public virtual LcGrFileDescParseStatus CheckModelVersionParseStatus(LcGrUriDesc ids, Progress progress, LcGrSynchContext sync_context) { var d = Director; if (d != null) { return d.CheckModelVersionParseStatus(ids, progress, sync_context); } return default; }
        public virtual LcGrFileDescParseStatus CheckMergedModelVersionParseStatus(LcGrUriDesc ids, Progress progress, LcGrSynchContext sync_context) { var d = Director; if (d != null) { return d.CheckMergedModelVersionParseStatus(ids, progress, sync_context); } return default; }
        public virtual bool GetAggregate(LcGrUriDesc ids, LcGrAggregateDef agg_def) { var d = Director; if (d != null) { return d.GetAggregate(ids, agg_def); } return default; }
        public virtual Guid GetLatestCompletedAggregateVersion(LcGrUriDesc ids) { var d = Director; if (d != null) { return d.GetLatestCompletedAggregateVersion(ids); } return default; }
        public virtual bool SaveAggregateToGlue(LcGrAggregateDef agg_def, string nwf_file, Progress progress, out string uri) { var d = Director; if (d != null) { return d.SaveAggregateToGlue(agg_def, nwf_file, progress, out uri); } uri = default; return default; }
        public virtual LcGrInterfaceVersionStatus ResourceVersionCheck(LcGrUriDesc ids, LcGrSynchContext sync_context) { var d = Director; if (d != null) { return d.ResourceVersionCheck(ids, sync_context); } return default; }
        public virtual bool HasModelVersionFileSize(Guid version_id, LcGrDataLock data_lock) { var d = Director; if (d != null) { return d.HasModelVersionFileSize(version_id, data_lock); } return default; }
        public virtual ulong GetModelVersionFileSize(Guid version_id, LcGrDataLock data_lock) { var d = Director; if (d != null) { return d.GetModelVersionFileSize(version_id, data_lock); } return default; }
        public virtual int GetNumChanges(LcGrDataLock data_lock) { var d = Director; if (d != null) { return d.GetNumChanges(data_lock); } return default; }
        public virtual LcGrChangeDesc GetChange(int idx, LcGrDataLock data_lock) { var d = Director; if (d != null) { return d.GetChange(idx, data_lock); } return default; }
        public virtual void ClearChanges(LcGrDataLock data_lock) { var d = Director; if (d != null) { d.ClearChanges(data_lock); return; } }
        public virtual void ProcessChangesManaged(LcGrDataLock data_lock) { var d = Director; if (d != null) { d.ProcessChangesManaged(data_lock); return; } }
        public virtual int GetLatestChangeNumber(LcGrDataLock data_lock) { var d = Director; if (d != null) { return d.GetLatestChangeNumber(data_lock); } return default; }
        public virtual int GetNumErrors(LcGrDataLock data_lock) { var d = Director; if (d != null) { return d.GetNumErrors(data_lock); } return default; }
        public virtual LcGrErrorDesc GetError(int idx, LcGrDataLock data_lock) { var d = Director; if (d != null) { return d.GetError(idx, data_lock); } return default; }
        public virtual void ProcessErrorsManaged(LcGrDataLock data_lock) { var d = Director; if (d != null) { d.ProcessErrorsManaged(data_lock); return; } }
        public virtual void ProcessGlueStatusChangedManaged(LcGrDataLock data_lock) { var d = Director; if (d != null) { d.ProcessGlueStatusChangedManaged(data_lock); return; } }
        public virtual void UriForResourceVersion(LcGrUriDesc ids, string display_name, out string uri) { var d = Director; if (d != null) { d.UriForResourceVersion(ids, display_name, out uri); return; } uri = default; }
        public virtual void UriForNewResource(LcGrUriDesc ids, string display_name, out string uri) { var d = Director; if (d != null) { d.UriForNewResource(ids, display_name, out uri); return; } uri = default; }
        public virtual LcGrInterfaceParseUriResult ParseUri(string uri, LcGrUriDesc uri_desc, out string display_name) { var d = Director; if (d != null) { return d.ParseUri(uri, uri_desc, out display_name); } display_name = default; return default; }
        public virtual void ToUnversionedUri(string versioned_uri, out string unversioned_uri) { var d = Director; if (d != null) { d.ToUnversionedUri(versioned_uri, out unversioned_uri); return; } unversioned_uri = default; }
        public virtual bool ToVersionedUri(string uri, out string versioned_uri, LcGrSynchContext sync_context) { var d = Director; if (d != null) { return d.ToVersionedUri(uri, out versioned_uri, sync_context); } versioned_uri = default; return default; }
        public virtual bool RequestPelvotorToken(string request_id, string environment, out string token, out string token_hash) { var d = Director; if (d != null) { return d.RequestPelvotorToken(request_id, environment, out token, out token_hash); } token = default; token_hash = default; return default; }
        public virtual bool CanShowSoftwareUpdates() { var d = Director; if (d != null) { return d.CanShowSoftwareUpdates(); } return default; }
        public virtual bool ShowSoftwareUpdates() { var d = Director; if (d != null) { return d.ShowSoftwareUpdates(); } return default; }
        public virtual LcGrInterfaceNwfDownloadStatus DownloadNwfData(string account_id, LcGrFileInfo merged_model_info, string local_filename, Progress progress) { var d = Director; if (d != null) { return d.DownloadNwfData(account_id, merged_model_info, local_filename, progress); } return default; }
        public virtual LcGrInterfaceNwfCompareStatus CompareNwfMetadata(String account_id, LcGrFileInfo merged_model_loaded, LcGrFileInfo merged_model_new) { var d = Director; if (d != null) { return d.CompareNwfMetadata(account_id, merged_model_loaded, merged_model_new); } return default; }
        public virtual void SetNwfMergeFile(string filename) { var d = Director; if (d != null) { d.SetNwfMergeFile(filename); return; } }
        public virtual void GetNwfMergeFile(out string filename) { var d = Director; if (d != null) { d.GetNwfMergeFile(out filename); return; } filename = default; }
        public virtual LcGrInterfaceNewFilenameStatus AskUserForNewFilename(out string display_name, LcGrUriDescUriType uri_type, bool allow_project_change, LcGrUriDesc ids) { var d = Director; if (d != null) { return d.AskUserForNewFilename(out display_name, uri_type, allow_project_change, ids); } display_name = default; return default; }
        public virtual LcGrInterfaceAppendStatus DoGlueAppend() { var d = Director; if (d != null) { return d.DoGlueAppend(); } return default; }
        public virtual bool ConfirmGlueCompatibility(LcGrInterfaceCompatWarnReason reason) { var d = Director; if (d != null) { return d.ConfirmGlueCompatibility(reason); } return default; }
        public virtual void OnRefreshBeginning() { var d = Director; if (d != null) { d.OnRefreshBeginning(); return; } }
        public virtual void OnRefreshComplete() { var d = Director; if (d != null) { d.OnRefreshComplete(); return; } }
    }
}
