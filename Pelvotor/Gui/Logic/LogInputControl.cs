// The program's own missing class LogInputControl (no file held it), written from its caller
// (NWInputControlSet.Add): one row of an input form, a label, an input control and an optional
// button.
using System;

using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Logic
{
    public class LogInputControl
    {
        public LogInputControl(ILogicalControl label, ILogicalControl inputControl, ILogicalControl button)
        {
            Label = label;
            InputControl = inputControl;
            Button = button;
        }

        public ILogicalControl Label { get; private set; }

        public ILogicalControl InputControl { get; private set; }

        public ILogicalControl Button { get; private set; }

        /// <summary>The type of the input control, or null when there is none.</summary>
        public Type ControlType
        {
            get { return InputControl == null ? null : InputControl.GetType(); }
        }
    }
}
