/*
 * Periodic check, made only while logged in, of whether the loaded models have newer versions on
 * the server. It reads the loaded ids under the glue data lock, releases the lock, runs a one-shot
 * model-description retrieval and blocks on it. It then compares versions and sets the
 * refresh-required flag. Every return path reports success, so no error is registered and no
 * backoff builds up.
 */
using System.Collections.Generic;
using System;

namespace Pelvotor.Glue.Rest
{
    using Autodesk.Pelvotor.Api.Interop;
    public class TaskCheckForUpdatedModels : GlueRestPeriodicTask
    {
        public TaskCheckForUpdatedModels()
            : base("Check for Updated Models", true, true)
        {
        }
        protected override bool Execute()
        {
            GlueRestImpl glue = GlueRestImpl.CSharpInstance;
            if (null == glue)
            {
                return true;
            }
            List<LcGrUriDesc> loaded_model_ids;
            LcGrUriDesc loaded_file_id = new LcGrUriDesc();
            using (DataLockHelper dc = new DataLockHelper(glue))
            {
                // no error if we are not logged in
                if (!glue.IsLoggedIn(dc.Lock))
                {
                    return true;
                }
                // if refresh is required, we already know there is a newer one
                if (glue.GetRefreshRequired(dc.Lock))
                {
                    return true;
                }
                loaded_file_id = glue.GetLoadedFileIds(dc.Lock);
                // A loaded file that is itself a model is checked alone; otherwise the loaded
                // model list is used.
                if (LcGrUriDescUriType.Model == loaded_file_id.UriType)
                {
                    loaded_model_ids = new List<LcGrUriDesc> { loaded_file_id };
                }
                else
                {
                    loaded_model_ids = glue.GetLoadedModelIds(dc.Lock);
                }
            }
            if (loaded_model_ids.Count == 0)
            {
                return true;
            }
            List<LcGrUriDesc> requested_refresh_model_ids = new List<LcGrUriDesc>();
            foreach (LcGrUriDesc d in loaded_model_ids)
            {
                // Copies are sent so that loaded_model_ids keeps the loaded version ids for the
                // comparison below.
                var req = new LcGrUriDesc(d);
                req.VersionId = Guid.Empty;
                requested_refresh_model_ids.Add(req);
            }
            // retrieve the latest model version descriptions
            TaskRetrieveModelDescsByVersion model_descs_task
                = new TaskRetrieveModelDescsByVersion(requested_refresh_model_ids, null);
            // One failure completes the retrieval, so Wait below returns instead of blocking
            // through retries.
            model_descs_task.MaxFailures = 1;
            TaskManager.Instance.RunOneShotTask(model_descs_task);
            model_descs_task.Wait();
            // no update is possible if retrieval failed
            if (!model_descs_task.LastRunSuccessful)
            {
                return true;
            }
            foreach (LcGrUriDesc desc in loaded_model_ids)
            {
                // compare retrieved versions to currently loaded ones,
                // and if they differ, we mark the session as requiring
                // refresh
                LcGrFileDesc latest_desc = model_descs_task.FoundFileDescs[desc.ResourceId];
                // A model missing from the results also counts as changed.
                if (null == latest_desc || latest_desc.VersionId != desc.VersionId)
                {
                    using (DataLockHelper dc = new DataLockHelper(glue))
                    {
                        glue.SetRefreshRequired(dc.Lock);
                        // One flag is enough, and leaving the using block releases the data lock.
                        break;
                    }
                }
            }
            return true;
        }
    }
}
