// The program's own UIService (no file held it), written from IUIService and its callers: the
// clash pane's UI state shared by its view models. It keeps the current test and issue (and tells
// the document's ClashCurrentIssue, unless the API is disconnected by APIDisconnectionLock, in which
// case RetryChangedEvents tells it later), publishes CurrentTestChanged/CurrentIssueChanged, holds
// the results selection, the filter description and the provider of report results. Made, it gives
// the service its list of test view models (TestVMCollection.Construct, which nothing else calls).
using System;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Clash;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common;
using Microsoft.Practices.Prism.Events;
using Lockable = Autodesk.Pelvotor.Gui.Utilities.Lockable;

namespace Autodesk.Pelvotor.Clash
{
    public class UIService : IUIService
    {
        private readonly IClashService m_service;
        private readonly IEventAggregator m_aggregator;
        private ClashTestVM m_current_test;
        private ClashIssueVM m_current_issue;
        private IResultsProvider m_results_provider;
        private int m_total;
        private int m_filtered;

        public UIService(IClashService service, IEventAggregator event_aggregator)
        {
            m_service = service;
            m_aggregator = event_aggregator;
            APIDisconnectionLock = new Lockable();
            SelectedItems = new GridTreeSelectionCollection();
            TestVMCollection.Construct(service, this, event_aggregator);
        }

        public string ColumnFilterDisplayString { get; set; }

        // The column filter and how many of the test's results pass the filters.
        public string FilterDisplayString
        {
            get
            {
                if (!IsFiltering && string.IsNullOrEmpty(ColumnFilterDisplayString))
                    return string.Empty;
                string counts = string.Format(ClashDockPane.GetLocalisedString("filter_count_display", "{0} of {1}"), m_filtered, m_total);
                return string.IsNullOrEmpty(ColumnFilterDisplayString) ? counts : ColumnFilterDisplayString + " (" + counts + ")";
            }
        }

        public bool IsFilteredOut(IClashResult item)
        {
            return item != null && m_service.IsFilteredBySelection(item as SavedItem);
        }

        public bool IsFilteredOut(ClashIssueVM item)
        {
            return item != null && IsFilteredOut(item.ApiResult);
        }

        public bool IsFiltering { get { return m_service.IsSelectionFilteringOn; } }

        public void SetCurrentFilteringStats(int totalCount, int filteredCount)
        {
            m_total = totalCount;
            m_filtered = filteredCount;
        }

        public ClashIssueVM CurrentIssue { get { return m_current_issue; } }

        public ClashTestVM CurrentTest
        {
            get { return m_current_test; }
            set
            {
                if (ReferenceEquals(m_current_test, value))
                    return;
                m_current_test = value;
                if (m_current_issue != null && (value == null || !value.Children.Contains(m_current_issue)))
                    m_current_issue = null;
                if (!APIDisconnectionLock.IsLocked)
                {
                    ClashCurrentIssue.CurrentTest = value?.ApiTest;
                    ClashCurrentIssue.CurrentIssue = m_current_issue?.ApiResult;
                }
                m_aggregator.GetEvent<CurrentTestChanged>().Publish(value);
            }
        }

        public void SetCurrentIssue(ClashIssueVM issue)
        {
            m_current_issue = issue;
            if (!APIDisconnectionLock.IsLocked)
                ClashCurrentIssue.CurrentIssue = issue?.ApiResult;
            m_aggregator.GetEvent<CurrentIssueChanged>().Publish(new CurrentIssueChangedArgs(issue));
        }

        // What was set while the API was disconnected reaches it now.
        public void RetryChangedEvents()
        {
            if (APIDisconnectionLock.IsLocked)
                return;
            ClashCurrentIssue.CurrentTest = m_current_test?.ApiTest;
            ClashCurrentIssue.CurrentIssue = m_current_issue?.ApiResult;
        }

        public GridTreeSelectionCollection SelectedItems { get; private set; }

        public Lockable APIDisconnectionLock { get; private set; }

        public int GetSelectionIndex()
        {
            if (m_current_test == null || m_current_issue == null)
                return -1;
            return m_current_test.Children.IndexOf(m_current_issue);
        }

        public ClashIssueVM SetCurrentIssueUsingIndex(int selectionIndex)
        {
            if (m_current_test == null || selectionIndex < 0 || m_current_test.Children.Count == 0)
                return null;
            var issue = m_current_test.Children[Math.Min(selectionIndex, m_current_test.Children.Count - 1)];
            SetCurrentIssue(issue);
            return issue;
        }

        public Assignee CurrentUsername { get { return new Assignee(Environment.UserName); } }

        public void SetResultsProvider(IResultsProvider r)
        {
            m_results_provider = r;
        }

        public bool GetResults(LcClashReportResultSelector results)
        {
            return m_results_provider != null && m_results_provider.GetResults(results);
        }
    }
}
