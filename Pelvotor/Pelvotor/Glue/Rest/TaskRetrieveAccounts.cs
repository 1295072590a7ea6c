/*
 * An on-demand task that authenticates with the AppFrame token, reads the user's company list, and
 * reconciles it into the instance's accounts. The reconcile outcome is stored in Result, which
 * TaskLogin reads after waiting on this task.
 */
using Autodesk.Bim360.Entities;
using Autodesk.Bim360.Glue.Entities;
using Autodesk.Glue;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.OdViewDll;
using System;

namespace Pelvotor.Glue.Rest
{
    internal class TaskRetrieveAccounts : GlueRestOnDemandTask
    {
        public TaskRetrieveAccounts()
          : base("Retrieve Accounts", false, false)
        {
            this.MaxFailures = 2;
        }

        protected override bool Execute()
        {
            // 450,000,000 ticks of 100 ns each is 45 seconds. A successful run within the last 45
            // seconds returns true without a request and keeps the previous Result.
            int reuseWindowTicks = 450000000;
            if (this.LastRunSuccessful && this.LastRunTick + reuseWindowTicks > this.m_datetime_impl.UtcNow.Ticks)
                return true;

            GlueRestImpl instance = GlueRestImpl.CSharpInstance;
            GlueRESTAPI restApi = this.GetRestApi(instance, "");
            user_company_list userCompanyList;
            try
            {
                security_authenticate_response_v1 authenticateResponseV1 = restApi?.security_authenticate2(AppFrameBridge.GetToken(), "", false);
                userCompanyList = authenticateResponseV1 != null ? authenticateResponseV1.company_list : null;
                // A missing response, a missing company list or an unsuccessful API flag all
                // throw, and the catch rewraps them with a localized message.
                if (userCompanyList == null || !restApi.mAPISuccess)
                    throw new Exception(restApi?.mLastError);
            }
            catch (Exception ex)
            {
                throw new GlueRestTaskException(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GluePlugin_TaskRetrieveAccounts_Error1"), ex);
            }

            // A cancelled run returns before reconciling, so Result keeps its earlier value.
            if (this.ShouldCancel)
                return false;

            using (DataLockHelper helper = new DataLockHelper(instance))
                this.Result = instance.ReconcileAccounts(userCompanyList, helper.Lock);
            return true;
        }

        public GlueRestImpl.ReconcileAccountsResult Result { get; private set; }
    }
}
