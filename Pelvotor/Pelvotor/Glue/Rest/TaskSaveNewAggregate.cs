/*
 * Creates a new merged model on the server from an aggregate definition and stores the server's
 * answer locally. When an option flag is set, the model is created in a single request without
 * file data. Otherwise the NWF file is streamed in 5 MiB parts: the first part opens an upload
 * transaction, later parts are sent under its id, and a commit call returns the created model. The
 * returned model and version ids replace those in the definition's ids to form SavedIds, which are
 * used to parse and store the aggregate under the data lock.
 */
using System;
using System.Linq;
using System.Threading;

using Autodesk.Bim360.Glue.Rest.Client;
using Autodesk.Bim360.Glue.Rest.Client.Endpoints;
using Net = System.Net;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Bim360.Glue.Entities.V3;
using System.IO;
using Autodesk.Bim360.Glue.Entities;

namespace Pelvotor.Glue.Rest
{
    using Autodesk.Pelvotor.Api.Interop;
    class TaskSaveNewAggregate : GlueRestOneShotTaskEx
    {
        private const long MEGA_BYTE = 1048576;
        private const long PART_SIZE = 5 * MEGA_BYTE;

        private Progress m_progress;
        private LcGrAggregateDef m_agg_def;
        private string m_nwf_file;

        public TaskSaveNewAggregate(LcGrAggregateDef agg_def, string nwf_file, Progress progress) : base("Save New Aggregate", true, true)
        {
            (m_agg_def, m_nwf_file) = (agg_def, nwf_file);
            m_progress = progress;
            m_error_id = m_agg_def.Ids.ResourceId.ToString();
            ExceptionMessage = string.Format(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GluePlugin_TaskSaveNewAggregate_Error1"), m_agg_def.Name);
        }

        public LcGrUriDesc SavedIds
        {
            get;
            private set;
        }

        protected override bool Execute()
        {
            var impl = GlueRestImpl.CSharpInstance;

            IGlueClient rest_api = null;
            using (var lock_helper = new DataLockHelper(impl))
            {
                if (!impl.IsLoggedIn(lock_helper.Lock))
                {
                    return false;
                }

                rest_api = GetRestApiV3(impl, m_agg_def.Ids.AccountId);
            }

            // The create request body is built from the definition before either branch runs, and
            // both branches send this same object.
            var merged_model = impl.MakeCreateMergedModel(m_agg_def);

            if (ShouldCancel)
            {
                return false;
            }

            merged_model_info_detailed result = null;

            if( null != m_progress)
            {
                // This sub-operation takes half of the progress range. The finally block closes it
                // however the try exits, including cancel returns and exceptions.
                m_progress.BeginSubOperation(0.5, Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GluePlugin_Streaming_Data"));
            }


            try
            {
                // When this option is true, the NWF file is not sent and only the merged model
                // definition is posted.
                bool using_one_shot_uplaod = Autodesk.Pelvotor.Api.Interop.LcUOption.GetBoolean("general.bim360.flags.disable_nwf_upload");
                if (using_one_shot_uplaod)
                {
                    if (null != m_progress && m_progress.IsCanceled )
                    {
                        MaxFailures = 1;
                        return false;
                    }

                    result = TryCatchThrow(() => rest_api.v3_create_merged_model(m_agg_def.Ids.ProjectId, merged_model).Result);

                    VerifyThrow(() => result != null, "null return from v3_create_merged_model");
                }
                else
                {
                    FileInfo nwf_info = new FileInfo(m_nwf_file);
                    // A zero-length file is rejected here, which makes the loop below run at least
                    // once and set transaction.
                    VerifyThrow(() => nwf_info != null && nwf_info.Length > 0, "Invalid nwf file");

                    using (Stream nwf_stream = new NwfProgressStream(m_nwf_file, FileMode.Open, FileAccess.Read, m_progress, nwf_info.Length))
                    {
                        Guid transaction = Guid.Empty;

                        long bytes_remaining = nwf_info.Length;
                        long from = 0;

                        int part_number = 1;

                        while (bytes_remaining > 0)
                        {
                            if (ShouldCancel)
                            {
                                return false;
                            }

                            if (null != m_progress && m_progress.IsCanceled)
                            {
                                // A cancel through the progress object sets MaxFailures to 1
                                // before returning false, whereas the ShouldCancel return above
                                // leaves it unchanged.
                                MaxFailures = 1;
                                return false;
                            }

                            // Ranges are inclusive. For a 12 MiB file (12,582,912 bytes), the
                            // parts are 0–5,242,879, 5,242,880–10,485,759 and
                            // 10,485,760–12,582,911, numbered 1 to 3, and the last part is 2 MiB
                            // long.
                            long this_chunk_size = (bytes_remaining > PART_SIZE) ? PART_SIZE : bytes_remaining;

                            long to = from + this_chunk_size - 1;

                            // from is 0 only for the first part, which starts the transaction and
                            // must return a non-empty id; every later part and the commit refer to
                            // that id.
                            if (from == 0)
                            {   // start
                                transaction = TryCatchThrow(() => rest_api.v3_create_merged_model(m_agg_def.Ids.ProjectId, merged_model, new ChunkInfo(from, to, nwf_info.Length, part_number), nwf_stream).Result);

                                VerifyThrow(() => Guid.Empty != transaction, "Empty guid returned from v3_create_merged_model");
                            }
                            else
                            {   // middle
                                TryCatchThrow(() => rest_api.v3_create_merged_model_chunk(m_agg_def.Ids.ProjectId, transaction, new ChunkInfo(from, to, nwf_info.Length, part_number), nwf_stream).Wait());
                            }

                            bytes_remaining -= this_chunk_size;
                            from += this_chunk_size;
                            part_number++;
                        }

                        // and finally finish
                        if (null != m_progress && m_progress.IsCanceled)
                        {
                            MaxFailures = 1;
                            return false;
                        }

                        // By this point all parts have been sent, and the commit yields the
                        // merged_model_info_detailed that the code after the try reads.
                        result = TryCatchThrow(() => rest_api.v3_create_merged_model_commit(m_agg_def.Ids.ProjectId, transaction).Result);

                        VerifyThrow(() => result != null, "null return from v3_create_merged_model_commit");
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

            // SavedIds starts from the definition's ids and takes the ids the server assigned, and
            // ParseAggregate then receives it along with the result.
            SavedIds = new LcGrUriDesc(m_agg_def.Ids);
            SavedIds.ResourceId = result.model_id;
            SavedIds.VersionId = result.model_version_id;

            LcGrAggregateDef agg_def = impl.ParseAggregate(result, SavedIds);

            using (var lock_helper = new DataLockHelper(impl))
            {
                impl.StoreAggregate(agg_def, lock_helper.Lock);
            }

            return true;
        }
    }
}
