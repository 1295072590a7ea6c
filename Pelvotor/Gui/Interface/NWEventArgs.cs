using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Gui.Interface
{
	/// <summary>
	/// Arguments for a NWDockingWindow closing event.
	/// </summary>
	public class DockWindowClosedArgs : System.EventArgs
	{
		/// <summary>
		/// Closed carries the new state: true once the window has closed, false while it is open.
		/// </summary>
		public DockWindowClosedArgs( IDockWindow wnd, bool isClosed )
		{ 
			Window = wnd; 
			Closed = isClosed;
		}

		/// <summary>
		/// Get or set the window raising the event.
		/// </summary>
		public IDockWindow Window 
		{ 
			get { return m_wnd; }
			set { m_wnd = value; }
		}

		/// <summary>
		/// Get or set whether the window is open (false) or closed (true).
		/// </summary>
		public bool Closed
		{ 
			get { return m_closed; }
			set { m_closed = value; }
		}

		private IDockWindow m_wnd;
		private bool m_closed;

		/// <summary>
		/// Handler used for the NWDockingWindowClosed event.
		/// </summary>
		public delegate void Handler( DockWindowClosedArgs e );
	}


	/// <summary>
	/// Active is true when the window is pinned and false when it is in autohide mode, as the
	/// property summary says.
	/// </summary>
	public class DockWindowAutohideArgs : System.EventArgs
	{
		public DockWindowAutohideArgs( bool isActive )
		{ 
			Active = isActive;
		}

		/// <summary>
		/// Get or set whether the window is in autohide mode (false) or pinned (true).
		/// </summary>
		public bool Active
		{ 
			get { return m_active; }
			set { m_active = value; }
		}

		private bool m_active;


		/// <summary>
		/// Handler used for the NWDockingWindowAutoHide event.
		/// </summary>
		public delegate void Handler( object sender, DockWindowAutohideArgs e );
	}


	/// <summary>
	/// A handler sets Handled to true to claim the help request; it starts false as a field
	/// default.
	/// </summary>
	public class OverrideHelpArgs : System.EventArgs
	{
		public bool Handled;
	}

	/// <summary>
	/// MousePos is a mutable public field, so handlers may change it for later handlers.
	/// </summary>
	public class HelpRequestArgs : System.EventArgs
	{
		public Point MousePos;

		/// <summary>
		/// Constructs an HelpRequestArgs using the value specified.
		/// </summary>
		public HelpRequestArgs( Point mousePos )
		{
			MousePos = mousePos;
		}
	}

    /// <summary>
    /// Not currently used.
    /// </summary>
	public class SizeChangedEventArgs : System.EventArgs
	{
        /// <summary>
        /// Constructs a SizeChangedEventArgs using the value specified.
        /// </summary>
		/// <param name="newSize">new size</param>
		public SizeChangedEventArgs( Size newSize )
		{
			Size = newSize;
		}

		/// <summary>
        /// Gets or set the size.
		/// </summary>
		public System.Drawing.Size Size 
		{
			set { m_size = value; }
			get { return m_size; }
		}

		private Size m_size;
	}


    /// <summary>
    /// Not currently used.
    /// </summary>
	public class LocationChangedEventArgs : System.EventArgs
	{
        /// <summary>
        /// Constructs a LocationChangedEventArgs using the value specified.
        /// </summary>
		/// <param name="localPos">location</param>
		public LocationChangedEventArgs( Point localPos )
		{
			LocalPos = localPos;
		}

		/// <summary>
        /// Get or set the location
		/// </summary>
		public Point LocalPos 
		{
			set { m_local_pos = value; }
			get { return m_local_pos; }
		}

		private Point m_local_pos;
	}


	/// <summary>
	/// Base for mouse and key arguments; Modifiers defaults to the zero value of NWModifier.
	/// </summary>
	public abstract class NWInputArgs : System.EventArgs
	{
		/// <summary>
        /// Get or set the modifiers.
		/// </summary>
		public NWModifier Modifiers 
		{
			set { m_modifiers = value; }
			get { return m_modifiers; }
		}

		protected NWInputArgs()
		{
		}

		private NWModifier m_modifiers;
	}


	public class NWMouseArgs : NWInputArgs
	{
		public enum EventType
		{
			None,
			ButtonUp,
			ButtonDown,
			Click,
			DblClick,
			Wheel,
			Enter,
			Leave,
			Move,
			Hover			
		};

		public delegate void Handler( object sender, NWMouseArgs e );

		public NWMouseArgs()
		{
		}

        /// <summary>
        /// Constructs a NWMouseArgs using the values provided
        /// </summary>
		/// <param name="type">event type</param>
		/// <param name="button">mouse button</param>
		/// <param name="modifiers">keyboard modifiers</param>
		public NWMouseArgs( EventType type, NWMouseButton button, NWModifier modifiers )
		{
			// This constructor sets Button but not Buttons, which keeps its default value.
			Type      = type;
			Button    = button;
			Modifiers = modifiers;
		}

		/// <summary>
		/// Determines the type of mouse event.
		/// </summary>
		public EventType Type 
		{
			set { m_type = value; }
			get { return m_type; }
		}

		/// <summary>
		/// Determines the mouse button that caused the mouse event.
		/// </summary>
		public NWMouseButton Button 
		{
			set { m_button = value; }
			get { return m_button; }
		}

		/// <summary>
		/// Returns the buttons, e.g., left mouse button.  Will equal 
		/// <see cref="NWMouseButton.None"/> if <see cref="Button"/> is passed in the constructor.
		/// </summary>
		public NWMouseButton Buttons 
		{
			set { m_buttons = value; }
			get { return m_buttons; }
		}

		/// <summary>
		/// Get or set the position of the mouse.
		/// </summary>
		public Point Position 
		{
			set { m_position = value; }
			get { return m_position; }
		}

		/// <summary>
		/// Get or set the position of the mouse relative to the whole screen.
		/// </summary>
		public Point ScreenPosition 
		{
			set { m_screen_position = value; }
			get { return m_screen_position; }
		}

		/// <summary>
		/// Get or set the amount of mouse wheel movement.
		/// </summary>
		public int WheelMove 
		{
			set { m_wheel_move = value; }
			get { return m_wheel_move; }
		}

		private EventType m_type; 
		private NWMouseButton m_button;
		private NWMouseButton m_buttons;
		/// <summary>
		/// Positions start at Point.Empty, which is (0, 0), until the raiser sets them.
		/// </summary>
		private Point m_position			= Point.Empty;
		private Point m_screen_position		= Point.Empty;
		private int m_wheel_move;
	}


	public class NWKeyArgs : NWInputArgs
	{
		public enum EventType
		{
			None,
			KeyUp,
			KeyDown
		}

		public delegate void Handler( object sender, NWKeyArgs e );

		public NWKeyArgs()
		{
		}

		/// <summary>
		/// Constructs a NWKeyArgs using the value provided.
		/// </summary>
		/// <param name="type">event type</param>
		/// <param name="key">key pressed</param>
		/// <param name="modifiers">keyboard modifiers</param>
		public NWKeyArgs( EventType type, System.Windows.Forms.Keys key, NWModifier modifiers )
		{
			// KeyCombo is not set here and keeps its default Keys value.
			Type      = type;
			Key       = key;
			Modifiers = modifiers;
		}

		/// <summary>
		/// Get or set the event type.
		/// </summary>
		public EventType Type 
		{
			set { m_type = value; }
			get { return m_type; }
		}

		/// <summary>
		/// Get or set the key pressed
		/// </summary>
		public System.Windows.Forms.Keys Key 
		{
			set { m_key = value; }
			get { return m_key; }
		}

		/// <summary>
		/// Get or set the shortcut key combination pressed
		/// </summary>
		public System.Windows.Forms.Keys KeyCombo
		{
			set { m_key_combo = value; }
			get { return m_key_combo; }
		}

		/// <summary>
		/// Whether the event should be suppressed.
		/// </summary>
		public bool Suppress 
		{
			set { m_suppress = value; }
			get { return m_suppress; }
		}

		private EventType m_type;
		private System.Windows.Forms.Keys m_key;
		private System.Windows.Forms.Keys m_key_combo;
		/// <summary>
		/// Suppress starts false, so the event goes through unless a handler sets it.
		/// </summary>
		private bool m_suppress			= false;
	}
}
