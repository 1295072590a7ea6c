// Engine stand-in: Autodesk.Pelvotor.Api.Interop.TimelinerCurrentTaskNotifyEventArgs, a change of the
// TimeLiner's current task and whether the TimeLiner pane itself asked for it.
using System;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class TimelinerCurrentTaskNotifyEventArgs : EventArgs
    {
        public TimelinerCurrentTaskNotifyEventArgs(bool isFromSelf)
        {
            IsFromSelf = isFromSelf;
        }

        public bool IsFromSelf { get; private set; }
    }
}
