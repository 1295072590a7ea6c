// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpPresenterDropZoneInterface, the engine's callback
// through which the material presenter's drag reaches the selection sets pane (the pane's window, the
// set under the cursor, and saving/clearing/restoring the pane's selection). Called members only; the
// program's class derives from it and answers each call.
using System;

namespace Autodesk.Pelvotor.Api.Interop
{
    public abstract class LcOpPresenterDropZoneInterface
    {
        public abstract IntPtr GetSelectionSetsHWND();

        public abstract bool SelectItemUnderCursor(long x, long y);

        public abstract void SetState();

        public abstract void ClearState();

        public abstract void RestoreState();
    }
}
