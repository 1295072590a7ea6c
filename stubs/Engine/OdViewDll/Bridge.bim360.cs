// Engine stand-in: the Autodesk.Pelvotor.OdViewDll.Bridge members the Glue parts (015, 033) call: the
// progress display around sign-in (shown and hidden; nothing to show here), saving a modified
// document before another is opened (the stand-in document holds no unsaved native changes: nothing to
// save, go on) and the native append command (runs nothing, as the other commands).
namespace Autodesk.Pelvotor.OdViewDll
{
    public static partial class Bridge
    {
        public static bool ProgressHidden { get; private set; }

        public static void HideProgress() { ProgressHidden = true; }

        public static void ShowProgress() { ProgressHidden = false; }

        public static bool SaveIfModified() { return true; }

        public static void DoAppend() { }
    }
}
