using PelvoTor.Gui.Interface;
using System;
using PelvoTor.CommonGUI.OptionsEditor;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Events;

namespace PelvoTor.CommonGUI
{
    /// <summary>
    /// The SliderBar is an entry bar with a slider control where the input
    /// value is defined through a combination of a slider and text control.
    /// </summary>
    /// <remarks>SliderBar is a class providing floating point slider input with a corresponding
    /// text control. </remarks>
    public class SliderBar: EntryControlBar
    {
        private SingleFloatControl m_float;
        private SliderEntryControl m_slider;
        /// <summary>
        /// Scale between the 0..1 value and the percentage shown in the text field, e.g. 0.25 shows
        /// as 25.
        /// </summary>
        private double PERCENTAGE = 100.0;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SliderBar(string title)
            : base(title, true)
        {
            Init();
        }

        /// <summary>
        /// Floating point input control.
        /// </summary>
        /// <remarks>A logical control corresponding to the floating point input, for additional
        /// setup operations.</remarks>
        public ILogicalControl FloatControl
        {
            get { return m_float; }
        }

        /// <summary>
        /// Slider control.
        /// </summary>
        /// <remarks>A logical control corresponding to the slider, for additional
        /// setup operations</remarks>
        public ILogicalControl SliderControl
        {
            get { return m_slider; }
        }

        private void Init()
        {
            this.InternalSpacing = false;

            m_float = new SingleFloatControl();
            m_float.InternalSpacing = false;
            m_float.Label = "%";
            AddBar(m_float);

            m_slider = new SliderEntryControl();
            m_slider.InternalSpacing = false;
            // No watcher, so slider moves reach listeners only through m_slider_ControlChanged,
            // after the text field is synced.
            AddBar(m_slider, false);

            m_slider.ControlChanged += new EventHandler(m_slider_ControlChanged);
            // Runs only for changes that pass the capture check, so with capture off the slider
            // does not follow the text field.
            this.ControlChanged += new EventHandler(base_ControlChanged);
        }

        /// <summary>
        /// The value of the slider.
        /// </summary>
        /// <remarks>Contains a floating point value ranging from 0.0 to 1.0</remarks>
        public double Value
        {
            get
            {
                // Read from the text field, so a typed 50 gives 0.5.
                return m_float.Value / PERCENTAGE;
            }
            set
            {
                m_float.Value = value * PERCENTAGE;
                m_slider.Value = value;
            }
        }

        // Called when the text control changes.  Updates the slider control when
        // something has changed.
        void base_ControlChanged(object sender, EventArgs e)
        {
            m_slider.Value = m_float.Value / PERCENTAGE;
        }

        void m_slider_ControlChanged(object sender, EventArgs e)
        {
            // Writing Value syncs the text field before listeners are told.
            this.Value = m_slider.Value;
            this.SendChanged();
        }
    }
}
