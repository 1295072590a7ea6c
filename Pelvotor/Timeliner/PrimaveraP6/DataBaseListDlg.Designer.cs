namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    partial class DataBaseListDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_btnSelect = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_database_list = new System.Windows.Forms.ListView();
            this.m_colId = new System.Windows.Forms.ColumnHeader();
            this.m_colName = new System.Windows.Forms.ColumnHeader();
            this.m_colType = new System.Windows.Forms.ColumnHeader();
            this.m_colURL = new System.Windows.Forms.ColumnHeader();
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
            this.m_btnSelect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnSelect.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnSelect.Location = new System.Drawing.Point(428, 13);
            this.m_btnSelect.Name = "m_btnSelect";
            this.m_btnSelect.Size = new System.Drawing.Size(75, 23);
            this.m_btnSelect.TabIndex = 1;
            this.m_btnSelect.Text = "tlplug_PrimaveraWS_DatabaseList_Select";
            this.m_btnSelect.UseVisualStyleBackColor = true;
            //
            // m_btnCancel
            //
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(509, 13);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 2;
            this.m_btnCancel.Text = "tlplug_PrimaveraWS_DatabaseList_Cancel";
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
            m_lblPrompt.Text = "tlplug_PrimaveraWS_DatabaseList_Heading";
            //
            // m_database_list
            //
            this.m_database_list.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_colId,
            this.m_colName,
            this.m_colType,
            this.m_colURL});
            this.m_database_list.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_database_list.FullRowSelect = true;
            this.m_database_list.Location = new System.Drawing.Point(0, 32);
            this.m_database_list.MultiSelect = false;
            this.m_database_list.Name = "m_database_list";
            this.m_database_list.Size = new System.Drawing.Size(596, 204);
            this.m_database_list.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.m_database_list.TabIndex = 0;
            this.m_database_list.UseCompatibleStateImageBehavior = false;
            this.m_database_list.View = System.Windows.Forms.View.Details;
            this.m_database_list.SelectedIndexChanged += new System.EventHandler(this.SelectedIndexChanged);
            this.m_database_list.DoubleClick += new System.EventHandler(this.DatabaseList_DoubleClick);
            //
            // m_colId
            //
            this.m_colId.Text = "tlplug_PrimaveraWS_DatabaseList_InstanceId";
            this.m_colId.Width = 70;
            //
            // m_colName
            //
            this.m_colName.Text = "tlplug_PrimaveraWS_DatabaseList_InstanceName";
            this.m_colName.Width = 80;
            //
            // m_colType
            //
            this.m_colType.Text = "tlplug_PrimaveraWS_DatabaseList_InstanceType";
            this.m_colType.Width = 100;
            //
            // m_colURL
            //
            this.m_colURL.Text = "tlplug_PrimaveraWS_DatabaseList_InstanceURL";
            this.m_colURL.Width = 300;
            //
            // DataBaseListDlg
            //
            this.AcceptButton = this.m_btnSelect;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(596, 284);
            this.ControlBox = false;
            this.Controls.Add(this.m_database_list);
            this.Controls.Add(panel2);
            this.Controls.Add(panel1);
            this.MaximumSize = new System.Drawing.Size(1000, 776);
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "DataBaseListDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "tlplug_PrimaveraWS_DatabaseList_Title";
            this.Shown += new System.EventHandler(this.DataBaseListDlg_Shown);
            panel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ListView m_database_list;
        public System.Windows.Forms.Button m_btnSelect;
        public System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.ColumnHeader m_colId;
        private System.Windows.Forms.ColumnHeader m_colName;
        private System.Windows.Forms.ColumnHeader m_colType;
        private System.Windows.Forms.ColumnHeader m_colURL;
    }
}
