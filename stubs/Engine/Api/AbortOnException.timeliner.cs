// Engine stand-in: Autodesk.Pelvotor.Api.Interop.AbortOnException, the action forms (no result) the Gantt
// activities run their edits through; the stand-in calls the action and lets an exception pass.
using System;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static partial class AbortOnException
    {
        public static void CallAction(Action action)
        {
            action();
        }
    }
}
