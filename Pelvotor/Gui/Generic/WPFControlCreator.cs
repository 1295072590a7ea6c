using System;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Autodesk.Pelvotor.Api;
using System.Windows.Forms.Integration;
using System.Windows;
using System.Windows.Input;

namespace Autodesk.Pelvotor.Gui.Generic
{
    /// <summary>
    /// Base class that controls an ElementHost for WPF control
    /// </summary>
    public abstract class WPFControlCreator : IControlCreator
    {
        /// <summary>
        /// The ElementHost for a WPF control
        /// </summary>
        private ElementHost m_control = null;

        /// <summary>
        /// WPF UI Element in the <c>ElementHost</c>
        /// </summary>
        private System.Windows.FrameworkElement m_wpf_ele = null;

        /// <summary>
        /// Wrapper around the native window
        /// </summary>
        private IDockWindow m_dockWindow = null;

        /// <summary>
        /// Called during <c>InitializeControl</c> to create the WPF element hosted in the <c>ElementHost</c>. This is only called once or if the host was released afterwards.
        /// </summary>
        /// <returns></returns>
        protected abstract FrameworkElement CreateControl();

        /// <summary>
        /// Subscribes to the main window's Closed event so the hosted control is released when it closes.
        /// </summary>
        /// <param name="mainWin"></param>
        public virtual void CreateDockWindow(NWForm mainWin)
        {
            // The lambda holds this instance for as long as the main window lives.
            mainWin.Closed += new EventHandler((s, e) => 
            {
                OnHostClosed();
            });
       }

        /// <summary>
        /// Needs to be called to release the objects such as the dock window or any event handlers, subscribed to in CreateDockWindow. Should be used when EssentialUIData has Type == Window.
        /// </summary>
        protected virtual void DestroyDockWindow()
        { }

        /// <summary>
        /// If <c>false</c> the <c>m_dockWindow</c> is hidden command help handling won't work.
        /// </summary>
        public bool Enabled
        {
            get
            {
                // A missing dock window counts as disabled.
                return (m_dockWindow != null) ? !m_dockWindow.Closed : false;
            }
            set
            {
                // Setting this before Initialise has no effect.
                if (null != m_dockWindow)
                {
                    m_dockWindow.Closed = !value;
                }
            }
        }

        /// <summary>
        /// Required by IControlCreator, called when the EssentialUIData is created inside AddinPlugin
        /// </summary>
        System.Windows.Forms.Control IControlCreator.Control => m_control;

        /// <summary>
        /// Used when the embeded control is WPF Control. Set when <c>InitialiseControl</c> is called.
        /// </summary>
        public System.Windows.FrameworkElement WPFControl => m_wpf_ele;

        /// <summary>
        /// Used when the embeded control is a native dock window. Set when <c>Initialise</c> is called.
        /// </summary>
        public IDockWindow DockWindow => m_dockWindow;

        /// <summary>
        /// Required by IControlCreator, called when the EssentialUIData is created inside AddinPlugin. Creates ElementHost and sets its Child to WPFControl. Sets initial size and minimum size of the ElementHost according to WPFControl.
        /// </summary>
        /// <returns></returns>
        System.Windows.Forms.Control IControlCreator.InitializeControl()
        {
            // A second call returns null rather than the existing host, so callers must not treat
            // null here as a failed creation.
            if (null != m_control)
            {
                //this method is called each time the window is shown.
                return null;
            }
            // Runs again only after OnHostClosed has cleared m_control; a null element leaves
            // m_control null, so the next call tries to create it again.
            m_wpf_ele = CreateControl();
            if (null != m_wpf_ele)
            {
                m_control = new ElementHost();
                m_control.AutoSize = true;
                // NaN means Auto in WPF and 0 means unset, so neither is copied and the host keeps
                // its own size for that dimension.
                if (!Double.IsNaN(m_wpf_ele.Height) && m_wpf_ele.Height > 0)
                {
                    var new_s = m_control.Size;
                    // WPF sizes are in device-independent units of 1/96 inch, while the
                    // ElementHost is sized in pixels, so each size is scaled by the host's DPI and
                    // rounded up. A Height of 300 at 144 DPI gives ceiling(300 * 144 / 96) = 450
                    // pixels.
                    new_s.Height = (int)Math.Ceiling(m_wpf_ele.Height * m_control.DeviceDpi/96);
                    m_control.Size = new_s;
                }
                if (!Double.IsNaN(m_wpf_ele.Width) && m_wpf_ele.Width > 0)
                {
                    var new_s = m_control.Size;
                    new_s.Width = (int)Math.Ceiling(m_wpf_ele.Width * m_control.DeviceDpi/96);
                    m_control.Size = new_s;
                }
                if (!Double.IsNaN(m_wpf_ele.MinHeight) && m_wpf_ele.MinHeight > 0)
                {
                    var new_s = m_control.MinimumSize;
                    new_s.Height = (int)Math.Ceiling(m_wpf_ele.MinHeight * m_control.DeviceDpi / 96);
                    m_control.MinimumSize = new_s;
                }
                if (!Double.IsNaN(m_wpf_ele.MinWidth) && m_wpf_ele.MinWidth > 0)
                {
                    var new_s = m_control.MinimumSize;
                    new_s.Width = (int)Math.Ceiling(m_wpf_ele.MinWidth * m_control.DeviceDpi / 96);
                    m_control.MinimumSize = new_s;
                }
                m_control.Child = m_wpf_ele;
                // The handle is created before focus is set up so the WPF element is already
                // attached to its host.
                m_control.CreateControl();
                // Making the element a focus scope lets it remember its own focused child, which
                // Activate restores later.
                FocusManager.SetIsFocusScope(m_wpf_ele, true);
                var focusedEle = System.Windows.Input.FocusManager.GetFocusedElement(m_wpf_ele);
                if(null == focusedEle)
                {
                    // Without Focusable the element could not hold focus, leaving no target for
                    // keyboard input or the Help command.
                    m_wpf_ele.Focusable = true;
                    System.Windows.Input.FocusManager.SetFocusedElement(m_wpf_ele, m_wpf_ele);
                }
              
                // F1 in any child reaches this binding by routing; it calls DockWindow without a
                // null check, so Initialise must have been called first.
                m_wpf_ele.CommandBindings.Add(new CommandBinding(System.Windows.Input.ApplicationCommands.Help, (s, e) =>
                {
                    this.DockWindow.ShowHelp();
                }));
            }
            return m_control;
        }

        /// <summary>
        /// Required by IControlCreator during its activation when its control is set to WPF Control. Sets keyboard focus to FocusedElement if it is not null or to WPFControl.
        /// </summary>
        /// <param name="isActive"></param>
        void IControlCreator.Activate(bool isActive)
        {
            // Deactivation does nothing; focus is only pushed when the panel becomes active.
            if (isActive && null != m_wpf_ele)
            {
                var focusEle = System.Windows.Input.FocusManager.GetFocusedElement(m_wpf_ele);
                if (null != focusEle)
                {
                    Keyboard.Focus(focusEle);
                }
                else
                {
                    Keyboard.Focus(m_wpf_ele);
                }
            }
        }

        /// <summary>
        /// Required by IControlCreator to track whether the EssentialUIData is inited. Returns true if there is an ElementHost.
        /// </summary>
        bool IControlCreator.Initialized => m_control != null;

        /// <summary>
        /// Called when the main window is closed. Disposes the ElementHost and calls DestroyDockWindow.
        /// </summary>
        void OnHostClosed()
        {          
            // m_dockWindow is used without a null check, so Initialise must have run before the
            // main window closes.
            m_dockWindow.ClosedChanged -= ClosedChanged;
           if(m_control!=null)
            {
                m_control.Dispose();
            }
            // Clearing the host makes Initialized false and allows InitializeControl to build a
            // new element.
            m_control = null;
            DestroyDockWindow();
        }

        /// <summary>
        /// Required to be called be the sub class in its CreateDockWindow before returning control to Pelvotor.
        /// </summary>
        /// <param name="dockWin"></param>
        protected void Initialise(IDockWindow dockWin)
        {
            m_dockWindow = dockWin;
            // Initialise should run once; each further call adds one more handler.
            m_dockWindow.ClosedChanged += ClosedChanged;
        }

        /// <summary>
        /// Sets the visibility of the <c>WPFControl</c> to Collapsed when <c>e.Closed == true</c> or to Visible otherwise.
        /// </summary>
        /// <param name="e">The event info</param>
        void ClosedChanged(DockWindowClosedArgs e)
        {
            // The element is collapsed rather than released, so its state survives while the panel
            // is closed and reopened.
            if (e.Closed)
            {
                this.WPFControl.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                this.WPFControl.Visibility = System.Windows.Visibility.Visible;
            }
        }
    }
}
