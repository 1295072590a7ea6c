namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    partial class ProjectListDlg
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.m_btnSelect = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_projectList = new System.Windows.Forms.ListView();
            this.m_colId = new System.Windows.Forms.ColumnHeader();
            this.m_colName = new System.Windows.Forms.ColumnHeader();
            this.m_colGUID = new System.Windows.Forms.ColumnHeader();
            this.m_colProjectId = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.Panel panel1 = new System.Windows.Forms.Panel();
            System.Windows.Forms.Panel panel2 = new System.Windows.Forms.Panel();
            System.Windows.Forms.Label m_lblPrompt = new System.Windows.Forms.Label();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(this.m_btnSelect);
            panel1.Controls.Add(this.m_btnCancel);
            panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            panel1.Location = new System.Drawing.Point(0, 236);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(596, 48);
            panel1.TabIndex = 1;
            // 
            // m_btnSelect
            // 
            this.m_btnSelect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnSelect.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnSelect.Location = new System.Drawing.Point(428, 13);
            this.m_btnSelect.Name = "m_btnSelect";
            this.m_btnSelect.Size = new System.Drawing.Size(75, 23);
            this.m_btnSelect.TabIndex = 1;
            this.m_btnSelect.Text = "tlplug_PrimaveraWS_ProjList_Select";
            this.m_btnSelect.UseVisualStyleBackColor = true;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(509, 13);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 2;
            this.m_btnCancel.Text = "tlplug_PrimaveraWS_ProjList_Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            panel2.Controls.Add(m_lblPrompt);
            panel2.Dock = System.Windows.Forms.DockStyle.Top;
            panel2.Location = new System.Drawing.Point(0, 0);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(596, 32);
            panel2.TabIndex = 2;
            // 
            // m_lblPrompt
            // 
            m_lblPrompt.AutoSize = true;
            m_lblPrompt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            m_lblPrompt.Location = new System.Drawing.Point(4, 13);
            m_lblPrompt.Name = "m_lblPrompt";
            m_lblPrompt.Size = new System.Drawing.Size(224, 13);
            m_lblPrompt.TabIndex = 0;
            m_lblPrompt.Text = "tlplug_PrimaveraWS_ProjList_Heading";
            // 
            // m_projectList
            // 
            this.m_projectList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_colId,
            this.m_colName,
            this.m_colGUID,
            this.m_colProjectId});
            this.m_projectList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_projectList.FullRowSelect = true;
            this.m_projectList.Location = new System.Drawing.Point(0, 32);
            this.m_projectList.MultiSelect = false;
            this.m_projectList.Name = "m_projectList";
            this.m_projectList.Size = new System.Drawing.Size(596, 204);
            this.m_projectList.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.m_projectList.TabIndex = 0;
            this.m_projectList.UseCompatibleStateImageBehavior = false;
            this.m_projectList.View = System.Windows.Forms.View.Details;
            this.m_projectList.SelectedIndexChanged += new System.EventHandler(this.SelectedIndexChanged);
            this.m_projectList.DoubleClick += new System.EventHandler(this.ProjectList_DoubleClick);
            // 
            // m_colId
            // 
            this.m_colId.Text = "tlplug_PrimaveraWS_ProjList_ProjectId";
            this.m_colId.Width = 140;
            // 
            // m_colName
            // 
            this.m_colName.Text = "tlplug_PrimaveraWS_ProjList_ProjectName";
            this.m_colName.Width = 240;
            // 
            // m_colGUID
            // 
            this.m_colGUID.Text = "tlplug_PrimaveraWS_ProjList_GUID";
            this.m_colGUID.Width = 140;
            // 
            // m_colProjectId
            // 
            this.m_colProjectId.Text = "tlplug_PrimaveraWS_ProjList_ID";
            this.m_colProjectId.Width = 40;
            // 
            // ProjectListDlg
            // 
            this.AcceptButton = this.m_btnSelect;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(596, 284);
            this.ControlBox = false;
            this.Controls.Add(this.m_projectList);
            this.Controls.Add(panel2);
            this.Controls.Add(panel1);
            this.MaximumSize = new System.Drawing.Size(1000, 776);
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "ProjectListDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "tlplug_PrimaveraWS_ProjList_Title";
            this.Shown += new System.EventHandler(this.ProjectListDlg_Shown);
            panel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView m_projectList;
        public System.Windows.Forms.Button m_btnSelect;
        public System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.ColumnHeader m_colId;
        private System.Windows.Forms.ColumnHeader m_colName;
        private System.Windows.Forms.ColumnHeader m_colGUID;
        private System.Windows.Forms.ColumnHeader m_colProjectId;
    }
}
