/*
 * Decides whether two versions of one merged model refer to the same NWF by comparing the
 * version_id in the NWF metadata of each. For each version it first asks for the NWF metadata.
 * When that yields null, it calls the merged-model info endpoint instead and discards the answer,
 * so a failure there still throws through TryCatchThrow. The outcome is exposed through NwfsEqual.
 */
using System;
using System.Threading;

using Autodesk.Bim360.Glue.Rest.Client;
using Autodesk.Bim360.Glue.Rest.Client.Endpoints;
using Net = System.Net;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api;
using Autodesk.Bim360.Glue.Entities.V3;

namespace Pelvotor.Glue.Rest
{
    using Autodesk.Pelvotor.Api.Interop;
    class TaskRetrieveNwfMetadata : GlueRestOneShotTaskEx
    {
        bool m_nwfs_equal;

        string m_account_id;
        Guid m_merged_model_id;
        Guid m_merged_model_version_id_loaded;
        Guid m_merged_model_version_id_new;

        public TaskRetrieveNwfMetadata(string account_id,
                                       Guid merged_model_id,
                                       Guid merged_model_version_id_loaded,
                                       Guid merged_model_version_id_new) : base("TaskRetrieveNwfMetadata", true, true)
        {
            m_account_id =  account_id;
            m_merged_model_id = merged_model_id;
            m_merged_model_version_id_loaded = merged_model_version_id_loaded;
            m_merged_model_version_id_new = merged_model_version_id_new;
            m_error_id = m_merged_model_id.ToString();
            ExceptionMessage = string.Format(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GluePlugin_TaskRetrieveNwfMetadata_Error"), m_merged_model_id);
        }

        public bool NwfsEqual
        {
            get { return m_nwfs_equal; }
        }

        protected override bool Execute()
        {
            IGlueClient rest_api;

            // Reset at the start of each run, so an early return leaves NwfsEqual false.
            m_nwfs_equal = false;
            Guid version_loaded = Guid.Empty;
            Guid version_new = Guid.Empty;

            var impl = GlueRestImpl.CSharpInstance;
            if (impl == null)
            {
                return false;
            }

            using (var lock_helper = new DataLockHelper(impl))
            {
                if (!impl.IsLoggedIn(lock_helper.Lock))
                {
                    return false;
                }

                rest_api = GetRestApiV3(impl , m_account_id.ToString());
            }

            // I need to try calling it, then if it's a 404, then call the bigger version
            var info_loaded = TryCatchThrow404( () => rest_api.v3_nwf_metadata(m_merged_model_id, m_merged_model_version_id_loaded).Result);
            // On this branch version_loaded stays Guid.Empty, and the result of the info call is
            // not used.
            if (info_loaded == null)
            {
                TryCatchThrow(() => rest_api.v3_merged_model_info(m_merged_model_id, m_merged_model_version_id_loaded).Result);
            }
            else
            {
                version_loaded = info_loaded.version_id;
            }

            // same deal here
            var info_new= TryCatchThrow404(() => rest_api.v3_nwf_metadata(m_merged_model_id, m_merged_model_version_id_new).Result);
            if (info_new == null)
            {
                TryCatchThrow(() => rest_api.v3_merged_model_info(m_merged_model_id, m_merged_model_version_id_new).Result);
            }
            else
            {
                version_new = info_new.version_id;
            }

            // A version without NWF metadata counts as Guid.Empty. If both lack it, the result is
            // true; if only one does (id A against Empty), it is false.
            m_nwfs_equal = (version_loaded == version_new);

            return true;
        }
    }
}
