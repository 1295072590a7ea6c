/*
 * Holds one shared VMFactoryImpl that is wired to the change events of GlueRestImpl.CSharpInstance
 * and reference-counted across callers. StartWatchingChanges creates and subscribes it on the
 * first call and starts an idle-priority timer. StopWatchingChanges decrements the count and
 * unsubscribes once it reaches zero. RequestRefresh starts a retrieval task and remembers it.
 * ProcessTimer then pushes pending changes on each tick and raises TaskComplete once that task has
 * completed. Start and Stop calls must be paired, and refreshing requires watching to be active.
 */
using Pelvotor.Glue.Rest;
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Glue.Plugin
{
    using Autodesk.Pelvotor.Api.Interop;
    public class VMFactory
    {
        // Refreshing view model data from the Bridge should be managed centrally,
        // if separate controls all try to do it we'll have lots of locking issues.
        // So this class provides the central interface.
        private static VMFactoryImpl m_factory_impl = null;

        public static VMFactoryImpl DataContext => m_factory_impl;

        private static System.Windows.Threading.DispatcherTimer m_timer;

        /// <summary>
        /// Number of active watchers. For example, two Starts give 2 and one Stop gives 1, so
        /// watching continues; a second Stop reaches 0 and tears down.
        /// </summary>
        private static int m_customers = 0;

        public static void StartWatchingChanges()
        {
            if (m_factory_impl == null)
            {
                var rest_impl = GlueRestImpl.CSharpInstance;
                // The impl is built and all five handlers are attached while the DataLockHelper
                // holds its lock, which is released when the using block ends.
                using (DataLockHelper dl = new DataLockHelper(rest_impl))
                {
                    m_factory_impl = new VMFactoryImpl(dl.Lock);
                    rest_impl.ModelsChanged += m_factory_impl.ModelsChanged;
                    rest_impl.ProjectsChanged += m_factory_impl.ProjectsChanged;
                    rest_impl.AccountsChanged += m_factory_impl.AccountsChanged;
                    rest_impl.MergedModelsChanged += m_factory_impl.MergedModelsChanged;
                    rest_impl.ThumbnailsChanged += m_factory_impl.ThumbnailsChanged;
                }

                // When DisableTimer is set, nothing here calls ProcessTimer, so it must be invoked
                // directly for changes and TaskComplete to be processed.
                if (!DisableTimer)
                {
                    // ApplicationIdle priority means ticks run only when the dispatcher has no
                    // higher-priority work pending.
                    m_timer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                    m_timer.Tick += delegate { ProcessTimer(false); };
                    m_timer.Start();
                }
            }

            m_customers += 1;
        }

        public static void StopWatchingChanges()
        {
            m_customers -= 1;

            if (m_customers <= 0)
            {
                if (m_factory_impl != null)
                {
                    var rest_impl = GlueRestImpl.CSharpInstance;
                    // Detaches the same five handlers that StartWatchingChanges attached, in
                    // reverse order.
                    rest_impl.ThumbnailsChanged -= m_factory_impl.ThumbnailsChanged;
                    rest_impl.MergedModelsChanged -= m_factory_impl.MergedModelsChanged;
                    rest_impl.AccountsChanged -= m_factory_impl.AccountsChanged;
                    rest_impl.ProjectsChanged -= m_factory_impl.ProjectsChanged;
                    rest_impl.ModelsChanged -= m_factory_impl.ModelsChanged;
                }

                m_factory_impl = null;

                if (m_timer != null)
                {
                    // The timer is stopped but kept; a later first Start replaces it with a new
                    // one.
                    m_timer.Stop();
                }
            }
        }

        public static event EventHandler TaskComplete;

        private static GlueRestTask m_watching_task = null;

        public enum RefreshType
        {
            // Enumerate all the accounts and projects, to find updates
            AccountsAndProjects,

            // Enumerate all the contents of a given project, to find updates
            ProjectContents
        }

        /// <summary>
        /// Only the most recent request is tracked, so a second call replaces m_watching_task and
        /// TaskComplete then reflects only the latest task. The project and account ids are used
        /// only for ProjectContents.
        /// </summary>
        public static void RequestRefresh(RefreshType type, Guid project_id, string account_id)
        {
            if (m_factory_impl == null)
            {
                throw new InvalidOperationException("expect to be watching when refreshing");
            }

            if (type == RefreshType.AccountsAndProjects)
            {
                TaskManager.Instance.RunOnDemandTask(GlueRestImpl.CSharpInstance.RetrieveProjects);

                m_watching_task = GlueRestImpl.CSharpInstance.RetrieveProjects;
            }
            else if (type == RefreshType.ProjectContents)
            {
                var retrieve_project_details = GlueRestImpl.CSharpInstance.RetrieveProjectDetails(account_id, project_id);
                TaskManager.Instance.RunOnDemandTask(retrieve_project_details);

                m_watching_task = retrieve_project_details;
            }
        }

        public static void ProcessTimer(bool unit_test_mode)
        {
            GlueRestImpl.CSharpInstance.ProcessChanges(unit_test_mode);
            // Checks the tracked task's status after changes are processed. Clearing the field
            // afterwards means TaskComplete fires once per request, with null sender and args.
            if (m_watching_task != null && m_watching_task.RunStatus == GlueRestTask.TaskRunStatus.Completed)
            {
                if (TaskComplete != null)
                    TaskComplete(null, null);
                m_watching_task = null;
            }
        }

        public static bool DisableTimer { get; set; }
    }

    // Utility class to compare strings case insensitively
    public class CompareStringsInsensitive : IComparer<string>
    {
        public int Compare(string s1, string s2)
        {
            // Passing true ignores case in the comparison, so "abc" and "ABC" compare as 0.
            return string.Compare(s1, s2, true);
        }
    }

}
