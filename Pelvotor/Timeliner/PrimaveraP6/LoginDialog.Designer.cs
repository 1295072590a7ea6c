namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    partial class LoginDialog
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
            this.label1 = new System.Windows.Forms.Label();
            this.m_tbServer = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.m_spinPort = new System.Windows.Forms.NumericUpDown();
            this.m_tbUsername = new System.Windows.Forms.TextBox();
            this.m_tbPassword = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.m_chkSSL = new System.Windows.Forms.CheckBox();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnLogin = new System.Windows.Forms.Button();
            this.m_btnHelp = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_spinPort)).BeginInit();
            this.SuspendLayout();
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 57);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(200, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "tlplug_PrimaveraWS_Login_ServerName";
            //
            // m_tbServer
            //
            this.m_tbServer.Location = new System.Drawing.Point(12, 75);
            this.m_tbServer.Name = "m_tbServer";
            this.m_tbServer.Size = new System.Drawing.Size(260, 20);
            this.m_tbServer.TabIndex = 2;
            this.m_tbServer.TextChanged += new System.EventHandler(this.EssentialFieldTextChanged);
            //
            // label2
            //
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(189, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "tlplug_PrimaveraWS_Login_Username";
            //
            // label3
            //
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 105);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(160, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "tlplug_PrimaveraWS_Login_Port";
            //
            // m_spinPort
            //
            this.m_spinPort.Location = new System.Drawing.Point(12, 123);
            this.m_spinPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.m_spinPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_spinPort.Name = "m_spinPort";
            this.m_spinPort.Size = new System.Drawing.Size(125, 20);
            this.m_spinPort.TabIndex = 3;
            this.m_spinPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_spinPort.Value = new decimal(new int[] {
            8080,
            0,
            0,
            0});
            this.m_spinPort.ValueChanged += new System.EventHandler(this.PortValueChanged);
            //
            // m_tbUsername
            //
            this.m_tbUsername.Location = new System.Drawing.Point(12, 27);
            this.m_tbUsername.Name = "m_tbUsername";
            this.m_tbUsername.Size = new System.Drawing.Size(125, 20);
            this.m_tbUsername.TabIndex = 0;
            this.m_tbUsername.TextChanged += new System.EventHandler(this.EssentialFieldTextChanged);
            //
            // m_tbPassword
            //
            this.m_tbPassword.Location = new System.Drawing.Point(147, 27);
            this.m_tbPassword.Name = "m_tbPassword";
            this.m_tbPassword.Size = new System.Drawing.Size(125, 20);
            this.m_tbPassword.TabIndex = 1;
            this.m_tbPassword.UseSystemPasswordChar = true;
            this.m_tbPassword.TextChanged += new System.EventHandler(this.EssentialFieldTextChanged);
            //
            // label4
            //
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(144, 9);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(187, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "tlplug_PrimaveraWS_Login_Password";
            //
            // m_chkSSL
            //
            this.m_chkSSL.AutoSize = true;
            this.m_chkSSL.Location = new System.Drawing.Point(147, 125);
            this.m_chkSSL.Name = "m_chkSSL";
            this.m_chkSSL.Size = new System.Drawing.Size(233, 17);
            this.m_chkSSL.TabIndex = 4;
            this.m_chkSSL.Text = "tlplug_PrimaveraWS_Login_SecureSockets";
            this.m_chkSSL.UseVisualStyleBackColor = true;
            this.m_chkSSL.CheckedChanged += new System.EventHandler(this.SSLCheckedChanged);
            //
            // m_btnCancel
            //
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(197, 166);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 6;
            this.m_btnCancel.Text = "tlplug_PrimaveraWS_Login_Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.ButtonClick);
            //
            // m_btnLogin
            //
            this.m_btnLogin.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnLogin.Enabled = false;
            this.m_btnLogin.Location = new System.Drawing.Point(116, 166);
            this.m_btnLogin.Name = "m_btnLogin";
            this.m_btnLogin.Size = new System.Drawing.Size(75, 23);
            this.m_btnLogin.TabIndex = 5;
            this.m_btnLogin.Text = "tlplug_PrimaveraWS_Login_Login";
            this.m_btnLogin.UseVisualStyleBackColor = true;
            this.m_btnLogin.Click += new System.EventHandler(this.ButtonClick);
            //
            // m_btnHelp
            //
            this.m_btnHelp.Location = new System.Drawing.Point(12, 166);
            this.m_btnHelp.Name = "m_btnHelp";
            this.m_btnHelp.Size = new System.Drawing.Size(75, 23);
            this.m_btnHelp.TabIndex = 5;
            this.m_btnHelp.Text = "tlplug_PrimaveraWS_Dlg_Help";
            this.m_btnHelp.UseVisualStyleBackColor = true;
            this.m_btnHelp.Click += new System.EventHandler(this.HelpClicked);
            //
            // LoginDialog
            //
            this.AcceptButton = this.m_btnLogin;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(284, 201);
            this.ControlBox = false;
            this.Controls.Add(this.m_btnHelp);
            this.Controls.Add(this.m_btnLogin);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_chkSSL);
            this.Controls.Add(this.m_tbPassword);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.m_tbUsername);
            this.Controls.Add(this.m_spinPort);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_tbServer);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "tlplug_PrimaveraWS_Login_Title";
            ((System.ComponentModel.ISupportInitialize)(this.m_spinPort)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox m_tbServer;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown m_spinPort;
        private System.Windows.Forms.TextBox m_tbUsername;
        private System.Windows.Forms.TextBox m_tbPassword;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox m_chkSSL;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Button m_btnLogin;
        private System.Windows.Forms.Button m_btnHelp;
    }
}
