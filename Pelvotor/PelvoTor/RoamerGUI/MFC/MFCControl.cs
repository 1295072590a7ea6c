using System;
using System.Drawing;
using System.Windows.Forms;

using PelvoTor.Gui.Interface;

using PelvoTor.OdViewDll;

namespace PelvoTor.RoamerGUI.MFC
{

    /// <summary>
    /// Hosts a native dialog, found by its toolbar id, inside a WinForms Panel so that the docking
    /// framework can size and place it.
    /// </summary>
    public class MFCControl : IControlCreator
    {
        private System.Windows.Forms.Panel     m_mfc_dialog;
        private bool                              m_initialized;
        private DialogHandle                      m_handle;

        public MFCControl( ToolbarEnum id )
        {
            // When no handle is found, the panel is never created, Loaded is false, and Control
            // and InitializeControl return null.
            m_handle = DialogHandle.GetById( id );

            if ( null != m_handle)
            {
                InitControl();
            }
        }

        public bool Loaded
        {
            get { return (m_handle != null); }
        }

        void InitControl()
        {
            //Create a wrapper around the MFC window.

            m_mfc_dialog = new System.Windows.Forms.Panel();

            m_mfc_dialog.SizeChanged    += new System.EventHandler( OnSizeChanged );
            m_mfc_dialog.LocationChanged += new System.EventHandler( OnMoved );
        }

#region IDockableControl Members

        /// <summary>
        ///    NW framework calls this when the window is made visible or hidden 
        /// </summary>
        /// <remarks>
        ///    To handle the show/hide for the MFC window the onus is on the code to call
        ///    m_hwd.ShowWindow(). This ensures that the state is sync'ed to the MFC window.
        /// </remarks>
        public void ClosedChanged(object sender, DockWindowClosedArgs e)
        {
            //Do not call ShowWindow on exit.
            if (!Bridge.Closing)
            {
                // Skipped while Bridge.Closing is set, so a shutdown does not drive the native
                // window.
                m_handle.ShowWindow(!e.Closed);
            }
        }

        /// <summary>
        ///    NW framework calls this when the window is made active
        /// </summary>
        public void AutohideActiveChanged(object sender, DockWindowAutohideArgs e)
        {
            //Do not call ShowWindow on exit.
            if (!Bridge.Closing)
            {
                m_handle.ShowWindow(e.Active);
            }
        }
        #endregion

		#region IControlCreator

		/// <summary>
		///    Triggered when the Dialog is sized
		/// </summary>
		public event EventHandler  SizeChanged;
		/// <summary>
		///    Triggered when the Dialog is moved
		/// </summary>
		public event EventHandler  Moved;

		/// <summary>
		/// The root Wrapper for the MFC object
		/// </summary>
		public Control Control
        {
            get { return m_mfc_dialog; }
        }

        /// <summary>
        /// Initialized the Wrapper - instantiate the MFC dialog, or Wrap it.
        /// </summary>
        public Control InitializeControl()
        {
            // Returns null on repeat calls, so callers must keep the control from the first call.
            if (Initialized)
            {
                return null;// No need to call twice
            }

            Initialized = true;

            // Bind the Dialog to it's control,
            if ((m_handle != null) && (m_mfc_dialog != null))
            {
                // The native dialog is created on the panel first, and then the panel size is set
                // to the dialog's minimum size.
                m_handle.Create(m_mfc_dialog);
                Size minSize = m_handle.MinSize;
                m_mfc_dialog.Size = minSize;
            }

            return m_mfc_dialog;
        }

        /// <summary>
        /// Activate the window, if the control has focus this is noop
        /// </summary>
        public void Activate()
        {
            // Activation is skipped when focus is already inside the panel, which avoids moving
            // focus inside the dialog.
            if ( !m_mfc_dialog.ContainsFocus)
            {
                m_handle.Activate();
            }
        }

		/// <summary>
		/// Has this component been initialized.
		/// </summary>
		public bool Initialized
		{
            get { return m_initialized; }
            protected set { m_initialized = value; }
		}

		/// <summary>
		/// The .Net Draw surface handle 
		/// </summary>
		public IntPtr WindowHandle
		{
            get { return m_mfc_dialog.Handle; }
        }

		/// <summary>
		/// Is Framework should issue the show command.
		/// </summary>
		public bool Visible
		{
            get { return m_mfc_dialog.Visible; }
		}

		/// <summary>
		/// Size of the window, and it's Child viewport.
		/// </summary>
		public Size Size
		{
            get { return m_mfc_dialog.Size; }
            set { m_mfc_dialog.Size = value; }
		}

		/// <summary>
		/// Window size and location. Drawable region is maintained by the framework child panel.
		/// </summary>
		public Rectangle Rect
		{
            get { return m_mfc_dialog.ClientRectangle; }
        }

        /// <summary>
        /// Events are raised again with this object as the sender instead of the panel.
        /// </summary>
        void OnSizeChanged(object sender, EventArgs e)
        {
            if (SizeChanged != null)
                SizeChanged(this, e);
        }

        void OnMoved(object sender, EventArgs e)
        {
            if (Moved != null)
                Moved(this, e);
        }
		#endregion
    }
}
