/*
 * Shows a modal dialog in which the user picks one P6 project from a four-column list. The
 * constructor localises the resource-key texts and adds one row per project, storing the Project
 * in the row's Tag so SelectedProject can return it. It then preselects the project named in the
 * identification string, or else the first row. Select is enabled only while a row is selected,
 * and both Select and double-click close the dialog with OK. F1 is routed to ShowHelp, which
 * clients can override through OverrideHelpEvent.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Primavera.Ws.P6.Project;

using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    // ========================================================================================
    public partial class ProjectListDlg : Form, IHelp
    {
        // ---------------------------------------------------------------
        public ProjectListDlg(List<Project> projects, string identificationString)
        {
            InitializeComponent();
            ProjectProviderPrimaveraP6 provider = ProjectProviderPrimaveraP6.Provider;
            provider.LocaliseControl(this);
            this.Padding = new Padding(0, 3, 0, 3);
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            // Column headers are not child controls of the form, so their texts are passed through
            // LocaliseString one by one.
            m_colId.Text = provider.LocaliseString(m_colId.Text);
            m_colName.Text = provider.LocaliseString(m_colName.Text);
            m_colGUID.Text = provider.LocaliseString(m_colGUID.Text);
            m_colProjectId.Text = provider.LocaliseString(m_colProjectId.Text);

            // The sixth part of the identification string holds the previously selected project
            int selectedObjectId = -1;
            if (identificationString != null)
            {
                // For "a:b:c:d:e:1234", parts[5] is "1234" and project 1234 is preselected. With
                // fewer than six parts the id stays -1.
                string[] parts = identificationString.Split(new char[] { ':' });
                if (parts.Length >= 6)
                {
                    // When parsing fails, TryParse sets selectedObjectId to 0, not -1.
                    int.TryParse(parts[5], out selectedObjectId);
                }
            }

            foreach(Project p in projects)
            {
                // Sub-items are added in header order: Id, Name, GUID, ObjectId.
                ListViewItem item = new ListViewItem(p.Id);
                item.SubItems.Add(new ListViewItem.ListViewSubItem(item, p.Name));
                item.SubItems.Add(new ListViewItem.ListViewSubItem(item, p.GUID.ToString()));
                item.SubItems.Add(new ListViewItem.ListViewSubItem(item, p.ObjectId.ToString()));
                item.Tag = p;
                m_projectList.Items.Add(item);
                // MultiSelect is off, so if two projects share the ObjectId, the later one ends up
                // selected.
                if (p.ObjectId == selectedObjectId)
                {
                    item.Selected = true;
                }
            }

            if (m_projectList.Items.Count > 0)
            {
                if(m_projectList.SelectedItems.Count == 0)
                {
                    // With no match, the first row is selected so that Select starts enabled.
                    m_projectList.Items[0].Selected = true;
                }
            }
            else
            {
                // With an empty list only Cancel can close the dialog, because SelectedProject
                // would find no row.
                m_btnSelect.Enabled = false;
            }

        }

       // ---------------------------------------------------------------
        void SelectedIndexChanged(object sender, EventArgs e)
        {
            // Keeps Select usable only while a row is selected, which SelectedProject relies on.
            m_btnSelect.Enabled = (m_projectList.SelectedItems.Count > 0);
        }

       // ---------------------------------------------------------------
        public Project SelectedProject
        {
            // Throws ArgumentOutOfRangeException when nothing is selected, so read it only after
            // an OK result.
            get { return m_projectList.SelectedItems[0].Tag as Project; }
        }

        private void ProjectListDlg_Shown(object sender, EventArgs e)
        {
            if(m_projectList.SelectedItems.Count > 0)
            {
                m_projectList.Focus();
                // The preselected row may lie below the visible area, so it is scrolled into view
                // once the form is shown.
                m_projectList.EnsureVisible(m_projectList.SelectedItems[0].Index);
            }
         }

        private void HelpClicked(object sender, System.EventArgs e)
        {
            ((IHelp)this).ShowHelp();
        }

        /// <summary>
        /// F1 is handled by ShowHelp, and the base handler is not called.
        /// </summary>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            ((IHelp)this).ShowHelp();
        }

        #region IHelp Interface

         // -------------------------
         // PelvoTor Help
         // -------------------------
        public string HelpFile
        {
            get { return NWHelp.DefaultHelpFile; }
            // The setter discards its value, so the help file is fixed.
            set { }
        }

        public string HelpID
        {
            get { return "dlg_P6_WEBSERVICES_PROJECT_SELECT"; }
            set { }
        }

        public event OverrideHelpHandler OverrideHelpEvent;
 
        public void ShowHelp()
        {
           // Returns before firing OverrideHelpEvent when help requests are being ignored.
           if (NWHelp.IgnoreHelpRequest)
              return;

           OverrideHelpArgs args = new OverrideHelpArgs();

           // Fire the OverrideHelpEvent giving clients a chance to handle the F1 key
           // themselves. If the client wants to handle it he should set the Handled
           // flag of the args provided to true.
           if (OverrideHelpEvent != null)
              OverrideHelpEvent(this, args);

           if (!args.Handled)
           {
              NWHelp.ShowHelp(this);
           }        
        }

        //
        // The following methods are required only if you want context sensitive help 
        //  based on the cursor position.
        //
        public bool TryShowHelpAtScreenPoint(System.Drawing.Point screenPos)
        {
            // Returning false means no cursor-position help is offered.
            return false;
        }

        public bool TryShowHelpForHighlight()
        {
            return false;
        }
        #endregion

        private void ProjectList_DoubleClick(object sender, EventArgs e)
        {
            // Double-click gives the same OK result as the Select button, returning the row that
            // is selected.
            this.DialogResult = DialogResult.OK;
            Close();
        }

    }
}
