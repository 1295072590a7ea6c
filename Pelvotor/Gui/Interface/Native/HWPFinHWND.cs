using System;

using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;

namespace Autodesk.Pelvotor.Gui.Interface.Native
{
    /// <summary>
    /// Hosts a WPF Control as a child window of a native parent and forwards every Win32 message
    /// the source receives to the Message event.
    /// </summary>
    public class HostWPFinHWND
    {
        #region Class event and first party handling 
        /// <summary>
        /// Delegate used for the Message event, raised for each Win32 message
        /// received by the hosting window.
        /// </summary>
        public delegate void MessageHandler( object sender, HostWPFinHWNDMessageArgs e );
        /// <summary>
        /// Raise the require Event
        /// </summary>
        public event MessageHandler Message;
        #endregion

        private const int WS_CHILD   = 0x40000000;
        private const int WS_VISIBLE = 0x10000000;

        /// <summary>
        /// The hook delegate is kept in a field because HwndSource holds hooks weakly; without this
        /// reference it could be collected and messages would stop.
        /// </summary>
        private HwndSourceHook m_sourceHook;
        private HwndSource m_host;
        private HwndSourceParameters m_srcParams;
        private Control m_hostedControl;
        private IntPtr m_parenthWnd;

        public HostWPFinHWND( IntPtr parenthWnd, Control hostedControl )
        {
            m_hostedControl = hostedControl;
            m_parenthWnd    = parenthWnd;

            m_srcParams.PositionX  = 0;               // x position of upper left corner
            m_srcParams.PositionY  = 0;               // y position of upper left corner
            m_srcParams.ParentWindow = parenthWnd;
            // WS_CHILD makes the window a child clipped to the parent; WS_VISIBLE shows it without
            // a separate call.
            m_srcParams.WindowStyle = WS_CHILD | WS_VISIBLE;

            // instantiate source 
            m_host = new HwndSource( m_srcParams );

            // Size the window to its content
            m_host.SizeToContent    = System.Windows.SizeToContent.WidthAndHeight;

            // Set up the hook
            m_sourceHook = new HwndSourceHook( WindowHandler );

            // Use AddHook to register the Win32 message callback.
            m_host.AddHook( m_sourceHook );

            // Attach the dialog contents as the RootVisual.
            // NOTE: Control is a framework element
            m_host.RootVisual = m_hostedControl;

            // Use the system control color as background
            m_host.CompositionTarget.BackgroundColor = System.Windows.SystemColors.ControlColor;
        }

        /// <summary>
        /// Message handler for the source hook
        /// </summary>
        private IntPtr WindowHandler( IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled )
        {
            // Send event to parent
            if ( Message != null )
            {
                HostWPFinHWNDMessageArgs hwndArgs 
                    = new HostWPFinHWNDMessageArgs( hwnd, msg, wParam, lParam );

                Message( this, hwndArgs );

                // Handled and ReturnValue come from the last handler to set them, since all
                // subscribers share one args object.
                handled = hwndArgs.Handled;
                return hwndArgs.ReturnValue;
            }

            // With no subscribers the message goes on to default processing.
            handled = false;
            return IntPtr.Zero;
        }
    } // HostWPFinHWND

    /// <summary>
    /// Event class which inherits from System.EventArgs
    /// Parameters for the WPF Host in HWND 
    /// (SourceInstance, msg, wParam, lParam, handled)
    /// </summary>
    public class HostWPFinHWNDMessageArgs : EventArgs
    {
        /// <summary>
        /// Each args starts unhandled with a zero return, so a handler that sets nothing leaves the
        /// message to default processing.
        /// </summary>
        public HostWPFinHWNDMessageArgs( IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam )
        {
            m_hwnd          = hwnd;
            m_msg           = msg;
            m_wParam        = wParam;
            m_lParam        = lParam;
            m_handled       = false;
            m_return_val    = IntPtr.Zero;
        }

        /// <summary>
        /// Gets the window handle for the window.
        /// </summary>
        public IntPtr Hwnd
        {
            get { return m_hwnd; }
        }

        /// <summary>
        /// Gets the Win32 message ID for the window message. 
        /// </summary>
        public int Msg
        {
            get { return m_msg; }
        }

        /// <summary>
        /// Gets the wParam parameter for the message. 
        /// </summary>
        public IntPtr WParam
        {
            get { return m_wParam; }
        }

        /// <summary>
        /// Gets the lParam parameter for the message. 
        /// </summary>
        public IntPtr LParam
        {
            get { return m_lParam; }
        }

        /// <summary>
        /// Gets or sets whether the message has been handled.
        /// </summary>
        public bool Handled
        {
            get { return m_handled; }
            set { m_handled = value; }
        }

        /// <summary>
        /// Returned to Windows only when Handled is true; the value's meaning depends on the
        /// message.
        /// </summary>
        public IntPtr ReturnValue
        {
            get { return m_return_val; }
            set { m_return_val = value; }
        }

        private IntPtr m_hwnd;
        private int m_msg;
        private IntPtr m_wParam;
        private IntPtr m_lParam;
        private bool m_handled;
        private IntPtr m_return_val;
    }
}
