/*
 * A one-shot task that gets the auth token for one account by exchanging the AppFrame token
 * through security_authenticate2. It stores either the token or an error on the instance. The
 * whole exchange, including the network call, runs under the data lock. An account that already
 * has a token succeeds at once.
 */
using Autodesk.Glue;
using Autodesk.Pelvotor.OdViewDll;
using Autodesk.Pelvotor.Api;
using System;
using Autodesk.Bim360.Glue.Entities;
using Autodesk.Bim360.Entities;

namespace Pelvotor.Glue.Rest
{
    using Autodesk.Pelvotor.Api.Interop;
    internal class TaskRetrieveAccountAuthTokens : GlueRestOneShotTask
    {
        private string m_account_id;
        private Guid m_account_guid;

        public TaskRetrieveAccountAuthTokens(string account_id, Guid account_guid)
          : base("Retrieve Account Auth Tokens : " + account_id, false, false)
        {
            this.m_account_id = account_id;
            this.m_account_guid = account_guid;
            this.MaxFailures = 2;
        }

        protected override bool Execute()
        {
            GlueRestImpl instance = GlueRestImpl.CSharpInstance;
            using (DataLockHelper helper = new DataLockHelper(instance))
            {
                if (instance.GetAuthToken(this.m_account_id, helper.Lock) != null)
                    return true;

                GlueRESTAPI restApi = this.GetRestApi(instance, this.m_account_id);

                security_authenticate_response_v1 authenticateResponseV1;
                Union2<string, Exception> tokenOrError;
                try
                {
                    authenticateResponseV1 = restApi.security_authenticate2(AppFrameBridge.GetToken(), "", false);
                    // mHttpResponseError is split on ';', and a second field of "403" marks a
                    // refusal. For example, "x;403" stores an Exception as the account's result
                    // instead of a token, lowers the failure limit to 1, and still returns true.
                    string[] errorFields = restApi.mHttpResponseError?.Split(';');
                    if (errorFields != null && errorFields.Length > 1 && errorFields[1] == "403")
                    {
                        this.MaxFailures = 1;
                        tokenOrError = new Union2<string, Exception>(new Exception(restApi.mHttpResponseError));
                    }
                    else
                    {
                        if (authenticateResponseV1 == null || !restApi.mAPISuccess)
                            throw new GlueRestTaskException(restApi.mLastError);
                        tokenOrError = new Union2<string, Exception>(authenticateResponseV1.auth_token);
                    }
                }
                catch (Exception ex)
                {
                    // Every failure, including the GlueRestTaskException thrown just above, is
                    // rewrapped with a message that names the account.
                    throw new GlueRestTaskException(string.Format(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GluePlugin_TaskRetrieveAccountAuthTokens_Error1"), this.m_account_id), ex);
                }

                // Cancellation is checked after the network call and before anything is stored, so
                // a cancelled run leaves the account without a recorded token.
                if (this.ShouldCancel)
                    return false;

                // On the 403 path the response may be null, and the user id is then stored as an
                // empty string.
                instance.SetAuthToken(this.m_account_id, this.m_account_guid, tokenOrError, authenticateResponseV1 == null ? "" : authenticateResponseV1.user_id, helper.Lock);
            }

            return true;
        }
    }
}
