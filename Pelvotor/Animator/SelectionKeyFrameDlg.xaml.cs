using System;
using MessageBox = System.Windows.MessageBox;

namespace Autodesk.Pelvotor.Animator
{
    /// <summary>
    /// Interaction logic for SelectionKeyFrameDlg.xaml
    /// </summary>
    public partial class SelectionKeyFrameDlg
    {
        // Indicates if the user cancelled this dialog
        private bool m_was_cancelled;

        // The modified key frame
        private Api.Interop.LcAnSelectionKeyFrame m_frame;

        /// <summary>
        /// Constructs the SelectionKeyFrameDlg instance and performs initialisation.
        /// </summary>
        public SelectionKeyFrameDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The OK button handler.  Closes the dialog.
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">Interop event arguments</param>
        private void OK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Edits are written into the frame as they happen, so OK only closes and Cancel does
            // not undo them.
            Close();
        }
        
        /// <summary>
        /// The Cancel button handler.  Sets a flag and closes the dialog.
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">Interop event arguments</param>
        private void Cancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only the Cancel button sets this flag; closing with the title bar leaves
            // WasCancelled false, the same as OK.
            m_was_cancelled = true;
            Close();
        }

        /// <summary>
        /// The Help button handler.  Presents help on this dialog.
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">Interop event arguments</param>
        private void Help_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Gui.NWHelp.ShowHelp(Gui.NWHelp.DefaultHelpFile,"dlg_animator_keyframe");
        }

        /// <summary>
        /// Overrides base Activated behaviour.
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
        }

        /// <summary>
        /// Determines if the user cancelled this dialog.
        /// </summary>
        public bool WasCancelled
        {
            get { return m_was_cancelled; }
        }

        /// <summary>
        /// The key frame presented by this dialog.
        /// </summary>
        public Api.Interop.LcAnSelectionKeyFrame Frame
        {
            get
            {
                return m_frame;
            }
            set
            {
                m_frame = value;
                // Setting Frame refreshes the controls at once, so it must be set before the
                // dialog is shown; m_frame is null until then and PopulateControls would throw.
                PopulateControls();
            }
        }
        
        /// <summary>
        /// Populates the dialog with information stored in the selection key frame.
        /// </summary>
        private void PopulateControls()
        {
            // Get transparency
            var transparency = 0.0;
            // GetOpacity returns whether the frame carries a transparency override and writes the
            // value through the ref; when it returns false the box still shows whatever the frame
            // wrote, or 0.0 as initialised.
            var include_transparency = m_frame.GetOpacity(ref transparency);
            CaptureTransparency.IsChecked = include_transparency;
            // ToString uses the current culture, and TryParse reads it back under the same
            // culture, so decimal separators round-trip.
            Transparency.Text = transparency.ToString();
            Transparency.IsEnabled = include_transparency;
        }

        /// <summary>
        /// Button handler to toggle the transaparency override flag.
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">Interop event arguments</param>
        private void CaptureTransparency_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // IsChecked is bool? and this cast assumes the box is never indeterminate; a null
            // value would throw InvalidCastException.
            if ((bool)CaptureTransparency.IsChecked)
            {
                // Include the transparency
                m_frame.SetOpacity(0);
            }
            else
            {
                // Remove the override flag
                m_frame.ClearOpacity();
            }

            // Update the dialog
            PopulateControls();
        }

        /// <summary>
        /// Refreshes the dialog from the key frame whenever the window is activated.
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">Interop event arguments</param>
        private void Window_Activated(object sender, EventArgs e)
        {
            // Refreshing on activation picks up changes made to the frame while another window had
            // focus.
            PopulateControls();
        }

        /// <summary>
        /// Input validation for the selection key frame transparency.
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">Interop event arguments</param>
        private void Transparency_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            double t;
            // Text that does not parse leaves the frame unchanged, and the repopulate below
            // overwrites it with the stored value, so bad input is discarded without a message.
            if (double.TryParse(Transparency.Text, out t))
            {
                // Update the transparency
                m_frame.SetOpacity(t);
            }
            // Update the dialog
            PopulateControls();
        }
    }
}
