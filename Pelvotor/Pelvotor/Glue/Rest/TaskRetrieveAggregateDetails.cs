/*
 * Fetches merged-model info for one specific version through the v3 client. For a merged model it
 * then batch-requests legacy metadata for the sub-model versions and stores each object size under
 * the data lock. Login is checked and the client is obtained under the data lock before any
 * network call. Any exception or null reply from the calls is rethrown as a task failure naming
 * the resource id. After a cancel check, the info is parsed into AggregateDef.
 */
using Autodesk.Bim360.Entities.Glue.V1;
using Autodesk.Bim360.Glue.Entities.V3;
using Autodesk.Bim360.Glue.Rest.Client;
using Autodesk.Bim360.Glue.Rest.Client.Endpoints;
using Autodesk.Bim360.Glue.Rest.Client.Endpoints.V2;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.OdViewDll;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelvotor.Glue.Rest
{
    using Autodesk.Pelvotor.Api.Interop;
    /// <summary>
    /// Reads merged-model details for one version and, for merged models, records the file size of
    /// each sub-model version.
    /// </summary>
    internal class TaskRetrieveAggregateDetails : GlueRestOneShotTask
    {
        private LcGrUriDesc m_ids;

        public TaskRetrieveAggregateDetails(LcGrUriDesc ids)
          : base("Retrieve Aggregate Details", true, true)
        {
            this.m_ids = ids;
            this.m_error_id = this.m_ids.ResourceId.ToString();
        }

        protected override bool Execute()
        {
            GlueRestImpl instance = GlueRestImpl.CSharpInstance;
            IGlueClient restApiV3;
            merged_model_info_detailed modelInfoDetailed;
            using (DataLockHelper helper = new DataLockHelper(instance))
            {
                // Not being logged in returns false rather than throwing, so no error message is
                // built.
                if (!instance.IsLoggedIn(helper.Lock))
                    return false;

                // Only the client is obtained under the data lock; the network calls below run
                // without it.
                restApiV3 = this.GetRestApiV3(instance, this.m_ids.AccountId);
            }

            try
            {
                // Passing the version id asks for that exact version. Result blocks until the call
                // ends, and any failure arrives wrapped in an AggregateException that the catch
                // below rewraps.
                modelInfoDetailed = MergedModelExtensions.v3_merged_model_info(restApiV3, this.m_ids.ResourceId, new Guid?(this.m_ids.VersionId)).Result;
                if (modelInfoDetailed == null)
                    throw new NullReferenceException("Glue REST API call returned null.");

                if (modelInfoDetailed.is_merged_model)
                {
                    List<RestModelInstance> models = modelInfoDetailed.merged_model_definition.Models;
                    // Sub-models without a version id are skipped and repeated ids are sent once.
                    // For example, versions A, A and none give the list [A].
                    IList<legacy_model_object_info> result = LegacyExtensions.v3_legacy_single_model_metadata(restApiV3, new batch_get_model_metadata()
                    {
                        model_version_ids = models.Where<RestModelInstance>(x => x.VersionId.HasValue).Select<RestModelInstance, Guid>(x => x.VersionId.Value).Distinct<Guid>().ToList<Guid>()
                    }, ModelFormat.fgf).Result;
                    // A null metadata reply records no sizes but does not fail the task.
                    if (result != null)
                    {
                        // The lock is taken once for the whole batch rather than once per entry.
                        using (DataLockHelper helper = new DataLockHelper(instance))
                        {
                            foreach (legacy_model_object_info modelObjectInfo in result)
                                instance.SetModelVersionFileSize(modelObjectInfo.model_version_id, (ulong)modelObjectInfo.object_size, helper.Lock);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new GlueRestTaskException(string.Format(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GluePlugin_TaskRetrieveAggregateDetails_Error1"), this.m_ids.ResourceId), ex);
            }

            // Cancellation is checked only after the network calls, so sizes recorded above remain
            // even when the task is cancelled.
            if (this.ShouldCancel)
                return false;

            // A null parse result, such as when a sub-model's details are missing, is raised as a
            // task failure.
            this.AggregateDef = instance.ParseAggregate(modelInfoDetailed, this.m_ids);
            if (this.AggregateDef == null)
                throw new GlueRestTaskException(string.Format(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GluePlugin_TaskRetrieveAggregateDetails_Error1"), this.m_ids.ResourceId), new Exception("Could not retrieve details of a sub-model"));

            return true;
        }

        public LcGrAggregateDef AggregateDef { get; private set; }
    }
}
