/*
 * Builds an OK/Cancel dialog for entering a three-component vector. CreateDialog makes the
 * VecEntryControl and passes it to the private constructor. The constructor gives it to the
 * LogDialog base and then configures it with X/Y/Z captions, file units and the preferred linear
 * display unit. CurrentValue reads and writes the vector through that control.
 */
using PelvoTor.clr;
using PelvoTor.Gui;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Utilities;
using PelvoTor.Gui.Events;

namespace PelvoTor.CommonGUI
{
    public class VecEntryDialog : LogDialog
    {
        public PelvoTor.clr.LcLVec3f CurrentValue
        {
            get { return m_vec_control.Value; }
            set { m_vec_control.Value = value; }
        }

        /// <summary>
        /// The constructor replaces this with the control given to the base dialog, so CurrentValue
        /// always refers to the control the dialog displays.
        /// </summary>
        private VecEntryControl m_vec_control = new VecEntryControl();

        private VecEntryDialog(VecEntryControl ctrls, string dialogTitle, IDialogParent parent) : base(ctrls, DialogButtons.OKCancel, dialogTitle, parent)
        {
            m_vec_control = ctrls;
            m_vec_control.InternalSpacing = true;
            SetLabels(VecEntryControl.XYZLabels);

            // File units are turned on before the linear unit preference is applied.
            m_vec_control.UseFileUnits = true;

            LcOaUnit.Linear lu = LcOaUnitProps.GetLinearUnitPref();
            m_vec_control.SetUnitsLinear(lu);
        }

        /// <summary>
        /// The public entry point; the title is passed straight to the dialog, and the buttons are
        /// always OK and Cancel.
        /// </summary>
        public static VecEntryDialog CreateDialog(string dialogTitle, IDialogParent parent)
        {
            VecEntryControl ctrls = new VecEntryControl();
            VecEntryDialog dlog = new VecEntryDialog(ctrls, dialogTitle, parent);

            return dlog;
        }

        private void SetLabels(string[] labels)
        {
            m_vec_control.SetCaptions(labels);
        }
    }
}
