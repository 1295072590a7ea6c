/*
 * Reads the byte size of a model version from the response headers of its nwd download request and
 * records it locally when no size is stored yet. Login and the REST client are obtained under the
 * data lock, the header request runs without it, and the lock is retaken to store the size.
 */
using System;

using Autodesk.Pelvotor.Api;

namespace Pelvotor.Glue.Rest
{
    using Autodesk.Pelvotor.Api.Interop;
    class TaskRetrieveModelSize : GlueRestOneShotTask
    {
        LcGrUriDesc m_ids;

        public TaskRetrieveModelSize(LcGrUriDesc ids) : base ("Retrieve Model Size", true, true)
        {
            m_ids = ids;
            m_error_id = m_ids.ResourceId.ToString();
        }

        protected override bool Execute()
        {
            var impl = GlueRestImpl.CSharpInstance;

            Autodesk.Glue.GlueRESTAPI rest_api = null;
            using (var lock_helper = new DataLockHelper(impl))
            {
                if (!impl.IsLoggedIn(lock_helper.Lock))
                {
                    return false;
                }

                rest_api = GetRestApi( impl, m_ids.AccountId);
            }

            System.Net.WebHeaderCollection header = null;
            try
            {
                header = rest_api.model_download_header(m_ids.ResourceId.ToString(), m_ids.VersionId.ToString(), "nwd");
                if (header == null || !rest_api.mAPISuccess )
                {
                    throw new System.Exception(rest_api.mLastError);
                }
            }
            catch( Exception ex)
            {
                throw new GlueRestTaskException( string.Format( Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GluePlugin_TaskRetrieveModelSize_Error1"), m_ids.ResourceId ), ex);
            }

            if( ShouldCancel)
            {
                return false;
            }

            using (var lock_helper = new DataLockHelper(impl))
            {
                // An already recorded size is kept, so only the first successful lookup for a
                // version writes one.
                if (!impl.HasModelVersionFileSize(m_ids.VersionId, lock_helper.Lock))
                {
                    ulong size = 0;
                    // Parse runs outside the try above, so a missing or non-numeric Content-Length
                    // surfaces as the raw parse exception rather than a GlueRestTaskException; a
                    // size of 0 is not stored.
                    size = System.UInt64.Parse(header["Content-Length"]);
                    if (size > 0)
                    {
                        impl.SetModelVersionFileSize(m_ids.VersionId, size, lock_helper.Lock);
                    }
                }
            }

            return true;
        }
    }
}
