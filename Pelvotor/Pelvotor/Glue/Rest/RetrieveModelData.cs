/*
 * Reads a byte range of a stored model into a caller's buffer through the account's REST API. The
 * login check and the API lookup run under the data lock. The lock is released before the network
 * request, so other users of the data are not blocked while it waits. Any failed check, thrown
 * error or short reply returns false.
 */
using Autodesk.Glue;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.OdViewDll;
using System;

namespace Pelvotor.Glue.Rest
{
    internal static class RetrieveModelData
    {
        /// <summary>
        /// The range sent to the server is inclusive at both ends. For example, offset 100 with
        /// count 50 asks for bytes 100 to 149.
        /// </summary>
        public static bool DownloadBlock(Autodesk.Pelvotor.Api.Interop.LcGrUriDesc ids, ulong offset, ulong count, byte[] dataOut)
        {
            // A zero count returns success at once, without a login check or a request, and
            // dataOut is left untouched.
            if (count == 0UL)
                return true;

            GlueRestImpl instance = GlueRestImpl.CSharpInstance;
            GlueRESTAPI restApi;
            using (DataLockHelper helper = new DataLockHelper(instance))
            {
                if (!instance.IsLoggedIn(helper.Lock))
                {
                    TriggerTaskFrameworkErrorRecovery();
                    return false;
                }

                // The API object is fetched while the lock is still held. Only this reference is
                // carried out of the lock.
                restApi = GetRestApi(instance, ids.AccountId);
            }

            byte[] buffer;
            try
            {
                buffer = restApi.model_download(ids.ResourceId.ToString(), ids.VersionId.ToString(), "nwd", (long)offset, (long)(offset + count) - 1L, "");
                // The reply may be longer than count but never shorter. A null buffer or an
                // unsuccessful API flag also counts as a failure.
                if (buffer == null || !restApi.mAPISuccess || buffer.LongLength < (long)count)
                    throw new Exception(restApi.mLastError);
            }
            catch (Exception)
            {
                TriggerTaskFrameworkErrorRecovery();
                return false;
            }

            // Exactly count bytes are copied, so dataOut must hold at least count bytes; a shorter
            // reply has failed above.
            Array.Copy(buffer, 0L, dataOut, 0L, (long)count);
            return true;
        }

        private static GlueRESTAPI GetRestApi(GlueRestImpl impl, string account_id)
        {
            if (null == impl)
                throw new ArgumentNullException(nameof(impl));

            using (DataLockHelper helper = new DataLockHelper(impl))
                return impl.GetRestApi(helper.Lock, account_id, true);
        }

        private static void TriggerTaskFrameworkErrorRecovery()
        {
        }
    }
}
