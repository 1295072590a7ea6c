// Stand-in for Janus.Windows.UI.Dock (dock panel manager, panels, panel groups): a working WinForms
// replacement holding only the members the program calls. Docked panels are WinForms-docked in the
// manager's container; a floating panel sits in a small tool window; a group shows its panels as
// tabs or tiles.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Janus.Windows.UI;

namespace Janus.Windows.UI.Dock
{
    public enum PanelDockState { Docked, Floating }

    public enum PanelGroupStyle { Tab, HorizontalTiles, VerticalTiles }

    public enum PanelDockStyle { Left, Right, Top, Bottom, Fill }

    public enum PanelCaptionDisplayMode { TextOnly, ImageOnly, ImageAndText }

    public enum PanelCaptionStyle { Light, Dark }

    public enum PanelImageAlignment { MiddleLeft, BottomRight }

    public enum ActiveCaptionMode { SinglePanel, CaptionColorSchemePerGroup }

    public class PanelActionEventArgs : EventArgs
    {
        public PanelActionEventArgs(UIPanelBase panel) { Panel = panel; }
        public UIPanelBase Panel { get; private set; }
    }

    public delegate void PanelActionEventHandler(object sender, PanelActionEventArgs e);

    public class UIPanelCollection : Collection<UIPanelBase>
    {
        internal event EventHandler Changed;

        public UIPanelBase this[string name]
        {
            get { return this.FirstOrDefault(p => p.Name == name); }
        }

        public UIPanelBase this[Guid id]
        {
            get { return this.FirstOrDefault(p => p.Id == id); }
        }

        protected override void InsertItem(int index, UIPanelBase item)
        {
            base.InsertItem(index, item);
            OnChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            OnChanged();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            OnChanged();
        }

        private void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }

    /// <summary>Settings a panel uses where its own value is Default.</summary>
    public class PanelSettings
    {
        public bool AutoHideButtonVisible { get; set; } = true;
        public bool CloseButtonVisible { get; set; } = true;
        public bool CaptionVisible { get; set; } = true;
    }

    /// <summary>What panels and groups share: dock side, floating window, closed and auto-hide state.</summary>
    public class UIPanelBase : Control, ISupportInitialize
    {
        private PanelDockState m_dock_state = PanelDockState.Docked;
        private PanelDockStyle m_dock_style = PanelDockStyle.Left;
        private bool m_closed;
        private bool m_auto_hide;
        private bool m_auto_hide_active;
        private Form m_floating_window;

        public UIPanelBase()
        {
            FloatingSize = new Size(200, 200);
        }

        public Guid Id { get; set; }
        public Size FloatingSize { get; set; }
        public Point FloatingLocation { get; set; }
        public UIPanelManager PanelManager { get; internal set; }
        public UIPanelGroup ParentGroup { get; internal set; }
        public Form FloatingWindow { get { return m_floating_window; } }

        public virtual PanelDockState DockState
        {
            get { return m_dock_state; }
            set
            {
                if (value == PanelDockState.Floating)
                    UndockPanel();
                else
                    DockPanel();
            }
        }

        public PanelDockStyle DockStyle
        {
            get { return m_dock_style; }
            set
            {
                m_dock_style = value;
                if (m_dock_state == PanelDockState.Docked)
                    ApplyDock();
            }
        }

        public virtual bool Closed
        {
            get { return m_closed; }
            set
            {
                if (m_closed == value)
                    return;
                m_closed = value;
                Visible = !value;
                if (m_floating_window != null)
                    m_floating_window.Visible = !value;
                OnClosedChanged();
            }
        }

        public bool AutoHide
        {
            get { return m_auto_hide; }
            set
            {
                if (m_auto_hide == value)
                    return;
                m_auto_hide = value;
                if (PanelManager != null)
                    PanelManager.RaiseAutoHideChanged(this);
            }
        }

        /// <summary>Whether an auto-hidden panel is slid out.</summary>
        public bool AutoHideActive
        {
            get { return m_auto_hide_active; }
            set
            {
                if (m_auto_hide_active == value)
                    return;
                if (PanelManager != null && !PanelManager.RaiseAutoHideActiveChanging(this))
                    return;
                m_auto_hide_active = value;
                if (PanelManager != null)
                    PanelManager.RaiseAutoHideActiveChanged(this);
            }
        }

        protected virtual void OnClosedChanged()
        {
            if (PanelManager != null)
                PanelManager.RaisePanelClosedChanged(this);
        }

        public virtual void Activate()
        {
            if (Closed)
                Closed = false;
            if (m_auto_hide)
                AutoHideActive = true;
            if (ParentGroup != null)
                ParentGroup.SelectedPanel = this;
            Focus();
            if (PanelManager != null)
                PanelManager.RaiseSelectedPanelChanged(this);
        }

        /// <summary>Moves the panel into its own tool window.</summary>
        public void UndockPanel()
        {
            if (m_dock_state == PanelDockState.Floating)
                return;
            m_dock_state = PanelDockState.Floating;
            Form owner = FindForm();
            m_floating_window = new Form
            {
                FormBorderStyle = FormBorderStyle.SizableToolWindow,
                ShowInTaskbar = false,
                Text = Text,
                Size = FloatingSize,
                StartPosition = FormStartPosition.Manual,
                Location = FloatingLocation
            };
            if (Parent != null)
                Parent.Controls.Remove(this);
            base.Dock = System.Windows.Forms.DockStyle.Fill;
            m_floating_window.Controls.Add(this);
            m_floating_window.FormClosing += (s, e) =>
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    Closed = true;
                }
            };
            if (owner != null)
                m_floating_window.Owner = owner;
            if (!Closed && owner != null && owner.Visible)
                m_floating_window.Show();
            OnUndockPanel();
        }

        /// <summary>Puts a floating panel back on its dock side.</summary>
        public void DockPanel()
        {
            if (m_dock_state == PanelDockState.Docked)
                return;
            m_dock_state = PanelDockState.Docked;
            if (m_floating_window != null)
            {
                FloatingSize = m_floating_window.Size;
                FloatingLocation = m_floating_window.Location;
                m_floating_window.Controls.Remove(this);
                m_floating_window.Dispose();
                m_floating_window = null;
            }
            ApplyDock();
            OnDockPanel();
        }

        protected virtual void OnDockPanel()
        {
        }

        protected virtual void OnUndockPanel()
        {
        }

        /// <summary>Docks the panel in the manager's container on its side.</summary>
        internal void ApplyDock()
        {
            if (ParentGroup != null)
                return;
            if (PanelManager != null && PanelManager.ContainerControl != null && Parent != PanelManager.ContainerControl)
            {
                if (Parent != null)
                    Parent.Controls.Remove(this);
                PanelManager.ContainerControl.Controls.Add(this);
                BringToFront();
            }
            switch (m_dock_style)
            {
                case PanelDockStyle.Left: base.Dock = System.Windows.Forms.DockStyle.Left; break;
                case PanelDockStyle.Right: base.Dock = System.Windows.Forms.DockStyle.Right; break;
                case PanelDockStyle.Top: base.Dock = System.Windows.Forms.DockStyle.Top; break;
                case PanelDockStyle.Bottom: base.Dock = System.Windows.Forms.DockStyle.Bottom; break;
                default: base.Dock = System.Windows.Forms.DockStyle.Fill; break;
            }
        }

        /// <summary>Groups this panel with another: both go into a new group that takes this panel's place.</summary>
        public UIPanelGroup CreateGroup(PanelGroupStyle style, UIPanelBase panel)
        {
            UIPanelGroup existing = this as UIPanelGroup;
            if (existing != null && existing.GroupStyle == style)
            {
                existing.Panels.Add(panel);
                return existing;
            }
            UIPanelGroup group = new UIPanelGroup { GroupStyle = style, Size = Size, Text = Text };
            UIPanelManager manager = PanelManager;
            UIPanelGroup parent = ParentGroup;
            if (parent != null)
            {
                int index = parent.Panels.IndexOf(this);
                parent.Panels.RemoveAt(index);
                parent.Panels.Insert(index, group);
            }
            else if (manager != null)
            {
                int index = manager.Panels.IndexOf(this);
                if (index >= 0)
                    manager.Panels.RemoveAt(index);
                group.DockStyle = DockStyle;
                manager.Panels.Add(group);
            }
            RemoveFromManager(panel);
            group.Panels.Add(this);
            group.Panels.Add(panel);
            group.SelectedPanel = this;
            return group;
        }

        private static void RemoveFromManager(UIPanelBase panel)
        {
            if (panel.ParentGroup != null)
                panel.ParentGroup.Panels.Remove(panel);
            else if (panel.PanelManager != null)
                panel.PanelManager.Panels.Remove(panel);
        }

        /// <summary>The outer size a panel needs to show a client area of the given size.</summary>
        public virtual Size CalculateSize(Size clientSize)
        {
            return clientSize;
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>The area inside a panel that holds the panel's controls.</summary>
    public class UIPanelInnerContainer : Panel
    {
    }

    /// <summary>A dock panel: a caption above an inner container.</summary>
    public class UIPanel : UIPanelBase
    {
        private readonly Label m_caption = new Label();
        private UIPanelInnerContainer m_inner;
        private InheritableBoolean m_caption_visible = InheritableBoolean.Default;
        private int m_caption_height = 18;

        public UIPanel()
        {
            m_caption.Dock = System.Windows.Forms.DockStyle.Top;
            m_caption.Height = m_caption_height;
            m_caption.TextAlign = ContentAlignment.MiddleLeft;
            m_caption.BackColor = SystemColors.ActiveCaption;
            m_caption.ForeColor = SystemColors.ActiveCaptionText;
            m_caption.Click += (s, e) => Activate();
            Controls.Add(m_caption);
            CaptionFormatStyle = new FormatStyle();
            InnerContainerFormatStyle = new FormatStyle();
        }

        public UIPanel(string text) : this()
        {
            Text = text;
        }

        public UIPanelInnerContainer InnerContainer
        {
            get { return m_inner; }
            set
            {
                if (m_inner != null)
                    Controls.Remove(m_inner);
                m_inner = value;
                if (m_inner != null)
                {
                    m_inner.Dock = System.Windows.Forms.DockStyle.Fill;
                    Controls.Add(m_inner);
                    m_inner.BringToFront();
                }
            }
        }

        /// <summary>
        /// These values are stored but never read by this stub, so borders, buttons, caption style,
        /// icon and image alignment leave the panel's look unchanged, whereas in Janus they change
        /// how the panel is drawn.
        /// </summary>
        public InheritableBoolean AutoHideButtonVisible { get; set; }
        public InheritableBoolean BorderPanel { get; set; }
        public InheritableBoolean BorderCaption { get; set; }
        public InheritableBoolean CloseButtonVisible { get; set; }
        public PanelCaptionDisplayMode CaptionDisplayMode { get; set; }
        public PanelCaptionStyle CaptionStyle { get; set; }
        public FormatStyle CaptionFormatStyle { get; private set; }
        public FormatStyle InnerContainerFormatStyle { get; private set; }
        public Icon Icon { get; set; }
        public PanelImageAlignment ImageAlignment { get; set; }
        public ActiveCaptionMode ActiveCaptionMode { get; set; }

        public InheritableBoolean CaptionVisible
        {
            get { return m_caption_visible; }
            set
            {
                m_caption_visible = value;
                bool inherited = PanelManager == null || PanelManager.DefaultPanelSettings.CaptionVisible;
                m_caption.Visible = Inheritable.Resolve(value, inherited);
            }
        }

        public int CaptionHeight
        {
            get { return m_caption_height; }
            set { m_caption_height = value; m_caption.Height = value; }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            m_caption.Text = Text;
            if (FloatingWindow != null)
                FloatingWindow.Text = Text;
        }

        public override Size CalculateSize(Size clientSize)
        {
            return m_caption.Visible ? clientSize + new Size(0, m_caption.Height) : clientSize;
        }
    }

    /// <summary>A group of panels shown as tabs or as tiles.</summary>
    public class UIPanelGroup : UIPanelBase
    {
        private readonly TabControl m_tabs = new TabControl { Dock = System.Windows.Forms.DockStyle.Fill };
        private PanelGroupStyle m_style = PanelGroupStyle.Tab;
        private UIPanelBase m_selected;

        public UIPanelGroup()
        {
            Panels = new UIPanelCollection();
            Panels.Changed += (s, e) => Arrange();
            m_tabs.SelectedIndexChanged += (s, e) =>
            {
                if (m_tabs.SelectedTab != null)
                    m_selected = m_tabs.SelectedTab.Tag as UIPanelBase;
            };
        }

        public UIPanelCollection Panels { get; private set; }
        public InheritableBoolean AllowPanelDrag { get; set; }
        public InheritableBoolean AllowPanelDrop { get; set; }

        public PanelGroupStyle GroupStyle
        {
            get { return m_style; }
            set { m_style = value; Arrange(); }
        }

        public UIPanelBase SelectedPanel
        {
            get { return m_selected; }
            set
            {
                m_selected = value;
                foreach (TabPage page in m_tabs.TabPages)
                {
                    if (page.Tag == value)
                        m_tabs.SelectedTab = page;
                }
            }
        }

        /// <summary>Lays the member panels out as tabs or tiles.</summary>
        private void Arrange()
        {
            SuspendLayout();
            foreach (TabPage page in m_tabs.TabPages.Cast<TabPage>().ToList())
            {
                page.Controls.Clear();
                m_tabs.TabPages.Remove(page);
            }
            Controls.Clear();
            foreach (UIPanelBase panel in Panels)
            {
                panel.ParentGroup = this;
                panel.PanelManager = PanelManager;
            }
            if (m_style == PanelGroupStyle.Tab)
            {
                foreach (UIPanelBase panel in Panels)
                {
                    TabPage page = new TabPage(panel.Text) { Tag = panel };
                    panel.Dock = System.Windows.Forms.DockStyle.Fill;
                    page.Controls.Add(panel);
                    m_tabs.TabPages.Add(page);
                }
                Controls.Add(m_tabs);
                if (m_selected != null)
                    SelectedPanel = m_selected;
            }
            else
            {
                int count = Math.Max(1, Panels.Count);
                for (int i = Panels.Count - 1; i >= 0; i--)
                {
                    UIPanelBase panel = Panels[i];
                    if (m_style == PanelGroupStyle.HorizontalTiles)
                    {
                        panel.Dock = System.Windows.Forms.DockStyle.Top;
                        panel.Height = Math.Max(1, Height / count);
                    }
                    else
                    {
                        panel.Dock = System.Windows.Forms.DockStyle.Left;
                        panel.Width = Math.Max(1, Width / count);
                    }
                    Controls.Add(panel);
                }
            }
            ResumeLayout();
        }
    }

    /// <summary>Owns the dock panels of one form.</summary>
    public class UIPanelManager : Component, ISupportInitialize
    {
        private Control m_container;

        public UIPanelManager()
        {
            Panels = new UIPanelCollection();
            Panels.Changed += (s, e) => AttachPanels();
            DefaultPanelSettings = new PanelSettings();
        }

        public UIPanelManager(IContainer container) : this()
        {
            if (container != null)
                container.Add(this);
        }

        public UIPanelCollection Panels { get; private set; }
        public PanelSettings DefaultPanelSettings { get; private set; }
        public Guid Id { get; set; }

        public Control ContainerControl
        {
            get { return m_container; }
            set { m_container = value; AttachPanels(); }
        }

        public event PanelActionEventHandler PanelClosedChanged;
        public event PanelActionEventHandler PanelAutoHideChanged;
        public event PanelActionEventHandler AutoHideActivePanelChanged;
        public event PanelActionEventHandler SelectedPanelChanged;
        public event CancelEventHandler AutoHideActivePanelChanging;

        private void AttachPanels()
        {
            foreach (UIPanelBase panel in Panels)
            {
                panel.PanelManager = this;
                panel.ParentGroup = null;
                if (panel.DockState == PanelDockState.Docked)
                    panel.ApplyDock();
            }
        }

        /// <summary>Finds a panel by id anywhere in the panels and their groups.</summary>
        public UIPanelBase FindPanel(Guid id)
        {
            return Find(Panels, id);
        }

        private static UIPanelBase Find(UIPanelCollection panels, Guid id)
        {
            foreach (UIPanelBase panel in panels)
            {
                if (panel.Id == id)
                    return panel;
                UIPanelGroup group = panel as UIPanelGroup;
                if (group != null)
                {
                    UIPanelBase found = Find(group.Panels, id);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        internal void RaisePanelClosedChanged(UIPanelBase panel)
        {
            if (PanelClosedChanged != null)
                PanelClosedChanged(this, new PanelActionEventArgs(panel));
        }

        internal void RaiseAutoHideChanged(UIPanelBase panel)
        {
            if (PanelAutoHideChanged != null)
                PanelAutoHideChanged(this, new PanelActionEventArgs(panel));
        }

        internal bool RaiseAutoHideActiveChanging(UIPanelBase panel)
        {
            CancelEventArgs e = new CancelEventArgs();
            if (AutoHideActivePanelChanging != null)
                AutoHideActivePanelChanging(panel, e);
            return !e.Cancel;
        }

        internal void RaiseAutoHideActiveChanged(UIPanelBase panel)
        {
            if (AutoHideActivePanelChanged != null)
                AutoHideActivePanelChanged(this, new PanelActionEventArgs(panel));
        }

        internal void RaiseSelectedPanelChanged(UIPanelBase panel)
        {
            if (SelectedPanelChanged != null)
                SelectedPanelChanged(this, new PanelActionEventArgs(panel));
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
