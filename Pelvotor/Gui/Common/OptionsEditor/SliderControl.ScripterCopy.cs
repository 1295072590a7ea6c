namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    using Autodesk.Pelvotor.Api.Controls;
    using Autodesk.Pelvotor.Gui.Events;
    using Autodesk.Pelvotor.Gui.Logic;

    /// <summary>
    /// A specialisation of <see cref="OptionDataHandle"/> for numerical properties.
    /// </summary>
    public abstract class SliderControl : OptionDataHandle<LogControlPairT<LogSlider, LogTextBox>>
    {
        /// <summary>
        /// Set during Refresh so the slider's ValueChanged does not write the value back to the
        /// option.
        /// </summary>
        private bool m_is_refreshing;
        /// <summary>
        /// The slider runs from 0 to 10000 in steps of 1, so a fraction can be set to four decimal
        /// places. Example: 0.1234 is position 1234.
        /// </summary>
        private const double BAR_FACTOR = 10000.0;

        public SliderControl(Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option opt, CreateSettings settings) : base(opt, settings)
        {
            LogSlider leftControl = base.MyControl.LeftControl;
            leftControl.Minimum = 0.0;
            leftControl.Maximum = BAR_FACTOR;
            leftControl.Orientation = Autodesk.Pelvotor.Gui.Interface.NWOrientation.Horizontal;
            leftControl.ValueChanged += new DoubleValueChangedArgs.Handler(this.slider_ValueChanged);
            leftControl.StepSize = 1.0;
            base.MyControl.RightControl.TextChanged += new TextChangeHandler(this.text_TextChanged);
        }

        private void slider_ValueChanged(double newValue)
        {
            if (!this.m_is_refreshing)
            {
                this.PositionAsFraction = newValue / BAR_FACTOR;
            }
        }

        private void text_TextChanged(string text)
        {
            // Text edits are not suppressed while refreshing, so writing the text in Refresh also
            // goes through the Text setter.
            this.Text = text;
        }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            this.m_is_refreshing = true;
            // The slider is updated before the text box. Both happen inside the refreshing guard.
            base.MyControl.LeftControl.Value = this.PositionAsFraction * BAR_FACTOR;
            base.MyControl.RightControl.Text = this.Text;
            if (stateSettings != null)
            {
                stateSettings.Enabled = !base.Option.IsDisabled;
            }
            this.m_is_refreshing = false;
        }

        /// <summary>
        /// Get or set the slider position as a decimal fraction. 0 is at the start, 1 is at the end.
        /// </summary>
        protected abstract double PositionAsFraction { get; set; }

        /// <summary>
        /// Get or set the text shown in the text box beside the slider.
        /// </summary>
        protected abstract string Text { get; set; }
    }
}
