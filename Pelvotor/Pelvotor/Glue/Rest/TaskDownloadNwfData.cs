/*
 * Downloads a merged model's NWF file into an existing local file in 5 MiB ranged parts, reporting
 * progress through a FileStream subclass. The task gets the REST client under the glue data lock
 * and reads the file's metadata. It then loops range requests until the reported size is written,
 * checking for shutdown and user cancellation between parts. REST errors are wrapped in
 * GlueRestTaskException with a message naming the model, so ExecuteWrapper registers them under a
 * per-model job id. HasNwf tells callers whether a file was written.
 */
using System;
using System.IO;
using Autodesk.Pelvotor.Api;
using Autodesk.Bim360.Glue.Rest.Client.Endpoints;

namespace Pelvotor.Glue.Rest
{
    internal class NwfProgressStream : FileStream
    {
        /// <summary>
        /// An adapter for attaching the progress bar in Pelvotor to the progress
        /// of input/output to a file.
        /// </summary>
        /// <param name="path">Filename</param>
        /// <param name="mode">A FileMode</param>
        /// <param name="access">A FileAccess</param>
        /// <param name="total_size">The expected size in bytes.</param>
        /// <param name="progress">The Progress instance to reflect file progress in.</param>
        public NwfProgressStream(string path, FileMode mode, FileAccess access, Progress progress, long total_size)
            : base(path, mode, access)
        {
            m_progress = progress;
            m_total_size = total_size;
        }
        Progress m_progress;
        long m_total_size;
        double m_last_progress_update = 0.0;
        /// <summary>
        /// The fraction is (Position + pending + 1) / total, clamped to 0..1, and reported only
        /// after rising at least 0.05. For example, with a total of 1,000,000 and Position 0,
        /// writing 81,920 bytes gives about 0.082, so an update is sent.
        /// </summary>
        private void UpdateDisplayProgress(long pending_count)
        {
            const double MIN_PROGRESS_UPDATE = 0.05;
            if (null != m_progress && m_total_size > 0)
            {
                double new_progress = (double)(Position + pending_count + 1) / m_total_size;
                if (new_progress < 0.0)
                {
                    new_progress = 0.0;
                }
                if (new_progress > 1.0)
                {
                    new_progress = 1.0;
                }
                if ((new_progress - m_last_progress_update) >= MIN_PROGRESS_UPDATE)
                {
                    m_progress.Update(new_progress);
                    m_last_progress_update = new_progress;
                }
            }
        }
        public override int Read(byte[] array, int offset, int count)
        {
            UpdateDisplayProgress(0);
            return base.Read(array, offset, count);
        }
        public override void Write(byte[] array, int offset, int count)
        {
            // Writes count the pending bytes, so the bar reflects the data about to be written.
            UpdateDisplayProgress(count);
            base.Write(array, offset, count);
        }
    }

    internal class TaskDownloadNwfData : GlueRestOneShotTaskEx
    {
        private const Int64 MEGA_BYTE = 1024 * 1024;
        private const Int64 PART_SIZE = 5 * MEGA_BYTE;
        public TaskDownloadNwfData(string account_id, Guid merged_model_id, Guid merged_model_version_id, string local_filename, Progress progress)
            : base("TaskDownloadNwfData", true, true)
        {
            m_account_id = account_id;
            m_merged_model_id = merged_model_id;
            m_merged_model_version_id = merged_model_version_id;
            m_local_filename = local_filename;
            m_progress = progress;
            // Makes the error job id per model, for example TaskDownloadNwfData_ followed by the
            // GUID.
            m_error_id = m_merged_model_id.ToString();
            // Replaces the base default of the type name with a resource message naming the model.
            ExceptionMessage = string.Format(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GluePlugin_TaskDownloadNwfData_Error"), m_merged_model_id);
        }
        string m_account_id;
        Guid m_merged_model_id;
        Guid m_merged_model_version_id;
        string m_local_filename;
        Progress m_progress;
        bool m_has_nwf;
        public bool HasNwf
        {
            get { return m_has_nwf; }
        }
        protected override bool Execute()
        {
            // Cleared first so that a rerun which fails does not keep an earlier true.
            m_has_nwf = false;
            GlueRestImpl glue = GlueRestImpl.CSharpInstance;
            if (null == glue)
            {
                return false;
            }
            // acquire Glue API object lock and create client
            Autodesk.Bim360.Glue.Rest.Client.IGlueClient rest_api;
            using (DataLockHelper dc = new DataLockHelper(glue))
            {
                if (!glue.IsLoggedIn(dc.Lock))
                {
                    return false;
                }
                rest_api = GetRestApiV3(glue, m_account_id.ToString());
            }
            if (null != m_progress)
            {
                // Paired with EndSubOperation in the finally block, which also runs on cancel and
                // on error.
                m_progress.BeginSubOperation(0.5, Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GluePlugin_Streaming_Data"));
            }
            try
            {
                // A 404 yields null instead of an exception; other faults are wrapped.
                var info = TryCatchThrow404(() => rest_api.v3_nwf_metadata(m_merged_model_id, m_merged_model_version_id).Result);
                // A missing file is not a failure
                if (info == null)
                {
                    // Confirms that the merged model itself exists, so only a model without an NWF
                    // succeeds with HasNwf false.
                    TryCatchThrow(() => rest_api.v3_merged_model_info(m_merged_model_id, m_merged_model_version_id).Result);
                    return true;
                }
                // Write various progress state and checks for cancel/fail
                long total_size = info.object_size;
                VerifyThrow(() => total_size > 0, "nwf has zero size");

                long remaining_size = total_size;
                long start = 0, end;
                // FileMode.Truncate needs the file to exist and empties it; this open is outside
                // the wrappers, so IO errors escape unwrapped.
                using (Stream fs = new NwfProgressStream(m_local_filename, FileMode.Truncate, FileAccess.Write,
                    m_progress, total_size))
                {
                    while (remaining_size > 0)
                    {
                        if (this.ShouldCancel)
                        {
                            // Shutdown counts as a failed run.
                            return false;
                        }
                        if (null != m_progress && m_progress.IsCanceled)
                        {
                            // A user cancel completes the task on this failure, releasing waiters
                            // without a retry.
                            MaxFailures = 1;
                            return false;
                        }
                        // Download the file part, will be a max of 5MB. 
                        long part_size = remaining_size > PART_SIZE ? PART_SIZE : remaining_size;
                        // The end is inclusive: 12 MiB downloads as 0-5242879, 5242880-10485759,
                        // then 10485760-12582911, the last part being 2 MiB.
                        end = start + part_size - 1;

                        Stream resp = TryCatchThrow(() => rest_api.v3_download_nwf(m_merged_model_id, m_merged_model_version_id, start, end).Result);
                        VerifyThrow(() => resp != null, "null stream retuned from v3_download_nwf");

                        resp.CopyTo(fs);
                        // Keeps the write position at the end so the next part is appended.
                        fs.Seek(0, SeekOrigin.End);
                        remaining_size -= part_size;
                        start += part_size;
                    }
                }
            }
            finally
            {
                if (null != m_progress)
                {
                    m_progress.EndSubOperation();
                }
            }

            m_has_nwf = true;
            return true;
        }
    }
}
