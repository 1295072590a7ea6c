/*
 * A one-shot task that needs authorisation and reconciles one account's project list. It pages
 * through the projects 20 at a time, sorted by name. Each page is passed to
 * ReconcileProjectsAddEdit together with one shared projectIds set, and the set is then passed to
 * ReconcileProjectsDelete. The whole run holds the data lock.
 */
using Autodesk.Bim360.Entities;
using Autodesk.Bim360.Glue.Entities;
using Autodesk.Glue;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.OdViewDll;
using System;
using System.Collections.Generic;

namespace Pelvotor.Glue.Rest
{
    internal class TaskRetrieveAccountProjects : GlueRestOneShotTask
    {
        private string m_account_id;

        public TaskRetrieveAccountProjects(string account_id)
          : base("Retrieve Account Projects : " + account_id, true, true)
        {
            this.m_account_id = account_id;
            // The account id is also recorded as the task's error id.
            this.m_error_id = this.m_account_id;
        }

        protected override bool Execute()
        {
            GlueRestImpl instance = GlueRestImpl.CSharpInstance;
            HashSet<Guid> projectIds = new HashSet<Guid>();
            using (DataLockHelper helper = new DataLockHelper(instance))
            {
                // When not logged in, the run ends unsuccessfully without throwing.
                if (!instance.IsLoggedIn(helper.Lock))
                    return false;

                GlueRESTAPI restApi = this.GetRestApi(instance, this.m_account_id);
                string authUserId = instance.GetAuthUserId(this.m_account_id, helper.Lock);
                int pageNumber = 1;
                bool morePages = true;
                while (morePages)
                {
                    project_list_response_v1 projectListResponseV1;
                    try
                    {
                        // A null API object gives a null response, so the check below throws with
                        // a null message. That exception is then rewrapped with the account id.
                        projectListResponseV1 = restApi?.project_list(pageNumber, 20, "name_asc", "", authUserId, "", false, false, false);
                        if (projectListResponseV1 == null || !restApi.mAPISuccess)
                            throw new GlueRestTaskException(restApi?.mLastError);
                    }
                    catch (Exception ex)
                    {
                        throw new GlueRestTaskException(string.Format(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GluePlugin_TaskRetrieveAccountProjects_Error1"), this.m_account_id), ex);
                    }

                    // Cancelling between pages returns before ReconcileProjectsDelete. Pages
                    // already passed to ReconcileProjectsAddEdit are not undone, and no delete
                    // step runs.
                    if (this.ShouldCancel)
                        return false;

                    instance.ReconcileProjectsAddEdit(projectListResponseV1, projectIds, helper.Lock);
                    // For example, page 1 reporting more_pages as 1 leads to a request for page 2;
                    // a value of 0 or less ends the loop.
                    morePages = projectListResponseV1.more_pages > 0;
                    ++pageNumber;
                }

                instance.ReconcileProjectsDelete(this.m_account_id, projectIds, helper.Lock);
            }

            return true;
        }
    }
}
