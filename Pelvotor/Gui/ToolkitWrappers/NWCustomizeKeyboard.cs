/*
 * Subclasses the Janus keyboard-customization dialog, then resizes and moves its inherited
 * controls and replaces their captions, the dialog title and the all-commands category label with
 * strings from NWString.GetResString. The constructor applies these changes after the base form
 * has built its controls, with layout suspended until all are set.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Janus.Windows.UI.CommandBars;


namespace Autodesk.Pelvotor.Gui.ToolkitWrappers
{
    /// <summary>
    /// Janus unlocalizable string overrides
    /// </summary>
    public class NWCustomizeKeyboard : CustomizeKeyboardForm
    {
        /// <summary>
        /// The container
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Initialize the form
        /// </summary>
        public NWCustomizeKeyboard()
        {
            // Janus builds the base form first; this call then repositions controls and swaps in
            // localized resource strings.
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">Are disposing</param>
        protected override void Dispose(bool disposing)
        {
            // Managed resources are released only on an explicit Dispose call, not during
            // finalization.
            if (disposing)
            {
                // The container field starts as null, so it is checked before use.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Runs whatever the value of disposing, so the Janus base form always releases its own
            // controls.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            grpDescription.BeginInit();
            grpDescription.SuspendLayout();
            this.SuspendLayout();

            //
            // cboShortcuts
            //
            cboShortcuts.Location = new System.Drawing.Point(182, 204);
            cboShortcuts.Size = new System.Drawing.Size(225, 20);
            //
            // btnAssign
            //
            btnAssign.Location = new System.Drawing.Point(5, 345);
            btnAssign.Size = new Size(100, 23);
            //
            // btnRemove
            //
            btnRemove.Location = new System.Drawing.Point(108, 345);
            btnRemove.Size = new Size(100, 23);
            //
            // btnReset
            //
            btnReset.Location = new System.Drawing.Point(211, 345);
            btnReset.Size = new Size(100, 23);
            //
            // btnClose
            //
            btnClose.Location = new System.Drawing.Point(314, 345);
            btnClose.Size = new Size(100, 23);
            //
            // lblAssigned
            //
            lblAssigned.Location = new System.Drawing.Point(12, 240);
            lblAssigned.Size = new System.Drawing.Size(127, 13);
            //
            // lbCommands
            //
            lbCommands.Location = new System.Drawing.Point(182, 48);
            lbCommands.Size = new System.Drawing.Size(225, 95);
            //
            // lbCategories
            //
            lbCategories.Size = new System.Drawing.Size(163, 95);
            //
            // lblInfo1
            //
            lblInfo1.Size = new System.Drawing.Size(119, 13);
            lblInfo1.TextAlign = ContentAlignment.TopCenter;
            //
            // lblInfo2
            //
            lblInfo2.Size = new System.Drawing.Size(114, 13);
            //
            // lbCurrentShortcut
            //
            lbCurrentShortcut.Size = new System.Drawing.Size(163, 21);
            //
            // grpDescription
            //
            grpDescription.Size = new System.Drawing.Size(395, 75);
            //
            // lblDescription
            //
            lblDescription.Location = new System.Drawing.Point(8, 20);
            lblDescription.Size = new System.Drawing.Size(381, 44);
            //
            // lblCategories
            //
            lblCategories.Size = new System.Drawing.Size(79, 13);
            //
            // lblCommands
            //
            lblCommands.Location = new System.Drawing.Point(182, 28);
            lblCommands.Size = new Size(81, 13);
            //
            // lblCurrentShortcut
            //
            lblCurrentShortcut.Size = new System.Drawing.Size(104, 13);
            //
            // lblNewShortcut
            //
            lblNewShortcut.Location = new System.Drawing.Point(182, 180);
            lblNewShortcut.Size = new Size(132, 13);
            //
            // this
            //
            btnAssign.Text = NWString.GetResString("JanusCommands_CustomizeKeyboard_btnAssign");
            btnRemove.Text = NWString.GetResString("JanusCommands_CustomizeKeyboard_btnRemove");
            btnReset.Text = NWString.GetResString("JanusCommands_CustomizeKeyboard_btnReset");
            btnClose.Text = NWString.GetResString("JanusCommands_CustomizeKeyboard_btnClose");
            lblAssigned.Text = NWString.GetResString("JanusCommands_CustomizeKeyboard_lblAssigned");
            lblInfo1.Text = NWString.GetResString("JanusCommands_CustomizeKeyboard_lblInfo1");
            lblInfo2.Text = NWString.GetResString("JanusCommands_CustomizeKeyboard_lblInfo2");
            grpDescription.Text = NWString.GetResString("JanusCommands_CustomizeKeyboard_grpDescription");
            lblCategories.Text = NWString.GetResString("JanusCommands_CustomizeKeyboard_lblCategories");
            lblCommands.Text = NWString.GetResString("JanusCommands_CustomizeKeyboard_lblCommands");
            lblCurrentShortcut.Text = NWString.GetResString("JanusCommands_CustomizeKeyboard_lblCurrentShortcut");
            lblNewShortcut.Text = NWString.GetResString("JanusCommands_CustomizeKeyboard_lblNewShortcut");
            this.Text = NWString.GetResString("JanusCommands_CustomizeKeyboardDlg");
            this.AllCommandsText = NWString.GetResString("JanusCommands_AllCommandsCategory");
            //
            // NWCustomizeKeyboard
            //
            this.ClientSize = new System.Drawing.Size(419, 377);
            this.Name = "NWCustomizeKeyboard";
            grpDescription.EndInit();
            grpDescription.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
