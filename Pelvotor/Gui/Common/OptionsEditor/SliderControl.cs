/*
 * Edits an option through a slider paired with a text box; subclasses map the option to a fraction
 * and to text. The slider runs from 0 to BAR_FACTOR, so fraction 0.25 shows as 2500 and slider
 * value 2500 is read back as 0.25. Refresh sets m_is_refreshing so slider changes made by Refresh
 * itself are not written back.
 */
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
	public abstract class SliderControl : OptionDataHandle<LogControlPairT<LogSlider, LogTextBox>>
	{
		bool m_is_refreshing = false;
		const double BAR_FACTOR = 10000.0;

		public SliderControl(Option opt, CreateSettings settings): base(opt, settings)
		{
			LogSlider slider = MyControl.LeftControl;
			slider.Minimum = 0.0;
			slider.Maximum = BAR_FACTOR;
			slider.Orientation = Interface.NWOrientation.Horizontal;
			slider.ValueChanged += new DoubleValueChangedArgs.Handler(slider_ValueChanged);
			slider.StepSize = 1;

			LogTextBox text = MyControl.RightControl;
			text.TextChanged += new TextChangeHandler(text_TextChanged);
		}

		public override void Refresh(CreateSettings settings, RefreshState stateSettings)
		{
			m_is_refreshing = true;
			MyControl.LeftControl.Value = PositionAsFraction * BAR_FACTOR;
			MyControl.RightControl.Text = Text;
			if (stateSettings != null) { stateSettings.Enabled = !Option.IsDisabled; }
			m_is_refreshing = false;
		}

		void slider_ValueChanged(double newValue)
		{
			if (!m_is_refreshing)
			{
				PositionAsFraction = newValue / BAR_FACTOR;
			}
		}

		void text_TextChanged(string text)
		{
			Text = text;
		}

		protected abstract double PositionAsFraction
		{
			get; set;
		}

		protected abstract string Text
		{
			get; set;
		}
	}
}
