/*
 * Downloads project and model thumbnails in the background, at most one download per run of a
 * periodic task. Callers push ids onto two concurrent queues through AddPriorityRequest and
 * AddRefreshRequest. Execute serves the priority queue first, then the refresh queue. Only when
 * both are empty does it scan the local store for a project, then for a file in the thumbnails
 * project, that still lacks a thumbnail. DesiredNextRunTick shortens the period while either queue
 * holds work, and each finished download is registered with AddThumbnail under the data lock.
 */
using System;
using System.Linq;
using System.Collections.Concurrent;
using System.Collections.Generic;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;

namespace Pelvotor.Glue.Rest
{
    using Autodesk.Pelvotor.Api.Interop;
    class TaskRetrieveThumbnails : GlueRestPeriodicTask
    {
        private ConcurrentQueue<LcGrUriDesc> m_priority_requests = new ConcurrentQueue<LcGrUriDesc>();
        private ConcurrentQueue<LcGrUriDesc> m_refresh_requests = new ConcurrentQueue<LcGrUriDesc>();
        /// <summary>
        /// Holds the ResourceId and VersionId pairs ever accepted as refresh requests; nothing
        /// removes them, so each pair is queued for refresh at most once over the task's lifetime.
        /// </summary>
        private HashSet<Tuple<System.Guid, System.Guid>> m_seen_refreshes = new HashSet<Tuple<System.Guid, System.Guid>>();

        /// <summary>
        /// Tick values are in units of 100 ns: 600,000,000 ticks and 1,000,000 ticks give the two
        /// periods.
        /// </summary>
        private long m_normal_desired_periodicity = 600000000; // 60s
        private long m_fast_desired_periodicity = 1000000; // 0.1s

        public TaskRetrieveThumbnails() : base("Retrieve Thumbnails", true, true)
        {
        }

        public override long DesiredNextRunTick
        {
            get
            {
                using (new TaskLockHelper())
                {
                    // A base value other than DateTime.MaxValue.Ticks takes precedence. Only when
                    // the base reports no schedule is the run time derived from LastRunTick and
                    // the queue state.
                    var base_value = DesiredNextRunTickBaseImpl();
                    if (base_value != System.DateTime.MaxValue.Ticks)
                    {
                        return base_value;
                    }

                    // Pending requests ask for the next run 0.1 s after the last one; with both
                    // queues empty the wait is 60 s.
                    if (m_priority_requests.Any() || m_refresh_requests.Any())
                    {
                        return LastRunTick + m_fast_desired_periodicity;
                    }
                    else
                    {
                        return LastRunTick + m_normal_desired_periodicity;
                    }
                }
            }
        }

        protected override bool Execute()
        {
            var impl = GlueRestImpl.CSharpInstance;

            using (var lock_helper = new DataLockHelper(impl))
            {
                if (!impl.IsLoggedIn(lock_helper.Lock))
                {
                    return true; // we don;t want this to reschedule until we are with it
                }
            }

            // Nothing is dequeued or scanned until the cached thumbnails have finished loading.
            if (!impl.LoadCachedThumbnailsIsCompleted())
            {
                return true;
            }

            // One request is served per run. If TryDequeue finds the queue already emptied, the
            // run ends with true without looking at the refresh queue.
            if (m_priority_requests.Any())
            {
                LcGrUriDesc outValue;
                if (m_priority_requests.TryDequeue(out outValue))
                {
                    // A request with an empty ResourceId names a project and is fetched by
                    // ProjectId; otherwise it names a model version.
                    if (outValue.ResourceId == System.Guid.Empty)
                    {
                        return DownloadProjectThumbnail(impl, outValue.AccountId, outValue.ProjectId);
                    }
                    else
                    {
                        return DownloadModelThumbnail(impl, outValue.AccountId, outValue.ResourceId, outValue.VersionId);
                    }
                }
            }
            else if (m_refresh_requests.Any())
            {
                LcGrUriDesc outValue;
                // A dequeued request is gone from the queue, so a download that throws is not
                // retried from here. Its pair also stays in m_seen_refreshes, which blocks it from
                // being queued again as a refresh.
                if (m_refresh_requests.TryDequeue(out outValue))
                {
                    if (outValue.ResourceId == System.Guid.Empty)
                    {
                        return DownloadProjectThumbnail(impl, outValue.AccountId, outValue.ProjectId);
                    }
                    else
                    {
                        return DownloadModelThumbnail(impl, outValue.AccountId, outValue.ResourceId, outValue.VersionId);
                    }
                }
            }
            else
            {
                // In the background fill, projects without a thumbnail come first. A file is
                // looked for only inside the project GetThumbnailsProject returns, and that lookup
                // is skipped when the id is Guid.Empty.
                LcGrProjectDesc project = null;

                using (var lock_helper = new DataLockHelper(impl))
                {
                    project = impl.FindProjectWithoutThumbnail(lock_helper.Lock);
                }

                if (project != null)
                {
                    return DownloadProjectThumbnail(impl, project.AccountId, project.Id);
                }

                LcGrFileDesc file = null;
                using (var lock_helper = new DataLockHelper(impl))
                {
                    var project_id = impl.GetThumbnailsProject(lock_helper.Lock);
                    if (project_id != System.Guid.Empty)
                    {
                        file = impl.FindFileWithoutThumbnail(project_id, lock_helper.Lock);
                    }

                }
                if (file != null)
                {
                    return DownloadModelThumbnail(impl, file.AccountId, file.Id, file.VersionId);
                }
            }

            return true;
        }

        private bool DownloadProjectThumbnail( GlueRestImpl impl, string account_id, System.Guid project_id )
        {
            // A missing account id or project id returns false before any request is made.
            if( string.IsNullOrEmpty(account_id))
            {
                return false;
            }

            if( project_id == System.Guid.Empty)
            {
                return false;
            }

            m_error_id = project_id.ToString();

            var rest_api = GetRestApi(impl, account_id);

            // Project thumbnails use a path derived from the project id, whereas model thumbnails
            // use the version id.
            var path = impl.CalculateThumbnailPath(project_id);

            try
            {
                var result = rest_api.project_thumbnail_download(project_id.ToString(), path);
                if (!result || !rest_api.mAPISuccess)
                {
                    throw new System.Exception(rest_api.mLastError);
                }
            }
            catch( Exception ex)
            {
                throw new GlueRestTaskException( string.Format( Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GluePlugin_TaskRetrieveThumbnails_Error1"), project_id ), ex);
            }

            // The thumbnail is registered only after the download succeeded, because a failure
            // throws before this point.
            using (DataLockHelper lock_helper = new DataLockHelper(impl))
            {
                impl.AddThumbnail(lock_helper.Lock, project_id, path);
            }

            return true;
        }

        private bool DownloadModelThumbnail(GlueRestImpl impl, string account_id, System.Guid model_id, System.Guid version_id)
        {
            if (string.IsNullOrEmpty(account_id))
            {
                return false;
            }

            if (model_id == System.Guid.Empty || version_id == System.Guid.Empty)
            {
                return false;
            }

            m_error_id = model_id.ToString();

            var rest_api = GetRestApi(impl, account_id);

            var path = impl.CalculateThumbnailPath(version_id);

            try
            {
                var result = rest_api.model_thumbnail_download(model_id.ToString(), path, version_id.ToString());
                if (!result || !rest_api.mAPISuccess)
                {
                    throw new System.Exception(rest_api.mLastError);
                }
            }
            catch( Exception ex )
            {
                throw new GlueRestTaskException( string.Format( Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GluePlugin_TaskRetrieveThumbnails_Error2"), model_id ), ex);
            }

            using (DataLockHelper lock_helper = new DataLockHelper(impl))
            {
                // The thumbnail is keyed by version id, so each model version keeps its own
                // thumbnail.
                impl.AddThumbnail(lock_helper.Lock, version_id, path);
            }

            return true;
        }


        public void AddPriorityRequest(LcGrUriDesc uri_desc)
        {
            if (uri_desc == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(uri_desc.AccountId))
            {
                return;
            }

            // Duplicates are checked only against requests still in the queue; once one has been
            // served, the same id can be queued again.
            if (m_priority_requests.Any(x => x.ValueEquals(uri_desc)))
            {
                return;
            }

            m_priority_requests.Enqueue(uri_desc);
        }

        public void AddRefreshRequest(LcGrUriDesc uri_desc)
        {
            if (uri_desc == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(uri_desc.AccountId))
            {
                return;
            }

            if (m_refresh_requests.Any(x => x.ValueEquals(uri_desc)))
            {
                return;
            }

            // Unlike a priority request, a refresh is refused when its pair was accepted before,
            // even if that earlier request has already been served.
            if (m_seen_refreshes.Contains(new Tuple<System.Guid, System.Guid>(uri_desc.ResourceId, uri_desc.VersionId)))
            {
                return;
            }

            m_refresh_requests.Enqueue(uri_desc);
            m_seen_refreshes.Add(new Tuple<System.Guid, System.Guid>(uri_desc.ResourceId, uri_desc.VersionId));
        }
    }
}
