/*
 * Implements the logical half of a control, which talks to a separate physical control only
 * through events. Property setters and commands raise LogicChanged with a LogicalControlArgs
 * describing the change. Queries such as Visible and ScreenPosition send an args object out and
 * read back whatever listeners wrote into its Value. Input from the physical side arrives at
 * EventReceiver, which sorts it by argument type into handlers that update local state and raise
 * the public events. InitializeControl asks the control factory for the physical side and, for
 * top-level controls, connects LogicChanged and BaseControlEvent in both directions.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Physical;
using Autodesk.Pelvotor.Gui.Events;

namespace Autodesk.Pelvotor.Gui.Logic
{

    /// <summary>
    /// The constructor is protected and empty, so every default comes from the field initializers
    /// at the end of the class. Subclasses adjust behavior mainly by overriding the virtual
    /// members.
    /// </summary>
    public abstract class LogControl : ILogicalControl, IHelp, IContextMenu, IControlCreator
    {
        public ILogicalComposite ParentControl { get => m_parent_control; set => m_parent_control = value; }

        public IPhysicalControl PhysicalControl { get => m_physical_control; set => m_physical_control = value; }

        /// <summary>
        /// When no name is set, the first read generates a GUID string and keeps it. Assigning null
        /// or empty makes the next read generate a new one. Once ParentControl is set, assigning a
        /// name throws a plain Exception.
        /// </summary>
        public virtual string Name 
        { 
            get 
            { 
                if (string.IsNullOrEmpty(m_name)) 
                    m_name = Guid.NewGuid().ToString();
                return m_name; 
            } 
            set 
            { 
                if (m_parent_control != null) 
                    throw new Exception("Attempt to set name of a control with a parent.");
                m_name = value;
            } 
        }

        /// <summary>
        /// Checks argument types in a fixed order and returns after the first match for mouse, key,
        /// focus, size, location and help arguments. HandleDestroyedArgs does not return, so the
        /// same object is still tested as LogicalControlArgs. A null argument throws
        /// ArgumentNullException, and an unrecognised type is ignored.
        /// </summary>
        public virtual void EventReceiver(object sender, EventArgs e)
        {
            if (e == null)  throw new ArgumentNullException("e");

            NWMouseArgs mouse_args = e as NWMouseArgs;
            if (mouse_args != null) { OnMouseEvent(mouse_args); return; }

            NWKeyArgs key_args = e as NWKeyArgs;
            if (key_args != null) { OnKeyEvent(key_args); return; }

            NWFocusArgs focus_args = e as NWFocusArgs;
            if (focus_args != null) { SetFocus(focus_args.Focus); return; }

            SizeChangedEventArgs size_args = e as SizeChangedEventArgs;
            if (size_args != null) { OnSizeChanged(size_args); return; }

            LocationChangedEventArgs location_args = e as LocationChangedEventArgs;
            if (location_args != null) { OnLocationChanged(location_args); return; }

            HelpRequestArgs help_args = e as HelpRequestArgs;
            if (help_args != null) { ShowHelp(); return; }

            if (e is HandleDestroyedArgs destroyed_args) OnHandleDestroyed(destroyed_args);

            if (e is LogicalControlArgs logical_args)
            {
                switch (logical_args.Type)
                {
                    // Goes through the AutoSize setter, which raises LogicChanged only when the
                    // value differs. An incoming value equal to the current one therefore sends
                    // nothing back.
                    case LogicalControlArgs.EventType.AutoSize: AutoSize = (bool)(logical_args.Value); break;
                    case LogicalControlArgs.EventType.BalloonLinkClicked: 
                        OnBalloonLinkClicked(e);  
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Raises LogicChanged synchronously. With no subscriber, the queries built on it, Visible
        /// and ScreenPosition, get back the value they started with.
        /// </summary>
        public void OnLogicChanged(object sender, EventArgs e) { if (LogicChanged != null) LogicChanged(sender, e); }

        /// <summary>
        /// Like Cursor, AutoSize and Size, this raises LogicChanged only on an actual change, so
        /// assigning the same value again stays silent.
        /// </summary>
        public virtual bool Enabled 
        { 
            get => m_enabled; 
            set 
            { 
                if (m_enabled != value) 
                { 
                    m_enabled = value; 
                    OnLogicChanged(this, new LogicalControlArgs(LogicalControlArgs.EventType.Enabled, value)); 
                } 
            } 
        }

        /// <summary>
        /// Stores the flag, then sets Visible to its inverse. The Visible setter may overwrite
        /// m_hidden again with the state it reads back after the change.
        /// </summary>
        public bool Hidden { get => m_hidden; set { m_hidden = value; Visible = !m_hidden; } }

        public virtual bool Visible 
        { 
            // Visibility is not stored here. A GetVisible query starting at false is sent through
            // LogicChanged, and whatever Value the listeners leave is returned, so without a
            // listener this reports false.
            get 
            { 
                bool vis = false;
                LogicalControlArgs e = new LogicalControlArgs(LogicalControlArgs.EventType.GetVisible, vis);
                OnLogicChanged(this, e);
                vis = (bool)e.Value;
                return vis;
            }
            set
            {
                // The comparison itself issues a GetVisible query. After SetVisible is sent,
                // m_hidden is refreshed from a second query, but only when a physical control is
                // attached.
                if (Visible != value)
                {
                    OnLogicChanged(this, new LogicalControlArgs(LogicalControlArgs.EventType.SetVisible, value));
                    if (PhysicalControl != null)
                        m_hidden = !Visible;
                }
            }
        }

        public virtual CursorStyle Cursor 
        { 
            get => m_cursor; 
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
        /// Unlike the other setters, this raises no LogicChanged, so a change is seen only by code
        /// that reads the property.
        /// </summary>
        public virtual bool ExternalSpacing 
        { 
            get => m_external_spacing; 
            set { if (m_external_spacing != value) m_external_spacing = value; } 
        }

        /// <summary>
        /// SuspendLayout and ResumeLayout only send events with a null value. Nothing here counts
        /// nesting or checks that the calls are paired.
        /// </summary>
        public void SuspendLayout()
        {
            OnLogicChanged(this, new LogicalControlArgs(LogicalControlArgs.EventType.SuspendLayout, null));
        }

        public void ResumeLayout()
        {
            OnLogicChanged(this, new LogicalControlArgs(LogicalControlArgs.EventType.ResumeLayout, null));
        }

        public virtual bool AutoSize 
        { 
            get => m_autosize; 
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
        /// Holds (-1, -1) until a size is assigned or reported through OnSizeChanged. Until then
        /// Rect is a rectangle at Location (0, 0) with width and height -1.
        /// </summary>
        public virtual Size Size
        {
            get => m_size;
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
        /// The setter is private. Location changes only in OnLocationChanged when a
        /// LocationChangedEventArgs arrives, and no LogicChanged is raised for it.
        /// </summary>
        public virtual Point Location { get => m_location; private set => m_location = value; }

        /// <summary>
        /// Uses the same query pattern as Visible: it starts from Point.Empty and returns the Value
        /// listeners wrote, so with no listener the result is (0, 0).
        /// </summary>
        public virtual Point ScreenPosition
        {
            get
            {
                Point screen_pos = Point.Empty;
                LogicalControlArgs e = new LogicalControlArgs(LogicalControlArgs.EventType.GetScreenPosition, screen_pos);
                OnLogicChanged(this, e);
                return (Point)(e.Value);
            }
        }

        public virtual Rectangle Rect { get => new Rectangle(Location, Size); }

        /// <summary>
        /// Raises LogicChanged on every assignment, even when the text is unchanged.
        /// </summary>
        public string ToolTip 
        { 
            get => m_tooltip; 
            set
            {
                m_tooltip = value;
                OnLogicChanged(this, new LogicalControlArgs(LogicalControlArgs.EventType.ToolTip, m_tooltip));
            }
        }

        public virtual string ErrorText 
        { 
            get => m_error_text; 
            set 
            { 
                // string.Equals compares by value and accepts nulls, so switching between null and
                // an empty string still counts as a change.
                if (!string.Equals(m_error_text, value)) 
                {
                    m_error_text = value; 
                    OnLogicChanged(this, new LogicalControlArgs(LogicalControlArgs.EventType.ErrorText, m_error_text)); 
                } 
            } 
        }

        public virtual bool ShowError 
        { 
            get => m_show_error; 
            set 
            { 
                if (m_show_error != value)
                {
                    m_show_error = value;
                    OnLogicChanged(this, new LogicalControlArgs(LogicalControlArgs.EventType.ShowError, m_show_error));
                    // Whenever the flag changes, the parent composite is asked to
                    // RefreshLayout(true). A control without a parent only notifies.
                    if (ParentControl != null) 
                        ParentControl.RefreshLayout(true);
                }
            } 
        }

        /// <summary>
        /// The balloon is positioned at the control's local Location, not its ScreenPosition. The
        /// payload travels as the Value of a ShowBalloon event.
        /// </summary>
        public void ShowBalloon (string msg, string linkText, string caption, Image icon, int duration)
        {
            BalloonArgs args = new BalloonArgs(msg, linkText, caption, icon, duration, m_location);
            OnLogicChanged(this, new LogicalControlArgs(LogicalControlArgs.EventType.ShowBalloon, args));
        }

        public void HideBalloon()
        {
            OnLogicChanged(this, new LogicalControlArgs(LogicalControlArgs.EventType.HideBalloon, null));
        }

        /// <summary>
        /// BalloonArgs is a struct, so storing it as an event Value boxes a copy. Changes made to
        /// the local variable after sending do not reach the receiver.
        /// </summary>
        public struct BalloonArgs
        {
            private Image m_icon;
            private string m_msg;
            private string m_link_text;
            private string m_caption;
            private int m_duration;
            private Point m_location;

            public BalloonArgs(string msg, string linkText, string caption, Image icon, int duration, Point location)
            {
                m_msg = msg;
                m_caption = caption;
                m_icon = icon;
                m_duration = duration;
                m_location = location;
                m_link_text = linkText;
            }

            public Image Icon { get => m_icon; set => m_icon = value; }

            public string Message { get => m_msg; set => m_msg = value; }
            public string LinkText { get => m_link_text; set => m_link_text = value; }

            public string Caption { get => m_caption; set => m_caption = value; }

            public int Duration { get => m_duration; set => m_duration = value; }

            public Point Position { get => m_location; set => m_location = value; }
        }


        public IPopupMenu ContextMenu { get => m_context_menu; set => m_context_menu = value; }

        /// <summary>
        /// Uses this control's own menu when one is set, otherwise hands the request to the parent.
        /// When neither exists, nothing is shown.
        /// </summary>
        public virtual void ShowContextMenu(Point pos)
        {
            if (ContextMenu != null)
                ContextMenu.ShowPopupMenu(pos, string.Empty);
            else if (ParentControl != null)
                ParentControl.ShowContextMenu(pos);
        }

        public virtual bool HasFocus() { return m_focus; }

        /// <summary>
        /// Only requests focus, by sending NWFocusArgs(true) out. m_focus and FocusChanged change
        /// only when a focus argument comes back through EventReceiver to the protected overload.
        /// </summary>
        public virtual void SetFocus() { OnLogicChanged(this, new NWFocusArgs(true)); }

        /// <summary>
        /// Raises FocusChanged only on a real transition, so repeated reports of the same focus
        /// state are ignored.
        /// </summary>
        protected void SetFocus(bool hasFocus) 
        { 
            if (m_focus != hasFocus) 
            { 
                m_focus = hasFocus;
                if (null != FocusChanged) FocusChanged(this, new EventArgs());
            }
        }

        public void Refresh()
        {
            OnLogicChanged(this, new LogicalControlArgs(LogicalControlArgs.EventType.Refresh, null));
        }

        /// <summary>
        /// The dialog is created on the first call and cached in m_dlg, which GetDialog shares.
        /// Later calls reuse it, so their buttonCombi and caption arguments have no effect.
        /// </summary>
        public NWDialogResult ShowDialog(DialogButtons buttonCombi, string caption)
        {
            if (m_dlg == null) m_dlg = new LogDialog(this, buttonCombi, caption);
            return m_dlg.ShowModal();
        }

        public virtual NWDialogResult ShowDialog(DialogButtons buttonCombi)
        {
            return ShowDialog(buttonCombi, this.Name);
        }
        public LogDialog GetDialog(DialogButtons buttonCombi)
        {
            if (m_dlg == null) m_dlg = new LogDialog(this, buttonCombi, this.Name);
            return m_dlg; 
        }

        #region IHelp
        /// <summary>
        /// A null or empty value here falls back to the parent's HelpFile. When the parent is a
        /// LogControl this recurses, so the nearest ancestor with a value wins. A root with no
        /// value yields string.Empty.
        /// </summary>
        public virtual string HelpFile
        {
            get
            {
                if (string.IsNullOrEmpty(m_help_file))
                {
                    if (ParentControl != null)
                        return ParentControl.HelpFile;
                    else
                        return string.Empty;
                }
                else
                    return m_help_file;
            }
            set => m_help_file = value;
        }

        /// <summary>
        /// Resolved the same way as HelpFile but independently, so the file and the ID can come
        /// from different ancestors.
        /// </summary>
        public virtual string HelpID
        {
            get
            {
                if (string.IsNullOrEmpty(m_help_id))
                {
                    if (ParentControl != null)
                        return ParentControl.HelpID;
                    else
                        return string.Empty;
                }
                else
                    return m_help_id;
            }
            set => m_help_id = value;
        }

        /// <summary>
        /// Standard help is shown only when no OverrideHelpEvent handler marked the request
        /// handled.
        /// </summary>
        public virtual void ShowHelp()
        {
            if (!OverrideHelp())
            {
                NWHelp.ShowHelp(this);
            }
        }

        public bool TryShowHelpForHighlight()
        {
            return false;
        }

        public bool TryShowHelpAtScreenPoint(Point screenPos)
        {
            return false;
        }

        /// <summary>
        /// Every handler receives the same args object, so any one of them setting Handled
        /// suppresses the default help.
        /// </summary>
        protected virtual bool OverrideHelp()
        {
            OverrideHelpArgs args = new OverrideHelpArgs();
            if (OverrideHelpEvent != null)
                OverrideHelpEvent(this, args);
            return args.Handled;
        }

        #endregion IHelp

        /// <summary>
        /// Raises KeyDown or KeyUp for those two types only. It then forwards the same args over
        /// LogicChanged for every key event, including other types.
        /// </summary>
        public void OnKeyEvent(NWKeyArgs e)
        {
            switch (e.Type)
            {
                case NWKeyArgs.EventType.KeyDown:
                    if (this.KeyDown != null)
                    {
                        this.KeyDown(this, e);
                    }
                    break;
                case NWKeyArgs.EventType.KeyUp:
                    if (this.KeyUp != null)
                    {
                        this.KeyUp(this, e);
                    }
                    break;
            }

            OnLogicChanged(this, e);
        }

        /// <summary>
        /// ErrorText is set first so that the ShowError setter, which may refresh the parent
        /// layout, acts on the new text. An empty message hides the error and a non-empty one shows
        /// it.
        /// </summary>
        public void DisplayError(string userMessage)
        {
            this.ErrorText = userMessage;
            this.ShowError = !string.IsNullOrEmpty(this.ErrorText);
        }

        public void OnMouseEvent(NWMouseArgs e)
        {
            switch (e.Type)
            {
                case NWMouseArgs.EventType.ButtonDown:
                    if (this.MouseDown != null)
                    {
                        this.MouseDown(this, e);
                    }
                    break;
                case NWMouseArgs.EventType.ButtonUp:
                    if (this.MouseUp != null)
                    {
                        this.MouseUp(this, e);
                    }

                    // A right-button release opens the context menu at the event's screen
                    // position, after the MouseUp handlers have run.
                    if (e.Button == NWMouseButton.Right)
                    {
                        this.ShowContextMenu(e.ScreenPosition);
                    }
                    break;
                case NWMouseArgs.EventType.Click:
                    if (this.MouseClick != null)
                    {
                        this.MouseClick(this, e);
                    }
                    break;
                case NWMouseArgs.EventType.DblClick:
                    if (this.MouseDoubleClick != null)
                    {
                        this.MouseDoubleClick(this, e);
                    }
                    break;
                case NWMouseArgs.EventType.Enter:
                    if (this.MouseEnter != null)
                    {
                        this.MouseEnter(this, e);
                    }
                    break;
                case NWMouseArgs.EventType.Hover:
                    if (this.MouseHover != null)
                    {
                        this.MouseHover(this, e);
                    }
                    break;
                case NWMouseArgs.EventType.Leave:
                    if (this.MouseLeave != null)
                    {
                        this.MouseLeave(this, e);
                    }
                    break;
                case NWMouseArgs.EventType.Move:
                    if (this.MouseMove != null)
                    {
                        this.MouseMove(this, e);
                    }
                    break;
                case NWMouseArgs.EventType.Wheel:
                    if (this.MouseWheel != null)
                    {
                        this.MouseWheel(this, e);
                    }
                    break;
            }

            // Every mouse event, whether or not a handler was subscribed, is also passed on to the
            // physical side through LogicChanged.
            OnLogicChanged(this, e);
        }

        public void StreamDebugInfo()
        {

        }

        public event NWMouseArgs.Handler MouseDown;
        public event NWMouseArgs.Handler MouseUp;
        public event NWMouseArgs.Handler MouseClick;
        public event NWMouseArgs.Handler MouseDoubleClick;
        public event NWMouseArgs.Handler MouseEnter;
        public event NWMouseArgs.Handler MouseHover;
        public event NWMouseArgs.Handler MouseLeave;
        public event NWMouseArgs.Handler MouseMove;
        public event NWMouseArgs.Handler MouseWheel;
        public event NWKeyArgs.Handler KeyUp;
        public event NWKeyArgs.Handler KeyDown;
        public event EventHandler FocusChanged;

        /// <summary>
        /// Updates Size through its setter, which raises SetSize only if the reported size differs,
        /// then raises SizeChanged unconditionally.
        /// </summary>
        protected void OnSizeChanged(SizeChangedEventArgs e)
        {
            this.Size = e.Size;
            if (SizeChanged != null)
            {
                SizeChanged(this, new EventArgs());
            }
        }

        protected void OnLocationChanged(LocationChangedEventArgs e)
        {
            this.Location = e.LocalPos;
            if (Moved != null)
            {
                Moved(this, new EventArgs());
            }
        }

        protected void OnHandleDestroyed(HandleDestroyedArgs e)
        {
            if (HandleDestroyed != null)
            {
                HandleDestroyed(this, e);
            }
        }

        protected void OnBalloonLinkClicked(EventArgs e)
        {
            if (BalloonLinkClicked != null)
            {
                BalloonLinkClicked(this, e);
            }
        }

        public event EventHandler SizeChanged;
        public event EventHandler Moved;
        public event EventHandler HandleDestroyed;
        public event EventHandler BalloonLinkClicked;
        public event OverrideHelpHandler OverrideHelpEvent;
        public event EventHandler LogicChanged;


        /// <summary>
        /// Returns the underlying Windows Forms control only when the physical control is a
        /// PhysControl. Any other physical implementation, or none, gives null.
        /// </summary>
        public Control Control
        {
            get
            {
                if (this.PhysicalControl is PhysControl)
                {
                    return ((PhysControl)this.PhysicalControl).BaseCtrl;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Runs once. Initialized is set before the factory is called, so a second call, or a
        /// re-entrant call during creation, returns null instead of building another physical
        /// control.
        /// </summary>
        public virtual Control InitializeControl()
        {
            if (this.Initialized)
            {
                return null;
            }
            this.Initialized = true;

            ILogicalControl logical_control = this;
            IPhysicalControl physical_control = null;
            // The factory receives this control by ref and returns a physical control through an
            // out parameter. The block below checks the PhysicalControl property rather than that
            // local, so it runs only if the property is set when the factory returns.
            NWControlFactory.GetControlFactory().CreateControl(ref logical_control, out physical_control);
            if (this.PhysicalControl != null)
            {
                if (this.ParentControl == null)
                {
                    // only top level item need handle event map
                    logical_control.LogicChanged += new EventHandler(this.PhysicalControl.EventReceiver);
                    this.PhysicalControl.BaseControlEvent += new BaseControlEventHandler(logical_control.EventReceiver);
                }

                // For auto-sizing controls, the minimum size is pinned to PreferredSize and the
                // control is resized to it. If PreferredSize is empty, the current size becomes
                // the minimum instead.
                if (this.Control != null && this.Control.AutoSize)
                {
                    if (this.Control.PreferredSize != Size.Empty)
                    {
                        this.Control.MinimumSize = this.Control.PreferredSize;
                        this.Control.Size = this.Control.MinimumSize;
                    }
                    else
                    {
                        this.Control.MinimumSize = this.Control.Size;
                    }
                }

            }
            return this.Control;
        }

        public bool Initialized { get => m_initialized; protected set => m_initialized = value; }

        protected LogControl() { }

        protected IPhysicalControl m_physical_control = null;
        private ILogicalComposite m_parent_control = null;
        private string m_name = string.Empty;
        private string m_tooltip = string.Empty;
        private string m_error_text = null;
        private bool m_enabled = true;
        private bool m_show_error = false;
        private bool m_hidden = false;
        private bool m_focus = false;
        private bool m_autosize = true;
        private bool m_external_spacing = true;
        private Size m_size = new Size(-1, -1);
        private Point m_location = new Point(0, 0);
        private CursorStyle m_cursor;
        private IPopupMenu m_context_menu = null;
        /// <summary>
        /// Shared by ShowDialog and GetDialog; once created, it is never replaced.
        /// </summary>
        private LogDialog m_dlg = null;

        private bool m_initialized;

        private string m_help_file;
        private string m_help_id;

        /// <see cref="Autodesk.Pelvotor.Gui.Interface.IControlCreator.Activate"/>

        public void Activate(bool isActive) { }
    }

}
