using System;

using PelvoTor.Gui;
using PelvoTor.Gui.Events;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Logic.Events;


namespace PelvoTor.CommonGUI
{
    /// <summary>
    /// A labelled row of entry bars with an optional capture checkbox that controls whether change
    /// events are passed on.
    /// </summary>
    public class EntryControlBar: LogContainer
    {
        public EntryControlBar(string caption, bool captureToggle)
        {
            base.InternalSpacing = false;

            m_local_layout = base.Layout.AddFlowPanel(LayoutDirection.RIGHT, false);
            m_label = new LogLabel();
            base.AddControl(m_label);
            IControlLayoutItem ci1 = LocalLayout.AddControl(m_label);

            if (! string.IsNullOrEmpty(caption))
                m_label.Text = caption;

            ci1.LayoutProperties.VerticalAlignment = AlignV.CENTER;
            ci1.LayoutProperties.HorizontalAlignment = AlignH.RIGHT;

            if (captureToggle)
            {
                m_checkbox = new LogCheckBox();
                base.AddControl(m_checkbox);
                IControlLayoutItem ci2 = LocalLayout.AddControl(m_checkbox);

                m_checkbox.ToolTip = NWString.GetResString("RoamerGUI_Capture");
                // Capture starts on, so changes pass through until the user unchecks it.
                m_checkbox.CheckState = NWCheckState.CHECKED;
                ci2.LayoutProperties.VerticalAlignment = AlignV.CENTER;

                m_checkbox.CheckStateEvent += new CheckArgs.Handler(m_checkbox_CheckStateEvent);
            }
        }

        public ILogicalControl LabelControl
        {
            get { return m_label; }
        }

        public ILogicalControl CheckBoxControl
        {
            get { return m_checkbox; }
        }

        private void AddBarInner(BarEntryControl bar, bool addWatcher)
        {
            AddControl(bar);
            IControlLayoutItem layout = LocalLayout.AddControl(bar);
            layout.LayoutProperties.VerticalAlignment = AlignV.CENTER;
            if (addWatcher)
                bar.ControlChanged += new EventHandler(sub_ControlChanged);

            m_bars.Add(bar);
        }

        public void AddBar(BarEntryControl bar)
        {
            AddBar(bar, true);
        }

        public void AddBar(BarEntryControl bar, bool addWatcher)
        {
            // If on the top level , just add to the current layout
            // otherwise we must search down the logical parent chain to
            // find a container to add to
            //
            if (ReferenceEquals(m_label.ParentControl, this))
                AddBarInner(bar, addWatcher);
            else
            {
                ILogicalContainer lastControl = m_label.ParentControl as ILogicalContainer;
                if (lastControl == null)
                    throw new Exception("Attempt to add control bar to non-container.");

                // Add the control to the remote container
                //
                lastControl.AddControl(bar);

                // Add a layout control that specifies how those controls are layed out
                //
                IControlLayoutItem layout = LocalLayout.AddControl(bar);
                layout.LayoutProperties.VerticalAlignment = AlignV.CENTER;
                if (addWatcher)
                    bar.ControlChanged += new EventHandler(sub_ControlChanged);

                m_bars.Add(bar);
            }
        }

        /// Add a specific logical control to a remote container for the given cell position in a remote grid
        /// <param name="control">The control to add</param>
        /// <param name="cell_properties">The cell properties for where within the grid the layout item should go</param>
        /// <returns>IControlLayoutItem that was created to embody this layout item - allows further control of layout options
        ///          and cell properties if required
        /// </returns>
        public IControlLayoutItem AddControlToRemoteGrid(LogControl control, CellProperties cell_properties)
        {
            m_remote_container.AddControl(control);
            IControlLayoutItem layout = m_remote_grid.AddControl(control);
            layout.CellProperties = cell_properties;
            return layout;
        }

        public VecEntryControl AddVecBar(string []captions)
        {
            VecEntryControl vc = new VecEntryControl();
            vc.SetCaptions(captions);
            AddBar(vc);
            return vc;
        }

        // -- Events --
        //
        public event EventHandler ControlChanged;
        public event EventHandler CaptureChanged;

        // -- Properties --
        //
        protected IControlLayout LocalLayout
        {
            get { return m_local_layout; }
        }

        public bool Capture
        {
            get
            {
                // Without a checkbox, capture is always on and the setter does nothing.
                return m_checkbox == null ||
                    m_checkbox.CheckState == NWCheckState.CHECKED;
            }

            set
            {
                if (m_checkbox != null)
                    m_checkbox.CheckState = value ? NWCheckState.CHECKED : NWCheckState.UNCHECKED;
            }
        }

        /// SendChangeAlways can be used to ensure that the change event handler gets called
        /// regardless of the state of the capture button.
        public bool SendChangeAlways
        {
            get { return m_always_send_change; }
            set { m_always_send_change = value; }
        }

        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }

            set
            {
                // Bars and checkbox are enabled separately, so each child follows this bar.
                base.Enabled = value;
                foreach (BarEntryControl bc in m_bars)
                    bc.Enabled = value;
                if (m_checkbox != null)
                    m_checkbox.Enabled = value;
            }
        }

        public string Label
        {
            get { return m_label.Text; }
            set { m_label.Text = value;  }
        }

        protected void SendChanged()
        {
            sub_ControlChanged(this, new EventArgs());
        }

        // -- Event passthroughs --
        void sub_ControlChanged(object sender, EventArgs e)
        {
            // Changes are dropped only while a checkbox exists and is unchecked, unless
            // SendChangeAlways is set.
            if (SendChangeAlways ||
                    m_checkbox == null ||
                    m_checkbox.CheckState != NWCheckState.UNCHECKED)
            {
                if (ControlChanged != null)
                    ControlChanged(sender, e);
            }
        }

        /// <summary>
        /// Fires CaptureChanged on each state change; the bars stay enabled.
        /// </summary>
        void m_checkbox_CheckStateEvent(NWCheckState newState)
        {
            if (CaptureChanged != null)
                CaptureChanged(this, new EventArgs());
        }

        void m_checkbox_EnableCaptureEvent(NWCheckState newState)
        {
            foreach (BarEntryControl bc in m_bars)
                bc.Enabled = (newState == NWCheckState.CHECKED);

            if (CaptureChanged != null)
                CaptureChanged(this, new EventArgs());
        }

        // --- Member variables ---
        //
        LogCheckBox m_checkbox;

        // Layout that controls a single row of the entire container which is the logical container for all members.
        //
        IControlLayout m_local_layout;

        // For a number of bars, need extra controls within a logical container, but they don't want to just
        //  use a layout to be added to the control bar.  In that case, they declare this second container
        // and layout, and add the ready controls there - and here we will maintain the layout for you to
        // add them using the final AddControlToRemoteGrid function.
        //
        ILogicalContainer m_remote_container;
        IControlLayout m_remote_grid;

        LogLabel m_label;
        bool  m_always_send_change;

        System.Collections.Generic.List<BarEntryControl> m_bars = new System.Collections.Generic.List<BarEntryControl>();
    }
}
