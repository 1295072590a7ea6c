/*
 * Fetches server information for one model or merged-model version and mirrors it into the local
 * GlueRestImpl store, and fans that lookup out over a list of ids. TaskRetrieveModelDescByVersion
 * checks login and gets a REST client under the data lock, then calls model_info without the lock.
 * It then retakes the lock and either stores the returned version or deletes the local model when
 * nothing came back. TaskRetrieveModelDescsByVersion starts one such task per id, then waits on
 * them in list order, reports progress in two halves and collects each FoundFileDesc by
 * ResourceId.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelvotor.Glue.Rest
{
    using Autodesk.Pelvotor.Api.Interop;
    public class TaskRetrieveModelDescByVersion : GlueRestOneShotTask
    {
        LcGrUriDesc m_ids;

        public LcGrFileDesc FoundFileDesc { get; private set; }

        public LcGrUriDesc Ids { get { return m_ids; } }

        public TaskRetrieveModelDescByVersion(LcGrUriDesc ids) : base("Retrieve Model Desc By Version: " + ids.VersionId.ToString(), true, true)
        {
            m_ids = ids;
            m_error_id = m_ids.ResourceId.ToString();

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

                rest_api = GetRestApi(impl, m_ids.AccountId);
            }

            // A Guid.Empty version id means no particular version: model_info then gets a null
            // version string, and the same flag is passed to the Store call below.
            var no_version = m_ids.VersionId == System.Guid.Empty;

            Autodesk.Bim360.Glue.Entities.model_info_response_v2 model_info = null;

			try
			{ 
                var version_id = no_version ? null : m_ids.VersionId.ToString();
				model_info = rest_api.model_info(m_ids.ResourceId.ToString(), version_id);
	            if( model_info == null || !rest_api.mAPISuccess )
	            {
                    // This one server message is swallowed instead of thrown, so model_info keeps
                    // whatever came back; when that is null, the locked block below deletes the
                    // local model.
                    if(string.Equals(rest_api.mLastError, "This is not a valid Glue Model", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // do nothing
                    }
                    else
                    {
    		            throw new System.Exception(rest_api.mLastError);
                    }
	            }
			}
			catch(Exception ex)
			{
				// Any failure in the try, including the exception thrown just above, reaches the
				// caller as a GlueRestTaskException whose message is formatted with the resource
				// id.
				throw new GlueRestTaskException( string.Format( Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GluePlugin_TaskRetrieveModelDescByVersion_Error"), m_ids.ResourceId ), ex);
			}

            if (ShouldCancel)
            {
                return false;
            }

            using (var lock_helper = new DataLockHelper(impl))
            {
                // A null answer removes the local copy and leaves FoundFileDesc null; UriType
                // decides whether a merged model or a plain model is deleted.
                if (model_info == null)
                {
                    if( m_ids.UriType == LcGrUriDescUriType.MergedModel)
                    {
                        impl.DeleteMergedModel(m_ids.AccountId, m_ids.ProjectId, m_ids.ResourceId, lock_helper.Lock);
                    }
                    else // model
                    {
                        impl.DeleteModel(m_ids.AccountId, m_ids.ProjectId, m_ids.ResourceId, lock_helper.Lock);
                    }

                    FoundFileDesc = null;
                }
                else
                {
                    if( m_ids.UriType == LcGrUriDescUriType.MergedModel)
                    {
                        FoundFileDesc = impl.StoreMergedModelVersion(m_ids.AccountId, m_ids.ProjectId, model_info, lock_helper.Lock, no_version);
                    }
                    else
                    {
                        FoundFileDesc = impl.StoreModelVersion(m_ids.AccountId, m_ids.ProjectId, model_info, lock_helper.Lock, no_version);
                    }
                }
            }

            return true;
        }
    }

    public class TaskRetrieveModelDescsByVersion : GlueRestOneShotTask
    {
        List<LcGrUriDesc> m_ids_list;
        Autodesk.Pelvotor.Api.Progress m_progress;

        public Dictionary<System.Guid, LcGrFileDesc> FoundFileDescs { get; private set; }

        public TaskRetrieveModelDescsByVersion(List<LcGrUriDesc> ids_list, Autodesk.Pelvotor.Api.Progress progress) : base("Retrieve Model Descs By Version: ", true, true)
        {
            m_ids_list = ids_list;
            (m_progress) = (progress);
            MaxFailures = 1;
            FoundFileDescs = new Dictionary<System.Guid, LcGrFileDesc>();
        }

        protected override bool Execute()
        {
            var impl = GlueRestImpl.CSharpInstance;

            var task_list = new List<TaskRetrieveModelDescByVersion>();
            // Every task is started before any is waited on; a cancel seen in this loop returns
            // true without waiting for the started tasks and without filling FoundFileDescs.
            for (int index = 0; index < m_ids_list.Count; ++index)
            {
                LcGrUriDesc item = m_ids_list[index];

                var task = new TaskRetrieveModelDescByVersion(item);
                task_list.Add(task);

                TaskManager.Instance.RunOneShotTask(task);

                if (m_progress != null)
                {
                    // The first loop covers the lower half of the progress range: with 4 ids it
                    // reports 0, 0.125, 0.25 and 0.375.
                    m_progress.Update((double)index / ((double)m_ids_list.Count * 2));
                }

                if (m_progress != null && m_progress.IsCanceled)
                {
                    return true;
                }
            }

            for( int index = 0; index < task_list.Count; ++index)
            {
                var task = task_list[index];

                task.Wait();

                if( !task.LastRunSuccessful )
                {
                    // The first unsuccessful task, in list order, fails the whole run; entries
                    // stored before it stay in FoundFileDescs.
                    return false;
                }

                if( m_progress != null)
                {
                    // The second loop covers the upper half: with 4 tasks it reports 0.5, 0.625,
                    // 0.75 and 0.875.
                    m_progress.Update((double)(index + task_list.Count) / ((double)task_list.Count * 2));
                }

                // This check comes before the store below, so a cancel drops the current task's
                // result.
                if ( m_progress != null && m_progress.IsCanceled)
                {
                    return true;
                }

                // task_list and m_ids_list share indexes. Ids that repeat a ResourceId overwrite
                // the earlier entry, and the value is null when the model was deleted.
                FoundFileDescs[m_ids_list[index].ResourceId] = task.FoundFileDesc;
            }

            return true;
        }

    }
}
