/*
 * Wraps a library docking panel so the rest of the GUI can treat it as a dock window. It hosts one
 * content control inside the panel's inner container, maps the application's dock positions and
 * tri-state flags onto the library's own enums, and raises its own closed, autohide, mouse and
 * help events. Content is created lazily: the first time Closed is set to false, the
 * IControlCreator builds the control, AddControls sizes the panel around it, and
 * RestoreInternalLayout reapplies any saved child layouts. CreateLayout walks the control tree the
 * other way to capture size, position and child layouts for saving. Some state is static and
 * shared by every instance: the active window, the smallest default dock size seen, and the
 * toolbar colours, whose change event restyles every panel in toolbar style.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Janus.Windows.UI.Dock;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Layout;
using Autodesk.Pelvotor.Gui.Dock;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.WinformsWrappers;
using Janus.Windows.Common;
using PelvoTor.clr;

namespace Autodesk.Pelvotor.Gui.ToolkitWrappers
{
	using LcUResource = PelvoTor.clr.LcUResource;
	/// <summary> Implementation of the IDockWindow interface </summary>
    public class NWDockWindow : UIPanel, IDockWindow, IDock, IHelp
    {
        #region construction and destruction

        /// <summary>
        /// Delegates to the Guid constructor with a freshly generated Guid, so a window built
        /// without arguments still gets an Id, and through the Id setter a matching Name.
        /// </summary>
        public NWDockWindow() :
            this(Guid.NewGuid())
        {
            // this call has the sole purpose of making sure that all serialiseable NWDialog windows have an ID (the previous default)
        }

        /// <summary>
        /// Builds a panel with no caption text; Init does the font, Id and inner-container setup
        /// that every constructor shares.
        /// </summary>
        public NWDockWindow(Guid panelID)
        {
            Init(panelID);
        }

        public NWDockWindow(string text, Guid panelID) :
            base(text)
        {
            Init(panelID);
        }

        /// <summary>
        /// Init must run first here, because the AutoScroll setter only acts once InnerContainer
        /// has been assigned.
        /// </summary>
        public NWDockWindow(string text, Guid panelID, bool limitSize, bool autoScroll) :
            base(text)
        {
            Init(panelID);
            LimitSize = limitSize;
            // This relies on the InnerContainer that Init installed; while InnerContainer is null
            // the setter does nothing and the value is lost.
            AutoScroll = autoScroll;
        }

        /// <summary>
        /// A single tooltip object per window is reused, so HideTooltip closes whatever ShowTooltip
        /// last displayed.
        /// </summary>
        JanusSuperTip m_tip = new JanusSuperTip();

        /// <summary>
        /// Shows plain text at the given point; the initial delay is reapplied from the shared
        /// tooltip constant on every call.
        /// </summary>
        public void ShowTooltip(string tip, Point position)
        {
            SuperTipSettings settings = new SuperTipSettings();
            settings.Text = tip;
            m_tip.InitialDelay = TooltipConstants.TOOLTIP_DELAY;
            m_tip.Show(settings, position);
        }

        public void HideTooltip()
        {
            m_tip.HideActiveToolTip();
        }

        /// <summary>
        /// Shared setup for every constructor. It subscribes to dialog font changes (Dispose
        /// removes that handler), then sets the Id, turns the title bar on and installs a new inner
        /// container, all between BeginInit/EndInit and with layout suspended.
        /// </summary>
        void Init(Guid panelID)
        {
            Font = DisplaySettings.DialogFont;
            // FontChanged is static, so it keeps a reference to this window until Dispose
            // unsubscribes the handler.
            DisplaySettings.FontChanged += new EventHandler(OnDialogFontChanged);

            UIPanelInnerContainer panelContainer = new UIPanelInnerContainer();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            SuspendLayout();
            panelContainer.SuspendLayout();
            {
                // Goes through the Id override below, so Name also becomes the Guid's text form.
                Id = panelID; // needed for layout serialization

                DisplayTitleBar = TriStateBool.True;
            }

            // The content control goes into this container; AddControls, ClientRectangle,
            // AutoScroll and layout capture and restore all work through it.
            InnerContainer = panelContainer;
            {
                panelContainer.Name = "PanelContainer";
                panelContainer.TabIndex = 0;
            }

            // Both ResumeLayout calls pass false, so no layout pass is forced here; it happens on
            // the next normal layout.
            panelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// The floating window exists only while the panel is undocked, hence the null check; when
        /// present, it is kept on the same dialog font as the panel.
        /// </summary>
        void OnDialogFontChanged(object sender, EventArgs e)
        {
            Font = DisplaySettings.DialogFont;
            if (FloatingWindow != null)
            {
                FloatingWindow.Font = DisplaySettings.DialogFont;
            }
        }

        /// <summary>
        /// Setting the Id also sets Name to the Guid's string form, so a control-name lookup can
        /// find the panel by its Id; reading it returns the base value.
        /// </summary>
        public virtual Guid Id
        {
            set
            {
                base.Id = value;
                base.Name = value.ToString();
            }

            get
            {
                return base.Id;
            }
        }


		/// <summary>
		/// On disposal, detaches from the static events so their delegate lists stop holding this
		/// panel.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (disposing)
			{
				DisplaySettings.FontChanged -= new EventHandler(OnDialogFontChanged);

				// The toolbar colour handler is attached only while ToolbarStyle is true, so it is
				// removed under the same condition.
				if (ToolbarStyle == true)
				{
					ToolbarColorChanged -= new EventHandler(OnToolbarColorChanged);
				}
			}
			base.Dispose (disposing);
		}
		#endregion

		/// <summary> Contents </summary>
		public IControlCreator Contents
		{
			set
			{
				m_contents = value;
			}

			get
			{
				return m_contents;
			}
		}

        /// <summary>
        /// Creator for the content control; Closed calls it only on the first un-close, and only
        /// when it is non-null.
        /// </summary>
        IControlCreator m_contents = null;

        /// <summary>
        /// The panel that last went through Activate; it is shared by all instances and is what
        /// Active compares against.
        /// </summary>
        private static NWDockWindow f_active_wnd = null;
        /// <summary>
        /// Smallest width or height passed to any instance's DefaultSize, starting at 30;
        /// DefaultSize only ever lowers it.
        /// </summary>
        private static int f_min_docksize = 30;

        #region IDockWindow Members
        public override PanelDockState DockState
        {
            get
            {
                return base.DockState;
            }
            set
            {
                base.DockState = value;
            }
        }

        PanelGroupStyle m_currentGroupType;
        internal PanelGroupStyle CurrentGroupStyle
        {
            set
            {
                m_currentGroupType = value;
            }
            get
            {
                return m_currentGroupType;
            }
        }

        /// <summary>
        /// Saved child layouts that RestoreInternalLayout reapplies; while it is null, restoring
        /// does nothing.
        /// </summary>
        IInternalLayout m_saved_layout = null;
        /// <summary>
        /// Saves the controls layout.
        /// </summary>
        public IInternalLayout SavedLayout
        {
            set
            {
                m_saved_layout = value;
            }
            get
            {
                return m_saved_layout;
            }
        }

        /// <summary>
        /// Snapshots size, location, floating geometry, closed and autohide state, plus every child
        /// layout. The position is recorded as Floating unless the panel is Docked. For example, a
        /// panel docked on the left records the bridge's mapping of its DockStyle, while any other
        /// dock state records Floating.
        /// </summary>
        public NWDockWindowLayout CreateLayout()
        {
            NWDockWindowLayout layout = new NWDockWindowLayout(this);

            layout.Size = this.Size;
            layout.Location = this.Location;
            layout.FloatingSize = this.FloatingSize;
            layout.FloatingLocation = this.FloatingLocation;

            layout.DockPosition = DockPosition.Floating;
            if (this.DockState == PanelDockState.Docked)
            {
                layout.DockPosition = ToolkitBridge.GetPanelDockPos(this.DockStyle);
            }

            layout.Closed = this.Closed;
            layout.AutoHide = this.AutoHide;

            // Collects layouts from every descendant of the inner container, not just from its
            // direct children.
            AddChildLayouts(this.InnerContainer, layout);

            return layout;
        }

        /// <summary>
        /// Walks the tree depth first, in Controls order. A control that implements
        /// ISerialiseLayout contributes its layout only when GetLayout returns non-null. Its own
        /// children are still visited afterwards, so nested serialisable controls each add a
        /// separate entry, parent before child.
        /// </summary>
        public void AddChildLayouts(Control parent, NWDockWindowLayout layout)
        {
            foreach (Control childControl in parent.Controls)
            {
                ISerialiseLayout serial = childControl as ISerialiseLayout;
                if (serial != null)
                {
                    NWDialogControlLayout childLayout = serial.GetLayout();
                    if (childLayout != null)
                    {
                        layout.AddLayout(childLayout);
                    }
                }
                // Recursion happens for every child, whether or not it implements
                // ISerialiseLayout, so serialisable controls inside plain containers are still
                // found.
                AddChildLayouts(childControl, layout);
            }
        }

        /// <summary>
        /// Matches each saved child layout to a control by searching the whole subtree of the inner
        /// container for a control whose Name equals the layout's LayoutId, then hands that layout
        /// to the control's SetLayout.
        /// </summary>
        public void RestoreInternalLayout()
        {
            if (m_saved_layout == null)
            {
                return;
            }

            // HACK: Somewhere along the void the hierarchy of nested containers is getting lost, and
            // we can't find the controls  which are registered for their layouts.  The dire consequences
            // are that the autohide windows end up right in the upper left hand corner of the window.
            InnerContainer.Size = ClientSize - NWForm.FormBorderSize;

            // The order of ChildLayouts matters: layouts before a missing control are applied and
            // those after it are not.
            foreach (NWDialogControlLayout childLayout in m_saved_layout.ChildLayouts)
            {
                Control[] child = InnerContainer.Controls.Find(childLayout.LayoutId, true);
                if (child.Length == 0)
                {
                    // A control that cannot be found stops the whole loop, so the remaining
                    // layouts are left unapplied.
                    return; // problems with this one, may as well bail completely
                }
                // Find can return several controls with the same name; only the first is used. If
                // that control does not implement ISerialiseLayout, its layout is skipped and the
                // loop continues.
                ISerialiseLayout serial = child[0] as ISerialiseLayout;
                if (serial != null)
                {
                    serial.SetLayout(childLayout);
                }
            }
        }

        /// <summary>
        /// Reports Floating whenever the dock state is Floating, and otherwise maps DockStyle
        /// through the bridge. Setting Floating undocks the panel; any other value becomes a
        /// DockStyle.
        /// </summary>
        public DockPosition Dock
        { 
            get
            {
                if (DockState == PanelDockState.Floating)
                {
                    return DockPosition.Floating;
                }
                return ToolkitBridge.GetPanelDockPos(DockStyle);
            }
            set
            {
                if (value == DockPosition.Floating)
                {
                    UndockPanel();
                }
                else
                {
                    DockStyle = ToolkitBridge.GetPanelDockStyle(value);
                }
            }
        }
        IDockGroup m_dockGroup = null;
        public IDockGroup DockGroup
        {
            set
            {
                m_dockGroup = value;
            }
            get
            {
                return m_dockGroup;
            }
        }

        bool m_limitSize = false;
        public bool LimitSize
        {
            get
            {
                return m_limitSize;
            }
            set
            {
                m_limitSize = value;
            }
        }

        DockPosition m_disableDocking;
        public DockPosition DisableDocking
        {
            set
            {
                m_disableDocking = value;
            }
            get
            {
                return m_disableDocking;
            }
        }

        /// <summary>
        /// Maps onto the three-state AutoHideButtonVisible property. The setter only ever writes
        /// True or False. The getter resolves Default from the panel manager's default settings, or
        /// returns true when there is no panel manager.
        /// </summary>
        public bool CanAutoHide
        {
            set
            {
                if (value == true)
                {
                    AutoHideButtonVisible = Janus.Windows.UI.InheritableBoolean.True;
                }
                else
                {
                    AutoHideButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
                }
            }
            get
            {
                if (AutoHideButtonVisible == Janus.Windows.UI.InheritableBoolean.True)
                {
                    return true;
                }
                else if (AutoHideButtonVisible == Janus.Windows.UI.InheritableBoolean.False)
                {
                    return false;
                }
                else if (PanelManager == null)
                {
                    return true;
                }
                return PanelManager.DefaultPanelSettings.AutoHideButtonVisible;
            }
        }

        /// <summary>
        /// Holds the content control's size as it was added. It sets the autoscroll minimum and is
        /// the base for the toolbar sizes.
        /// </summary>
        Size m_preferredClientSize = Size.Empty; // set when controls are added, and used for autoscroll
        protected Size PreferredClientSize
        {
            get
            {
                return m_preferredClientSize;
            }
            // Pushes the value into AutoScrollMinSize only while scrolling is on. The AutoScroll
            // setter copies it in when scrolling is turned on later, so either order ends with the
            // same minimum.
            set
            {
                m_preferredClientSize = value;
                if (AutoScroll == true)
                {
                    InnerContainer.AutoScrollMinSize = PreferredClientSize;
                }
            }
        }

        /// <summary>
        /// Specifies whether the dockable panel can have a vertical scroll bar
        /// </summary>
        public bool AutoScroll
        {
            // Does nothing before InnerContainer exists. Turning scrolling on also applies the
            // current PreferredClientSize as the scroll minimum.
            set
            {
                if (InnerContainer != null)
                {
                    InnerContainer.AutoScroll = value;
                    if (value == true) // Getting the preferred size correct is a bit of a lucky dip
                    {
                        InnerContainer.AutoScrollMinSize = PreferredClientSize;
                    }
                }
            }

            get
            {
                // Reads as false while there is no inner container.
                return InnerContainer != null && InnerContainer.AutoScroll;
            }
        }

        public bool Active
        {
            get
            { 
                return f_active_wnd == this; 
            }
        }

        /// <summary>
        /// The setter is protected and ignores anything that is not an NWDockWindow, null included,
        /// so the active window cannot be cleared through it.
        /// </summary>
        public static IDockWindow ActiveWindow
        {
            protected set
            {
                NWDockWindow combridge = value as NWDockWindow;
                if (combridge != null)
                {
                    f_active_wnd = combridge;
                }
            }
            get
            {
                return f_active_wnd;
            }
        }

        /// <summary>
        /// base.Activate runs and the shared active window is updated only when a different panel
        /// becomes active. Select always runs, so focus is given even to a panel that is already
        /// active.
        /// </summary>
        public override void Activate()
        {
            // only do fiddly SetActive operations if things have changed
            if (ActiveWindow != this)
            {
                base.Activate();
                ActiveWindow = this;
            }
            Select();
        }

        bool m_firstShow = true;
        Size m_defaultSize = Size.Empty;

        /// <summary>
        /// Also lowers the shared MinDockSize to the smaller dimension. For example, with the
        /// minimum at 30, a default size of 200x24 lowers it to 24, and a later 20x300 lowers it to
        /// 20.
        /// </summary>
        public Size DefaultSize
        {
            get
            {
                return m_defaultSize;
            }
            set
            {
                m_defaultSize = value;
                if (m_defaultSize.Width < f_min_docksize)
                {
                    f_min_docksize = m_defaultSize.Width;
                }
                if (m_defaultSize.Height < f_min_docksize)
                {
                    f_min_docksize = m_defaultSize.Height;
                }
            }
        }

        public static int MinDockSize
        {
            get
            {
                return f_min_docksize;
            }
        }

        /// <summary>
        /// When true, AddControls keeps the panel's current size (taken from a restored layout) and
        /// fits the new control to the inner container instead of resizing the panel.
        /// </summary>
        protected bool m_loadFromLayout = false;
        public bool LoadedFromLayout
        {
            get
            {
                return m_loadFromLayout;
            }
            set
            {
                m_loadFromLayout = value;
            }
        }

        bool m_toolbar = false;
        /// <summary>
        /// Setting true attaches the static colour handler and applies the docked or floating
        /// toolbar look according to the current DockState. Setting false detaches the handler and
        /// restores the library defaults.
        /// </summary>
        public bool ToolbarStyle
        {
            set
            {
                m_toolbar = value;
                if (value == true)
                {
                    ToolbarColorChanged += new EventHandler(OnToolbarColorChanged);
                    if (DockState == PanelDockState.Docked)
                    {
                        SetToolbarDockStyle();
                    }
                    else
                    {
                        SetToolbarFloatStyle();
                    }
                }
                else
                {
                    ToolbarColorChanged -= new EventHandler(OnToolbarColorChanged);
                    UnsetToolbarStyle();
                }
            }
            get
            {
                return m_toolbar;
            }
        }

        /// <summary>
        /// Each TriStateBool value maps to the CaptionVisible value of the same name. A value
        /// outside the three cases leaves CaptionVisible unchanged, and the getter reports any
        /// unmatched state as Default.
        /// </summary>
        public TriStateBool DisplayTitleBar
        {
            set
            {
                switch(value)
                {
                    case TriStateBool.False:
                        CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
                        break;
                    case TriStateBool.True:
                        CaptionVisible = Janus.Windows.UI.InheritableBoolean.True;
                        break;
                    case TriStateBool.Default:
                        CaptionVisible = Janus.Windows.UI.InheritableBoolean.Default;
                        break;
                    default:
                        break;
                }
            }
            get
            {
                if (this.CaptionVisible == Janus.Windows.UI.InheritableBoolean.False)
                { 
                    return TriStateBool.False;
                }
                else if (this.CaptionVisible == Janus.Windows.UI.InheritableBoolean.True)
                {
                    return TriStateBool.True;
                }
                else if (this.CaptionVisible == Janus.Windows.UI.InheritableBoolean.Default)
                {
                    return TriStateBool.Default;
                }
                return TriStateBool.Default;
            }
        }

        /// <summary>
        /// Uses the same three-way mapping as DisplayTitleBar, applied to BorderPanel.
        /// </summary>
        public TriStateBool ShowBorder
        {
            set
            {
                switch(value)
                {
                    case TriStateBool.False:
                        BorderPanel = Janus.Windows.UI.InheritableBoolean.False;
                        break;
                    case TriStateBool.True:
                        BorderPanel = Janus.Windows.UI.InheritableBoolean.True;
                        break;
                    case TriStateBool.Default:
                        BorderPanel = Janus.Windows.UI.InheritableBoolean.Default;
                        break;
                    default:
                        break;
                }
            }
            get
            {
                if (this.BorderPanel == Janus.Windows.UI.InheritableBoolean.False)
                { 
                    return TriStateBool.False;
                }
                else if (this.BorderPanel == Janus.Windows.UI.InheritableBoolean.True)
                {
                    return TriStateBool.True;
                }
                else if (this.BorderPanel == Janus.Windows.UI.InheritableBoolean.Default)
                {
                    return TriStateBool.Default;
                }
                return TriStateBool.Default;
            }
        }

        /// <summary>
        /// Creates a dock group.
        /// </summary>
        public void CreateGroup(DockGroupType groupType, IDockWindow wnd)
        {
            NWDockWindow nwwnd = wnd as NWDockWindow;
            if (wnd == null)
            {
                return;
            }
            // Tile groups are built from the parent group when this panel already sits in a group
            // that is not itself a tile group (for example, a tab group), so that whole group is
            // tiled with wnd. Inside a tile group, or with no parent group, this panel itself is
            // used.
            UIPanelBase createpanel = this;
            
            if (ParentGroup != null &&  ParentGroup.GroupStyle != PanelGroupStyle.VerticalTiles &&
                ParentGroup.GroupStyle != PanelGroupStyle.HorizontalTiles)
            {
                createpanel = ParentGroup;
            }

            switch(groupType)
            {
                case DockGroupType.HorizontalTile:
                    createpanel.CreateGroup(PanelGroupStyle.HorizontalTiles, nwwnd);
                    break;
                case DockGroupType.VerticalTile:
                    createpanel.CreateGroup(PanelGroupStyle.VerticalTiles, nwwnd);
                    break;
                case DockGroupType.Tab:
                    // Tab groups always start from this panel, whatever createpanel was set to
                    // above.
                    base.CreateGroup(PanelGroupStyle.Tab, nwwnd);
                    break;
                default:
                    break;
            }
            return; 
        }

        /// <summary>
        /// Location is relative to the parent, so it is converted to screen coordinates; with no
        /// parent, Location is returned unchanged.
        /// </summary>
        public Point ScreenLocation
        {
            get
            {
                if (Parent == null)
                {
                    return Location;
                }
                else
                {
                    return Parent.PointToScreen(Location);
                }
            }
        }

        public Size ScreenSize
        {
            get
            {
                return Size;
            }
        }

        /// <summary>
        /// Reports the inner container's bounds in this panel's coordinates, which is the area the
        /// content control fills.
        /// </summary>
        public Rectangle ClientRectangle
        {
            get
            {
                return new Rectangle(InnerContainer.Location, InnerContainer.Size);
            }
        }


        #endregion

        #region IDockWindowBind virtual functions

        /// <summary>
        /// After the base handling, reopening the panel also activates it. Listeners are then told
        /// the new Closed state whether the panel opened or closed.
        /// </summary>
        protected override void OnClosedChanged()
        {
            base.OnClosedChanged();
            if (Closed == false)
            {
                Activate(); // displaying on-screen
            }
            if (m_close_arg_handler != null)
            {
                m_close_arg_handler(new DockWindowClosedArgs(this, Closed));
            }
        }

        /// <summary>
        /// Receives a panel-manager-wide event, so it forwards only events about this panel,
        /// passing along the current AutoHideActive.
        /// </summary>
        internal void OnAutohideActiveChanged(object sender, PanelActionEventArgs e)
		{
            if (e.Panel == this && m_autohideactive_arg_handler != null)
            {
                m_autohideactive_arg_handler(this, new DockWindowAutohideArgs(AutoHideActive));
            }
		}

        #endregion

        #region IDockWindowBind events

        #region event storage
        /// <summary>
        /// Backing delegates for the custom events below. Their add and remove accessors are marked
        /// Synchronized, which locks on this instance while a delegate is combined or removed.
        /// </summary>
        private DockWindowClosedArgs.Handler m_close_arg_handler = null;
        private DockWindowAutohideArgs.Handler m_autohideactive_arg_handler = null;
        private NWMouseArgs.Handler m_mousedown_handler = null;
        private NWMouseArgs.Handler m_mouseup_handler = null;
        private OverrideHelpHandler m_overridehelp_handler = null;
        #endregion
        /// <summary>Closed state changed </summary>
        public event DockWindowClosedArgs.Handler ClosedChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                m_close_arg_handler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_close_arg_handler -= value;
            }

        }
        /// <summary>Autohide state changed </summary>
        public event DockWindowAutohideArgs.Handler AutohideActiveChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                m_autohideactive_arg_handler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_autohideactive_arg_handler -= value;
            }

        }

        /// <summary>Mouse down event </summary>
        public event NWMouseArgs.Handler DockWndMouseDown
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                m_mousedown_handler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_mousedown_handler -= value;
            }

        }
        /// <summary>Mouse up event </summary>
        public event NWMouseArgs.Handler DockWndMouseUp
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                m_mouseup_handler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_mouseup_handler -= value;
            }
        }
        #endregion

        #region Event handling and control overrides
        /// <summary>
        /// Forwards mouse down as NWMouseArgs of type ButtonDown; the arguments are built only when
        /// a listener exists.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (m_mousedown_handler != null)
            {
                NWMouseArgs args = WinformsBridge.DefineMouseEvent(this, e);
                args.Type = NWMouseArgs.EventType.ButtonDown;
                m_mousedown_handler(this, args);
            }
        }

        /// <summary>
        /// Mouse up is not forwarded while the panel is Closed; otherwise it is forwarded like
        /// mouse down, with type ButtonUp.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (Closed == true)
            {
                return;
            }
            if (m_mouseup_handler != null)
            {
                NWMouseArgs args = WinformsBridge.DefineMouseEvent(this, e);
                args.Type = NWMouseArgs.EventType.ButtonUp;
                m_mouseup_handler(this, args);
            }

        }

        protected override void OnDockChanged(EventArgs e)
        {
            base.OnDockChanged(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
        }

        /// <summary>
        /// After docking, a toolbar-style panel switches to the flat docked look. OnUndockPanel
        /// below switches it to the floating look, keeping the style in step with the DockState
        /// that SetToolbarColors reads.
        /// </summary>
        protected override void OnDockPanel()
        {
            base.OnDockPanel();
            if (ToolbarStyle == true)
            {
                SetToolbarDockStyle();
            }
        }

        protected override void OnUndockPanel()
        {
            base.OnUndockPanel();
            if (ToolbarStyle == true)
            {
                SetToolbarFloatStyle();
            }
        }

        /// <summary>
        /// An autohide panel slides back only when focus has left the panel and all of its
        /// children; focus moving to a child control keeps it open.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            if (ContainsFocus == false)
            {
                AutoHideActive = false;
            }
        }

        #region RefreshOnDisplay system
        bool m_refresh = false;

        /// <summary>
        /// Records the control's size as the preferred client size and sets DefaultSize to that
        /// plus the form border. For example, a 300x200 control with a 10x30 border gives a
        /// DefaultSize of 310x230. A fresh panel is sized around the control; a panel loaded from a
        /// layout keeps its size. The control is then docked to Fill.
        /// </summary>
        public void AddControls(Control ctrl)
        {
            if (ctrl == null)
            {
                return;
            }
            SuspendLayout();
            InnerContainer.SuspendLayout();

            PreferredClientSize = ctrl.Size;
            DefaultSize = PreferredClientSize + NWForm.FormBorderSize;

            // A fresh panel gets its inner container, its outer size and its floating size from
            // the control. A panel restored from a layout instead shrinks or grows the control to
            // the existing container.
            if (LoadedFromLayout == false)
            {
                InnerContainer.Size = PreferredClientSize;
                Size = DefaultSize;
                FloatingSize = Size;
            }
            else
            {
                ctrl.Size = InnerContainer.Size;
            }

            InnerContainer.Controls.Add(ctrl);
            ctrl.Dock = System.Windows.Forms.DockStyle.Fill;

            InnerContainer.ResumeLayout(false);
            ResumeLayout(false);
        }

        public bool PerformRefresh
        {
            get
            {
                return m_refresh;
            }
            set
            {
                m_refresh = value;
            }
        }

        /// <summary>
        /// The first time the panel is opened with Contents set, the content control is built,
        /// added and given its saved layouts. m_firstShow is cleared even when InitializeControl
        /// returns null, so creation is attempted only once.
        /// </summary>
        public override bool Closed
        {
            get
            {
                return base.Closed;
            }
            set
            {
                base.Closed = value;
                if (value == false && m_firstShow == true && Contents != null)
                {
                    Control ctrl = Contents.InitializeControl();
                    if (ctrl != null)
                    {
                        AddControls(ctrl);
                        RestoreInternalLayout();
                    }
                    m_firstShow = false;
                }
                // A pending refresh widens the parent group, or the panel itself when it is not in
                // a group, by one pixel. It then reapplies the saved layouts and clears the flag,
                // so each request runs once on the next open.
                if (value == false && PerformRefresh == true)
                {
                    if (ParentGroup != null)
                    {
                        ParentGroup.Width = Width + 1;
                    }
                    else
                    {
                        Width = Width + 1;
                    }
                    RestoreInternalLayout();
                    PerformRefresh = false;
                }
            }
        }
        #endregion

        #region Toolbar handling
        /// <summary>
        /// Every toolbar-style panel subscribes to this static event, so one colour change restyles
        /// them all. Handlers receive a null sender. The accessors lock on the type, since they are
        /// static and Synchronized.
        /// </summary>
        static EventHandler m_toolbarColorChanged = null;
        protected static event EventHandler ToolbarColorChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                m_toolbarColorChanged += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_toolbarColorChanged -= value;
            }
        }

        void OnToolbarColorChanged(object sender, EventArgs e)
        {
            if (ToolbarStyle == true)
            {
                SetToolbarColors();
            }
        }

        /// <summary>
        /// Each toolbar colour setter raises the change event only when the value differs from the
        /// stored one; setting the same colour again raises nothing.
        /// </summary>
        static Color f_tbBackCol = Color.Empty;
        public static Color ToolbarColor
        {
            set
            {
                if (f_tbBackCol != value)
                {
                    f_tbBackCol = value;
                    if (m_toolbarColorChanged != null)
                    {
                        m_toolbarColorChanged(null, new EventArgs());
                    }
                }
            }

            get
            {
                return f_tbBackCol;
            }
        }

        static Color f_tbGradCol = Color.Empty;
        public static Color ToolbarGradientColor
        {
            set
            {
                if (f_tbGradCol != value)
                {
                    f_tbGradCol = value;
                    if (m_toolbarColorChanged != null)
                    {
                        m_toolbarColorChanged(null, new EventArgs());
                    }
                }
            }

            get
            {
                return f_tbGradCol;
            }
        }

        static Color f_tbFloatCaptionCol = Color.Empty;
        public static Color ToolbarFloatingCaptionColor
        {
            set
            {
                if (f_tbFloatCaptionCol != value)
                {
                    f_tbFloatCaptionCol = value;
                    if (m_toolbarColorChanged != null)
                    {
                        m_toolbarColorChanged(null, new EventArgs());
                    }
                }
            }

            get
            {
                return f_tbFloatCaptionCol;
            }
        }

        static Color f_tbFloatCol = Color.Empty;
        public static Color ToolbarFloatingColor
        {
            set
            {
                if (f_tbFloatCol != value)
                {
                    f_tbFloatCol = value;
                    if (m_toolbarColorChanged != null)
                    {
                        m_toolbarColorChanged(null, new EventArgs());
                    }
                }
            }

            get
            {
                return f_tbFloatCol;
            }
        }

        /// <summary>
        /// Applies the flat docked toolbar look: no borders and no autohide or close buttons, with
        /// an 8-pixel caption that shows the handle icon at the bottom right. The panel is then
        /// sized to the preferred client size plus the caption height, and MinimumSize is pinned to
        /// that size.
        /// </summary>
        public void SetToolbarDockStyle()
        {
            // Dock style is an old school flat look with a small help handle
            BorderPanel = Janus.Windows.UI.InheritableBoolean.False;
            BorderCaption = Janus.Windows.UI.InheritableBoolean.False;
            AutoHideButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            CaptionHeight = 8;
            CaptionDisplayMode = PanelCaptionDisplayMode.ImageAndText;
            CaptionStyle = PanelCaptionStyle.Dark;

            SetToolbarColors();
            CaptionFormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Vertical;
            CaptionFormatStyle.BlendGradient = (float)0.0;
            InnerContainerFormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Vertical;

            string icon = "ToolbarHandle.ico";
            string found_icon = string.Empty;
            // When the icon file is not found, the miss is logged and the panel keeps its current
            // icon.
            if (LcUResource.FindDataFile(DisplaySettings.ImageSubDir, icon, out found_icon, 60))
            {
                Icon = new Icon(found_icon);
            }
            else
            {
                DisplaySettings.LogMissingImage(DisplaySettings.ImageSubDir + "\\" + icon);
            }
            ImageAlignment = PanelImageAlignment.BottomRight;

            ActiveCaptionMode = Janus.Windows.UI.Dock.ActiveCaptionMode.CaptionColorSchemePerGroup;

            // resize for current toolbar contents
            Size = this.CalculateSize(m_preferredClientSize) + new Size(0, CaptionHeight);
            MinimumSize = Size;
        }

        /// <summary>
        /// Applies the floating toolbar look: a border, a close button, the system tool-window
        /// caption height and an image-only caption. FloatingSize becomes the preferred client size
        /// plus the caption height, and the minimum size is pinned to it.
        /// </summary>
        public void SetToolbarFloatStyle()
        {
            // Float needs to look like an array of small buttons on the desktop
            BorderPanel = Janus.Windows.UI.InheritableBoolean.True;
            BorderCaption = Janus.Windows.UI.InheritableBoolean.False;
            CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.True;
            CaptionHeight = SystemInformation.ToolWindowCaptionHeight;
            CaptionDisplayMode = PanelCaptionDisplayMode.ImageOnly;

            SetToolbarColors();

            ActiveCaptionMode = Janus.Windows.UI.Dock.ActiveCaptionMode.CaptionColorSchemePerGroup;
            FloatingSize = this.CalculateSize(PreferredClientSize) + new Size(0, CaptionHeight);
            MinimumSize = FloatingSize;
        }

        /// <summary>
        /// Docked panels use the toolbar colour with its gradient partner; floating panels use one
        /// flat colour for both ends of each gradient. The static colours are read at call time,
        /// which is why a colour change has to reach this method through the event.
        /// </summary>
        void SetToolbarColors()
        {
            if (DockState == PanelDockState.Docked)
            {
                CaptionFormatStyle.BackColor = ToolbarColor;
                CaptionFormatStyle.BackColorGradient = ToolbarGradientColor;
                InnerContainerFormatStyle.BackColor = ToolbarColor;
                InnerContainerFormatStyle.BackColorGradient = ToolbarGradientColor;
            }
            else
            {
                CaptionFormatStyle.BackColor = ToolbarFloatingCaptionColor;
                CaptionFormatStyle.BackColorGradient = ToolbarFloatingCaptionColor;
                InnerContainerFormatStyle.BackColor = ToolbarFloatingColor;
                InnerContainerFormatStyle.BackColorGradient = ToolbarFloatingColor;
            }
        }

        /// <summary>
        /// A new default UIPanel supplies the library defaults for caption height, colours and
        /// icon. The inner container's colours are taken from that panel's caption style.
        /// </summary>
        void UnsetToolbarStyle()
        {
            // Return everything we've touched to the default state
            UIPanel defpanel = new UIPanel();

            BorderPanel = Janus.Windows.UI.InheritableBoolean.Default;
            BorderCaption = Janus.Windows.UI.InheritableBoolean.Default;
            AutoHideButtonVisible = Janus.Windows.UI.InheritableBoolean.Default;
            CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.Default;
            CaptionHeight = defpanel.CaptionHeight;
            CaptionDisplayMode = PanelCaptionDisplayMode.TextOnly;
            CaptionStyle = PanelCaptionStyle.Light;
            CaptionFormatStyle.BackColor = defpanel.CaptionFormatStyle.BackColor;
            CaptionFormatStyle.BackColorGradient = defpanel.CaptionFormatStyle.BackColorGradient;
            InnerContainerFormatStyle.BackColor = defpanel.CaptionFormatStyle.BackColor;
            InnerContainerFormatStyle.BackColorGradient = defpanel.CaptionFormatStyle.BackColorGradient;
            Icon = defpanel.Icon;
            ImageAlignment = PanelImageAlignment.MiddleLeft;

            ActiveCaptionMode = Janus.Windows.UI.Dock.ActiveCaptionMode.SinglePanel;

            // The toolbar minimum is cleared first; otherwise it would block the smaller size set
            // on the next line.
            MinimumSize = new System.Drawing.Size(0, 0);
            Size = this.CalculateSize(PreferredClientSize);
            FloatingSize = DefaultSize;
        }

        #endregion

        #region IDockWindow auto-hide members

        /// <summary>
        /// Exposes the library's AutoHide and AutoHideActive under the interface's spelling.
        /// </summary>
        public bool Autohide
        {
            get { return AutoHide; }
        }

        public bool AutohideActive
        {
            get { return AutoHideActive; }
            set { AutoHideActive = value; }
        }

        public event EventHandler AutohideChanged;

        public event CancelEventHandler AutohideActiveChanging;

        public DefaultPositionCallback DefaultPosition { get; set; }

        /// <summary>The kind of window (e.g. "SplitViewer"), set by the window it is.</summary>
        public string WindowTypeId { get; set; }

        /// <summary>Set on a window that is always shown (the first viewer); set before its child is added.</summary>
        public bool AlwaysShow { get; set; }

        /// <summary>Set on a window whose title bar display the user may toggle.</summary>
        public bool CanToggleTitleBarDisplay { get; set; }

        /// <summary>Set on a window made at run time, not docked by default.</summary>
        public bool IsDynamic { get; set; }

        /// <summary>
        /// The panel-manager event covers every panel, so only changes to this one are re-raised,
        /// with this panel as sender.
        /// </summary>
        internal void OnAutohideChanged(object sender, PanelActionEventArgs e)
        {
            if (e.Panel == this && AutohideChanged != null)
            {
                AutohideChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Forwards only when this panel is the sender, passing the same CancelEventArgs so a
        /// subscriber can set Cancel.
        /// </summary>
        internal void OnAutohideActiveChanging(object sender, CancelEventArgs e)
        {
            if (sender == this && AutohideActiveChanging != null)
            {
                AutohideActiveChanging(this, e);
            }
        }

        #endregion

        #region Help System
        string m_helpFile = null;
        /// <summary>
        /// HelpFile path
        /// 
        /// If no value has been set, the DefaultHelpFile is used.
        /// </summary>
        public string HelpFile
        {
            // An empty string counts as unset too. The fallback to DefaultHelpFile is resolved on
            // every read.
            get
            {
                string file = m_helpFile;
                if (string.IsNullOrEmpty(file))
                {
                    file = NWHelp.DefaultHelpFile;
                }
                return file;
            }
            set
            {
                m_helpFile = value;
            }
        }

        string m_helpID = string.Empty;
        public string HelpID
        {
            get
            {
                return m_helpID;
            }
            set
            {
                m_helpID = value;
            }
        }

        /// <summary>
        /// Routes F1 to ShowHelp without calling the base method, so the control's HelpRequested
        /// event is not raised.
        /// </summary>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            ShowHelp();
        }

        /// <summary>
        /// An active legacy command bar gets the first chance to show help. Next, override handlers
        /// may set Handled, and only if none did does the default help for this window open.
        /// </summary>
        public void ShowHelp()
        {
            if (LegacyToolbars.LegacyCommandContainer.ActiveCommandBar != null && LegacyToolbars.LegacyCommandContainer.ActiveCommandBar.RequestHelp() == true)
            {
                return;
            }
            // dialog extensions override the help action, if registered
            OverrideHelpArgs args = new OverrideHelpArgs();
            if (m_overridehelp_handler != null)
            {
                m_overridehelp_handler(this, args);
            }
            if (args.Handled == false)
            {
                NWHelp.ShowHelp(this);
            }
        }

        /// <summary>
        /// Always returns false; this window offers no help tied to a highlight or a screen point.
        /// </summary>
        public bool TryShowHelpForHighlight()
        {
            return false;
        }

        public bool TryShowHelpAtScreenPoint(Point screenPos)
        {
            return false;
        }

        public event OverrideHelpHandler OverrideHelpEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                m_overridehelp_handler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_overridehelp_handler -= value;
            }
        }

        /// <summary>
        /// Explicit IDock members that pass straight through to the control's own Name and Visible.
        /// </summary>
        string IDock.Name
        {
            set
            {
                this.Name = value;
          }
            get
            {
                return this.Name;
            }
        }

        bool IDock.Visible
        {
            set
            {
                this.Visible = value;
            }
            get
            {
                return this.Visible;
            }
        }
        #endregion
        #endregion
    }
}
