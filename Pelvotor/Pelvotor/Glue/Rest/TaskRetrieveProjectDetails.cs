/*
 * Downloads the project tree of one project and merges it into the local store through
 * ReconcileProjectDetails. Login and the REST client are obtained under the data lock, and the
 * project_tree call runs without it. After a cancel check, the lock is retaken for the reconcile
 * step.
 */
using System;

using Autodesk.Pelvotor.Api;

namespace Pelvotor.Glue.Rest
{
    using Autodesk.Pelvotor.Api.Interop;
    public class TaskRetrieveProjectDetails : GlueRestOnDemandTask
    {
        private string m_account_id;
        private System.Guid m_project_id;

        public TaskRetrieveProjectDetails(string account_id, System.Guid project_id) : base("Retrieve Project Details : " + project_id.ToString(), true, true)
        {
            m_project_id = project_id;
            m_account_id = account_id;
            m_error_id = m_project_id.ToString();
        }

        protected override bool Execute()
        {
            var impl = GlueRestImpl.CSharpInstance;

            Autodesk.Glue.GlueRESTAPI rest_api;
            using (var lock_helper = new DataLockHelper(impl))
            {
                if (!impl.IsLoggedIn(lock_helper.Lock))
                {
                    return false;
                }

                rest_api = GetRestApi(impl, m_account_id);
            }

            Autodesk.Bim360.Glue.Entities.project_tree_response_v1 results;
            try
            {
                // Because of the null-conditional calls, a null client gives null results and an
                // exception with a null message, which the catch wraps like any other failure.
                results = rest_api?.project_tree(m_project_id.ToString(), null, -1, true, false, true);
                if (results == null || !rest_api.mAPISuccess)
                {
                    throw new System.Exception(rest_api?.mLastError);
                }
            }
            catch (Exception ex)
            {
                throw new GlueRestTaskException( string.Format( Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GluePlugin_TaskRetrieveProjectDetails_Error1"), m_project_id ), ex);
            }

            // A cancel here returns false before anything local is changed.
            if (ShouldCancel)
            {
                return false;
            }

            using (var lock_helper = new DataLockHelper(impl))
            {
                impl.ReconcileProjectDetails(results, lock_helper.Lock);
            }
            return true;
        }
    }
}
