using System;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Layout;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Autodesk.Pelvotor.Gui.LegacyToolbars;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Autodesk.Pelvotor.Gui.WinformsWrappers
{
	/// <summary>
	/// Implements a wrapper around a System.Windows.Forms.Form to simplify the construction
	/// and integration of a toolkit neutral dialog within an existing Pelvotor application.
	/// </summary>
	public class NWDialogBase : Form, IDialogParent
	{
		#region Events
		/// <summary>
		/// Event called when the application is idle
		/// </summary>
		public event EventHandler Idle;

		/// <summary>
		/// Event called when the dialog is about to be closed.
		/// By default a non-modal dialog will hide rather rather than close.
		/// </summary>
		public event EventHandler DialogClosing;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor to create a default blank form
		/// </summary>
		public NWDialogBase()
		{
			// A dialog owned by an application window is kept off the taskbar so that it does not
			// show up as a separate application entry.
			ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			// Font scaling against a 6x13 base lets the layout grow with the system font, so the
			// PreferredSize taken from the content is already scaled.
			AutoScaleMode = AutoScaleMode.Font;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			// The command manager needs the form at construction, so every dialog owns one even
			// when no command file is set.
			m_command_manager = new ToolbarManager(this);
			m_command_manager.AllowCustomizeCommands = false;
		}

		/// <summary>
		/// Constructor to create a dialog with the given control type as its main contents.
		/// </summary>
		/// <param name="controlCreator"></param>
		public NWDialogBase(IControlCreator controlCreator)
			: this()
		{
			// Setting Content here runs InitializeControl, so the content control is built and
			// sized before the dialog is first shown.
			this.Content = controlCreator;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The contents of the dialog, if an existing control exists then this
		/// contents control will be loaded and parented into this dialog.
		/// </summary>
		public IControlCreator Content
		{
			get { return m_contents; }
			set
			{
				// Assigning the same creator again does nothing, so the hosted control is never
				// torn down and rebuilt for a no-op set.
				if (m_contents != value)
				{
					m_contents = value;
					InitializeControl();
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The dialog disposes its content creator along with itself, so a creator must not
				// be shared with another dialog that outlives this one.
				if (m_contents is IDisposable)
					((IDisposable)m_contents).Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The parent of the dialog, for a non-modal dialog this indicates the winform that owns this
		/// and that the dialog is dependent on.
		/// </summary>
		public System.Windows.Forms.Form DialogParent
		{
			get
			{
				// The parent is held weakly so an open dialog does not keep a closed owner form
				// alive; once that form is collected this returns null.
				if (m_parent != null && m_parent.IsAlive)
					return m_parent.Target as Form;
				return null;
			}
			set
			{
				// Null is ignored, so a parent cannot be cleared, and centring on the parent
				// applies only when one is given.
				if (value != null)
				{
					this.StartPosition = FormStartPosition.CenterParent;
					m_parent = new WeakReference(value);
				}
			}
		}
		#endregion

		#region IControlCreator Members
		/// <summary>
		/// Initializes the control and any sub controls required.
		/// </summary>
		private System.Windows.Forms.Control InitializeControl()
		{
			// Layout is suspended so that removing the old control, resizing and docking the new
			// one produce a single layout pass.
			SuspendLayout();
			// remove any existing contents
			this.Controls.Remove(m_existing_contents);
			m_existing_contents = null;
			// The scroll minimum is reset first so that empty content does not leave the previous
			// control's scroll extent behind.
			AutoScrollMinSize = Size.Empty;
			
			if (m_contents == null)
			{
				ResumeLayout(false);
				return null;
			}
			// look for an existing control that we should wrap around
			if (m_contents.Initialized)
				m_existing_contents = m_contents.Control;
			else
				m_existing_contents = m_contents.InitializeControl();
			
			if (m_existing_contents != null)
			{
				// adjust the size of the dialog to match the existing
				// control, despite any resizing of the dialog
				// within this control initialisation.
				AutoScrollMinSize = m_existing_contents.PreferredSize;
				// The client area is sized from the content's preferred size before docking, so
				// Fill takes that size as its starting point.
				ClientSize = m_existing_contents.PreferredSize;
				m_existing_contents.Anchor = AnchorStyles.Top | AnchorStyles.Left;
				this.Controls.Add(m_existing_contents);
				// Dock is set after the control is added so the preferred size above is not lost
				// to an earlier fill.
				m_existing_contents.Dock = DockStyle.Fill;
			}
			
			ResumeLayout(false);
			return m_existing_contents;
		}
		#endregion

		#region Serialisation
		/// <summary>
		/// From the current state of the dialog contents and size properties this
		/// creates a layout. This only represents the current positioning of the dialog,
		/// the size, location and the contents.
		/// It ignores build information and controls types.
		/// </summary>
		/// <returns>A new layout instance</returns>
		public NWDialogLayout CreateLayout()
		{
			NWDialogLayout layout = new NWDialogLayout();
			layout.LayoutId = this.Name;
			layout.Size = this.Size;
			layout.Location = this.Location;
			AddChildLayouts(this, layout);
			return layout;
		}
		/// <summary>
		/// Walks the whole control tree depth first, so nested controls implementing
		/// ISerialiseLayout are captured as well as direct children.
		/// </summary>
		public void AddChildLayouts(System.Windows.Forms.Control parent, NWDialogLayout layout)
		{
			foreach (Control currentChild in parent.Controls)
			{
				ISerialiseLayout loyControl = currentChild as ISerialiseLayout;
				if (loyControl != null)
				{
					NWDialogControlLayout loyDCLayout = loyControl.GetLayout();
					if (loyDCLayout != null)
						layout.AddLayout(loyDCLayout);
				}
				// Recursion happens even when the child serialised itself, so a serialisable
				// container's descendants are stored separately too.
				AddChildLayouts(currentChild, layout);
			}
		}
		/// <summary>
		/// Restore the state of the dialog to that stored in the layout
		/// NOTE: this assumes the layout has been generated by a similarly
		/// constructed dialog.
		/// </summary>
		/// <param name="layout"></param>
		public void RestoreLayout(NWDialogLayout layout)
		{
			// Manual placement is needed, otherwise the CenterScreen or CenterParent start
			// position would override the restored location.
			StartPosition = FormStartPosition.Manual;
			WindowPlacement windowPlacement = new WindowPlacement();
			windowPlacement.NormalPlacement.Location = layout.Location;
			windowPlacement.NormalPlacement.Size = layout.Size;
			// The stored bounds are corrected before use so that a layout saved on another monitor
			// set-up does not place the dialog off screen.
			NWForm.CorrectWindowPlacement(ref windowPlacement);
			Size = windowPlacement.NormalPlacement.Size;
			Location = windowPlacement.NormalPlacement.Location;

			foreach (NWDialogControlLayout ccLayout in layout.ChildLayouts)
			{
				// Matching is by control Name searched across all descendants, and only the first
				// match receives the layout.
				Control[] result = Controls.Find(ccLayout.LayoutId, true);
				// if no matching control is found there is no point carrying on
				if (result.Length == 0)
					return;
				// configure the matching control
				ISerialiseLayout iSerialiseLayout = result[0] as ISerialiseLayout;
				if (iSerialiseLayout != null)
					iSerialiseLayout.SetLayout(ccLayout);
			}
		}
		#endregion
		
		#region Methods
		/// <summary>
		/// Whether the user may resize the dialog: a sizable border, or a fixed dialog border.
		/// </summary>
		public bool AllowResize
		{
			get { return FormBorderStyle == FormBorderStyle.Sizable; }
			set { FormBorderStyle = value ? FormBorderStyle.Sizable : FormBorderStyle.FixedDialog; }
		}

		/// <summary>
		/// The ICommandManager instance that manages this dialogs commands.
		/// By default this manager is not configured to use command files,
		/// see the CommandFile property.
		/// </summary>
		public IToolbarManager CommandManager
		{
			get { return m_command_manager; }
		}

		/// <summary>
		/// Set a command file configuration. If specified the setting of
		/// this path causes the command manager to load commands specified
		/// in the file.
		/// </summary>
		public string CommandFile
		{
			get { return m_command_file; }
			set
			{
				// A path that does not exist is silently ignored and the previous command file and
				// layout stay in effect.
				if (System.IO.File.Exists(value))
				{
					m_command_file = value;
					LegacyToolbarDocument doc = new LegacyToolbarDocument(value);
					// A parse failure is reported to the user rather than thrown, but the failing
					// path has already been stored in m_command_file.
					try
					{
						IToolbarLayout comLayout = doc.GetLayout();
						m_command_manager.BaseToolbarLayout = comLayout;
					}
					catch (Exception exc)
					{
						string str = string.Format(NWString.GetResString("GenericGUI_ParsingError{0}InFile{1}"), "\n\n" + exc.ToString(), value);
						PelvoTor.clr.LcUError.PostWideString(PelvoTor.clr.LcUSysError.Severity.eERROR, str);
					}
				}
			}
		}
		
		/// <summary>
		/// Set the icon for this dialog. If not dialog is provided this
		/// forces the icon of the parent to be used.
		/// </summary>
		/// <param name="newIcon">The new icon for this dialog</param>
		public void SetIcon(Icon newIcon)
		{
			Icon = newIcon;
			if (newIcon != null)
				ShowIcon = true;
			else
				ShowIcon = false;
		}


		/// <summary>
		/// Show the dialog as a non-modal dialog.
		/// </summary>
		public new void Show()
		{
			// The idle handler is attached on every Show; a second Show without an intervening
			// close adds it twice and Idle then fires twice per idle.
			Application.Idle += AppIdleEventHandler;
			AddToParentAsOwned();
			base.Show();
			Refresh();
		}

		/// <summary>
		/// Show the dialog as a modal dialog.
		/// </summary>
		public new void ShowDialog()
		{
			AddToParentAsOwned();
			Application.Idle += AppIdleEventHandler;
			// ShowDialog blocks until the dialog closes, so the unhook and owner removal below run
			// only after the modal loop ends.
			base.ShowDialog();
			Application.Idle -= AppIdleEventHandler;
			RemoveFromParentAsOwned();
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// The event handler for the built-in idle loop events.
		/// This fires the Idle event in turn allowing external subscribers
		/// to react to idle events.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AppIdleEventHandler(object sender, EventArgs e)
		{
			if (Idle != null)
				Idle(this, new EventArgs());
		}

		/// <summary>
		/// Override the form closing event and prevent the form from being closed by the 
		/// user
		/// </summary>
		/// <param name="e"></param>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			// A non-modal dialog closed by the user is hidden instead, so its state and layout
			// survive to the next Show. Other close reasons still close it.
			if (!this.Modal)
			{
				// The idle hook and owner link are dropped even when the close is turned into a
				// hide, so Show must restore both.
				Application.Idle -= AppIdleEventHandler;
				RemoveFromParentAsOwned();
				if (e.CloseReason == CloseReason.UserClosing)
				{
					e.Cancel = true;
					Hide();
					if (DialogClosing != null)
						DialogClosing(this, new EventArgs());
				}
			}
		}

		/// <summary>
		/// An owned form stays above its owner and is minimised with it.
		/// </summary>
		private void AddToParentAsOwned()
		{
			Form parent = DialogParent;
			if (parent != null)
			{
				parent.AddOwnedForm(this);
			}
		}
		private void RemoveFromParentAsOwned()
		{
			Form parent = DialogParent;
			if (parent != null)
			{
				parent.RemoveOwnedForm(this);
			}
		}
		#endregion

		#region Native Properties
		ToolbarManager m_command_manager;
		private string m_command_file;
		IControlCreator m_contents;
		System.Windows.Forms.Control m_existing_contents = null;
		System.WeakReference m_parent = null;
		#endregion
	}
}
