/*
 * Shows a slider with two labels under it that display the slider's minimum and maximum, formatted
 * as plain numbers, linear lengths or angles depending on Mode. Range setters pass values to the
 * inner slider and then call UpdateDisplay to reformat both labels. Unit setters do the same
 * unless BeginEditPreferences has been called; in that case EndEditPreferences does one refresh at
 * the end. The inner slider's value changes are passed on through this control's ValueChanged
 * event.
 */
using System;

using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using System.Runtime.CompilerServices;

using WinForms = System.Windows.Forms;


namespace Autodesk.Pelvotor.Gui.Common
{
	public class LogLabeledSlider : LogComposite
	{
		/// <summary>
		/// Angular units start as degrees; the linear unit fields start at their enum default until
		/// set.
		/// </summary>
		private LcOaUnitAngular	m_angular_working	= LcOaUnitAngular.eDEGREES;
		private LcOaUnitAngular	m_angular_display	= LcOaUnitAngular.eDEGREES;
		/// <summary>
		/// True between BeginEditPreferences and EndEditPreferences; while set, unit changes are
		/// stored but the labels are not reformatted.
		/// </summary>
		private bool				m_updating;
		private UnitType			m_mode;
		private Units		m_linear_working;
		private Units		m_linear_display;
		private LogSlider			m_slider;
		private LogLabel			m_min_label, m_max_label;


		public LogLabeledSlider()
		{
			this.InternalSpacing = false;

			m_slider = new LogSlider();
			m_slider.ShowTicks = true;
			// Hooked here so that every slider move, by the user or through Value, raises this
			// control's ValueChanged.
			m_slider.ValueChanged += OnValueChanged;
			AddControl(m_slider);

			m_min_label = new LogLabel();
			m_min_label.AlignText = AlignH.Left;
			AddControl(m_min_label);
			m_max_label = new LogLabel();
			m_max_label.AlignText = AlignH.Right;
			AddControl(m_max_label);

			CreateLayout();
		}

		private void OnValueChanged(double newValue)
		{
			// Raised only when a handler is attached, so a slider without subscribers does not
			// throw.
			if (ValueChanged != null)
				ValueChanged(newValue);
		}

		private void CreateLayout()
		{
			IControlLayout layout = Layout.AddGridPanel();
			layout.LayoutProperties.Dock = DockPosition.Fill;

			// Slider
			IControlLayoutItem item = layout.AddControl(m_slider);
			// The slider spans both columns of row 0, and the two labels take columns 0 and 1 of
			// row 1, so the minimum sits under the left end and the maximum under the right end.
			item.CellProperties = new CellProperties(0, 0, 2, 1, AlignH.Center, AlignV.Bottom, NWDirection.Horizontal);

			// Text
			item = layout.AddControl(m_min_label);
			item.CellProperties = new CellProperties(0, 1, 1, 1, AlignH.Left);

			item = layout.AddControl(m_max_label);
			item.CellProperties = new CellProperties(1, 1, 1, 1, AlignH.Right);
		}

		public double Value
		{
			get { return m_slider.Value; }
			// The labels are not touched here because they show only the range, not the current
			// value.
			set { m_slider.Value = value; }
		}

		public double Minimum
		{
			get { return m_slider.Minimum; }
			set
			{
				m_slider.Minimum = value;
				UpdateDisplay();
			}
		}

		public double Maximum
		{
			get { return m_slider.Maximum; }
			set
			{
				m_slider.Maximum = value;
				UpdateDisplay();
			}
		}

		public double StepSize
		{
			get { return m_slider.StepSize; }
			set { m_slider.StepSize = value; }
		}

		public int DecimalPlaces
		{
			get { return m_slider.DecimalPlaces; }
			set { m_slider.DecimalPlaces = value; }
		}

		public void SetRange(double min, double max, double step, int decimals)
		{
			// The labels show the range, so they are reformatted after the range changes.
			m_slider.SetRange(min, max, step, decimals);
			UpdateDisplay();
		}

		public double LargeStepSize
		{
			// The newer slider has one step for keyboard and page moves (PhysSlider sets both).
			get { return m_slider.StepSize; }
			set { m_slider.StepSize = value; }
		}

		public bool ShowTicks
		{
			get { return m_slider.ShowTicks; }
			set { m_slider.ShowTicks = value; }
		}

		public double TickInterval
		{
			get { return m_slider.TickInterval; }
			set { m_slider.TickInterval = value; }
		}

		protected string MinText
		{
			get { return m_min_label.Text; }
			set { m_min_label.Text = value; }
		}

		protected string MaxText
		{
			get { return m_max_label.Text; }
			set { m_max_label.Text = value; }
		}

        public string GetFormattedValue()
        {
            // Uses the same unit rules as the range labels, so the value reads in the same display
            // unit.
            return GetFormattedText(Value);
        }

        #region User Editing Preferences
        // flag abilities for user-based preferences editing
        public void BeginEditPreferences()
        {
            m_updating = true;
        }

        public void EndEditPreferences()
        {
            m_updating = false;
            // Always refreshes, so any unit changes made during the edit show up even though their
            // setters skipped the refresh.
            UpdateDisplay();
        }
        #endregion

		private void UpdateDisplay()
		{
			MinText = GetFormattedText(m_slider.Minimum);
			MaxText = GetFormattedText(m_slider.Maximum);
			// Called once after both labels change, so the control redraws with the new range
			// text.
			Refresh();
		}

		#region Units

		private string GetFormattedText(double inputVal)
		{
			string text = string.Empty;

			// A Mode value outside the three cases returns the empty string. For example, in None
			// mode 2.5 becomes "2.5" through the current culture's default formatting.
			switch (Mode)
			{
			case UnitType.None:
				text = Convert.ToDouble(inputVal).ToString();
				break;
			case UnitType.Linear:
				text = UnitUtils.PrintLocalisedNumber(Convert.ToDouble(inputVal), LinearWorkingUnit, LinearDisplayUnit);
				break;
			case UnitType.Angular:
				// Converted from the working unit to degrees, which the printer converts to the display unit.
				text = UnitUtils.PrintLocalisedNumberAngular(PelvoTor.clr.LcOaUnit.Convert(Convert.ToDouble(inputVal), AngularWorkingUnit, LcOaUnitAngular.eDEGREES), AngularDisplayUnit);
				break;
			}

			return text;
		}

		/// <summary>
		/// Changing Mode does not reformat the labels; the new mode appears at the next
		/// UpdateDisplay, for example through a range or unit change.
		/// </summary>
		public UnitType Mode
		{
			get { return m_mode; }
			set { m_mode = value; }
		}

		public Units LinearWorkingUnit
		{
			get { return m_linear_working; }
			set
			{
				// Assigning the unit already in use does nothing, so repeated assignments cost no
				// redraw.
				if (m_linear_working != value)
				{
					m_linear_working = value;
					if (!m_updating)
					{
						UpdateDisplay();
					}
				}
			}
		}

		public Units LinearDisplayUnit
		{
			get { return m_linear_display; }
			set
			{
				if (m_linear_display != value)
				{
					m_linear_display = value;
					if (!m_updating)
					{
						UpdateDisplay();
					}
				}
			}
		}

        public LcOaUnitAngular AngularWorkingUnit
        {
            get { return m_angular_working; }
            set
            {
                if (m_angular_working != value)
                {
                    m_angular_working = value;
                    if (!m_updating)
                    {
                        UpdateDisplay();
                    }
                }
            }
        }

        public LcOaUnitAngular AngularDisplayUnit
        {
            get { return m_angular_display; }
            set
            {
                if (m_angular_display != value)
                {
                    m_angular_display = value;
                    if (!m_updating)
                    {
                        UpdateDisplay();
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Carries the inner slider's new value unchanged.
        /// </summary>
        public event DoubleValueChangedArgs.Handler ValueChanged;
	}
}
