using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Layout;
using PelvoTor.Gui.Events;
using PelvoTor.Gui.WinformsWrappers;

namespace PelvoTor.Gui.Physical
{
	/// <summary>
	/// Implements a modal dialog as defined by the XML
	/// </summary>
	public class PhysDialog : PhysControl
	{
		#region Methods

		/// <summary>
		/// Create the base control
		/// </summary>
		protected override void SetBaseControl()
		{
			baseControl = new NWDialogBase();
		}

		/// <summary>
		/// Connect the base control to receive appropriate events
		/// </summary>
		protected override void ConnectBaseControl()
		{
			NWDialogBase dialog = baseControl as NWDialogBase;
			if (dialog != null)
			{
				// Idle notifications are forwarded to the logic layer as LogDialogArgs Idle
				// events, through OnDialogIdle.
				dialog.Idle += new EventHandler(OnDialogIdle);
			}
			base.ConnectBaseControl();
		}

		/// <summary>
		/// Initialise the control from the specified logical control
		/// </summary>
		/// <param name="logic"></param>
		public override void Init(ILogicalControl logic)
		{
			base.Init(logic);

			if (logic != null)
			{
				LogDialog dialog_logic = logic as LogDialog;
				NWDialogBase dialog = baseControl as NWDialogBase;

				if (dialog_logic != null && dialog != null)
				{
					// The logic and physical dialogs are linked both ways before size, buttons and
					// commands are applied.
					dialog_logic.AsParent = dialog;
					dialog.DialogParent = dialog_logic.ParentForm as System.Windows.Forms.Form;
					dialog.Content = dialog_logic.ControlManager;

					// Should be initialised before size
					if (!dialog_logic.AutoSize)
					{
						// Set the size - setting Size to Empty will cause the dialog to AutoSize
						Size = dialog_logic.Size;
					}

					dialog.AutoScroll = dialog_logic.AutoScroll;

					dialog.SetIcon(dialog_logic.Icon);

					// Don't set IconSize property as the dialog will only show icon on
					// explicitly the set size, when we want the system small icon to be shown
					
					dialog.ShowInTaskbar = dialog_logic.ShowInTaskbar;
					dialog.Text = dialog_logic.Text;

					if (dialog_logic.AcceptButton != null)
					{
						// A logical button whose control is not a Windows Forms Button leaves
						// AcceptButton null.
						dialog.AcceptButton = dialog_logic.AcceptButton.Control as System.Windows.Forms.Button;
					}

					if (dialog_logic.CancelButton != null)
					{
						dialog.CancelButton = dialog_logic.CancelButton.Control as System.Windows.Forms.Button;
					}
					else
					{
						// The closing handler is only attached when no cancel button exists, so
						// closing the window is reported to the logic as a Close event.
						dialog.DialogClosing += new EventHandler(OnClosing);
					}

					// Setup dialog layout saving and restoration
					PersistLayout = dialog_logic.PersistLayout;
					
					// Command support is set up only when a command file is named. The linker must
					// be set before InitBaseLayout, and the logic receives the manager only once
					// it is initialised.
					if (!string.IsNullOrEmpty(dialog_logic.CommandFile))
					{
						dialog.CommandFile = dialog_logic.CommandFile;
						dialog.CommandManager.Linker = dialog_logic;
						dialog.CommandManager.InitBaseLayout();
						dialog_logic.CommandManager = dialog.CommandManager;
					}
				}
			}
		}

		private void OnClosing(object sender, EventArgs e)
		{
			OnBaseControlEvent(this, new LogDialogArgs(LogDialogArgs.EventType.Close, null));
		}

		/// <summary>
		/// Receive events sent to this control
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public override void EventReceiver(object sender, EventArgs e)
		{
			if (e == null)
				throw new ArgumentNullException("e");

			LogDialogArgs dialog_args = e as LogDialogArgs;
			NWDialogBase dialog = baseControl as NWDialogBase;

			if (dialog_args != null)
			{
				switch (dialog_args.Type)
				{
					case LogDialogArgs.EventType.Show:
						if (PersistLayout)
						{
							// Layout is restored before showing, so the dialog appears at its
							// saved size and position.
							RestoreLayout();
						}
						dialog.Show();
						return;

					case LogDialogArgs.EventType.ShowModal:
						if (PersistLayout)
						{
							RestoreLayout();
						}
						// ShowDialog blocks until the dialog is dismissed, so the layout saved
						// next is the one the user left.
						dialog.ShowDialog();

						if (PersistLayout)
						{
							SaveLayout();
						}
						return;

					case LogDialogArgs.EventType.Close:
						// A modal dialog is only hidden, which lets ShowDialog return; its layout
						// is then saved by the ShowModal branch. A modeless dialog saves here
						// because nothing else will after Close.
						if (dialog.Modal)
						{
							dialog.Hide();
						}
						else
						{
							if (PersistLayout)
							{
								SaveLayout();
							}
							dialog.Close();
						}
						return;

					case LogDialogArgs.EventType.AutoScroll:
						// The Value payload is cast directly, so it must be a bool for AutoScroll
						// and ShowInTaskbar and an Icon for Icon, or the cast throws.
						dialog.AutoScroll = (bool)dialog_args.Value;
						return;

					case LogDialogArgs.EventType.Icon:
						dialog.SetIcon((System.Drawing.Icon)dialog_args.Value);
						return;

					case LogDialogArgs.EventType.ShowInTaskbar:
						dialog.ShowInTaskbar = (bool)dialog_args.Value;
						return;
				}
			}

			// Event types not handled above, including Idle, fall through to here and then on to
			// the base receiver.
			TextChangeArgs text_args = e as TextChangeArgs;
            if (text_args != null)
            {
                dialog.Text = text_args.Text;
            }

            else
				base.EventReceiver(sender, e);
		}

        #endregion

        #region Properties

        /// <summary>
        /// Store the layout of the dialog between showings
        /// </summary>
        public bool PersistLayout
		{
			get { return m_persist_layout; }
			set { m_persist_layout = value; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Persist the current layout
		/// </summary>
		public void SaveLayout()
		{
			// The layout file is shared by all dialogs; SaveDialogLayout replaces only this
			// dialog's entry and keeps the rest of the document.
			string file_name = LogDialog.DialogLayoutFile;
			
			if (string.IsNullOrEmpty(file_name))
				return;

			try
			{
				NWLayoutDocument doc;
				if (File.Exists(file_name))
				{
					// Open the requisite document
					doc = new NWLayoutDocument(file_name);
				}
				else
				{
					doc = new NWLayoutDocument();
				}

				// Get the current layout state
				NWDialogBase dialog = baseControl as NWDialogBase;
				NWDialogLayout layout = dialog.CreateLayout();

				// Overwrite the current layout with this dialogs
				doc.SaveDialogLayout(layout);

				// Save back to file
				doc.Save(file_name);
			}
			catch (Exception ex)
			{
				// Failures are logged rather than thrown, so a bad layout file never stops a
				// dialog from closing.
				string
				    failure_msg = "Failed to save dialog layout for {0} - {1} is corrupt: {2}\n",
				    error_msg = System.String.Format(failure_msg, baseControl.Text, file_name, ex.ToString());
				PelvoTor.clr.LcUError.LogWideString(error_msg);
			}
		}

		/// <summary>
		/// Restore the layout of the dialog
		/// </summary>
		public void RestoreLayout()
		{
			// Don't restore the layout if not requested
			if (!PersistLayout)
				return;

			// Get the default dialog layout file
			string file_name = LogDialog.DialogLayoutFile;
			
			// Return is no file name is specified
			if (string.IsNullOrEmpty(file_name))
				return;

			// A missing file leaves the dialog at its default layout, and a dialog with no saved
			// entry is left unchanged.
			if (File.Exists(file_name))
			{
				// Load the document
				try
				{
					NWLayoutDocument doc = new NWLayoutDocument(file_name);

					NWDialogLayout layout = doc.GetDialogLayout(Name);
					if (layout != null)
					{
						// Load the config from the xml
						NWDialogBase dialog = baseControl as NWDialogBase;
						dialog.RestoreLayout(layout);
					}
				}
				catch (Exception ex)
				{
					// A corrupt layout file is logged and the dialog still shows, using its
					// default layout.
					string
					    failure_msg = "{0} dialog layout not loaded - {1} is corrupt: {2}\n",
					    error_msg = System.String.Format(failure_msg, Name, file_name, ex.ToString());
					PelvoTor.clr.LcUError.LogWideString(error_msg);
				}
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Handles idle events on the dialog
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnDialogIdle(object sender, EventArgs e)
		{
			OnBaseControlEvent(this, new LogDialogArgs(LogDialogArgs.EventType.Idle, null));
		}

		#endregion

		#region Member Variables

		private bool m_persist_layout = false;

		#endregion
	}
}
