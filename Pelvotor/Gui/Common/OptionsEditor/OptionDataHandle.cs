using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    /// <summary>
    /// This is a specialized option data handle that understands how to manipulate and interact
    /// with specialized controls in the system. 
    /// 
    /// The tricky part is the "Change manager" Create setthings. The Idea here of the ControlHandleT implementation
    /// is that by embedding a pointer to the chage manager in all of these controls, controls have unified
    /// guaranteed access to controls that also have the same change window.  This makes knowing when un-applied
    /// options should be applied incredibly easy.
    /// </summary>
    public abstract class OptionDataHandle<ControlType> : ControlHandleT<ControlType>
        where ControlType : LogControl
    {
        /// <summary>
        /// Subscribes to focus changes as soon as the control exists, so focus-driven handling in
        /// Control_FocusChanged covers the control's whole life.
        /// </summary>
        protected OptionDataHandle(Option data, CreateSettings changeManager)
            : base(data, changeManager)
        {
            this.MyControl.FocusChanged += this.Control_FocusChanged;
        }

        protected bool Invalid
        {
            get
            {
                return ChangeManager.GetIsInvalid(this);
            }
            // The invalid state is stored in the change manager so all controls sharing it see the
            // same state. Only edit controls also show an error marker.
            set
            {
                ChangeManager.SetIsInvalid(this, value);
                LogEditControl edit = Control as LogEditControl;
                if (edit != null)
                {
                    edit.ShowError = value;
                }
            }
        }
    }
}
