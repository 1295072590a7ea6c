/*
 * Builds the numeric entry pieces used by bars and dialogs: a float box with a units label and
 * optional validator, a slider read as a fraction of its maximum, a percent box paired with a
 * slider, a row of captioned controls of one type, and a dialog around a vector entry. Inputs
 * report a change through NotifyChanged when Return is released or focus leaves. The row control
 * can also report on every key release when asked to. SliderBar keeps its box and slider in step
 * by converting between percent and fraction in both directions.
 */
using System;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.Common
{
    using PelvoTor.clr;
    /// <summary>
    /// Floating point control with validation-on-change.
    /// </summary>
    public class SingleFloatControl : BarEntryControl
    {
	/// <summary>
	/// Returns false to reject a parsed number, which makes Value report 0 and show the error
	/// state.
	/// </summary>
	public delegate bool Validator(double value);
        public SingleFloatControl()
        {
            // Each child is registered with this entry through AddControl and placed left to right
            // in the flow panel, so the units label sits after the number.
            IControlLayout flow = Layout.AddFlowPanel(LayoutDirection.LeftToRight, false);
            m_control = new LogNumericBox();
            AddControl(m_control);
            flow.AddControl(m_control);
            // Return and loss of focus are the two points where an edit is reported.
            m_control.KeyUp += new NWKeyArgs.Handler(m_control_KeyUp);
	    m_control.FocusChanged += new EventHandler(m_control_FocusChanged);

            m_label = new LogLabel();
            AddControl(m_label);
            flow.AddControl(m_label);
        }

        /// <summary>
        /// The value inside
        /// </summary>
        public ILogicalControl InnerControl
        {
            get
            {
                return m_control;
            }
        }

        /// <summary>
        /// The units symbol
        /// </summary>
        public LogLabel UnitsControl
        {
            get
            {
                return m_label;
            }
        }

        public double Value
        {
            get
            {
                double val = 0;
                bool parsed = double.TryParse(m_control.Text, out val);
                // Text that fails to parse, or parses but is rejected by the validator, yields 0
                // and turns the error display on; a valid number turns it off. For example, with a
                // validator rejecting negatives, "-2" gives 0 with the error shown, while "5"
                // gives 5 with no error.
                if (parsed && (m_validator != null) && !m_validator(val))
                {
                    parsed = false;
                    val = 0;
                }
                m_control.ShowError = !parsed;
                return val;
            }
            set
            {
                // Writes are skipped while the box has focus, so a value pushed from code does not
                // overwrite what the user is typing.
                if (!m_control.HasFocus())
                    m_control.Text = value.ToString();
            }
        }

        public void SetValidator(Validator value)
        {
            m_validator = value;
        }

        public string Label
        {
            get { return m_label.Text; }
            set { m_label.Text = value; }
        }

        private void m_control_KeyUp(object sender, NWKeyArgs e)
        {
            // Other keys report nothing; their edits are picked up when focus leaves.
            if (e.Key == Keys.Return)
                NotifyChanged(sender, e);
        }
	private void m_control_FocusChanged(object sender, EventArgs e)
	{
	    // Only losing focus counts as finishing an edit; gaining focus is ignored.
	    if (!m_control.HasFocus())
                NotifyChanged(sender, e);
	}

        LogNumericBox m_control;
        LogLabel m_label;
        Validator m_validator;
    }

    /// <summary>
    /// Floating point control with slider.
    /// </summary>
    public class SliderBar : EntryControlBar
    {
        public SliderBar(string title)
            : base(title, true)
        {
            Init();
        }

        public ILogicalControl FloatControl { get { return m_float; } }
        public ILogicalControl SliderControl { get { return m_slider; } }

        private void Init()
        {
            InternalSpacing = false;

            m_float = new SingleFloatControl();
            m_float.InternalSpacing = false;
            // The box holds a percentage, so the label is a percent sign and Value divides by
            // PERCENTAGE to give a fraction.
            m_float.Label = "%";
            AddBar(m_float);

            m_slider = new SliderEntryControl();
            m_slider.InternalSpacing = false;
            AddBar(m_slider, false);

            // Slider moves reach the box through m_slider_ControlChanged, and this bar's
            // ControlChanged moves the slider to the box's value.
            m_slider.ControlChanged += new EventHandler(m_slider_ControlChanged);
            ControlChanged += new EventHandler(base_ControlChanged);
        }

	public double Value
	{
	    // For example, typing 40 in the box gives Value 0.4. Setting Value to 0.25 shows 25 in the
	    // box and puts the slider at 0.25, which is position 250 of 1000.
	    get { return m_float.Value / PERCENTAGE; }
	    set { m_float.Value = value * PERCENTAGE; m_slider.Value = value; }
	}

        void base_ControlChanged(object sender, EventArgs e)
        {
            // Since SingleFloatControl.Value yields 0 for unparsable or rejected text, such text
            // sends the slider to 0.
            m_slider.Value = m_float.Value / PERCENTAGE;
        }

        void m_slider_ControlChanged(object sender, EventArgs e)
        {
            // Setting Value writes the slider again, but the slider's refreshing flag stops that
            // from raising another change, so only the SendChanged below is reported.
            Value = m_slider.Value;
            SendChanged();
        }

        double PERCENTAGE = 100;
        SingleFloatControl m_float;
        SliderEntryControl m_slider;
    }

    /// <summary>
    /// Floating point control with slider, and validation-on-change.
    /// </summary>
    public class SliderEntryControl : BarEntryControl
    {
	public SliderEntryControl()
	{
            InternalSpacing = false;
            m_control = new LogSlider();
            AddControl(m_control);
            IControlLayoutItem item = Layout.AddControl(m_control);
            item.LayoutProperties.Dock = DockPosition.Fill;


	    m_control.ValueChanged += new Events.DoubleValueChangedArgs.Handler(m_control_ValueChanged);
	    // With the maximum at SLIDER_MAX, Value moves in steps of 0.001.
	    m_control.Maximum = SLIDER_MAX;
	}

        public double Value
	{
	    // Position divided by maximum: position 250 reads as 0.25.
	    get { return (double) m_control.Value / (double) SLIDER_MAX;
	    }
	    set
	    {
		// The flag suppresses m_control_ValueChanged while the value is set from code, so only
		// user moves are reported.
		m_refreshing = true;
		// The cast truncates toward zero, so 0.4567 becomes position 456.
		m_control.Value = (double)(int)( value * SLIDER_MAX);
		m_refreshing = false;
	    }
	}

	/// PRIVATE

        void m_control_ValueChanged(double newValue)
        {
            if (!m_refreshing)
                NotifyChanged(this, new EventArgs());
        }

	LogSlider m_control;
	const double SLIDER_MAX = 1000;
	bool m_refreshing = false;
    }

    /// <summary>
    /// Supplies only the title; value handling comes from SliderBar.
    /// </summary>
    public class TransparencyBar : SliderBar
    {
        public TransparencyBar() :
            base(Api.Application.Resources.GetStringSafe("GenericGUI_Bar_Transparency"))
        {
        }
    }

    /// <summary>
    /// Base class for containing multiple entry controls of a single type
    /// </summary>
    public class MultiEntryControlT<Control> : BarEntryControl
    where Control : LogControl
    {
        /// <summary>
        /// Initialise entry field and captions (the control's text does not affect the contained
        /// captions)
        /// </summary>
        public MultiEntryControlT(int nControls)
        {
            // m_init stays true while children are built, so captions and units set during
            // construction do not trigger a relayout; it is cleared at the end.
            m_init = true;
            m_controls = new Control[nControls];
            m_captions = new LogLabel[nControls];

            IControlLayout flow = Layout.AddFlowPanel(LayoutDirection.LeftToRight, false);
            // Each slot adds its caption and then its control to the same flow, so the row reads
            // caption, control, caption, control, and ends with the units label.
            for (int i = 0; i != nControls; ++i)
            {
                LogLabel c = new LogLabel();
                AddControl(c);
                m_captions[i] = c;
                IControlLayoutItem item = flow.AddControl(c);
                item.LayoutProperties.VerticalAlignment = AlignV.Center;

		Control ctrl = LogicalControlBuilder<Control>.Build();
		AddControl(ctrl);
		IControlLayoutItem controlItem = flow.AddControl(ctrl);
                controlItem.LayoutProperties.VerticalAlignment = AlignV.Center;

                // Every control shares the key and focus handlers, so any of them can raise the
                // entry's change notification.
                SetUpEvents(ctrl);
                m_controls[i] = ctrl;
            }
            m_unit_label = new LogLabel();
            AddControl(m_unit_label);
            var unitItem = flow.AddControl(m_unit_label);
            unitItem.LayoutProperties.VerticalAlignment = AlignV.Center;
            m_init = false;
        }

        /// <summary>
        /// Access the control objects
        /// </summary>
        public Control[] Controls { get { return m_controls; } }
        /// <summary>
        /// Access the caption objects
        /// </summary>
        public LogLabel[] Captions { get { return m_captions; } }
        /// <summary>
        /// Set the control captions
        /// </summary>
        public void SetCaptions(string[] capts)
        {
            bool changed = false;
            // capts is read by index against the captions, so it must have no more entries than
            // there are controls; a shorter array leaves the later captions unchanged.
            for (int i = 0; i != capts.Length; ++i)
            {
                if (m_captions[i].Text != capts[i])
                {
                    m_captions[i].Text = capts[i];
                    changed = true;
                }
            }
            if (!m_init && changed)
            {
                // relayout due to changed size
                RefreshLayout(true);
            }
        }

        /// <summary>
        /// Access to the units control.
        /// </summary>
        public LogLabel UnitsLabel { get { return m_unit_label; } }

        /// <summary>
        /// The units control text.
        /// </summary>
        public string Units
        {
            get { return m_unit_label.Text; }
            set
            {
                // Setting the same text does nothing, which avoids a needless relayout.
                if (m_unit_label.Text != value)
                {
                    m_unit_label.Text = value;
                    if (!m_init)
                    {
                        // relayout due to changed size
                        RefreshLayout(true);
                    }
                }
            }
        }

        public override bool Enabled
        {
            get { return base.Enabled; }
            set
            {
                base.Enabled = value;
                // Only the input controls follow the enabled state; captions and the units label
                // are left as they are.
                foreach (Control cont in m_controls)
                    cont.Enabled = value;
            }
        }

        /// <summary>
        /// Send change updates for any key press
        /// </summary>
        public bool UpdateAllKeypresses
        {
            // When true, ctrl_KeyUp reports a change on every key release instead of only on
            // Return.
            get { return m_update_all_keypresses; }
            set { m_update_all_keypresses = value; }
        }

        public override bool HasFocus()
        {
            if (base.HasFocus()) return true;
            // The entry counts as focused if it or any of its controls has focus.
            for (int i = 0; i != m_controls.Length; ++i)
            {
                if (m_controls[i].HasFocus()) return true;
            }
            return false;
        }

        private Control[] m_controls;
        private LogLabel[] m_captions;
        private bool m_init = true;
        private bool m_update_all_keypresses;
        private LogLabel m_unit_label;

        /// <summary>
        /// Wraps controls built elsewhere instead of creating and laying out new ones. The arrays
        /// are copied, so later changes to the caller's arrays do not affect this entry, but the
        /// controls themselves are shared. Relayout is allowed straight away because m_init is
        /// cleared at the end.
        /// </summary>
        protected MultiEntryControlT(Control[] controls, LogLabel[] captions, LogLabel unit_label)
        {
            m_controls = (Control[])controls.Clone();
            m_captions = (LogLabel[])captions.Clone();
	    m_unit_label = unit_label;
            foreach (var ctrl in m_controls)
            {
                SetUpEvents(ctrl);
            }
            m_init = false;
        }

        /// <summary>
        /// Checks if the supplied collections can form a control (used in derived classes for constructors).
        /// </summary>
        protected static bool CanCreateFromExisting(Control[] controls, LogLabel[] captions, LogLabel unit_label)
        {
            // Exactly three non-null controls and three non-null captions, plus a units label, are
            // needed.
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
            ctrl.KeyUp += new NWKeyArgs.Handler(ctrl_KeyUp);
            ctrl.FocusChanged += new EventHandler(ctrl_FocusChanged);
        }

        private void ctrl_KeyUp(object sender, NWKeyArgs e)
        {
            if (m_update_all_keypresses || (e.Key == Keys.Return))
                NotifyChanged(sender, e);
        }
        private void ctrl_FocusChanged(object sender, EventArgs e)
        {
            // A sender that is not of the control type is treated as having lost focus, so a
            // change is still reported.
            Control ctrl = sender as Control;
            if (ctrl == null || !ctrl.HasFocus())
                NotifyChanged(sender, e);
        }

    }

    /// <summary>
    /// Shows a vector entry with an OK button, XYZ captions and linear units taken from the user's
    /// preference, at a fixed size.
    /// </summary>
    public class VecEntryDialog : Logic.LogDialog
    {
        /// <summary>
        /// The constructor is private, so callers build dialogs through CreateDialog, which
        /// supplies a new VecEntryControl.
        /// </summary>
        private VecEntryDialog(VecEntryControl ctrls, string dialogTitle, IDialogParent parent)
            : base(ctrls, DialogButtons.OK, dialogTitle, parent)
        {
            // This assignment runs after the field initializer, so m_vec_control ends up as the
            // control shown in the dialog.
            m_vec_control = ctrls;
            m_vec_control.InternalSpacing = true;
            SetLabels(VecEntryControl.XYZLabels);
            m_vec_control.UseFileUnits = true;
            // The linear unit preference is cast to the API Units enum before it is applied to the
            // control.
            var linearUnits = (Autodesk.Pelvotor.Api.Units)LcOaUnitProps.GetLinearUnitPref();
            m_vec_control.SetUnitsLinear(linearUnits);
            AllowResize = false;
        }

        public static VecEntryDialog CreateDialog(string dialogTitle, IDialogParent parent)
        {
            VecEntryDialog dlg = new VecEntryDialog(new VecEntryControl(), dialogTitle, parent);
            return dlg;
        }
        private void SetLabels(string[] labels)
        {
            m_vec_control.SetCaptions(labels);
        }
        public Vector3D CurrentValue
        {
            get { return m_vec_control.Value; }
            set { m_vec_control.Value = value; }
        }

        VecEntryControl m_vec_control = new VecEntryControl();

    }
}
