/*
 * One-shot probe of the Glue system health endpoint that records why the service is unreachable as
 * the glue login result. Any exception or null response is classed as either no internet or
 * service down, depending on a connectivity check. A status other than GOOD counts as down.
 */
using Autodesk.Bim360.Glue.Entities;
using Autodesk.Bim360.Glue.Rest.Client;
using Autodesk.Bim360.Glue.Rest.Client.Endpoints.V2;
using System;

namespace Pelvotor.Glue.Rest
{
    using Autodesk.Pelvotor.Api.Interop;
    class TaskCheckHealth : GlueRestOneShotTask
    {
        public TaskCheckHealth()
            : base("Check Health", false, false)
        {
            // The first failure completes the task, so waiters are released and no retry is
            // scheduled.
            MaxFailures = 1;
        }

        protected override bool Execute()
        {
            GlueRestImpl glue = GlueRestImpl.CSharpInstance;
            // Uses no account id; a missing glue instance throws here, outside the try.
            IGlueClient rest_api = this.GetRestApiV3(glue, "");
            system_health_response_v1 resp = null;
            try
            {
                resp = rest_api.v2_system_health(false).Result;
                if (resp == null)
                {
                    throw new Exception("Glue health check result is null.");
                }
            }
            catch (Exception)
            {
                if (TaskLogin.HasInternetConnectivity())
                {
                    using (DataLockHelper lockHelper = new DataLockHelper(glue))
                    {
                        glue.SetLogInResult(lockHelper.Lock, LcGrInterfaceLogInResult.GlueDown);
                    }
                }
                else
                {
                    using (DataLockHelper lockHelper = new DataLockHelper(glue))
                    {
                        glue.SetLogInResult(lockHelper.Lock, LcGrInterfaceLogInResult.NoInternetConnection);
                    }
                }
                // Failing without a GlueRestTaskException adds to FailCount but registers no
                // error.
                return false;
            }
            if (resp.status != "GOOD")
            {
                using (DataLockHelper lockHelper = new DataLockHelper(glue))
                {
                    glue.SetLogInResult(lockHelper.Lock, LcGrInterfaceLogInResult.GlueDown);
                }
                return false;
            }
            return true;
        }
    }
}
