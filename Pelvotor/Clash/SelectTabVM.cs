// The program's own SelectTabVM (no file held it), written from its callers (ClashDockPane, the
// Select tab view): the Select tab's view model. What is picked in the left (right) tree becomes the
// current test's selection A (B); the trees are usable only while a test is current.
using System;
using Microsoft.Practices.Prism.Events;

namespace Autodesk.Pelvotor.Clash
{
    public class SelectTabVM : SelectTreeBaseVM
    {
        private bool m_tree_control_initialised;

        public SelectTabVM(IClashService service, IUIService uiService, IEventAggregator event_aggregator)
            : base(service, uiService, "SelectTab_Header", "Clash_Select_tab")
        {
            event_aggregator.GetEvent<CurrentTestChanged>().Subscribe(x => RefreshTreeEnablement());
        }

        public bool IsTreeControlInitialised
        {
            get { return m_tree_control_initialised; }
            set { m_tree_control_initialised = value; RefreshTreeEnablement(); }
        }

        public bool IsTreeEnabled { get { return m_tree_control_initialised && UIService.CurrentTest != null; } }

        public void RefreshTreeEnablement()
        {
            OnPropertyChanged(nameof(IsTreeEnabled));
        }

        protected override void m_tree_OnUpdateLeft(object sender, EventArgs e)
        {
            if (UIService.CurrentTest != null && m_trees.Left != null)
                UIService.CurrentTest.SelectionA = m_trees.Left.GetSelectionCopy();
        }

        protected override void m_tree_OnUpdateRight(object sender, EventArgs e)
        {
            if (UIService.CurrentTest != null && m_trees.Right != null)
                UIService.CurrentTest.SelectionB = m_trees.Right.GetSelectionCopy();
        }
    }
}
