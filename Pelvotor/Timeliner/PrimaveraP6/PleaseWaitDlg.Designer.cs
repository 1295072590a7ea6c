namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    partial class PleaseWaitDlg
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

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.m_lblInfo = new System.Windows.Forms.Label();
            this.m_activity = new System.Windows.Forms.ProgressBar();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 23);
            this.label1.TabIndex = 0;
            // 
            // m_lblInfo
            // 
            this.m_lblInfo.AutoSize = true;
            this.m_lblInfo.Location = new System.Drawing.Point(10, 14);
            this.m_lblInfo.Name = "m_lblInfo";
            this.m_lblInfo.Size = new System.Drawing.Size(118, 13);
            this.m_lblInfo.TabIndex = 0;
            this.m_lblInfo.Text = "<< Please Wait Text >>";
            // 
            // m_activity
            // 
            this.m_activity.Location = new System.Drawing.Point(13, 35);
            this.m_activity.Name = "m_activity";
            this.m_activity.Size = new System.Drawing.Size(259, 23);
            this.m_activity.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.m_activity.TabIndex = 1;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Location = new System.Drawing.Point(197, 70);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 2;
            this.m_btnCancel.Text = "tlplug_PrimaveraWS_PleaseWait_Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.Cancel_Clicked);
            // 
            // PleaseWaitDlg
            // 
            this.ClientSize = new System.Drawing.Size(284, 105);
            this.ControlBox = false;
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_activity);
            this.Controls.Add(this.m_lblInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PleaseWaitDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "tlplug_PrimaveraWS_PleaseWait_Title";
            this.Shown += new System.EventHandler(this.PleaseWaitDlg_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PleaseWaitDlg_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ProgressBar m_activity;
        public System.Windows.Forms.Label m_lblInfo;
        public System.Windows.Forms.Button m_btnCancel;
    }
}
