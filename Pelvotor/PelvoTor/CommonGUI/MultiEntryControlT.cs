/*
 * Builds a row of editors of one control type: each editor has a caption label before it, a single
 * units label ends the row, and all of them sit in one horizontal flow panel. Key-up and focus
 * events from every editor feed the ControlChanged event declared on the abstract base, so a
 * consumer subscribes once for the whole row. A change is reported when Return is released, on any
 * key release if UpdateAllKeypresses is set, or when an editor loses focus. Once construction has
 * finished, caption and unit text changes trigger a layout refresh.
 */
using System;
using System.Runtime.CompilerServices;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui;
using System.Windows.Forms;

namespace PelvoTor.CommonGUI
{
    /// <summary>The Bar entry control class encapsulates an option editor
    /// for one of the formatting settings highlighted in the task bar
    /// (such as font size) and an associated text label.</summary>
    ///

    public abstract class BarEntryControl : LogContainer
    {
        /// <summary>ControlChanged event is raised when the value in the control changes.</summary>
        ///
        public event EventHandler ControlChanged;

        /// <summary>
        /// Raises ControlChanged with the original sender passed through, so handlers see the
        /// individual editor that changed rather than this container.
        /// </summary>
        protected void NotifyChanged(object sender, EventArgs e)
        {
            if (ControlChanged != null)
                ControlChanged(sender, e);
        }
    }

    public class MultiEntryControlT<Control> : BarEntryControl where Control : LogControl
    {
        private Control[] m_controls;
        private LogLabel[] m_captions;
        private bool m_update_all_keypresses;
        private LogLabel m_unit_label;
        /// <summary>
        /// Suppresses layout refreshes for text changes until construction has finished; both
        /// constructors clear it as their last step.
        /// </summary>
        private bool m_init = true;

        public MultiEntryControlT(int nControls)
        {
            m_controls = new Control[nControls];
            m_captions = new LogLabel[nControls];

            // Every caption, editor and the units label go into this single panel in insertion
            // order; for nControls = 2 the row is caption0, editor0, caption1, editor1, units.
            IControlLayout cl = Layout.AddFlowPanel(LayoutDirection.eHorizontal, false);

            for (int n = 0; n != nControls; ++n)
            {
                LogLabel captionLabel = new LogLabel();
                // Each child is registered with the container through AddControl and is placed
                // separately in the flow panel, where it is centred vertically.
                AddControl(captionLabel);
                m_captions[n] = captionLabel;

                IControlLayoutItem captionItem = cl.AddControl(captionLabel);
                captionItem.LayoutProperties.VerticalAlignment = AlignV.eCentered;

                Control ctrl = LogicalControlBuilder<Control>.Build();
                AddControl(ctrl);

                IControlLayoutItem ctrlItem = cl.AddControl(ctrl);
                ctrlItem.LayoutProperties.VerticalAlignment = AlignV.eCentered;

                // Every editor is hooked to the same two handlers before it is stored in the
                // array.
                SetUpEvents(ctrl);
                m_controls[n] = ctrl;
            }

            m_unit_label = new LogLabel();
            AddControl(m_unit_label);

            IControlLayoutItem unitItem = cl.AddControl(m_unit_label);
            unitItem.LayoutProperties.VerticalAlignment = AlignV.eCentered;
            
            m_init = false;

        }

        /// <summary>
        /// Get the array of controls
        /// </summary>
        public Control[] Controls
        {
            get { return m_controls; }
        }

        /// <summary>
        /// Get the array of captions
        /// </summary>
        public LogLabel[] Captions
        {
            get { return m_captions; }
        }

        /// <summary>
        /// Get the units label
        /// </summary>
        public LogLabel UnitsLabel
        {
            get { return m_unit_label; }
        }

        /// <summary>
        /// Sets up the captions for the various components
        /// </summary>
        /// <param name="capts"></param>
        public void SetCaptions(string[] capts)
        {
            bool refresh = false;

            // Loops over capts rather than over the caption array, so capts must not be longer
            // than the caption array; a shorter capts leaves the remaining captions unchanged.
            for (int i = 0; i != capts.Length; ++i)
            {
                if (m_captions[i].Text != capts[i])
                {
                    m_captions[i].Text = capts[i];
                    refresh = true;
                }
            }

            // The layout is refreshed once after the loop, and only if some caption text actually
            // differed.
            if (!m_init)
            {
                if (refresh)
                {
                    SetUpdateFlag();
                    RefreshLayout();
                }
            }
        }

        /// <summary>Get/set the label showing the distance units</summary>
        /// 
        public string Units
        {
            get
            {
                return m_unit_label.Text;
            }

            set
            {
                if (m_unit_label.Text != value)
                {
                    m_unit_label.Text = value;

                    if (!m_init)
                    {
                        SetUpdateFlag();
                        RefreshLayout();
                    }
                }
            }
        }

        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                // Enabling or disabling reaches the editors only; the captions and the units label
                // keep their own state.
                foreach (Control ctrl in m_controls)
                    ctrl.Enabled = value;
            }
        }

        public bool UpdateAllKeypresses
        {
            get { return m_update_all_keypresses; }
            set { m_update_all_keypresses = value; }
        }

        /// <summary>
        /// Reports focus if the container itself or any one of its editors has it.
        /// </summary>
        public override bool HasFocus()
        {
            if (base.HasFocus())
                return true;

            for (int i = 0; i != m_controls.Length; ++i)
            {
                if (m_controls[i].HasFocus())
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Wraps editors and labels that already exist instead of building new ones, and adds
        /// nothing to the layout. Array.Clone makes shallow copies, so replacing entries in the
        /// caller's arrays later does not affect this control, while the controls themselves are
        /// shared.
        /// </summary>
        protected MultiEntryControlT(Control[] controls, LogLabel[] captions, LogLabel unit_label)
        {
            m_controls = (Control[])controls.Clone();
            m_captions = (LogLabel[])captions.Clone();
            m_unit_label = unit_label;

            foreach (Control ctrl in m_controls)
            {
                SetUpEvents(ctrl);
            }
            m_init = false;
        }

        /// <summary>
        /// Derived classes can call this before using the protected constructor; it accepts only
        /// exactly three non-null editors, three non-null captions and a non-null units label.
        /// </summary>
        protected static bool CanCreateFromExisting(Control[] controls, LogLabel[] captions, LogLabel unit_label)
        {
            if (controls == null ||
                controls.Length != 3 ||
                controls[0] == null ||
                controls[1] == null ||
                controls[2] == null ||
                captions == null ||
                captions.Length != 3 ||
                captions[0] == null ||
                captions[1] == null ||
                captions[2] == null ||
                unit_label == null)
            {
                return false;
            }
            return true;
        }

        private void SetUpEvents(Control ctrl)
        {
            ctrl.KeyUp += new PelvoTor.Gui.Events.NWKeyArgs.Handler(ctrl_KeyUp);
            ctrl.FocusChanged += new EventHandler(ctrl_FocusChanged);
        }

        /// <summary>
        /// Releasing Return commits the value; with UpdateAllKeypresses set, every key release is
        /// reported as a change.
        /// </summary>
        private void ctrl_KeyUp(object sender, Gui.Events.NWKeyArgs e)
        {
            if (m_update_all_keypresses || e.Key == Keys.Return)
            {
                NotifyChanged(sender, e);
            }
        }

        private void ctrl_FocusChanged(object sender, EventArgs e)
        {
            Control ctrl = sender as Control;

            // A change is reported when the editor has just lost focus, or when the sender is not
            // an editor of this type.
            if (ctrl == null || !ctrl.HasFocus())
            {
                NotifyChanged(sender, e);
            }
        }
    }
}
