/*
 * Reads the transparency of the main document's current selection into a whole-percent Value and
 * lets Apply write Value back to that selection as a fraction, both through the document state
 * cast to the kernel extension type.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Roamer.UI
{
    using LcOwDocument = PelvoTor.clr.LcOwDocument;
    using LcOpKernelEx = PelvoTor.clr.LcOpKernelEx;
    public class OverrideTransparencyDialogVM : BaseVM
    {
        public OverrideTransparencyDialogVM()
            : base("OverrideTransparencyDialogVM")
        {
            LcOwDocument state = Application.MainDocument.State;
            // Transparency arrives as 0 to 1 and is shown as a whole percent, truncated; 0.257
            // becomes 25.
            Value = (int)(((LcOpKernelEx)state).GetCurrentTransparency(Application.MainDocument.CurrentSelection.SelectedItems) * 100.0);
        }

        /// <summary>
        /// Value 25 is sent as 0.25, so applying an unedited 0.257 stores 0.25.
        /// </summary>
        public void Apply()
        {
            LcOwDocument state = Application.MainDocument.State;
            ((LcOpKernelEx)state).OverrideTransparencyWithTempTransparencyReset(Application.MainDocument.CurrentSelection.SelectedItems, Value / 100.0);
        }

        public int Value
        {
            get { return m_value; }
            // Unlike the guarded setters elsewhere, this raises a notification even when the value
            // is unchanged.
            set { m_value = value; OnPropertyChanged("Value"); }
        }

        private int m_value;
    }
}
