// Engine stand-in: Autodesk.Pelvotor.Api.Interop.TimelinerCurrentTask, the TimeLiner's current task (the
// one any part of the program asks to have highlighted), with the event that tells of a change.
using System;
using Autodesk.Pelvotor.Api.Timeliner;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static class TimelinerCurrentTask
    {
        public static TimelinerTask CurrentTask { get; private set; }

        public static event EventHandler<TimelinerCurrentTaskNotifyEventArgs> CurrentTaskChanged;

        public static void SetCurrentTask(TimelinerTask task, bool isFromSelf)
        {
            CurrentTask = task;
            CurrentTaskChanged?.Invoke(null, new TimelinerCurrentTaskNotifyEventArgs(isFromSelf));
        }
    }
}
