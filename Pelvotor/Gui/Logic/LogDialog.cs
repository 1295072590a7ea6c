/*
 * Wraps a set of logical controls in a dialog with an optional standard button row, and drives it
 * by sending notifications to a physical control that is created separately. The constructor
 * builds the contents container and the button set and calls CreateLayout. Nothing physical exists
 * until Show or ShowModal raises DialogOpening, which a handler may cancel, and then calls
 * InitializeDialog. InitializeDialog asks the control factory for the physical counterpart and
 * wires LogicChanged and BaseControlEvent in both directions. Button clicks raise a cancelable
 * public event, record an NWDialogResult and call Close, which only sends a Close notification;
 * the physical Close event returns through EventReceiver and raises Closed. Commands are bound by
 * reflection to public methods named after the command id.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using Layout = Autodesk.Pelvotor.Gui.Layout;
using Events = Autodesk.Pelvotor.Gui.Events;
using Command = Autodesk.Pelvotor.Gui.Command;
using Collections = System.Collections;

using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Logic
{
	/// <summary>
	/// Acts as its own command handler: the Find*Handler methods resolve command ids to its public
	/// methods, and the Do* methods are empty virtual hooks for derived dialogs.
	/// </summary>
	public class LogDialog : LogLabeledControl, ICommandLinker, ICommandHandler
	{
		/// <summary>
		/// Static, so one layout file path is shared by every dialog; DialogLayoutFile reads and
		/// writes it.
		/// </summary>
		protected static string f_layout_file;
		/// <summary>
		/// Set by InitializeDialog and never cleared; InsertButtonRowControl uses it to decide
		/// whether the physical layout needs refreshing.
		/// </summary>
		private bool m_init;
		public static string DialogLayoutFile { get { return f_layout_file; } set { f_layout_file = value; } }

		// public events
		public event CancelEventHandler OKClicked;
		public event CancelEventHandler YesClicked;
		public event CancelEventHandler AcceptClicked;
		public event CancelEventHandler CancelClicked;
		public event CancelEventHandler RejectClicked;
		public event CancelEventHandler NoClicked;
		public event CancelEventHandler HelpClicked;
		public event EventHandler ApplyClicked;
		public event EventHandler Idle;
		public event EventHandler Closed;

		// basic attribs
		private LogContainer m_dlg_container;
		private ILogicalControl m_contents;
		private LogDialogButtons m_button_set;
		private bool m_scrolling = true;
		private bool m_persist_layout;
		private IDialogParent m_parent_form;
		private IDialogParent m_as_parent;
		/// <summary>
		/// Starts as Cancel, so a ShowModal cancelled by DialogOpening reports Cancel.
		/// </summary>
		private NWDialogResult m_result = NWDialogResult.Cancel;
		private Icon m_icon;
		private bool m_showintaskbar;
		// button additions
		private LogButton m_accept_button; // readonly
		private LogButton m_cancel_button; // readonly
		// inser-ee layout
		private IControlLayout m_insertion_layout;
		private bool m_allow_resize = true;
		private System.Collections.Generic.List<ILogicalControl> m_button_row_controls = new System.Collections.Generic.List<ILogicalControl>();
		// command support
		private ICommandManager m_command_manager;
		private string m_command_file;
		private ICommandCreator m_command_creator;
		/// <summary>
		/// The field initializer runs before the constructor body, which registers this dialog with
		/// the manager as its first handler.
		/// </summary>
		protected Command.NWCommandHandlerManager m_handler_manager = new Autodesk.Pelvotor.Gui.Command.NWCommandHandlerManager();

		/// <summary>
		/// Registers the dialog layout types, adds this dialog as its own command handler, builds
		/// the contents and button row, then lays them out. A non-empty uniqueName turns on layout
		/// persistence and becomes the control name.
		/// </summary>
		public LogDialog(ILogicalControl dlgControls, DialogButtons buttons, string title, string uniqueName, IDialogParent parent)
		{
			// These two dialog layout types are registered on every construction, before this
			// dialog builds its own layout.
			Layout.NWLayoutDocument.RegisterDialogControlLayout(typeof(Layout.DialogSplitterLayout));
			Layout.NWLayoutDocument.RegisterDialogControlLayout(typeof(Layout.DialogColumnControlLayout));
			CommandHandlers.AddHandler(this);
			if (!string.IsNullOrEmpty(uniqueName))
			{
				PersistLayout = true;
				Name = uniqueName;
			}
			m_dlg_container = new LogContainer();
			m_dlg_container.Name = "Logical Dialog Contents";
			// Help requests from child controls without their own help file or topic are routed to
			// this dialog.
			m_dlg_container.OverrideHelpEvent += new OverrideHelpHandler(OnChildHelpRequest);
			m_contents = dlgControls;
			m_dlg_container.AddControl(m_contents);
			// With DialogButtons.None no button row is created, so ButtonSet stays null and
			// CreateLayout docks the contents alone.
			if (buttons != DialogButtons.None)
			{
				m_button_set = new LogDialogButtons(buttons, LogDialogButtons.ButtonID.Button1);
				m_button_set.Name = "dlgButtons";
				m_dlg_container.AddControl((ILogicalControl)m_button_set);
				// Each standard button is routed to a private handler that raises the matching
				// cancelable public event before closing.
				m_button_set.OKClicked += new EventHandler(OnOK);
				m_button_set.CancelClicked += new EventHandler(OnCancel);
				m_button_set.YesClicked += new EventHandler(OnYes);
				m_button_set.NoClicked += new EventHandler(OnNo);
				m_button_set.AcceptClicked += new EventHandler(OnAccept);
				m_button_set.RejectClicked += new EventHandler(OnReject);
				m_button_set.ApplyClicked += new EventHandler(OnApply);
				m_button_set.HelpClicked += new EventHandler(OnHelp);
				// A custom answer button bypasses the cancelable events: the chosen result is
				// stored as given and the dialog closes at once.
				m_button_set.AnswerClicked += delegate(NWDialogResult answer) { m_result = answer; Close(); };
				// The button set decides which of its buttons act as the default accept and cancel
				// buttons.
				AcceptButton = m_button_set.DialogAccept;
				CancelButton = m_button_set.DialogCancel;
			}
			// The dialog starts hidden; nothing physical exists until Show or ShowModal calls
			// InitializeDialog.
			Hidden = true;
			Title = title;
			ParentForm = parent;
			// CreateLayout is virtual, so an override runs here before any derived constructor
			// body has set its own fields.
			CreateLayout();
		}

		public LogDialog(ILogicalControl dlgControls, DialogButtons buttons, string title, IDialogParent parent) :
			this(dlgControls, buttons, title, string.Empty, parent) { }

		public LogDialog(ILogicalControl dlgControls, DialogButtons buttons, string title) :
			this(dlgControls, buttons, title, (IDialogParent)null) { ; }

		/// <summary>
		/// Adds an extra control to the left of the standard buttons in the button row.
		/// </summary>
		[SuppressMessage( "Microsoft.Usage", "CA2244:DoNotCallOverridableMethodsInConstructors" )]
		public void InsertButtonRowControl(ILogicalControl ctrl)
		{
			// The control is tracked, added to the container, and placed into the button-row flow
			// panel if one exists. The physical layout is refreshed only after InitializeDialog,
			// since before that nothing physical exists.
			m_button_row_controls.Add(ctrl);
			m_dlg_container.AddControl(ctrl);
			if (m_insertion_layout != null)
				m_insertion_layout.AddControl(ctrl);
			if (m_init)
				m_dlg_container.RefreshLayout(false);
		}

		/// <summary>
		/// Whether the user may resize the dialog.
		/// </summary>
		public bool AllowResize
		{
			get { return m_allow_resize; }
			set
			{
				m_allow_resize = value;
				// Notifies the physical side on every set, even when the value is unchanged,
				// unlike AutoScroll.
				OnLogicChanged(this, new Events.LogDialogArgs(Events.LogDialogArgs.EventType.AllowResize, value));
			}
		}

		/// <summary>
		/// The layout that holds the controls inserted into the button row.
		/// </summary>
		protected IControlLayout ButtonRowLayout
		{
			get { return m_insertion_layout; }
			set { m_insertion_layout = value; }
		}

		/// <summary>
		/// The controls inserted into the button row, in the order they were inserted.
		/// </summary>
		protected System.Collections.Generic.IEnumerable<ILogicalControl> ButtonRowControls
		{
			get { return m_button_row_controls; }
		}

		/// <summary>
		/// True once the physical dialog exists.
		/// </summary>
		protected bool IsInitialised
		{
			get { return m_init; }
		}

		/// <summary>
		/// Lays the dialog's contents out again.
		/// </summary>
		protected void RefreshLayout()
		{
			m_dlg_container.RefreshLayout(true);
		}

		/// <summary>
		/// Like AllowResize, Icon notifies on every set without comparing against the old value.
		/// </summary>
		public Icon Icon { get { return m_icon; } set { m_icon = value; OnLogicChanged(this, new Events.LogDialogArgs(Events.LogDialogArgs.EventType.Icon, value)); } }
		public string Title { get { return Text; } set { Text = value; } }
		public bool ShowInTaskbar
		{
			get { return m_showintaskbar; }
			set
			{
				if (m_showintaskbar != value)
				{
					m_showintaskbar = value;
				}
				// Notifies the physical side even when the value is unchanged.
				OnLogicChanged(this, new Events.LogDialogArgs(Events.LogDialogArgs.EventType.ShowInTaskbar, value));
			}
		}
		public ICommandManager CommandManager { get { return m_command_manager; } internal set { m_command_manager = value; } }
		public LogContainer ControlManager { get { return m_dlg_container; } }
		public LogDialogButtons ButtonSet { get { return m_button_set; } }
		public LogButton AcceptButton
		{
			get { return m_accept_button; }
			// Accept and cancel must never be the same button; setting one to the other's button
			// clears the other.
			set
			{
				m_accept_button = value;
				// The null check also ends the mutual recursion, since clearing the other property
				// passes null.
				if (m_accept_button != null && m_accept_button == m_cancel_button)
					CancelButton = null;
			}
		}
		public LogButton CancelButton
		{
			get { return m_cancel_button; }
			set
			{
				// Example: setting AcceptButton to B and then CancelButton to B leaves cancel as B
				// and accept null, so the last setter wins.
				m_cancel_button = value;
				if (m_cancel_button != null && m_cancel_button == m_accept_button)
					AcceptButton = null;
			}
		}
		public ILogicalControl ChildControl { get { return m_contents; } }
		public bool AutoScroll
		{
			get { return m_scrolling; }
			set
			{
				// Only a real change is stored and sent to the physical side.
				if (m_scrolling != value)
				{
					m_scrolling = value;
					OnLogicChanged(this, new Events.LogDialogArgs(Events.LogDialogArgs.EventType.AutoScroll, m_scrolling));
				}
			}
		}
		public bool PersistLayout
		{
			get { return m_persist_layout; }
			// Set only by the constructor, when a non-empty unique name is given.
			private set { m_persist_layout = value; }
		}
		public IDialogParent ParentForm { get { return m_parent_form; } set { m_parent_form = value; } }
		public IDialogParent AsParent { get { return m_as_parent; } internal set { m_as_parent = value; } }
		/// <summary>
		/// Written by the button handlers and the answer callback, and reset to Cancel when the
		/// physical side reports Close.
		/// </summary>
		public NWDialogResult DialogResult { get { return m_result; } }

		[SuppressMessage( "Microsoft.Usage", "CA2244:DoNotCallOverridableMethodsInConstructors" )]
		protected void InitializeDialog()
		{
			if (!m_init)
			{
				// The factory takes the logical control by reference and returns its physical
				// counterpart. After wiring, LogicChanged notifications such as Show or Close flow
				// to the physical control, and its BaseControlEvent flows back into EventReceiver.
				ILogicalControl lc = this;
				IPhysicalControl pc = null;
				NWControlFactory.GetControlFactory().CreateControl(ref lc, out pc);
				if (pc != null)
				{
					lc.LogicChanged += new EventHandler(pc.EventReceiver);
					pc.BaseControlEvent += new BaseControlEventHandler(lc.EventReceiver);
				}
				// Set even when no physical control came back, so a later Show does not call the
				// factory again.
				m_init = true;
			}
		}

		[SuppressMessage( "Microsoft.Usage", "CA2244:DoNotCallOverridableMethodsInConstructors" )]
		public override void EventReceiver(object sender, EventArgs e)
		{
			// Idle and Close dialog notifications are acted on, other dialog event types are
			// dropped, and any other argument type is passed to the base class.
			Events.LogDialogArgs lda = e as Events.LogDialogArgs;
			if (lda != null)
			{
				switch (lda.Type)
				{
					case Events.LogDialogArgs.EventType.Idle:
						OnIdleEvent();
						break;
					case Events.LogDialogArgs.EventType.Close:
						// A Close reported by the physical side overwrites any earlier result with
						// Cancel before Closed is raised.
						m_result = NWDialogResult.Cancel;
						OnClosed();
						break;
				}
				return;
			}
			base.EventReceiver(sender, e);
		}
		protected virtual void OnIdleEvent()
		{
			if (Idle != null)
				Idle(this, new EventArgs());
		}

		public void Show()
		{
			// Returns without creating anything when a DialogOpening handler cancels.
			if (!OnDialogOpening())
				return;
			InitializeDialog();
			OnLogicChanged(this, new Events.LogDialogArgs(Events.LogDialogArgs.EventType.Show));
		}

		/// <summary>
		/// Raised before the dialog opens (Show or ShowModal); setting Cancel keeps it closed
		/// (NWMessageBox routes its PreMessageBox event through this).
		/// </summary>
		public event System.ComponentModel.CancelEventHandler DialogOpening;

		/// <summary>
		/// Whether the caller asked for a Help button (NWMessageBox sets it when a help file or
		/// topic is given); the help request itself goes through HelpFile/HelpID.
		/// </summary>
		public bool ShowHelpButton { get; set; }

		/// <summary>
		/// With no subscribers the args stay uncancelled, so the dialog opens.
		/// </summary>
		private bool OnDialogOpening()
		{
			System.ComponentModel.CancelEventArgs cea = new System.ComponentModel.CancelEventArgs();
			if (DialogOpening != null)
				DialogOpening(this, cea);
			return !cea.Cancel;
		}

		[SuppressMessage( "Microsoft.Usage", "CA2244:DoNotCallOverridableMethodsInConstructors" )]
		public NWDialogResult ShowModal()
		{
			if (!OnDialogOpening())
				return NWDialogResult.Cancel;
			InitializeDialog();
			// The result is read after the ShowModal notification has been handled, so it is
			// whatever the button handlers or the Close event left in m_result.
			OnLogicChanged(this, new Events.LogDialogArgs(Events.LogDialogArgs.EventType.ShowModal));
			return m_result;
		}
		/// <summary>
		/// OK, Yes and Accept all map to NWDialogResult.OK. Each lets a subscriber veto by setting
		/// Cancel, in which case the dialog stays open and the result is unchanged.
		/// </summary>
		private void OnOK(object sender, EventArgs e)
		{
			System.ComponentModel.CancelEventArgs cea = new System.ComponentModel.CancelEventArgs();
			if (OKClicked != null)
				OKClicked(this, cea);
			if (!cea.Cancel)
			{
				m_result = NWDialogResult.OK;
				Close();
			}
		}
		private void OnYes(object sender, EventArgs e)
		{
			System.ComponentModel.CancelEventArgs cea = new System.ComponentModel.CancelEventArgs();
			if (YesClicked != null)
				YesClicked(this, cea);
			if (!cea.Cancel)
			{
				m_result = NWDialogResult.OK;
				Close();
			}
		}
		private void OnAccept(object sender, EventArgs e)
		{
			System.ComponentModel.CancelEventArgs cea = new System.ComponentModel.CancelEventArgs();
			if (AcceptClicked != null)
				AcceptClicked(this, cea);
			if (!cea.Cancel)
			{
				m_result = NWDialogResult.OK;
				Close();
			}
		}
		/// <summary>
		/// This handler is attached only when a button set exists. It closes the dialog with OK
		/// only when the set is OKCancelApply; with any other set, Apply leaves the dialog open.
		/// </summary>
		private void OnApply(object sender, EventArgs e)
		{
			System.ComponentModel.CancelEventArgs cea = new System.ComponentModel.CancelEventArgs();
			if (ApplyClicked != null)
				ApplyClicked(this, e);
			if (!cea.Cancel && ButtonSet.Buttons == DialogButtons.OKCancelApply)
			{ // only close when there's an apply button
				m_result = NWDialogResult.OK;
				Close();
			}
		}
		private void OnCancel(object sender, EventArgs e)
		{
			System.ComponentModel.CancelEventArgs cea = new System.ComponentModel.CancelEventArgs();
			if (CancelClicked != null)
				CancelClicked(this, cea);
			if (!cea.Cancel)
			{
				m_result = NWDialogResult.Cancel;
				Close();
			}
		}
		/// <summary>
		/// Reject and No both map to NWDialogResult.Abort.
		/// </summary>
		private void OnReject(object sender, EventArgs e)
		{
			System.ComponentModel.CancelEventArgs cea = new System.ComponentModel.CancelEventArgs();
			if (RejectClicked != null)
				RejectClicked(this, cea);
			if (!cea.Cancel)
			{
				m_result = NWDialogResult.Abort;
				Close();
			}
		}
		private void OnNo(object sender, EventArgs e)
		{
			System.ComponentModel.CancelEventArgs cea = new System.ComponentModel.CancelEventArgs();
			if (NoClicked != null)
				NoClicked(this, cea);
			if (!cea.Cancel)
			{
				m_result = NWDialogResult.Abort;
				Close();
			}
		}
		/// <summary>
		/// Only notifies the physical side; Closed is raised later, when the physical Close event
		/// arrives through EventReceiver.
		/// </summary>
		public void Close()
		{
			OnLogicChanged(this, new Events.LogDialogArgs(Events.LogDialogArgs.EventType.Close));
		}
		protected void OnClosed()
		{
			if (Closed != null)
				Closed(this, new EventArgs());
		}
		/// <summary>
		/// A HelpClicked subscriber can set Cancel to suppress the default help.
		/// </summary>
		private void OnHelp(object sender, EventArgs e)
		{
			System.ComponentModel.CancelEventArgs cea = new System.ComponentModel.CancelEventArgs();
			if (HelpClicked != null)
				HelpClicked(this, cea);
			if (!cea.Cancel)
				ShowHelp();
		}
		/// <summary>
		/// Handles help requests from child controls that lack a help file or help id. OverrideHelp
		/// gets the first chance; otherwise NWHelp shows this dialog's help, and the request is
		/// marked handled either way. Children with both set are left unhandled to show their own
		/// help.
		/// </summary>
		private void OnChildHelpRequest(IHelp sender, OverrideHelpArgs e)
		{
			if (e.Handled)
				return;
			if (sender.HelpFile == string.Empty || string.IsNullOrEmpty(sender.HelpID))
			{
				e.Handled = OverrideHelp();
				if (!e.Handled)
				{
					NWHelp.ShowHelp(this);
					e.Handled = true;
				}
			}
		}
		/// <summary>
		/// Unless OverrideHelp handles it, a dialog without its own help file or help id defers to
		/// its contents' help; otherwise the container shows it.
		/// </summary>
		public override void ShowHelp()
		{
			if (!OverrideHelp())
			{
				if (HelpFile == string.Empty || string.IsNullOrEmpty(HelpID))
				{
					m_contents.ShowHelp();
					return;
				}
				m_dlg_container.ShowHelp();
			}
		}
		/// <summary>
		/// Without a button set, the contents fill the whole container. With one, a vertical split
		/// puts the contents in Pane1 and a grid in Pane2. The grid's cell (0,0) holds the
		/// right-to-left flow panel used by InsertButtonRowControl, and cell (1,0) holds the
		/// standard buttons.
		/// </summary>
		protected virtual void CreateLayout()
		{
			if (m_button_set == null)
			{
				m_dlg_container.Layout.AddControl(m_contents).LayoutProperties.Dock = DockPosition.Fill;
				return;
			}
			ISplitLayout split = m_dlg_container.Layout.AddSplitPanel(NWOrientation.Vertical, SplitPane.Pane2, true) ;
			split.LayoutProperties.Dock = DockPosition.Fill;
			IControlLayoutItem content = split.Pane1.AddControl(m_contents);
			content.LayoutProperties.Dock = DockPosition.Fill;

			IControlLayout button_container = split.Pane2.AddGridPanel();
			button_container.LayoutProperties.Dock = DockPosition.Fill;
			m_insertion_layout = button_container.AddFlowPanel(LayoutDirection.RightToLeft, false);
			m_insertion_layout.CellProperties = new CellProperties( 0, 0, NWDirection.Horizontal | NWDirection.Horizontal);
			IControlLayoutItem buttons = button_container.AddControl((ILogicalComposite)m_button_set);
			buttons.CellProperties = new CellProperties( 1, 0, NWDirection.Horizontal);
		}

		/// <summary>
		/// Empty virtual hooks; derived dialogs override them to respond to commands routed to this
		/// handler.
		/// </summary>
		public virtual void DoCmd(IBaseCommand command) { }

		public virtual void DoUpdateCmd(IBaseCommand command) { }

		public virtual void DoCmdPopup(ICommand command) { }

		public virtual void DoPopupClosed(ICommand command) { }

		public string CommandFile
		{
			get { return m_command_file; }
			set { m_command_file = value; }
		}

		public ICommandCreator CommandCreator
		{
			get { return m_command_creator; }
			set { m_command_creator = value; }
		}

		public ICommandHandlerManager CommandHandlers { get { return m_handler_manager; } }

		/// <summary>
		/// Builds the handler name from the command id: for id Save this looks for a public
		/// instance method Save_OnCmd. The other Find methods use the suffixes _OnCmdUI, _OnPopup,
		/// _OnPopupClosed and _Init.
		/// </summary>
		public Delegate FindExecuteHandler(IBaseCommand command, Type handlerType)
		{
			string method_name = command.CommandId + "_OnCmd";
			return FindHandler(method_name, handlerType);
		}

		public Delegate FindCanExecuteHandler(IBaseCommand command, Type handlerType)
		{
			string method_name = command.CommandId + "_OnCmdUI";
			return FindHandler(method_name, handlerType);
		}

		public Delegate FindPopupHandler(IPopupMenu command, Type handlerType)
		{
			string method_name = command.CommandId + "_OnPopup";
			return FindHandler(method_name, handlerType);
		}

		public Delegate FindPopupClosedHandler(IPopupMenu command, Type handlerType)
		{
			string method_name = command.CommandId + "_OnPopupClosed";
			return FindHandler(method_name, handlerType);
		}

		public Delegate FindPopupInitHandler(IPopupMenu command, Type handlerType)
		{
			string method_name = command.CommandId + "_Init";
			return FindHandler(method_name, handlerType);
		}

		private Delegate FindHandler(string methodName, Type handlerType)
		{
			// GetType returns the runtime type, so public methods on derived dialogs are found.
			// Returns null when no method matches. CreateDelegate throws if the method's signature
			// does not fit handlerType, and GetMethod throws if the name is overloaded.
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public);
			if (method != null)
			{
				return Delegate.CreateDelegate(handlerType, this, method);
			}
			return null;
		}



		/// <summary>
		/// Returns 0 for every string.
		/// </summary>
		public int TranslateHelpId(string str)
		{
			return 0;
		}
	}
}
