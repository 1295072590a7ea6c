/*
 * A one-shot task that needs authorisation and asks the v3 client for the last completed merged
 * model of a resource. On success it exposes that model's version number and version id. The
 * client is fetched under the data lock, and the blocking request runs after the lock is released.
 */
using Autodesk.Bim360.Glue.Entities.V3;
using Autodesk.Bim360.Glue.Rest.Client;
using Autodesk.Bim360.Glue.Rest.Client.Endpoints;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.OdViewDll;
using System;

namespace Pelvotor.Glue.Rest
{
    using Autodesk.Pelvotor.Api.Interop;
    internal class TaskRetrieveLatestCompletedAggregate : GlueRestOneShotTask
    {
        private LcGrUriDesc m_ids;

        public TaskRetrieveLatestCompletedAggregate(LcGrUriDesc ids)
          : base("Retrieve Latest Completed Aggregate", true, true)
        {
            this.m_ids = ids;
            // The resource id is also recorded as the task's error id.
            this.m_error_id = this.m_ids.ResourceId.ToString();
        }

        protected override bool Execute()
        {
            GlueRestImpl instance = GlueRestImpl.CSharpInstance;
            IGlueClient restApiV3;
            merged_model_info_detailed modelInfo;
            using (DataLockHelper helper = new DataLockHelper(instance))
            {
                // When not logged in, the run returns false, and VersionNum and VersionId keep
                // their earlier values.
                if (!instance.IsLoggedIn(helper.Lock))
                    return false;

                restApiV3 = this.GetRestApiV3(instance, this.m_ids.AccountId);
            }

            try
            {
                // Result blocks until the request finishes. A null reply and any request error are
                // both rethrown as GlueRestTaskException with the resource id in the message.
                modelInfo = MergedModelExtensions.v3_merged_model_last_completed(restApiV3, this.m_ids.ResourceId).Result;
                if (modelInfo == null)
                    throw new NullReferenceException("Glue REST API call returned null.");
            }
            catch (Exception ex)
            {
                throw new GlueRestTaskException(string.Format(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GluePlugin_TaskRetrieveAggregateDetails_Error1"), this.m_ids.ResourceId), ex);
            }

            this.VersionNum = modelInfo.model_version;
            this.VersionId = modelInfo.model_version_id;
            return true;
        }

        /// <summary>
        /// VersionNum is null until a successful run, and stays null if the model info has no
        /// version. VersionId is Guid.Empty until a successful run.
        /// </summary>
        public int? VersionNum { get; private set; }

        public Guid VersionId { get; private set; }
    }
}
