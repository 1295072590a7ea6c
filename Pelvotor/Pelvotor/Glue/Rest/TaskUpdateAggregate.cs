/*
 * Sends an updated aggregate (merged model) to the Glue REST v3 service, either as metadata alone
 * or together with its NWF file uploaded in 5 MB parts, then parses the server reply and stores
 * the resulting aggregate. Execute checks login and gets the account's client under a data lock,
 * builds the update payload, and then makes either one update call or a chunked upload: the first
 * part opens a transaction, later parts are sent against its id, and a commit finishes it.
 * SavedIds holds the ids returned for the saved model.
 */
using Autodesk.Bim360.Glue.Entities.V3;
using Autodesk.Bim360.Glue.Rest.Client;
using Autodesk.Bim360.Glue.Rest.Client.Endpoints;
using Autodesk.Pelvotor.Api;
using System;
using System.IO;
using System.Threading;

namespace Pelvotor.Glue.Rest
{
    using Autodesk.Pelvotor.Api.Interop;
    internal class TaskUpdateAggregate : GlueRestOneShotTaskEx
    {
        private Progress m_progress;
        private LcGrAggregateDef m_agg_def;
        private string m_nwf_file;
        private const long MEGA_BYTE = 1024 * 1024;
        /// <summary>
        /// Each upload part is at most 5 * 1,048,576 = 5,242,880 bytes.
        /// </summary>
        private const long PART_SIZE = MEGA_BYTE * 5;

        // most recently saved uri and it's folder id
        public LcGrUriDesc SavedIds { get; private set; }

        public TaskUpdateAggregate(LcGrAggregateDef agg_def, string nwf_file, Progress progress)
        : base("Update Aggregate", true, true, null)
        {
            m_agg_def = agg_def;
            m_nwf_file = nwf_file;
            m_progress = progress;
            // The aggregate's resource id is kept as the error id for this task.
            m_error_id = m_agg_def.Ids.ResourceId.ToString();
            ExceptionMessage = string.Format(Application.Resources.GetStringSafe("GluePlugin_TaskUpdateAggregate_Error1"), m_agg_def.Name);
        }

        protected override bool Execute()
        {
            IGlueClient rest_api;
            merged_model_info_detailed merged_model_info;

            GlueRestImpl impl = GlueRestImpl.CSharpInstance;

            // The lock is held only for the login check and client lookup and is released before
            // any network call.
            using (var threadlock = new DataLockHelper(impl))
            {
                if (!impl.IsLoggedIn(threadlock.Lock))
                {
                    return false;
                }

                rest_api = this.GetRestApiV3(impl, m_agg_def.Ids.AccountId);
            }

            // The payload is built from the aggregate definition before the cancel check, and both
            // upload paths send it.
            update_merged_model merged_model = impl.MakeUpdateMergedModel(m_agg_def);

            if (this.ShouldCancel)
            {
                return false;
            }

            if (null != m_progress)
            {
                m_progress.BeginSubOperation(0.5, Application.Resources.GetStringSafe("GluePlugin_Streaming_Data"));
            }

            try
            {
                // When this option is true, only the aggregate metadata is sent and no NWF file is
                // read.
                bool disable_nwf_upload = LcUOption.GetBoolean("general.bim360.flags.disable_nwf_upload");

                if (disable_nwf_upload)
                {
                    if ((null != m_progress) && (m_progress.IsCanceled == true))
                    {
                        // MaxFailures is set to 1 before each return caused by a progress cancel;
                        // the ShouldCancel returns leave it unchanged.
                        MaxFailures = 1;
                        return false;
                    }

                    merged_model_info = TryCatchThrow(() =>
                    {
                        return rest_api.v3_update_merged_model(m_agg_def.Ids.ResourceId, merged_model).Result;
                    });

                    VerifyThrow(() => merged_model_info != null, "null return from v3_update_merged_model");
                }
                else
                {
                    FileInfo file_info = new FileInfo(m_nwf_file);

                    // FileInfo.Length throws if the file does not exist, and an empty file fails
                    // this check, so the loop below runs at least once.
                    VerifyThrow(() => file_info != null && file_info.Length > 0, "Invalid nwf file");

                    using (Stream nwf_stream = new NwfProgressStream(m_nwf_file, FileMode.Open, FileAccess.Read, m_progress, file_info.Length))
                    {
                        var transaction = Guid.Empty;
                        long bytes = file_info.Length;
                        long from = 0, to = 0;
                        int part_number = 1;

                        // Cancellation is checked before every part, so a cancel stops the upload
                        // between parts.
                        while (bytes > 0)
                        {
                            if (this.ShouldCancel)
                            {
                                return false;
                            }

                            if ((null != m_progress) && (m_progress.IsCanceled == true))
                            {
                                MaxFailures = 1;
                                return false;
                            }

                            // For a 12 MB file (12,582,912 bytes) the parts are 0–5242879,
                            // 5242880–10485759 and 10485760–12582911, numbered 1 to 3; the last
                            // part takes only the remaining bytes.
                            long part_size = (bytes > PART_SIZE) ? PART_SIZE : bytes;

                            to = from + part_size - 1;

                            // Only the first part goes through v3_update_merged_model, which
                            // returns the transaction Guid that every later part and the commit
                            // refer to.
                            if (from == 0)
                            {
                                transaction = TryCatchThrow(() =>
                                {
                                    return rest_api.v3_update_merged_model(m_agg_def.Ids.ResourceId, merged_model, new ChunkInfo(from, to, file_info.Length, part_number), nwf_stream, "nwf").Result;
                                });

                                VerifyThrow(() => Guid.Empty != transaction, "Empty guid returned from v3_update_merged_model");
                            }
                            else
                            {
                                TryCatchThrow(() =>
                                {
                                    rest_api.v3_update_merged_model_chunk(m_agg_def.Ids.ResourceId, transaction, new ChunkInfo(from, to, file_info.Length, part_number), nwf_stream).Wait();
                                });
                            }

                            bytes -= part_size;
                            from += part_size;
                            ++part_number;
                        }

                        // Don't commit the upload if the user requests cancel during the upload, even after success.
                        if ((null != m_progress) && (m_progress.IsCanceled == true))
                        {
                            MaxFailures = 1;
                            return false;
                        }

                        // The commit returns the merged model info; without it the uploaded parts
                        // produce no result here.
                        merged_model_info = TryCatchThrow(() =>
                        {
                            return rest_api.v3_update_merged_model_commit(m_agg_def.Ids.ResourceId, transaction).Result;
                        });

                        VerifyThrow(() => merged_model_info != null, "null return from v3_update_merged_model_commit");
                    }
                }
            }
            finally
            {
                if (null != m_progress)
                {
                    // This runs on success, failure and the early cancel returns inside the try.
                    m_progress.EndSubOperation();
                }
            }

            // The saved ids start as a copy of the aggregate's ids, then take the model and
            // version ids returned by the server.
            SavedIds = new LcGrUriDesc(m_agg_def.Ids);
            SavedIds.ResourceId = merged_model_info.model_id;
            SavedIds.VersionId = merged_model_info.model_version_id;

            // Parsing happens outside the lock; only StoreAggregate needs it.
            LcGrAggregateDef pp_agg = impl.ParseAggregate(merged_model_info, SavedIds);

            using (var threadlock = new DataLockHelper(impl))
            {
                impl.StoreAggregate(pp_agg, threadlock.Lock);
            }

            return true;
        }
    }
}
