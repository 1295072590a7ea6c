using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;
using Primavera.Ws.P6.Authentication;

namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    /// <summary>
    /// The UI component which is shown to let the user choose which database from the server that they want
    /// </summary>
    public partial class DataBaseListDlg : Form, IHelp
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="databaseinstances">The list of databases which are available</param>
        /// <param name="identificationString">
        /// The string identifying this project, used to put a check in the box next to the database already selected
        /// for this project.
        /// </param>
        public DataBaseListDlg(List<ReadDatabaseInstancesResponseDatabaseInstance> databaseinstances, string identificationString)
        {
            InitializeComponent();
            ProjectProviderPrimaveraP6 pp = ProjectProviderPrimaveraP6.Provider;
            pp.LocaliseControl(this);

            Padding = new Padding(0, 3, 0, 3);
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            // Column headers are not controls, so their key texts are translated one by one here.
            m_colId.Text = pp.LocaliseString(m_colId.Text);
            m_colName.Text = pp.LocaliseString(m_colName.Text);
            m_colType.Text = pp.LocaliseString(m_colType.Text);
            m_colURL.Text = pp.LocaliseString(m_colURL.Text);

            // -1 means no match. TryParse writes 0 when it fails, so a non-numeric last field
            // preselects instance 0 if the server lists one.
            int selectedDatabaseInstanceId = -1;

            if (identificationString != null)
            {
                // Only an identifier of exactly seven colon-separated fields is used, and its last
                // field is the instance id, e.g. "a:b:c:d:e:f:12" gives 12. A colon inside any
                // field changes the count, and then nothing is preselected.
                string[] idcomponents = identificationString.Split(':');
                if (idcomponents.Length == 7)
                {
                    int.TryParse(idcomponents[6], out selectedDatabaseInstanceId);
                }
            }

            foreach(ReadDatabaseInstancesResponseDatabaseInstance db in databaseinstances)
            {
                // The item text is the id that SelectedDatabaseInstanceId reads back, so it must
                // stay first and remain a plain integer. Sorting is ascending on this text, so
                // "10" comes before "9".
                ListViewItem lvi = new ListViewItem(db.DatabaseInstanceId.ToString());
                lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, db.DatabaseName));
                lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, db.DatabaseType.ToString()));
                lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, db.DatabaseUrl));
                lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, db.DatabaseEncoding));
                m_database_list.Items.Add(lvi);
                if (db.DatabaseInstanceId == selectedDatabaseInstanceId)
                {
                    lvi.Selected = true;
                }
            }
            if (m_database_list.Items.Count > 0)
            {
                if (m_database_list.SelectedItems.Count == 0)
                {
                    // Falls back to the first item so that Select works without a click.
                    m_database_list.Items[0].Selected = true;
                }
            }
            else
            {
                // With no instances nothing can be chosen, so only Cancel can close the dialog.
                m_btnSelect.Enabled = false;
            }
        }

        /// <summary>
        /// Enable/Disable Select button based on whether there is a selection
        /// </summary>
        private void SelectedIndexChanged(object sender, EventArgs e)
        {
            m_btnSelect.Enabled = m_database_list.SelectedItems.Count > 0;
        }

        /// <summary>
        /// The InstanceId of the selected Database, valid only if this dialog was closed with DialogResult.OK
        /// </summary>
        public int SelectedDatabaseInstanceId
        {
            // Throws if nothing is selected or the id text is not a number. Read it only after OK.
            get { return Convert.ToInt32(m_database_list.SelectedItems[0].SubItems[0].Text); }
        }

        /// <summary>
        /// Ensure that there is a visible selection
        /// </summary>
        private void DataBaseListDlg_Shown(object sender, EventArgs e)
        {
            if (m_database_list.SelectedItems.Count > 0)
            {
                m_database_list.Focus();
                // The item chosen in the constructor can be out of view in a long list.
                m_database_list.EnsureVisible(m_database_list.SelectedItems[0].Index);
            }
        }

        /// <summary>
        /// IHelp implementation which navigates to the help page for this dialog from within the pelvotor help file.
        /// </summary>
        private void HelpClicked(object sender, EventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// Override the double-F1 behaviour which would open the entire help file - just show this dialog instead
        /// </summary>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            ShowHelp();
        }

        /// <summary>
        /// IHelp implementation
        /// </summary>
        public string HelpFile
        {
            get { return NWHelp.DefaultHelpFile; }
            // Any assigned value is ignored; the help file and ID are fixed for this dialog.
            set { }
        }

        /// <summary>
        /// IHelp implementation
        /// </summary>
        public string HelpID
        {
            get { return "dlg_P6_WEBSERVICES_DATABASE_SELECT"; }
            set { }
        }

        /// <summary>
        /// The actual implementation of HelpClicked() and OnHelpRequested(), is a standard way of providing context sensitive
        /// help, either button-click or F1 key
        /// </summary>
        public event OverrideHelpHandler OverrideHelpEvent;
        /// <summary>
        /// IHelp implementation
        /// </summary>
        public void ShowHelp()
        {
            if (NWHelp.IgnoreHelpRequest)
            {
                return;
            }

            OverrideHelpArgs args = new OverrideHelpArgs();

            // A handler can claim the request by setting Handled. The built-in help runs only when
            // none does.
            if (OverrideHelpEvent != null)
            {
                OverrideHelpEvent(this, args);
            }

            if (!args.Handled)
            {
                NWHelp.ShowHelp(this);
            }
        }

        /// <summary>
        /// IHelp implementation
        /// </summary>
        public bool TryShowHelpAtScreenPoint(Point screenPos)
        {
            return false;
        }

        /// <summary>
        /// IHelp implementation
        /// </summary>
        public bool TryShowHelpForHighlight()
        {
            return false;
        }

        /// <summary>
        /// Double-Click the list is an alternative way to initiate a login
        /// </summary>
        private void DatabaseList_DoubleClick(object sender, EventArgs e)
        {
            // Has the same result as Select: the caller reads SelectedDatabaseInstanceId after OK.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
