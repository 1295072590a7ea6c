using System;

using Drawing = System.Drawing;

using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Physical;
using PelvoTor.Gui.Events;
using Win = System.Windows.Forms;

namespace PelvoTor.Gui.Logic
{
	/// <summary>
	/// Base class for all controls in the Pelvotor user interface.
	/// Implements the ILogicalControl Interface.
	/// </summary>
	public abstract class LogControl : ILogicalControl, IHelp, IContextMenu, IControlCreator
	{


		#region Constructors & Destructors
		/// <summary>
		/// Default Constructor
		/// </summary>
		protected LogControl()
		{
		}
		#endregion

		#region ILogicalControl Members

		/// <summary>
		/// Gets and Sets the Parent of this Element
		/// </summary>
		public ILogicalComposite ParentControl
		{
			get
			{
				return (m_parent_control);
			}
			set
			{
				m_parent_control = value;
			}
		}

		/// <summary>
		/// Gets and sets the physical control associated with this control
		/// </summary>
		public IPhysicalControl PhysicalControl
		{
			get
			{
				return (m_physical_control);
			}

			set
			{
				m_physical_control = value;
			}
		}

		#region Event Handling

		/// <summary>
		/// Receives events and distributes them to the matching handlers.
		/// </summary>
		public virtual void EventReceiver(object sender, EventArgs e)
		{
			// Null args are rejected; args of any unlisted type are ignored without error.
			if (e == null)
			{
				throw new ArgumentNullException("e");
			}

			if (e is NWMouseArgs)
			{
				OnMouseEvent(e as NWMouseArgs);
			}
			else if (e is NWKeyArgs)
			{
				OnKeyEvent(e as NWKeyArgs);
			}
			else if (e is NWFocusArgs)
			{
				SetFocus((e as NWFocusArgs).Focus);
			}
			else if (e is SizeChangedEventArgs)
			{
				OnSizeChanged(e as SizeChangedEventArgs);
			}
			else if (e is LocationChangedEventArgs)
			{
				OnLocationChanged(e as LocationChangedEventArgs);
			}
			else if (e is HelpRequestArgs)
			{
				ShowHelp();
			}
			else if (e is HandleDestroyedArgs)
			{
				OnHandleDestroyed(e as HandleDestroyedArgs);
			}
		}

		public void OnLogicChanged(object sender, EventArgs e)
		{
			if (m_logicChanged != null)
				m_logicChanged(sender, e);
		}
		
		#region Mouse Event Handlers Declaration

		private NWMouseArgs.Handler m_mouse_down;
		/// <summary>
		/// The mouse button has been pressed
		/// </summary>
		public event NWMouseArgs.Handler MouseDown
		{
			add
			{
				// Each accessor locks on this instance, so add and remove are serialized per
				// control.
				lock (this)
				{
					m_mouse_down += value;
				}
			}
			remove
			{
				lock (this)
				{
					m_mouse_down -= value;
				}
			}
		}

		private NWMouseArgs.Handler m_mouse_up;
		/// <summary>
		/// The mouse button has been released
		/// </summary>
		public event NWMouseArgs.Handler MouseUp
		{
			add
			{
				lock (this)
				{
					m_mouse_up += value;
				}
			}
			remove
			{
				lock (this)
				{
					m_mouse_up -= value;
				}
			}
		}

		private NWMouseArgs.Handler m_mouse_click;
		/// <summary>
		/// The mouse button has been clicked
		/// </summary>
		public event NWMouseArgs.Handler MouseClick
		{
			add
			{
				lock (this)
				{
					m_mouse_click += value;
				}
			}
			remove
			{
				lock (this)
				{
					m_mouse_click -= value;
				}
			}
		}

		private NWMouseArgs.Handler m_mouse_dblclick;
		/// <summary>
		/// The mouse button has been double clicked
		/// </summary>
		public event NWMouseArgs.Handler MouseDoubleClick
		{
			add
			{
				lock (this)
				{
					m_mouse_dblclick += value;
				}
			}
			remove
			{
				lock (this)
				{
					m_mouse_dblclick -= value;
				}
			}
		}

		private NWMouseArgs.Handler m_mouse_enter;
		/// <summary>
		/// The mouse cursor has been moved over the control
		/// </summary>
		public event NWMouseArgs.Handler MouseEnter
		{
			add
			{
				lock (this)
				{
					m_mouse_enter += value;
				}
			}
			remove
			{
				lock (this)
				{
					m_mouse_enter -= value;
				}
			}
		}

		private NWMouseArgs.Handler m_mouse_hover;
		/// <summary>
		/// The mouse cursor is hovering over the control
		/// </summary>
		public event NWMouseArgs.Handler MouseHover
		{
			add
			{
				lock (this)
				{
					m_mouse_hover += value;
				}
			}
			remove
			{
				lock (this)
				{
					m_mouse_hover -= value;
				}
			}
		}

		private NWMouseArgs.Handler m_mouse_leave;
		/// <summary>
		/// The mouse cursor was moved away from the control
		/// </summary>
		public event NWMouseArgs.Handler MouseLeave
		{
			add
			{
				lock (this)
				{
					m_mouse_leave += value;
				}
			}
			remove
			{
				lock (this)
				{
					m_mouse_leave -= value;
				}
			}
		}

		private NWMouseArgs.Handler m_mouse_move;
		/// <summary>
		/// The mouse has been moved over the control
		/// </summary>
		public event NWMouseArgs.Handler MouseMove
		{
			add
			{
				lock (this)
				{
					m_mouse_move += value;
				}
			}
			remove
			{
				lock (this)
				{
					m_mouse_move -= value;
				}
			}
		}

		private NWMouseArgs.Handler m_mouse_wheel;
		/// <summary>
		/// The mouse wheel has been moved 
		/// </summary>
		public event NWMouseArgs.Handler MouseWheel
		{
			add
			{
				lock (this)
				{
					m_mouse_wheel += value;
				}
			}
			remove
			{
				lock (this)
				{
					m_mouse_wheel -= value;
				}
			}
		}
		#endregion // Mouse Event Methods

		#region Key Event Handlers Declaration

		private NWKeyArgs.Handler keyup_delegate;
		/// <summary>
		/// A Key has been released
		/// </summary>
		public event NWKeyArgs.Handler KeyUp
		{
			add
			{
				lock (this)
				{
					keyup_delegate += value;
				}
			}
			remove
			{
				lock (this)
				{
					keyup_delegate -= value;
				}
			}
		}

		private NWKeyArgs.Handler keydown_delegate;
		/// <summary>
		/// A Key has been pressed
		/// </summary>
		public event NWKeyArgs.Handler KeyDown
		{
			add
			{
				lock (this)
				{
					keydown_delegate += value;
				}
			}
			remove
			{
				lock (this)
				{
					keydown_delegate -= value;
				}
			}
		}
		#endregion // Key Event Methods

		#region Focus Event Handlers Declaration

		private EventHandler focusevent_delegate;
		/// <summary>
		/// The Focus of the control is changed
		/// </summary>
		public event EventHandler FocusChanged
		{
			add
			{
				lock (this)
				{
					focusevent_delegate += new EventHandler(value);
				}
			}
			remove
			{
				lock (this)
				{
					focusevent_delegate -= new EventHandler(value);
				}
			}
		}

		#endregion // Focus Event Methods

		#region Other Event Handler Declarations

		private EventHandler sizechange_delegate;
		/// <summary>
		/// Size of the control changed.
		/// </summary>
		public event EventHandler SizeChanged
		{
			add
			{
				lock (this)
				{
					sizechange_delegate += new EventHandler(value);
				}
			}
			remove
			{
				lock (this)
				{
					sizechange_delegate -= new EventHandler(value);
				}
			}
		}

		private EventHandler move_delegate;
		/// <summary>
		/// Position of the control changed
		/// </summary>
		public event EventHandler Moved
		{
			add
			{
				lock (this)
				{
					move_delegate += new EventHandler(value);
				}
			}
			remove
			{
				lock (this)
				{
					move_delegate -= new EventHandler(value);
				}
			}
		}

		private EventHandler handledestroy_delegate;
		/// <summary>
		/// The window handle of the control has been destroyed
		/// </summary>
		public event EventHandler HandleDestroyed
		{
			add
			{
				lock (this)
				{
					handledestroy_delegate += new EventHandler(value);
				}
			}
			remove
			{
				lock (this)
				{
					handledestroy_delegate -= new EventHandler(value);
				}
			}
		}
		#endregion // Other event methods


		private OverrideHelpHandler m_overridehelp;
		/// <summary>
		/// Notification that the control's help request is being overriden
		/// </summary>
		public event OverrideHelpHandler OverrideHelpEvent
		{
			add
			{
				lock (this)
				{
					m_overridehelp += value;
				}
			}
			remove
			{
				lock (this)
				{
					m_overridehelp -= value;
				}
			}
		}

		private EventHandler m_logicChanged;
		/// <summary>
		/// Called when a change in the Control ocurrs
		/// </summary>
		public event EventHandler LogicChanged
		{
			add
			{
				lock (this)
				{
					m_logicChanged += value;
				}
			}
			remove
			{
				lock (this)
				{
					m_logicChanged -= value;
				}
			}
		}

		#endregion

		/// <summary>
		/// Gets the Name assigned to this element
		/// </summary>
		public virtual string Name
		{
			get
			{
				// A generated GUID stands in for an unset name and is then kept, so repeated reads
				// return the same value.
				if (String.IsNullOrEmpty(m_name))
				{
					m_name = Guid.NewGuid().ToString();
				}
				return (m_name);
			}
			set
			{
				// The name is fixed once the control has a parent; it must be set before the
				// control is attached.
				if (m_parent_control != null)
				{
					throw new Exception("Attempt to set name of a control with a parent.");
				}
				m_name = value;
			}
		}

		/// <summary>
		/// Returns if the user is allowed to interact with this element.
		/// </summary>
		public virtual bool Enabled
		{
			get
			{
				return (m_enabled);
			}

			set
			{
				m_enabled = value;
				OnLogicChanged(this, new LogicalControlArgs(LogicalControlArgs.EventType.Enabled, value));
			}
		}

		/// <summary>
		/// Return if the element is hidden or visible.
		/// </summary>
		public bool Hidden
		{
			get
			{
				return (m_hidden);
			}
			set
			{
				m_hidden = value;
				// Setting Hidden also drives Visible, so Hidden and Visible stay opposite while
				// the physical side follows the change.
				Visible = !m_hidden;
			}
		}

		/// <summary>
		/// Returns if the element is being shown or not
		/// </summary>
		public virtual bool Visible
		{
			// The value comes only from LogicChanged subscribers, which write it into the args;
			// with no subscriber this returns false.
			get
			{
				bool visible = false;
				LogicalControlArgs vis = new LogicalControlArgs(LogicalControlArgs.EventType.GetVisible, visible);
				OnLogicChanged(this, vis);
				// Throws if a subscriber stores null or a non-bool in Value.
				visible = (bool) vis.Value;
				return visible;
			}
			set
			{
				// The comparison reads Visible through subscribers, so each set may raise
				// LogicChanged twice: once to query and once to change.
				if (Visible != value)
				{
					OnLogicChanged(this, new LogicalControlArgs(LogicalControlArgs.EventType.SetVisible, value));
					if (PhysicalControl != null)
					{
						// Reads Visible again after the change so the cached hidden flag matches
						// what the physical side now reports.
						m_hidden = !Visible;
					}
				}
			}
		}

		/// <summary>
		/// Gets or Sets the style of the pointer.
		/// </summary>
		public virtual CursorStyle Cursor
		{
			get
			{
				return (m_cursor);
			}
			set
			{
				if (m_cursor != value)
				{
					m_cursor = value;
					OnLogicChanged(this, new LogicalControlArgs(LogicalControlArgs.EventType.SetCursor, value));
				}
			}
		}

		/// <summary>
		/// Should the control leave room around the external edges?
		/// </summary>
		public virtual bool ExternalSpacing
		{
			get
			{
				return (m_external_spacing);
			}
			set
			{
				if (m_external_spacing != value)
				{
					m_external_spacing = value;
				}
			}
		}

		/// <summary>
		/// Indicates whether the control automatically resizes to fit its contents
		/// </summary>
		public virtual bool AutoSize
		{
			get
			{
				return (m_autosize);
			}
			set
			{
				if (m_autosize != value)
				{
					m_autosize = value;
					OnLogicChanged(this, new LogicalControlArgs(LogicalControlArgs.EventType.AutoSize, value));
				}
			}
		}

		/// <summary>
		/// Gets or Sets the size of the element
		/// </summary>
		public virtual Drawing.Size Size
		{
			get
			{
				return (m_size);
			}
			set
			{
				if (m_size != value)
				{
					m_size = value;
					OnLogicChanged(this, new LogicalControlArgs(LogicalControlArgs.EventType.SetSize, value));
				}
			}
		}

		/// <summary>
		/// Returns the current location of the element (Element Owners use SetPosition).
		/// </summary>
		public virtual Drawing.Point Location
		{
			get
			{
				return (m_location);
			}
			private set
			{
				m_location = value;
			}
		}

		/// <summary>
		/// Returns the current position of the element relative to the screen.
		/// </summary>
		public virtual Drawing.Point ScreenPosition
		{
			get
			{
				Drawing.Point pos = Drawing.Point.Empty;
				LogicalControlArgs scr_pos = new LogicalControlArgs(LogicalControlArgs.EventType.GetScreenPosition, pos);
				// As with Visible, the position is filled in by a subscriber; with none it stays
				// Point.Empty.
				OnLogicChanged(this, scr_pos);
				// Throws if a subscriber replaces Value with null or a non-Point.
				return (Drawing.Point) scr_pos.Value;
			}
		}

		/// <summary>
		/// Returns the current rectangle for this element.
		/// </summary>
		public virtual Drawing.Rectangle Rect
		{
			get
			{
				return new Drawing.Rectangle(Location, Size);
			}
		}

		/// <summary>
		/// Gets and Sets the context menu associated with this element
		/// </summary>
		public IMenu ContextMenu
		{
			get
			{
				return (m_context_menu);
			}
			set
			{
				m_context_menu = value;
			}
		}

		/// <summary>
		/// Gets and Sets the Tooltip associated with this element.
		/// </summary>
		public String ToolTip
		{
			get
			{
				return (m_tooltip);
			}

			set
			{
				m_tooltip = value;
				OnLogicChanged(this, new LogicalControlArgs(LogicalControlArgs.EventType.ToolTip, m_tooltip));
			}
		}

		#region Context Menu methods
		/// <summary>
		/// This method is called when a request comes in to show the COntext Menu for the control.
		/// </summary>
		/// <param name="pos">The position where the menu is to be shown</param>
		public virtual void ShowContextMenu(Drawing.Point pos)
		{
			// A control's own menu wins; without one the request goes up to the parent, and ends
			// silently at the root.
			if (ContextMenu != null)
			{
				ContextMenu.Show(pos);
				return;
			}
			if (ParentControl != null)
			{
				((IContextMenu)ParentControl).ShowContextMenu(pos);
				return;
			}
		}
		#endregion
		#region Focus Mehods
		/// <summary>
		/// Returns if this control has the Input focus.
		/// </summary>
		/// <returns>True if the control has the focus</returns>
		public virtual bool HasFocus()
		{
			return (m_focus);
		}

		/// <summary>
		/// Sets the focus for this control and forwards the request to any parent control
		/// </summary>
		public virtual void SetFocus()
		{
			// This only asks the physical side for focus; m_focus changes when a NWFocusArgs comes
			// back through EventReceiver.
			OnLogicChanged(this, new NWFocusArgs(true));
		}

		protected void SetFocus(bool hasFocus)
		{
			// FocusChanged fires only on a real change, so repeated notifications with the same
			// state are ignored.
			if (m_focus != hasFocus)
			{
				m_focus = hasFocus;
				if (focusevent_delegate != null)
				{
					focusevent_delegate(this, new EventArgs());
				}
			}
		}
		#endregion

		/// <summary>
		/// Causes this element to refresh its display
		/// </summary>
		public void Refresh()
		{
			OnLogicChanged(this, new LogicalControlArgs(LogicalControlArgs.EventType.Refresh, null));
		}

		#region Dilaog Methods
		/// <summary>
		/// Create a LogDialog around the current control and make it behave as if it was a Modal Box
		/// </summary>
		/// <param name="buttonCombi">The buttons that should appear on this dialog</param>
		/// <param name="caption">The caption of this dialog</param>
		/// <returns>This the the result of the dialog (local cancel or accept)</returns>
		public NWDialogResult ShowDialog(DialogButtons buttonCombi, string caption)
		{
			// The dialog is built once and reused; later calls ignore new buttons and caption.
			if (m_dlg == null)
			{
				m_dlg = new LogDialog(this, buttonCombi, caption);

			}
			return (m_dlg.ShowModal());
		}

		/// <summary>
		/// Create a LogDialog around the current control and make it behave as if it was a Modal Box
		/// </summary>
		/// <param name="buttonCombi">The buttons that should appear on this dialog</param>
		/// <returns>This the the result of the dialog (local cancel or accept)</returns>
		public virtual NWDialogResult ShowDialog(DialogButtons buttonCombi)
		{
			return (ShowDialog(buttonCombi, Name));
		}

		/// <summary>
		/// Creates a LogDialog around the current control
		/// </summary>
		/// <param name="buttonCombi">The buttons that should appear on this dialog</param>
		public LogDialog GetDialog(DialogButtons buttonCombi)
		{
			// Shares the same cached dialog as ShowDialog, so whichever call comes first fixes its
			// buttons and caption.
			if (m_dlg == null)
			{
				m_dlg = new LogDialog(this, buttonCombi, Name);
			}
			return (m_dlg);
		}
		#endregion

		#region IHelp methods

		public virtual String HelpFile
		{
			get
			{
				// Null or empty falls back to the parent chain; with no parent at all the result
				// is an empty string.
				if (String.IsNullOrEmpty(m_help_file))
				{
					if (ParentControl != null)
					{
						return (ParentControl.HelpFile);
					}
					return (string.Empty);
				}
				return (m_help_file);
			}
			set
			{
				m_help_file = value;
			}
		}

		public virtual int HelpID
		{
			get
			{
				// Zero means unset and inherits from the parent; a root with zero returns zero.
				if (m_help_id == 0 && ParentControl != null)
				{
					return (ParentControl.HelpID);
				}
				return (m_help_id);
			}
			set
			{
				m_help_id = value;
			}
		}

		/// <summary>
		/// Provide Context Sensitive Field Help for this Element.
		/// </summary>
		public virtual void ShowHelp()
		{
			if (!OverrideHelp())
			{
				NWHelp.ShowHelp(this);
			}
		}

		/// <summary>
		/// Provides hook to override the ShowHelp method.
		/// </summary>
		/// <returns>Help overridden or not</returns>
		protected virtual bool OverrideHelp()
		{
			// Handled starts as the default of the args; any subscriber that sets it suppresses
			// the default help.
			OverrideHelpArgs e = new OverrideHelpArgs();
			if (m_overridehelp != null)
			{
				m_overridehelp(this, e);
			}
			return (e.Handled);
		}
		#endregion

		#region Mouse & Key Event Handlers

		/// <summary>
		/// This method Receives a KeyEvent and Determines what to do with it.
		/// </summary>
		/// <param name="e">The Event Args to handle</param>
		public void OnKeyEvent(NWKeyArgs e)
		{
			switch (e.Type)
			{
				case NWKeyArgs.EventType.KeyDown:
					if (keydown_delegate != null)
					{
						keydown_delegate(this, e);
					}
					break;
				case NWKeyArgs.EventType.KeyUp:
					if (keyup_delegate != null)
					{
						keyup_delegate(this, e);
					}
					break;
			}
			// Key events are likewise always forwarded to LogicChanged after the specific handler.
			OnLogicChanged(this, e);
		}
		#endregion Mouse & Key Event Handlers

		#region Error Methods
		/// <summary>
		/// Set the Control state to show this as an error control
		/// </summary>
		/// <param name="userMessage">A user Message containing the reason for the error state of this control.</param>
		public void SetAsError(String userMessage)
		{
		}

		public void SetAsError()
		{
			SetAsError(null);
		}

		public void ClearError()
		{
		}
		#endregion

		/// <summary>
		/// This method Receives a NWMouseEvent and Determines which Event to call.
		/// </summary>
		/// <param name="e">The Event Args to handle</param>
		public void OnMouseEvent(NWMouseArgs e)
		{
			switch (e.Type)
			{
				case NWMouseArgs.EventType.ButtonDown:
					if (m_mouse_down != null)
					{
						m_mouse_down(this, e);
					}
					break;
				case NWMouseArgs.EventType.ButtonUp:
					if (m_mouse_up != null)
					{
						m_mouse_up(this, e);
					}
					// The context menu opens on right-button release, after the MouseUp
					// subscribers have run.
					if (e.Button == NWMouseButton.Right)
					{
						ShowContextMenu(e.ScreenPosition);
					}
					break;
				case NWMouseArgs.EventType.Click:
					if (m_mouse_click != null)
					{
						m_mouse_click(this, e);
					}
					break;
				case NWMouseArgs.EventType.DblClick:
					if (m_mouse_dblclick != null)
					{
						m_mouse_dblclick(this, e);
					}
					break;
				case NWMouseArgs.EventType.Enter:
					if (m_mouse_enter != null)
					{
						m_mouse_enter(this, e);
					}
					break;
				case NWMouseArgs.EventType.Hover:
					if (m_mouse_hover != null)
					{
						m_mouse_hover(this, e);
					}
					break;
				case NWMouseArgs.EventType.Leave:
					if (m_mouse_leave != null)
					{
						m_mouse_leave(this, e);
					}
					break;
				case NWMouseArgs.EventType.Move:
					if (m_mouse_move != null)
					{
						m_mouse_move(this, e);
					}
					break;
				case NWMouseArgs.EventType.Wheel:
					if (m_mouse_wheel != null)
					{
						m_mouse_wheel(this, e);
					}
					break;
			}
			// Every mouse event is also forwarded to LogicChanged subscribers, whether or not a
			// specific handler exists.
			OnLogicChanged(this, e);
		}
		#endregion // Mouse & Key event handlers

		#region StreamDebugInfo

		public void StreamDebugInfo()
		{
		}

		#endregion // StreamDebugInfo


		#region Internal Event handler methods.
		/// <summary>
		/// Handles internal OnSizeChanged events
		/// </summary>
		protected void OnSizeChanged(SizeChangedEventArgs e)
		{
			// The size reported by the widget is stored through Size, which raises SetSize on
			// LogicChanged only if it differs.
			Size = e.Size;
			if (sizechange_delegate != null)
			{
				sizechange_delegate(this, new EventArgs());
			}
		}

		protected void OnLocationChanged(LocationChangedEventArgs e)
		{
			// Location has a private setter; the widget's reports are the only way it changes.
			Location = e.LocalPos;
			if (move_delegate != null)
			{
				move_delegate(this, new EventArgs());
			}
		}

		protected void OnHandleDestroyed(HandleDestroyedArgs e)
		{
			if (handledestroy_delegate != null)
			{
				handledestroy_delegate(this, e);
			}
		}
		#endregion


		/// <summary>
		/// Get the Control associated with this Logical Control
		/// </summary>
		public Win.Control Control
		{
			get
			{
				// Only PhysControl exposes a Windows Forms control; any other physical type yields
				// null.
				if (PhysicalControl is PhysControl)
				{
					return ((PhysicalControl as PhysControl).BaseCtrl);
				}
				return null;
			}
		}

		/// <summary>
		/// Asks the Controls to Initialize the graphical widget, called only if the GUI is built dynamically.
		/// </summary>
		public virtual Win.Control InitializeControl()
		{
			// Runs at most once per instance; a second call returns null, not the existing widget,
			// so callers must keep the first result.
			if (Initialized)
			{
				return null;
			}
			Initialized = true;
			ILogicalControl lc = this;
			IPhysicalControl pc = null;
			// The factory fills in the physical side; this method does not assign PhysicalControl
			// itself, so the check below depends on the factory having linked it.
			NWControlFactory.GetControlFactory().CreateControl(ref lc, out pc);
			if (PhysicalControl != null)
			{
				//Only the root needs to be hooked to the event receivers.
				if (ParentControl == null)
				{
					//The physical control gets events from the logical control
					lc.LogicChanged += PhysicalControl.EventReceiver;
					//The logical control gets events from the physical control
					PhysicalControl.BaseControlEvent += lc.EventReceiver;
				}
				//After the control is initialized we need to actually set the size
                //of the control since until it is initialized the LogicalControl
                //doesn't know what to do with the size.
				if (Control != null && Control.AutoSize)
				{
					// A widget that reports an empty preferred size keeps its current size as the
					// floor instead of collapsing to zero.
					if (Control.PreferredSize != Drawing.Size.Empty)
					{
						// The minimum is set before the size so the new size is never below the
						// minimum in force at that moment.
						Control.MinimumSize = Control.PreferredSize;
						Control.Size = Control.MinimumSize;
					}
					else
					{
						Control.MinimumSize = Control.Size;
					}
				}
			}
			return Control;
		}

		/// <summary>
		/// Returns if the physical control has been initialized.
		/// </summary>
		public bool Initialized
		{
			get
			{
				return (m_initialized);
			}
			protected set
			{
				m_initialized = value;
			}
		}

		/// <summary>
		/// Helper function returns the internal windows handle from the native control
		/// </summary>
		public IntPtr WindowHandle
		{
			get
			{
				if (Control != null)
				{
					// Reading Handle forces Windows Forms to create the native window if it does
					// not exist yet.
					return Control.Handle;
				}
				return IntPtr.Zero;
			}
		}

		#region Class Variables
		protected IPhysicalControl m_physical_control;
		private ILogicalComposite m_parent_control;
		private bool m_hidden;
		private bool m_focus;
		private Drawing.Point m_location;
		private CursorStyle m_cursor;
		private IMenu m_context_menu;
		private LogDialog m_dlg;
		private bool m_initialized;
		private string m_help_file;
		private int m_help_id;
		private string m_name = string.Empty;
		private string m_tooltip = string.Empty;
		private bool m_enabled = true;
		private bool m_autosize = true;
		private bool m_external_spacing = true;
		/// <summary>
		/// -1 by -1 marks a size never set, so the first real size always differs and raises
		/// SetSize.
		/// </summary>
		private Drawing.Size m_size = new Drawing.Size(-1, -1);
		#endregion // Class Variables
	}
}
