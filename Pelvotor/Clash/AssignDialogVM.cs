/*
 * A modal dialog view model that assigns the clash issues selected in the results tab to one name,
 * with optional notes. OnDialogShowing prefills the name from the current issue, clears the notes,
 * snapshots the valid selected items and takes an autohide block for the clash dock pane. Accept
 * runs AssignIssues and then disposes that block; cancel only disposes it. Setting AssignTo or
 * Notes raises IsAcceptingEnabledChanged so the dialog can ask IsAcceptingEnabled again.
 */
namespace Autodesk.Pelvotor.Clash
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.Pelvotor.Gui.Common.VM;
    using Autodesk.Pelvotor.Api.Clash;
    using Autodesk.Pelvotor.Gui.ToolkitWrappers;
    using Autodesk.Pelvotor.Api;

    public class AssignDialogVM : BaseVM, IModalAcceptCancelVM
    {
        /// <summary>
        /// The name the current issue already had when the dialog opened, or empty;
        /// IsAcceptingEnabled compares the typed name against it.
        /// </summary>
        private string m_previous_assigned;
        private string m_assigned;
        private string m_notes;
        private ResultsTabVM m_results_tab_vm;
        /// <summary>
        /// Held from showing until accept or cancel; it is nulled after disposal, so a second
        /// accept or cancel does not dispose it again.
        /// </summary>
        private AutohideBlock m_autohide_block;
        /// <summary>
        /// Snapshot of the selection taken at show time; AssignIssues works on this list, not on
        /// the live selection.
        /// </summary>
        private List<ClashIssueVM> m_issue_vms = new List<ClashIssueVM>();

        public AssignDialogVM(ResultsTabVM results_tab_vm)
            : base("AssignDialogVM")
        {
            m_results_tab_vm = results_tab_vm;
        }

        public void OnDialogShowing(object param)
        {
            m_autohide_block = NWForm.ApplicationMainWnd.MakeAutohideBlock(ClashDockPane.PluginId);
            m_previous_assigned = string.Empty;
            if (m_results_tab_vm.UIService.CurrentIssue != null)
            {
                // An issue with no assignee yields null here, and the setter raises the change
                // events either way.
                this.AssignTo = m_results_tab_vm.UIService.CurrentIssue.AssignedTo?.DisplayName;
                if (!string.IsNullOrEmpty(this.AssignTo))
                {
                    // Only a non-empty prior name is remembered, so an unassigned issue leaves
                    // this empty.
                    m_previous_assigned = this.AssignTo;
                }
            }
            this.Notes = string.Empty;
            // Clearing before AddRange keeps repeated showings from piling up items.
            m_issue_vms.Clear();
            m_issue_vms.AddRange(m_results_tab_vm.GetValidSelectedItems());
        }

        public void OnDialogAccepted(object param)
        {
            AssignIssues();
            if (m_autohide_block != null)
            {
                m_autohide_block.Dispose();
                m_autohide_block = null;
            }
        }

        public void OnDialogCancelled(object param)
        {
            if (m_autohide_block != null)
            {
                m_autohide_block.Dispose();
                m_autohide_block = null;
            }
        }

        /// <summary>
        /// All assignments run inside one test operation and one document transaction, so they
        /// commit together. The API results are captured first, and after both scopes close they
        /// are mapped back to issue view models to reselect them.
        /// </summary>
        public void AssignIssues()
        {
            string transaction_name = ClashDockPane.GetLocalisedString("assigned_transaction");
            List<IClashResult> api_results = new List<IClashResult>();

            using (m_results_tab_vm.Service.Tests.RunOperation(m_results_tab_vm.IsOverItemThreshold(m_issue_vms), true))
            {
                using (Transaction tr = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(transaction_name))
                {
                    if (string.IsNullOrEmpty(this.AssignTo))
                    {
                        // Returns without Commit, which also skips the reselection at the end.
                        return;
                    }

                    api_results.AddRange(m_issue_vms.Select(x => x.ApiResult));

                    foreach (ClashIssueVM issue_vm in m_issue_vms)
                    {
                        // Each issue gets its own Assignee built from the same name, with the same
                        // notes.
                        issue_vm.Assign(new Assignee(this.AssignTo), this.Notes);
                    };

                    tr.Commit();
                };
            };

            m_results_tab_vm.UpdateSelectedItems(api_results.Select(x => m_results_tab_vm.Service.Tests.FindIssueVmFromIssue(x)).ToList());
        }

        public string AssignTo
        {
            get
            {
                return m_assigned;
            }
            set
            {
                m_assigned = value;
                this.OnPropertyChanged(() => this.AssignTo);
                this.OnIsAcceptingEnabledChanged();
            }
        }

        public string Notes
        {
            get
            {
                return m_notes;
            }
            set
            {
                m_notes = value;
                this.OnPropertyChanged(() => this.Notes);
                // Notes affects whether accepting is allowed when the name is unchanged, so it
                // raises the same event.
                OnIsAcceptingEnabledChanged();
            }
        }

        private void OnIsAcceptingEnabledChanged()
        {
            if (this.IsAcceptingEnabledChanged != null)
            {
                this.IsAcceptingEnabledChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Enabled when AssignTo has non-whitespace text and, if it equals the name at show time
        /// (an ordinal, case-sensitive match), Notes also has non-whitespace text. For example,
        /// with previous "X": typing "X" with empty notes gives false, "X" with notes gives true,
        /// and "Y" gives true.
        /// </summary>
        public bool IsAcceptingEnabled(object param)
        {
            // disable the accept button if the text box is empty
            if (string.IsNullOrWhiteSpace(this.AssignTo)) return false;

            if (string.IsNullOrEmpty(this.AssignTo)) return false;

            //previously assigned
            if (string.Equals(m_previous_assigned, this.AssignTo))
            {
                // same name used as previously assigned
                // only allow entry when Notes has text
                if (string.IsNullOrWhiteSpace(this.Notes)) return false;
                if (string.IsNullOrWhiteSpace(this.AssignTo)) return false;               
            }

            return true;
        }

        public event EventHandler<EventArgs> IsAcceptingEnabledChanged;
    }
}
