/*
 * Dialog for editing a linear step size and an enable flag. The caller sets Step, Enable and Max
 * before showing it, and the controls are filled from them on load. Typed text is validated on
 * lost focus; an invalid entry turns the box pink and disables OK. After closing, the caller reads
 * Step, Enable and WasCancelled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    /// <summary>
    /// Interaction logic for Step size queryer
    /// </summary>
    public partial class SectionStepSizeDlg : Window
    {
        private Brush m_orig_textbox_brush;
        /// <summary>
        /// Starts true, so closing any way other than an accepted OK reports a cancellation.
        /// </summary>
        private bool m_was_cancelled = true;
        private bool m_step_size_bad = false;
        public SectionStepSizeDlg()
        {
            InitializeComponent();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Validates the current text here instead of relying on an earlier LostFocus, so Step
            // matches what is typed when OK succeeds.
            StepSizeEditbox_LostFocus(null, null);//verify
            if (m_step_size_bad) return; //abort
            m_was_cancelled = false;
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
        }

        public bool WasCancelled {
            get { return m_was_cancelled; }
        }

        private void StepLabel_Loaded(object sender, RoutedEventArgs e)
        {
            StepLabel.Content = UnitWatcher.LinearUnitAbbreviation;
        }


        public double Step { get; set; }

        public bool Enable { get; set; }

        public double Max { get; set; }

        private void PopulateControls()
        {    
            StepSizeEditbox.Text = UnitWatcher.LinearValueToString(Step);
            EnableCheckbox.IsChecked = Enable;
            StepSizeEditbox.IsEnabled = Enable;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            PopulateControls();
            // Saved after population so that a corrected entry can restore the box's original
            // background.
            m_orig_textbox_brush = StepSizeEditbox.Background;
        }

        private void EnableCheckbox_Click(object sender, RoutedEventArgs e)
        {
            Enable = EnableCheckbox.IsChecked.Value;
            StepSizeEditbox.IsEnabled = EnableCheckbox.IsChecked.Value;
        }

        private void StepSizeEditbox_LostFocus(object sender, RoutedEventArgs e)
        {
            double candidate;
            // Accepts only text that parses as a linear value with 0 < value <= Max. For example,
            // with Max 10, "10" passes, while "0" and "12" fail. Step changes only on a pass.
            if (UnitWatcher.StringToValue(StepSizeEditbox.Text,
                        UnitType.Linear, out candidate)
                        && candidate <= Max && candidate > 0)
            {
                StepSizeEditbox.Background = m_orig_textbox_brush;
                OK.IsEnabled = true;
                Step = candidate;
                m_step_size_bad = false;
            }
            else {
                StepSizeEditbox.Background = System.Windows.Media.Brushes.Pink;
                OK.IsEnabled = false;
                m_step_size_bad = true;
            }
        }

        private void StepSizeEditbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Re-validates on each keystroke only after a bad entry, so the pink highlight clears
            // and OK re-enables as soon as the text becomes valid.
            if(m_step_size_bad)
                StepSizeEditbox_LostFocus(sender, null);
        }
    }
}
