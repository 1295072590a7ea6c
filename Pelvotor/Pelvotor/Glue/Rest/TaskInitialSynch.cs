/*
 * One-shot synch, run only while logged in, that refreshes the project list. When no project is
 * loaded yet, it points thumbnails at the persisted project and optionally queues loading its
 * details. Being logged out or a failed project retrieval fails the run, so ExecuteWrapper backs
 * off and retries, while a missing or unknown persisted project finishes successfully.
 */
using Autodesk.Glue;
using System;

namespace Pelvotor.Glue.Rest
{
    using Autodesk.Pelvotor.Api.Interop;
    internal class TaskInitialSynch : GlueRestOneShotTask
    {
        public TaskInitialSynch()
            : base("Initial Synch", true, true)
        {
        }
        protected override bool Execute()
        {
            GlueRestImpl glue = GlueRestImpl.CSharpInstance;
            // make sure we are logged in, no need to spam server
            // with unnecessary requests
            using (DataLockHelper bigLock = new DataLockHelper(glue))
            {
                if (!glue.IsLoggedIn(bigLock.Lock))
                {
                    return false;
                }
            }
            // retrieve the project list
            GlueRestOnDemandTask project_task = glue.RetrieveProjects;
            TaskManager.Instance.RunOnDemandTask(project_task);
            // Blocks until the on-demand task completes, which happens on success or after its
            // failure limit.
            project_task.Wait();
            if (!project_task.LastRunSuccessful)
            {
                return false;
            }
            // try to load the persisted project, if not yet loaded.
            LcGrProjectDesc desc = null;
            using (DataLockHelper bigLock = new DataLockHelper(glue))
            {
                // A project that is already loaded means there is nothing to restore.
                if (glue.GetLoadedProject(bigLock.Lock) != System.Guid.Empty)
                {
                    return true;
                }
                var persisted_project_id = glue.GetPersistedProjectId(bigLock.Lock);
                if (persisted_project_id == System.Guid.Empty)
                {
                    return true;
                }
                // The persisted project must appear in the freshly retrieved list.
                desc = glue.FindProject(persisted_project_id, bigLock.Lock);
                if (null == desc)
                {
                    return true;
                }
                glue.SetThumbnailsProject(bigLock.Lock, persisted_project_id);
            }
            // open the persisted project if preloading flag is not set
            if (!LcUOption.GetBoolean("general.bim360.flags.disable_login_triggered_preload"))
            {
                GlueRestOnDemandTask details_task = glue.RetrieveProjectDetails(desc.AccountId, desc.Id);
                // Queued without waiting, so this run succeeds whatever the details retrieval
                // does.
                TaskManager.Instance.RunOnDemandTask(details_task);
            }
            return true;
        }
    }
}
