/*
 * Refreshes the project lists of every account. It runs the account retrieval task and waits for
 * it, then starts one TaskRetrieveAccountProjects per account found. Every account task is waited
 * on before any result is checked, and the run fails if the account retrieval or any account task
 * failed.
 */
using System.Collections.Generic;

using Autodesk.Pelvotor.Api;

namespace Pelvotor.Glue.Rest
{
    using Autodesk.Pelvotor.Api.Interop;
    class TaskRetrieveProjects : GlueRestOnDemandTask
    {
        public TaskRetrieveProjects() : base("Retrieve Projects", true, true)
        {
            MaxFailures = 1;
        }

        protected override bool Execute()
        {
            var impl = GlueRestImpl.CSharpInstance;

            using (var lock_helper = new DataLockHelper(impl))
            {
                if( !impl.IsLoggedIn(lock_helper.Lock))
                {
                    return false;
                }
            }

            var retrieve_accounts = impl.RetrieveAccounts;
            TaskManager.Instance.RunOnDemandTask(retrieve_accounts);
            retrieve_accounts.Wait();

            if (!retrieve_accounts.LastRunSuccessful)
            {
                return false;
            }

            var account_task_list = new List<TaskRetrieveAccountProjects>();
            using (var lock_helper = new DataLockHelper(impl))
            {
                // The account count and each account id are read under one data lock. The tasks
                // are only started inside it; waiting happens after the lock is released.
                for( int account_index = 0; account_index < impl.GetNumAccounts(lock_helper.Lock); ++account_index)
                {
                    string account_id = impl.GetAccount(account_index, lock_helper.Lock).Id;

                    var account_task = new TaskRetrieveAccountProjects(account_id);
                    account_task_list.Add(account_task);
                    TaskManager.Instance.RunOneShotTask(account_task);
                }
            }

            foreach (var task in account_task_list)
            {
                task.Wait();
            }


            foreach (var task in account_task_list)
            {
                if( !task.LastRunSuccessful )
                {
                    // if any fail, we fail
                    return false;
                }
            }

            return true;
        }
    }
}
