/*
 * A modal wait dialog that asks a caller-supplied completion delegate once a second whether the
 * wait is over, then closes with the result that delegate gives. Pressing Cancel calls the
 * caller's cancel delegate and turns the marquee into a 60-step bar. A second one-second timer
 * then closes the dialog after 60 ticks if completion never reports. CompletedMethod must be set
 * before the dialog is shown, and CancelMethod before Cancel can be pressed, because both are
 * called directly. Closing the form stops both timers.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    public partial class PleaseWaitDlg : Form
    {
		private ProjectProviderPrimaveraP6 m_provider;
		private Timer m_checkCompleted = new Timer();
        private Timer m_ensureCancelCloses = new Timer();
        private bool m_dialogCancelled;

        private WaitOperationCompletedDelegate m_hasCompleted;
		public PleaseWaitDlg.WaitOperationCompletedDelegate CompletedMethod
		{
			get
			{
				return m_hasCompleted;
			}

			set
			{
				m_hasCompleted = value;
			}
		}

        private CancelMethodDelegate m_cancelMethod;
        public PleaseWaitDlg.CancelMethodDelegate CancelMethod
        {
            get 
            {
                return m_cancelMethod;
            }

            set 
            {
                m_cancelMethod = value;
            }
        }
        
        /// <summary>
        /// Returns true when the wait is over; result starts as Abort and the delegate may
        /// overwrite it to choose the dialog's result.
        /// </summary>
        public delegate bool WaitOperationCompletedDelegate(ref DialogResult result);
        public delegate void CancelMethodDelegate();

		public PleaseWaitDlg()
		{
			InitializeComponent();
			m_provider = ProjectProviderPrimaveraP6.Provider;

			m_provider.LocaliseControl(this);

			this.Padding = new Padding(0, 3, 6, 0);
			this.AutoSizeMode = AutoSizeMode.GrowAndShrink;


            this.m_ensureCancelCloses.Interval = 1000;
            m_ensureCancelCloses.Tick += new EventHandler(CancelCloses_Tick);
            this.m_checkCompleted.Interval = 1000;
			m_checkCompleted.Tick += new EventHandler(CheckCompleted);
		}

        void CancelCloses_Tick(object sender, EventArgs e)
        {
            // With a maximum of 60 and a 1000 ms interval, the dialog closes about 60 seconds
            // after Cancel if nothing else closes it first.
            m_activity.Value++;
            if (m_activity.Value == 60)
            {
                this.Close();
                m_checkCompleted.Stop();
                m_ensureCancelCloses.Stop();
            }
        }

		void CheckCompleted(Object sender, EventArgs e)
		{
            DialogResult result = DialogResult.Abort;
			System.Diagnostics.Debug.WriteLine("CheckCompleted");
            // Polling stops once the form is hidden.
            if (this.Visible)
            {
                if (m_hasCompleted(ref  result))
                {
                    this.DialogResult = result;
                    this.Close();
                }
            }
            else
                m_checkCompleted.Stop();
		}


        private void PleaseWaitDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // After Cancel, the result is forced to Cancel, even if the completion delegate set
            // another result.
            if (this.CancelClicked)
            {
                this.DialogResult = DialogResult.Cancel;
            }
            m_checkCompleted.Stop();
            m_ensureCancelCloses.Stop();
        }

        private void PleaseWaitDlg_Shown(object sender, EventArgs e)
        {
            this.m_btnCancel.Enabled = true;
            // Polling starts only once the dialog is shown, so the first check comes about one
            // second after display.
            this.m_checkCompleted.Start();
        }

		private void Cancel_Clicked(object sender, EventArgs e)
		{
            this.m_lblInfo.Text = m_provider.LocaliseString("tlplug_PrimaveraWS_PleaseWait_Cancelling");
            m_cancelMethod();
			this.m_ensureCancelCloses.Start();
            this.m_btnCancel.Enabled = false;
            m_dialogCancelled = true;
            // The bar is reused as a countdown, so its range is reset before it leaves marquee
            // style.
            m_activity.Minimum = 0;
            m_activity.Maximum = 60;
            m_activity.Value = 0;
            m_activity.Style = ProgressBarStyle.Continuous;
		}

        public bool CancelClicked
        {
            get
            {
                return m_dialogCancelled;
            }
        }
    }
}
