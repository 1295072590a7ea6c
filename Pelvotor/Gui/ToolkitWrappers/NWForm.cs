// The program's own missing class NWForm (no file held it), written from its callers: the base of
// the application's main window (PelvoTor.RoamerGUI.MainWindow) and the window the plug-ins,
// dialogs and menus reach through NWForm.ApplicationMainWnd. It owns the window's command bars
// (ToolbarManager) and dock windows (a Janus dock panel manager), the context help mode, and the
// helpers that place windows on screen.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Janus.Windows.UI.Dock;

using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.LegacyToolbars;

namespace Autodesk.Pelvotor.Gui.ToolkitWrappers
{
    /// <summary>
    /// The application's main window base.
    /// </summary>
    public partial class NWForm : Form, IDialogParent, ICommandLinker, IMessageFilter
    {
        private static NWForm s_application_main_wnd;
        private static Form s_deactivated_active_form;

        /// <summary>
        /// True while the user is picking something to show help for; commands then show their
        /// help instead of running.
        /// </summary>
        public static bool contextHelpMode;

        private readonly ToolbarManager m_toolbar_manager;
        private readonly UIPanelManager m_panel_manager;
        private readonly Dictionary<string, Type> m_registered_dock_windows = new Dictionary<string, Type>();
        private readonly Dictionary<string, int> m_autohide_locks = new Dictionary<string, int>();

        public NWForm()
        {
            // The first window made is the application's main window.
            if (s_application_main_wnd == null)
            {
                s_application_main_wnd = this;
            }

            m_panel_manager = new UIPanelManager();
            m_panel_manager.ContainerControl = this;
            m_panel_manager.PanelClosedChanged += OnPanelClosedChanged;
            m_panel_manager.PanelAutoHideChanged += OnPanelAutoHideChanged;
            m_panel_manager.AutoHideActivePanelChanging += OnAutoHideActivePanelChanging;
            m_panel_manager.AutoHideActivePanelChanged += OnAutoHideActivePanelChanged;

            m_toolbar_manager = new ToolbarManager(this);
            m_toolbar_manager.Linker = this;

            Application.AddMessageFilter(this);
        }

        /// <summary>The application's main window, or null before it is made.</summary>
        public static NWForm ApplicationMainWnd
        {
            get { return s_application_main_wnd; }
        }

        /// <summary>The form that was active when the application was last deactivated.</summary>
        public static Form DeactivatedActiveForm
        {
            get { return s_deactivated_active_form; }
        }

        public static bool InContextHelpMode
        {
            get { return contextHelpMode; }
        }

        /// <summary>What a window's borders take from its size.</summary>
        public static Size FormBorderSize
        {
            get
            {
                Size border = SystemInformation.BorderSize;
                return new Size(2 * border.Width, 2 * border.Height);
            }
        }

        /// <summary>The window's command bars and their commands.</summary>
        public ToolbarManager ToolbarManager
        {
            get { return m_toolbar_manager; }
        }

        /// <summary>The window's dock panels.</summary>
        public UIPanelManager PanelManager
        {
            get { return m_panel_manager; }
        }

        #region Context help

        /// <summary>Turns context help mode on or off; the commands show the help cursor while it is on.</summary>
        public virtual void ActivateContextHelp(bool activate)
        {
            contextHelpMode = activate;
            for (int i = 0; i < m_toolbar_manager.CommandCount; i++)
            {
                ToolbarCommand command = m_toolbar_manager.GetToolbarCommand(i) as ToolbarCommand;
                if (command != null)
                {
                    command.HelpMode = activate;
                }
            }
            Cursor = activate ? Cursors.Help : Cursors.Default;
        }

        public virtual string HelpFile { get; set; }

        public virtual string HelpID { get; set; }

        public virtual void ShowHelp()
        {
            NWHelp.ShowHelp(this);
        }

        public event OverrideHelpHandler OverrideHelpEvent;

        public bool TryShowHelpForHighlight()
        {
            return false;
        }

        public bool TryShowHelpAtScreenPoint(Point screenPos)
        {
            return false;
        }

        /// <summary>Turns a help id string of the command files into a topic number; 0 when there is none.</summary>
        public virtual int TranslateHelpId(string str)
        {
            return 0;
        }

        #endregion

        #region ICommandLinker

        /// <summary>Runs a command that has no handler of its own; nothing by default.</summary>
        public virtual void DoCmd(IBaseCommand command)
        {
        }

        /// <summary>Updates a command that has no update handler of its own; nothing by default.</summary>
        public virtual void DoUpdateCmd(IBaseCommand command)
        {
        }

        #endregion

        #region Dock windows

        /// <summary>Registers the control type a dock window of a saved layout is made with.</summary>
        public void RegisterDockWindow(string id, Type windowType)
        {
            m_registered_dock_windows[id] = windowType;
        }

        /// <summary>Adds a dock window to the window's dock panels; one already in a group of them stays there.</summary>
        public virtual void AddDockWindow(IDockWindow window)
        {
            NWDockWindow dockWindow = window as NWDockWindow;
            if (dockWindow != null && dockWindow.ParentGroup == null && !m_panel_manager.Panels.Contains(dockWindow))
            {
                m_panel_manager.Panels.Add(dockWindow);
            }
        }

        /// <summary>The dock window with an id, wherever it is docked; null when there is none.</summary>
        public IDockWindow GetDockWindow(string id)
        {
            Guid guid;
            if (!Guid.TryParse(id, out guid))
            {
                return null;
            }
            return m_panel_manager.FindPanel(guid) as IDockWindow;
        }

        /// <summary>The open dock window under a screen position, or null.</summary>
        public IDockWindow DockWindowHitTest(Point screenPos)
        {
            foreach (NWDockWindow window in DockWindows())
            {
                if (!window.Closed && window.Visible && window.RectangleToScreen(window.ClientRectangle).Contains(screenPos))
                {
                    return window;
                }
            }
            return null;
        }

        /// <summary>Drops closed dock windows whose contents are gone from the main window's dock panels.</summary>
        public static void RemoveRedundantWindows()
        {
            NWForm main = ApplicationMainWnd;
            if (main == null)
            {
                return;
            }
            foreach (NWDockWindow window in main.DockWindows())
            {
                if (window.Closed && window.IsDisposed)
                {
                    main.m_panel_manager.Panels.Remove(window);
                }
            }
        }

        /// <summary>
        /// Keeps an auto-hidden dock window slid out while a dialog that belongs to it is open;
        /// false when no dock window has the id.
        /// </summary>
        public bool LockAutoHideWindow(string id)
        {
            NWDockWindow window = GetDockWindow(id) as NWDockWindow;
            if (window == null)
            {
                return false;
            }
            int count;
            m_autohide_locks.TryGetValue(id, out count);
            m_autohide_locks[id] = count + 1;
            return true;
        }

        public void UnlockAutoHideWindow(string id)
        {
            int count;
            if (m_autohide_locks.TryGetValue(id, out count))
            {
                if (count <= 1)
                {
                    m_autohide_locks.Remove(id);
                }
                else
                {
                    m_autohide_locks[id] = count - 1;
                }
            }
        }

        /// <summary>A block that keeps a dock window from sliding in until it is disposed.</summary>
        public AutohideBlock MakeAutohideBlock(string id)
        {
            return new AutohideBlock(GetDockWindow(id));
        }

        private IEnumerable<NWDockWindow> DockWindows()
        {
            List<NWDockWindow> windows = new List<NWDockWindow>();
            CollectDockWindows(m_panel_manager.Panels, windows);
            return windows;
        }

        private static void CollectDockWindows(UIPanelCollection panels, List<NWDockWindow> windows)
        {
            foreach (UIPanelBase panel in panels)
            {
                NWDockWindow window = panel as NWDockWindow;
                if (window != null)
                {
                    windows.Add(window);
                }
                UIPanelGroup group = panel as UIPanelGroup;
                if (group != null)
                {
                    CollectDockWindows(group.Panels, windows);
                }
            }
        }

        private void OnPanelClosedChanged(object sender, PanelActionEventArgs e)
        {
            OnDockWndClosedChanged(e.Panel, new EventArgs());
        }

        private void OnPanelAutoHideChanged(object sender, PanelActionEventArgs e)
        {
            NWDockWindow window = e.Panel as NWDockWindow;
            if (window != null)
            {
                window.OnAutohideChanged(sender, e);
            }
        }

        private void OnAutoHideActivePanelChanging(object sender, CancelEventArgs e)
        {
            NWDockWindow window = sender as NWDockWindow;
            if (window == null)
            {
                return;
            }
            // A locked window stays slid out.
            if (window.AutoHideActive && m_autohide_locks.ContainsKey(window.Id.ToString()))
            {
                e.Cancel = true;
                return;
            }
            window.OnAutohideActiveChanging(window, e);
        }

        private void OnAutoHideActivePanelChanged(object sender, PanelActionEventArgs e)
        {
            NWDockWindow window = e.Panel as NWDockWindow;
            if (window != null)
            {
                window.OnAutohideActiveChanged(sender, e);
            }
        }

        protected virtual void OnDockWndClosedChanged(object sender, EventArgs e)
        {
        }

        protected virtual void OnDockWndMouseUp(object sender, NWMouseArgs e)
        {
        }

        #endregion

        #region Window placement

        /// <summary>Moves a placement that lies off every screen onto the primary screen.</summary>
        public static void CorrectWindowPlacement(ref WindowPlacement placement)
        {
            foreach (Screen screen in Screen.AllScreens)
            {
                if (screen.WorkingArea.IntersectsWith(placement.NormalPlacement))
                {
                    return;
                }
            }
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            Rectangle rect = placement.NormalPlacement;
            rect.Width = Math.Min(rect.Width, area.Width);
            rect.Height = Math.Min(rect.Height, area.Height);
            rect.Location = area.Location;
            placement.NormalPlacement = rect;
        }

        /// <summary>The handle of the deepest control under a screen position, or zero.</summary>
        public static IntPtr WindowFromPoint(Point screenPos)
        {
            foreach (Form form in Application.OpenForms)
            {
                if (!form.Visible || !form.Bounds.Contains(screenPos))
                {
                    continue;
                }
                Control control = form;
                Control child = control.GetChildAtPoint(control.PointToClient(screenPos));
                while (child != null)
                {
                    control = child;
                    child = control.GetChildAtPoint(control.PointToClient(screenPos));
                }
                return control.Handle;
            }
            return IntPtr.Zero;
        }

        /// <summary>The handle of a control's parent, or zero.</summary>
        public static IntPtr GetParent(IntPtr hwnd)
        {
            Control control = Control.FromHandle(hwnd);
            return control != null && control.Parent != null ? control.Parent.Handle : IntPtr.Zero;
        }

        #endregion

        #region Application events

        /// <summary>Fills in the splash image; false when the window has none.</summary>
        public virtual bool GetSplashImage(ref Bitmap splash)
        {
            return false;
        }

        /// <summary>Sees every message before it is dispatched; false lets it through.</summary>
        public virtual bool PreFilterMessage(ref Message m)
        {
            return false;
        }

        /// <summary>Runs each time the application's message queue empties.</summary>
        public virtual void OnIdle(object sender, EventArgs e)
        {
        }

        protected virtual void OnActivateApp(bool active)
        {
            if (!active)
            {
                s_deactivated_active_form = Form.ActiveForm;
            }
        }

        protected virtual void OnEnable(bool active)
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            Application.Idle += OnIdle;
            base.OnLoad(e);
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            OnActivateApp(true);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            OnActivateApp(false);
            base.OnDeactivate(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            OnEnable(Enabled);
        }

        protected override void OnClosed(EventArgs e)
        {
            Application.Idle -= OnIdle;
            Application.RemoveMessageFilter(this);
            base.OnClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_toolbar_manager.Dispose();
                if (s_application_main_wnd == this)
                {
                    s_application_main_wnd = null;
                }
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
