/*
 * Runs the login sequence as an on-demand task. It first starts a background fetch of client info.
 * It then checks the AppFrame login and that the AppFrame server type matches the plugin's. Next
 * it waits for the client info, checks whether login is forbidden, and runs the shared
 * account-retrieval task. Finally it starts one token task per account and waits for all of them.
 * On every exit path a login result is written under the data lock, and that result is the outcome
 * other code sees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.OdViewDll;

namespace Pelvotor.Glue.Rest
{
    using Autodesk.Pelvotor.Api.Interop;
    internal class TaskLogin : GlueRestOnDemandTask
    {
        public TaskLogin()
          : base("Login", false, false)
        {
        }

        protected override bool Execute()
        {
            GlueRestImpl instance = GlueRestImpl.CSharpInstance;
            string client_info_json = "";
            // The client-info fetch starts first so its network time overlaps the checks below.
            // The closure writes client_info_json, which is read only after Wait below.
            TaskMethod clientInfoTask = new TaskMethod("Get client info", false, false, () =>
            {
                string clientInfoJsonUrl = instance.GetClientInfoJsonUrl();
                HttpClient httpClient = new HttpClient();
                // Each attempt gives up after ten seconds.
                httpClient.Timeout = new TimeSpan(0, 0, 10);
                Task<string> stringAsync = httpClient.GetStringAsync(clientInfoJsonUrl);
                try
                {
                    // Result blocks this task's thread. Any failure, including a timeout, is
                    // rethrown as a GlueRestTaskException with a localized message, which makes
                    // the task run unsuccessful.
                    client_info_json = stringAsync.Result;
                }
                catch (Exception ex)
                {
                    throw new GlueRestTaskException(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GluePlugin_GetClientInfo_Error1"), ex);
                }
                return true;
            });
            clientInfoTask.MaxFailures = 2;
            TaskManager.Instance.RunOneShotTask(clientInfoTask);

            // Without a valid AppFrame login the result is LoggedOut. The client-info task is left
            // running and is never waited on in this path.
            if (!AppFrameBridge.IsLoginValid())
            {
                using (DataLockHelper helper = new DataLockHelper(instance))
                    instance.SetLogInResult(helper.Lock, LcGrInterfaceLogInResult.LoggedOut);
                return false;
            }

            // If the plugin server does not match the AppFrame server, then Login should fail.
            switch (instance.ServerType)
            {
                // Production needs a Production AppFrame server. Staging and Development both need
                // a Staging one. Server types not listed here skip the check.
                case LcGrInterfaceServerType.Production:
                    if (AppFrameBridge.GetServerType() != ServerType.Production)
                    {
                        using (DataLockHelper helper = new DataLockHelper(instance))
                            instance.SetLogInResult(helper.Lock, LcGrInterfaceLogInResult.NeedA360Production);
                        return false;
                    }
                    break;
                case LcGrInterfaceServerType.Staging:
                case LcGrInterfaceServerType.Development:
                    if (AppFrameBridge.GetServerType() != ServerType.Staging)
                    {
                        using (DataLockHelper helper = new DataLockHelper(instance))
                            instance.SetLogInResult(helper.Lock, LcGrInterfaceLogInResult.NeedA360Staging);
                        return false;
                    }
                    break;
            }

            // Check for internet connectivity:
            clientInfoTask.Wait();
            // A failed client-info fetch is classed by a separate connectivity probe. If the probe
            // succeeds the result is TemporaryError; otherwise it is NoInternetConnection.
            if (!clientInfoTask.LastRunSuccessful)
            {
                LcGrInterfaceLogInResult lcGrInterfaceLogIn = HasInternetConnectivity() ? LcGrInterfaceLogInResult.TemporaryError : LcGrInterfaceLogInResult.NoInternetConnection;
                using (DataLockHelper helper = new DataLockHelper(instance))
                    instance.SetLogInResult(helper.Lock, lcGrInterfaceLogIn);
                return false;
            }

            // Check if the login is forbidden:
            if (instance.IsLogInForbidden(client_info_json))
            {
                using (DataLockHelper helper = new DataLockHelper(instance))
                    instance.SetLogInResult(helper.Lock, LcGrInterfaceLogInResult.Forbidden);
                return false;
            }

            // The account task is held by the instance and shared. The return value of
            // RunOnDemandTask is ignored, and the code goes on to wait for the task and read its
            // LastRunSuccessful.
            TaskRetrieveAccounts retrieveAccountsTask = instance.RetrieveAccounts;
            TaskManager.Instance.RunOnDemandTask(retrieveAccountsTask);
            retrieveAccountsTask.Wait();
            if (!retrieveAccountsTask.LastRunSuccessful)
            {
                // A health check tells a server problem apart from other failures. TemporaryError
                // is written only when the health check passes and the stored result is not
                // already TemporaryError or NoInternetConnection. Otherwise the result already
                // recorded stays. This branch always returns false.
                TaskCheckHealth healthCheckTask = new TaskCheckHealth();
                TaskManager.Instance.RunOneShotTask(healthCheckTask);
                healthCheckTask.Wait();
                using (DataLockHelper helper = new DataLockHelper(instance))
                {
                    LcGrInterfaceLogInResult logInResult = instance.GetLogInResult(helper.Lock);

                    if (healthCheckTask.LastRunSuccessful && logInResult != LcGrInterfaceLogInResult.TemporaryError && logInResult != LcGrInterfaceLogInResult.NoInternetConnection)
                        instance.SetLogInResult(helper.Lock, LcGrInterfaceLogInResult.TemporaryError);
                    return false;
                }
            }
            else
            {
                // Having only reviewer accounts records NoA360Authorisation but still reports the
                // task as successful.
                if (retrieveAccountsTask.Result == GlueRestImpl.ReconcileAccountsResult.OnlyReviewerAccounts)
                {
                    using (DataLockHelper helper = new DataLockHelper(instance))
                    {
                        instance.SetLogInResult(helper.Lock, LcGrInterfaceLogInResult.NoA360Authorisation);

                        return true;
                    }
                }

                // Create one task for each account
                List<TaskRetrieveAccountAuthTokens> accountTokenTaskList = new List<TaskRetrieveAccountAuthTokens>();
                // Every token task is started before any is waited on, so they can run
                // concurrently. The account count and descriptors are read under one lock scope.
                using (DataLockHelper helper = new DataLockHelper(instance))
                {
                    int numAccounts = instance.GetNumAccounts(helper.Lock);
                    for (int index = 0; index < numAccounts; ++index)
                    {
                        LcGrAccountDesc account = instance.GetAccount(index, helper.Lock);
                        string id = account.Id;
                        Guid guid = account.Guid;
                        TaskRetrieveAccountAuthTokens retrieveAccountTokensTask = new TaskRetrieveAccountAuthTokens(id, guid);
                        accountTokenTaskList.Add(retrieveAccountTokensTask);
                        TaskManager.Instance.RunOneShotTask(retrieveAccountTokensTask);
                    }
                }

                // Wait for all tasks to complete
                bool anyTokenRetrieved = false;
                // Login succeeds if at least one account got a token. For example, with three
                // accounts where one succeeds and two fail, the result is Success and the method
                // returns true.
                foreach (TaskRetrieveAccountAuthTokens retrieveAccountTokensTask in accountTokenTaskList)
                {
                    retrieveAccountTokensTask.Wait();
                    if (retrieveAccountTokensTask.LastRunSuccessful)
                        anyTokenRetrieved = true;
                }

                if (anyTokenRetrieved)
                {
                    using (DataLockHelper helper = new DataLockHelper(instance))
                        instance.SetLogInResult(helper.Lock, LcGrInterfaceLogInResult.Success);
                }
                else
                {
                    if (!A360HealthCheck(instance.GetOAuthServer()))
                    {
                        using (DataLockHelper helper = new DataLockHelper(instance))
                            instance.SetLogInResult(helper.Lock, LcGrInterfaceLogInResult.NoGlueAuthorisation);
                    }
                    else
                    {
                        using (DataLockHelper helper = new DataLockHelper(instance))
                            instance.SetLogInResult(helper.Lock, LcGrInterfaceLogInResult.NoGlueAuthorisation);
                    }
                }

                return anyTokenRetrieved;
            }
        }

        /// <summary>
        /// Requests "health" relative to the given base address, parses the reply as XML, and
        /// returns true only when the root has a status child whose text is exactly "Good".
        /// Standard Uri rules apply: if the base has no trailing slash, its last path segment is
        /// replaced. Any request or parse failure returns false instead of throwing.
        /// </summary>
        public static bool A360HealthCheck(string server)
        {
            using (HttpClient client = new HttpClient())
            {
                client.BaseAddress = new Uri(server);
                System.IO.Stream stream = null;
                try
                {
                    stream = client.GetStreamAsync("health").Result;
                }
                catch
                {
                    return false;
                }
                XDocument xdocument;
                try
                {
                    xdocument = XDocument.Load(stream);
                }
                catch
                {
                    return false;
                }
                XElement statusElement = xdocument.Root.Elements("status").FirstOrDefault<XElement>();
                if (statusElement == null || statusElement.Value != "Good")
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Opens a fixed probe URL and returns true as soon as the stream opens. The body is never
        /// read. Any exception, such as a DNS, connection or HTTP error, returns false.
        /// </summary>
        public static bool HasInternetConnectivity()
        {
            try
            {
                using (System.Net.WebClient client = new System.Net.WebClient())
                {
                    using (client.OpenRead("http://www.msftncsi.com/ncsi.txt"))
                        return true;
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
